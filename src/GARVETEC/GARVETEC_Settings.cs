/*
 * Process-wide settings shared by every caller through static fields and constants, with no
 * locking.
 */
using System.Collections;

namespace GARVETEC
{
    public class GARVETEC_Settings
    {
        public const string extAccepted = ".peltenex";
        public const string extRejected = ".peltenex_rejected";
        /// <summary>
        /// Ends with the accepted extension, so a suffix test for .peltenex also matches duplicates,
        /// but not rejected files.
        /// </summary>
        public const string extDuplicate = ".dup.peltenex";

        // user unique identifier
        public static int userUID = 0;
        public static bool logToDisk = false;
        public static bool uploadRejected = false;
        public static bool uploadTestBatches = true;
        public static bool autoUpdateEnabled = true;
        /// <summary>
        /// ArrayList stores untyped objects, so readers must cast each entry.
        /// </summary>
        public static ArrayList filePattern = new ArrayList();
        public static ArrayList targetFolders = new ArrayList();
        /// <summary>
        /// Folder of the disk log, beside the service's assemblies.
        /// </summary>
        public static string logPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(GARVETEC_Settings).Assembly.Location), "Logs");
    }
}
