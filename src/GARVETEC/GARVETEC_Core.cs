/*
 * Runs the upload cycle of the service. Go reads the app settings, loads the pending-rename list
 * and, when a user ID is set, starts a worker thread that loops forever. Each pass checks for a
 * self-update, rereads the settings, retries earlier failed renames through ProblemFiles, then
 * scans every target folder. Each matching file is recognised by its first two bytes, parsed by
 * the matching batch reader, sent to the BatchReceiver web service and renamed with a suffix that
 * records the server's answer. The static GARVETEC_Settings carries configuration from ReadConfig to
 * the scan, and all messages leave through LogMessageEvent, which needs a handler before Go is
 * called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Diagnostics;
using PELTENEX.Mds;
using PELTENEX.Oasis;
using System.Text.RegularExpressions;


namespace GARVETEC
{
    public class GARVETEC_Core
    {
        public delegate void MessageEvent(object sender, GARVETEC_Event e);
        /// <summary>
        /// Every log line, including those forwarded from ProblemFiles, is raised through this
        /// event; LogText invokes it without a null check, so a handler has to be attached before
        /// Go is called.
        /// </summary>
        public event MessageEvent LogMessageEvent;
        private const string version = "3.2.2";
        /// <summary>
        /// Static, so one updater backend is shared by all instances; it is created in
        /// InitAutoUpdater on the worker thread, and CheckNewBatches reads ClosingForInstall from
        /// it on every pass.
        /// </summary>
        private static wyDay.Controls.AutomaticUpdaterBackend auBackend;
        private string ServiceName;
        //App config settings
        private int UpdateCheckInterval = 24; // 24 hours between update check
        private Thread workerThread = null;
        /// <summary>
        /// Holds 5 minutes in milliseconds until ReadConfig overwrites it from the Interval setting
        /// on every pass.
        /// </summary>
        private int timerInterval = 5 * 60 * 1000; //how quickly to check for files (5 min * 60 seconds * 1000 milliseconds)
        private ProblemFiles problemFiles;
        /// <summary>
        /// The appSettings as ReadConfig last read them from the config file.
        /// </summary>
        private System.Collections.Specialized.NameValueCollection appSettings;

        public GARVETEC_Core()
        {
            // Accepts a server certificate only when the platform's own checks reported no policy
            // errors, so HTTPS calls to the batch web service fail on a bad chain or a name
            // mismatch.
            System.Net.ServicePointManager.ServerCertificateValidationCallback +=
                           new System.Net.Security.RemoteCertificateValidationCallback(
                               delegate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
                               {
                                   return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
                               }
                           );

        }

        public void Go(string serviceName)
        {
            ServiceName = serviceName;
            // A fresh ProblemFiles list is created and loaded with init before the worker starts,
            // so renames that failed in an earlier run are retried on the first pass.
            problemFiles = new ProblemFiles();
            problemFiles.LogMessageEvent += new ProblemFiles.MessageEvent(problemFiles_LogMessageEvent);
            problemFiles.init();

            // Settings must be read here because the UserID check below decides whether the worker
            // starts at all; int.Parse throws if Interval or UserID is not a number.
            ReadConfig();
            LogText(String.Format("Starting SimpleMDS AutoUploader version {0}", version), EventLogEntryType.Information);
            // When UserID is missing, blank or 0, the default "0" applies and no worker starts;
            // the service then only logs the error.
            if (GARVETEC_Settings.userUID > 0)
            {
                // A new thread is created only when none exists or the previous one is unstarted
                // or stopped, so a repeated Go call does not start a second scanner while one is
                // running.
                if (workerThread == null || workerThread.ThreadState == System.Threading.ThreadState.Unstarted || workerThread.ThreadState == System.Threading.ThreadState.Stopped)
                {
                    LogText("Starting the worker thread");
                    workerThread = new Thread(new ThreadStart(CheckNewBatches));
                    workerThread.Start();
                }
                if (workerThread != null)
                    LogText("Worker thread state = " + workerThread.ThreadState.ToString());
            }
            else
            {
                LogText("SimpleMDS AutoUploader UserID is not setup in config file",EventLogEntryType.Error);
            } 
        }

        public void Stop()
        {
            // Persists the pending-rename list so the next start can retry those renames through
            // init; the worker thread itself is not stopped here.
            problemFiles.WriteToFile();
        }

        private void CheckNewBatches()
        {
            LogText("Worker thread started");

            System.Net.ServicePointManager.ServerCertificateValidationCallback +=
                           new System.Net.Security.RemoteCertificateValidationCallback(
                               delegate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
                               {
                                   return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
                               }
                           );

            // The updater is set up on the worker thread before the loop, because CheckForUpdate
            // and the ClosingForInstall test both use auBackend.
            InitAutoUpdater();

            // Runs until the process ends; any exception in a pass is logged and the next pass
            // starts, so one bad pass does not end the worker.
            while (true)
            {
                try
                {
                    if (GARVETEC_Settings.autoUpdateEnabled)
                        CheckForUpdate();

                    // While the updater is closing to install, no settings are read and no files
                    // are touched.
                    if (!auBackend.ClosingForInstall)
                    {
                        ReadConfig();
                        // Earlier failed renames are retried before the folder scan, and a file
                        // whose rename is still pending is skipped by the Find check in
                        // ProcessFolders.
                        problemFiles.ProcessFiles();
                        ProcessFolders();
                        // Integer division: the default 300000 ms is logged as 5 minutes.
                        LogText(String.Format("Going to Sleep for {0} minutes", timerInterval / 60 / 1000));
                        Thread.Sleep(timerInterval);
                    }
                }
                catch (Exception e)
                {
                    LogText(e.Message);
                }
            }
        }

        private void InitAutoUpdater()
        {
            auBackend = new wyDay.Controls.AutomaticUpdaterBackend();
            auBackend.GUID = "MDSAutoUploader-ExampleCo";
            auBackend.UpdateType = wyDay.Controls.UpdateType.Automatic;
            auBackend.ServiceName = ServiceName;
            auBackend.UpdateSuccessful += new wyDay.Controls.SuccessHandler(auBackend_UpdateSuccessful);
            //CheckingFailed is fired when the automatic updater can not check for update
            auBackend.CheckingFailed += new wyDay.Controls.FailHandler(auBackend_UpdateException);
            auBackend.DownloadingFailed += new wyDay.Controls.FailHandler(auBackend_UpdateException);
            auBackend.ExtractingFailed += new wyDay.Controls.FailHandler(auBackend_UpdateException);
            //UpdateFailed is called when something went wrong with the update, but the
            //old version will still work (update canceled or not installed perfectly)
            auBackend.UpdateFailed += new wyDay.Controls.FailHandler(auBackend_UpdateException);
            auBackend.Initialize();
            auBackend.AppLoaded();
        }

        private void CheckForUpdate()
        {
            //Check for updates if the time is right
            try
            {
                // Example: if LastCheckDate was 30 hours ago, 30 > 24 and a check is forced, but
                // only when UpdateStepOn is Nothing, so no check starts while another update step
                // is under way.
                if ((DateTime.Now - auBackend.LastCheckDate).TotalHours > UpdateCheckInterval)
                {
                    if (auBackend.UpdateStepOn == wyDay.Controls.UpdateStepOn.Nothing)
                    {
                        LogText("Checking for update, last check was on: " + auBackend.LastCheckDate.ToLongTimeString());
                        auBackend.ForceCheckForUpdate();
                    }
                }

                // The pending-rename list is written to disk before InstallNow, so it is not held
                // only in memory while the update installs.
                if (auBackend.UpdateStepOn == wyDay.Controls.UpdateStepOn.UpdateReadyToInstall)
                {
                    problemFiles.WriteToFile();
                    LogText("Updating to new version: " + auBackend.Version.ToString());
                    auBackend.InstallNow();
                }
            }
            catch (Exception exc)
            {
                // Update errors are logged here, and the pass then goes on with file processing.
                LogText(exc.Message, EventLogEntryType.Error);
            }
        }
        /// <summary>
        /// Shared handler for all four updater failure events; the message is logged as an error
        /// and the worker carries on.
        /// </summary>
        private void auBackend_UpdateException(object sender, wyDay.Controls.FailArgs e)
        {
            LogText(sender.ToString() + " " + e.ErrorMessage, EventLogEntryType.Error);
        }

        private void auBackend_UpdateSuccessful(object sender, wyDay.Controls.SuccessArgs e)
        {
            LogText("Successfully updated to version: " + auBackend.Version.ToString(), EventLogEntryType.Information);
        }

        #region " AppSetting Methods "

        protected void ReadConfig()
        {
            // Forces the appSettings section to be reloaded from disk, so edits to the config file
            // take effect on the next pass without restarting the service. Mono's RefreshSection
            // keeps the section it read first, so the file is also opened anew here.
            ConfigurationManager.RefreshSection("appSettings");
            appSettings = new System.Collections.Specialized.NameValueCollection();
            foreach (KeyValueConfigurationElement setting in ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings)
                appSettings[setting.Key] = setting.Value;
            // Interval is given in minutes; for example "10" gives 10 * 60 * 1000 = 600000 ms of
            // sleep between passes.
            timerInterval = int.Parse(GetConfigValue("Interval", "5")) * 60 * 1000;
            // Each flag is true only for the exact text "1"; values such as "true" or "yes" count
            // as false.
            GARVETEC_Settings.logToDisk = GetConfigValue("LogToDisk", "0") == "1";
            GARVETEC_Settings.uploadTestBatches = GetConfigValue("UploadTestBatches", "1") == "1";
            GARVETEC_Settings.uploadRejected = GetConfigValue("UploadRejected", "0") == "1";
            GARVETEC_Settings.userUID = int.Parse(GetConfigValue("UserID", "0"));
            GARVETEC_Settings.autoUpdateEnabled = GetConfigValue("AutoUpdateEnabled", "1") == "1";

            GARVETEC_Settings.filePattern.Clear();
            // Patterns are separated by semicolons, so "*.txt;*.dat" gives two Directory.GetFiles
            // searches per folder; the default "*.*" matches every file.
            GARVETEC_Settings.filePattern.AddRange(GetConfigValue("MdsFilePattern", "*.*").Split(';'));

            //Read list of target folders
            GARVETEC_Settings.targetFolders.Clear();
            foreach (string key in appSettings.AllKeys)
            {
                // Every key beginning with TARGETFOLDER in any letter case, such as TargetFolder1
                // and TargetFolder2, adds one folder; blank values are dropped.
                if (key.ToUpper().StartsWith("TARGETFOLDER"))
                {
                    if (appSettings[key] != null)
                    {
                        string path = appSettings[key].Trim();

                        if (path != "")
                        {
                            GARVETEC_Settings.targetFolders.Add(path);
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Returns the trimmed setting, or defaultValue when the key is absent or holds only
        /// whitespace.
        /// </summary>
        protected string GetConfigValue(string settingName, string defaultValue)
        {
            if (appSettings[settingName] == null)
            {
                return defaultValue;
            }
            else
            {
                string value = appSettings[settingName].Trim();
                if (value == "")
                    return defaultValue;
                else
                    return value;
            }
        }
        #endregion

        public void ProcessFolders()
        {
            LogText("Worker thread started");
            try
            {
                LogText("Starting check for files.");
                LogText("Initialize Temp folder");
                InitTempFolder();
                LogText("Beginning MDS batch check.", EventLogEntryType.Information);

                // check every target folder
                try
                {
                    LogText("Checking " + GARVETEC_Settings.targetFolders.Count.ToString() + " folders.");
                    // targetFolders is an ArrayList, so it is converted to a typed string array
                    // for string.Join.
                    LogText(string.Join("\n", (string[])GARVETEC_Settings.targetFolders.ToArray(typeof(string))));

                    for (int idxFolder = 0; idxFolder < GARVETEC_Settings.targetFolders.Count; idxFolder++)
                    {
                        //Look for matching files in each folder including sub-folders

                        ArrayList fileList = new ArrayList();

                        // This try is per folder: an error such as a missing path is logged and
                        // the loop moves on to the next folder, but the error also ends the
                        // remaining files of the current folder.
                        try
                        {
                            //here's where we look at every possible file pattern!
                            foreach (string pat in GARVETEC_Settings.filePattern)
                            {
                                // AllDirectories searches sub-folders as well; a file matched by
                                // more than one pattern is listed once per pattern.
                                fileList.AddRange(Directory.GetFiles(GARVETEC_Settings.targetFolders[idxFolder].ToString(), pat, System.IO.SearchOption.AllDirectories));
                            }

                            // process all files found. ignore already uploaded files
                            LogText(" Found " + fileList.Count.ToString() + " files in folder " + GARVETEC_Settings.targetFolders[idxFolder]);
                            for (int fileInd = 0; fileInd < fileList.Count; fileInd++)
                            {
                                //process a file here
                                FileInfo tFile = new FileInfo(fileList[fileInd].ToString());

                                //Check for rejected files or upload rejected files are allowed
                                if    ( ( (tFile.Extension.ToUpper() != GARVETEC_Settings.extAccepted.ToUpper() && tFile.Extension.ToUpper() != GARVETEC_Settings.extRejected.ToUpper() && !GARVETEC_Settings.uploadRejected && tFile.Length > 0)
                                         || (tFile.Extension.ToUpper() != GARVETEC_Settings.extAccepted.ToUpper() && GARVETEC_Settings.uploadRejected && tFile.Length > 0)
                                        ) && ( !problemFiles.Find(tFile.FullName)))
                                {
                                    LogText(String.Format("  Processing file: {0}", fileList[fileInd].ToString()));

                                    // Read the file
                                    byte[] BatchData = File.ReadAllBytes(fileList[fileInd].ToString());

                                    // The first two bytes (one in a one-byte file), read as ASCII,
                                    // form the signature that ProcessFile uses to choose the parser.
                                    ASCIIEncoding encoding = new ASCIIEncoding();
                                    string signature = encoding.GetString(BatchData, 0, Math.Min(2, BatchData.Length));

                                    // Only result 0 (parsed) leads to an upload; parse failures
                                    // (1), read errors (2) and unknown signatures (5) leave the
                                    // file untouched, so it is checked again on every pass.
                                    int processReturn = ProcessFile(tFile, signature);
                                    switch (processReturn)
                                    {
                                        case 0: // no errors

                                            // Check for duplicate name on server
                                            string bFileName = tFile.Name;
                                            // bFileName is passed by ref: UploadFile may strip an
                                            // earlier .NNN.peltenex_rejected suffix, and the
                                            // stripped name becomes the base for the rename below.
                                            int resultUpload = UploadFile(ref bFileName, BatchData);
                                            // Result 5, any other server answer or a failed send, leaves the file
                                            // as it is, so it is sent again on the next pass; 0, 1
                                            // and 2 rename it.
                                            if (resultUpload < 5)
                                            {
                                                string extOut = "";
                                                // 0 maps to .peltenex, 1 (provider not found) to
                                                // .peltenex_rejected, and 2 (duplicate) to
                                                // .dup.peltenex.
                                                switch (resultUpload)
                                                {
                                                    case 0:
                                                        extOut = GARVETEC_Settings.extAccepted;
                                                        break;
                                                    case 1:
                                                        extOut = GARVETEC_Settings.extRejected;
                                                        break;
                                                    case 2:
                                                        extOut = GARVETEC_Settings.extDuplicate;
                                                        break;
                                                }

                                                // Finds the first free three-digit counter. Example:
                                                // batch.txt with result 0 becomes
                                                // batch.txt.001.peltenex in the same directory, or
                                                // .002 if that name already exists; counters above
                                                // 999 grow to four digits.
                                                int fileNum = 1;
                                                string newFilename = tFile.Directory.FullName + "\\" + bFileName + "." + fileNum.ToString().PadLeft(3, '0') + extOut;
                                                while (File.Exists(newFilename))
                                                {
                                                    fileNum += 1;
                                                    newFilename = tFile.Directory.FullName + "\\" + bFileName + "." + fileNum.ToString().PadLeft(3, '0') + extOut;
                                                }
                                                LogText(String.Format("   Renaming file {0} to {1}.", tFile.FullName, newFilename));


                                                try
                                                {
                                                    File.Move(tFile.FullName, newFilename);
                                                    LogText("   File renamed.");
                                                }
                                                catch (Exception e)
                                                {
                                                    LogText(e.Message);
                                                    // A failed move, such as one on a locked file, is
                                                    // recorded with its target name so ProblemFiles can
                                                    // retry it on later passes, and the scan skips the
                                                    // file meanwhile.
                                                    problemFiles.AddFile(tFile.FullName, newFilename);
                                                }

                                            }

                                            break;
                                    }
                                }
                                else
                                {
                                    LogText(String.Format("  Skipping file: {0}", fileList[fileInd].ToString()));
                                }
                            }
                        }
                        catch (Exception exLoop)
                        {
                            LogText(exLoop.Message, EventLogEntryType.Error);
                        }
                    }
                }
                catch (Exception ex) //this try just sends softerr to head of the loop
                {
                    LogText("Unknown upload error: " + ex.Message, EventLogEntryType.Error);
                }
            }
            catch (Exception ex)
            {
                LogText("Worker thread exception: " + ex.Message, EventLogEntryType.Error);
            }
        }

        private void InitTempFolder()
        {
            // Batches sits next to the running assembly; ApplicationPath already ends with a
            // backslash.
            string apath = ApplicationPath() + "Batches";

            EnsurePathExists(apath);

            // Only files directly inside Batches are deleted; sub-folders and their contents are
            // left alone, and a file that cannot be deleted is logged and skipped.
            string[] filesList = Directory.GetFiles(apath);

            foreach (string afile in filesList)
            {

                try
                {
                    File.Delete(afile);
                }
                catch (Exception exc)
                {

                    LogText("Error clearing out temp directory: " + exc.Message);
                }
            }

        }

        /// <summary>
        /// Failures are logged, not thrown, so when the folder cannot be created the following
        /// Directory.GetFiles in InitTempFolder raises the error instead.
        /// </summary>
        private void EnsurePathExists(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch (Exception exc)
            {
                LogText("EnsurePathExists exception: " + exc.Message);
            }
        }

        //GetDirectoryOfApp
        private string ApplicationPath()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\";
        }


        /// <summary>
        /// Chooses a parser by the two-character signature: "PK" (the ZIP header) goes to
        /// ProcessMDS30File, "&lt;?" (an XML declaration) to ProcessMDS30Assessment, "A1" to
        /// ProcessHHSFile and "A0" to ProcessMDS20File. It returns 0 when the file is parsed, 1
        /// when the parser rejects it, 2 when it cannot be read, and 5 for an unknown signature or
        /// any exception.
        /// </summary>
        private int ProcessFile(FileInfo thisFileInfo, string sig)
        {
            LogText(string.Format("  Processing file: {0}", thisFileInfo.Name));

            try
            {
                int result = 0;

                switch (sig)
                {
                    case "PK":
                        result = ProcessMDS30File(thisFileInfo);
                        break;
                    case "<?":
                        result = ProcessMDS30Assessment(thisFileInfo);
                        break;
                    case "A1":
                        result = ProcessHHSFile(thisFileInfo);
                        break;
                    case "A0":
                        result = ProcessMDS20File(thisFileInfo);
                        break;
                    default:
                        LogText("   Unknown signature: [" + sig + "]");
                        return (5);
                }
                return result;

            }
            catch (Exception ex)
            {
                LogText(string.Format("  Error Processing file: {0} {1}", thisFileInfo.Name, ex.Message));
                return (5);
            }

        }

        /// <summary>
        /// Reads the whole file as text and hands it to the Mds Batch parser; errMessage receives
        /// the parser's reason for a failure, which is logged with the file path.
        /// </summary>
        private int ProcessMDS20File(FileInfo thisFileInfo)
        {
            PELTENEX.Mds.Batch mbatch = new PELTENEX.Mds.Batch("SCFSData");
            string errMessage = "";
            int dataErrors = 0;

            //Read the file
            string batchData = "";
            try
            {
                batchData = File.ReadAllText(thisFileInfo.FullName);
                LogText("   Batch file contents read");
            }
            catch (Exception ex)
            {
                LogText("   Exception reading file:" + ex.Message);
                return (2);
            }

            if (!mbatch.Parse(batchData, ref errMessage, ref dataErrors))
            {
                LogText("   File failed parsing.");
                LogText(string.Format("File is not a valid MDS batch [{0}]: {1}", thisFileInfo.FullName, errMessage), EventLogEntryType.Information);
                return (1);
            }
            LogText("   File parsed.");

            return (0);
        }

        /// <summary>
        /// Follows the same steps as ProcessMDS20File but uses the Oasis Batch parser; a read error
        /// gives 2 and a parse failure gives 1.
        /// </summary>
        private int ProcessHHSFile(FileInfo thisFileInfo)
        {
            PELTENEX.Oasis.Batch mbatch = new PELTENEX.Oasis.Batch("SCFSData");
            string errMessage = "";
            int dataErrors = 0;

            //Read the file
            string batchData = "";
            try
            {
                batchData = File.ReadAllText(thisFileInfo.FullName);
                LogText("   Batch file contents read");
            }
            catch (Exception ex)
            {
                LogText("   Exception reading file:" + ex.Message);
                return (2);
            }

            if (!mbatch.Parse(batchData, ref errMessage, ref dataErrors))
            {
                LogText("   File failed parsing.");
                LogText(string.Format("File is not a valid HHS batch [{0}]: {1}", thisFileInfo.FullName, errMessage), EventLogEntryType.Information);
                return (1);
            }
            LogText("   File parsed.");

            return (0);
        }

        /// <summary>
        /// Passes the path rather than the contents, so Mds30Batch reads the file itself; this
        /// returns only 0 or 1, and any exception it throws becomes 5 in ProcessFile.
        /// </summary>
        private int ProcessMDS30File(FileInfo thisFileInfo)
        {
            Mds30.Mds30Batch batch = new Mds30.Mds30Batch();

            bool success = batch.Parse(thisFileInfo.FullName);

            if (success)
            {
                LogText("   File parsed.");
                return (0);
            }
            else
            {
                LogText("   File failed parsing.");
                LogText(string.Format("File is not a valid MDS30 batch [{0}]", thisFileInfo.FullName), EventLogEntryType.Information);
                return (1);
            }
        }

        /// <summary>
        /// Same as ProcessMDS30File but through ParseSingleAssessment, for files that start with an
        /// XML declaration.
        /// </summary>
        private int ProcessMDS30Assessment(FileInfo thisFileInfo)
        {
            Mds30.Mds30Batch batch = new Mds30.Mds30Batch();

            bool success = batch.ParseSingleAssessment(thisFileInfo.FullName);

            if (success)
            {
                LogText("   File parsed.");
                return (0);
            }
            else
            {
                LogText("   File failed Parsing.");
                LogText(string.Format("File is not a valid MDS30 assessment[{0}]", thisFileInfo.FullName), EventLogEntryType.Information);
                return (1);
            }
        }

        /// <summary>
        /// Sends the raw bytes with the user ID and a source tag such as
        /// AutoUploader_3.2.2_&lt;machine name&gt;, then maps the server's text answer to a code: 0
        /// uploaded, 1 provider not found, 2 duplicate, 5 anything else. A WebException also
        /// returns 5, so the file is sent again on the next pass.
        /// </summary>
        private int UploadFile(ref string fileName, byte[] BatchData)
        {
            string sendresult = "";

            try
            {
                LogText("   Sending file.");
                //Handle "rejected" flags that would cause a match on validity

                if (GARVETEC_Settings.uploadRejected)
                {
                    // Removes the .NNN.peltenex_rejected suffix that this service adds when
                    // renaming, so a rejected file is sent under its first name; for example
                    // batch.txt.001.peltenex_rejected becomes batch.txt.
                    Regex regEx = new Regex(".[0-9][0-9][0-9].peltenex_rejected");
                    fileName = regEx.Replace(fileName, "");
                }


                // A new proxy is created for each upload and takes its URL from the application
                // settings; exception types other than WebException propagate to the per-folder
                // catch in ProcessFolders.
                PELTENEXWeb.BatchReceiver receiver = new PELTENEXWeb.BatchReceiver();
                sendresult = receiver.SendBatch(GARVETEC_Settings.userUID, "AutoUploader_" + version + "_" + Environment.MachineName, fileName, BatchData);

                LogText(String.Format("   File sent: {0}", sendresult));
            }
            catch (System.Net.WebException ex)
            {
                LogText(String.Format("   Send failed: {0}", ex.Message));
                LogText(string.Format("Web Exception in batch [{0}]: {1}", fileName, ex.Message), EventLogEntryType.Error);
                return (5);
            }

            // The comparison is exact and case-sensitive; any other text, including an empty
            // answer, falls through to the checks below.
            if (sendresult == "Uploaded")
            {
                LogText(string.Format("MDS batch uploaded [{0}]", fileName), EventLogEntryType.Information);
                return (0);
            }
            else
            {
                // IndexOf > 0 requires the phrase to appear after the first character, so an
                // answer that begins with the phrase is treated as code 5.
                if (sendresult.IndexOf("Provider not found") > 0)
                {
                    LogText(string.Format("Batch [{0}] not uploaded due to: {1}", fileName, sendresult), EventLogEntryType.Error);
                    return (1);
                }

                if (sendresult.IndexOf("batch is a duplicate") > 0)
                {
                    LogText(string.Format("Batch [{0}] not uploaded due to: {1}", fileName, sendresult), EventLogEntryType.Error);
                    return (2);
                }
                else
                {
                    LogText(string.Format("Batch [{0}] not uploaded due to: {1}", fileName, sendresult), EventLogEntryType.Error);
                    return (5);
                }
            }
        }

        /// <summary>
        /// Both overloads wrap the text in a new GARVETEC_Event for each message and invoke the handlers
        /// synchronously on the calling thread; only the second overload also sets EntryType.
        /// </summary>
        private void LogText(string logMessage)
        {
            GARVETEC_Event e = new GARVETEC_Event();
            e.Message = logMessage;
            LogMessageEvent(this, e);
        }

        private void LogText(string logMessage, EventLogEntryType entryType)
        {
            GARVETEC_Event e = new GARVETEC_Event();
            e.Message = logMessage;
            e.EntryType = entryType;
            LogMessageEvent(this, e);
        }

        /// <summary>
        /// Adapts the two-argument event of ProblemFiles to GARVETEC_Event: only Error entries keep
        /// their type, and all others go through the one-argument LogText.
        /// </summary>
        private void problemFiles_LogMessageEvent(string Message, EventLogEntryType entryType)
        {
            if (entryType == EventLogEntryType.Error)
            {
                LogText(Message, entryType);
            }
            else
            {
                LogText(Message);
            }
        }

    }
}
