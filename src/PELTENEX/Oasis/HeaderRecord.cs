/*
 * Parses one fixed-width header line of a submission file into public string fields, one per
 * column, each cut at a fixed start and length and trimmed of padding. The text constructor parses
 * at once, while the parameterless one leaves every field null. Parsing reads up to character 583,
 * so the line must be at least 584 characters long or Substring throws
 * ArgumentOutOfRangeException. A null line throws NullReferenceException.
 */
using System;

namespace PELTENEX.Oasis
{
    public class HeaderRecord
    {
        /// <summary>
        /// Each field stays null until ParseRec runs. After parsing, a field that was all spaces in
        /// the line becomes an empty string, not null.
        /// </summary>
        public string REC_ID = null;
        public string FED_ID = null;
        public string ST_ID = null;
        public string HHA_AGENCY_ID = null;
        public string ACY_NAME = null;
        public string ACY_ADDR_1 = null;
        public string ACY_ADDR_2 = null;
        public string ACY_CITY = null;
        public string ACY_ST = null;
        public string ACY_ZIP = null;
        public string ACY_CNTCT = null;
        public string ACY_PHONE = null;
        public string ACY_EXTEN = null;
        public string AGT_ID = null;
        public string AGT_NAME = null;
        public string AGT_ADDR_1 = null;
        public string AGT_ADDR_2 = null;
        public string AGT_CITY = null;
        public string AGT_ST = null;
        public string AGT_ZIP = null;
        public string AGT_CNTCT = null;
        public string AGT_PHONE = null;
        public string AGT_EXTEN = null;
        public string SFW_ID = null;
        public string SFW_NAME = null;
        public string SFW_ADDR_1 = null;
        public string SFW_ADDR_2 = null;
        public string SFW_CITY = null;
        public string SFW_ST = null;
        public string SFW_ZIP = null;
        public string SFW_CNTCT = null;
        public string SFW_PHONE = null;
        public string SFW_EXTEN = null;
        public string FILE_DT = null;
        public string TEST_SW = null;
        public string NATL_PROV_ID = null;

        public HeaderRecord() { }

        public HeaderRecord(string recText)
        {
            // Any Substring failure leaves the constructor with the exception, so the caller never
            // gets a partly parsed object.
            ParseRec(recText);
        }

        private void ParseRec(string recText)
        {
            // Offsets are zero-based and each field starts where the one before ends. For example,
            // ACY_ST at 153 with length 2 takes characters 153 and 154, and ACY_ZIP starts at 155.
            REC_ID = recText.Substring(0, 2).Trim();
            FED_ID = recText.Substring(2, 10).Trim();
            ST_ID = recText.Substring(12, 15).Trim();
            HHA_AGENCY_ID = recText.Substring(27, 16).Trim();
            ACY_NAME = recText.Substring(43, 30).Trim();
            ACY_ADDR_1 = recText.Substring(73, 30).Trim();
            ACY_ADDR_2 = recText.Substring(103, 30).Trim();
            ACY_CITY = recText.Substring(133, 20).Trim();
            ACY_ST = recText.Substring(153, 2).Trim();
            ACY_ZIP = recText.Substring(155, 11).Trim();
            ACY_CNTCT = recText.Substring(166, 30).Trim();
            ACY_PHONE = recText.Substring(196, 10).Trim();
            ACY_EXTEN = recText.Substring(206, 5).Trim();
            AGT_ID = recText.Substring(211, 9).Trim();
            AGT_NAME = recText.Substring(220, 30).Trim();
            AGT_ADDR_1 = recText.Substring(250, 30).Trim();
            AGT_ADDR_2 = recText.Substring(280, 30).Trim();
            AGT_CITY = recText.Substring(310, 20).Trim();
            AGT_ST = recText.Substring(330, 2).Trim();
            AGT_ZIP = recText.Substring(332, 11).Trim();
            AGT_CNTCT = recText.Substring(343, 30).Trim();
            AGT_PHONE = recText.Substring(373, 10).Trim();
            AGT_EXTEN = recText.Substring(383, 5).Trim();
            SFW_ID = recText.Substring(388, 9).Trim();
            SFW_NAME = recText.Substring(397, 30).Trim();
            SFW_ADDR_1 = recText.Substring(427, 30).Trim();
            SFW_ADDR_2 = recText.Substring(457, 30).Trim();
            SFW_CITY = recText.Substring(487, 20).Trim();
            SFW_ST = recText.Substring(507, 2).Trim();
            SFW_ZIP = recText.Substring(509, 11).Trim();
            SFW_CNTCT = recText.Substring(520, 30).Trim();
            SFW_PHONE = recText.Substring(550, 10).Trim();
            SFW_EXTEN = recText.Substring(560, 5).Trim();
            FILE_DT = recText.Substring(565, 8).Trim();
            TEST_SW = recText.Substring(573, 1).Trim();
            // NATL_PROV_ID at 574 with length 10 ends at character 583, the last one read, which
            // sets the 584-character minimum.
            NATL_PROV_ID = recText.Substring(574, 10).Trim();

        }

    }
}
