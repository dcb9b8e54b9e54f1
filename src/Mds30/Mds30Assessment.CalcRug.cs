using System;

namespace Mds30
{
    public partial class Mds30Assessment
    {
        /// <summary>
        /// CmiType chooses the table placed in nCmiArray and the sModel string, and sModel decides
        /// which rehab groups can be offered. The return value only reports validation: 3 when an
        /// A0310 item is outside its allowed codes, 0 on every other path. The chosen categories
        /// are read from the fields afterwards.
        /// </summary>
        public int CalcRug(string CmiType)
        {
            switch (CmiType)
            {
                case "F01":
                    nCmiArray = CmiF01;
                    sModel = "48";
                    break;
                case "F02":
                    nCmiArray = CmiF02;
                    sModel = "57";
                    break;
                case "F03":
                    nCmiArray = CmiF03;
                    sModel = "66";
                    break;
                // "Test" and "Flat" use model "66", the same as "F03", so they differ from it only
                // in the table placed in nCmiArray.
                case "Test":
                    nCmiArray = CmiTest;
                    sModel = "66";
                    break;
                case "Flat":
                    nCmiArray = CmiFlat;
                    sModel = "66";
                    break;
                // Any other CmiType, including null (a C# switch on a null string falls to
                // default), uses CmiF03 and model "66". A misspelled name therefore still produces
                // results rather than an error.
                default:
                    nCmiArray = CmiF03;
                    sModel = "66";
                    break;
            }
            // Every result field is reset before validation. An early return then leaves "AAA", 72
            // and 0.0 instead of values from an earlier call on the same object. The _NT fields
            // form a second result set that is filled alongside the main one.
            sRugHier = "AAA";
            nRugHier = 72;
            nCmiValueHier = 0.0;
            sRugMax = "AAA";
            nRugMax = 72;
            nCmiValueMax = 0.0;
            sRugHier_NT = "AAA";
            nRugHier_NT = 72;
            nCmiValueHier_NT = 0.0;
            sRugMax_NT = "AAA";
            nRugMax_NT = 72;
            nCmiValueMax_NT = 0.0;
            // Holds two spaces until the end of the method rebuilds it. Only the both-"99"
            // validation exit changes it to "X".
            sAI_code = "  ";

            // Validation runs before any scoring. The first failing check sets iError to 3 and
            // returns 3 with all results still at their defaults. Codes are compared as text, so
            // they must have the expected width: "1" sorts after "06" and is rejected for A0310A.
            if ((A0310A == "99") && (A0310B == "99"))
            {
                sAI_code = "X";
                iError = 3;
                return iError;
            }
            else if (((SafeValue(A0310A).CompareTo("01") < 0) || (SafeValue(A0310A).CompareTo("06") > 0)) && (A0310A != "99"))
            {
                iError = 3;
                return iError;
            }
            else if (((SafeValue(A0310B).CompareTo("01") < 0) || (SafeValue(A0310B).CompareTo("07") > 0)) && (A0310B != "99"))
            {
                iError = 3;
                return iError;
            }
            else if ((SafeValue(A0310C).CompareTo("0") < 0) || (SafeValue(A0310C).CompareTo("3") > 0))
            {
                iError = 3;
                return iError;
            }
            else if ((A0310D != "^") && (A0310D != "0") && (A0310D != "1"))
            {
                iError = 3;
                return iError;
            }
            //  Algorithm Begin
            int c_adl_bed_mob;
            // Each ADL item scores 0 to 4 from its self-performance code (column 1) and its
            // support code (column 2). Codes "-", "0", "1", "7" and "8" give 0, and "2" gives 1. A
            // "3" or "4" with support up to "2" gives 2 or 3, and a "3" or "4" with support "3"
            // gives 4. Any other pair, such as "^", or "3" with support "8", falls to the final
            // else and scores 0.
            if ((G0110A1 == "-") || (G0110A1 == "0") || (G0110A1 == "1") || (G0110A1 == "7") ||
                 (G0110A1 == "8"))
            {
                c_adl_bed_mob = 0;
            }
            else if (G0110A1 == "2")
            {
                c_adl_bed_mob = 1;
            }
            else if ((G0110A1 == "3") && ((G0110A2 == "-") || (G0110A2 == "0") ||
                     (G0110A2 == "1") || (G0110A2 == "2")))
            {
                c_adl_bed_mob = 2;
            }
            else if ((G0110A1 == "4") && ((G0110A2 == "-") || (G0110A2 == "0") ||
                     (G0110A2 == "1") || (G0110A2 == "2")))
            {
                c_adl_bed_mob = 3;
            }
            else if (((G0110A1 == "3") || (G0110A1 == "4")) && (G0110A2 == "3"))
            {
                c_adl_bed_mob = 4;
            }
            else
            {
                c_adl_bed_mob = 0;
            }

            int c_adl_tr;
            // Same scoring table as bed mobility, applied to the G0110B pair.
            if ((G0110B1 == "-") || (G0110B1 == "0") || (G0110B1 == "1") || (G0110B1 == "7") ||
                 (G0110B1 == "8"))
            {
                c_adl_tr = 0;
            }
            else if (G0110B1 == "2")
            {
                c_adl_tr = 1;
            }
            else if ((G0110B1 == "3") && ((G0110B2 == "-") || (G0110B2 == "0") ||
                     (G0110B2 == "1") || (G0110B2 == "2")))
            {
                c_adl_tr = 2;
            }
            else if ((G0110B1 == "4") && ((G0110B2 == "-") || (G0110B2 == "0") ||
                     (G0110B2 == "1") || (G0110B2 == "2")))
            {
                c_adl_tr = 3;
            }
            else if (((G0110B1 == "3") || (G0110B1 == "4")) && (G0110B2 == "3"))
            {
                c_adl_tr = 4;
            }
            else
            {
                c_adl_tr = 0;
            }

            int c_adl_eat;
            // Same scoring table again, applied to the G0110I pair.
            if ((G0110I1 == "-") || (G0110I1 == "0") || (G0110I1 == "1") || (G0110I1 == "7") ||
                 (G0110I1 == "8"))
            {
                c_adl_eat = 0;
            }
            else if (G0110I1 == "2")
            {
                c_adl_eat = 1;
            }
            else if ((G0110I1 == "3") && ((G0110I2 == "-") || (G0110I2 == "0") ||
                     (G0110I2 == "1") || (G0110I2 == "2")))
            {
                c_adl_eat = 2;
            }
            else if ((G0110I1 == "4") && ((G0110I2 == "-") || (G0110I2 == "0") ||
                     (G0110I2 == "1") || (G0110I2 == "2")))
            {
                c_adl_eat = 3;
            }
            else if (((G0110I1 == "3") || (G0110I1 == "4")) && (G0110I2 == "3"))
            {
                c_adl_eat = 4;
            }
            else
            {
                c_adl_eat = 0;
            }

            int c_adl_toilet;
            // Toileting has its own table. With self-performance "2" or lower (or "7"/"8"),
            // support "2" or "3" still earns 2. Self-performance "3" gives 2, or 3 with support
            // "2"/"3"; "4" gives 2, or 4 with support "2"/"3". So H1 "4" with H2 "1" scores 2, not
            // 3.
            if ((G0110H1 == "-") || (G0110H1 == "0") || (G0110H1 == "1") || (G0110H1 == "2") ||
                 (G0110H1 == "7") || (G0110H1 == "8"))
            {
                if ((G0110H2 == "-") || (G0110H2 == "0") || (G0110H2 == "1") || (G0110H2 == "8"))
                {
                    c_adl_toilet = 0;
                }
                else if ((G0110H2 == "2") || (G0110H2 == "3"))
                {
                    c_adl_toilet = 2;
                }
                else
                {
                    c_adl_toilet = 0;
                }
            }
            else if (G0110H1 == "3")
            {
                if ((G0110H2 == "-") || (G0110H2 == "0") || (G0110H2 == "1"))
                {
                    c_adl_toilet = 2;
                }
                else if ((G0110H2 == "2") || (G0110H2 == "3"))
                {
                    c_adl_toilet = 3;
                }
                else
                {
                    c_adl_toilet = 0;
                }
            }
            else if (G0110H1 == "4")
            {
                if ((G0110H2 == "-") || (G0110H2 == "0") || (G0110H2 == "1"))

                    c_adl_toilet = 2;
                else if ((G0110H2 == "2") || (G0110H2 == "3"))
                    c_adl_toilet = 4;
                else
                    c_adl_toilet = 0;
            }
            else
            {
                c_adl_toilet = 0;
            }

            // The four scores sum to a total from 0 to 16, and every ADL band below depends on
            // that range. Example: bed mobility "3"/"2" gives 2, transfer "4"/"3" gives 4, eating
            // "2" gives 1 and toileting "4"/"2" gives 4, so i_adl_tot is 11.
            i_adl_tot = c_adl_bed_mob + c_adl_tr + c_adl_eat + c_adl_toilet;

            // --Concurrency and Overlap 
            // --Convert and sum minutes of service data to an integer. Include all services regardless of whether concurrentor overlapping (A, B, and C columns)
            n_tot_speech_min = 0;
            // Column 1 minutes count in full, column 2 minutes at half and column 3 minutes in
            // full. Each is converted only when its text sorts from "0001" to "9999". For example,
            // O0400A1 "0300", A2 "0100" and A3 "0200" give 300 + 50 + 200 = 550.
            if (SafeValue(O0400A1).CompareTo("0001") >= 0 && SafeValue(O0400A1).CompareTo("9999") <= 0)
            {
                n_tot_speech_min = n_tot_speech_min + System.Convert.ToDouble(O0400A1);
            }
            if (SafeValue(O0400A2).CompareTo("0001") >= 0 && SafeValue(O0400A2).CompareTo("9999") <= 0)
            {
                n_tot_speech_min = n_tot_speech_min + (System.Convert.ToDouble(O0400A2) / 2);
            }
            if (SafeValue(O0400A3).CompareTo("0001") >= 0 && SafeValue(O0400A3).CompareTo("9999") <= 0)
            {
                n_tot_speech_min = n_tot_speech_min + System.Convert.ToDouble(O0400A3);
            }

            try
            {
                // The parsed column 3 value is measured against the total built above, which
                // already counts column 2 at half weight. The test is skipped when that total is
                // 0, so the ratio never divides by zero. The rebuilt total leaves column 3 out
                // completely.
                double.TryParse(O0400A1, out double n_speech_indiv);
                double.TryParse(O0400A2, out double n_speech_conc);
                double.TryParse(O0400A3, out double n_speech_co);
                // A dashed or blank item counts 0 minutes here too, as in the total above.
                // When co-treatment minutes exceed 25% of the total under MCARE, the total is
                // rebuilt without them and scaled by 1.33. Using the figures above, 200/550 is
                // about 0.36, so the total becomes (300 + 50) × 1.33 = 465.5.
                if ((sRehabType == "MCARE") && (n_tot_speech_min > 0) && ((n_speech_co / n_tot_speech_min) > .25))
                {
                    n_tot_speech_min = ((n_speech_indiv + (n_speech_conc / 2)) * 1.33);
                }
            }
            catch
            {
            }

            // Occupational therapy minutes use the B columns with the same half weight for column
            // 2 and the same MCARE rebuild as speech.
            n_tot_ot_min = 0;
            if (SafeValue(O0400B1).CompareTo("0001") >= 0 && SafeValue(O0400B1).CompareTo("9999") <= 0)
            {
                n_tot_ot_min = n_tot_ot_min + System.Convert.ToDouble(O0400B1);
            }
            if (SafeValue(O0400B2).CompareTo("0001") >= 0 && SafeValue(O0400B2).CompareTo("9999") <= 0)
            {
                n_tot_ot_min = n_tot_ot_min + (System.Convert.ToDouble(O0400B2) / 2);
            }
            if (SafeValue(O0400B3).CompareTo("0001") >= 0 && SafeValue(O0400B3).CompareTo("9999") <= 0)
            {
                n_tot_ot_min = n_tot_ot_min + System.Convert.ToDouble(O0400B3);
            }

            try
            {
                double.TryParse(O0400B1, out double n_ot_indiv);
                double.TryParse(O0400B2, out double n_ot_conc);
                double.TryParse(O0400B3, out double n_ot_co);
                // Same test as for speech. With O0400B1 "0400", no B2 minutes and B3 "0100", the
                // total is 500 and column 3 is 20% of it. Under MCARE the 500 is therefore kept.
                if ((sRehabType == "MCARE") && (n_tot_ot_min > 0) && ((n_ot_co / n_tot_ot_min) > .25))
                {
                    n_tot_ot_min = ((n_ot_indiv + (n_ot_conc / 2)) * 1.33);
                }
            }
            catch
            {
            }

            // Physical therapy minutes use the C columns with the same rules as the other two
            // disciplines.
            n_tot_pt_min = 0;
            if (SafeValue(O0400C1).CompareTo("0001") >= 0 && SafeValue(O0400C1).CompareTo("9999") <= 0)
            {
                n_tot_pt_min = n_tot_pt_min + System.Convert.ToDouble(O0400C1);
            }
            if (SafeValue(O0400C2).CompareTo("0001") >= 0 && SafeValue(O0400C2).CompareTo("9999") <= 0)
            {
                n_tot_pt_min = n_tot_pt_min + (System.Convert.ToDouble(O0400C2) / 2);
            }
            if (SafeValue(O0400C3).CompareTo("0001") >= 0 && SafeValue(O0400C3).CompareTo("9999") <= 0)
            {
                n_tot_pt_min = n_tot_pt_min + System.Convert.ToDouble(O0400C3);
            }

            try
            {
                double.TryParse(O0400C1, out double n_pt_indiv);
                double.TryParse(O0400C2, out double n_pt_conc);
                double.TryParse(O0400C3, out double n_pt_co);
                // A share of exactly 0.25 keeps the full total; only a share above a quarter
                // rebuilds it.
                if ((sRehabType == "MCARE") && (n_tot_pt_min > 0) && ((n_pt_co / n_tot_pt_min) > .25))
                {
                    n_tot_pt_min = ((n_pt_indiv + (n_pt_conc / 2)) * 1.33);
                }
            }
            catch
            {
            }

            // The combined total can be fractional because of the halved column 2 and the 1.33
            // factor. The rehab thresholds below compare it as a double.
            n_tot_rehab_min = n_tot_speech_min + n_tot_ot_min + n_tot_pt_min;

            // Column 4 holds the days for each discipline. A discipline counts toward
            // i_rehab_type_5days at 5 to 7 days and toward i_rehab_type_3days at 3 to 7.
            // i_tot_rehab_days adds the day values from 1 to 7. Example: A4 "5", B4 "3", C4 "0"
            // give 1, 2 and 8.
            i_rehab_type_5days = 0;
            if ((SafeValue(O0400A4).CompareTo("5") >= 0) && (SafeValue(O0400A4).CompareTo("7") <= 0))
            {
                i_rehab_type_5days = i_rehab_type_5days + 1;
            }
            if ((SafeValue(O0400B4).CompareTo("5") >= 0) && (SafeValue(O0400B4).CompareTo("7") <= 0))
            {
                i_rehab_type_5days = i_rehab_type_5days + 1;
            }
            if ((SafeValue(O0400C4).CompareTo("5") >= 0) && (SafeValue(O0400C4).CompareTo("7") <= 0))
            {
                i_rehab_type_5days = i_rehab_type_5days + 1;
            }

            i_rehab_type_3days = 0;
            if ((SafeValue(O0400A4).CompareTo("3") >= 0) && (SafeValue(O0400A4).CompareTo("7") <= 0))
            {
                i_rehab_type_3days = i_rehab_type_3days + 1;
            }
            if ((SafeValue(O0400B4).CompareTo("3") >= 0) && (SafeValue(O0400B4).CompareTo("7") <= 0))
            {
                i_rehab_type_3days = i_rehab_type_3days + 1;
            }
            if ((SafeValue(O0400C4).CompareTo("3") >= 0) && (SafeValue(O0400C4).CompareTo("7") <= 0))
            {
                i_rehab_type_3days = i_rehab_type_3days + 1;
            }

            i_tot_rehab_days = 0;
            if ((SafeValue(O0400A4).CompareTo("1") >= 0) && (SafeValue(O0400A4).CompareTo("7") <= 0))
            {
                i_tot_rehab_days = i_tot_rehab_days + System.Convert.ToInt32(O0400A4);
            }
            if ((SafeValue(O0400B4).CompareTo("1") >= 0) && (SafeValue(O0400B4).CompareTo("7") <= 0))
            {
                i_tot_rehab_days = i_tot_rehab_days + System.Convert.ToInt32(O0400B4);
            }
            if ((SafeValue(O0400C4).CompareTo("1") >= 0) && (SafeValue(O0400C4).CompareTo("7") <= 0))
            {
                i_tot_rehab_days = i_tot_rehab_days + System.Convert.ToInt32(O0400C4);
            }

            // --Convert all dates to date datatype
            int l_datecheck;
            // l_datecheck starts at 0 and becomes 1 at the first missing or unreadable date. Every
            // later date step and the short-stay test run only while it is 0. One bad date
            // therefore keeps the case out of short-stay handling without stopping the method.
            l_datecheck = 0;
            // This date is the starting point for the earliest-date search below, and any earlier
            // real start date replaces it. apd_beginning and apd_end get the same starting value
            // but are read only after their own parse succeeds.
            DateTime assessdate = new DateTime(2099, 1, 1);
            DateTime workdate = new DateTime(2099, 1, 1);
            DateTime? apd_beginning = new DateTime(2099, 1, 1);
            DateTime? apd_end = new DateTime(2099, 1, 1);
            DateTime? oasisdate;
            DateTime? speechdate;
            DateTime? otdate;
            DateTime? ptdate;
            // A2300 is required. When GetMds30Date gives no value for it, the flag is set and
            // A2400B and A2400C are never read.
            oasisdate = GetMds30Date(A2300);
            if (!(oasisdate.HasValue))
            {
                l_datecheck = 1;
            }
            if (l_datecheck == 0)
            {
                // An A2400B starting with "^" counts as missing and sets the flag without a parse.
                if (SafeValue(A2400B).Substring(0, 1) == "^")
                {
                    l_datecheck = 1;
                }
                else
                {
                    apd_beginning = GetMds30Date(A2400B);
                    if (!(apd_beginning.HasValue))
                    {
                        l_datecheck = 1;
                    }
                }
            }
            if (l_datecheck == 0)
            {
                // An A2400C starting with "^" or "-" counts as missing; an all-dash value starts
                // with "-" as well.
                if ((SafeValue(A2400C).Substring(0, 1) == "^") || (SafeValue(A2400C).Substring(0, 1) == "-") || (A2400C == "--------"))
                {
                    l_datecheck = 1;
                }
                else
                {
                    apd_end = GetMds30Date(A2400C);
                    if (!(apd_end.HasValue))
                    {
                        l_datecheck = 1;
                    }
                }
            }

            if (l_datecheck == 0)
            {
                assessdate = new DateTime(2099, 1, 1);
                // assessdate becomes the earliest of the three column 5 start dates, skipping any
                // that start with "^" or "-". The flag is set when all three are skipped or when a
                // present date cannot be read.
                if (((SafeValue(O0400A5).Substring(0, 1) == "^") || (SafeValue(O0400A5).Substring(0, 1) == "-")) && ((SafeValue(O0400B5).Substring(0, 1) == "^") || (SafeValue(O0400B5).Substring(0, 1) == "-")) && ((SafeValue(O0400C5).Substring(0, 1) == "^") || (SafeValue(O0400C5).Substring(0, 1) == "-")))
                {
                    l_datecheck = 1;
                }
                else
                {
                    // The speech date sets assessdate directly. The OT and PT dates replace it
                    // only when they are earlier.
                    if ((SafeValue(O0400A5).Substring(0, 1) != "^") && (SafeValue(O0400A5).Substring(0, 1) != "-"))
                    {
                        speechdate = GetMds30Date(O0400A5);
                        if (!speechdate.HasValue)
                        {
                            l_datecheck = 1;
                        }
                        else
                        {
                            assessdate = speechdate.Value;
                        }
                    }
                    if ((SafeValue(O0400B5).Substring(0, 1) != "^") && (SafeValue(O0400B5).Substring(0, 1) != "-"))
                    {
                        otdate = GetMds30Date(O0400B5);
                        if (!otdate.HasValue)
                        {
                            l_datecheck = 1;
                        }
                        else if (otdate.Value.CompareTo(assessdate) < 0)
                        {
                            assessdate = otdate.Value;
                        }
                    }
                    if ((SafeValue(O0400C5).Substring(0, 1) != "^") && (SafeValue(O0400C5).Substring(0, 1) != "-"))
                    {
                        ptdate = GetMds30Date(O0400C5);
                        if (!ptdate.HasValue)
                        {
                            l_datecheck = 1;
                        }
                        else if (ptdate.Value.CompareTo(assessdate) < 0)
                        {
                            assessdate = ptdate.Value;
                        }
                        if (assessdate.CompareTo(new DateTime(2099, 1, 1)) == 0)
                        {
                            l_datecheck = 1;
                        }
                    }
                }
            }

            String speechdate_string;
            String otdate_string;
            String ptdate_string;
            // A column 6 value made only of dashes is replaced by the A2300 text before the
            // latest-date search, so that discipline counts as ending on the A2300 date.
            speechdate_string = SafeValue(O0400A6);
            if (O0400A6 == "--------") speechdate_string = SafeValue(A2300);
            otdate_string = SafeValue(O0400B6);
            if (O0400B6 == "--------") otdate_string = SafeValue(A2300);
            ptdate_string = SafeValue(O0400C6);
            if (O0400C6 == "--------") ptdate_string = SafeValue(A2300);

            if (l_datecheck == 0)
            {
                // workdate starts at this low value and is replaced by any later column 6 date. If
                // it still holds this value after all three columns, the flag is set.
                workdate = new DateTime(2000, 1, 1);
                DateTime? speechdate_sample;
                DateTime? otdate_sample;
                DateTime? ptdate_sample;
                if (((speechdate_string.Substring(0, 1) == "^") || (speechdate_string.Substring(0, 1) == "-")) && ((otdate_string.Substring(0, 1) == "^") || (otdate_string.Substring(0, 1) == "-")) && ((ptdate_string.Substring(0, 1) == "^") || (ptdate_string.Substring(0, 1) == "-")))
                {
                    l_datecheck = 1;
                }
                else
                {
                    // The first non-skipped date sets workdate. The OT and PT dates replace it
                    // only when they are later, so workdate ends as the latest end date.
                    if ((speechdate_string.Substring(0, 1) != "^") && (speechdate_string.Substring(0, 1) != "-"))
                    {
                        speechdate_sample = GetMds30Date(speechdate_string);
                        if (!speechdate_sample.HasValue)
                        {
                            l_datecheck = 1;
                        }
                        else
                        {
                            workdate = speechdate_sample.Value;
                        }
                    }
                    if ((otdate_string.Substring(0, 1) != "^") && (otdate_string.Substring(0, 1) != "-"))
                    {
                        otdate_sample = GetMds30Date(otdate_string);
                        if (!otdate_sample.HasValue)
                        {
                            l_datecheck = 1;
                        }
                        else if (otdate_sample.Value.CompareTo(workdate) > 0)
                        {
                            workdate = otdate_sample.Value;
                        }
                    }
                    if ((ptdate_string.Substring(0, 1) != "^") && (ptdate_string.Substring(0, 1) != "-"))
                    {
                        ptdate_sample = GetMds30Date(ptdate_string);
                        if (!ptdate_sample.HasValue)
                        {
                            l_datecheck = 1;
                        }
                        else if (ptdate_sample.Value.CompareTo(workdate) > 0)
                        {
                            workdate = ptdate_sample.Value;
                        }
                    }
                    if (workdate.CompareTo(new DateTime(2000, 1, 1)) == 0)
                    {
                        l_datecheck = 1;
                    }
                }
            }

            // --Determine whether patient is subject to Medicare short stay rehab adjustments
            // --Number of days elapsed between assessment date and Medicae part A prospective payment begin date
            l_Mcare_short_stay = 0;
            // Both day counts stay 0 when any date failed. .Value is read only while l_datecheck
            // is 0, and at that point oasisdate, apd_beginning and apd_end all hold parsed dates.
            int tot_days_check_begin = 0;
            int tot_days_check_end = 0;
            if (l_datecheck == 0)
            {
                tot_days_check_begin = oasisdate.Value.Subtract(apd_beginning.Value).Days;
                tot_days_check_end = apd_end.Value.Subtract(assessdate).Days;
            }

            // Short stay needs every one of these: valid dates, sRehabType "MCARE" and A0310C "1"
            // or "3". A2300 must be no more than 7 days after A2400B and equal to A2400C. A2400C
            // must be no more than 3 days after the earliest therapy start and equal to the latest
            // therapy end. Example: 5 days from A2400B to A2300 and 2 days from first start to
            // A2400C qualify when both equalities hold.
            if ((l_datecheck == 0) && (sRehabType == "MCARE") && ((A0310C == "1") || (A0310C == "3")) && (tot_days_check_begin <= 7) && (oasisdate.Value.CompareTo(apd_end.Value) == 0) && (tot_days_check_end <= 3) && (apd_end.Value.CompareTo(workdate) == 0))
            {
                l_Mcare_short_stay = 1;
            }

            // --Calculate assessment averages for short stays
            n_avg_rehab_min = 0;
            int tot_days_checker_begin = 0;
            if (l_Mcare_short_stay == 1)
            {
                // Minutes are averaged over the days from the earliest therapy start through
                // A2300, counting both ends. For example, 300 minutes over a span of 2 days divide
                // by 3 to give 100, which is enough for l_rehab_very.
                tot_days_checker_begin = oasisdate.Value.Subtract(assessdate).Days;
                n_avg_rehab_min = n_tot_rehab_min / (tot_days_checker_begin + 1);
            }

            // --Check for depression
            l_depression = 0;
            // D0300 from "10" to "27" or D0600 from "10" to "30" sets the flag. Because the
            // comparison is on text, a score written "09" does not count.
            if ((SafeValue(D0300).CompareTo("10") >= 0) && (SafeValue(D0300).CompareTo("27") <= 0))
            {
                l_depression = 1;
            }
            if ((SafeValue(D0600).CompareTo("10") >= 0) && (SafeValue(D0600).CompareTo("30") <= 0))
            {
                l_depression = 1;
            }

            // --Count restorative nursing services
            i_rnursing_cnt = 0;
            // Each test adds at most one, even when it covers two items, so i_rnursing_cnt runs
            // from 0 to 9. An O0500 item marks its test when its value is "6" or "7".
            if ((H0200C == "1") || (H0500 == "1"))
            {
                i_rnursing_cnt++;
            }
            if ((O0500A == "6") || (O0500A == "7") || (O0500B == "6") || (O0500B == "7"))
            {
                i_rnursing_cnt++;
            }
            if ((O0500C == "6") || (O0500C == "7"))
            {
                i_rnursing_cnt++;
            }
            if ((O0500D == "6") || (O0500D == "7") || (O0500F == "6") || (O0500F == "7"))
            {
                i_rnursing_cnt++;
            }
            if ((O0500E == "6") || (O0500E == "7"))
            {
                i_rnursing_cnt++;
            }
            if ((O0500G == "6") || (O0500G == "7"))
            {
                i_rnursing_cnt++;
            }
            if ((O0500H == "6") || (O0500H == "7"))
            {
                i_rnursing_cnt++;
            }
            if ((O0500I == "6") || (O0500I == "7"))
            {
                i_rnursing_cnt++;
            }
            if ((O0500J == "6") || (O0500J == "7"))
            {
                i_rnursing_cnt++;
            }

            // Two or more restorative items select the "2" variant of the B and P groups below.
            // l_rehab_low reads i_rnursing_cnt directly instead of this flag.
            int l_rest_nursing = 0;
            if (i_rnursing_cnt >= 2)
            {
                l_rest_nursing = 1;
            }

            // --Check for extensive services
            i_ext_serv_level = 0;
            // Level 3 needs both O0100E2 and O0100F2, and level 2 needs either one. Level 1 comes
            // from O0100M2 alone and is reached only when neither of the other two is "1".
            if ((O0100E2 == "1") && (O0100F2 == "1"))
            {
                i_ext_serv_level = 3;
            }
            else if ((O0100E2 == "1") || (O0100F2 == "1"))
            {
                i_ext_serv_level = 2;
            }
            else if (O0100M2 == "1")
            {
                i_ext_serv_level = 1;
            }

            l_ext_serv = 0;
            // Extensive services also need i_adl_tot of 2 or more. With 0 or 1, a nonzero level
            // instead makes the case clinically complex further down.
            if ((i_ext_serv_level >= 1) && (i_adl_tot >= 2))
            {
                l_ext_serv = 1;
            }

            // --Check rehabilitation levels
            l_rehab_ultra = 0;
            // Each level is set on its own. The first branch uses the raw totals, and the second
            // is the short-stay route using the daily average. Levels are not exclusive: 750
            // minutes with A4 "5" and B4 "3" meets ultra, very, high and medium, and the category
            // pass offers each level that is set.
            if ((n_tot_rehab_min >= 720) && (i_rehab_type_5days >= 1) && (i_rehab_type_3days >= 2))
            {
                l_rehab_ultra = 1;
            }
            else if ((l_Mcare_short_stay == 1) && (n_avg_rehab_min >= 144))
            {
                l_rehab_ultra = 1;
            }

            l_rehab_very = 0;
            if ((n_tot_rehab_min >= 500) && (i_rehab_type_5days >= 1))
            {
                l_rehab_very = 1;
            }
            else if ((l_Mcare_short_stay == 1) && (n_avg_rehab_min >= 100))
            {
                l_rehab_very = 1;
            }

            l_rehab_high = 0;
            if ((n_tot_rehab_min >= 325) && (i_rehab_type_5days >= 1))
            {
                l_rehab_high = 1;
            }
            else if ((l_Mcare_short_stay == 1) && (n_avg_rehab_min >= 65))
            {
                l_rehab_high = 1;
            }

            l_rehab_medium = 0;
            if ((n_tot_rehab_min >= 150) && (i_tot_rehab_days >= 5))
            {
                l_rehab_medium = 1;
            }
            else if ((l_Mcare_short_stay == 1) && (n_avg_rehab_min >= 30))
            {
                l_rehab_medium = 1;
            }

            l_rehab_low = 0;
            // Low alone also needs at least two restorative items and three total days. The
            // short-stay route for low needs only an average of 15.
            if ((n_tot_rehab_min >= 45) && (i_tot_rehab_days >= 3) && (i_rnursing_cnt >= 2))
            {
                l_rehab_low = 1;
            }
            else if ((l_Mcare_short_stay == 1) && (n_avg_rehab_min >= 15))
            {
                l_rehab_low = 1;
            }

            // --Check for clinically complex special condition data
            // --Special high
            l_sp_high_cond = 0;
            // Each test can only set the flag to 1 and none clears it, so the order of the tests
            // does not matter. This first test needs B0100 "1" and all four ADL self-performance
            // codes at "4" or "8".
            if ((B0100 == "1") && (G0110A1 == "4" || G0110A1 == "8") && (G0110B1 == "4" || G0110B1 == "8") && (G0110H1 == "4" || G0110H1 == "8") && (G0110I1 == "4" || G0110I1 == "8"))
            {
                l_sp_high_cond = 1;
            }
            if (I2100 == "1")
            {
                l_sp_high_cond = 1;
            }
            // N0350B is compared as text, so any value sorting at or after "2" qualifies together
            // with I2900 "1" and N0350A "7".
            if ((I2900 == "1") && (N0350A == "7") && (SafeValue(N0350B).CompareTo("2") >= 0))
            {
                l_sp_high_cond = 1;
            }
            if ((I5100 == "1") && (i_adl_tot >= 5))
            {
                l_sp_high_cond = 1;
            }
            if ((I6200 == "1") && (J1100C == "1"))
            {
                l_sp_high_cond = 1;
            }
            // J1550A needs at least one companion: I2000, J1550B, K0300 "1"/"2", or the K0500B
            // feeding pattern with K0700A "3", or with K0700A "2" and K0700B "2".
            if ((J1550A == "1") && ((I2000 == "1") || (J1550B == "1") || (K0300 == "1") || (K0300 == "2") || ((K0500B == "1") && (K0700A == "3")) || ((K0500B == "1") && (K0700A == "2") && (K0700B == "2"))))
            {
                l_sp_high_cond = 1;
            }
            if (K0500A == "1")
            {
                l_sp_high_cond = 1;
            }
            if (O0400D2 == "7")
            {
                l_sp_high_cond = 1;
            }

            // The ADL floor of 2 makes sure every case with l_special_high falls into one of the
            // four H bands, which start at 2.
            l_special_high = 0;
            if ((l_sp_high_cond == 1) && (i_adl_tot >= 2))
            {
                l_special_high = 1;
            }

            // M1200A and M1200B count once together, so this count runs from 0 to 6. The
            // pressure-ulcer tests below need two or more.
            i_sl_skin_tx_cnt = 0;
            if ((M1200A == "1") || (M1200B == "1"))
            {
                i_sl_skin_tx_cnt++;
            }
            if (M1200C == "1")
            {
                i_sl_skin_tx_cnt++;
            }
            if (M1200D == "1")
            {
                i_sl_skin_tx_cnt++;
            }
            if (M1200E == "1")
            {
                i_sl_skin_tx_cnt++;
            }
            if (M1200G == "1")
            {
                i_sl_skin_tx_cnt++;
            }
            if (M1200H == "1")
            {
                i_sl_skin_tx_cnt++;
            }

            // --Special low
            l_sp_low_cond = 0;
            // Each special-low test, like the special-high ones, only ever sets the flag.
            if ((I4400 == "1") && (i_adl_tot >= 5))
            {
                l_sp_low_cond = 1;
            }
            if ((I5200 == "1") && (i_adl_tot >= 5))
            {
                l_sp_low_cond = 1;
            }
            if ((I5300 == "1") && (i_adl_tot >= 5))
            {
                l_sp_low_cond = 1;
            }
            if ((I6300 == "1") && (O0100C2 == "1"))
            {
                l_sp_low_cond = 1;
            }
            if (((K0500B == "1") && (K0700A == "3")) || ((K0500B == "1") && (K0700A == "2") && (K0700B == "2")))
            {
                l_sp_low_cond = 1;
            }
            // Stage items are compared as text from "2" (or "1" for C1, D1 and F1) to "9", and
            // each needs at least two skin treatments.
            if ((SafeValue(M0300B1).CompareTo("2") >= 0) && (SafeValue(M0300B1).CompareTo("9") <= 0) && (i_sl_skin_tx_cnt >= 2))
            {
                l_sp_low_cond = 1;
            }
            if ((((SafeValue(M0300C1).CompareTo("1") >= 0) && (SafeValue(M0300C1).CompareTo("9") <= 0)) || ((SafeValue(M0300D1).CompareTo("1") >= 0) && (SafeValue(M0300D1).CompareTo("9") <= 0)) || ((SafeValue(M0300F1).CompareTo("1") >= 0) && (SafeValue(M0300F1).CompareTo("9") <= 0))) && (i_sl_skin_tx_cnt >= 2))
            {
                l_sp_low_cond = 1;
            }
            if ((SafeValue(M1030).CompareTo("2") >= 0) && (SafeValue(M1030).CompareTo("9") <= 0) && (i_sl_skin_tx_cnt >= 2))
            {
                l_sp_low_cond = 1;
            }
            // A single M0300B1 ulcer also qualifies when M1030 is exactly "1" and two treatments
            // are present.
            if ((M0300B1 == "1") && (M1030 == "1") && (i_sl_skin_tx_cnt >= 2))
            {
                l_sp_low_cond = 1;
            }
            if ((M1040A == "1" || M1040B == "1" || M1040C == "1") && (M1200I == "1"))
            {
                l_sp_low_cond = 1;
            }
            if (O0100B2 == "1")
            {
                l_sp_low_cond = 1;
            }
            if (O0100J2 == "1")
            {
                l_sp_low_cond = 1;
            }

            l_special_low = 0;
            if ((l_sp_low_cond == 1) && (i_adl_tot >= 2))
            {
                l_special_low = 1;
            }

            // A separate count of treatments M1200F, G and H, from 0 to 3, which only the M1040D/E
            // test below uses.
            i_cc_skin_tx_cnt = 0;
            if (M1200F == "1")
            {
                i_cc_skin_tx_cnt++;
            }
            if (M1200G == "1")
            {
                i_cc_skin_tx_cnt++;
            }
            if (M1200H == "1")
            {
                i_cc_skin_tx_cnt++;
            }

            // --Check for clinically complex conditions

            l_clin_complex = 0;
            // Each test only sets the flag, and nothing later clears it.
            if (I2000 == "1")
            {
                l_clin_complex = 1;
            }
            if ((I4900 == "1") && (i_adl_tot >= 5))
            {
                l_clin_complex = 1;
            }
            if ((M1040E == "1" || M1040D == "1") && (i_cc_skin_tx_cnt >= 1))
            {
                l_clin_complex = 1;
            }
            if (M1040F == "1")
            {
                l_clin_complex = 1;
            }
            if (O0100A2 == "1")
            {
                l_clin_complex = 1;
            }
            if (O0100C2 == "1")
            {
                l_clin_complex = 1;
            }
            if (O0100H2 == "1")
            {
                l_clin_complex = 1;
            }
            if (O0100I2 == "1")
            {
                l_clin_complex = 1;
            }
            // These three tests catch cases that miss the ADL floor of 2 for the extensive and
            // special groups, so such cases land in the clinically complex groups instead.
            if ((i_ext_serv_level >= 1) && (i_adl_tot <= 1))
            {
                l_clin_complex = 1;
            }
            if ((l_sp_high_cond == 1) && (i_adl_tot <= 1))
            {
                l_clin_complex = 1;
            }
            if ((l_sp_low_cond == 1) && (i_adl_tot <= 1))
            {
                l_clin_complex = 1;
            }

            // --Check for cognitively impaired conditions
            l_cog_impair = 0;
            // C0500 from "00" to "09" marks impairment directly. The fallback tests run only when
            // C0500 is missing ("^" prefix, "99" or "-"). They try, in order, the all-"4"-or-"8"
            // pattern from the special-high rule, then C1000 "3", then a count of problem items.
            if ((SafeValue(C0500).CompareTo("00") >= 0) && (SafeValue(C0500).CompareTo("09") <= 0))
            {
                l_cog_impair = 1;
            }
            else if ((SafeValue(C0500).Substring(0, 1) == "^") || (C0500 == "99") || (C0500 == "-"))
            {
                if ((B0100 == "1") && (G0110A1 == "4" || G0110A1 == "8") && (G0110B1 == "4" || G0110B1 == "8") && (G0110H1 == "4" || G0110H1 == "8") && (G0110I1 == "4" || G0110I1 == "8"))
                {
                    l_cog_impair = 1;
                }
                else
                {
                    if (C1000 == "3")
                    {
                        l_cog_impair = 1;
                    }
                    else
                    {
                        // Two problem items with at least one severe one are needed. Example:
                        // B0700 "2", C0700 "0", C1000 "1" give two problems (B0700, C1000) and one
                        // severe (B0700), so the case is impaired.
                        int cog_problem_cnt = 0;
                        if ((SafeValue(B0700).CompareTo("0") > 0) && (SafeValue(B0700).CompareTo("3") <= 0))
                        {
                            cog_problem_cnt++;
                        }
                        if (C0700 == "1")
                        {
                            cog_problem_cnt++;
                        }
                        if ((SafeValue(C1000).CompareTo("0") > 0) && (SafeValue(C1000).CompareTo("3") <= 0))
                        {
                            cog_problem_cnt++;
                        }

                        int cog_severe_cnt = 0;
                        if ((SafeValue(B0700).CompareTo("2") >= 0) && (SafeValue(B0700).CompareTo("3") <= 0))
                        {
                            cog_severe_cnt++;
                        }
                        if ((SafeValue(C1000).CompareTo("2") >= 0) && (SafeValue(C1000).CompareTo("3") <= 0))
                        {
                            cog_severe_cnt++;
                        }
                        if ((cog_problem_cnt >= 2) && (cog_severe_cnt >= 1))
                        {
                            l_cog_impair = 1;
                        }
                    }
                }
            }

            // Any one of these items sets the flag. The E0200, E0800 and E0900 items count at "2"
            // or "3".
            l_beh_sympt = 0;
            if (E0100A == "1")
            {
                l_beh_sympt = 1;
            }
            if (E0100B == "1")
            {
                l_beh_sympt = 1;
            }
            if ((SafeValue(E0200A).CompareTo("2") >= 0) && (SafeValue(E0200A).CompareTo("3") <= 0))
            {
                l_beh_sympt = 1;
            }
            if ((SafeValue(E0200B).CompareTo("2") >= 0) && (SafeValue(E0200B).CompareTo("3") <= 0))
            {
                l_beh_sympt = 1;
            }
            if ((SafeValue(E0200C).CompareTo("2") >= 0) && (SafeValue(E0200C).CompareTo("3") <= 0))
            {
                l_beh_sympt = 1;
            }
            if ((SafeValue(E0800).CompareTo("2") >= 0) && (SafeValue(E0800).CompareTo("3") <= 0))
            {
                l_beh_sympt = 1;
            }
            if ((SafeValue(E0900).CompareTo("2") >= 0) && (SafeValue(E0900).CompareTo("3") <= 0))
            {
                l_beh_sympt = 1;
            }

            // The flag needs i_adl_tot of 5 or less, which matches the only B bands, 0 to 1 and 2
            // to 5.
            l_beh_cog = 0;
            if ((i_adl_tot <= 5) && ((l_cog_impair == 1) || (l_beh_sympt == 1)))
            {
                l_beh_cog = 1;
            }

            // ######################################################################
            // --Algorithm
            // ######################################################################
            // --Iterate through RUG categories and assign highest one possible
            nCmiValueMax = -9999;
            nCmiValueMax_NT = -9999;

            //Add rehabilitation ultra categories only for f03 and test

            if ((sModel == "66"))
            {
                // Groups 1 to 9 are offered only under model "66" and need both a rehab level and
                // l_ext_serv. l_ext_serv already needs i_adl_tot of 2 or more, so the lower bound
                // of 2 in these bands always holds.
                if ((l_rehab_ultra == 1) && (l_ext_serv == 1))
                {
                    if ((i_adl_tot >= 11) && (i_adl_tot <= 16))
                    {
                        HandleRugMaxHier(1, "RUX");
                    }
                    else if ((i_adl_tot >= 2) && (i_adl_tot <= 10))
                    {
                        HandleRugMaxHier(2, "RUL");
                    }
                }
            }

            //Add rehabilitation very categories only for f03 and test
            if ((sModel == "66"))
            {
                if ((l_rehab_very == 1) && (l_ext_serv == 1))
                {
                    if ((i_adl_tot >= 11) && (i_adl_tot <= 16))
                    {
                        HandleRugMaxHier(3, "RVX");
                    }
                    else if ((i_adl_tot >= 2) && (i_adl_tot <= 10))
                    {
                        HandleRugMaxHier(4, "RVL");
                    }
                }
            }

            //Add rehabilitation high categories only for f03 and test
            if ((sModel == "66"))
            {
                if ((l_rehab_high == 1) && (l_ext_serv == 1))
                {
                    if ((i_adl_tot >= 11) && (i_adl_tot <= 16))
                    {
                        HandleRugMaxHier(5, "RHX");
                    }
                    else if ((i_adl_tot >= 2) && (i_adl_tot <= 10))
                    {
                        HandleRugMaxHier(6, "RHL");
                    }
                }
            }

            //Add rehabilitation medium categories only for f03 and test
            if ((sModel == "66"))
            {
                if ((l_rehab_medium == 1) && (l_ext_serv == 1))
                {
                    if ((i_adl_tot >= 11) && (i_adl_tot <= 16))
                    {
                        HandleRugMaxHier(7, "RMX");
                    }
                    else if ((i_adl_tot >= 2) && (i_adl_tot <= 10))
                    {
                        HandleRugMaxHier(8, "RML");
                    }
                }
            }

            //Add rehabilitation low categories only for f03 and test
            if ((sModel == "66"))
            {
                if ((l_rehab_low == 1) && (l_ext_serv == 1))
                {
                    // Low has a single band, 2 to 16, rather than the split at 11 used by the
                    // higher levels.
                    if ((i_adl_tot >= 2) && (i_adl_tot <= 16))
                    {
                        HandleRugMaxHier(9, "RLX");
                    }
                }
            }
            // Groups 10 to 23 go to models "66" and "57" and do not need extensive services. Each
            // level's bands cover 0 to 16 completely, so a level that is set always offers exactly
            // one group.
            if ((sModel == "66") || (sModel == "57"))
            {
                //Add rehabilitation ultra categories only for f02, f03 and test
                if (l_rehab_ultra == 1)
                {
                    if ((i_adl_tot >= 11) && (i_adl_tot <= 16))
                    {
                        HandleRugMaxHier(10, "RUC");
                    }
                    else if ((i_adl_tot >= 6) && (i_adl_tot <= 10))
                    {
                        HandleRugMaxHier(11, "RUB");
                    }
                    else if ((i_adl_tot >= 0) && (i_adl_tot <= 5))
                    {
                        HandleRugMaxHier(12, "RUA");
                    }
                }

                //Add rehabilitation very categories only for f02, f03 and test
                if (l_rehab_very == 1)
                {
                    if ((i_adl_tot >= 11) && (i_adl_tot <= 16))
                    {
                        HandleRugMaxHier(13, "RVC");
                    }
                    else if ((i_adl_tot >= 6) && (i_adl_tot <= 10))
                    {
                        HandleRugMaxHier(14, "RVB");
                    }
                    else if ((i_adl_tot >= 0) && (i_adl_tot <= 5))
                    {
                        HandleRugMaxHier(15, "RVA");
                    }
                }

                //Add rehabilitation high categories only for f02, f03 and test
                if (l_rehab_high == 1)
                {
                    if ((i_adl_tot >= 11) && (i_adl_tot <= 16))
                    {
                        HandleRugMaxHier(16, "RHC");
                    }
                    else if ((i_adl_tot >= 6) && (i_adl_tot <= 10))
                    {
                        HandleRugMaxHier(17, "RHB");
                    }
                    else if ((i_adl_tot >= 0) && (i_adl_tot <= 5))
                    {
                        HandleRugMaxHier(18, "RHA");
                    }
                }

                //Add rehabilitation medium categories only for f02, f03 and test
                if (l_rehab_medium == 1)
                {
                    if ((i_adl_tot >= 11) && (i_adl_tot <= 16))
                    {
                        HandleRugMaxHier(19, "RMC");
                    }
                    else if ((i_adl_tot >= 6) && (i_adl_tot <= 10))
                    {
                        HandleRugMaxHier(20, "RMB");
                    }
                    else if ((i_adl_tot >= 0) && (i_adl_tot <= 5))
                    {
                        HandleRugMaxHier(21, "RMA");
                    }
                }

                //Add rehabilitation low categories only for f02, f03 and test
                if (l_rehab_low == 1)
                {
                    if ((i_adl_tot >= 11) && (i_adl_tot <= 16))
                    {
                        HandleRugMaxHier(22, "RLB");
                    }
                    else if ((i_adl_tot >= 0) && (i_adl_tot <= 10))
                    {
                        HandleRugMaxHier(23, "RLA");
                    }
                }
            }

            //Add extensive categories

            if (l_ext_serv == 1)
            {
                if (i_ext_serv_level == 3)
                {
                    HandleRugMaxHier(24, "ES3");
                    HandleRugMaxHier_NT(24, "ES3");
                }
                else if (i_ext_serv_level == 2)
                {
                    HandleRugMaxHier(25, "ES2");
                    HandleRugMaxHier_NT(25, "ES2");
                }
                else if (i_ext_serv_level == 1)
                {
                    HandleRugMaxHier(26, "ES1");
                    HandleRugMaxHier_NT(26, "ES1");
                }
            }

            //                 --Add rehab categories
            //                   Add nursing rehabilitation categories only for f01
            if (sModel == "48")
            {
                // Model "48" gets five RA groups instead, offered when any rehab level is set. The
                // bands from 15–16 down to 0–1 cover every ADL total.
                if ((l_rehab_ultra == 1) || (l_rehab_very == 1) || (l_rehab_high == 1) || (l_rehab_medium == 1) || (l_rehab_low == 1))
                {
                    if ((i_adl_tot >= 15) && (i_adl_tot <= 16))
                    {
                        HandleRugMaxHier(27, "RAE");
                    }
                    else if ((i_adl_tot >= 11) && (i_adl_tot <= 14))
                    {
                        HandleRugMaxHier(28, "RAD");
                    }
                    else if ((i_adl_tot >= 6) && (i_adl_tot <= 10))
                    {
                        HandleRugMaxHier(29, "RAC");
                    }
                    else if ((i_adl_tot >= 2) && (i_adl_tot <= 5))
                    {
                        HandleRugMaxHier(30, "RAB");
                    }
                    else if ((i_adl_tot >= 0) && (i_adl_tot <= 1))
                    {
                        HandleRugMaxHier(31, "RAA");
                    }
                }
            }

            //                 --Add all special conditions, determining high or low according to vendor spec;

            if (l_special_high == 1)
            {
                if ((i_adl_tot >= 15) && (i_adl_tot <= 16))
                {
                    if (l_depression == 1)
                    {
                        HandleRugMaxHier(32, "HE2");
                        HandleRugMaxHier_NT(32, "HE2");
                    }
                    else
                    {
                        HandleRugMaxHier(33, "HE1");
                        HandleRugMaxHier_NT(33, "HE1");
                    }
                }
                else if ((i_adl_tot >= 11) && (i_adl_tot <= 14))
                {
                    if (l_depression == 1)
                    {
                        HandleRugMaxHier(34, "HD2");
                        HandleRugMaxHier_NT(34, "HD2");
                    }
                    else
                    {
                        HandleRugMaxHier(35, "HD1");
                        HandleRugMaxHier_NT(35, "HD1");
                    }
                }
                else if ((i_adl_tot >= 6) && (i_adl_tot <= 10))
                {
                    if (l_depression == 1)
                    {
                        HandleRugMaxHier(36, "HC2");
                        HandleRugMaxHier_NT(36, "HC2");
                    }
                    else
                    {
                        HandleRugMaxHier(37, "HC1");
                        HandleRugMaxHier_NT(37, "HC1");
                    }
                }
                else if ((i_adl_tot >= 2) && (i_adl_tot <= 5))
                {
                    if (l_depression == 1)
                    {
                        HandleRugMaxHier(38, "HB2");
                        HandleRugMaxHier_NT(38, "HB2");
                    }
                    else
                    {
                        HandleRugMaxHier(39, "HB1");
                        HandleRugMaxHier_NT(39, "HB1");
                    }
                }
            }

            // Same banding and depression split as the special-high groups. l_special_low also
            // implies an ADL total of at least 2.
            if (l_special_low == 1)
            {
                if ((i_adl_tot >= 15) && (i_adl_tot <= 16))
                {
                    if (l_depression == 1)
                    {
                        HandleRugMaxHier(40, "LE2");
                        HandleRugMaxHier_NT(40, "LE2");
                    }
                    else
                    {
                        HandleRugMaxHier(41, "LE1");
                        HandleRugMaxHier_NT(41, "LE1");
                    }
                }
                else if ((i_adl_tot >= 11) && (i_adl_tot <= 14))
                {
                    if (l_depression == 1)
                    {
                        HandleRugMaxHier(42, "LD2");
                        HandleRugMaxHier_NT(42, "LD2");
                    }
                    else
                    {
                        HandleRugMaxHier(43, "LD1");
                        HandleRugMaxHier_NT(43, "LD1");
                    }
                }
                else if ((i_adl_tot >= 6) && (i_adl_tot <= 10))
                {
                    if (l_depression == 1)
                    {
                        HandleRugMaxHier(44, "LC2");
                        HandleRugMaxHier_NT(44, "LC2");
                    }
                    else
                    {
                        HandleRugMaxHier(45, "LC1");
                        HandleRugMaxHier_NT(45, "LC1");
                    }
                }
                else if ((i_adl_tot >= 2) && (i_adl_tot <= 5))
                {
                    if (l_depression == 1)
                    {
                        HandleRugMaxHier(46, "LB2");
                        HandleRugMaxHier_NT(46, "LB2");
                    }
                    else
                    {
                        HandleRugMaxHier(47, "LB1");
                        HandleRugMaxHier_NT(47, "LB1");
                    }
                }
            }

            //                 --Early clinically complex check
            //                 --Clinically complex special conditions
            //                 --Group lowest two categories;
            if ((l_clin_complex == 1) || (i_ext_serv_level >= 1 && i_adl_tot <= 1) || (l_sp_high_cond == 1 && i_adl_tot <= 1) || (l_sp_low_cond == 1 && i_adl_tot <= 1))
            {
                // The clinically complex groups add a CA band for 0 to 1, so every ADL total
                // offers one C group.
                if ((i_adl_tot >= 15) && (i_adl_tot <= 16))
                {
                    if (l_depression == 1)
                    {
                        HandleRugMaxHier(48, "CE2");
                        HandleRugMaxHier_NT(48, "CE2");
                    }
                    else
                    {
                        HandleRugMaxHier(49, "CE1");
                        HandleRugMaxHier_NT(49, "CE1");
                    }
                }
                else if ((i_adl_tot >= 11) && (i_adl_tot <= 14))
                {
                    if (l_depression == 1)
                    {
                        HandleRugMaxHier(50, "CD2");
                        HandleRugMaxHier_NT(50, "CD2");
                    }
                    else
                    {
                        HandleRugMaxHier(51, "CD1");
                        HandleRugMaxHier_NT(51, "CD1");
                    }
                }
                else if ((i_adl_tot >= 6) && (i_adl_tot <= 10))
                {
                    if (l_depression == 1)
                    {
                        HandleRugMaxHier(52, "CC2");
                        HandleRugMaxHier_NT(52, "CC2");
                    }
                    else
                    {
                        HandleRugMaxHier(53, "CC1");
                        HandleRugMaxHier_NT(53, "CC1");
                    }
                }
                else if ((i_adl_tot >= 2) && (i_adl_tot <= 5))
                {
                    if (l_depression == 1)
                    {
                        HandleRugMaxHier(54, "CB2");
                        HandleRugMaxHier_NT(54, "CB2");
                    }
                    else
                    {
                        HandleRugMaxHier(55, "CB1");
                        HandleRugMaxHier_NT(55, "CB1");
                    }
                }
                else if ((i_adl_tot >= 0) && (i_adl_tot <= 1))
                {
                    if (l_depression == 1)
                    {
                        HandleRugMaxHier(56, "CA2");
                        HandleRugMaxHier_NT(56, "CA2");
                    }
                    else
                    {
                        HandleRugMaxHier(57, "CA1");
                        HandleRugMaxHier_NT(57, "CA1");
                    }
                }
            }

            // --Behavioral and cognitive problems
            if (l_beh_cog == 1)
            {
                // l_rest_nursing picks the "2" variant. Only the bands up to 5 exist, matching the
                // limit in l_beh_cog.
                if ((i_adl_tot >= 2) && (i_adl_tot <= 5))
                {
                    if (l_rest_nursing == 1)
                    {
                        HandleRugMaxHier(58, "BB2");
                        HandleRugMaxHier_NT(58, "BB2");
                    }
                    else
                    {
                        HandleRugMaxHier(59, "BB1");
                        HandleRugMaxHier_NT(59, "BB1");
                    }
                }
                else if ((i_adl_tot >= 0) && (i_adl_tot <= 1))
                {
                    if (l_rest_nursing == 1)
                    {
                        HandleRugMaxHier(60, "BA2");
                        HandleRugMaxHier_NT(60, "BA2");
                    }
                    else
                    {
                        HandleRugMaxHier(61, "BA1");
                        HandleRugMaxHier_NT(61, "BA1");
                    }
                }
            }

            // --Default categories
            if ((i_adl_tot >= 15) && (i_adl_tot <= 16))
            {
                if (l_rest_nursing == 1)
                {
                    HandleRugMaxHier(62, "PE2");
                    HandleRugMaxHier_NT(62, "PE2");
                }
                else
                {
                    HandleRugMaxHier(63, "PE1");
                    HandleRugMaxHier_NT(63, "PE1");
                }
            }
            else if ((i_adl_tot >= 11) && (i_adl_tot <= 14))
            {
                if (l_rest_nursing == 1)
                {
                    HandleRugMaxHier(64, "PD2");
                    HandleRugMaxHier_NT(64, "PD2");
                }
                else
                {
                    HandleRugMaxHier(65, "PD1");
                    HandleRugMaxHier_NT(65, "PD1");
                }
            }
            else if ((i_adl_tot >= 6) && (i_adl_tot <= 10))
            {
                if (l_rest_nursing == 1)
                {
                    HandleRugMaxHier(66, "PC2");
                    HandleRugMaxHier_NT(66, "PC2");
                }
                else
                {
                    HandleRugMaxHier(67, "PC1");
                    HandleRugMaxHier_NT(67, "PC1");
                }
            }
            else if ((i_adl_tot >= 2) && (i_adl_tot <= 5))
            {
                if (l_rest_nursing == 1)
                {
                    HandleRugMaxHier(68, "PB2");
                    HandleRugMaxHier_NT(68, "PB2");
                }
                else
                {
                    HandleRugMaxHier(69, "PB1");
                    HandleRugMaxHier_NT(69, "PB1");
                }
            }
            else if ((i_adl_tot >= 0) && (i_adl_tot <= 1))
            {
                if (l_rest_nursing == 1)
                {
                    HandleRugMaxHier(70, "PA2");
                    HandleRugMaxHier_NT(70, "PA2");
                }
                else
                {
                    HandleRugMaxHier(71, "PA1");
                    HandleRugMaxHier_NT(71, "PA1");
                }
            }

            // On a start-of-therapy assessment (code 1 or 3), a result that is not a rehab group
            // is discarded, all results go back to "AAA" / 72 with index 0, and iError is set to 5.
            if ((A0310C == "1") || (A0310C == "3"))
            {
                // Only the first letter of sRugMax is checked, so any group code starting with "R"
                // keeps the results.
                if (sRugMax.Substring(0, 1) != "R")
                {
                    sRugHier = "AAA";
                    nRugHier = 72;
                    nCmiValueHier = 0.0;
                    sRugMax = "AAA";
                    nRugMax = 72;
                    nCmiValueMax = 0.0;
                    sRugHier_NT = "AAA";
                    nRugHier_NT = 72;
                    nCmiValueHier_NT = 0.0;
                    sRugMax_NT = "AAA";
                    nRugMax_NT = 72;
                    nCmiValueMax_NT = 0.0;
                    iError = 5;
                }
                else if ((A0310A == "99") && ((A0310B == "99") || (A0310B == "07")) && A0310D != "1")
                {
                    sRugHier_NT = "AAA";
                    nRugHier_NT = 72;
                    nCmiValueHier_NT = 0.0;
                    sRugMax_NT = "AAA";
                    nRugMax_NT = 72;
                    nCmiValueMax_NT = 0.0;
                }
            }

            //--Determine HMO-type Adjustment Indicator
            string a_hmo_adj;
            // The first character of sAI_code comes from A0310B. "07" gives "0", "01" or "06"
            // gives "1", and "02" to "05" give their own last digit. "99" with A0310A "01" to "06"
            // gives "6", and anything else gives "X".
            if (A0310B == "07")
            {
                a_hmo_adj = "0";
            }
            else if (A0310B == "01" || A0310B == "06")
            {
                a_hmo_adj = "1";
            }
            else if (A0310B == "02")
            {
                a_hmo_adj = "2";
            }
            else if (A0310B == "03")
            {
                a_hmo_adj = "3";
            }
            else if (A0310B == "04")
            {
                a_hmo_adj = "4";
            }
            else if (A0310B == "05")
            {
                a_hmo_adj = "5";
            }
            else if ((A0310A.CompareTo("01") >= 0) && (A0310A.CompareTo("06") <= 0) && (A0310B == "99"))
            {
                a_hmo_adj = "6";
            }
            else
            {
                a_hmo_adj = "X";
            }

            //--Determine medicare part B payment indicator
            string a_mcare_adj;
            // The branches are tried in order and the first match wins. Because && binds tighter
            // than ||, A0310B "99" takes this branch by itself; the remaining tests here apply
            // only to A0310B "01" to "06". The later branches pair A0310C "1" with "2"/"3" and "3"
            // with "5"/"6", taking the second code when A0310A is "04"/"05" or A0310D is "1".
            if ((A0310B == "99") || ((SafeValue(A0310B).CompareTo("01") >= 0) && (SafeValue(A0310B).CompareTo("06") <= 0)) && A0310A != "04" && A0310A != "05" && A0310D != "1" && A0310C == "0")
            {
                a_mcare_adj = "0";
            }
            else if ((A0310A == "04" || A0310A == "05" || A0310D == "1") && A0310C == "0")
            {
                a_mcare_adj = "1";
            }
            else if ((A0310C == "1") && A0310A != "04" && A0310A != "05" && A0310D != "1" && l_Mcare_short_stay == 0)
            {
                a_mcare_adj = "2";
            }
            else if ((A0310C == "1") && (A0310A == "04" || A0310A == "05" || A0310D == "1") && l_Mcare_short_stay == 0)
            {
                a_mcare_adj = "3";
            }
            else if (A0310C == "2")
            {
                a_mcare_adj = "4";
            }
            else if ((A0310C == "3") && A0310A != "04" && A0310A != "05" && A0310D != "1" && l_Mcare_short_stay == 0)
            {
                a_mcare_adj = "5";
            }
            else if ((A0310C == "3") && (A0310A == "04" || A0310A == "05" || A0310D == "1") && l_Mcare_short_stay == 0)
            {
                a_mcare_adj = "6";
            }
            else
            {
                a_mcare_adj = "0";
            }

            // A short stay overrides whatever the chain chose. Short stay needs A0310C "1" or "3",
            // so it replaces a choice of "0" or "2"–"6".
            if (l_Mcare_short_stay == 1)
            {
                a_mcare_adj = "7";
            }

            if (a_mcare_adj == "X")
            {
                a_mcare_adj = " ";
            }
            // The two characters are joined. For example, A0310B "02" with a second code of "0"
            // gives "20".
            sAI_code = a_hmo_adj + a_mcare_adj;

            // When no hierarchical group remains, for example after the start-of-therapy reset
            // above, the indicator becomes "00".
            if (sRugHier == "AAA")
            {
                sAI_code = "00";
            }

            // This path returns 0. An iError of 5 set by the start-of-therapy reset is reported
            // only through that field.
            return 0;
        }
    }
}
