/*
 * Holds two file names, currentFile and targetFile, with no logic.
 */
namespace GARVETEC
{
    class ProblemFile
    {
        public string currentFile;
        public string targetFile;
    }
}
