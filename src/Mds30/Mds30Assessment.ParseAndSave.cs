/*
 * Loads an assessment from an XML file into its string item fields, and inserts or updates it
 * through stored procedures. One name table, ItemNames, drives both directions by reflection:
 * Parse fills the field named by each recognised element, and Save sends one parameter per name.
 * FilePath must be set before Parse runs. UID chooses insert or update, and an insert writes the
 * new UID back. The small helpers turn blanks into a marker, turn YYYYMMDD text into dates, and
 * feed RUG groups into the shared running maximum and hierarchical results by reference.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Mds30
{
    public partial class Mds30Assessment
    {
        /// <summary>
        /// The item fields, named and ordered as WriteXml writes them and as GetByUID reads them
        /// back. Parse reads only these elements, and Save passes each one as a parameter of the
        /// same name.
        /// </summary>
        private static readonly string[] ItemNames =
        {
            "ASMT_SYS_CD", "ITM_SBST_CD", "ITM_SET_VRSN_CD", "SPEC_VRSN_CD", "PRODN_TEST_CD", "STATE_CD", "FAC_ID", "SFTWR_VNDR_ID", "SFTWR_VNDR_EMAIL_ADR", "SFTWR_PROD_NAME",
            "SFTWR_PROD_VRSN_CD", "FAC_DOC_ID", "A0100A", "A0100B", "A0100C", "A0200", "A0500A", "A0500B", "A0500C", "A0500D",
            "A0600A", "A0600B", "A0700", "A0800", "A0900", "A1000A", "A1000B", "A1000C", "A1000D", "A1000E",
            "A1000F", "A1100A", "A1100B", "A1200", "A1300A", "A1300B", "A1300C", "A1300D", "A0310A", "A0310B",
            "A0310C", "A0310D", "A0410", "A2400A", "A2400B", "A2400C", "A1500", "A1600", "A1700", "A1800",
            "A2000", "A2100", "A2200", "A2300", "B0100", "B0200", "B0300", "B0600", "B0700", "B0800",
            "B1000", "B1200", "C0100", "C0200", "C0300A", "C0300B", "C0300C", "C0400A", "C0400B", "C0400C",
            "C0500", "C0600", "C0700", "C0800", "C0900A", "C0900B", "C0900C", "C0900D", "C0900Z", "C1000",
            "C1300A", "C1300B", "C1300C", "C1300D", "C1600", "D0100", "D0200A1", "D0200A2", "D0200B1", "D0200B2",
            "D0200C1", "D0200C2", "D0200D1", "D0200D2", "D0200E1", "D0200E2", "D0200F1", "D0200F2", "D0200G1", "D0200G2",
            "D0200H1", "D0200H2", "D0200I1", "D0200I2", "D0300", "D0350", "D0500A1", "D0500A2", "D0500B1", "D0500B2",
            "D0500C1", "D0500C2", "D0500D1", "D0500D2", "D0500E1", "D0500E2", "D0500F1", "D0500F2", "D0500G1", "D0500G2",
            "D0500H1", "D0500H2", "D0500I1", "D0500I2", "D0500J1", "D0500J2", "D0600", "D0650", "E0100A", "E0100B",
            "E0100Z", "E0200A", "E0200B", "E0200C", "E0300", "E0500A", "E0500B", "E0500C", "E0600A", "E0600B",
            "E0600C", "E0800", "E0900", "E1000A", "E1000B", "E1100", "F0300", "F0400A", "F0400B", "F0400C",
            "F0400D", "F0400E", "F0400F", "F0400G", "F0400H", "F0500A", "F0500B", "F0500C", "F0500D", "F0500E",
            "F0500F", "F0500G", "F0500H", "F0600", "F0700", "F0800A", "F0800B", "F0800C", "F0800D", "F0800E",
            "F0800F", "F0800G", "F0800H", "F0800I", "F0800J", "F0800K", "F0800L", "F0800M", "F0800N", "F0800O",
            "F0800P", "F0800Q", "F0800R", "F0800S", "F0800T", "F0800Z", "G0300A", "G0300B", "G0300C", "G0300D",
            "G0300E", "G0400A", "G0400B", "G0600A", "G0600B", "G0600C", "G0600D", "G0600Z", "G0900A", "G0900B",
            "H0100A", "H0100B", "H0100C", "H0100D", "H0100Z", "H0200A", "H0200B", "H0200C", "H0300", "H0400",
            "H0500", "H0600", "I0100", "I0200", "I0300", "I0400", "I0500", "I0600", "I0700", "I0900",
            "I1100", "I1200", "I1300", "I1400", "I1500", "I1700", "I2000", "I2100", "I2200", "I2300",
            "I2400", "I2900", "I3100", "I3200", "I3300", "I3400", "I3700", "I3800", "I3900", "I4000",
            "I4200", "I4300", "I4400", "I4500", "I4800", "I4900", "I5000", "I5100", "I5200", "I5300",
            "I5400", "I5500", "I5600", "I5700", "I5800", "I5900", "I6000", "I6100", "I6200", "I6500",
            "I7900", "I8000A", "I8000B", "I8000C", "I8000D", "I8000E", "I8000F", "J0100A", "J0100B", "J0100C",
            "J0200", "J0300", "J0400", "J0500A", "J0500B", "J0600A", "J0600B", "J0800A", "J0800B", "J0800C",
            "J0800D", "J0800Z", "J1100A", "J1100B", "J1100C", "J1100Z", "J1300", "J1400", "J1550A", "J1550B",
            "J1550C", "J1550D", "J1550Z", "J1700A", "J1700B", "J1700C", "J1800", "J1900A", "J1900B", "J1900C",
            "K0100A", "K0100B", "K0100C", "K0100D", "K0100Z", "K0200A", "K0200B", "K0300", "K0500A", "K0500B",
            "K0500C", "K0500D", "K0500Z", "K0700A", "K0700B", "L0200A", "L0200B", "L0200C", "L0200D", "L0200E",
            "L0200F", "L0200Z", "M0100A", "M0150", "M0300A", "M0210", "M0300B1", "M0300B2", "M0300C1", "M0300C2",
            "M0300B3", "M0300D1", "M0300D2", "M0300E1", "M0300E2", "M0300F1", "M0300F2", "M0300G1", "M0300G2", "M0610A",
            "M0610B", "M0700", "M0800A", "M0800B", "M0800C", "M0900A", "M0900B", "M0900C", "M0900D", "M1040A",
            "M1040B", "M1040C", "M1040E", "M1040F", "M1040Z", "M1030", "M1200A", "M1200B", "M1200C", "M1200D",
            "M1200E", "M1200F", "M1200G", "M1200H", "M1200I", "M1200Z", "N0300", "N0400A", "N0400B", "N0400C",
            "N0400D", "N0400E", "N0400Z", "O0100A1", "O0100A2", "O0100B1", "O0100B2", "O0100C1", "O0100C2", "O0100D1",
            "O0100D2", "O0100E1", "O0100E2", "O0100F1", "O0100F2", "O0100G1", "O0100G2", "O0100H1", "O0100H2", "O0100I1",
            "O0100I2", "O0100J1", "O0100J2", "O0100K1", "O0100K2", "O0100L2", "O0100M1", "O0100M2", "O0250A", "O0250C",
            "O0300A", "O0300B", "O0400A4", "O0400A1", "O0400A5", "O0400A6", "O0400B4", "O0400B1", "O0400B5", "O0400B6",
            "O0400C4", "O0400C1", "O0400C5", "O0400C6", "O0400D2", "O0400D1", "O0400E2", "O0400E1", "O0400F2", "O0400F1",
            "O0500A", "O0500B", "O0500C", "O0500D", "O0500E", "O0500F", "O0500G", "O0500H", "O0500I", "O0500J",
            "O0600", "O0700", "P0100A", "P0100B", "P0100C", "P0100D", "P0100E", "P0100F", "P0100G", "P0100H",
            "Q0100A", "Q0100B", "Q0100C", "Q0300A", "Q0300B", "Z0100A", "Z0200A", "Z0500B", "M0100B", "M0100C",
            "M0100Z", "A0310E", "Z0100B", "Z0200B", "M1040D", "I0800", "I8000G", "I8000H", "I8000I", "I8000J",
            "A1550A", "A1550B", "A1550C", "A1550D", "A1550E", "A1550Z", "SFTWR_VNDR_NAME", "A0310F", "V0100A", "V0100B",
            "V0100C", "V0100D", "V0100E", "V0100F", "V0200A01A", "V0200A01B", "V0200A02A", "V0200A02B", "V0200A03A", "V0200A03B",
            "V0200A04A", "V0200A04B", "V0200A05A", "V0200A05B", "V0200A06A", "V0200A06B", "V0200A07A", "V0200A07B", "V0200A08A", "V0200A08B",
            "V0200A09A", "V0200A09B", "V0200A10A", "V0200A10B", "V0200A11A", "V0200A11B", "V0200A12B", "V0200A13A", "V0200A13B", "V0200A14A",
            "V0200A14B", "V0200A15A", "V0200A15B", "V0200A16A", "V0200A16B", "V0200A17A", "V0200A17B", "V0200A18A", "V0200A18B", "V0200A19A",
            "V0200A19B", "V0200A20A", "V0200A20B", "V0200B2", "V0200C2", "X0100", "X0200A", "X0200C", "X0300", "X0400",
            "X0500", "X0600A", "X0600B", "X0600D", "X0600C", "X0700A", "X0700B", "X0700C", "X0800", "X0900A",
            "X0900B", "X0900C", "X0900D", "X0900Z", "X1050A", "X1050Z", "X1100A", "X1100B", "X1100E", "G0110A1",
            "G0110A2", "G0110B1", "G0110B2", "G0110C1", "G0110C2", "G0110D1", "G0110D2", "G0110E1", "G0110E2", "G0110F1",
            "G0110F2", "G0110G1", "G0110G2", "G0110H1", "G0110H2", "G0110I1", "G0110I2", "G0110J1", "G0110J2", "G0120A",
            "G0120B", "L0200G", "I2500", "J0850", "M0610C", "N0350A", "N0350B", "O0100Z1", "O0100Z2", "Z0150A",
            "Z0150B", "I5250", "I5350", "I5950", "I1550", "I1650", "N0400F", "N0400G", "O0250B", "V0200A12A",
            "Q0400A", "Q0400B", "Q0500A", "Q0500B", "Q0600", "J0700", "I6300", "O0400A2", "O0400A3", "O0400B2",
            "O0400B3", "O0400C2", "O0400C3", "X0600F", "Z0100C", "Z0250A", "Z0250B", "TARGET_DATE", "RESIDENT_AGE", "EFFECTIVE_DATE",
            "ASSESSMENT_ID", "ORIGINAL_ASSESSMENT_ID", "RESIDENT_INTERNAL_ID", "SUBMITTING_USER_ID", "SUBMISSION_ID", "SUBMISSION_DATE", "SUBMISSION_COMPLETE_DATE", "RESIDENT_MATCH_CRITERIA", "CBSA_URBAN_RURAL_CODE", "STATE_EXTRACT_FILE_ID",
            "RECALCULATED_Z0100A", "RECALCULATED_Z0100B", "RECALCULATED_Z0100C", "CMI_VALUE_FOR_RECALC_Z0100A", "CMI_SET_FOR_RECALC_Z0100A", "RECALCULATED_Z0150A", "RECALCULATED_Z0150B", "CMI_VALUE_FOR_RECALC_Z0150A", "CMI_SET_FOR_RECALC_Z0150A", "RECALCULATED_Z0200A",
            "RECALCULATED_Z0200B", "CMI_VALUE_FOR_Z0200A", "CMI_SET_FOR_RECALC_Z0200A", "RECALCULATED_Z0250A", "RECALCULATED_Z0250B", "CMI_VALUE_FOR_RECALC_Z0250A", "CMI_SET_FOR_RECALC_Z0250A", "FACILITY_PROVIDER_INTERNAL_ID", "X0150", "MEDICARE_RUG4_HIER_GRP",
            "MEDICARE_RUG4_HIER_VERSION", "MEDICARE_RUG3_IDX_MAX_GRP", "MEDICARE_RUG3_IDX_MAX_VERSION", "MEDICARE_RUG3_IDX_MAX_CMI_VAL", "MEDICARE_RUG3_IDX_MAX_CMI_SET", "MEDICARE_RUG3_HIER_GRP", "MEDICARE_RUG3_HIER_VERSION", "BIRTHDATE_SUBMIT_CODE", "S0101", "S0102",
            "S0111", "S0115", "S0120", "S0122", "S0123", "S0125", "S0130", "S0140", "S0141", "S0150",
            "S0180", "S0500", "S0501", "S0510", "S0511", "S0512", "S0520", "S1000", "S1001", "S1100A",
            "S1100B", "S1100C", "S1100D", "S1100E", "S1100F", "S1100F1", "S1100F2", "S1100G", "S1100H", "S1100I",
            "S1100Z", "S1200A", "S1200B", "S1200C", "S1200D", "S1200E", "S1200F", "S1200G", "S1200H", "S1200I",
            "S1200Z", "S2000", "S2001", "S2010", "S2011", "S2015", "S2016", "S2040", "S2050", "S3100A",
            "S3100B", "S3100C", "S3100D", "S3100E", "S3100F", "S3100G", "S3100H", "S3100Z", "S3200A", "S3200B",
            "S4000A", "S4000B", "S4000C", "S4000D", "S4010A", "S4010B", "S4010C", "S4010D", "S4010E", "S4500",
            "S4510A", "S4510B", "S4510C", "S4510D", "S4510E", "S4510F", "S5000", "S5005", "S5010A1", "S5010A2",
            "S5010B1", "S5010B2", "S5010C1", "S5010C2", "S5010D1", "S5010D2", "S5010E1", "S5010E2", "S5010F1", "S5010F2",
            "S5010G1", "S5010G2", "S5010H1", "S5010H2", "S5010I1", "S5010I2", "S6000", "S6005", "S6010", "S6050",
            "S6051A", "S6051B", "S6051C", "S6051D", "S6100A", "S6100B", "S6100C", "S6100D", "S6100E", "S6100F1",
            "S6100F2", "S6100F3", "S6100Z", "S6200", "S6210", "S6220", "S8000A1", "S8000A2", "S8000A3", "S8000B1",
            "S8000B2", "S8000B3", "S8000C1", "S8000C2", "S8000C3", "S8000D1", "S8000D3", "S8000E1", "S8000E2", "S8000E3",
            "S8000Z", "S8010A1", "S8010A2", "S8010A3", "S8010B1", "S8010B2", "S8010B3", "S8010C1", "S8010C2", "S8010C3",
            "S8010D1", "S8010D2", "S8010D3", "S8010E1", "S8010E2", "S8010E3", "S8010F1", "S8010F2", "S8010F3", "S8010G1",
            "S8010G2", "S8010G3", "S8010H1", "S8010H2", "S8010H3", "S8010I1", "S8010I2", "S8010I3", "S8010Z", "S8020A1",
            "S8020A2", "S8020A3", "S8020B1", "S8020B2", "S8020B3", "S8020C1", "S8020C2", "S8020C3", "S8020Z", "S8030A1",
            "S8030A2", "S8030A3", "S8030B1", "S8030B2", "S8030B3", "S8030C", "S8030Z", "S8040A1", "S8040A2", "S8040A3",
            "S8040B1", "S8040B2", "S8040B3", "S8040C1", "S8040C2", "S8040C3", "S8040D1", "S8040D2", "S8040D3", "S8040Z",
            "S8050A1", "S8050A2", "S8050A3", "S8050D", "S8099", "S8050B", "S8000D2", "S8050C", "S8500", "S8510A",
            "S8510B", "S8512A", "S8512B", "S8520A", "S8520B", "S8520C", "S8521A", "S8521B", "S8521C", "S9000",
            "S9001", "S9002A", "S9002B", "S9002C", "S9002D", "S9002E", "S9002F", "S9002G", "S9002H", "S9002I",
            "S9003", "S9020", "S9040A", "S9040B", "S9040C", "S9040D", "S9040E", "S9040F", "S9040G", "S9060",
            "S9080A", "S9080B", "S9080C", "S9080D", "S9080E", "S9100A", "S9120", "S9100B", "S9100C"
        };

        /// <summary>
        /// Reads the XML file at FilePath (root ASSESSMENT, one child element per item) into the
        /// item fields. The file is opened through a stream because the temp path holds
        /// backslashes. Elements that are not items are skipped, and a blank element leaves its
        /// field null. A file that is not XML, or whose root is not ASSESSMENT, throws.
        /// </summary>
        public bool Parse()
        {
            // A fresh document is made on each call, so nothing from an earlier Parse stays in the
            // DOM.
            XmlDocument xd = new XmlDocument();
            // FileMode.Open throws if the file does not exist, so Parse never creates an empty
            // file.
            using (FileStream fs = new FileStream(this.FilePath, FileMode.Open, FileAccess.Read))
            {
                // The using block closes the stream as soon as loading ends, before any field is
                // touched. Load throws on malformed XML or a missing root, so DocumentElement is
                // not null below.
                xd.Load(fs);
            }

            // The comparison is exact and case-sensitive, so a root named "assessment" is
            // rejected.
            if (xd.DocumentElement.Name != "ASSESSMENT")
            {
                throw new Exception("Not an MDS 3.0 assessment, root element is " + xd.DocumentElement.Name + ".");
            }

            // Only direct children of the root are visited. A nested element contributes its
            // descendants' text through InnerText but is never matched by its own name.
            foreach (XmlNode xn in xd.DocumentElement.ChildNodes)
            {
                // Text, comment and whitespace nodes are skipped by the type check. Array.IndexOf
                // compares with string equality, so "a0100a" does not match "A0100A" and is
                // ignored.
                if ((xn.NodeType != XmlNodeType.Element) || (Array.IndexOf(ItemNames, xn.Name) < 0)) continue;
                // Each ItemNames entry must be a public string field, or GetField returns null and
                // SetValue throws. Whitespace-only text becomes null, while other text is stored
                // untrimmed, so " 5 " stays " 5 ". A repeated element overwrites the earlier
                // value. Fields whose elements are absent keep whatever they held before, because
                // Parse clears nothing.
                typeof(Mds30Assessment).GetField(xn.Name).SetValue(this, (xn.InnerText.Trim() == "" ? null : xn.InnerText));
            }

            // No path returns false, so any failure reaches the caller as an exception.
            return true;
        }

        /// <summary>
        /// UID 0 inserts through _Mds30Assessments_Insert, whose return value becomes UID; any
        /// other UID updates that row through _Mds30Assessments_Update. Null items are sent as
        /// DBNull.
        /// </summary>
        public void Save(int? UserUID)
        {
            // The connection is opened outside the try. If Open throws there is nothing to close,
            // and the exception passes straight up.
            SqlConnection cn = new SqlConnection(this.ConnectionString);
            cn.Open();

            try
            {
                // UID 0 means not yet stored. After a successful insert, UID holds the returned
                // key, so a second Save on the same object updates that row.
                SqlCommand cm = new SqlCommand((this.UID == 0 ? "_Mds30Assessments_Insert" : "_Mds30Assessments_Update"), cn);
                cm.CommandType = CommandType.StoredProcedure;
                // Timeout is in seconds. With well over seven hundred parameters in one call, the
                // default would be shorter.
                cm.CommandTimeout = 240;

                if (this.UID != 0)
                {
                    // Only the update procedure receives @UID. The insert procedure gets its key
                    // back through @Result instead.
                    cm.Parameters.Add("@UID", SqlDbType.Int).Value = this.UID;
                }
                // A missing user is sent as SQL NULL rather than zero.
                cm.Parameters.Add("@UserUID", SqlDbType.Int).Value = (!UserUID.HasValue ? DBNull.Value : (object)UserUID);
                cm.Parameters.Add("@BatchUID", SqlDbType.Int).Value = this.BatchUID;
                cm.Parameters.Add("@BatchSeq", SqlDbType.Int).Value = this.BatchSeq;
                // Parameters are added in ItemNames order, and each name is prefixed with @. Both
                // procedures therefore need a parameter for every entry, and adding a field to
                // ItemNames means adding it to both procedures.
                foreach (string name in ItemNames)
                {
                    // The cast requires every listed field to be a string. A field of any other
                    // type would throw here.
                    string value = (string)typeof(Mds30Assessment).GetField(name).GetValue(this);
                    // Null fields go to the database as NULL. An empty string is not null and is
                    // sent as an empty string.
                    cm.Parameters.Add("@" + name, SqlDbType.VarChar).Value = (value != null ? value : (object)DBNull.Value);
                }

                if (this.UID == 0)
                {
                    // ReturnValue captures the integer from the procedure's RETURN statement,
                    // which is read as the new key.
                    cm.Parameters.Add("@Result", SqlDbType.Int).Direction = ParameterDirection.ReturnValue;
                    cm.ExecuteNonQuery();
                    // A NULL return leaves UID at 0, so a later Save inserts again. A return of 42
                    // makes UID 42, and the next Save updates with @UID 42.
                    this.UID = (cm.Parameters["@Result"].Value == DBNull.Value ? 0 : (int)cm.Parameters["@Result"].Value);
                }
                else
                {
                    cm.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                // The connection is closed before rethrowing, because the close after the try is
                // never reached on failure.
                cn.Close();
                // A bare throw keeps the original stack trace and exception type.
                throw;
            }

            // This close is reached only on the success path.
            cn.Close();
        }

        /// <summary>
        /// A blank item is taken as "^", the MDS blank marker, so CalcRug can compare it and take
        /// its first character.
        /// </summary>
        private string SafeValue(string value)
        {
            // Only null and "" are replaced. A single space is returned unchanged, so SafeValue("
            // ")[0] is ' ' while SafeValue("")[0] is '^'.
            return (string.IsNullOrEmpty(value) ? "^" : value);
        }

        /// <summary>
        /// YYYYMMDD text to a date; null when blank or not a valid date.
        /// </summary>
        private DateTime? GetMds30Date(string value)
        {
            // The default is overwritten by TryParseExact and used only when parsing succeeds.
            DateTime date;
            // Surrounding spaces are trimmed first, so padded fixed-width text still parses.
            // Exactly eight digits are required, and an impossible month such as 13 makes
            // TryParseExact return false. InvariantCulture keeps the result independent of the
            // server's locale.
            if (value != null && DateTime.TryParseExact(value.Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                // The time part is always midnight, and Kind is Unspecified.
                return date;
            }
            // Blank, short, long or non-numeric input all give null rather than an exception.
            return null;
        }

        /// <summary>
        /// Offers the group at hierarchy position nRug, with the index from nCmiArray at that
        /// position. The first group offered since the -9999 reset also becomes the hierarchical
        /// result; a later group replaces only the maximum, and only with a higher index.
        /// </summary>
        private void HandleRugMaxHier(int nRug, string sRug)
        {
            // nRug indexes both nCmiArray and the recorded position, so it must be within the
            // bounds of nCmiArray.
            OfferRug(nCmiArray[nRug], nRug, sRug, ref nCmiValueMax, ref nCmiValueHier, ref sRugHier, ref nRugHier, ref sRugMax, ref nRugMax);
        }

        /// <summary>
        /// HandleRugMaxHier for the _NT results, which are offered no rehab group.
        /// </summary>
        private void HandleRugMaxHier_NT(int nRug, string sRug)
        {
            // The same index table is read, but the results go to the separate _NT fields, so the
            // two result sets do not disturb each other.
            OfferRug(nCmiArray[nRug], nRug, sRug, ref nCmiValueMax_NT, ref nCmiValueHier_NT, ref sRugHier_NT, ref nRugHier_NT, ref sRugMax_NT, ref nRugMax_NT);
        }

        /// <summary>
        /// Every value is updated by ref, so one routine serves both result sets. For example, with
        /// the maximum at -9999, offering 1.2 at position 5 sets both the hierarchical and maximum
        /// results to that group. Offering 0.9 next changes nothing. Offering 1.5 then moves only
        /// the maximum.
        /// </summary>
        private static void OfferRug(double nCmiValue, int nRug, string sRug, ref double nCmiValueMax, ref double nCmiValueHier,
            ref string sRugHier, ref int nRugHier, ref string sRugMax, ref int nRugMax)
        {
            // The comparison is strict, so a tie keeps the group offered first. A value at or
            // below -9999 is never taken.
            if (nCmiValue > nCmiValueMax)
            {
                // This test must come before the maximum is overwritten below. If the order were
                // reversed, nCmiValueMax would never equal -9999 here, and the hierarchical result
                // would never be set.
                if (nCmiValueMax == -9999)
                {
                    // Value, group and position are set together, so the hierarchical result stays
                    // consistent.
                    nCmiValueHier = nCmiValue;
                    sRugHier = sRug;
                    nRugHier = nRug;
                }
                // The maximum value, group and position are replaced as a unit, so sRugMax always
                // names the group whose index is in nCmiValueMax.
                nCmiValueMax = nCmiValue;
                sRugMax = sRug;
                nRugMax = nRug;
            }
        }
    }
}
