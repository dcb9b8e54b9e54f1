/*
 * Holds one uploaded batch of line records (a header line, assessment lines and a trailer line)
 * and moves it between the upload text and the database through stored procedures. Parse splits
 * the raw text into lines and builds Header, Assessments and Trailer. ReceiveBatch then stores the
 * raw bytes, takes the new batch UID, and writes the header, trailer and assessments under it.
 * GetByUID rebuilds the same state from a stored batch, and Save inserts or updates it. The UID
 * gates AddHeaderTrailer and is copied into every assessment, so Parse or GetByUID must run before
 * ReceiveBatch or Save, which dereference Header and Assessments.
 */
using System;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Collections;

using  PELTENEX.Helpers;

namespace PELTENEX.Mds
{
    public class Batch
    {
        /// <summary>
        /// Null until the batch is stored or loaded; Save uses null to choose insert over update,
        /// and AddHeaderTrailer does nothing while it is null.
        /// </summary>
        public int? UID = null;
        public int? AuthorUID = null;
        public int? FacilityUID = null;
        public string BatchID = null;
        public DateTime? UploadDate = null;
        public string UploadFilename = null;
        public int? UploadRecords = null;
        public string BatchStatus = null;
        public DateTime? StatusDate = null;
        public string BatchData = null;
        public int? InitialUID = null;
        public int? FinalUID = null;

        public HeaderRecord Header = null;
        public AssessmentCollection Assessments = null;
        public TrailerRecord Trailer = null;

        /// <summary>
        /// Carries only the connection string name here; Parse and GetByUID pass that name on to
        /// every AssessmentCollection and Assessment they create, so all of them use the same
        /// database.
        /// </summary>
        private CommandHelper ch = new CommandHelper();

        public Batch(string connName)
        {
            this.ch.ConnectionStringName = connName;
        }

        /// <summary>
        /// The bool result of GetByUID is dropped, so an unknown batchUID leaves every field at
        /// null rather than failing the constructor.
        /// </summary>
        public Batch(string connName, int batchUID, int? userUID)
        {
            this.ch.ConnectionStringName = connName;
            GetByUID(batchUID, userUID);
        }
        
        /// <summary>
        /// Returns false with errorMessage set on the first bad record id, and for an upload with
        /// no header or no trailer line. Assessments parsed before that point stay in Assessments.
        /// recordCount is set only when the trailer is reached.
        /// </summary>
        public bool Parse(string batchData, ref string errorMessage, ref int recordCount)
        {
            errorMessage = "";

            // ArrayList.Contains compares strings by value and case, so "m0" is rejected as an
            // invalid record id.
            ArrayList validRecordIds = new ArrayList(new string[] { "B0", "M0", "X0" });

            this.BatchData = batchData;
            string[] lines = ExplodeBatchData(batchData);
            this.Assessments = new AssessmentCollection(this.ch.ConnectionStringName);
            this.Trailer = new TrailerRecord();
            // Sequence numbers count only middle lines, so for lines A0, M0, B0, Z0 the two
            // assessments get BatchSeq 1 and 2.
            int seq = 1;
            // An empty upload has no header, and a single line can at most be a header without a
            // trailer.
            if (lines.Length < 2)
            {
                errorMessage = lines.Length == 0 ? "Missing Header" : "Missing Trailer";
                return false;
            }

            for (int i = 0; i < lines.Length; i++)
            {
                // Math.Min keeps Substring in range for a one-character line, whose whole text
                // becomes the record id and then fails the id checks.
                string recordId = lines[i].Substring(0, Math.Min(2, lines[i].Length));
                if (i == 0)
                {
                    if (recordId != "A0")
                    {
                        errorMessage = "Missing Header";
                        return false;
                    }
                    this.Header = new HeaderRecord(lines[i]);
                }
                else if (i == (lines.Length - 1))
                {
                    if (recordId != "Z0")
                    {
                        errorMessage = "Missing Trailer";
                        return false;
                    }
                    this.Trailer = new TrailerRecord(lines[i]);
                    // The trailer total is only reported to the caller, not compared with the
                    // number of assessments; a non-numeric TOT_REC makes Int32.Parse throw instead
                    // of returning false.
                    recordCount = Int32.Parse(this.Trailer.TOT_REC);

                }
                else
                {
                    if (!validRecordIds.Contains(recordId))
                    {
                        errorMessage = String.Format("Invalid Record Id: [{0}]", recordId);
                        return false;
                    }
                    Assessment assessment = new Assessment(this.ch.ConnectionStringName, lines[i]);
                    // UID is still null for a fresh upload, so BatchUID is only known once
                    // ReceiveBatch passes the new UID to Assessments.Save.
                    assessment.BatchUID = this.UID;
                    assessment.BatchSeq = seq++;
                    this.Assessments.Add(assessment);
                    // The assessment is added before its calculation runs, so if CalcRugMedicare
                    // throws, it is already in the collection.
                    assessment.CalcRugMedicare();
                }
            }
            
            return true;
        }

        public bool ReceiveBatch(ref string errorMessage)
        {
            // The procedure both identifies the facility and creates the batch row;
            // UploadFilename, UploadRecords and BatchData must be set by the caller or by Parse
            // beforehand.
            SqlCommand cmd = this.ch.SetupStoredProc("_MdsBatches_ReceiveBatch_ws");
            cmd.Parameters.Add("@FacilityUID", System.Data.SqlDbType.Int);
            cmd.Parameters["@FacilityUID"].Direction = System.Data.ParameterDirection.Output;
            cmd.Parameters.Add("@UploadFilename", System.Data.SqlDbType.VarChar, 256).Value = this.UploadFilename;
            cmd.Parameters.Add("@UploadRecords", System.Data.SqlDbType.Int).Value = this.UploadRecords;
            System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
            // ASCIIEncoding turns each non-ASCII character into '?', so the stored bytes match
            // BatchData only for ASCII text; GetByUID decodes them the same way.
            cmd.Parameters.Add("@UploadData", System.Data.SqlDbType.VarBinary, Int32.MaxValue).Value = enc.GetBytes(this.BatchData);
            cmd.ExecuteNonQuery();

            // @Result is not added in this method and is read as the new batch UID; -1 marks a
            // rejected upload.
            this.UID = (int)cmd.Parameters["@Result"].Value;
            // Reset first so a rejected batch does not keep a facility from an earlier call.
            this.FacilityUID = null;
            if (this.UID != -1)
            {
                this.FacilityUID = (int)cmd.Parameters["@FacilityUID"].Value;
            }

            // The command is cleaned up before the rejection check, so both the accept and reject
            // paths release it.
            this.ch.CleanupCmd(cmd);

            if (this.UID == -1)
            {
                errorMessage = "Provider not found in database, batch rejected.";
                return false;
            }

            // Runs only once UID is known; it dereferences Header and Trailer, so Parse must have
            // succeeded before this call.
            AddHeaderTrailer();
            this.Assessments.Save(null, (int)this.UID);

            return true;
        }

        public bool GetByUID(int batchUID, int? userUID)
        {
            SqlCommand cmd = this.ch.SetupStoredProc("_MdsBatches_SelectByUID", userUID);
            ParameterHelper.ParmInt32(cmd, "@BatchUID", batchUID);
            DataReaderHelper dr = new DataReaderHelper(cmd);

            // No row means no such batch for this user; the reader and command are released here
            // because the normal path closes them only at the end.
            if (!dr.DataReader.HasRows)
            {
                dr.DataReader.Close();
                ch.CleanupCmd(cmd);
                return false;
            }
            dr.DataReader.Read();
            this.UID = dr.GetInt32("UID");
            this.AuthorUID = dr.GetInt32("AuthorUID");
            this.FacilityUID = dr.GetInt32("FacilityUID");
            this.BatchID = dr.GetString("BatchId");
            this.UploadDate = dr.GetDateTime("UploadDate");
            this.UploadFilename = dr.GetString("UploadFilename");
            this.UploadRecords = dr.GetInt32("UploadRecords");
            this.BatchStatus = dr.GetString("BatchStatus");
            this.StatusDate = dr.GetDateTime("StatusDate");
            this.InitialUID = dr.GetInt32("InitialUID");
            this.FinalUID = dr.GetInt32("FinalUID");
            // A null length means no upload bytes are stored, which leaves BatchData null rather
            // than an empty string.
            int? uploadLength = dr.GetInt32("UploadLength");

            this.BatchData = null;
            if (uploadLength != null)
            {
                byte[] buffer = new byte[(int)uploadLength];

                // Copies exactly uploadLength bytes from offset 0 of the UploadData column into a
                // buffer of the same size.
                dr.DataReader.GetBytes(dr.DataReader.GetOrdinal("UploadData"), 0, buffer, 0, (int)uploadLength);
                System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
                this.BatchData = enc.GetString(buffer);
            }

            // Header and trailer come from the HDR_ and TRL_ columns of the same row, not from
            // re-parsing BatchData.
            this.Header = new HeaderRecord();
            this.Header.REC_ID = dr.GetString("HDR_REC_ID");
            this.Header.FED_ID = dr.GetString("HDR_FED_ID");
            this.Header.ST_ID = dr.GetString("HDR_ST_ID");
            this.Header.FAC_ID = dr.GetString("HDR_FAC_ID");
            this.Header.FAC_NAME = dr.GetString("HDR_FAC_NAME");
            this.Header.FAC_ADDR_1 = dr.GetString("HDR_FAC_ADDR_1");
            this.Header.FAC_ADDR_2 = dr.GetString("HDR_FAC_ADDR_2");
            this.Header.FAC_CITY = dr.GetString("HDR_FAC_CITY");
            this.Header.FAC_ST = dr.GetString("HDR_FAC_ST");
            this.Header.FAC_ZIP = dr.GetString("HDR_FAC_ZIP");
            this.Header.FAC_CNTCT = dr.GetString("HDR_FAC_CNTCT");
            this.Header.FAC_PHONE = dr.GetString("HDR_FAC_PHONE");
            this.Header.FAC_EXTEN = dr.GetString("HDR_FAC_EXTEN");
            this.Header.AGT_ID = dr.GetString("HDR_AGT_ID");
            this.Header.AGT_NAME = dr.GetString("HDR_AGT_NAME");
            this.Header.AGT_ADDR_1 = dr.GetString("HDR_AGT_ADDR_1");
            this.Header.AGT_ADDR_2 = dr.GetString("HDR_AGT_ADDR_2");
            this.Header.AGT_CITY = dr.GetString("HDR_AGT_CITY");
            this.Header.AGT_ST = dr.GetString("HDR_AGT_ST");
            this.Header.AGT_ZIP = dr.GetString("HDR_AGT_ZIP");
            this.Header.AGT_CNTCT = dr.GetString("HDR_AGT_CNTCT");
            this.Header.AGT_PHONE = dr.GetString("HDR_AGT_PHONE");
            this.Header.AGT_EXTEN = dr.GetString("HDR_AGT_EXTEN");
            this.Header.SFW_ID = dr.GetString("HDR_SFW_ID");
            this.Header.SFW_NAME = dr.GetString("HDR_SFW_NAME");
            this.Header.SFW_ADDR_1 = dr.GetString("HDR_SFW_ADDR_1");
            this.Header.SFW_ADDR_2 = dr.GetString("HDR_SFW_ADDR_2");
            this.Header.SFW_CITY = dr.GetString("HDR_SFW_CITY");
            this.Header.SFW_ST = dr.GetString("HDR_SFW_ST");
            this.Header.SFW_ZIP = dr.GetString("HDR_SFW_ZIP");
            this.Header.SFW_CNTCT = dr.GetString("HDR_SFW_CNTCT");
            this.Header.SFW_PHONE = dr.GetString("HDR_SFW_PHONE");
            this.Header.SFW_EXTEN = dr.GetString("HDR_SFW_EXTEN");
            this.Header.FILE_DT = dr.GetString("HDR_FILE_DT");
            this.Header.TEST_SW = dr.GetString("HDR_TEST_SW");
            this.Header.N_PROV_ID = dr.GetString("HDR_N_PROV_ID");

            this.Trailer = new TrailerRecord();
            this.Trailer.REC_ID = dr.GetString("TRL_REC_ID");
            this.Trailer.TOT_REC = dr.GetString("TRL_TOT_REC");

            // get assessments
            this.Assessments = new AssessmentCollection(ch.ConnectionStringName);
            // The assessments are loaded by the batch UID just read, while this row's reader is
            // still open; it is closed only afterwards.
            this.Assessments.Fill(null, (int)this.UID);

            dr.DataReader.Close();
            ch.CleanupCmd(cmd);
            return true;
        }

        public void Save(int? userUID)
        {
            SqlCommand cmd;

            // A null UID means the batch has never been stored, so it is inserted and the database
            // assigns the UID through the output parameter.
            if (this.UID == null)
            {
                cmd = this.ch.SetupStoredProc("_MdsBatches_Insert");
                cmd.Parameters.Add("@UID", System.Data.SqlDbType.Int);
                cmd.Parameters["@UID"].Direction = System.Data.ParameterDirection.Output;
            }
            else
            {
                cmd = this.ch.SetupStoredProc("_MdsBatches_Update");
                ParameterHelper.ParmInt32(cmd, "@UID", this.UID);
            }

            ParameterHelper.ParmInt32(cmd,      "@AuthorUID",       this.AuthorUID);
            ParameterHelper.ParmInt32(cmd,      "@FacilityUID",     this.FacilityUID);
            ParameterHelper.ParmVarChar(cmd,    "@BatchID",         this.BatchID, 24);
            ParameterHelper.ParmVarChar(cmd,    "@BatchStatus",     this.BatchStatus, 128);
            ParameterHelper.ParmDateTime(cmd,   "@StatusDate",      this.StatusDate);
            ParameterHelper.ParmDateTime(cmd,   "@UploadDate",      this.UploadDate);
            ParameterHelper.ParmVarChar(cmd,    "@UploadFilename",  this.UploadFilename, 256);
            ParameterHelper.ParmInt32(cmd,      "@UploadRecords",   this.UploadRecords);
            System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
            // The ASCII conversion is the same as in ReceiveBatch; a batch without stored upload
            // data saves NULL.
            ParameterHelper.ParmVarBinary(cmd,  "@UploadData",      this.BatchData == null ? null : enc.GetBytes(this.BatchData));
            cmd.ExecuteNonQuery();
            if (this.UID == null)
            {
                // After an insert, the UID is picked up here so that the header, trailer and
                // assessment writes below can refer to it.
                this.UID = (int)cmd.Parameters["@UID"].Value;
            }

            ch.CleanupCmd(cmd);
            // UID is always set at this point, so the header and trailer are written on every save
            // and Header must not be null.
            AddHeaderTrailer();

            // Copies the batch UID into every assessment, so after a first insert, assessments
            // built with a null BatchUID are saved under the new batch.
            for (int i = 0; i < this.Assessments.Count; i++)
            {
                this.Assessments[i].BatchUID = this.UID;
            }
            this.Assessments.Save(null);
        }

        public void AddHeaderTrailer()
        {
            // A parsed batch that has not been received or saved has no row to attach the header
            // and trailer to, so nothing is written.
            if (this.UID == null)
            {
                return;
            }
            SqlCommand cmd = this.ch.SetupStoredProc("_MdsBatches_UpdateHeaderTrailer");
            ParameterHelper.ParmInt32(cmd, "@BatchUID", this.UID);
            // The third argument is the parameter size for each column, e.g. 2 for the two-letter
            // record id and state codes and 8 for FILE_DT.
            ParameterHelper.ParmVarChar(cmd, "@HDR_REC_ID", this.Header.REC_ID, 2);
            ParameterHelper.ParmVarChar(cmd, "@HDR_FED_ID", this.Header.FED_ID, 12);
            ParameterHelper.ParmVarChar(cmd, "@HDR_ST_ID", this.Header.ST_ID, 15);
            ParameterHelper.ParmVarChar(cmd, "@HDR_FAC_ID", this.Header.FAC_ID, 16);
            ParameterHelper.ParmVarChar(cmd, "@HDR_FAC_NAME", this.Header.FAC_NAME, 30);
            ParameterHelper.ParmVarChar(cmd, "@HDR_FAC_ADDR_1", this.Header.FAC_ADDR_1, 30);
            ParameterHelper.ParmVarChar(cmd, "@HDR_FAC_ADDR_2", this.Header.FAC_ADDR_2, 30);
            ParameterHelper.ParmVarChar(cmd, "@HDR_FAC_CITY", this.Header.FAC_CITY, 20);
            ParameterHelper.ParmVarChar(cmd, "@HDR_FAC_ST", this.Header.FAC_ST, 2);
            ParameterHelper.ParmVarChar(cmd, "@HDR_FAC_ZIP", this.Header.FAC_ZIP, 11);
            ParameterHelper.ParmVarChar(cmd, "@HDR_FAC_CNTCT", this.Header.FAC_CNTCT, 30);
            ParameterHelper.ParmVarChar(cmd, "@HDR_FAC_PHONE", this.Header.FAC_PHONE, 10);
            ParameterHelper.ParmVarChar(cmd, "@HDR_FAC_EXTEN", this.Header.FAC_EXTEN, 5);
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
            ParameterHelper.ParmVarChar(cmd, "@HDR_N_PROV_ID", this.Header.N_PROV_ID, 10);
            ParameterHelper.ParmVarChar(cmd, "@TRL_REC_ID", this.Trailer.REC_ID, 2);
            // TOT_REC is stored as text with size 6, the same string Parse reads through
            // Int32.Parse.
            ParameterHelper.ParmVarChar(cmd, "@TRL_TOT_REC", this.Trailer.TOT_REC, 6);
            cmd.ExecuteNonQuery();
            this.ch.CleanupCmd(cmd);

        } 

        // may be a better place for this, but this is batch specific, at this time.
        private string[] ExplodeBatchData(string batchData)
        {
            // remove trailing '^Z' if they exited the file via ctrl-Z which is an eof marker for M1.
            // I've seen this happen because people copy the batch file by copying and pasting from an
            // M1 editor session.
            //
            // The .TrimEnd method does not take a string as the parameter, so have to convert it into
            // char []. Yuck.
            //
            if (batchData.EndsWith("\x1A", StringComparison.Ordinal))
            {
                // TrimEnd strips every trailing 0x1A, so "...Z0\x1A\x1A" ends at "Z0"; a 0x1A
                // followed by whitespace is not the last character and is kept.
                batchData = batchData.TrimEnd("\x1A".ToCharArray());
            }
            // Splitting on "\r" and "\n" separately with RemoveEmptyEntries drops the empty piece
            // between CR and LF, so "A0..\r\nM0..\r\nZ0.." gives three lines and blank lines
            // vanish; only the whole text is trimmed, so a line of spaces survives.
            return batchData.Trim().Split(new string[] { "\r", "\n" } , StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
