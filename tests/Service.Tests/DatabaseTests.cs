// The PELTENEX and Mds30 database jobs against the SQL Server stand-in, which the fixture starts on
// the address of the SCFSData connection string in App.config: receive an MDS 2.0, an OASIS and an
// MDS 3.0 batch and read each back by UID, save a changed status, then the callers' error paths
// (unknown facility, missing batch). The batches are the example program's samples.
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using Mds30;
using Xunit;

namespace Service.Tests
{
    /// <summary>
    /// Starts one server that speaks to SQL Server clients for all test classes in the collection,
    /// stops it at the end, and runs the PELTENEX MDS 2.0 and OASIS batch classes and the Mds30
    /// classes against it. Each receive test parses a sample batch, stores it with ReceiveBatch,
    /// reads it back by the UID it got and compares the fields. AssertSameItems compares all
    /// upper-case public string fields at once by reflection. PELTENEX classes take the connection
    /// name from App.config and report failure through a ref error string, while Mds30 objects take
    /// the connection string itself and throw. Each test instance gets its own temporary folder,
    /// which Dispose deletes.
    /// </summary>
    public sealed class StandInFixture : IDisposable
    {
        private readonly SqlServerStandIn.TdsServer server;

        public StandInFixture()
        {
            // Mds30Batch keeps its temp files in a Batches folder beside the libraries.
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Batches"));
            // DataSource is expected as host,port. The part before the comma is the address and
            // the part after it is parsed as the port, so a data source without a port fails here.
            string[] source = new SqlConnectionStringBuilder(DatabaseTests.ConnectionString).DataSource.Split(',');
            // The server starts with the file StandInData.xml from the output folder.
            server = SqlServerStandIn.Program.Start(source[0], int.Parse(source[1]),
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StandInData.xml"));
        }

        /// <summary>The stand-in's store, where a test reads what a library call wrote.</summary>
        public SqlServerStandIn.Procedures Procedures { get { return server.Procedures; } }

        public void Dispose()
        {
            // Pooled connections are closed before the server goes, so none is left open against
            // it.
            SqlConnection.ClearAllPools();
            server.Dispose();
        }
    }

    /// <summary>The test classes that share the one stand-in (and its port).</summary>
    [CollectionDefinition(Name)]
    public class StandInCollection : ICollectionFixture<StandInFixture>
    {
        /// <summary>
        /// This name links the definition to the Collection attribute on each test class. xUnit
        /// creates the fixture once for the collection and does not run the collection's tests in
        /// parallel with each other.
        /// </summary>
        public const string Name = "SQL Server stand-in";
    }

    [Collection(StandInCollection.Name)]
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// PELTENEX batches look the connection up by this name, while Mds30 objects take the
        /// string itself.
        /// </summary>
        private const string ConnName = "SCFSData";
        /// <summary>
        /// Read once from App.config; the fixture also takes the server's address from it.
        /// </summary>
        public static readonly string ConnectionString = ConfigurationManager.ConnectionStrings[ConnName].ConnectionString;
        /// <summary>
        /// A fresh folder for each test instance, because xUnit builds one instance per test.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "db-" + Guid.NewGuid().ToString("N"));

        public DatabaseTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // Deletes the folder with everything a test wrote to it.
            Directory.Delete(dir, true);
        }

        private static string Sample(string name)
        {
            return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Samples", name));
        }

        private static PELTENEX.Mds.Batch ReceiveMds(string text, ref string error)
        {
            PELTENEX.Mds.Batch batch = new PELTENEX.Mds.Batch(ConnName);
            int records = 0;
            // A parse failure stops the test, with the parser's error as the message. records is
            // the count the parser found.
            Assert.True(batch.Parse(text, ref error, ref records), error);
            batch.UploadFilename = "mds20-batch.txt";
            // The upload file name and record count are set before receiving, and the count reads
            // back with the batch.
            batch.UploadRecords = records;
            // Errors from receiving are left in error for the caller to check, and the batch is
            // returned either way.
            batch.ReceiveBatch(ref error);
            return batch;
        }

        private static PELTENEX.Oasis.Batch ReceiveOasis(string text, ref string error)
        {
            PELTENEX.Oasis.Batch batch = new PELTENEX.Oasis.Batch(ConnName);
            int records = 0;
            Assert.True(batch.Parse(text, ref error, ref records), error);
            batch.UploadFilename = "oasis-batch.txt";
            batch.UploadRecords = records;
            batch.ReceiveBatch(ref error);
            return batch;
        }

        /// <summary>Every upper-case public string field the sender had a value in reads back the same.</summary>
        private static void AssertSameItems<T>(T sent, T read, params string[] except)
        {
            // Takes only public string fields whose name starts with an upper-case letter, minus
            // the excepted names.
            foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.FieldType == typeof(string) && char.IsUpper(f.Name[0]) && !except.Contains(f.Name)))
            {
                // Fields the sender left null are skipped, and the message gives the field and
                // both values.
                if (f.GetValue(sent) != null) Assert.True(Equals(f.GetValue(sent), f.GetValue(read)), f.Name + ": " + f.GetValue(sent) + " read back as " + f.GetValue(read));
            }
        }

        [Fact]
        public void Mds20BatchIsReceivedAndReadBackByUid()
        {
            string error = "", text = Sample("mds20-batch.txt");
            PELTENEX.Mds.Batch sent = ReceiveMds(text, ref error);
            Assert.Equal("", error);
            // The sample's facility resolves to facility 101 in the server's data.
            Assert.Equal(101, sent.FacilityUID);

            // The constructor that takes a UID reads the stored batch.
            PELTENEX.Mds.Batch read = new PELTENEX.Mds.Batch(ConnName, sent.UID.Value, null);

            Assert.Equal(sent.UID, read.UID);
            Assert.Equal(101, read.FacilityUID);
            Assert.Equal("Received", read.BatchStatus);
            // BatchData keeps the whole uploaded text unchanged.
            Assert.Equal(text, read.BatchData);
            Assert.Equal(2, read.UploadRecords);
            AssertSameItems(sent.Header, read.Header);
            Assert.Equal("MAPLE GROVE NURSING CENTER", read.Header.FAC_NAME);
            // TOT_REC reads back as the six-character text 000002, matching the two assessments.
            Assert.Equal("000002", read.Trailer.TOT_REC);
            Assert.Equal(2, read.Assessments.Count);
            for (int i = 0; i < 2; i++)
            {
                AssertSameItems(sent.Assessments[i], read.Assessments[i]);
                // BatchSeq numbers the assessments from 1 in file order.
                Assert.Equal(i + 1, read.Assessments[i].BatchSeq);
                Assert.Equal("NY0001", read.Assessments[i].HDR_FAC_ID);
            }
            // A3b differs between the two assessments, which shows they are not swapped.
            Assert.Equal(new[] { "2", "1" }, new[] { read.Assessments[0].A3b, read.Assessments[1].A3b });
        }

        [Fact]
        public void OasisBatchIsReceivedAndReadBackByUid()
        {
            string error = "", text = Sample("oasis-batch.txt");
            PELTENEX.Oasis.Batch sent = ReceiveOasis(text, ref error);
            Assert.Equal("", error);
            Assert.Equal(102, sent.FacilityUID);

            PELTENEX.Oasis.Batch read = new PELTENEX.Oasis.Batch(ConnName, sent.UID.Value, null);

            Assert.Equal(sent.UID, read.UID);
            Assert.Equal(text, read.BatchData);
            AssertSameItems(sent.Header, read.Header);
            Assert.Equal("HHA0042", read.Header.HHA_AGENCY_ID);
            Assert.Equal("000002", read.Trailer.TOT_REC);
            Assert.Equal(2, read.Assessments.Count);
            for (int i = 0; i < 2; i++)
            {
                // OASIS assessments are compared by their whole record text instead of field by
                // field.
                Assert.Equal(sent.Assessments[i].RecordData, read.Assessments[i].RecordData);
                Assert.Equal(i + 1, read.Assessments[i].BatchSeq);
            }
        }

        [Fact]
        public void OasisFederalIdThatFillsItsColumnIsReadBack()
        {
            string error = "", text = Sample("oasis-batch.txt");
            // The first twelve characters of the sample are replaced, so that the ten-character
            // value read back as FED_ID fills its field.
            PELTENEX.Oasis.Batch sent = ReceiveOasis("A13370019999" + text.Substring(12), ref error);
            Assert.Equal("3370019999", new PELTENEX.Oasis.Batch(ConnName, sent.UID.Value, null).Header.FED_ID);
        }

        [Fact]
        public void Mds30BatchIsReceivedAndReadBackByUid()
        {
            // Mds30Files builds the zip in this test's folder, and Parse takes the zip's path.
            string zip = Mds30Files.WriteZip(Path.Combine(dir, "batch.zip"), "DOE", "ROE");
            Mds30Batch sent = new Mds30Batch { ConnectionString = ConnectionString };
            sent.Parse(zip);
            sent.ReceiveBatch(null);
            Assert.Equal(103, sent.FacilityUID);

            Mds30Batch read = new Mds30Batch { ConnectionString = ConnectionString };
            read.GetByUID(sent.UID, null);

            Assert.Equal(sent.UID, read.UID);
            Assert.Equal(103, read.FacilityUID);
            // UploadData holds the zip's bytes exactly.
            Assert.Equal(File.ReadAllBytes(zip), read.UploadData);
            Assert.Equal(2, read.UploadRecords);
            Assert.Equal("Received", read.BatchStatus);
            // The batch-level string fields read back the same as sent.
            AssertSameItems(sent, read);
            foreach (Mds30Assessment assessment in sent.Assessments)
            {
                // Each assessment is read back on its own by its UID, and it must point back to
                // the batch and keep its sequence number.
                Mds30Assessment readAssessment = new Mds30Assessment { ConnectionString = ConnectionString };
                readAssessment.GetByUID(assessment.UID, null);
                Assert.Equal(sent.UID, readAssessment.BatchUID);
                Assert.Equal(assessment.BatchSeq, readAssessment.BatchSeq);
                // FilePath and ConnectionString are left out of the comparison.
                AssertSameItems(assessment, readAssessment, "FilePath", "ConnectionString");
            }
        }

        [Fact]
        public void SavedBatchStatusIsReadBack()
        {
            string error = "";
            // Receives a sample and reads it back by UID in one statement; error is not checked
            // here.
            PELTENEX.Mds.Batch read = new PELTENEX.Mds.Batch(ConnName, ReceiveMds(Sample("mds20-batch.txt"), ref error).UID.Value, null);
            // The assessment UIDs are kept to check that saving leaves the same assessment rows.
            int[] assessmentUids = { read.Assessments[0].UID.Value, read.Assessments[1].UID.Value };

            read.BatchStatus = "Processed";
            read.StatusDate = new DateTime(2024, 2, 3, 4, 5, 6);
            // Save writes the changed status and date onto the existing batch.
            read.Save(null);
            PELTENEX.Mds.Batch again = new PELTENEX.Mds.Batch(ConnName, read.UID.Value, null);

            Assert.Equal("Processed", again.BatchStatus);
            Assert.Equal(new DateTime(2024, 2, 3, 4, 5, 6), again.StatusDate);
            // The save leaves the data and assessments alone: same text, same UIDs, still two.
            Assert.Equal(read.BatchData, again.BatchData);
            Assert.Equal(assessmentUids, new[] { again.Assessments[0].UID.Value, again.Assessments[1].UID.Value });
            Assert.Equal(2, again.Assessments.Count);
        }

        [Fact]
        public void SavedMds30BatchStatusIsReadBack()
        {
            Mds30Batch sent = new Mds30Batch { ConnectionString = ConnectionString };
            // A single-assessment XML file is received as a batch of its own.
            sent.ParseSingleAssessment(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Samples", "mds30-assessment.xml"));
            sent.ReceiveBatch(null);
            Mds30Batch read = new Mds30Batch { ConnectionString = ConnectionString };
            read.GetByUID(sent.UID, null);

            read.BatchStatus = "Processed";
            read.StatusDate = new DateTime(2024, 2, 3, 4, 5, 6);
            read.Save(null);
            Mds30Batch again = new Mds30Batch { ConnectionString = ConnectionString };
            again.GetByUID(sent.UID, null);

            Assert.Equal("Processed", again.BatchStatus);
            Assert.Equal(new DateTime(2024, 2, 3, 4, 5, 6), again.StatusDate);
            Assert.Equal(sent.UploadData, again.UploadData);
            Assert.Equal("TESTFAC01", again.FAC_ID);
        }

        [Fact]
        public void BatchOfUnknownFacilityIsRejected()
        {
            string error = "";
            // A facility id the server's data doesn't know leaves the MDS batch with UID -1, no
            // facility, and "Provider not found" in error.
            PELTENEX.Mds.Batch mds = ReceiveMds(Sample("mds20-batch.txt").Replace("NY0001", "NY0999"), ref error);
            Assert.Equal(-1, mds.UID);
            Assert.Null(mds.FacilityUID);
            Assert.Contains("Provider not found", error);

            error = "";
            // OASIS fails the same way for an unknown agency id.
            PELTENEX.Oasis.Batch oasis = ReceiveOasis(Sample("oasis-batch.txt").Replace("HHA0042", "HHA0999"), ref error);
            Assert.Equal(-1, oasis.UID);
            Assert.Contains("Provider not found", error);

            string xml = Path.Combine(dir, "other.xml");
            // For MDS 3.0 the state code is changed instead, which also leaves the provider
            // unfound.
            File.WriteAllText(xml, Sample("mds30-assessment.xml").Replace("<STATE_CD>CA<", "<STATE_CD>NV<"));
            Mds30Batch mds30 = new Mds30Batch { ConnectionString = ConnectionString };
            mds30.ParseSingleAssessment(xml);
            // Mds30 reports the failure by throwing instead of through an error string, and its
            // UID is still -1 afterwards.
            Exception e = Assert.ThrowsAny<Exception>(() => mds30.ReceiveBatch(null));
            Assert.Contains("Provider not found", e.Message);
            Assert.Equal(-1, mds30.UID);
        }

        [Fact]
        public void MissingBatchReadsNothing()
        {
            PELTENEX.Mds.Batch mds = new PELTENEX.Mds.Batch(ConnName);
            // No batch 999999 exists, so GetByUID returns false and leaves UID and Header null.
            Assert.False(mds.GetByUID(999999, null));
            Assert.Null(mds.UID);
            Assert.Null(mds.Header);
            // Fill returns the number of assessments found, zero here.
            Assert.Equal(0, new PELTENEX.Mds.AssessmentCollection(ConnName).Fill(null, 999999));

            // The constructor form does not throw on a missing UID; it only leaves UID null.
            PELTENEX.Oasis.Batch oasis = new PELTENEX.Oasis.Batch(ConnName, 999999, null);
            Assert.Null(oasis.UID);
            Assert.Null(new PELTENEX.Mds.Assessment(ConnName, 999999, null).UID);

            Mds30Batch mds30 = new Mds30Batch { ConnectionString = ConnectionString };
            Assert.False(mds30.GetByUID(999999, null));
            // An Mds30 UID stays 0 when nothing is read.
            Assert.Equal(0, mds30.UID);
            Mds30Assessment assessment = new Mds30Assessment { ConnectionString = ConnectionString };
            // The assessment's GetByUID result is ignored; the check is that its UID stays 0.
            assessment.GetByUID(999999, null);
            Assert.Equal(0, assessment.UID);
        }
    }
}
