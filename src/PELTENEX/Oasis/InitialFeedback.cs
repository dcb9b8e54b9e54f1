/*
 * Loads one initial feedback report by its UID through a stored procedure and uses CommandHelper
 * for command setup and cleanup. The one-argument constructor only clears the fields. The
 * three-argument constructor also records the UID and fills BatchUID, SubmissionDateTime, Records
 * and ReportData from the first returned row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PELTENEX.Helpers;

namespace PELTENEX.Oasis
{
  public class InitialFeedback
  {
    #region Internal Members
    public int? UID;
    public int? BatchUID;
    public DateTime? SubmissionDateTime;
    public int? Records;
    public string ReportData;
    #endregion

    #region PELTENEX.Helpers
    /// <summary>
    /// Its ConnectionStringName is set in each constructor before GetReport builds a command from
    /// it.
    /// </summary>
    private CommandHelper ch = new CommandHelper();
    #endregion

    #region Constructors
    public InitialFeedback(string connName)
    {
      ch.ConnectionStringName = connName;
      InitNull();
    }
    public InitialFeedback(string connName, int? targetUID, int? userUID)
    {
      ch.ConnectionStringName = connName;
      InitNull();
      // UID takes the argument even if no row is found, so a missing report leaves UID set and the
      // other fields null.
      UID = targetUID;
      GetReport(targetUID, userUID);
    }
    #endregion

    #region Methods Instance
    private void InitNull()
    {
      UID = null;
      BatchUID = null;
      SubmissionDateTime = null;
      Records = null;
      ReportData = null;
    }

    private void GetReport(int? targetUID, int? userUID)
    {
      // A null UID skips the query entirely, so every field stays null.
      if (!targetUID.HasValue)
        return;

      SqlCommand cmd = ch.SetupStoredProc("_OasisInitial_SelectByUID", userUID);
      ParameterHelper.ParmInt32(cmd, "@ReportUID", targetUID);
      DataReaderHelper dr = null;
      try
      {
        dr = new DataReaderHelper(cmd);
        // Only the first row is read, and with no rows the data fields keep their null values.
        if (dr.DataReader.HasRows)
        {
          dr.DataReader.Read();

          BatchUID = dr.GetInt32("BatchUID");
          SubmissionDateTime = dr.GetDateTime("SubmissionDateTime");
          Records = dr.GetInt32("Records");
          ReportData = dr.GetString("ReportData");
        }
      }
      finally
      {
        // The reader is closed before the command is cleaned up, also when the procedure or a
        // column read throws.
        if (dr != null) dr.DataReader.Close();
        ch.CleanupCmd(cmd);
      }
    }

    #endregion
  }
}
