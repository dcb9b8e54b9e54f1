/*
 * Keeps a typed list of Assessment objects and moves them to and from the database under one
 * connection string name. Fill clears the list and adds one Assessment per UID row that the batch
 * list procedure returns. The Save overloads write each item back in list order, and one of them
 * first restamps each item's batch UID.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using PELTENEX.Helpers;

namespace PELTENEX.Mds {
  public class AssessmentCollection : CollectionBase {
    private CommandHelper ch = new CommandHelper();

    public AssessmentCollection(string connName) {
      ch.ConnectionStringName = connName;
    }
    public int Add(Assessment item) { return List.Add(item); }
    public void Insert(int index,Assessment item){ List.Insert(index, item); }
    public void Remove(Assessment item){ List.Remove(item); }
    public bool Contains(Assessment item) { return List.Contains(item); }
    public int IndexOf(Assessment item) { return List.IndexOf(item); }
    public void CopyTo(Assessment[] array, int index) { List.CopyTo(array, index); }

    public Assessment this[int index]{
	    get { return (Assessment) List[index];}
	    set { List[index] = value; }
    }

    public int Fill(int? userUID, int batchUID) {
      // Clearing first makes a repeat Fill replace the list, so the returned Count equals the rows
      // just read.
      Clear();
      
      SqlCommand cmd = ch.SetupStoredProc("_MdsAssessments_ListForBatch");
      ParameterHelper.ParmInt32(cmd,"@BatchUID", batchUID);
      DataReaderHelper dr = new DataReaderHelper(cmd);

      try {
        if (dr.DataReader.HasRows) {
          while (dr.DataReader.Read()) {
            int? uid = dr.GetInt32("UID");
            Assessment assessment = new Assessment(ch.ConnectionStringName, (int)uid, userUID);
            Add(assessment);
          }
        }
      } finally {
        dr.DataReader.Close();
        ch.CleanupCmd(cmd);
      }
      return Count;
    }

    public void Save(int? userUID) {
      for (int i = 0; i < Count; i++) {
        this[i].Save(userUID);
      }
    }

    /// <summary>
    /// Overwrites every item's BatchUID before its save, so items parsed before the batch had a UID
    /// end up linked to it.
    /// </summary>
    public void Save(int? userUID, int batchUID) {
      for (int i = 0; i < Count; i++) {
        this[i].BatchUID = batchUID;
        this[i].Save(userUID);
      }
    }
  }
}
