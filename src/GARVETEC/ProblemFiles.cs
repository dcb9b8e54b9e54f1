/*
 * Keeps a list of pending renames, each a current path and a target path, persisted as XML in the
 * working directory. A caller subscribes to LogMessageEvent, calls init to reload the saved list,
 * and can then add entries, check paths with Find, and retry the moves with ProcessFiles.
 * WriteToFile saves what is still pending for the next run. Every step reports through
 * LogMessageEvent, so the subscription should be made before init.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace GARVETEC
{
    class ProblemFiles
    {
        public delegate void MessageEvent(string Message, EventLogEntryType entryType);
        /// <summary>
        /// Raised for every log line, including one per entry loaded during init.
        /// </summary>
        public event MessageEvent LogMessageEvent;

        protected string XMLFilePath;
        protected List<ProblemFile> filePaths;
        private const string XMLfileName = "ProblemFiles.xml";

        public ProblemFiles()
        {
            // The current directory is read once, here, so a later directory change does not move
            // the XML file.
            XMLFilePath = Path.Combine(Directory.GetCurrentDirectory(), XMLfileName);
            filePaths = new List<ProblemFile>(); //where all the files are stored
        }
        public void init()
        {
            ReadFromFile();
        }
        public void AddFile(string CurrentFile, string TargetFile)
        {
            filePaths.Add(new ProblemFile { currentFile = CurrentFile, targetFile = TargetFile });
            LogText("Problem File Added: " + CurrentFile);
        }
        /// <summary>
        /// Matches only the current path, by exact ordinal string equality, so a difference in case
        /// or separators is not a match.
        /// </summary>
        public bool Find(string sPath)
        {
            foreach (ProblemFile pf in filePaths)
            {
                if (sPath == pf.currentFile)
                {
                    LogText("This file has been tagged to be renamed.");
                    return true;
                }
            }
            return false;
        }
        public void ProcessFiles()
        {
            if (filePaths.Count > 0) //there are files to process
            {
                LogText(filePaths.Count + " problem files found, trying to rename.");
                // The loop below removes entries from filePaths, which would break a foreach over
                // that same list, so it walks a copy instead.
                List<ProblemFile> files = new List<ProblemFile>();
                filePaths.ForEach(c => files.Add(c));
                foreach (ProblemFile pf in files)
                {
                    if (File.Exists(pf.currentFile))
                    {
                        try
                        {
                            File.Move(pf.currentFile, pf.targetFile);
                            // A failed move skips this removal, so that entry stays queued for the
                            // next ProcessFiles or WriteToFile.
                            filePaths.Remove(pf);
                            LogText("Problem File Renamed: " + pf.targetFile);
                        }
                        catch (Exception e)
                        {
                            LogText(string.Format("Problem File Rename Error: {0} {1}", pf.currentFile, e.Message), EventLogEntryType.Error);
                        }
                    }
                    else //file is no longer there pbb deleted. That is fine.
                    {
                        filePaths.Remove(pf);
                        LogText("Problem file no longer found, removing from queue: " + pf.currentFile);
                    }
                }
            }
        }
        protected void ReadFromFile()
        {
            if (File.Exists(XMLFilePath))
            {
                try
                {
                    LogText("Loading Problem XML File: " + XMLFilePath);
                    XmlTextReader reader = new XmlTextReader(XMLFilePath);
                    // With whitespace nodes dropped, the indexes used below land on the element
                    // children rather than on formatting text.
                    reader.WhitespaceHandling = WhitespaceHandling.None;
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    XmlDocument doc = new XmlDocument();
                    try { doc.Load(reader); }
                    finally { reader.Close(); }

                    XmlNodeList xnList = doc.SelectNodes("/Files/File");
                    foreach (XmlNode xn in xnList)
                    {
                        // The two children are read by position, first as current and second as
                        // target, which matches the order WriteToFile emits. A File node with
                        // fewer than two children throws, and the load stops, keeping the entries
                        // added before it.
                        AddFile(xn.ChildNodes[0].InnerText, xn.ChildNodes[1].InnerText);
                    }
                }
                catch (Exception e)
                {
                    LogText("Error loading Problem file XML: " + e.Message, EventLogEntryType.Error);
                }
            }
        }
        public void WriteToFile()
        {
            try
            {
                // The old file is always removed, so an empty list leaves no file behind and the
                // next ReadFromFile loads nothing.
                if (File.Exists(XMLFilePath)) //delete the old file
                {
                    File.Delete(XMLFilePath);
                    LogText("Deleting old XML Problem File: " + XMLFilePath);
                }
                if (filePaths.Count > 0)
                {
                    LogText("Writing " + filePaths.Count + " files to the Problem File XML");
                    using (FileStream fs = new FileStream(XMLFilePath, FileMode.Create))
                    {
                        XmlWriter writer = XmlWriter.Create(fs);
                        writer.WriteStartDocument();
                        writer.WriteStartElement("Files");

                        foreach (ProblemFile pf in filePaths)
                        {
                            // Each entry is written as File containing CurrentFile and then
                            // TargetFile, the same layout ReadFromFile expects.
                            writer.WriteStartElement("File");
                            writer.WriteElementString("CurrentFile", pf.currentFile);
                            writer.WriteElementString("TargetFile", pf.targetFile);
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                        writer.Flush();
                        fs.Close();
                    }
                }
            }
            catch (Exception e)
            {
                LogText("Write to bad file error: " + e.Message, EventLogEntryType.Error);
            }
        }
        private void LogText(string logMessage, EventLogEntryType entryType)
        {
            LogMessageEvent(logMessage, entryType);
        }
        /// <summary>
        /// Shorthand that logs at Information level.
        /// </summary>
        private void LogText(string logMessage)
        {
            LogMessageEvent(logMessage, EventLogEntryType.Information);
        }

    }
}
