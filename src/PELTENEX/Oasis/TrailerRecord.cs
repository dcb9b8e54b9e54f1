/*
 * Parses a fixed-width trailer line: REC_ID from characters 0 to 1 and TOT_REC from 2 to 7, both
 * trimmed. Shorter lines make Substring throw.
 */
using System;

namespace PELTENEX.Oasis
{
    public class TrailerRecord
    {
        public string REC_ID = null;
        public string TOT_REC = null;


        public TrailerRecord() { }

        public TrailerRecord(string recText)
        {
            ParseRec(recText);
        }

        private void ParseRec(string recText)
        {
            REC_ID = recText.Substring(0, 2).Trim();
            TOT_REC = recText.Substring(2, 6).Trim();
            
        }
    }
}
