/*
 * Splits one fixed-width header line into public string fields by character offset. The text
 * constructor parses at once, while the empty constructor leaves every field null so a caller can
 * set fields one by one. Fields sit end to end from offset 0 and cover the first 586 characters,
 * and each value is trimmed of its padding.
 */
using System;
using PELTENEX.Helpers;

namespace PELTENEX.Mds
{
  public class HeaderRecord
  {
    /// <summary>
    /// Null here means not set, which differs from a parsed but blank field: Trim turns that into
    /// an empty string.
    /// </summary>
    public string REC_ID = null;
    public string FED_ID = null;
    public string ST_ID = null;
    public string FAC_ID = null;
    public string FAC_NAME = null;
    public string FAC_ADDR_1 = null;
    public string FAC_ADDR_2 = null;
    public string FAC_CITY = null;
    public string FAC_ST = null;
    public string FAC_ZIP = null;
    public string FAC_CNTCT = null;
    public string FAC_PHONE = null;
    public string FAC_EXTEN = null;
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
    public string N_PROV_ID = null;

    public HeaderRecord() { }
    public HeaderRecord(string recText) {
      ParseRec(recText);
    }
    /// <summary>
    /// Each start equals the previous start plus its length: REC_ID at 0+2 puts FED_ID at 2, and
    /// 2+12 puts ST_ID at 14. Changing one width means shifting every later offset. REC_ID is
    /// stored without any check of its value.
    /// </summary>
    private void ParseRec(string recText) {
      REC_ID = recText.Substring(0, 2).Trim();
      FED_ID = recText.Substring(2, 12).Trim();
      ST_ID = recText.Substring(14, 15).Trim();
      FAC_ID = recText.Substring(29, 16).Trim();
      FAC_NAME = recText.Substring(45, 30).Trim();
      FAC_ADDR_1 = recText.Substring(75, 30).Trim();
      FAC_ADDR_2 = recText.Substring(105, 30).Trim();
      FAC_CITY = recText.Substring(135, 20).Trim();
      FAC_ST = recText.Substring(155, 2).Trim();
      FAC_ZIP = recText.Substring(157, 11).Trim();
      FAC_CNTCT = recText.Substring(168, 30).Trim();
      FAC_PHONE = recText.Substring(198, 10).Trim();
      FAC_EXTEN = recText.Substring(208, 5).Trim();
      AGT_ID = recText.Substring(213, 9).Trim();
      AGT_NAME = recText.Substring(222, 30).Trim();
      AGT_ADDR_1 = recText.Substring(252, 30).Trim();
      AGT_ADDR_2 = recText.Substring(282, 30).Trim();
      AGT_CITY = recText.Substring(312, 20).Trim();
      AGT_ST = recText.Substring(332, 2).Trim();
      AGT_ZIP = recText.Substring(334, 11).Trim();
      AGT_CNTCT = recText.Substring(345, 30).Trim();
      AGT_PHONE = recText.Substring(375, 10).Trim();
      AGT_EXTEN = recText.Substring(385, 5).Trim();
      SFW_ID = recText.Substring(390, 9).Trim();
      SFW_NAME = recText.Substring(399, 30).Trim();
      SFW_ADDR_1 = recText.Substring(429, 30).Trim();
      SFW_ADDR_2 = recText.Substring(459, 30).Trim();
      SFW_CITY = recText.Substring(489, 20).Trim();
      SFW_ST = recText.Substring(509, 2).Trim();
      SFW_ZIP = recText.Substring(511, 11).Trim();
      SFW_CNTCT = recText.Substring(522, 30).Trim();
      SFW_PHONE = recText.Substring(552, 10).Trim();
      SFW_EXTEN = recText.Substring(562, 5).Trim();
      FILE_DT = recText.Substring(567, 8).Trim();
      TEST_SW = recText.Substring(575, 1).Trim();
      // The last field ends at 576+10 = 586, so any line shorter than 586 characters makes
      // Substring throw ArgumentOutOfRangeException and the constructor fails. Characters past 586
      // are ignored.
      N_PROV_ID = recText.Substring(576,  10).Trim();
    }
  }
}
