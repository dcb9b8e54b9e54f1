/*
 * Holds one uploaded batch of assessment files, parses it into Mds30Assessment objects, and stores
 * or loads the batch through SQL Server stored procedures. Parse loads bytes into UploadData and
 * calls ParseBuffer, which unpacks a zip archive through temp files. ParseSingleAssessment does
 * the same through ParseSingleAssessmentBuffer, which treats the bytes as one xml file. Both
 * buffer methods copy header fields from the first assessment onto the batch. ReceiveBatch and
 * Save then send those fields and the raw bytes, take back the batch key into UID, and save each
 * assessment under that key as its BatchUID. GetByUID fills the same fields from a stored row
 * without loading assessments, and each database method opens its own connection from
 * ConnectionString.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Reflection;
using System.IO;
using System.Security.Cryptography;

namespace Mds30
{
	/// <summary>
	/// MDS30Batch Class
	/// </summary>
	public class Mds30Batch
	{

        /// <summary>
        /// Batch key. A value of 0 makes Save insert a new row and any other value makes it update.
        /// ReceiveBatch and Save's insert branch overwrite it from the database, and ReceiveBatch
        /// stores -1 when the procedure returns no value.
        /// </summary>
        public int UID = 0;
        public int FacilityUID = 0;
        public DateTime? UploadDate = null;
        public string UploadFilename = null;
        public int UploadRecords = 0;
        public string BatchStatus = null;
        public DateTime? StatusDate = null;
        /// <summary>
        /// Byte count of UploadData, set by the parse methods. GetByUID uses the stored value to
        /// size the buffer it copies the blob into, and skips the blob entirely when this is NULL.
        /// </summary>
        public int? UploadLength = null;
        public byte[] UploadData = null;
        public string BatchId = null;
        /// <summary>
        /// This field and the ones through SFTWR_PROD_VRSN_CD are copied from the first parsed
        /// assessment or read back by GetByUID. They go to the stored procedures under parameters
        /// of the same names.
        /// </summary>
        public string A0100A = null;
        public string A0100B = null;
        public string A0100C = null;
        public string A0200 = null;
        public string STATE_CD = null;
        public string FAC_ID = null;
        public string SFTWR_VNDR_ID = null;
        public string SFTWR_VNDR_NAME = null;
        public string SFTWR_VNDR_EMAIL_ADR = null;
        public string SFTWR_PROD_NAME = null;
        public string SFTWR_PROD_VRSN_CD = null;
        /// <summary>
        /// Loaded by GetByUID only; neither Save nor ReceiveBatch sends this field or FinalUID.
        /// </summary>
        public int? InitialUID = null;
        public int? FinalUID = null;
        public int? AuthorUID = null;
        /// <summary>
        /// Null until a parse method runs. ReceiveBatch and Save's insert branch iterate it, so
        /// those paths need a parse first; GetByUID leaves it untouched.
        /// </summary>
        public List<Mds30Assessment> Assessments = null;

		/// <summary>
		/// Used for this object's own connections and copied onto each assessment when it is
		/// created during parsing. Setting it after parsing leaves those assessments holding the
		/// earlier value.
		/// </summary>
		public string ConnectionString = null;

        /// <summary>
        /// Returns at once, so every message passed by the calls in this class is discarded, though
        /// the string concatenation at each call site still runs.
        /// </summary>
        public void LogMessage(string msg)
        {
            //Not needed here, log stuff only on GUI side
            return;
        }

        /// <summary>
        /// Reads the whole file into memory and parses it as a zip archive. Returns true or throws,
        /// for example when the file is missing or an entry fails to extract or parse.
        /// </summary>
        public bool Parse(string BatchFile)
        {
            //1. Read entire file into UploadData 
            //2. Pass to ParseBuffer()
            this.UploadFilename = BatchFile;
            this.UploadData = System.IO.File.ReadAllBytes(BatchFile);
            this.ParseBuffer();
            return true;
        }

        public bool Parse(string Filename, byte[] BatchData)
        {
            this.UploadFilename = Filename;
            // Copies the caller's bytes into a fresh array so later changes to BatchData do not
            // alter UploadData. A null BatchData throws at BatchData.Length after UploadFilename
            // is already set.
            this.UploadData = new byte[BatchData.Length];
            Buffer.BlockCopy(BatchData, 0, this.UploadData, 0, BatchData.Length);
            this.ParseBuffer();
            return true;
        }

        private string ApplicationPath()
        {
            // Temp zip and xml files are written here: the assembly's directory plus a Batches
            // subfolder. File.WriteAllBytes and File.OpenWrite do not create missing directories,
            // so parsing throws DirectoryNotFoundException unless the folder exists.
            return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\Batches\";
        }

        /// <summary>
        /// Treats UploadData as a zip archive and builds one assessment per file entry. Any failure
        /// inside the entry loop is rethrown after the temp xml and zip files are deleted. An archive
        /// with no file entries leaves Assessments empty, so the Assessments[0] reads below throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public bool ParseBuffer()
        {
            this.LogMessage("MDS30Batch: ParseBuffer entered");

            // Recorded before any parsing, so it reflects the raw upload even when parsing later
            // throws.
            this.UploadLength = this.UploadData.Length;
            // Reset so that a second parse on the same object counts only its own entries.
            this.UploadRecords = 0;

            //Create temp zip file
            string tempZipFile = this.ApplicationPath() + System.Guid.NewGuid() + ".zip";

            // Each temp name is a fresh GUID, so parses running at the same time in the same
            // folder do not overwrite each other's files.
            this.LogMessage("MDS30Batch: Zipfile: " + tempZipFile);

            //Write data to zip file
            System.IO.File.WriteAllBytes(tempZipFile, this.UploadData);

            this.LogMessage("MDS30Batch: Opening zipfile");

            //Open and iterate zip file
            Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile(tempZipFile);

            //Create assessment collection as needed
            this.Assessments = new List<Mds30Assessment>();

            this.LogMessage("MDS30Batch: Iterating zipfile: " + zip.Count + " entries");

            try
            {
                // i counts every entry, folders included, and feeds BatchSeq below.
                for (int i = 0; i < zip.Count; i++)
                {

                    this.LogMessage("MDS30Batch: Processing entry " + i);

                    //Extract one entry
                    Ionic.Zip.ZipEntry entry = zip[i];

                    //Skip directories
                    if ((entry.Attributes & FileAttributes.Directory) > 0) continue;

                    //Create temp xml file
                    var tempAssessmentXml = this.ApplicationPath() + System.Guid.NewGuid() + ".xml";

                    this.LogMessage("MDS30Batch: Temp file: " + tempAssessmentXml);

                    //Extract data to temp xml file
                    var tempStream = System.IO.File.OpenWrite(tempAssessmentXml);
                    // Extraction goes to a file because the assessment below is given its input as
                    // FilePath.
                    try
                    {
                        entry.Extract(tempStream);
                    }
                    catch
                    {
                        // A failed extraction closes and deletes its temp xml file before the rethrow.
                        tempStream.Close();
                        System.IO.File.Delete(tempAssessmentXml);
                        throw;
                    }
                    // Closed before parsing so the written data is flushed and the file is free
                    // for assessment.Parse to open.
                    tempStream.Close();

                    //Create temporary assessment
                    var assessment = new Mds30Assessment();
                    assessment.ConnectionString = this.ConnectionString;
                    // BatchSeq is the 1-based zip index, not a running count. With entries
                    // [folder/, a.xml, b.xml], the folder is skipped, the two assessments get
                    // BatchSeq 2 and 3, and UploadRecords ends at 2.
                    assessment.BatchSeq = i + 1;
                    assessment.FilePath = tempAssessmentXml;

                    this.LogMessage("MDS30Batch: Parsing XML file");

                    //Parse assessment (reads the temp xml into the assessment's item fields)
                    try
                    {
                        assessment.Parse();
                    }
                    catch
                    {
                        // A failed parse deletes its temp xml file before the rethrow.
                        System.IO.File.Delete(tempAssessmentXml);
                        throw;
                    }

                    this.LogMessage("MDS30Batch: Adding assessment to list");

                    //Add assessment to collection
                    this.Assessments.Add(assessment);

                    //Update upload counter
                    this.UploadRecords++;

                    this.LogMessage("MDS30Batch: Deleting temp file");

                    //Delete temp xml file
                    System.IO.File.Delete(tempAssessmentXml);

                    //Next!
                }
            }
            catch (Exception errExp)
            {
                // Logs and rethrows with throw;, so callers see the original exception while the
                // finally block still removes the temp zip.
                this.LogMessage("MDS30Batch:Exception with batch:" + errExp.Message);
                throw;
            }
            finally
            {
                // Runs on success and failure. The zip is disposed first so its handle on the temp
                // file is released before the delete.
                this.LogMessage("MDS30Batch: Deleting zipfile");

                //Close zip file
                zip.Dispose();

                //Delete zip file
                System.IO.File.Delete(tempZipFile);
            }

            // Set some convenient fields for this class
            this.A0100A = this.Assessments[0].A0100A;
            // Only the first assessment in zip order supplies the batch-level values in this
            // block; the others are not compared against it.
            this.A0100B = this.Assessments[0].A0100B;
            this.A0100C = this.Assessments[0].A0100C;
            this.A0200 = this.Assessments[0].A0200;
            this.STATE_CD = this.Assessments[0].STATE_CD;
            this.FAC_ID = this.Assessments[0].FAC_ID;
            this.SFTWR_VNDR_ID = this.Assessments[0].SFTWR_VNDR_ID;
            this.SFTWR_VNDR_NAME = this.Assessments[0].SFTWR_VNDR_NAME;
            this.SFTWR_VNDR_EMAIL_ADR = this.Assessments[0].SFTWR_VNDR_EMAIL_ADR;
            this.SFTWR_PROD_NAME = this.Assessments[0].SFTWR_PROD_NAME;
            this.SFTWR_PROD_VRSN_CD = this.Assessments[0].SFTWR_PROD_VRSN_CD;

            LogMessage("MDS30Batch: STATE_CD: " + STATE_CD + ", FAC_ID: " + FAC_ID);            

            return true;
        }

        /// <summary>
        /// Same flow as Parse(string), but for an upload that is one assessment file rather than a
        /// zip archive.
        /// </summary>
        public bool ParseSingleAssessment(string BatchFile)
        {
            //1. Read entire file into UploadData 
            //2. Pass to ParseSingleAssessmentBuffer()
            this.UploadFilename = BatchFile;
            this.UploadData = System.IO.File.ReadAllBytes(BatchFile);
            this.ParseSingleAssessmentBuffer();
            return true;
        }

        public bool ParseSingleAssessment(string Filename, byte[] BatchData)
        {
            this.UploadFilename = Filename;
            // Copied as in the two-argument Parse, so the caller may reuse BatchData afterwards.
            this.UploadData = new byte[BatchData.Length];
            Buffer.BlockCopy(BatchData, 0, this.UploadData, 0, BatchData.Length);
            this.ParseSingleAssessmentBuffer();
            return true;
        }

        /// <summary>
        /// Writes UploadData unchanged to one temp xml file and parses it as the batch's only
        /// assessment. Afterwards Assessments holds one item, its BatchSeq is 1 and UploadRecords
        /// is 1. The temp file is deleted after a successful parse and after a failed one.
        /// </summary>
        public bool ParseSingleAssessmentBuffer()
        {
            this.LogMessage("MDS30Batch: ParseSingleAssessmentBuffer entered");

            this.UploadLength = this.UploadData.Length;
            this.UploadRecords = 0;

            //Create assessment collection as needed
            this.Assessments = new List<Mds30Assessment>();

            //Create temp xml file
            var tempAssessmentXml = this.ApplicationPath() + System.Guid.NewGuid() + ".xml";

            this.LogMessage("MDS30Batch: Temp file: " + tempAssessmentXml);

            //Extract data to temp xml file
            System.IO.File.WriteAllBytes(tempAssessmentXml, this.UploadData);

            //Create temporary assessment
            var assessment = new Mds30Assessment();
            assessment.ConnectionString = this.ConnectionString;
            // Fixed at 1 because this path handles exactly one assessment.
            assessment.BatchSeq = 1;
            assessment.FilePath = tempAssessmentXml;

            this.LogMessage("MDS30Batch: Parsing XML file");

            //Parse assessment (reads the temp xml into the assessment's item fields)
            try
            {
                assessment.Parse();
            }
            catch
            {
                // A failed parse deletes its temp xml file before the rethrow.
                System.IO.File.Delete(tempAssessmentXml);
                throw;
            }

            this.LogMessage("MDS30Batch: Adding assessment to list");

            //Add assessment to collection
            this.Assessments.Add(assessment);

            //Update upload counter
            this.UploadRecords++;

            this.LogMessage("MDS30Batch: Deleting temp file");

            //Delete temp xml file
            System.IO.File.Delete(tempAssessmentXml);

            // Set some convenient fields for this class
            this.A0100A = this.Assessments[0].A0100A;
            // Assessments holds exactly one item at this point, because it was created empty above
            // and the parsed assessment was added once, so index 0 is in range.
            this.A0100B = this.Assessments[0].A0100B;
            this.A0100C = this.Assessments[0].A0100C;
            this.A0200 = this.Assessments[0].A0200;
            this.STATE_CD = this.Assessments[0].STATE_CD;
            this.FAC_ID = this.Assessments[0].FAC_ID;
            this.SFTWR_VNDR_ID = this.Assessments[0].SFTWR_VNDR_ID;
            this.SFTWR_VNDR_NAME = this.Assessments[0].SFTWR_VNDR_NAME;
            this.SFTWR_VNDR_EMAIL_ADR = this.Assessments[0].SFTWR_VNDR_EMAIL_ADR;
            this.SFTWR_PROD_NAME = this.Assessments[0].SFTWR_PROD_NAME;
            this.SFTWR_PROD_VRSN_CD = this.Assessments[0].SFTWR_PROD_VRSN_CD;

            LogMessage("MDS30Batch: STATE_CD: " + STATE_CD + ", FAC_ID: " + FAC_ID);

            return true;
        }

        /// <summary>
        /// Hands the parsed batch to the _Mds30Batches_ReceiveBatch_ws procedure, which supplies
        /// FacilityUID as an output and the new batch key as its return value. A missing return
        /// value becomes -1 and leads to the rejection exception. Otherwise each parsed assessment
        /// is tagged with the key and saved. Returns true or throws, and the connection is closed
        /// on both paths.
        /// </summary>
        public bool ReceiveBatch(int? UserUID)
        {
            SqlConnection cn = new SqlConnection(this.ConnectionString);
            // Opened outside the try, so a failed open throws without reaching the Close calls,
            // and there is then no open connection to close.
            cn.Open();

            try
            {
                SqlCommand cm = new SqlCommand("_Mds30Batches_ReceiveBatch_ws", cn);
                cm.CommandType = CommandType.StoredProcedure;
                // 240 seconds, compared with the ADO.NET default of 30; the same value is used by
                // every command in this class.
                cm.CommandTimeout = 240;

                cm.Parameters.Add("@UserUID", SqlDbType.Int);
                cm.Parameters.Add("@FacilityUID", SqlDbType.Int);
                cm.Parameters.Add("@UploadFilename", SqlDbType.VarChar, 260);
                cm.Parameters.Add("@UploadRecords", SqlDbType.Int);
                cm.Parameters.Add("@UploadData", SqlDbType.VarBinary);
                cm.Parameters.Add("@A0100A", SqlDbType.VarChar, 10);
                cm.Parameters.Add("@A0100B", SqlDbType.VarChar, 12);
                cm.Parameters.Add("@A0100C", SqlDbType.VarChar, 15);
                cm.Parameters.Add("@A0200", SqlDbType.VarChar, 1);
                cm.Parameters.Add("@STATE_CD", SqlDbType.VarChar, 2);
                cm.Parameters.Add("@FAC_ID", SqlDbType.VarChar, 16);
                cm.Parameters.Add("@SFTWR_VNDR_ID", SqlDbType.VarChar, 9);
                cm.Parameters.Add("@SFTWR_VNDR_NAME", SqlDbType.VarChar, 30);
                cm.Parameters.Add("@SFTWR_VNDR_EMAIL_ADR", SqlDbType.VarChar, 50);
                cm.Parameters.Add("@SFTWR_PROD_NAME", SqlDbType.VarChar, 50);
                cm.Parameters.Add("@SFTWR_PROD_VRSN_CD", SqlDbType.VarChar, 20);
                // Bound as the return value rather than a normal parameter, so the procedure's
                // RETURN statement supplies the batch key read into UID.
                cm.Parameters.Add("@Result", SqlDbType.Int);

                // A null UserUID is sent as DBNull, and each nullable field below follows the same
                // null-to-DBNull mapping.
                cm.Parameters["@UserUID"].Value = (!UserUID.HasValue ? DBNull.Value : (object)UserUID);
                // Given no input value; FacilityUID comes only from the procedure.
                cm.Parameters["@FacilityUID"].Direction = ParameterDirection.Output;
                cm.Parameters["@UploadFilename"].Value = (this.UploadFilename != null ? this.UploadFilename : (object)DBNull.Value);
                cm.Parameters["@UploadRecords"].Value = this.UploadRecords;
                cm.Parameters["@UploadData"].Value = (this.UploadData != null ? this.UploadData : (object)DBNull.Value);
                cm.Parameters["@A0100A"].Value = (this.A0100A != null ? this.A0100A : (object)DBNull.Value);
                cm.Parameters["@A0100B"].Value = (this.A0100B != null ? this.A0100B : (object)DBNull.Value);
                cm.Parameters["@A0100C"].Value = (this.A0100C != null ? this.A0100C : (object)DBNull.Value);
                cm.Parameters["@A0200"].Value = (this.A0200 != null ? this.A0200 : (object)DBNull.Value);
                cm.Parameters["@STATE_CD"].Value = (this.STATE_CD != null ? this.STATE_CD : (object)DBNull.Value);
                cm.Parameters["@FAC_ID"].Value = (this.FAC_ID != null ? this.FAC_ID : (object)DBNull.Value);
                cm.Parameters["@SFTWR_VNDR_ID"].Value = (this.SFTWR_VNDR_ID != null ? this.SFTWR_VNDR_ID : (object)DBNull.Value);
                cm.Parameters["@SFTWR_VNDR_NAME"].Value = (this.SFTWR_VNDR_NAME != null ? this.SFTWR_VNDR_NAME : (object)DBNull.Value);
                cm.Parameters["@SFTWR_VNDR_EMAIL_ADR"].Value = (this.SFTWR_VNDR_EMAIL_ADR != null ? this.SFTWR_VNDR_EMAIL_ADR : (object)DBNull.Value);
                cm.Parameters["@SFTWR_PROD_NAME"].Value = (this.SFTWR_PROD_NAME != null ? this.SFTWR_PROD_NAME : (object)DBNull.Value);
                cm.Parameters["@SFTWR_PROD_VRSN_CD"].Value = (this.SFTWR_PROD_VRSN_CD != null ? this.SFTWR_PROD_VRSN_CD : (object)DBNull.Value);
                cm.Parameters["@Result"].Direction = ParameterDirection.ReturnValue;

                cm.ExecuteNonQuery();

                this.FacilityUID = (cm.Parameters["@FacilityUID"].Value == DBNull.Value ? 0 : (int)cm.Parameters["@FacilityUID"].Value);
                // For example, a RETURN of 57 gives UID 57 and every assessment gets BatchUID 57.
                // A NULL return gives UID -1, and the batch is rejected.
                this.UID = (cm.Parameters["@Result"].Value == DBNull.Value ? -1 : (int)cm.Parameters["@Result"].Value);                

                if (this.UID != -1)
                {
                    // Assessments are saved in list order while this connection stays open. A
                    // throw from one Save ends the loop, so later assessments are not saved, and
                    // no transaction is opened here around the procedure call and these saves.
                    for (int i = 0; i < this.Assessments.Count; i++)
                    {
                        this.Assessments[i].BatchUID = this.UID;
                        this.Assessments[i].Save(UserUID);
                    }
                }
                else
                {
                    // Thrown inside the try, so the catch below closes the connection before the
                    // exception leaves the method; UID has already been set to -1 by then.
                    throw new Exception("Provider not found in database, batch rejected.");
                }

            }
            catch (Exception errExp)
            {
                cn.Close();
                throw errExp;
            }

            cn.Close();

            return true;
        }

		/// <summary>
		/// Loads one batch row into this object and returns false when none matched. Assessments
		/// are not loaded, and the reader and connection are closed on both success and failure.
		/// </summary>
		public bool GetByUID(int BatchUID, int? UserUID)
		{
			SqlConnection cn = new SqlConnection(this.ConnectionString);
			cn.Open();
			bool found = false;

			try
			{
				SqlCommand cm = new SqlCommand("_Mds30Batches_SelectByUID", cn);
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandTimeout = 240;

				cm.Parameters.Add("@UserUID", SqlDbType.Int);
				cm.Parameters.Add("@BatchUID", SqlDbType.Int);

                cm.Parameters["@UserUID"].Value = (!UserUID.HasValue ? DBNull.Value : (object)UserUID);
				cm.Parameters["@BatchUID"].Value = BatchUID;

				SqlDataReader rd = cm.ExecuteReader();
				// HasRows is read once up front and becomes the return value, and only the first
				// row is read even if the procedure returns more.
				found = rd.HasRows;

				try
				{
					// When no row matches, every field keeps its previous value and the method
					// returns false.
					if (rd.HasRows == true)
					{
						rd.Read();

						// NULL columns map to 0 for the int keys and to null for the nullable and
						// string fields. A column missing from the result throws
						// IndexOutOfRangeException from GetOrdinal.
						this.UID = (rd.IsDBNull(rd.GetOrdinal("UID")) == true ? 0 : rd.GetInt32(rd.GetOrdinal("UID")));										
						this.AuthorUID = (rd.IsDBNull(rd.GetOrdinal("AuthorUID")) == true ? (int?)null : rd.GetInt32(rd.GetOrdinal("AuthorUID")));										
						this.FacilityUID = (rd.IsDBNull(rd.GetOrdinal("FacilityUID")) == true ? 0 : rd.GetInt32(rd.GetOrdinal("FacilityUID")));										
						this.BatchId = (rd.IsDBNull(rd.GetOrdinal("BatchId")) == true ? null : rd.GetString(rd.GetOrdinal("BatchId")));										
						this.UploadDate = (rd.IsDBNull(rd.GetOrdinal("UploadDate")) == true ? (DateTime?)null : rd.GetDateTime(rd.GetOrdinal("UploadDate")));										
						this.UploadFilename = (rd.IsDBNull(rd.GetOrdinal("UploadFilename")) == true ? null : rd.GetString(rd.GetOrdinal("UploadFilename")));										
						this.UploadRecords = (rd.IsDBNull(rd.GetOrdinal("UploadRecords")) == true ? 0 : rd.GetInt32(rd.GetOrdinal("UploadRecords")));										
						this.BatchStatus = (rd.IsDBNull(rd.GetOrdinal("BatchStatus")) == true ? null : rd.GetString(rd.GetOrdinal("BatchStatus")));										
						this.StatusDate = (rd.IsDBNull(rd.GetOrdinal("StatusDate")) == true ? (DateTime?)null : rd.GetDateTime(rd.GetOrdinal("StatusDate")));										
						this.UploadLength = (rd.IsDBNull(rd.GetOrdinal("UploadLength")) == true ? (int?)null : rd.GetInt32(rd.GetOrdinal("UploadLength")));
						// A NULL UploadLength skips the blob, and so does a NULL UploadData
						// column; in both cases UploadData keeps whatever it held before the call.
						if (this.UploadLength != null)
						{
							if (rd.IsDBNull(rd.GetOrdinal("UploadData")) == true)
							{
								// Field is NULL in database, no need to do anything here.
							}
							else
							{
								// The array is sized from the stored length, not from the blob.
								// With UploadLength 1024, a 1024-byte array is allocated, CopyTo
								// throws ArgumentException if the returned buffer is longer, and a
								// shorter buffer leaves trailing zero bytes.
								this.UploadData = new byte[(int)this.UploadLength];
								System.Data.SqlTypes.SqlBytes bytes = rd.GetSqlBytes(rd.GetOrdinal("UploadData"));
								bytes.Buffer.CopyTo(UploadData, 0);
							}
						}								
						this.A0100A = (rd.IsDBNull(rd.GetOrdinal("A0100A")) == true ? null : rd.GetString(rd.GetOrdinal("A0100A")));										
						this.A0100B = (rd.IsDBNull(rd.GetOrdinal("A0100B")) == true ? null : rd.GetString(rd.GetOrdinal("A0100B")));										
						this.A0100C = (rd.IsDBNull(rd.GetOrdinal("A0100C")) == true ? null : rd.GetString(rd.GetOrdinal("A0100C")));										
						this.A0200 = (rd.IsDBNull(rd.GetOrdinal("A0200")) == true ? null : rd.GetString(rd.GetOrdinal("A0200")));										
						this.STATE_CD = (rd.IsDBNull(rd.GetOrdinal("STATE_CD")) == true ? null : rd.GetString(rd.GetOrdinal("STATE_CD")));										
						this.FAC_ID = (rd.IsDBNull(rd.GetOrdinal("FAC_ID")) == true ? null : rd.GetString(rd.GetOrdinal("FAC_ID")));										
						this.SFTWR_VNDR_ID = (rd.IsDBNull(rd.GetOrdinal("SFTWR_VNDR_ID")) == true ? null : rd.GetString(rd.GetOrdinal("SFTWR_VNDR_ID")));										
						this.SFTWR_VNDR_NAME = (rd.IsDBNull(rd.GetOrdinal("SFTWR_VNDR_NAME")) == true ? null : rd.GetString(rd.GetOrdinal("SFTWR_VNDR_NAME")));										
						this.SFTWR_VNDR_EMAIL_ADR = (rd.IsDBNull(rd.GetOrdinal("SFTWR_VNDR_EMAIL_ADR")) == true ? null : rd.GetString(rd.GetOrdinal("SFTWR_VNDR_EMAIL_ADR")));										
						this.SFTWR_PROD_NAME = (rd.IsDBNull(rd.GetOrdinal("SFTWR_PROD_NAME")) == true ? null : rd.GetString(rd.GetOrdinal("SFTWR_PROD_NAME")));										
						this.SFTWR_PROD_VRSN_CD = (rd.IsDBNull(rd.GetOrdinal("SFTWR_PROD_VRSN_CD")) == true ? null : rd.GetString(rd.GetOrdinal("SFTWR_PROD_VRSN_CD")));										
						this.InitialUID = (rd.IsDBNull(rd.GetOrdinal("InitialUID")) == true ? (int?)null : rd.GetInt32(rd.GetOrdinal("InitialUID")));										
						this.FinalUID = (rd.IsDBNull(rd.GetOrdinal("FinalUID")) == true ? (int?)null : rd.GetInt32(rd.GetOrdinal("FinalUID")));										
					}
				}
				catch (Exception errExp)
				{
					// A read failure closes the reader and connection here, and the outer catch
					// then closes the connection again before rethrowing.
					rd.Close();
					cn.Close();                
					throw errExp;
				}

				rd.Close();
				cn.Close();
			}
			catch (Exception errExp)
			{
				cn.Close();                
				throw errExp;
			}            

			return found;
		}

		/// <summary>
		/// Inserts when UID is 0 and updates otherwise, with the same set of columns. Only the
		/// insert branch takes the new key into UID and saves the assessments under it. The
		/// connection is closed on success and on failure.
		/// </summary>
		public void Save(int? UserUID)
		{
			SqlConnection cn = new SqlConnection(this.ConnectionString);
			cn.Open();

			try
			{
				SqlCommand cm;

				// UID 0 marks an unsaved batch. A UID of -1 left by a rejected ReceiveBatch is
				// nonzero, so it takes the update branch.
				if (this.UID == 0)
				{
					cm = new SqlCommand("_Mds30Batches_Insert", cn);
					cm.CommandType = CommandType.StoredProcedure;
					cm.CommandTimeout = 240;

					cm.Parameters.Add("@UID", SqlDbType.Int);
					cm.Parameters.Add("@UserUID", SqlDbType.Int);
					cm.Parameters.Add("@AuthorUID", SqlDbType.Int);
					cm.Parameters.Add("@FacilityUID", SqlDbType.Int);
					cm.Parameters.Add("@BatchId", SqlDbType.VarChar, 24);
					cm.Parameters.Add("@UploadDate", SqlDbType.DateTime);
					cm.Parameters.Add("@UploadFilename", SqlDbType.VarChar, 260);
					cm.Parameters.Add("@UploadRecords", SqlDbType.Int);
					cm.Parameters.Add("@UploadData", SqlDbType.VarBinary);
					cm.Parameters.Add("@BatchStatus", SqlDbType.VarChar, 128);
					cm.Parameters.Add("@StatusDate", SqlDbType.DateTime);
					cm.Parameters.Add("@A0100A", SqlDbType.VarChar, 10);
					cm.Parameters.Add("@A0100B", SqlDbType.VarChar, 12);
					cm.Parameters.Add("@A0100C", SqlDbType.VarChar, 15);
					cm.Parameters.Add("@A0200", SqlDbType.VarChar, 1);
					cm.Parameters.Add("@STATE_CD", SqlDbType.VarChar, 2);
					cm.Parameters.Add("@FAC_ID", SqlDbType.VarChar, 16);
					cm.Parameters.Add("@SFTWR_VNDR_ID", SqlDbType.VarChar, 9);
					cm.Parameters.Add("@SFTWR_VNDR_NAME", SqlDbType.VarChar, 30);
					cm.Parameters.Add("@SFTWR_VNDR_EMAIL_ADR", SqlDbType.VarChar, 50);
					cm.Parameters.Add("@SFTWR_PROD_NAME", SqlDbType.VarChar, 50);
					cm.Parameters.Add("@SFTWR_PROD_VRSN_CD", SqlDbType.VarChar, 20);

					// Output-only on insert: the procedure supplies the new key, which is read
					// back after execution.
					cm.Parameters["@UID"].Direction = ParameterDirection.Output;

					cm.Parameters["@UserUID"].Value = (!UserUID.HasValue ? DBNull.Value : (object)UserUID);
					cm.Parameters["@AuthorUID"].Value = (!this.AuthorUID.HasValue ? DBNull.Value : (object)this.AuthorUID);
					cm.Parameters["@FacilityUID"].Value = this.FacilityUID;
					cm.Parameters["@BatchId"].Value = (this.BatchId != null ? this.BatchId : (object)DBNull.Value);
					cm.Parameters["@UploadDate"].Value = (!this.UploadDate.HasValue ? DBNull.Value : (object)this.UploadDate);
					cm.Parameters["@UploadFilename"].Value = (this.UploadFilename != null ? this.UploadFilename : (object)DBNull.Value);
					cm.Parameters["@UploadRecords"].Value = this.UploadRecords;
					cm.Parameters["@UploadData"].Value = (this.UploadData != null ? this.UploadData : (object)DBNull.Value);
					cm.Parameters["@BatchStatus"].Value = (this.BatchStatus != null ? this.BatchStatus : (object)DBNull.Value);
					cm.Parameters["@StatusDate"].Value = (!this.StatusDate.HasValue ? DBNull.Value : (object)this.StatusDate);
					cm.Parameters["@A0100A"].Value = (this.A0100A != null ? this.A0100A : (object)DBNull.Value);
					cm.Parameters["@A0100B"].Value = (this.A0100B != null ? this.A0100B : (object)DBNull.Value);
					cm.Parameters["@A0100C"].Value = (this.A0100C != null ? this.A0100C : (object)DBNull.Value);
					cm.Parameters["@A0200"].Value = (this.A0200 != null ? this.A0200 : (object)DBNull.Value);
					cm.Parameters["@STATE_CD"].Value = (this.STATE_CD != null ? this.STATE_CD : (object)DBNull.Value);
					cm.Parameters["@FAC_ID"].Value = (this.FAC_ID != null ? this.FAC_ID : (object)DBNull.Value);
					cm.Parameters["@SFTWR_VNDR_ID"].Value = (this.SFTWR_VNDR_ID != null ? this.SFTWR_VNDR_ID : (object)DBNull.Value);
					cm.Parameters["@SFTWR_VNDR_NAME"].Value = (this.SFTWR_VNDR_NAME != null ? this.SFTWR_VNDR_NAME : (object)DBNull.Value);
					cm.Parameters["@SFTWR_VNDR_EMAIL_ADR"].Value = (this.SFTWR_VNDR_EMAIL_ADR != null ? this.SFTWR_VNDR_EMAIL_ADR : (object)DBNull.Value);
					cm.Parameters["@SFTWR_PROD_NAME"].Value = (this.SFTWR_PROD_NAME != null ? this.SFTWR_PROD_NAME : (object)DBNull.Value);
					cm.Parameters["@SFTWR_PROD_VRSN_CD"].Value = (this.SFTWR_PROD_VRSN_CD != null ? this.SFTWR_PROD_VRSN_CD : (object)DBNull.Value);

					cm.ExecuteNonQuery();

					// A NULL key comes back as 0, and the assessments below are then saved with
					// BatchUID 0.
					this.UID = (cm.Parameters["@UID"].Value == DBNull.Value ? 0 : (int)cm.Parameters["@UID"].Value);

					// Needs Assessments set by a parse method. Each assessment is saved with the
					// same UserUID, in list order.
					for (int i = 0; i < this.Assessments.Count; i++)
					{
						this.Assessments[i].BatchUID = this.UID;
						this.Assessments[i].Save(UserUID);
					}
				}
				else
				{
					cm = new SqlCommand("_Mds30Batches_Update", cn);
					cm.CommandType = CommandType.StoredProcedure;
					cm.CommandTimeout = 240;

					cm.Parameters.Add("@UID", SqlDbType.Int);
					cm.Parameters.Add("@UserUID", SqlDbType.Int);
					cm.Parameters.Add("@AuthorUID", SqlDbType.Int);
					cm.Parameters.Add("@FacilityUID", SqlDbType.Int);
					cm.Parameters.Add("@BatchId", SqlDbType.VarChar, 24);
					cm.Parameters.Add("@UploadDate", SqlDbType.DateTime);
					cm.Parameters.Add("@UploadFilename", SqlDbType.VarChar, 260);
					cm.Parameters.Add("@UploadRecords", SqlDbType.Int);
					cm.Parameters.Add("@UploadData", SqlDbType.VarBinary);
					cm.Parameters.Add("@BatchStatus", SqlDbType.VarChar, 128);
					cm.Parameters.Add("@StatusDate", SqlDbType.DateTime);
					cm.Parameters.Add("@A0100A", SqlDbType.VarChar, 10);
					cm.Parameters.Add("@A0100B", SqlDbType.VarChar, 12);
					cm.Parameters.Add("@A0100C", SqlDbType.VarChar, 15);
					cm.Parameters.Add("@A0200", SqlDbType.VarChar, 1);
					cm.Parameters.Add("@STATE_CD", SqlDbType.VarChar, 2);
					cm.Parameters.Add("@FAC_ID", SqlDbType.VarChar, 16);
					cm.Parameters.Add("@SFTWR_VNDR_ID", SqlDbType.VarChar, 9);
					cm.Parameters.Add("@SFTWR_VNDR_NAME", SqlDbType.VarChar, 30);
					cm.Parameters.Add("@SFTWR_VNDR_EMAIL_ADR", SqlDbType.VarChar, 50);
					cm.Parameters.Add("@SFTWR_PROD_NAME", SqlDbType.VarChar, 50);
					cm.Parameters.Add("@SFTWR_PROD_VRSN_CD", SqlDbType.VarChar, 20);

					// The row to update is identified by UID as an input, and assessments are not
					// touched on this branch.
					cm.Parameters["@UID"].Value = this.UID;
					cm.Parameters["@UserUID"].Value = (!UserUID.HasValue ? DBNull.Value : (object)UserUID);
					cm.Parameters["@AuthorUID"].Value = (!this.AuthorUID.HasValue ? DBNull.Value : (object)this.AuthorUID);
					cm.Parameters["@FacilityUID"].Value = this.FacilityUID;
					cm.Parameters["@BatchId"].Value = (this.BatchId != null ? this.BatchId : (object)DBNull.Value);
					cm.Parameters["@UploadDate"].Value = (!this.UploadDate.HasValue ? DBNull.Value : (object)this.UploadDate);
					cm.Parameters["@UploadFilename"].Value = (this.UploadFilename != null ? this.UploadFilename : (object)DBNull.Value);
					cm.Parameters["@UploadRecords"].Value = this.UploadRecords;
					cm.Parameters["@UploadData"].Value = (this.UploadData != null ? this.UploadData : (object)DBNull.Value);
					cm.Parameters["@BatchStatus"].Value = (this.BatchStatus != null ? this.BatchStatus : (object)DBNull.Value);
					cm.Parameters["@StatusDate"].Value = (!this.StatusDate.HasValue ? DBNull.Value : (object)this.StatusDate);
					cm.Parameters["@A0100A"].Value = (this.A0100A != null ? this.A0100A : (object)DBNull.Value);
					cm.Parameters["@A0100B"].Value = (this.A0100B != null ? this.A0100B : (object)DBNull.Value);
					cm.Parameters["@A0100C"].Value = (this.A0100C != null ? this.A0100C : (object)DBNull.Value);
					cm.Parameters["@A0200"].Value = (this.A0200 != null ? this.A0200 : (object)DBNull.Value);
					cm.Parameters["@STATE_CD"].Value = (this.STATE_CD != null ? this.STATE_CD : (object)DBNull.Value);
					cm.Parameters["@FAC_ID"].Value = (this.FAC_ID != null ? this.FAC_ID : (object)DBNull.Value);
					cm.Parameters["@SFTWR_VNDR_ID"].Value = (this.SFTWR_VNDR_ID != null ? this.SFTWR_VNDR_ID : (object)DBNull.Value);
					cm.Parameters["@SFTWR_VNDR_NAME"].Value = (this.SFTWR_VNDR_NAME != null ? this.SFTWR_VNDR_NAME : (object)DBNull.Value);
					cm.Parameters["@SFTWR_VNDR_EMAIL_ADR"].Value = (this.SFTWR_VNDR_EMAIL_ADR != null ? this.SFTWR_VNDR_EMAIL_ADR : (object)DBNull.Value);
					cm.Parameters["@SFTWR_PROD_NAME"].Value = (this.SFTWR_PROD_NAME != null ? this.SFTWR_PROD_NAME : (object)DBNull.Value);
					cm.Parameters["@SFTWR_PROD_VRSN_CD"].Value = (this.SFTWR_PROD_VRSN_CD != null ? this.SFTWR_PROD_VRSN_CD : (object)DBNull.Value);

					cm.ExecuteNonQuery();
				}
			}
			catch (Exception errExp)
			{
				cn.Close();                
				throw errExp;
			}

			cn.Close();            
		}
        
    }
}
