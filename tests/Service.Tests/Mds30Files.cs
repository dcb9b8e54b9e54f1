// Writes valid MDS 3.0 files for the tests: one assessment XML (root ASSESSMENT, one element per
// item, declaration first and no byte-order mark, so the file starts with "<?") and a zip of such
// assessments (starts with "PK").
using System.IO;
using System.Text;

namespace Service.Tests
{
    internal static class Mds30Files
    {
        public const string StateCode = "CA";
        public const string FacilityId = "TESTFAC01";

        /// <summary>The text of one assessment; lastName (A0500C) tells assessments apart.</summary>
        public static string AssessmentXml(string lastName)
        {
            string[,] items =
            {
                { "ASMT_SYS_CD", "MDS" }, { "ITM_SBST_CD", "NC" }, { "ITM_SET_VRSN_CD", "1.16" },
                { "SPEC_VRSN_CD", "1.04" }, { "PRODN_TEST_CD", "2" }, { "STATE_CD", StateCode },
                { "FAC_ID", FacilityId }, { "SFTWR_VNDR_ID", "123456789" }, { "SFTWR_VNDR_NAME", "Test Vendor" },
                { "SFTWR_VNDR_EMAIL_ADR", "vendor@example.com" }, { "SFTWR_PROD_NAME", "Test Product" },
                { "SFTWR_PROD_VRSN_CD", "1.0" }, { "A0100A", "1234567893" }, { "A0100B", "055555" },
                { "A0100C", "CA0001" }, { "A0200", "1" }, { "A0310A", "01" }, { "A0310B", "99" },
                { "A0310C", "0" }, { "A0500A", "JOHN" }, { "A0500C", lastName }, { "A0900", "19400101" },
                { "A2300", "20240105" }
            };
            StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" standalone=\"yes\"?>\r\n<ASSESSMENT>\r\n");
            for (int i = 0; i < items.GetLength(0); i++)
            {
                sb.AppendFormat("<{0}>{1}</{0}>\r\n", items[i, 0], items[i, 1]);
            }
            return sb.Append("</ASSESSMENT>\r\n").ToString();
        }

        /// <summary>Writes one assessment XML to path and returns path.</summary>
        public static string WriteAssessment(string path, string lastName = "DOE")
        {
            File.WriteAllBytes(path, new UTF8Encoding(false).GetBytes(AssessmentXml(lastName)));
            return path;
        }

        /// <summary>
        /// Writes a zip holding one assessment XML per last name (DOE and ROE when none are given)
        /// to path and returns path.
        /// </summary>
        public static string WriteZip(string path, params string[] lastNames)
        {
            if (lastNames.Length == 0) lastNames = new[] { "DOE", "ROE" };
            using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
            {
                foreach (string lastName in lastNames)
                {
                    zip.AddEntry(lastName + ".xml", new UTF8Encoding(false).GetBytes(AssessmentXml(lastName)));
                }
                zip.Save(path);
            }
            return path;
        }
    }
}
