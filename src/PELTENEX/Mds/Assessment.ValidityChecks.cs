using System;

namespace PELTENEX.Mds
{
// Validity Checking
	
public partial class Assessment
{
	public int ValidCheck(string fldname, string TestValue, string[] ValidValues)
	// check a value against a list of valid values
	{
		for (int i=0; i<ValidValues.Length; i++)
		{
			if (TestValue == ValidValues[i])
				return 0;	// found valid value
		}
		// Failures accumulate as "name:[value] " entries, e.g. "A0310A:[9] ".
		sValFlds = sValFlds + fldname + ":[" + TestValue + "] ";
		return 1; // valid value not found.
	}

	// Range checking to support validity checking of a value against a low and high range test

	private int RangeCheck(string testValue, string[] skipValues, string lowTest, string highTest)
	// check a value within a range using C# string comparison methods
	// does lowTest <= testValue <= highTest?  Return 1 or 0.
	// handles test value sets that skip a value
	{
		int verdict=0;
		for (int i=0; i<skipValues.Length; i++)
		{
			if (testValue == skipValues[i]) 
				return 0;			
		}

		// String.CompareTo is culture-sensitive, not numeric: "10" sorts before "9", so bounds
		// only work when values share a fixed width and format.
		if ( ( testValue.CompareTo(lowTest) < 0 ) || (testValue.CompareTo(highTest) > 0) )
		verdict =1;
		return verdict;
	}

	// character checking to support validity checking a value against per character low and high range tests

	private int CharCheck(string testValue, string skipValue, char lowTest, char highTest)
	// check a value within a character range
	{
		if (testValue == skipValue)
		{
			return 0;
		}
		else
		{
			// An empty testValue has no characters and so passes.
			char[] testValueChar= testValue.ToCharArray();	// convert to an array of chars for easier handling of C# characters
			for (int i=0; i < testValueChar.Length; i++)
			{
				if ((testValueChar[i].CompareTo(lowTest) < 0) || (testValueChar[i].CompareTo(highTest) > 0))
					return 1;	// found value outside of range
			}
			return 0; // all contents in range
		}
	}

	// Numeric value range checking

	public bool ValueInRange(string value, int range1, int range2)
	{
		if (value.Trim() == "")
			return false;

		// Stays true only if every character is '-', so inputs like "-" or "--" are rejected; a
		// value such as "-5" still reaches TryParse and is then judged against range1.
		bool negative = true;
		bool integer  = true;
		string validChars = "0123456789.+-";

		for (int i=0; i<value.Length; i++)
		{
			if (value.Substring(i,1) != "-")
				negative = false;
			// The allowed set includes '.' and '+', but int.TryParse still rejects "1.5", so
			// decimals always fail.
			if (validChars.IndexOf(value.Substring(i,1)) == -1)
				integer = false;
		}

		if (negative)
			return false;

		if (integer)
		{
			int number;
			if (int.TryParse(value, out number) && number >= range1 && number <= range2)
				return true;								
		}

		return false;
	}


	
	// save maximum and minimum CMI rugs

	private int SaveRugs(double CmiArrayValue, string sRug, int nRug)
	{
		if (CmiArrayValue > nCmiValueMax)
		{
			// -9999 marks that nothing has been saved yet, so the first group seen also fills the
			// Hier fields; later calls only raise the Max fields.
			if (nCmiValueMax == -9999) 
			{
				nCmiValueHier = CmiArrayValue;
				sRugHier = sRug;
				nRugHier = nRug;
			}

			nCmiValueMax = CmiArrayValue;
			sRugMax      = sRug;
			nRugMax      = nRug;
		}

		return 0;
	}
}
}
