/*
 * One OASIS assessment record of a batch. The batch parser hands it the record text, which is
 * kept whole in RecordData and saved and read back through the _OasisAssessments_ procedures the
 * way the MDS assessment is.
 */
using System;
using System.Data.SqlClient;
using PELTENEX.Helpers;

namespace PELTENEX.Oasis
{
    public class Assessment
    {
        public int?   UID        = null;
        public int?   BatchUID   = null;
        public int?   BatchSeq   = null;
        public string REC_ID     = null;
        public string RecordData = null;

        private CommandHelper ch = new CommandHelper();

        public Assessment(string connName)
        {
            ch.ConnectionStringName = connName;
        }

        /// <summary>
        /// The record type is the text's first two characters. A text shorter than two characters
        /// makes Substring throw ArgumentOutOfRangeException, and a null text makes it throw
        /// NullReferenceException.
        /// </summary>
        public Assessment(string connName, string recText)
        {
            ch.ConnectionStringName = connName;
            RecordData = recText;
            REC_ID = recText.Substring(0, 2);
        }

        /// <summary>
        /// The row is loaded at once. If no row has this UID, every field stays null and the caller
        /// gets no sign of it.
        /// </summary>
        public Assessment(string connName, int targetUID, int? userUID)
        {
            ch.ConnectionStringName = connName;
            Read(targetUID, userUID);
        }

        public void Read(Int32 targetUID, Int32? userUID)
        {
            SqlCommand cmd = ch.SetupStoredProc("_OasisAssessments_SelectByUID", userUID);
            ParameterHelper.ParmInt32(cmd, "@AssessmentUID", targetUID);
            DataReaderHelper dr = new DataReaderHelper(cmd);
            // When no row matches, the fields keep the values they had before the call.
            if (dr.DataReader.HasRows)
            {
                dr.DataReader.Read();
                this.UID = dr.GetInt32("UID");
                this.BatchUID = dr.GetInt32("BatchUID");
                this.BatchSeq = dr.GetInt32("BatchSeq");
                this.REC_ID = dr.GetString("REC_ID");
                this.RecordData = dr.GetString("RecordData");
            }
            dr.DataReader.Close();
            ch.CleanupCmd(cmd);
        }

        public void Save(int? userUID)
        {
            // A null UID selects the insert procedure. Any other value selects the update
            // procedure, and only the update gets @UID.
            SqlCommand cmd; if (!(UID.HasValue)) { cmd = ch.SetupStoredProc("_OasisAssessments_Insert", userUID); }
            else { cmd = ch.SetupStoredProc("_OasisAssessments_Update", userUID); ParameterHelper.ParmInt32(cmd, "@UID", UID); }
            ParameterHelper.ParmInt32(cmd, "@BatchUID", BatchUID);
            ParameterHelper.ParmInt32(cmd, "@BatchSeq", BatchSeq);
            ParameterHelper.ParmVarChar(cmd, "@REC_ID", REC_ID, 2);
            ParameterHelper.ParmVarChar(cmd, "@RecordData", RecordData, 8000);
            // After an insert, the value returned by ExecNonQuery is kept as the new UID. After an
            // update it is discarded, so a second Save updates the same row.
            int newUid = (ch.ExecNonQuery(cmd));
            if (!(UID.HasValue)) { UID = newUid; }
        }
    }
}
