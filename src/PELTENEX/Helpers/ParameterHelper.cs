/*
 * Appends typed input parameters to a command. Every method first sets the value to DBNull.Value
 * and replaces it only when the argument is non-null, so a null argument reaches the procedure as
 * SQL NULL. For example, ParmInt32(cmd, "@ReportUID", null) sends NULL, while passing 5 sends 5.
 * Parameters are added in the order of the calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace PELTENEX.Helpers
{
    public static class ParameterHelper
    {
        public static void ParmInt32(SqlCommand cmd, string parmName, int? parmValue)
        {
            SqlParameter parameter = new SqlParameter(parmName, SqlDbType.Int);
            parameter.Value = DBNull.Value;
        
            if(parmValue != null)
                parameter.Value = parmValue;
            
            cmd.Parameters.Add(parameter);
        }
        
        
        public static void ParmDateTime(SqlCommand cmd, string parmName, DateTime? parmValue)
        {
            SqlParameter parameter = new SqlParameter(parmName, SqlDbType.DateTime);
            parameter.Value = DBNull.Value;

            if (parmValue != null)
                parameter.Value = parmValue;

            cmd.Parameters.Add(parameter);
        }

        public static void ParmVarChar(SqlCommand cmd, string parmName, string parmValue, int parmLength)
        {
            // parmLength sets the parameter's declared size for the variable-length string.
            SqlParameter parameter = new SqlParameter(parmName, SqlDbType.VarChar, parmLength);
            parameter.Value = DBNull.Value;

            if (parmValue != null)
                parameter.Value = parmValue;

            cmd.Parameters.Add(parameter);
        }

        public static void ParmChar(SqlCommand cmd, string parmName, string parmValue, int parmLength)
        {
            // Char is the fixed-length string type, unlike VarChar above, and parmLength again
            // sets the declared size.
            SqlParameter parameter = new SqlParameter(parmName, SqlDbType.Char, parmLength);
            parameter.Value = DBNull.Value;

            if (parmValue != null)
                parameter.Value = parmValue;

            cmd.Parameters.Add(parameter);
        }
        
        public static void ParmVarBinary(SqlCommand cmd, string parmName, byte[] parmValue)
        {
            // Unlike the string methods, no length argument is taken; the size is always
            // Int32.MaxValue.
            SqlParameter parameter = new SqlParameter(parmName, SqlDbType.VarBinary, Int32.MaxValue);
            parameter.Value = DBNull.Value;

            if (parmValue != null)
                parameter.Value = parmValue;

            cmd.Parameters.Add(parameter);
        }
    }
}
