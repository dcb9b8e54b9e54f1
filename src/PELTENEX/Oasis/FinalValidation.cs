/*
 * Loads one final validation report row through the _OasisFinal_SelectByUID stored procedure into
 * nullable public fields. The loading constructor clears all fields and sets UID. It then gets a
 * command with an open connection from CommandHelper, adds @ReportUID, and reads the first row
 * through DataReaderHelper. Last it releases the reader, then the command and its connection.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using PELTENEX.Helpers;

namespace PELTENEX.Oasis
{
    public class FinalValidation
    {
        public int? UID;
        public int? BatchUID;
        public DateTime? ReportDateTime;
        public int? Processed;
        public int? Rejected;
        public int? Duplicate;
        public int? O_OO;
        public int? WithMessages;
        public int? TotalMessages;
        public string ReportData;

        private CommandHelper ch = new CommandHelper();


        public FinalValidation(string connName)
        {
            ch.ConnectionStringName = connName;
            InitNull();
        }

        public FinalValidation(string connName, int? targetUID, int? userUID)
        {
            ch.ConnectionStringName = connName;
            InitNull();
            // UID is set after InitNull because InitNull clears it; in the other order UID would
            // always end up null.
            this.UID = targetUID;
            GetReport(targetUID, userUID);
        }



        private void InitNull()
        {
            UID = null;
            BatchUID = null;
            ReportDateTime = null;
            Processed = null;
            Rejected = null;
            Duplicate = null;
            O_OO = null;
            WithMessages = null;
            TotalMessages = null;
            ReportData = null;
        }

        private void GetReport(int? targetUID, int? userUID)
        {
            // With no target UID no query runs, and every field stays null.
            if (!targetUID.HasValue) return;

            SqlCommand command = ch.SetupStoredProc("_OasisFinal_SelectByUID", userUID);
            ParameterHelper.ParmInt32(command, "@ReportUID", targetUID);

            DataReaderHelper dataHelper = null;
            try
            {
                dataHelper = new DataReaderHelper(command);

                // When no row matches, only UID is set and the other fields stay null. If several rows
                // come back, only the first is read.
                if (dataHelper.DataReader.HasRows)
                {
                    dataHelper.DataReader.Read();

                    this.BatchUID = dataHelper.GetInt32("BatchUID");
                    this.ReportDateTime = dataHelper.GetDateTime("ReportDateTime");
                    this.Processed = dataHelper.GetInt32("Processed");
                    this.Rejected = dataHelper.GetInt32("Rejected");
                    this.Duplicate = dataHelper.GetInt32("Duplicate");
                    this.O_OO = dataHelper.GetInt32("O_OO");
                    this.WithMessages = dataHelper.GetInt32("WithMessages");
                    this.TotalMessages = dataHelper.GetInt32("TotalMessages");
                    this.ReportData = dataHelper.GetString("ReportData");
                }
            }
            finally
            {
                // The reader is closed before CleanupCmd disposes the connection it reads from,
                // also when the procedure or a column read throws.
                if (dataHelper != null) dataHelper.DataReader.Close();
                ch.CleanupCmd(command);
            }
        }


    }
}
