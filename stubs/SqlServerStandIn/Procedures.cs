/*
 * Part of the SQL Server stand-in: its store and the stored procedures the PELTENEX and Mds30
 * libraries call, worked out from their callers. Each entity (MdsBatches, MdsAssessments, ...) is
 * a table of rows keyed by UID; a row keeps the parameters it was given by name (without '@'), and
 * a table learns a column the first time a parameter of that name reaches it. Insert returns the
 * new UID as RETURN value (and in @UID when the caller asks for it as output), SelectByUID returns
 * the row, ListForBatch the UIDs of a batch. A *_ReceiveBatch_ws procedure matches the batch to a
 * facility of the data file by state code and facility ID, and returns -1 when none matches.
 * MDS 2.0 validation rules and OASIS feedback reports are rows of the data file, read by the
 * procedures that select them; validation failures and MDS 3.0 RUG scores are inserted like the
 * batches. The store lives in memory for as long as the stand-in runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace SqlServerStandIn
{
    /// <summary>One stored procedure call: its parameters, and what it answers.</summary>
    public class ProcCall
    {
        public readonly string Name;
        public readonly List<Param> Params;
        public int ReturnStatus;
        public readonly List<ResultSet> ResultSets = new List<ResultSet>();

        public ProcCall(string name, List<Param> ps) { Name = name; Params = ps; }

        Param Find(string name)
        {
            return Params.FirstOrDefault(p => String.Equals(p.Name.TrimStart('@'), name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The value of a parameter (name without '@'); null when NULL or not passed.</summary>
        public object Get(string name)
        {
            Param p = Find(name);
            return p == null ? null : p.Value;
        }

        public int Int(string name)
        {
            object v = Get(name);
            if (v == null) throw new SqlError(201, String.Format("Procedure or function '{0}' expects parameter '@{1}', which was not supplied.", Name, name));
            return Convert.ToInt32(v);
        }

        public void SetOutput(string name, object value)
        {
            Param p = Find(name);
            if (p != null && p.IsOutput) p.Value = value;
        }

        /// <summary>The input parameters, less @UserUID and those named in except.</summary>
        public IEnumerable<Param> Values(params string[] except)
        {
            return Params.Where(p => !p.IsOutput && !except.Concat(new[] { "UserUID" })
                .Any(e => String.Equals(p.Name.TrimStart('@'), e, StringComparison.OrdinalIgnoreCase)));
        }
    }

    public delegate void Procedure(ProcCall call);

    /// <summary>Rows keyed by UID, each a column name to value map; columns are learned from the values stored.</summary>
    public class Table
    {
        public readonly string Name;
        readonly List<Column> columns = new List<Column>();
        readonly SortedDictionary<int, Dictionary<string, object>> rows = new SortedDictionary<int, Dictionary<string, object>>();
        int lastUid;

        public Table(string name, params Column[] declared)
        {
            Name = name;
            Declare(new Column("UID", SqlKind.Int));
            foreach (Column c in declared) Declare(c);
        }

        public IEnumerable<Column> Columns { get { return columns; } }

        void Declare(Column c)
        {
            if (!columns.Any(x => String.Equals(x.Name, c.Name, StringComparison.OrdinalIgnoreCase)))
                columns.Add(c);
        }

        public int Insert(IEnumerable<Param> values)
        {
            int uid = ++lastUid;
            Dictionary<string, object> row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            row["UID"] = uid;
            rows[uid] = row;
            Update(uid, values);
            return uid;
        }

        /// <summary>Sets the given columns of a row; false when no row has that UID.</summary>
        public bool Update(int uid, IEnumerable<Param> values)
        {
            Dictionary<string, object> row;
            if (!rows.TryGetValue(uid, out row)) return false;
            foreach (Param p in values) Set(row, p.Name.TrimStart('@'), p.Kind, p.Value);
            return true;
        }

        public void Set(Dictionary<string, object> row, string column, SqlKind kind, object value)
        {
            Declare(new Column(column, kind));
            row[column] = value;
        }

        /// <summary>
        /// Rows of the data file, one per element: the declared columns from the attributes of the
        /// same names (UID included), and textColumn from the element's text.
        /// </summary>
        public void Load(IEnumerable<XElement> elements, string textColumn)
        {
            foreach (XElement e in elements)
            {
                Dictionary<string, object> row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (Column c in columns)
                {
                    string v = c.Name == textColumn ? e.Value.Trim() : (string)e.Attribute(c.Name);
                    if (v != null) row[c.Name] = c.Kind == SqlKind.Int ? Int32.Parse(v)
                        : c.Kind == SqlKind.DateTime ? DateTime.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                }
                int uid = (int)row["UID"];
                rows[uid] = row;
                lastUid = Math.Max(lastUid, uid);
            }
        }

        public Dictionary<string, object> Get(int uid)
        {
            Dictionary<string, object> row;
            return rows.TryGetValue(uid, out row) ? row : null;
        }

        public IEnumerable<Dictionary<string, object>> Rows { get { return rows.Values; } }

        /// <summary>A result set of the given rows with every column of the table.</summary>
        public ResultSet Select(IEnumerable<Dictionary<string, object>> selected)
        {
            ResultSet rs = new ResultSet();
            rs.Columns.AddRange(columns);
            foreach (Dictionary<string, object> row in selected)
                rs.Rows.Add(columns.Select(c => { object v; return row.TryGetValue(c.Name, out v) ? v : null; }).ToArray());
            return rs;
        }
    }

    /// <summary>A facility of the data file, matched to a received batch by state and facility ID.</summary>
    public class Facility
    {
        public int UID;
        public string State;
        public string FacilityID;
        public string Name;
    }

    public class Procedures
    {
        readonly Dictionary<string, Procedure> procs = new Dictionary<string, Procedure>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, Table> Tables = new Dictionary<string, Table>(StringComparer.OrdinalIgnoreCase);
        public readonly List<Facility> Facilities;

        public Procedures(XElement data)
        {
            Facilities = data.Elements("Facility").Select(f => new Facility
            {
                UID = (int)f.Attribute("UID"),
                State = (string)f.Attribute("State"),
                FacilityID = (string)f.Attribute("FacilityID"),
                Name = (string)f.Attribute("Name"),
            }).ToList();

            // MDS 2.0 and OASIS: the batch procedures of CommandHelper's callers; the facility comes
            // from the header record (the first line) of the uploaded text.
            AddBatchProcs("MdsBatches", "MdsAssessments",
                c => HeaderFacility(c, 155, 29)); // FAC_ST, FAC_ID of the A0 header
            AddBatchProcs("OasisBatches", "OasisAssessments",
                c => HeaderFacility(c, 153, 27)); // ACY_ST, HHA_AGENCY_ID of the A1 header
            // MDS 3.0: the batch's own STATE_CD and FAC_ID parameters.
            AddBatchProcs("Mds30Batches", "Mds30Assessments",
                c => FindFacility(c.Get("STATE_CD") as string, c.Get("FAC_ID") as string));

            // The MDS 2.0 assessment row also shows its batch's facility and header identifiers.
            // The P_ columns are not kept by the stand-in and read as NULL.
            Table mdsBatches = Tables["MdsBatches"];
            Procedure selectMds = procs["_MdsAssessments_SelectByUID"];
            procs["_MdsAssessments_SelectByUID"] = c =>
            {
                selectMds(c);
                ResultSet rs = c.ResultSets[0];
                string[] fromBatch = { "FacilityUID", "HDR_FAC_ID", "HDR_FAC_ST", "HDR_N_PROV_ID" };
                string[] prior = { "P_AA1a", "P_AA1c", "P_AA2", "P_AA3", "P_AA5a", "P_AA8a", "P_AA8b", "P_A3a", "P_A4a", "P_R4", "P_AT1" };
                int batchCol = rs.Columns.FindIndex(col => col.Name == "BatchUID");
                foreach (string name in fromBatch.Concat(prior))
                    rs.Columns.Add(new Column(name, name == "FacilityUID" ? SqlKind.Int : SqlKind.String));
                for (int i = 0; i < rs.Rows.Count; i++)
                {
                    object batchUid = batchCol < 0 ? null : rs.Rows[i][batchCol];
                    Dictionary<string, object> batch = batchUid == null ? null : mdsBatches.Get(Convert.ToInt32(batchUid));
                    rs.Rows[i] = rs.Rows[i].Concat(fromBatch.Select(n => { object v = null; if (batch != null) batch.TryGetValue(n, out v); return v; }))
                        .Concat(prior.Select(n => (object)null)).ToArray();
                }
            };

            // MDS 2.0 validation: the rules of a type and scope, each a UID and the C# statements
            // of its Code; Assessment.Validate stores each failure it finds.
            Table rules = new Table("MdsValidationRules", new Column("RuleType", SqlKind.String),
                new Column("Scope", SqlKind.String), new Column("Code", SqlKind.String));
            rules.Load(data.Elements("ValidationRule"), "Code");
            Register("_MdsValidationRules_Read", c => c.ResultSets.Add(rules.Select(rules.Rows.Where(r =>
                String.Equals((string)r["RuleType"], c.Get("RuleType") as string, StringComparison.OrdinalIgnoreCase)
                && String.Equals((string)r["Scope"], c.Get("Scope") as string, StringComparison.OrdinalIgnoreCase)))));
            Table results = Tables["MdsValidationResults"] = new Table("MdsValidationResults");
            Register("_MdsvalidationResults_Insert", c => Insert(results, c));

            // OASIS initial feedback and final validation reports, selected by @ReportUID.
            Table initial = new Table("OasisInitial", new Column("BatchUID", SqlKind.Int),
                new Column("SubmissionDateTime", SqlKind.DateTime), new Column("Records", SqlKind.Int),
                new Column("ReportData", SqlKind.String));
            initial.Load(data.Elements("OasisInitial"), "ReportData");
            Register("_OasisInitial_SelectByUID", c => c.ResultSets.Add(initial.Select(Where(initial.Get(c.Int("ReportUID"))))));
            Table final = new Table("OasisFinal", new Column("BatchUID", SqlKind.Int),
                new Column("ReportDateTime", SqlKind.DateTime), new Column("Processed", SqlKind.Int),
                new Column("Rejected", SqlKind.Int), new Column("Duplicate", SqlKind.Int), new Column("O_OO", SqlKind.Int),
                new Column("WithMessages", SqlKind.Int), new Column("TotalMessages", SqlKind.Int),
                new Column("ReportData", SqlKind.String));
            final.Load(data.Elements("OasisFinal"), "ReportData");
            Register("_OasisFinal_SelectByUID", c => c.ResultSets.Add(final.Select(Where(final.Get(c.Int("ReportUID"))))));

            // MDS 3.0 RUG scores of an assessment, one row per save.
            Table rugScores = Tables["Mds30AssessmentsRUGScores"] = new Table("Mds30AssessmentsRUGScores");
            Register("_Mds30AssessmentsRUGScores_Insert", c => Insert(rugScores, c));
        }

        public void Register(string name, Procedure proc) { procs[name] = proc; }

        /// <summary>Runs a call; one at a time, as the store is shared by all connections.</summary>
        public void Execute(ProcCall call)
        {
            Procedure proc;
            if (!procs.TryGetValue(call.Name, out proc))
                throw new SqlError(2812, String.Format("Could not find stored procedure '{0}'.", call.Name));
            lock (this) proc(call);
        }

        public Facility FindFacility(string state, string facilityId)
        {
            return Facilities.FirstOrDefault(f => String.Equals(f.State, (state ?? "").Trim(), StringComparison.OrdinalIgnoreCase)
                && String.Equals(f.FacilityID, (facilityId ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The facility named by the fixed-width header record that starts the uploaded text.</summary>
        Facility HeaderFacility(ProcCall c, int stateAt, int facIdAt)
        {
            byte[] data = c.Get("UploadData") as byte[];
            if (data == null) return null;
            string header = System.Text.Encoding.ASCII.GetString(data).TrimStart().Split('\r', '\n')[0];
            if (header.Length < stateAt + 2) return null;
            return FindFacility(header.Substring(stateAt, 2), header.Substring(facIdAt, 16));
        }

        /// <summary>The batch and assessment procedures of one kind of batch (prefix _Batches_, _Assessments_).</summary>
        void AddBatchProcs(string batchTable, string assessmentTable, Func<ProcCall, Facility> facilityOf)
        {
            Table batches = new Table(batchTable,
                new Column("AuthorUID", SqlKind.Int), new Column("FacilityUID", SqlKind.Int),
                new Column("BatchId", SqlKind.String), new Column("UploadDate", SqlKind.DateTime),
                new Column("UploadFilename", SqlKind.String), new Column("UploadRecords", SqlKind.Int),
                new Column("BatchStatus", SqlKind.String), new Column("StatusDate", SqlKind.DateTime),
                new Column("UploadData", SqlKind.Binary), new Column("InitialUID", SqlKind.Int),
                new Column("FinalUID", SqlKind.Int));
            Table assessments = new Table(assessmentTable,
                new Column("BatchUID", SqlKind.Int), new Column("BatchSeq", SqlKind.Int));
            Tables[batchTable] = batches;
            Tables[assessmentTable] = assessments;
            string b = "_" + batchTable + "_", a = "_" + assessmentTable + "_";

            Register(b + "ReceiveBatch_ws", c =>
            {
                Facility facility = facilityOf(c);
                if (facility == null) { c.ReturnStatus = -1; return; }
                int uid = batches.Insert(c.Values());
                Dictionary<string, object> row = batches.Get(uid);
                DateTime now = DateTime.Now;
                batches.Set(row, "FacilityUID", SqlKind.Int, facility.UID);
                batches.Set(row, "AuthorUID", SqlKind.Int, c.Get("UserUID"));
                batches.Set(row, "UploadDate", SqlKind.DateTime, now);
                batches.Set(row, "BatchStatus", SqlKind.String, "Received");
                batches.Set(row, "StatusDate", SqlKind.DateTime, now);
                c.SetOutput("FacilityUID", facility.UID);
                c.ReturnStatus = uid;
            });
            Register(b + "Insert", c => Insert(batches, c));
            Register(b + "Update", c => batches.Update(c.Int("UID"), c.Values("UID")));
            Register(b + "UpdateHeaderTrailer", c => batches.Update(c.Int("BatchUID"), c.Values("BatchUID")));
            Register(b + "SelectByUID", c =>
            {
                ResultSet rs = batches.Select(Where(batches.Get(c.Int("BatchUID"))));
                // UploadLength: the byte length of UploadData, NULL when there is none.
                int data = rs.Columns.FindIndex(col => col.Name == "UploadData");
                rs.Columns.Add(new Column("UploadLength", SqlKind.Int));
                for (int i = 0; i < rs.Rows.Count; i++)
                {
                    byte[] bytes = rs.Rows[i][data] as byte[];
                    rs.Rows[i] = rs.Rows[i].Concat(new object[] { bytes == null ? (object)null : bytes.Length }).ToArray();
                }
                c.ResultSets.Add(rs);
            });

            Register(a + "Insert", c => Insert(assessments, c));
            Register(a + "Update", c => assessments.Update(c.Int("UID"), c.Values("UID")));
            Register(a + "SelectByUID", c => c.ResultSets.Add(assessments.Select(Where(assessments.Get(c.Int("AssessmentUID"))))));
            Register(a + "ListForBatch", c =>
            {
                int batchUid = c.Int("BatchUID");
                ResultSet rs = new ResultSet();
                rs.Columns.Add(new Column("UID", SqlKind.Int));
                rs.Columns.Add(new Column("BatchSeq", SqlKind.Int));
                foreach (Dictionary<string, object> row in assessments.Rows
                    .Where(r => { object v; return r.TryGetValue("BatchUID", out v) && v != null && Convert.ToInt32(v) == batchUid; })
                    .OrderBy(r => { object v; return r.TryGetValue("BatchSeq", out v) && v != null ? Convert.ToInt32(v) : 0; }))
                {
                    object seq;
                    row.TryGetValue("BatchSeq", out seq);
                    rs.Rows.Add(new object[] { row["UID"], seq });
                }
                c.ResultSets.Add(rs);
            });
        }

        static IEnumerable<Dictionary<string, object>> Where(Dictionary<string, object> row)
        {
            return row == null ? new Dictionary<string, object>[0] : new[] { row };
        }

        /// <summary>New row of the input parameters; the UID goes back as RETURN value and in @UID if asked for.</summary>
        static void Insert(Table table, ProcCall c)
        {
            int uid = table.Insert(c.Values());
            c.SetOutput("UID", uid);
            c.ReturnStatus = uid;
        }
    }
}
