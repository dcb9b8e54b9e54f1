/*
 * Example of the PELTENEX and Mds30 libraries' database calls, against the database named SCFSData
 * in App.config (the SQL Server stand-in, stubs/SqlServerStandIn). For each file given (an MDS 2.0
 * batch "A0...", an OASIS batch "A1...", an MDS 3.0 zip or assessment XML): parse and receive it,
 * read the batch back by its new UID with header, trailer and assessments, then change its status,
 * save it and read the status back. The MDS 2.0 assessments are validated by the database's rules;
 * the MDS 3.0 assessments get their RUG scores computed and saved. --oasis-report UID prints the
 * OASIS initial feedback and final validation reports of that UID; --mds30-files UID writes the
 * MDS 3.0 assessment of that UID as XML and text files (to the current folder) and reads the text
 * back.
 *
 * Usage: mono LibrariesExample.exe Samples/mds20-batch.txt Samples/oasis-batch.txt Samples/mds30-assessment.xml
 *            --oasis-report 1 --mds30-files 1
 */
using System;
using System.Configuration;
using System.IO;
using System.Text;
using Mds30;

namespace LibrariesExample
{
    static class Program
    {
        /// <summary>
        /// This is the name of the connection string in App.config. PELTENEX classes take this
        /// name, while Mds30 classes take the connection string looked up through it.
        /// </summary>
        const string ConnName = "SCFSData";

        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("Usage: LibrariesExample FILE... [--oasis-report UID] [--mds30-files UID]");
                // Exit code 2 means no arguments were given, as distinct from code 1, which means
                // some input failed.
                return 2;
            }
            // Mds30Batch keeps its temp files in a Batches folder beside the libraries.
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Batches"));
            // This counts failed files and options. Any exception counts as a failure too, and the
            // run moves on to the next argument.
            int failed = 0;
            for (int i = 0; i < args.Length; i++)
            {
                string file = args[i];
                // An option counts only when a value follows it. For example, "--mds30-files 7"
                // gives option true and uid 7. A trailing "--oasis-report" with nothing after it
                // is read as a file name instead.
                bool option = (file == "--oasis-report" || file == "--mds30-files") && i + 1 < args.Length;
                Console.WriteLine("== " + file + (option ? " " + args[i + 1] : ""));
                try
                {
                    if (option)
                    {
                        // The pre-increment consumes the value, so the loop does not treat it as a
                        // file. A non-numeric value makes Int32.Parse throw, which the catch
                        // counts as a failure.
                        int uid = Int32.Parse(args[++i]);
                        if (!(file == "--oasis-report" ? OasisReports(uid) : Mds30Files(uid))) failed++;
                        continue;
                    }
                    // The whole file is decoded as ASCII just to look at its first non-blank
                    // characters. TrimStart keeps leading whitespace from hiding the marker.
                    string head = Encoding.ASCII.GetString(File.ReadAllBytes(file)).TrimStart();
                    // Math.Min guards against files shorter than two characters. An empty file
                    // gives "", which falls through to Mds30 as XML.
                    head = head.Substring(0, Math.Min(2, head.Length));
                    // Anything not starting with "A0" or "A1" is taken as MDS 3.0. It is treated
                    // as a zip when it starts with "PK", the zip signature, and as a single
                    // assessment XML otherwise.
                    bool ok = head == "A0" ? Mds(file) : head == "A1" ? Oasis(file) : Mds30(file, head == "PK");
                    if (!ok) failed++;
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                    failed++;
                }
            }
            // The exit code is 0 only when no file or option failed.
            return failed == 0 ? 0 : 1;
        }

        static bool Mds(string file)
        {
            PELTENEX.Mds.Batch batch = new PELTENEX.Mds.Batch(ConnName);
            string error = "";
            int records = 0;
            // Parse reports its error text and the record count through the ref arguments.
            if (!batch.Parse(File.ReadAllText(file), ref error, ref records))
            {
                Console.WriteLine("not parsed: " + error);
                return false;
            }
            // UploadFilename and UploadRecords are set before ReceiveBatch, so they are stored
            // with the batch.
            batch.UploadFilename = Path.GetFileName(file);
            batch.UploadRecords = records;
            if (!batch.ReceiveBatch(ref error))
            {
                Console.WriteLine("rejected: " + error);
                return false;
            }
            Console.WriteLine("received MDS 2.0 batch {0} of facility {1}", batch.UID, batch.FacilityUID);

            // A fresh Batch is loaded by the new UID, so what gets printed is what the database
            // holds. UID is nullable, and .Value throws if it is null.
            PELTENEX.Mds.Batch read = new PELTENEX.Mds.Batch(ConnName, batch.UID.Value, null);
            Console.WriteLine("batch {0} {1} ({2}), facility {3} {4} {5}, file date {6}, trailer total {7}, {8} assessments",
                read.UID, read.UploadFilename, read.BatchStatus, read.Header.FAC_ST, read.Header.FAC_ID,
                read.Header.FAC_NAME, read.Header.FILE_DT, read.Trailer.TOT_REC, read.Assessments.Count);
            foreach (PELTENEX.Mds.Assessment a in read.Assessments)
            {
                Console.WriteLine("  {0}. assessment {1}: resident {2} {3} {4}, A3a {5}, A3b {6}, Medicare RUG {7}",
                    a.BatchSeq, a.UID, a.RES_ID, a.AA1a, a.AA1c, a.A3a, a.A3b, a.MCR_RUGH);
                // Validate stores each failure in the database; it tells only whether there was one.
                Console.WriteLine("     validation: " + (a.Validate() ? "passed" : "failed (failures stored for the assessment)"));
            }

            // The status is changed and saved, then read back through yet another Batch. This
            // proves the save reached the database rather than just the in-memory object.
            read.BatchStatus = "Processed";
            read.StatusDate = DateTime.Now;
            read.Save(null);
            Console.WriteLine("saved; status read back: " + new PELTENEX.Mds.Batch(ConnName, batch.UID.Value, null).BatchStatus);
            return true;
        }

        /// <summary>
        /// This follows the same parse, receive, read and save steps as Mds. The header fields are
        /// the agency's, and assessments are printed as raw records without validation.
        /// </summary>
        static bool Oasis(string file)
        {
            PELTENEX.Oasis.Batch batch = new PELTENEX.Oasis.Batch(ConnName);
            string error = "";
            int records = 0;
            if (!batch.Parse(File.ReadAllText(file), ref error, ref records))
            {
                Console.WriteLine("not parsed: " + error);
                return false;
            }
            batch.UploadFilename = Path.GetFileName(file);
            batch.UploadRecords = records;
            if (!batch.ReceiveBatch(ref error))
            {
                Console.WriteLine("rejected: " + error);
                return false;
            }
            Console.WriteLine("received OASIS batch {0} of facility {1}", batch.UID, batch.FacilityUID);

            PELTENEX.Oasis.Batch read = new PELTENEX.Oasis.Batch(ConnName, batch.UID.Value, null);
            Console.WriteLine("batch {0} {1} ({2}), agency {3} {4} {5}, file date {6}, trailer total {7}, {8} assessments",
                read.UID, read.UploadFilename, read.BatchStatus, read.Header.ACY_ST, read.Header.HHA_AGENCY_ID,
                read.Header.ACY_NAME, read.Header.FILE_DT, read.Trailer.TOT_REC, read.Assessments.Count);
            foreach (PELTENEX.Oasis.Assessment a in read.Assessments)
            {
                // TrimEnd drops trailing padding and line ends from the record.
                Console.WriteLine("  {0}. assessment {1}: {2}", a.BatchSeq, a.UID, a.RecordData.TrimEnd());
            }

            read.BatchStatus = "Processed";
            read.StatusDate = DateTime.Now;
            read.Save(null);
            Console.WriteLine("saved; status read back: " + new PELTENEX.Oasis.Batch(ConnName, batch.UID.Value, null).BatchStatus);
            return true;
        }

        static bool Mds30(string file, bool zip)
        {
            // Mds30 classes take the connection string itself. A name missing from App.config
            // makes the indexer return null, and .ConnectionString then throws.
            string cs = ConfigurationManager.ConnectionStrings[ConnName].ConnectionString;
            Mds30Batch batch = new Mds30Batch { ConnectionString = cs };
            if (zip) batch.Parse(file);
            else batch.ParseSingleAssessment(file);
            try
            {
                // Rejection shows up here as an exception rather than a false return, so it is
                // caught to print "rejected". Parse errors above are left to Main's catch.
                batch.ReceiveBatch(null);
            }
            catch (Exception e)
            {
                Console.WriteLine("rejected: " + e.Message);
                return false;
            }
            Console.WriteLine("received MDS 3.0 batch {0} of facility {1}", batch.UID, batch.FacilityUID);

            // The batch is read back into a separate object so the stored values are shown, not
            // the ones just sent.
            Mds30Batch read = new Mds30Batch { ConnectionString = cs };
            read.GetByUID(batch.UID, null);
            Console.WriteLine("batch {0} ({1}), facility {2} {3}, software {4}, {5} records, {6} bytes",
                read.UID, read.BatchStatus, read.STATE_CD, read.FAC_ID, read.SFTWR_PROD_NAME, read.UploadRecords, read.UploadLength);
            // The sent batch supplies the UIDs, and each assessment is re-read from the database
            // before scoring.
            foreach (Mds30Assessment sent in batch.Assessments)
            {
                Mds30Assessment a = new Mds30Assessment { ConnectionString = cs };
                a.GetByUID(sent.UID, null);
                Console.WriteLine("  {0}. assessment {1}: resident {2} {3}, born {4}, A0310A {5}, target date {6}",
                    a.BatchSeq, a.UID, a.A0500A, a.A0500C, a.A0900, a.A0310A, a.A2300);
                // The scores are computed and then saved, and the values printed from a.Rugs come
                // after both calls.
                a.CalcRugScores();
                a.SaveRugScores(null);
                Mds30AssessmentsRUGScores r = a.Rugs;
                Console.WriteLine("     RUG scores {0} (hierarchical/indexed): E01 {1}/{2}, E02 {3}/{4}, F01 {5}/{6}, F02 {7}/{8}, F03 {9}/{10}",
                    r.UID, r.E01RUGHier, r.E01RUGIndexed, r.E02RUGHier, r.E02RUGIndexed, r.F01RUGHier, r.F01RUGIndexed,
                    r.F02RUGHier, r.F02RUGIndexed, r.F03RUGHier, r.F03RUGIndexed);
            }

            read.BatchStatus = "Processed";
            read.StatusDate = DateTime.Now;
            read.Save(null);
            // A third object confirms that the saved status is what the database returns.
            Mds30Batch again = new Mds30Batch { ConnectionString = cs };
            again.GetByUID(batch.UID, null);
            Console.WriteLine("saved; status read back: " + again.BatchStatus);
            return true;
        }

        static bool OasisReports(int uid)
        {
            PELTENEX.Oasis.InitialFeedback initial = new PELTENEX.Oasis.InitialFeedback(ConnName, uid, null);
            PELTENEX.Oasis.FinalValidation final = new PELTENEX.Oasis.FinalValidation(ConnName, uid, null);
            // Both reports are looked up by the same uid. Only when neither has a BatchUID is the
            // uid a failure, so if just one exists the other prints with empty fields.
            if (initial.BatchUID == null && final.BatchUID == null)
            {
                Console.WriteLine("no OASIS report " + uid);
                return false;
            }
            Console.WriteLine("initial feedback {0}: batch {1}, submitted {2}, {3} records", uid, initial.BatchUID, initial.SubmissionDateTime, initial.Records);
            Console.WriteLine(initial.ReportData);
            Console.WriteLine("final validation {0}: batch {1}, {2}, processed {3}, rejected {4}, duplicate {5}, O_OO {6}, {7} with {8} messages",
                uid, final.BatchUID, final.ReportDateTime, final.Processed, final.Rejected, final.Duplicate, final.O_OO, final.WithMessages, final.TotalMessages);
            Console.WriteLine(final.ReportData);
            return true;
        }

        static bool Mds30Files(int uid)
        {
            Mds30Assessment a = new Mds30Assessment { ConnectionString = ConfigurationManager.ConnectionStrings[ConnName].ConnectionString };
            a.GetByUID(uid, null);
            // A UID of 0 after GetByUID means no assessment was loaded.
            if (a.UID == 0)
            {
                Console.WriteLine("no MDS 3.0 assessment " + uid);
                return false;
            }
            // Both files go to the current folder with the same base name. For example, uid 1
            // gives mds30-assessment-1.xml and mds30-assessment-1.txt.
            string xml = Path.GetFullPath("mds30-assessment-" + uid + ".xml"), text = Path.ChangeExtension(xml, ".txt");
            a.WriteXml(xml);
            a.WriteText(text);
            Console.WriteLine("wrote {0} and {1}", xml, text);
            // This object has no connection string and is filled only from the text file, so the
            // output shows what the text format carries.
            Mds30Assessment read = new Mds30Assessment();
            read.ReadTextBuffer(File.ReadAllText(text));
            Console.WriteLine("text read back: resident {0} {1}, born {2}, facility {3} {4}, A0310A {5}, target date {6}",
                read.A0500A, read.A0500C, read.A0900, read.STATE_CD, read.FAC_ID, read.A0310A, read.A2300);
            return true;
        }
    }
}
