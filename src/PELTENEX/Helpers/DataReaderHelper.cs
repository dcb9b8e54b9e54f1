/*
 * Reads columns of the reader's current row by name and maps database nulls to defaults: null for
 * integers, dates and bytes, empty text for strings, and false for yes/no flags. The reader is
 * either passed in or produced by running a command, and any failure while running it is rethrown
 * as a general exception that keeps the cause.
 */
using System;
using System.Data.SqlClient;

namespace PELTENEX.Helpers
{
    public class DataReaderHelper
    {
        public SqlDataReader DataReader;

        public DataReaderHelper(SqlDataReader dataReader)
        {
            DataReader = dataReader;
        }

        /// <summary>
        /// Runs the command at once, so callers catch Exception and inspect InnerException rather
        /// than catching SqlException.
        /// </summary>
        public DataReaderHelper(SqlCommand sqlCommand)
        {
            try
            {
                DataReader = sqlCommand.ExecuteReader();
            }
            catch(SqlException ex)
            {
                throw new Exception("SQL Error executing SqlCommand in DataReaderHelper.", ex);
            }
            catch (Exception ex)
            {
                throw new Exception("Error executing SqlCommand in DataReaderHelper.", ex);
            }
        }

        public int? GetInt32(string colName)
        {
            if (DataReader.IsDBNull(DataReader.GetOrdinal(colName)))
            {
                return null;
            }
            // The cast unboxes, so the column must hold exactly an int; a bigint or smallint value
            // throws InvalidCastException.
            return (int) DataReader[DataReader.GetOrdinal(colName)];
        }

        public DateTime? GetDateTime(string colName)
        {
            if (DataReader.IsDBNull(DataReader.GetOrdinal(colName)))
            {
                return null;
            }
            return (DateTime) DataReader[DataReader.GetOrdinal(colName)];
        }

        public string GetString(string colName)
        {
            if (DataReader.IsDBNull(DataReader.GetOrdinal(colName)))
            {
                // Null becomes empty text, so callers can't tell null from an empty string here;
                // IsDbNull can.
                return "";
            }
            return (string)DataReader[DataReader.GetOrdinal(colName)];
        }

        public byte[] GetBytes(string colName)
        {
            if (DataReader.IsDBNull(DataReader.GetOrdinal(colName)))
            {
                return null;
            }
            var reportData = DataReader.GetSqlBytes(DataReader.GetOrdinal(colName));
            // The returned array is sized to the value's Length and filled from the SqlBytes
            // buffer.
            var buffer = new byte[reportData.Length];
            reportData.Buffer.CopyTo(buffer, 0);
            return buffer;
        }
        public bool GetYesNo(string colName)
        {
            if (DataReader.IsDBNull(DataReader.GetOrdinal(colName)))
            {
                return false;
            }
            var yesNo = (string)DataReader[DataReader.GetOrdinal(colName)];
            // Only exactly "Y" is true; "y", "N" or any other text gives false.
            return yesNo == "Y";
        }
        public bool IsDbNull(string colName)
        {
            return DataReader.IsDBNull(DataReader.GetOrdinal(colName));
        }
    }
}
