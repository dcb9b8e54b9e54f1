/*
 * Partial Assessment class that checks an assessment against validation rules and supplies the
 * helper checks those rules call. Validate reads rule rows from the database, turns each row's
 * code into a method taking an Assessment, runs it against this instance, and stores a failure row
 * for every non-empty result. The public helpers work on the string field values: digit tests, day
 * and minute ratios, ICD9 code layout, "none of the above" consistency between an answer and its
 * related items, list membership, and date ordering.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PELTENEX.Helpers;
using System.Globalization;

namespace PELTENEX.Mds
{
	public partial class Assessment
	{
		/// <summary>
		/// Returns false if any rule reports a failure. It keeps looping after a failure, so every
		/// failing rule gets its own result row.
		/// </summary>
		public bool Validate()
		{			
			SqlCommand cmd = ch.SetupStoredProc("_MdsValidationRules_Read");
			ParameterHelper.ParmChar(cmd, "@RuleType", "V",1);
			ParameterHelper.ParmChar(cmd, "@Scope", "US",2);
			DataReaderHelper dr = new DataReaderHelper(cmd);

			bool retVal = true;

			try
			{
				if (dr.DataReader.HasRows)
				{
					while (dr.DataReader.Read())
					{			
						// Rule code runs before the appended return "", so a rule passes by
						// falling through and fails by returning a non-empty message.
						string validation = "public string Validate(Assessment a) { " + dr.GetString("Code") + " return \"\"; }";

						EvaluatorItem[] items = new EvaluatorItem[] {new EvaluatorItem (typeof(string), validation, "Validate")};
						Evaluator evaluator = new Evaluator(items);

						string result = evaluator.Evaluate("Validate", this).ToString();

						if (result != "") 
						{
							retVal = false;

							SqlCommand resultCmd = ch.SetupStoredProc("_MdsvalidationResults_Insert");
							ParameterHelper.ParmInt32(resultCmd, "@AssessmentUID", this.UID);
							ParameterHelper.ParmInt32(resultCmd, "@RuleUID", dr.GetInt32("UID"));
							// The rule's message is the stored failure detail, limited to 255
							// characters by the parameter size.
							ParameterHelper.ParmVarChar(resultCmd, "@FailureDetails", result, 255);
							ch.ExecNonQuery(resultCmd);
						}					
					}			
				}
			}
			finally
			{
				// Reader and command are released also when a rule or the result insert throws.
				dr.DataReader.Close();  
				ch.CleanupCmd(cmd);
			}
			return retVal;
		}

		/// <summary>
		/// Every character must be an ASCII digit, so "-", spaces and signs fail. An empty string
		/// passes because the loop never runs, and null throws.
		/// </summary>
		public bool isNumeric(string strText)
		{
			char[] cArray = strText.ToCharArray();
			for(int i=0; i<cArray.Length; i++) 
			{
				if(cArray[i] > '9' || cArray[i] < '0') 
				{
					return false;
				} 
			}
			return true;
		}


		/// <summary>
		/// "-" days with "----" minutes is the only accepted skip pair. With 0 days, any
		/// non-numeric or empty minutes value or a total below 99 passes. Other days or minutes
		/// that are empty or not digits fail. Example: 3 days and 4400 minutes
		/// gives 4400/3 = 1466 &gt; 1440 and 45 &lt; 4400, so it fails.
		/// </summary>
		public bool MinutesPerDayValidate(string NumberOfDays, string TotalMinutes) 
		{ 
			if (NumberOfDays == "-" && TotalMinutes == "----")
			{
				return true;
			}
			else if (NumberOfDays == "0")
			{
				if (TotalMinutes == "" || !isNumeric(TotalMinutes))
				{
					return true;
				}
				else if (Convert.ToInt32(TotalMinutes) < 99)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else if (NumberOfDays != "-" && NumberOfDays != "0" && TotalMinutes != "----"
				&& NumberOfDays != "" && TotalMinutes != "" && isNumeric(NumberOfDays) && isNumeric(TotalMinutes))
			{
				// This is integer division, so 2 days and 2881 minutes gives 1440, which is not
				// above 1440, and the pair passes. Digit strings too long for Int32 throw on
				// conversion.
				if (!(Convert.ToInt32(TotalMinutes) / Convert.ToInt32(NumberOfDays) > 1440))
				{
					return true;
				}
				else if (!(Convert.ToInt32(NumberOfDays) * 15 < Convert.ToInt32(TotalMinutes)))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}

		}

		/// <summary>
		/// Null throws at Trim. Example: " 250.01" has length 7 and '.' at index 4, starts with a
		/// space, has '2' then "50" as digits, and ends in "01", so it passes. "E850.0 " passes
		/// through the trailing-space branch.
		/// </summary>
		public bool ICD9Check(string ICD9)
		{
			if (ICD9.Trim() == "") //Blank is a pass
			{
				return true;
			}
			if (ICD9.Length != 7)
			{
				return false;
			}
			else if (ICD9.IndexOf(".") != 4)
			{
				return false;
			}
			else if (ICD9.Substring(0, 1) == " " || ICD9.Substring(0, 1) == "E")
			{
				// A leading space may be followed by 'V' or a digit. A leading 'E' must be
				// followed by a digit.
				if (ICD9.StartsWith(" V") || isNumeric(ICD9.Substring(1, 1)))
				{
					if (isNumeric(ICD9.Substring(2, 2)))
					{
						// The tenths place may be blank only if the hundredths place is also
						// blank.
						if (isNumeric(ICD9.Substring(5, 1)) || ICD9.Substring(5,2)== "  ")
						{
							if (isNumeric(ICD9.Substring(6, 1)) || ICD9.Substring(6,1)==" ")
							{
								return true;
							}
							else
							{
								return false;
							}
						}
						else
						{
							return false;
						}
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		public bool NoneOfTheAboveAB10a (string Answr, string [] CheckValues)
		{

			// The concatenation goes into CheckValues[0], so the caller's array is changed in
			// place, and an empty array throws.
			if (CheckValues[0] == "")
			{
				CheckValues[0] = " ";
			}

			for (int loop = 1; loop < CheckValues.Length; loop++)
			{
				// Each empty item adds a space, so " " in the joined string marks an unanswered
				// item. For example, {"", "2"} becomes " 2".
				CheckValues[0] = CheckValues[0] + (CheckValues[loop] == "" ? " " : CheckValues[loop]);
			}


			switch (Answr)
			{
				case "-":
					// A "-" answer fails if any item is 1 or blank, and passes only if at least
					// one "-" and one "0" appear.
					if (CheckValues[0].Contains("1") || CheckValues[0].Contains(" "))
					{
						return false;
					}
					if (!CheckValues[0].Contains("-") || !CheckValues[0].Contains("0"))
					{
						return false;
					}
					break;
				case "0":
					if (CheckValues[0].Contains(" "))
					{
						return false;
					}
					break;
				case "1":
					if (CheckValues[0].Contains("0") || CheckValues[0].Contains("1"))
					{
						return false;
					}
					if (CheckValues[0].Contains("-"))
					{
						return false;
					}
					break;
				default:
					return false;
			}
			return true;
		}

		public bool NoneOfTheAboveAC1y (string Answr, string [] CheckValues)
		{
			if (CheckValues[0] == "")
			{
				CheckValues[0] = " ";
			}

			for (int loop = 1; loop < CheckValues.Length; loop++)
			{
				CheckValues[0] = CheckValues[0] + (CheckValues[loop] == "" ? " " : CheckValues[loop]);
			}

			switch (Answr)
			{
				case "0":
					// Answer 0 needs at least one 0 and at least one 1 among the items. Answer 1
					// allows neither.
					if (!CheckValues[0].Contains("0") || !CheckValues[0].Contains("1"))
					{
						return false;
					}
					break;
				case "1":
					if (CheckValues[0].Contains("0") || CheckValues[0].Contains("1"))
					{
						return false;
					}
					break;
				default:
					return false;
			}
			return true;
		}

		public bool NoneOfTheAbove (string Answr, string [] CheckValues)
		{
			// An empty answer becomes " " so that it reaches the blank case. Empty items add
			// nothing to the joined string, so a blank is seen only when an item itself holds a
			// space.
			Answr = Answr == "" ? " " : Answr;

			for (int loop = 1; loop < CheckValues.Length; loop++)
				CheckValues[0] = CheckValues[0] + CheckValues[loop];

			switch (Answr)
			{
				case "-":
					if (CheckValues[0].Contains("1"))
						return false;
					if (!CheckValues[0].Contains("-"))
						return false;
					break;
				case "0":
					if (!CheckValues[0].Contains("1"))
						return false;
					break;
				case "1":
					if (CheckValues[0].Contains("1") ||CheckValues[0].Contains("-") || CheckValues[0].Contains(" "))
						return false;
					break;
				case " ":
					if (CheckValues[0].Contains("1") || CheckValues[0].Contains("2") || CheckValues[0].Contains("0"))
						return false;
					break;
				default:
					return false;
			}
			return true;

		}

		/// <summary>
		/// Uses ordinal string equality. An empty array returns true.
		/// </summary>
		public bool AllValuesSame(string CompareValue, string [] IsEqualValues)
		{
			for (int loop = 0; loop < IsEqualValues.Length; loop++)
			{
				if (CompareValue != IsEqualValues[loop])
				{
					return false;
				}
			}
			return true;
		}
        
		/// <summary>
		/// Empty entries are replaced with " " in the caller's array before joining. The test is a
		/// substring search, so {"1","0"} matches "10" across the boundary between items.
		/// </summary>
		public bool ListContains(string CompareValue, string [] CheckValues)
		{
			CheckValues[0] = CheckValues[0] == "" ? " " : CheckValues[0];
			for (int loop = 1; loop < CheckValues.Length; loop++)
			{
				CheckValues[loop] = CheckValues[loop] == "" ? " " : CheckValues[loop];
				CheckValues[0] = CheckValues[0] + CheckValues[loop];
			}
			if (CheckValues[0].Contains(CompareValue))
				return true;

			return false;

		}
        
		public bool DatesCheck(string BaseDate, bool AllowPartial, string [] OtherDates)
		{
			if (AllowPartial)
			{
				// A partial date is padded with 01, so "2020" becomes "20200101" after both steps
				// and "202003" becomes "20200301".
				BaseDate = BaseDate.Length==4 ? BaseDate+"01": BaseDate;
				BaseDate = BaseDate.Length==6 ? BaseDate+"01": BaseDate;
			}
			if (BaseDate.Length!=8 || !isNumeric(BaseDate)) 
			{
				return false;
			}
			else
			{
				System.DateTime checkDt;
				string testDt = BaseDate.Substring(4,2)+"/"+BaseDate.Substring(6,2)+"/"+BaseDate.Substring(0,4);
				DateTime.TryParseExact(testDt, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out checkDt);
				// TryParseExact leaves checkDt at MinValue when it fails, so an impossible date
				// such as 20230230 is rejected here.
				if (checkDt == System.DateTime.MinValue) 
				{
					return false;
				}
				else if (Convert.ToInt32(BaseDate) > Convert.ToInt32(System.DateTime.Today.ToString("yyyyMMdd"))  || Convert.ToInt32(System.DateTime.Today.ToString("yyyy")) - Convert.ToInt32(BaseDate.Substring(0, 4)) > 140)
				{
					return false;
				}
				else
				{
					// Non-empty other dates must not be earlier than the base date. An equal date
					// passes. They are compared as yyyyMMdd integers, so a non-numeric entry
					// throws.
					for (int loop = 0; loop < OtherDates.Length; loop++)
					{
						if (OtherDates[loop] != "" && Convert.ToInt32(BaseDate) > Convert.ToInt32(OtherDates[loop]))
						{
							return false;
						}
					}
					return true;
				}
			}
		}

        public bool IsValidDate(string YYYYMMDD)
        {
            DateTime newDate;

            if (string.IsNullOrEmpty(YYYYMMDD) ||
                !DateTime.TryParseExact(YYYYMMDD, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out newDate))
                return false;
            else
                return true;
             
        }
        /// <summary>
        /// On failure the out value is set to the current local time minus 30 days, time of day
        /// included, rather than left at the default.
        /// </summary>
        public bool IsValidDate(string YYYYMMDD, out DateTime outDate)
        {
            if (string.IsNullOrEmpty(YYYYMMDD) ||
                !DateTime.TryParseExact(YYYYMMDD, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out outDate))
            {
                outDate = DateTime.Now.AddDays(-30);
                return false;
            }
            else
                return true;
        }
	}
}
