/*
 * Builds stored-procedure commands bound to an already open connection and later releases them.
 * SetupStoredProc opens the connection and adds the @Result return value and @UserUID, and callers
 * then add their own parameters. Callers either run ExecNonQuery, which reads @Result and disposes
 * everything, or execute a reader and call CleanupCmd afterwards.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace PELTENEX.Helpers
{
    public class CommandHelper
    {
        public string ConnectionStringName = "";

        public CommandHelper() { }

        public CommandHelper(string connName)
        {
            ConnectionStringName = connName;
        }


        public SqlCommand SetupStoredProc(string procName)
        {
            return SetupStoredProc(procName, null);
        }

        public SqlCommand SetupStoredProc(string procName, int? userUID)
        {
            SqlCommand command = new SqlCommand(procName);
            command.CommandType = CommandType.StoredProcedure;

            command.Connection = NewConnection(ConnectionStringName);
            // ExecNonQuery reads this return-value parameter back as its result.
            command.Parameters.Add("@Result", SqlDbType.TinyInt);
            command.Parameters["@Result"].Direction = ParameterDirection.ReturnValue;

	    // @UserUID is always added, as SQL NULL when userUID is null, so every procedure called
	    // this way must accept that parameter.
	    ParameterHelper.ParmInt32(command, "@UserUID", userUID);
            
            return command;
        }


        public int ExecNonQuery(SqlCommand cmd)
        {
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (SqlException e)
            {
                CleanupCmd(cmd);
                throw new Exception(e.Message);
            }
            catch (Exception ex)
            {
                CleanupCmd(cmd);
                throw new Exception(ex.Message);
            }

            // The connection and command are disposed after the return value is read (or before
            // the rethrow of a failure), so cmd cannot be run again after this call.
            int Result = (int)cmd.Parameters["@Result"].Value;

            cmd.Connection.Close();
            cmd.Connection.Dispose();
            cmd.Dispose();

            return Result;
        }

        public void CleanupCmd(SqlCommand cmd)
        {
            cmd.Connection.Close();
            cmd.Connection.Dispose();
            cmd.Dispose();
        }


        public string GetConnectionString(string connName)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[connName];
            return settings == null ? "" : settings.ConnectionString;
        }


        public SqlConnection NewConnection(string connName)
        {
            SqlConnection conn = new SqlConnection(GetConnectionString(connName));

            try
            {
                conn.Open();
            }
            catch (SqlException e)
            {
                throw new Exception(e.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            // Open failures above are rethrown as a plain Exception carrying only the message.
            // This state check adds the connection name to its own error.
            if (conn.State != ConnectionState.Open)
                throw new Exception(String.Format("Connection failed to open: {0}", connName));

            return conn;
        }
    }
}
