// MDS 3.0 parsing as GARVETEC_Core calls it: Mds30Batch.Parse for a zip of assessment XML files,
// Mds30Batch.ParseSingleAssessment for one assessment XML; the fixed-width text file, the
// start-of-therapy reset of the classifier and the assessment lookup against the SQL Server stand-in.
using System;
using System.IO;
using System.Xml;
using Mds30;
using Xunit;

namespace Service.Tests
{
    /// <summary>
    /// Parsing and writing need no database, so this class is outside the fixture collection; each
    /// test gets its own temp folder.
    /// </summary>
    public class Mds30ParseTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "mds30-" + Guid.NewGuid().ToString("N"));

        public Mds30ParseTests()
        {
            Directory.CreateDirectory(dir);
            // Mds30Batch keeps its temp files in a Batches folder beside the libraries, which the
            // service creates before each scan.
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Batches"));
        }

        public void Dispose()
        {
            // Only the test folder is deleted; the shared Batches folder stays.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ZipOfAssessmentFilesParsesIntoOneAssessmentPerFile()
        {
            string path = Mds30Files.WriteZip(Path.Combine(dir, "batch.zip"), "DOE", "ROE");
            Mds30Batch batch = new Mds30Batch();

            // Parse returns true on success and fills the batch from every zip entry.
            Assert.True(batch.Parse(path));

            // UploadRecords counts the assessments read, and UploadLength is the zip's size in
            // bytes.
            Assert.Equal(2, batch.UploadRecords);
            Assert.Equal((int)new FileInfo(path).Length, batch.UploadLength.Value);
            // BatchSeq is 1-based and follows the entry order in the zip.
            Assert.Equal(new[] { 1, 2 }, new[] { batch.Assessments[0].BatchSeq, batch.Assessments[1].BatchSeq });
            Assert.Equal("DOE", batch.Assessments[0].A0500C);
            Assert.Equal("ROE", batch.Assessments[1].A0500C);
            Assert.Equal("20240105", batch.Assessments[1].A2300);
            // Batch-level fields such as FAC_ID, STATE_CD and A0100A are filled from the
            // assessment items.
            Assert.Equal(Mds30Files.FacilityId, batch.FAC_ID);
            Assert.Equal(Mds30Files.StateCode, batch.STATE_CD);
            Assert.Equal("Test Vendor", batch.SFTWR_VNDR_NAME);
            Assert.Equal("1234567893", batch.A0100A);
        }

        [Fact]
        public void SingleAssessmentXmlParsesIntoOneAssessment()
        {
            string path = Mds30Files.WriteAssessment(Path.Combine(dir, "one.xml"), "DOE");
            Mds30Batch batch = new Mds30Batch();

            Assert.True(batch.ParseSingleAssessment(path));

            Mds30Assessment assessment = Assert.Single(batch.Assessments);
            Assert.Equal(1, batch.UploadRecords);
            Assert.Equal(1, assessment.BatchSeq);
            Assert.Equal("DOE", assessment.A0500C);
            Assert.Equal("01", assessment.A0310A);
            Assert.Equal(Mds30Files.FacilityId, batch.FAC_ID);
            // An item absent from the XML stays null.
            Assert.Null(assessment.A0500B);
        }

        [Fact]
        public void OnlyItemElementsAreReadAndBlankOnesStayNull()
        {
            // The XML holds a whitespace-only item, elements named like the non-item fields
            // ConnectionString and FilePath, and an unknown element.
            string xml = "<?xml version=\"1.0\"?><ASSESSMENT><FAC_ID>F1</FAC_ID><A0500C> </A0500C>"
                + "<ConnectionString>Server=elsewhere</ConnectionString><FilePath>x</FilePath><NOT_AN_ITEM>1</NOT_AN_ITEM></ASSESSMENT>";
            string path = Path.Combine(dir, "one.xml");
            File.WriteAllText(path, xml);
            Mds30Batch batch = new Mds30Batch();
            batch.ConnectionString = "Server=here";

            batch.ParseSingleAssessment(path);

            Mds30Assessment assessment = batch.Assessments[0];
            Assert.Equal("F1", assessment.FAC_ID);
            // A whitespace-only value is stored as null, not as a space.
            Assert.Null(assessment.A0500C);
            // The connection string comes from the batch, not from the same-named element in the
            // file.
            Assert.Equal("Server=here", assessment.ConnectionString);
        }

        [Theory]
        [InlineData("<?xml version=\"1.0\"?><ASSESSMENT><A0500C>DOE</A0500B></ASSESSMENT>")]
        [InlineData("<?xml version=\"1.0\"?><BATCH><A0500C>DOE</A0500C></BATCH>")]
        public void XmlThatIsNotAnAssessmentFails(string xml)
        {
            string path = Path.Combine(dir, "bad.xml");
            File.WriteAllText(path, xml);

            // ThrowsAny accepts any exception type; the first case has mismatched tags and the
            // second has the wrong root element.
            Assert.ThrowsAny<Exception>(() => new Mds30Batch().ParseSingleAssessment(path));
        }

        [Fact]
        public void ZipWithAnEntryThatIsNotXmlFails()
        {
            string path = Path.Combine(dir, "bad.zip");
            using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
            {
                zip.AddEntry("DOE.xml", Mds30Files.AssessmentXml("DOE"));
                // This entry is not XML at all.
                zip.AddEntry("junk.xml", "B0 not an assessment");
                zip.Save(path);
            }

            // One bad entry makes Parse throw XmlException for the whole zip rather than skip that
            // entry.
            Assert.Throws<XmlException>(() => new Mds30Batch().Parse(path));
        }

        [Fact]
        public void WriteTextCutsAValueToItsFieldLength()
        {
            // A0500A is 12 characters wide, followed by A0500B (1) and A0500C (18).
            Mds30Assessment a = new Mds30Assessment { A0500A = "BARTHOLOMEWJOHN", A0500C = "DOE" };
            string path = Path.Combine(dir, "one.txt");

            a.WriteText(path);

            Mds30Assessment read = new Mds30Assessment();
            read.ReadTextBuffer(File.ReadAllText(path));
            // Only the first 12 characters survive. A0500C still reads DOE, so the cut does not
            // shift later fields. The blank A0500B reads back as null.
            Assert.Equal(new[] { "BARTHOLOMEWJ", null, "DOE" }, new[] { read.A0500A, read.A0500B, read.A0500C });
        }

        [Fact]
        public void StartOfTherapyResetToAaaResetsTheIndexValuesToo()
        {
            // Start of therapy (A0310C 1) without therapy gives PA1, no rehab group: all four go back to AAA.
            Mds30Assessment a = new Mds30Assessment { A0310A = "01", A0310B = "99", A0310C = "1", A0310D = "0" };
            a.CalcRug("F03");
            Assert.Equal(new object[] { "AAA", 0.0, "AAA", 0.0, "AAA", 0.0, "AAA", 0.0 },
                new object[] { a.sRugHier, a.nCmiValueHier, a.sRugMax, a.nCmiValueMax, a.sRugHier_NT, a.nCmiValueHier_NT, a.sRugMax_NT, a.nCmiValueMax_NT });

            // A rehab group with A0310A 99 and A0310B 07 keeps it and sends only the _NT results back to AAA.
            Mds30Assessment b = new Mds30Assessment { A0310A = "99", A0310B = "07", A0310C = "1", A0310D = "0" };
            // The dependent ADL and therapy pairs are applied by reflection, as the classifier
            // tests' Assessment helper does.
            for (int i = 0; i < LibraryReportTests.DependentWithTherapy.Length; i += 2)
                typeof(Mds30Assessment).GetField(LibraryReportTests.DependentWithTherapy[i]).SetValue(b, LibraryReportTests.DependentWithTherapy[i + 1]);
            b.CalcRug("F03");
            // The rehabilitation group itself is kept.
            Assert.StartsWith("R", b.sRugHier);
            Assert.Equal(new object[] { "AAA", 0.0, "AAA", 0.0 }, new object[] { b.sRugHier_NT, b.nCmiValueHier_NT, b.sRugMax_NT, b.nCmiValueMax_NT });
        }
    }

    /// <summary>
    /// The lookup writes to and reads from the shared fixture database, so it belongs to that
    /// collection.
    /// </summary>
    [Collection(StandInCollection.Name)]
    public class Mds30LookupTests
    {
        [Fact]
        public void AssessmentLookupReturnsWhetherARecordWasFound()
        {
            Mds30Batch batch = new Mds30Batch { ConnectionString = DatabaseTests.ConnectionString };
            batch.ParseSingleAssessment(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Samples", "mds30-assessment.xml"));
            // Receiving assigns the UID that the first lookup uses.
            batch.ReceiveBatch(null);

            Assert.True(new Mds30Assessment { ConnectionString = DatabaseTests.ConnectionString }.GetByUID(batch.Assessments[0].UID, null));
            // GetByUID returns false for a UID with no record.
            Assert.False(new Mds30Assessment { ConnectionString = DatabaseTests.ConnectionString }.GetByUID(999999, null));
        }
    }
}
