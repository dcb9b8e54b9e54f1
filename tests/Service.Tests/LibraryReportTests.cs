// The PELTENEX and Mds30 report jobs against the SQL Server stand-in (the fixture of DatabaseTests):
// MDS 2.0 validation by the rules of the stand-in's data file, the OASIS reports of its data file,
// MDS 3.0 RUG scores of a received batch and the MDS 3.0 XML and text files; then the rules of the
// MDS 3.0 classifier (Mds30Assessment.CalcRug): ADL score, therapy levels, invalid A0310 items.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Mds30;
using Xunit;

namespace Service.Tests
{
    /// <summary>
    /// The Collection attribute puts these tests in the named xUnit collection, so they share one
    /// StandInFixture with the other classes of that collection and never run in parallel with
    /// them.
    /// </summary>
    [Collection(StandInCollection.Name)]
    public class LibraryReportTests : IDisposable
    {
        /// <summary>
        /// PELTENEX constructors take this connection name, while the Mds30 types get
        /// DatabaseTests.ConnectionString directly.
        /// </summary>
        private const string ConnName = "SCFSData";
        /// <summary>
        /// The fixture's Procedures tables are where the tests look to check the rows that the
        /// report jobs wrote.
        /// </summary>
        private readonly StandInFixture standIn;
        /// <summary>
        /// The "N" format is 32 hex digits without hyphens, so each test's folder name is unique.
        /// xUnit builds a new instance per test, so every test gets a fresh folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "reports-" + Guid.NewGuid().ToString("N"));

        public LibraryReportTests(StandInFixture standIn)
        {
            this.standIn = standIn;
            // The folder must exist before ReceiveMds30 saves its zip or a test writes its XML and
            // text files into it.
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // The recursive delete removes the zip and any written files along with the folder;
            // xUnit calls Dispose after each test.
            Directory.Delete(dir, true);
        }

        /// <summary>An MDS 3.0 assessment XML of the test facility with A0310D and the given items added.</summary>
        internal static string Mds30Xml(string lastName, params string[] nameValues)
        {
            // A0310D is always added, then nameValues are read as name/value pairs. For example,
            // ("O0400C1", "0600") appends <O0400C1>0600</O0400C1>. An odd count throws at
            // nameValues[i + 1]. Values go in raw, so an entity such as "&amp;" stays an entity in
            // the XML.
            string items = "<A0310D>0</A0310D>";
            for (int i = 0; i < nameValues.Length; i += 2) items += string.Format("<{0}>{1}</{0}>", nameValues[i], nameValues[i + 1]);
            return Mds30Files.AssessmentXml(lastName).Replace("</ASSESSMENT>", items + "</ASSESSMENT>");
        }

        // Dependent in the four late-loss ADLs (bed mobility 2, transfer 4, eating 1, toilet use 2:
        // an ADL score of 9) with 750 minutes of therapy, physical therapy on 5 days and
        // occupational therapy on 3: ultra high rehabilitation.
        internal static readonly string[] DependentWithTherapy =
        {
            "G0110A1", "3", "G0110A2", "2", "G0110B1", "4", "G0110B2", "3", "G0110I1", "2", "G0110I2", "0",
            "G0110H1", "1", "G0110H2", "2", "O0400C1", "0600", "O0400C4", "5", "O0400B1", "0150", "O0400B4", "3"
        };

        /// <summary>
        /// The XML texts become zip entries named 0.xml, 1.xml and so on, in argument order. The
        /// zip is written to the same batch.zip path on every call.
        /// </summary>
        private Mds30Batch ReceiveMds30(params string[] xmls)
        {
            string zip = Path.Combine(dir, "batch.zip");
            using (Ionic.Zip.ZipFile file = new Ionic.Zip.ZipFile())
            {
                for (int i = 0; i < xmls.Length; i++) file.AddEntry(i + ".xml", xmls[i]);
                // The zip is saved and disposed before Parse opens it.
                file.Save(zip);
            }
            // The connection string is set before Parse, because parsed assessments take the
            // batch's connection string (OnlyItemElementsAreReadAndBlankOnesStayNull shows this).
            Mds30Batch batch = new Mds30Batch { ConnectionString = DatabaseTests.ConnectionString };
            batch.Parse(zip);
            // Receiving stores the assessments and gives them the UIDs that ReadMds30 later looks
            // up.
            batch.ReceiveBatch(null);
            return batch;
        }

        /// <summary>
        /// A fresh assessment is loaded from the database, so calculations and writes work on what
        /// was stored, not on the parsed objects. The assertion fails the test if GetByUID did not
        /// fill the UID.
        /// </summary>
        private Mds30Assessment ReadMds30(int uid)
        {
            Mds30Assessment assessment = new Mds30Assessment { ConnectionString = DatabaseTests.ConnectionString };
            assessment.GetByUID(uid, null);
            Assert.Equal(uid, assessment.UID);
            return assessment;
        }

        /// <summary>
        /// Reflection lists each public instance string field whose name starts with an uppercase
        /// letter as "name=value"; a null gives "name=". Lowercase result fields such as sRugHier
        /// and i_adl_tot are skipped. FilePath and ConnectionString are excluded because a loaded
        /// assessment and a fresh one differ in them.
        /// </summary>
        private static string[] Items(Mds30Assessment a)
        {
            return typeof(Mds30Assessment).GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(f => f.FieldType == typeof(string) && char.IsUpper(f.Name[0]) && f.Name != "FilePath" && f.Name != "ConnectionString")
                .Select(f => f.Name + "=" + f.GetValue(a)).ToArray();
        }

        [Fact]
        public void Mds20ValidationReportsEachBrokenRuleForTheAssessmentThatBreaksIt()
        {
            // Only the first line (the header) of the sample batch is kept.
            string sample = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Samples", "mds20-batch.txt"));
            // The null entry yields a default record that should pass, and the dictionary yields a
            // second record whose overrides each break a validation rule.
            string records = Mds20Records.Batch(null, new Dictionary<string, string>
            {
                ["E1a"] = "5", ["P7"] = "20", ["A3a"] = "20991231", ["M2a"] = "2", ["I1z"] = "1", ["I1a"] = "1",
                ["B1"] = "1", ["B4"] = "1", ["T1d"] = "12X4", ["P1baA"] = "3", ["P1baB"] = "4400"
            });
            PELTENEX.Mds.Batch sent = new PELTENEX.Mds.Batch(ConnName);
            string error = "";
            int count = 0;
            // The sample header is joined to the builder's text from its first "\r\n" on: the line
            // break, both B0 records and the Z0 trailer.
            Assert.True(sent.Parse(sample.Substring(0, sample.IndexOf("\r\n")) + records.Substring(records.IndexOf("\r\n")), ref error, ref count), error);
            Assert.True(sent.ReceiveBatch(ref error), error);
            // The batch is read back by the UID that ReceiveBatch assigned, so Validate runs on
            // the stored assessments.
            PELTENEX.Mds.Batch read = new PELTENEX.Mds.Batch(ConnName, sent.UID.Value, null);

            Assert.True(read.Assessments[0].Validate());
            Assert.False(read.Assessments[1].Validate());

            // This helper collects the sorted RuleUIDs that the MdsValidationResults table holds
            // for one assessment.
            Func<int, int[]> failedRules = uid => standIn.Procedures.Tables["MdsValidationResults"].Rows
                .Where(r => Convert.ToInt32(r["AssessmentUID"]) == uid).Select(r => Convert.ToInt32(r["RuleUID"])).OrderBy(r => r).ToArray();
            Assert.Empty(failedRules(read.Assessments[0].UID.Value));
            // Eight distinct rules fail for the overridden record, and rule 3 is not among them.
            Assert.Equal(new[] { 1, 2, 4, 5, 6, 7, 8, 9 }, failedRules(read.Assessments[1].UID.Value));
            Assert.Contains(standIn.Procedures.Tables["MdsValidationResults"].Rows, r =>
                Convert.ToInt32(r["AssessmentUID"]) == read.Assessments[1].UID.Value && (string)r["FailureDetails"] == "A3a is in the future");
        }

        [Fact]
        public void Mds20MinutesPerDayCheckPassesZeroDaysWithoutMinutes()
        {
            // Record(null) is a default B0 line; the assessment is only needed to call
            // MinutesPerDayValidate(days, minutes).
            PELTENEX.Mds.Assessment assessment = new PELTENEX.Mds.Assessment(ConnName, Mds20Records.Record(null));
            // Zero days passes whether the minutes are blank or filled.
            Assert.True(assessment.MinutesPerDayValidate("0", ""));
            Assert.True(assessment.MinutesPerDayValidate("0", "50"));
            Assert.False(assessment.MinutesPerDayValidate("3", "4400"));
        }

        [Fact]
        public void OasisReportsAreReadByUid()
        {
            // UID 1 is a report row in the fixture's data, so these values come from that data,
            // not from a batch sent here.
            PELTENEX.Oasis.InitialFeedback initial = new PELTENEX.Oasis.InitialFeedback(ConnName, 1, null);
            Assert.Equal(1, initial.BatchUID);
            Assert.Equal(new DateTime(2024, 1, 12, 9, 30, 0), initial.SubmissionDateTime);
            Assert.Equal(2, initial.Records);
            Assert.StartsWith("INITIAL FEEDBACK REPORT  HHA0042", initial.ReportData);

            PELTENEX.Oasis.FinalValidation final = new PELTENEX.Oasis.FinalValidation(ConnName, 1, null);
            Assert.Equal(new DateTime(2024, 1, 12, 10, 15, 0), final.ReportDateTime);
            // The expected array lines up with the properties in the order they are listed.
            Assert.Equal(new int?[] { 1, 2, 0, 0, 0, 1, 1 },
                new[] { final.BatchUID, final.Processed, final.Rejected, final.Duplicate, final.O_OO, final.WithMessages, final.TotalMessages });
            Assert.Contains("Record 2: WARNING M0090", final.ReportData);

            // A missing report keeps the UID asked for and reads nothing.
            PELTENEX.Oasis.FinalValidation missing = new PELTENEX.Oasis.FinalValidation(ConnName, 999, null);
            Assert.Equal(999, missing.UID);
            Assert.Null(missing.ReportData);
            // A missing InitialFeedback likewise leaves BatchUID null.
            Assert.Null(new PELTENEX.Oasis.InitialFeedback(ConnName, 999, null).BatchUID);
        }

        [Fact]
        public void Mds30RugScoresOfReceivedAssessmentsDifferByTheirAdlAndTherapyItemsAndAreSaved()
        {
            // DOE has only the base items; ROE adds the dependent ADL and therapy items.
            Mds30Batch batch = ReceiveMds30(Mds30Xml("DOE"), Mds30Xml("ROE", DependentWithTherapy));
            List<Mds30AssessmentsRUGScores> scores = new List<Mds30AssessmentsRUGScores>();
            foreach (Mds30Assessment sent in batch.Assessments)
            {
                // Each assessment is reloaded by its UID before scoring.
                Mds30Assessment assessment = ReadMds30(sent.UID);
                assessment.CalcRugScores();
                // SaveRugScores follows CalcRugScores and writes the Rugs result, whose UID is
                // then used to find the saved row.
                assessment.SaveRugScores(null);
                scores.Add(assessment.Rugs);
            }

            // This joins the hierarchical and indexed groups of the five models E01, E02, F01, F02
            // and F03, in that order.
            Func<Mds30AssessmentsRUGScores, string> groups = r => string.Join(" ", r.E01RUGHier, r.E01RUGIndexed, r.E02RUGHier, r.E02RUGIndexed,
                r.F01RUGHier, r.F01RUGIndexed, r.F02RUGHier, r.F02RUGIndexed, r.F03RUGHier, r.F03RUGIndexed);
            Assert.Equal("PA1 PA1 PA1 PA1 PA1 PA1 PA1 PA1 PA1 PA1", groups(scores[0]));
            // Only F01 differs for ROE, in the same way as the F01 case of
            // TherapyMinutesAndDaysSetTheRehabilitationLevel.
            Assert.Equal("RUB RUB RUB RUB RAC RAC RUB RUB RUB RUB", groups(scores[1]));
            for (int i = 0; i < 2; i++)
            {
                // The saved row is fetched by the score UID and must point back to its assessment.
                Dictionary<string, object> row = standIn.Procedures.Tables["Mds30AssessmentsRUGScores"].Get(scores[i].UID);
                Assert.Equal(batch.Assessments[i].UID, row["AssessmentUID"]);
                Assert.Equal(scores[i].F01RUGHier, row["F01RUGHier"]);
                Assert.Equal(scores[i].F03RUGIndexed, row["F03RUGIndexed"]);
            }
            Assert.NotEqual(scores[0].UID, scores[1].UID);
        }

        [Fact]
        public void Mds30AssessmentWrittenAsTextAndXmlReadsBackTheSameItems()
        {
            Mds30Batch batch = ReceiveMds30(Mds30Xml("DOE", "A0500B", "Q", "A1300A", "DOE &amp; SONS", "O0400C1", "0600"));
            Mds30Assessment read = ReadMds30(batch.Assessments[0].UID);
            string xml = Path.Combine(dir, "assessment.xml"), text = Path.Combine(dir, "assessment.txt");

            // WriteXml reports success with its return value; WriteText returns nothing.
            Assert.True(read.WriteXml(xml));
            read.WriteText(text);

            Mds30Assessment fromText = new Mds30Assessment();
            fromText.ReadTextBuffer(File.ReadAllText(text));
            // The text file's byte length is pinned, so any change to the fixed-width layout shows
            // up here.
            Assert.Equal(3690, new FileInfo(text).Length);
            Assert.Equal(Items(read), Items(fromText));
            Mds30Batch fromXml = new Mds30Batch();
            // The written XML is read back through the same single-assessment parser that the
            // service uses.
            fromXml.ParseSingleAssessment(xml);
            Assert.Equal(Items(read), Items(fromXml.Assessments[0]));
            Assert.Equal("DOE & SONS", fromText.A1300A);
        }
    }

    /// <summary>Rules of the MDS 3.0 RUG-IV classifier, on assessments as their XML fills them.</summary>
    public class Mds30RugClassifierTests
    {
        /// <summary>
        /// The classifier runs without the database. Base A0310 items are set first; then the pairs
        /// are applied by reflection, so a later pair such as A0310A overrides a default. A name
        /// that is not a public field makes GetField return null and throws.
        /// </summary>
        private static Mds30Assessment Assessment(params string[] nameValues)
        {
            Mds30Assessment a = new Mds30Assessment { A0310A = "01", A0310B = "99", A0310C = "0", A0310D = "0", A2300 = "20240105" };
            for (int i = 0; i < nameValues.Length; i += 2) typeof(Mds30Assessment).GetField(nameValues[i]).SetValue(a, nameValues[i + 1]);
            return a;
        }

        [Fact]
        public void AdlScoreSumsTheLateLossItemsAndPicksTheBand()
        {
            // Take(16) keeps the first eight pairs, the ADL items, and drops the therapy items.
            Mds30Assessment a = Assessment(LibraryReportTests.DependentWithTherapy.Take(16).ToArray());
            // A return of 0 means the classifier accepted the A0310 items.
            Assert.Equal(0, a.CalcRug("F03"));
            Assert.Equal(9, a.i_adl_tot);
            // With an ADL score of 9 and no therapy, the group is PC1.
            Assert.Equal("PC1", a.sRugHier);

            // Self-performance 3 or 4 with support 3 scores 4 on each item; toilet use 4 with support 3 too.
            Mds30Assessment b = Assessment("G0110A1", "4", "G0110A2", "3", "G0110B1", "3", "G0110B2", "3",
                "G0110I1", "4", "G0110I2", "3", "G0110H1", "4", "G0110H2", "3");
            b.CalcRug("F03");
            Assert.Equal(16, b.i_adl_tot);
            Assert.Equal("PE1", b.sRugHier);

            // Codes 7 and 8 (activity occurred once or not at all) score nothing.
            Mds30Assessment c = Assessment("G0110A1", "8", "G0110A2", "8", "G0110B1", "7", "G0110B2", "3", "G0110I1", "1", "G0110H1", "0");
            c.CalcRug("F03");
            Assert.Equal(0, c.i_adl_tot);
            Assert.Equal("PA1", c.sRugHier);
        }

        [Fact]
        public void TherapyMinutesAndDaysSetTheRehabilitationLevel()
        {
            string[] adl9 = LibraryReportTests.DependentWithTherapy.Take(16).ToArray();
            Func<string, string[], string> group = (model, therapy) =>
            {
                Mds30Assessment a = Assessment(adl9.Concat(therapy).ToArray());
                // Each case must classify without error before its group is compared.
                Assert.Equal(0, a.CalcRug(model));
                return a.sRugHier;
            };

            // These are the therapy items of DependentWithTherapy, so the result matches ROE's RUB
            // in the received-batch test.
            Assert.Equal("RUB", group("F03", new[] { "O0400C1", "0600", "O0400C4", "5", "O0400B1", "0150", "O0400B4", "3" }));
            // Dropping the occupational therapy (150 minutes on 3 days) from the case above lowers
            // RUB to RVB.
            Assert.Equal("RVB", group("F03", new[] { "O0400C1", "0600", "O0400C4", "5" }));
            Assert.Equal("RHB", group("F03", new[] { "O0400C1", "0400", "O0400C4", "5" }));
            Assert.Equal("RMB", group("F03", new[] { "O0400C1", "0200", "O0400C4", "3", "O0400B1", "0100", "O0400B4", "2" }));
            Assert.Equal("RLA", group("F03", new[] { "O0400C1", "0060", "O0400C4", "3", "O0500A", "6", "O0500C", "7" }));
            // Without two restorative nursing services the same therapy is no rehabilitation.
            Assert.Equal("PC1", group("F03", new[] { "O0400C1", "0060", "O0400C4", "3" }));
            // Concurrent minutes count half: 800 concurrent minutes are 400, high and not very high.
            Assert.Equal("RHB", group("F03", new[] { "O0400C2", "0800", "O0400C4", "5" }));
            // Co-treatment over a quarter of the minutes is dropped and the rest scaled by 1.33:
            // 300 individual and 300 co-treatment minutes give 399, high and not very high.
            Assert.Equal("RHB", group("F03", new[] { "O0400C1", "0300", "O0400C3", "0300", "O0400C4", "5" }));
            // The F01 model has the nursing-rehabilitation groups only.
            Assert.Equal("RAC", group("F01", new[] { "O0400C1", "0600", "O0400C4", "5" }));
        }

        [Fact]
        public void InvalidA0310ItemsStopTheClassifierWithError3()
        {
            // A0310A 07 is rejected. The results are set to AAA with index 72, and sAI_code gets
            // two spaces.
            Mds30Assessment a = Assessment("A0310A", "07", "G0110A1", "4");
            Assert.Equal(3, a.CalcRug("F03"));
            Assert.Equal(new object[] { "AAA", 72, "AAA", 72, "  " }, new object[] { a.sRugHier, a.nRugHier, a.sRugMax, a.nRugMax, a.sAI_code });

            // With both A0310A and A0310B at 99, the code is X.
            Mds30Assessment b = Assessment("A0310A", "99", "A0310B", "99");
            Assert.Equal(3, b.CalcRug("F03"));
            Assert.Equal("X", b.sAI_code);
            Assert.Equal("AAA", b.sRugHier);

            Assert.Equal(3, Assessment("A0310C", "4").CalcRug("F03"));
            // The helper's defaults alone classify without error.
            Assert.Equal(0, Assessment().CalcRug("F03"));
        }
    }
}
