/*
 * Holds a typed list of Assessment objects for one batch. Fill clears the list, runs the
 * _OasisAssessments_ListForBatch stored procedure and builds one Assessment per returned UID, and
 * the Save overloads write each item back in list order. The connection string name given to the
 * constructor is shared by the command helper and every Assessment that Fill creates.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using PELTENEX.Helpers;

namespace PELTENEX.Oasis
{
  public class AssessmentCollection : System.Collections.CollectionBase
  {
    private CommandHelper ch = new CommandHelper();

    public AssessmentCollection(string connName)
    {
      ch.ConnectionStringName = connName;
    }

    public int Add(Assessment item)
    {
      return List.Add(item);
    }

    public void Insert(int index, Assessment item)
    {
      List.Insert(index, item);
    }

    public void Remove(Assessment item)
    {
      List.Remove(item);
    }

    public bool Contains(Assessment item)
    {
      return List.Contains(item);
    }

    public int IndexOf(Assessment item)
    {
      return List.IndexOf(item);
    }

    public void CopyTo(Assessment[] array, int index)
    {
      List.CopyTo(array, index);
    }

    public Assessment this[int index]
    {
      get { return (Assessment)List[index]; }
      set { List[index] = value; }
    }

    public int Fill(Nullable<int> userUID, int batchUID)
    {
      // Clearing first makes a repeated Fill replace the items rather than append to them.
      this.Clear();

      SqlCommand cmd = ch.SetupStoredProc("_OasisAssessments_ListForBatch");
      ParameterHelper.ParmInt32(cmd, "@BatchUID", batchUID);

      DataReaderHelper dr = new DataReaderHelper(cmd);

      try
      {
        if (dr.DataReader.HasRows)
        {
          while(dr.DataReader.Read())
          {
            Nullable<int> UID = dr.GetInt32("UID");
            // Each item gets the collection's connection name and the caller's userUID.
            Assessment item = new Assessment(ch.ConnectionStringName, UID.Value, userUID);
            this.Add(item);
          }
        }
      }
      finally
      {
        // Runs even when building an item throws, so the reader and command are always released.
        dr.DataReader.Close();

        ch.CleanupCmd(cmd);
      }

      return this.Count;
    }

    public void Save(Nullable<int> userUID)
    {
      for (int i = 0; i < this.Count; i++) {
        this[i].Save(userUID);
      }
    }

    public void Save(Nullable<int> userUID, int batchUID)
    {
      for (int i = 0; i < this.Count; i++) {
        // Stamps every item with the given batch before it is saved.
        this[i].BatchUID = batchUID;
        this[i].Save(userUID);
      }
    }
  }
}
