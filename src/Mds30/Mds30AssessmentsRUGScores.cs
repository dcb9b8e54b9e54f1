/*
 * Writes one assessment's set of RUG codes to the database through a stored procedure and keeps
 * the integer the procedure returns. Callers fill the public fields, including ConnectionString,
 * and then call Save. Save opens its own connection and sends every field as a parameter, with a
 * null field sent as SQL NULL. It then stores the procedure's return value in UID and closes the
 * connection.
 */
using System.Data;
using System.Data.SqlClient;

namespace Mds30
{
	public class Mds30AssessmentsRUGScores
	{
		/// <summary>
		/// Set by Save from the procedure's return value, and stays 0 when that value comes back as
		/// DBNull.
		/// </summary>
		public int UID = 0;
		public int AssessmentUID = 0;
		public string E01RUGHier = null;
		public string E01RUGIndexed = null;
		public string E02RUGHier = null;
		public string E02RUGIndexed = null;
		public string F01RUGHier = null;
		public string F01RUGIndexed = null;
		public string F02RUGHier = null;
		public string F02RUGIndexed = null;
		public string F03RUGHier = null;
		public string F03RUGIndexed = null;
		public string TexasRUGHier = null;
		public string TexasRUGIndexed = null;
		/// <summary>
		/// Must be set before Save, because each call opens a new connection from this string.
		/// </summary>
		public string ConnectionString = null;

		/// <summary>
		/// A null UserUID is sent as DBNull, and AssessmentUID is always sent as its int value, so
		/// it is 0 if never assigned.
		/// </summary>
		public void Save(int? UserUID)
		{
			SqlConnection conn = new SqlConnection(ConnectionString);
			conn.Open();
			try
			{
				SqlCommand cmd = new SqlCommand("_Mds30AssessmentsRUGScores_Insert", conn);
				cmd.CommandType = CommandType.StoredProcedure;
				// Raised to 240 seconds from SqlCommand's 30 second default.
				cmd.CommandTimeout = 240;

				cmd.Parameters.Add("@UserUID", SqlDbType.Int);
				cmd.Parameters.Add("@AssessmentUID", SqlDbType.Int);
				// Each code parameter is declared as a VarChar of size 3.
				cmd.Parameters.Add("@E01RUGHier", SqlDbType.VarChar, 3);
				cmd.Parameters.Add("@E01RUGIndexed", SqlDbType.VarChar, 3);
				cmd.Parameters.Add("@E02RUGHier", SqlDbType.VarChar, 3);
				cmd.Parameters.Add("@E02RUGIndexed", SqlDbType.VarChar, 3);
				cmd.Parameters.Add("@F01RUGHier", SqlDbType.VarChar, 3);
				cmd.Parameters.Add("@F01RUGIndexed", SqlDbType.VarChar, 3);
				cmd.Parameters.Add("@F02RUGHier", SqlDbType.VarChar, 3);
				cmd.Parameters.Add("@F02RUGIndexed", SqlDbType.VarChar, 3);
				cmd.Parameters.Add("@F03RUGHier", SqlDbType.VarChar, 3);
				cmd.Parameters.Add("@F03RUGIndexed", SqlDbType.VarChar, 3);
				cmd.Parameters.Add("@TexasRUGHier", SqlDbType.VarChar, 3);
				cmd.Parameters.Add("@TexasRUGIndexed", SqlDbType.VarChar, 3);
				// Added like the inputs but later switched to ReturnValue direction, so it
				// receives the procedure's RETURN status instead of sending an argument.
				cmd.Parameters.Add("@Result", SqlDbType.Int);

				cmd.Parameters["@UserUID"].Value = !UserUID.HasValue ? System.DBNull.Value : (object)UserUID;
				cmd.Parameters["@AssessmentUID"].Value = AssessmentUID;
				// An unset code is sent as DBNull so the procedure receives SQL NULL for it.
				cmd.Parameters["@E01RUGHier"].Value = E01RUGHier != null ? (object)E01RUGHier : System.DBNull.Value;
				cmd.Parameters["@E01RUGIndexed"].Value = E01RUGIndexed != null ? (object)E01RUGIndexed : System.DBNull.Value;
				cmd.Parameters["@E02RUGHier"].Value = E02RUGHier != null ? (object)E02RUGHier : System.DBNull.Value;
				cmd.Parameters["@E02RUGIndexed"].Value = E02RUGIndexed != null ? (object)E02RUGIndexed : System.DBNull.Value;
				cmd.Parameters["@F01RUGHier"].Value = F01RUGHier != null ? (object)F01RUGHier : System.DBNull.Value;
				cmd.Parameters["@F01RUGIndexed"].Value = F01RUGIndexed != null ? (object)F01RUGIndexed : System.DBNull.Value;
				cmd.Parameters["@F02RUGHier"].Value = F02RUGHier != null ? (object)F02RUGHier : System.DBNull.Value;
				cmd.Parameters["@F02RUGIndexed"].Value = F02RUGIndexed != null ? (object)F02RUGIndexed : System.DBNull.Value;
				cmd.Parameters["@F03RUGHier"].Value = F03RUGHier != null ? (object)F03RUGHier : System.DBNull.Value;
				cmd.Parameters["@F03RUGIndexed"].Value = F03RUGIndexed != null ? (object)F03RUGIndexed : System.DBNull.Value;
				cmd.Parameters["@TexasRUGHier"].Value = TexasRUGHier != null ? (object)TexasRUGHier : System.DBNull.Value;
				cmd.Parameters["@TexasRUGIndexed"].Value = TexasRUGIndexed != null ? (object)TexasRUGIndexed : System.DBNull.Value;
				cmd.Parameters["@Result"].Direction = ParameterDirection.ReturnValue;

				cmd.ExecuteNonQuery();

				// For example, a RETURN of 42 sets UID to 42, and a DBNull result sets it to 0.
				UID = cmd.Parameters["@Result"].Value == System.DBNull.Value ? 0 : (int)cmd.Parameters["@Result"].Value;
			}
			catch (System.Exception ex)
			{
				// Closes the connection before rethrowing, because the Close after the try block
				// only runs on success.
				conn.Close();

				throw ex;
			}
			conn.Close();
		}
	}
}
