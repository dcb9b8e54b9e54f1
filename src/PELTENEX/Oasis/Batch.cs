/*
 * Holds one uploaded batch: its raw text, status fields, a parsed header and trailer, and the
 * assessments between them. It keeps them in step with the database through stored procedures on
 * one connection string name. An upload goes through Parse, which splits the text into lines and
 * builds Header, Trailer and Assessments. ReceiveBatch then stores the raw bytes, takes the batch
 * UID back, writes the header and trailer columns and saves each assessment under that UID.
 * GetByUID rebuilds the same state from the database, and Save inserts or updates the batch row,
 * then repeats the header, trailer and assessment writes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using PELTENEX.Helpers;

namespace PELTENEX.Oasis {
  public class Batch {
    private CommandHelper ch          = new CommandHelper();
    /// <summary>
    /// UID stays null until a save or receive assigns one; Save uses null to choose insert over
    /// update, and AddHeaderTrailer does nothing while it is null.
    /// </summary>
    public int?           UID         = null;
    public int?           AuthorUID   = null;
    public int?           FacilityUID = null;
    public string         BatchID     = null;
    public DateTime?      UploadDate  = null;
    public string         UploadFilename = null;
    public int?           UploadRecords = null;
    public string         BatchStatus = null;
    public DateTime?      StatusDate  = null;
    /// <summary>
    /// The raw upload text travels to and from the database as ASCII bytes, so any non-ASCII
    /// character is stored as '?'.
    /// </summary>
    public string         BatchData   = null;
    public int?           InitialUID  = null;
    public int?           FinalUID    = null;
    public HeaderRecord   Header      = null;
    /// <summary>
    /// Stays null after the one-argument constructor until Parse or GetByUID sets it, and
    /// ReceiveBatch and Save both dereference it.
    /// </summary>
    public AssessmentCollection Assessments = null;
    public TrailerRecord  Trailer = null;

    public Batch(string connName) {
      ch.ConnectionStringName = connName;
    }

    /// <summary>
    /// Loads at once. If no row matches, the false from GetByUID is discarded here and every field
    /// keeps its null default.
    /// </summary>
    public Batch(string connName, int batchUID, int? userUID) {
      ch.ConnectionStringName = connName;
      GetByUID(batchUID, userUID);
    }

    /// <summary>
    /// Parse returns false with errorMessage set on the first structural problem, including an
    /// upload with no header or no trailer line. Header, Trailer
    /// and Assessments are replaced as parsing goes, so a failed call leaves partial state behind.
    /// </summary>
    public bool Parse(string batchData, ref string errorMessage, ref int recordCount) {
      string[] recArray;
      // Only these two ids are accepted between the header and the trailer.
      ArrayList validRecordIds = new ArrayList(new string[] {"B1", "X1"});

      errorMessage = "";
      this.BatchData = batchData;
      recArray = ExplodeBatchData(batchData);

      // Fresh objects replace any earlier parse, so calling Parse twice does not accumulate
      // assessments.
      this.Assessments = new AssessmentCollection(ch.ConnectionStringName);
      this.Trailer = new TrailerRecord();
      
      // Detail records are numbered from 1 in file order: in A1, B1, X1, Z1 the B1 gets BatchSeq 1
      // and the X1 gets 2.
      int recSeq = 1;
      // An empty upload has no header, and a single record can at most be a header without a
      // trailer.
      if (recArray.Length < 2) {
        errorMessage = recArray.Length == 0 ? "Missing Header" : "Missing Trailer";
        return false;
      }
      for (int i = 0; i < recArray.Length; i++) {
        // A record shorter than two characters gives a shorter id, which no check accepts. Blank
        // lines never reach this point because ExplodeBatchData drops empty entries.
        string recId = recArray[i].Substring(0, Math.Min(2, recArray[i].Length));
        
        // The first record must be the A1 header and the last must be the Z1 trailer. A file with
        // a single record was rejected above, so the two checks never meet on one record.
        if (i == 0) {
          if (recId != "A1") {
            errorMessage = "Missing Header";
            return false;
          }
          this.Header = new HeaderRecord(recArray[i]);

        } else if (i == recArray.Length-1) {
          if (recId != "Z1") {
            errorMessage = "Missing Trailer";
            return false;
          }
          this.Trailer = new TrailerRecord(recArray[i]);
          // Int32.Parse throws FormatException on a non-numeric count, so that case surfaces as an
          // exception instead of a false return. The count comes from the trailer text, not from
          // counting lines.
          recordCount = Int32.Parse(this.Trailer.TOT_REC);
          
        } else {
          if (!validRecordIds.Contains(recId)) {
            errorMessage = String.Format("Invalid Record Id: [{0}]", recId);
            return false;
          }
          // Each detail line is handed whole to Assessment's text constructor; nothing beyond the
          // two-character id is checked here.
          Assessment assessment = new Assessment(ch.ConnectionStringName, recArray[i]);
          // On a fresh Batch, UID is still null here; ReceiveBatch and Save overwrite BatchUID
          // once the batch has a UID.
          assessment.BatchUID = this.UID;
          assessment.BatchSeq = recSeq++;
          Assessments.Add(assessment);
        }
      }
      return true;
    }
    /// <summary>
    /// Needs BatchData, Header, Trailer and Assessments set, as Parse leaves them. UploadFilename
    /// and UploadRecords are sent as they stand.
    /// </summary>
    public bool ReceiveBatch(ref string errorMessage) {
      SqlCommand cmd = ch.SetupStoredProc("_OasisBatches_ReceiveBatch_ws");
      // The facility comes back through this output parameter, while @Result, read below, gives
      // the batch UID or -1.
      cmd.Parameters.Add("@FacilityUID", SqlDbType.Int);
      cmd.Parameters["@FacilityUID"].Direction = ParameterDirection.Output;
      cmd.Parameters.Add("@UploadFilename", SqlDbType.VarChar, 256).Value = this.UploadFilename;
      cmd.Parameters.Add("@UploadRecords", SqlDbType.Int).Value = this.UploadRecords;
      System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
      cmd.Parameters.Add("@UploadData", SqlDbType.VarBinary, Int32.MaxValue).Value = encoding.GetBytes(BatchData);

      cmd.ExecuteNonQuery();

      // -1 means the procedure refused the batch. FacilityUID is read only for an accepted batch
      // and stays null otherwise.
      this.UID = (int)cmd.Parameters["@Result"].Value;
      FacilityUID = null;
      if (UID != -1)
        FacilityUID = (int)cmd.Parameters["@FacilityUID"].Value;
      
      // The command is released before the -1 check, so both outcomes clean it up.
      ch.CleanupCmd(cmd);
      if (UID == -1) {
        errorMessage = "Provider not found in database, batch rejected.";
        return false;
      }
      // Header and trailer columns are written only now that UID is known; then every assessment
      // is stamped with that UID and saved with no user UID.
      AddHeaderTrailer();
      Assessments.Save(null, (int)this.UID);
      return true;
    }

    public bool GetByUID(int batchUID, int? userUID){
      // userUID goes to the select procedure, but the assessments below are loaded with a null
      // user UID.
      SqlCommand cmd = ch.SetupStoredProc("_OasisBatches_SelectByUID", userUID);
      ParameterHelper.ParmInt32(cmd, "@BatchUID", batchUID);
      
      DataReaderHelper dr = new DataReaderHelper(cmd);
      // With no matching row, every field keeps its earlier value and false is returned.
      if (!dr.DataReader.HasRows){
        dr.DataReader.Close();
        ch.CleanupCmd(cmd);
        return false;
      }

      dr.DataReader.Read();

	    this.UID               = dr.GetInt32("UID");
      this.AuthorUID         = dr.GetInt32("AuthorUID");
      this.FacilityUID       = dr.GetInt32("FacilityUID");
	    this.BatchID           = dr.GetString("BatchId");
      this.UploadDate        = dr.GetDateTime("UploadDate");
      this.UploadFilename    = dr.GetString("UploadFilename");
      this.UploadRecords     = dr.GetInt32("UploadRecords");
      this.BatchStatus       = dr.GetString("BatchStatus");
      this.StatusDate        = dr.GetDateTime("StatusDate");
      this.InitialUID        = dr.GetInt32("InitialUID");
      this.FinalUID          = dr.GetInt32("FinalUID");
      // UploadLength decides how many bytes of UploadData to copy: 600 gives a 600-byte buffer,
      // decoded back to 600 ASCII characters. A null length leaves BatchData null.
      int? uploadLength      = dr.GetInt32("UploadLength");
      this.BatchData         = null;
      if (uploadLength != null){
        System.Byte[] DataBytes = new byte[(Int32)uploadLength];
        dr.DataReader.GetBytes(dr.DataReader.GetOrdinal("UploadData"), 0, DataBytes, 0, (Int32)uploadLength);

        System.Text.ASCIIEncoding  encoding = new System.Text.ASCIIEncoding();
        this.BatchData = encoding.GetString(DataBytes);
      }

      // Header and trailer are rebuilt from their stored columns, not by reparsing BatchData.
      this.Header             = new HeaderRecord();
      this.Header.REC_ID      = dr.GetString("HDR_REC_ID");
      this.Header.FED_ID      = dr.GetString("HDR_FED_ID");
      this.Header.ST_ID       = dr.GetString("HDR_ST_ID");
      this.Header.HHA_AGENCY_ID = dr.GetString("HDR_HHA_AGENCY_ID");
      this.Header.ACY_NAME    = dr.GetString("HDR_ACY_NAME");   
      this.Header.ACY_ADDR_1  = dr.GetString("HDR_ACY_ADDR_1");  
      this.Header.ACY_ADDR_2  = dr.GetString("HDR_ACY_ADDR_2");  
      this.Header.ACY_CITY    = dr.GetString("HDR_ACY_CITY");     
      this.Header.ACY_ST      = dr.GetString("HDR_ACY_ST");       
      this.Header.ACY_ZIP     = dr.GetString("HDR_ACY_ZIP");      
      this.Header.ACY_CNTCT   = dr.GetString("HDR_ACY_CNTCT");   
      this.Header.ACY_PHONE   = dr.GetString("HDR_ACY_PHONE");    
      this.Header.ACY_EXTEN   = dr.GetString("HDR_ACY_EXTEN");    
      this.Header.AGT_ID      = dr.GetString("HDR_AGT_ID");       
      this.Header.AGT_NAME    = dr.GetString("HDR_AGT_NAME");     
      this.Header.AGT_ADDR_1  = dr.GetString("HDR_AGT_ADDR_1");  
      this.Header.AGT_ADDR_2  = dr.GetString("HDR_AGT_ADDR_2");  
      this.Header.AGT_CITY    = dr.GetString("HDR_AGT_CITY");     
      this.Header.AGT_ST      = dr.GetString("HDR_AGT_ST");       
      this.Header.AGT_ZIP     = dr.GetString("HDR_AGT_ZIP");      
      this.Header.AGT_CNTCT   = dr.GetString("HDR_AGT_CNTCT");   
      this.Header.AGT_PHONE   = dr.GetString("HDR_AGT_PHONE");    
      this.Header.AGT_EXTEN   = dr.GetString("HDR_AGT_EXTEN");    
      this.Header.SFW_ID      = dr.GetString("HDR_SFW_ID");       
      this.Header.SFW_NAME    = dr.GetString("HDR_SFW_NAME");    
      this.Header.SFW_ADDR_1  = dr.GetString("HDR_SFW_ADDR_1");  
      this.Header.SFW_ADDR_2  = dr.GetString("HDR_SFW_ADDR_2");  
      this.Header.SFW_CITY    = dr.GetString("HDR_SFW_CITY");     
      this.Header.SFW_ST      = dr.GetString("HDR_SFW_ST");       
      this.Header.SFW_ZIP     = dr.GetString("HDR_SFW_ZIP");      
      this.Header.SFW_CNTCT   = dr.GetString("HDR_SFW_CNTCT");   
      this.Header.SFW_PHONE   = dr.GetString("HDR_SFW_PHONE");    
      this.Header.SFW_EXTEN   = dr.GetString("HDR_SFW_EXTEN");    
      this.Header.FILE_DT     = dr.GetString("HDR_FILE_DT");      
      this.Header.TEST_SW     = dr.GetString("HDR_TEST_SW");      
      this.Header.NATL_PROV_ID = dr.GetString("HDR_NATL_PROV_ID"); 

      this.Trailer            = new TrailerRecord();
      this.Trailer.REC_ID     = dr.GetString("TRL_REC_ID");
      this.Trailer.TOT_REC    = dr.GetString("TRL_TOT_REC");

      this.Assessments = new AssessmentCollection(ch.ConnectionStringName);
      // The cast requires the UID just read to be non-null; assessments are loaded by batch UID
      // through their own command.
      this.Assessments.Fill(null, (int)this.UID);

      dr.DataReader.Close();
      ch.CleanupCmd(cmd);
      return true;
    }

    public void Save(int? userUID) {
      SqlCommand cmd;
      // A null UID selects the insert procedure, whose output @UID becomes the new identity;
      // otherwise the existing row is updated by UID.
      if (this.UID == null) {
        cmd = ch.SetupStoredProc("_OasisBatches_Insert");
        cmd.Parameters.Add("@UID", System.Data.SqlDbType.Int);
        cmd.Parameters["@UID"].Direction = System.Data.ParameterDirection.Output;
      } else {
        cmd = ch.SetupStoredProc("_OasisBatches_Update");
        ParameterHelper.ParmInt32(cmd, "@UID", this.UID);
      }

      ParameterHelper.ParmInt32(cmd, "@AuthorUID", AuthorUID);
      ParameterHelper.ParmInt32(cmd, "@FacilityUID", FacilityUID);
      ParameterHelper.ParmVarChar(cmd, "@BatchID", BatchID, 24);
      ParameterHelper.ParmVarChar(cmd, "@BatchStatus", BatchStatus, 128);
      ParameterHelper.ParmDateTime(cmd, "@StatusDate", StatusDate);
      ParameterHelper.ParmDateTime(cmd, "@UploadDate", UploadDate);
      ParameterHelper.ParmVarChar(cmd, "@UploadFilename", UploadFilename, 256);
      ParameterHelper.ParmInt32(cmd, "@UploadRecords", UploadRecords);
      System.Text.ASCIIEncoding  encoding = new System.Text.ASCIIEncoding();
      // A batch loaded without upload data saves NULL.
      ParameterHelper.ParmVarBinary(cmd, "@UploadData", BatchData == null ? null : encoding.GetBytes(BatchData));
      cmd.ExecuteNonQuery();

      // Only an insert reads the output, so an update keeps its UID.
      if (this.UID == null)
        this.UID = (int)cmd.Parameters["@UID"].Value;

      ch.CleanupCmd(cmd);

      //Add the Header and Trailer and save the assessments
      AddHeaderTrailer();
      // Every assessment is pointed at this batch before its save, covering ones parsed while UID
      // was null. They are saved with a null user UID, not with userUID.
      for (int i = 0; i < Assessments.Count; i++)
        Assessments[i].BatchUID = this.UID;

      this.Assessments.Save(null);
    }



    /// <summary>
    /// Writes every header field and both trailer fields to the batch row in one call. It needs
    /// Header and Trailer set, and does nothing until the batch has a UID.
    /// </summary>
    public void AddHeaderTrailer() {
      if (this.UID == null)
        return;

      SqlCommand cmd = ch.SetupStoredProc("_OasisBatches_UpdateHeaderTrailer");
      ParameterHelper.ParmInt32(cmd, "@BatchUID", this.UID);

      ParameterHelper.ParmVarChar(cmd, "@HDR_REC_ID", this.Header.REC_ID, 2);
      ParameterHelper.ParmVarChar(cmd, "@HDR_FED_ID", this.Header.FED_ID, 10);
      ParameterHelper.ParmVarChar(cmd, "@HDR_ST_ID", this.Header.ST_ID, 15);
      ParameterHelper.ParmVarChar(cmd, "@HDR_HHA_AGENCY_ID", this.Header.HHA_AGENCY_ID, 16);
      ParameterHelper.ParmVarChar(cmd, "@HDR_ACY_NAME", this.Header.ACY_NAME, 30);  
      ParameterHelper.ParmVarChar(cmd, "@HDR_ACY_ADDR_1", this.Header.ACY_ADDR_1, 30); 
      ParameterHelper.ParmVarChar(cmd, "@HDR_ACY_ADDR_2", this.Header.ACY_ADDR_2, 30); 
      ParameterHelper.ParmVarChar(cmd, "@HDR_ACY_CITY", this.Header.ACY_CITY, 20);    
      ParameterHelper.ParmVarChar(cmd, "@HDR_ACY_ST", this.Header.ACY_ST, 2);      
      ParameterHelper.ParmVarChar(cmd, "@HDR_ACY_ZIP", this.Header.ACY_ZIP, 11);     
      ParameterHelper.ParmVarChar(cmd, "@HDR_ACY_CNTCT", this.Header.ACY_CNTCT, 30);  
      ParameterHelper.ParmVarChar(cmd, "@HDR_ACY_PHONE", this.Header.ACY_PHONE, 10);   
      ParameterHelper.ParmVarChar(cmd, "@HDR_ACY_EXTEN", this.Header.ACY_EXTEN, 5);   
      ParameterHelper.ParmVarChar(cmd, "@HDR_AGT_ID", this.Header.AGT_ID, 9);      
      ParameterHelper.ParmVarChar(cmd, "@HDR_AGT_NAME", this.Header.AGT_NAME, 30);    
      ParameterHelper.ParmVarChar(cmd, "@HDR_AGT_ADDR_1", this.Header.AGT_ADDR_1, 30); 
      ParameterHelper.ParmVarChar(cmd, "@HDR_AGT_ADDR_2", this.Header.AGT_ADDR_2, 30); 
      ParameterHelper.ParmVarChar(cmd, "@HDR_AGT_CITY", this.Header.AGT_CITY, 20);    
      ParameterHelper.ParmVarChar(cmd, "@HDR_AGT_ST", this.Header.AGT_ST, 2);      
      ParameterHelper.ParmVarChar(cmd, "@HDR_AGT_ZIP", this.Header.AGT_ZIP, 11);     
      ParameterHelper.ParmVarChar(cmd, "@HDR_AGT_CNTCT", this.Header.AGT_CNTCT, 30);  
      ParameterHelper.ParmVarChar(cmd, "@HDR_AGT_PHONE", this.Header.AGT_PHONE, 10);   
      ParameterHelper.ParmVarChar(cmd, "@HDR_AGT_EXTEN", this.Header.AGT_EXTEN, 5);   
      ParameterHelper.ParmVarChar(cmd, "@HDR_SFW_ID", this.Header.SFW_ID, 9);      
      ParameterHelper.ParmVarChar(cmd, "@HDR_SFW_NAME", this.Header.SFW_NAME, 30);   
      ParameterHelper.ParmVarChar(cmd, "@HDR_SFW_ADDR_1", this.Header.SFW_ADDR_1, 30); 
      ParameterHelper.ParmVarChar(cmd, "@HDR_SFW_ADDR_2", this.Header.SFW_ADDR_2, 30); 
      ParameterHelper.ParmVarChar(cmd, "@HDR_SFW_CITY", this.Header.SFW_CITY, 20);    
      ParameterHelper.ParmVarChar(cmd, "@HDR_SFW_ST", this.Header.SFW_ST, 2);      
      ParameterHelper.ParmVarChar(cmd, "@HDR_SFW_ZIP", this.Header.SFW_ZIP, 11);     
      ParameterHelper.ParmVarChar(cmd, "@HDR_SFW_CNTCT", this.Header.SFW_CNTCT, 30);  
      ParameterHelper.ParmVarChar(cmd, "@HDR_SFW_PHONE", this.Header.SFW_PHONE, 10);   
      ParameterHelper.ParmVarChar(cmd, "@HDR_SFW_EXTEN", this.Header.SFW_EXTEN, 5);   
      ParameterHelper.ParmVarChar(cmd, "@HDR_FILE_DT", this.Header.FILE_DT, 8);     
      ParameterHelper.ParmVarChar(cmd, "@HDR_TEST_SW", this.Header.TEST_SW, 1);     
      ParameterHelper.ParmVarChar(cmd, "@HDR_NATL_PROV_ID", this.Header.NATL_PROV_ID, 10); 
    
      ParameterHelper.ParmVarChar(cmd, "@TRL_REC_ID", this.Trailer.REC_ID, 2);
      // TOT_REC goes as text with size 6, not as the integer Parse derived from it.
      ParameterHelper.ParmVarChar(cmd, "@TRL_TOT_REC", this.Trailer.TOT_REC, 6);
  
      cmd.ExecuteNonQuery();
      ch.CleanupCmd(cmd);
    }
    



    /// <summary>
    /// Break up the batchdata into records using
    /// \r & \n as the delimiter
    /// </summary>
    /// <param name="batchData"></param>
    /// <returns></returns>
    private string[] ExplodeBatchData(string batchData) {
      // Splitting on \r and \n separately turns a CRLF ending into an empty entry that
      // RemoveEmptyEntries drops, so "A1..\r\nB1..\r\nZ1.." gives three records. Trim runs on the
      // whole text, so it also strips trailing spaces from the last record's padding. Entries made
      // only of spaces are not empty and are kept.
      return batchData.Trim().Split(new string [] {"\r", "\n"}, StringSplitOptions.RemoveEmptyEntries);
    }
  }
}
