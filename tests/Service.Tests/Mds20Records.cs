// Builds valid MDS 2.0 batch text for the tests: an A0 header, one fixed-width B0 record per
// assessment and a Z0 trailer, with fields at the positions PELTENEX.Mds.Assessment.ParseRec reads.
using System;
using System.Collections.Generic;
using System.Text;

namespace Service.Tests
{
    internal static class Mds20Records
    {
        public const int HeaderLength = 586;
        public const int RecordLength = 1810;

        // name start width, for the fields a test may set.
        private const string Layout =
            "REC_ID 0 2;REC_TYPE 2 2;FAC_ID 60 16;RES_ID 76 14;AA8a 259 2;AA8b 261 1;A3a 360 8;B1 417 1;B2a 418 1;" +
            "B4 425 1;C4 445 1;E1a 454 1;E1g 460 1;E1j 463 1;E1k 464 1;E1l 465 1;E1m 466 1;E1n 467 1;E1o 468 1;" +
            "E1p 469 1;E4aA 472 1;E4bA 474 1;E4cA 476 1;E4dA 478 1;E4eA 480 1;G1aA 502 1;G1aB 503 1;G1bA 504 1;" +
            "G1bB 505 1;G1hA 516 1;G1hB 517 1;G1iA 518 1;G1iB 519 1;H3a 563 1;H3b 564 1;I1a 574 1;I1r 591 1;" +
            "I1s 592 1;I1v 595 1;I1w 596 1;I1z 599 1;I2e 622 1;I2g 624 1;J1c 668 1;J1e 670 1;J1h 673 1;J1i 674 1;" +
            "J1j 675 1;J1o 680 1;J5c 701 1;K3a 712 1;K5a 718 1;K5b 719 1;K6a 727 1;K6b 728 1;M1a 736 1;M1b 737 1;" +
            "M1c 738 1;M1d 739 1;M2a 740 1;M2b 741 1;M4b 744 1;M4c 745 1;M4g 749 1;M5a 751 1;M5b 752 1;M5c 753 1;" +
            "M5d 754 1;M5e 755 1;M5f 756 1;M5g 757 1;M5h 758 1;M6b 762 1;M6c 763 1;M6f 766 1;O3 796 1;P1aa 802 1;" +
            "P1ab 803 1;P1ac 804 1;P1ag 808 1;P1ah 809 1;P1ai 810 1;P1aj 811 1;P1ak 812 1;P1al 813 1;P1baA 821 1;" +
            "P1baB 822 4;P1bbA 826 1;P1bbB 827 4;P1bcA 831 1;P1bcB 832 4;P1bdA 836 1;P3a 852 1;P3b 853 1;" +
            "P3c 854 1;P3d 855 1;P3e 856 1;P3f 857 1;P3g 858 1;P3h 859 1;P3i 860 1;P3j 861 1;P7 872 2;P8 874 2;" +
            "T1b 1207 1;T1c 1208 2;T1d 1210 4";

        // An admission assessment of an independent resident; every other field is blank.
        private static readonly string[,] Defaults =
        {
            { "REC_ID", "B0" }, { "REC_TYPE", "A" }, { "FAC_ID", "TESTFAC01" }, { "RES_ID", "RES0001" },
            { "AA8a", "01" }, { "A3a", "20240105" }, { "G1aA", "0" }, { "G1aB", "0" }, { "G1bA", "0" },
            { "G1bB", "0" }, { "G1hA", "0" }, { "G1hB", "0" }, { "G1iA", "0" }, { "G1iB", "0" }
        };

        /// <summary>
        /// A whole batch with one record per overrides dictionary (field name to value; a value is
        /// left-aligned and blank-padded in its field). With no arguments it holds one default record.
        /// </summary>
        public static string Batch(params IDictionary<string, string>[] records)
        {
            if (records.Length == 0) records = new IDictionary<string, string>[] { null };
            StringBuilder sb = new StringBuilder("A0".PadRight(HeaderLength)).Append("\r\n");
            foreach (IDictionary<string, string> overrides in records)
            {
                sb.Append(Record(overrides)).Append("\r\n");
            }
            return sb.Append("Z0").Append(records.Length.ToString().PadLeft(6, '0')).Append("\r\n").ToString();
        }

        /// <summary>One B0 record line: the defaults, then the overrides.</summary>
        public static string Record(IDictionary<string, string> overrides)
        {
            Dictionary<string, int[]> layout = new Dictionary<string, int[]>();
            foreach (string field in Layout.Split(';'))
            {
                string[] parts = field.Split(' ');
                layout[parts[0]] = new[] { int.Parse(parts[1]), int.Parse(parts[2]) };
            }
            char[] line = new string(' ', RecordLength).ToCharArray();
            Dictionary<string, string> values = new Dictionary<string, string>();
            for (int i = 0; i < Defaults.GetLength(0); i++) values[Defaults[i, 0]] = Defaults[i, 1];
            if (overrides != null)
            {
                foreach (KeyValuePair<string, string> item in overrides) values[item.Key] = item.Value;
            }
            foreach (KeyValuePair<string, string> item in values)
            {
                int[] at = layout[item.Key];
                if (item.Value.Length > at[1])
                    throw new ArgumentException(item.Key + " is " + at[1] + " characters wide");
                item.Value.PadRight(at[1]).CopyTo(0, line, at[0], at[1]);
            }
            return new string(line);
        }
    }
}
