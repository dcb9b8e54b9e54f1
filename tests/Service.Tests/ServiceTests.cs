// The service's jobs, run as an operator runs them: mono-service with a target folder and
// LogToDisk=1, files dropped in the folder, against the BatchReceiver stand-in.
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Service.Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// Builds a four-line OASIS batch: an A1 header padded to 584 characters, two B1 records
        /// padded to 1448 that carry the tag (the second with a 2 after it), and the trailer
        /// Z1000004, each line ending in "\r\n". The tag gives each use different bytes.
        /// </summary>
        internal static string OasisBatch(string tag)
        {
            StringBuilder b = new StringBuilder();
            b.Append("A1".PadRight(584, ' ')).Append("\r\n");
            b.Append(("B1" + tag).PadRight(1448, ' ')).Append("\r\n");
            b.Append(("B1" + tag + "2").PadRight(1448, ' ')).Append("\r\n");
            b.Append("Z1000004").Append("\r\n");
            return b.ToString();
        }

        private static ServiceRun Started(string userId, Action<ServiceRun> dropFiles, params string[] moreSettings)
        {
            ServiceRun run = new ServiceRun();
            // Files are dropped before the config is written and the service started, so the first
            // scan finds them.
            dropFiles(run);
            // moreSettings come last, and Configure keeps the last value of a repeated key, so
            // they can override Interval or add settings.
            run.Configure(new[] { "UserID", userId, "Interval", "5", "LogToDisk", "1", "AutoUpdateEnabled", "1", "MdsFilePattern", "*.*", "TargetFolder1", run.Inbox }.Concat(moreSettings).ToArray());
            run.Start();
            return run;
        }

        [Fact]
        public void ValidBatchesOfEachKindAreParsedSentAndRenamed()
        {
            using (ServiceRun run = Started("1", r =>
            {
                File.WriteAllText(Path.Combine(r.Inbox, "mds20.txt"), Mds20Records.Batch());
                File.WriteAllText(Path.Combine(r.Inbox, "oasis.txt"), OasisBatch("valid"));
                Mds30Files.WriteZip(Path.Combine(r.Inbox, "mds30.zip"));
                Mds30Files.WriteAssessment(Path.Combine(r.Inbox, "single.xml"));
            }))
            {
                run.WaitForPasses(1);
                // Every uploaded file gets .001.peltenex appended. The four cover MDS 2.0 text, an
                // MDS 3.0 zip, OASIS text and a single MDS 3.0 XML.
                Assert.Equal(new[] { "mds20.txt.001.peltenex", "mds30.zip.001.peltenex", "oasis.txt.001.peltenex", "single.xml.001.peltenex" }, run.InboxFiles());
                // One "-> Uploaded" line per batch, four in all.
                Assert.Equal(4, ServiceRun.CountOf(run.Receiver.Output, "-> Uploaded"));
                Assert.Contains("MDS batch uploaded [oasis.txt]", run.Log);
                Assert.Contains("MDS batch uploaded [mds30.zip]", run.EventLog);
            }
        }

        [Fact]
        public void SameBytesUnderAnotherNameAreRenamedAsDuplicate()
        {
            using (ServiceRun run = Started("1", r =>
            {
                File.WriteAllText(Path.Combine(r.Inbox, "first.txt"), OasisBatch("dup"));
                File.WriteAllText(Path.Combine(r.Inbox, "second.txt"), OasisBatch("dup"));
            }))
            {
                run.WaitForPasses(1);
                string[] files = run.InboxFiles();
                // Both files hold the same bytes: one gets the .dup suffix and the other the plain
                // one, and which gets which is not fixed.
                Assert.Equal(1, files.Count(f => f.EndsWith(".001.dup.peltenex")));
                Assert.Equal(1, files.Count(f => f.EndsWith(".001.peltenex") && !f.EndsWith(".dup.peltenex")));
                Assert.Contains("batch is a duplicate", run.Log);
            }
        }

        [Fact]
        public void UserWithoutProviderGetsFileRejected()
        {
            // User 2 is not the one provider the receiver accepts, so the upload is refused and
            // the file gets the _rejected suffix.
            using (ServiceRun run = Started("2", r => File.WriteAllText(Path.Combine(r.Inbox, "batch.txt"), OasisBatch("rejected"))))
            {
                run.WaitForPasses(1);
                Assert.Equal(new[] { "batch.txt.001.peltenex_rejected" }, run.InboxFiles());
                Assert.Contains("Provider not found", run.EventLog);
            }
        }

        [Fact]
        public void UploadRejectedSendsRejectedFileAgainUnderItsFirstName()
        {
            // With UploadRejected set to 1, a file already named as rejected is sent again.
            using (ServiceRun run = Started("1", r => File.WriteAllText(Path.Combine(r.Inbox, "batch.txt.001.peltenex_rejected"), OasisBatch("again")),
                "UploadRejected", "1"))
            {
                run.WaitForPasses(1);
                Assert.Equal(new[] { "batch.txt.001.peltenex" }, run.InboxFiles());
                // The receiver logs the name batch.txt, without the added suffix.
                Assert.Contains(": batch.txt (", run.Receiver.Output);
            }
        }

        [Fact]
        public void BadRecordIdAndUnknownSignatureAreLeftInPlaceWithTheReasonLogged()
        {
            using (ServiceRun run = Started("1", r =>
            {
                // Q0 replaces the B0 record id, which fails the parse. The other two files fail on
                // their signature, and the log quotes the first two characters read, or the single
                // one there is.
                File.WriteAllText(Path.Combine(r.Inbox, "badrec.txt"), Mds20Records.Batch().Replace("\nB0", "\nQ0"));
                File.WriteAllText(Path.Combine(r.Inbox, "unknown.txt"), "hello, not a batch");
                File.WriteAllText(Path.Combine(r.Inbox, "onebyte.txt"), "x");
            }))
            {
                run.WaitForPasses(1);
                Assert.Equal(new[] { "badrec.txt", "onebyte.txt", "unknown.txt" }, run.InboxFiles());
                Assert.Contains("Invalid Record Id: [Q0]", run.Log);
                Assert.Contains("Unknown signature: [he]", run.Log);
                Assert.Contains("Unknown signature: [x]", run.Log);
                // None of the three reaches the receiver.
                Assert.DoesNotContain("SendBatch", run.Receiver.Output);
            }
        }

        [Fact]
        public void BatchThatCouldNotBeSentIsLeftInPlaceForTheNextPass()
        {
            using (ServiceRun run = Started("1", r =>
            {
                File.WriteAllText(Path.Combine(r.Inbox, "batch.txt"), OasisBatch("unsent"));
                // The receiver is stopped before the service starts, so sending fails and the file
                // keeps its name. Disposing the receiver again later is harmless.
                r.Receiver.Dispose();
            }))
            {
                run.WaitForPasses(1);
                Assert.Equal(new[] { "batch.txt" }, run.InboxFiles());
                Assert.Contains("Send failed", run.Log);
            }
        }

        [Fact]
        public void ConfigEditedWhileRunningIsUsedOnTheNextPass()
        {
            using (ServiceRun run = Started("1", r => { }, "Interval", "1"))
            {
                // This folder is not in the first config, so late.txt is left untouched on the
                // first pass.
                string second = Path.Combine(run.Root, "second");
                Directory.CreateDirectory(second);
                File.WriteAllText(Path.Combine(second, "late.txt"), OasisBatch("late"));
                run.WaitForPasses(1);
                Assert.Contains("Going to Sleep for 1 minutes", run.Log);
                // Rewrites the whole config while the service runs, with Interval 2 and a second
                // target folder. The 90 seconds cover the first pass's one-minute sleep.
                run.Configure("UserID", "1", "Interval", "2", "LogToDisk", "1", "TargetFolder1", run.Inbox, "TargetFolder2", second);
                run.WaitForPasses(2, 90);
                Assert.Contains("Going to Sleep for 2 minutes", run.Log);
                Assert.True(File.Exists(Path.Combine(second, "late.txt.001.peltenex")));
            }
        }

        [Fact]
        public void UserIdZeroLogsTheErrorAndStartsNoWorker()
        {
            // With UserID 0 the service logs the error and starts no worker, so the dropped file
            // is never touched.
            using (ServiceRun run = Started("0", r => File.WriteAllText(Path.Combine(r.Inbox, "batch.txt"), OasisBatch("zero"))))
            {
                ServiceRun.WaitFor(() => run.Log.Contains("UserID is not setup in config file"), 30, "the UserID error");
                // Gives a worker time to log its start, if one had been started, before the
                // absence is checked.
                System.Threading.Thread.Sleep(2000);
                Assert.DoesNotContain("Starting the worker thread", run.Log);
                Assert.Contains("UserID is not setup in config file", run.EventLog);
                Assert.Equal(new[] { "batch.txt" }, run.InboxFiles());
            }
        }

        [Fact]
        public void FailedRenameIsKeptInProblemFilesAtStopAndRetriedOnNextStart()
        {
            // The target name is longer than a file name may be, so the rename fails.
            string name = new string('b', 246) + ".txt";
            using (ServiceRun run = Started("1", r => File.WriteAllText(Path.Combine(r.Inbox, name), OasisBatch("problem"))))
            {
                run.WaitForPasses(1);
                Assert.Contains("Problem File Added", run.Log);
                // ProblemFiles.xml is read only after Stop, since OnStop is when it holds the
                // failed target name.
                run.Stop();
                string xml = File.ReadAllText(Path.Combine(run.Root, "ProblemFiles.xml"));
                Assert.Contains(name + ".001.peltenex</TargetFile>", xml);

                // Starts again in the same Root, where the problem list is picked up and the
                // rename retried. The log file is shared, so WaitForPasses(2) counts the first
                // run's pass too.
                run.Start();
                run.WaitForPasses(2);
                Assert.Contains("1 problem files found, trying to rename.", run.Log);
                Assert.Contains("Problem File Rename Error", run.EventLog);
                Assert.Contains("This file has been tagged to be renamed.", run.Log);
            }
        }
    }
}
