using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using GARVETEC;

namespace SimpleMDS_AutoUploader
{
    public partial class Service1 : ServiceBase
    {
        protected EventLog log = new EventLog();
        protected string logName = "Application";
        protected string logSource = "JalvoLia MDS AutoUploader";

        private GARVETEC_Core core = new GARVETEC_Core();

        public Service1()
        {
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            InitEventLog();

            core.LogMessageEvent += core_LogMessageEvent;
            core.Go(logSource);
        }

        protected override void OnStop()
        {
            core.Stop();
        }

        private void core_LogMessageEvent(object sender, GARVETEC_Event e)
        {
            LogText(e.Message, e.EntryType);
        }

        private void LogText(string logMessage)
        {
            LogText(logMessage, null);
        }
        private void LogText(string logMessage, EventLogEntryType? EntryType)
        {
            // If logging to disk is wanted, the errors should be seen as well, so the disk log is written first.
            // This way the event log gets the last word (in case the log failed to record for any reason).
            if (GARVETEC_Settings.logToDisk)
            {
                // we only want to log to the disk if the setting is equal to true
                try
                {
                    // verify the log directory exists...
                    if (!Directory.Exists(GARVETEC_Settings.logPath))
                    {
                        // if it doesn't - create it...
                        Directory.CreateDirectory(GARVETEC_Settings.logPath);
                    }

                    // then write the message to the log...
                    File.AppendAllText(Path.Combine(GARVETEC_Settings.logPath, string.Format("log_{0:yyyyMMdd}.txt", DateTime.Now)), string.Format("{0:MM/dd/yy hh:mm:ss tt} {1}{2}", DateTime.Now, logMessage, Environment.NewLine));
                }
                catch (Exception ex)
                {
                    log.WriteEntry("Failed to write to log file: " + ex.Message, EventLogEntryType.Error);
                }
            }

            // if no Entry Type was specified, don't write to the Windows Event Log
            if (EntryType != null && EntryType > 0)
            {
                log.WriteEntry(logMessage, (EventLogEntryType)EntryType);
            }
        }

        private void InitEventLog()
        {
            // create the event source if it does not exist
            if (!EventLog.SourceExists(logSource))
            {
                EventLog.CreateEventSource(logSource, logName);
            }

            log.Log = logName;
            log.Source = logSource;
        }
    }
}
