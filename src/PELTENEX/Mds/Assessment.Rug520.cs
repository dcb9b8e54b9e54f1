using System;

namespace PELTENEX.Mds
{
// RUG-III version 5.20 classification (53-group model) of an MDS 2.0 assessment

public partial class Assessment
{
	// The 53 groups in hierarchy order; a group's place in this list is its nRug number. Place 0 is
	// unused and place 54 is BC1, the RUG-III default group of an assessment that is not classified.
	private static readonly string[] Rug53 =
	{
		"",
		"RUX", "RUL", "RVX", "RVL", "RHX", "RHL", "RMX", "RML", "RLX",
		"RUC", "RUB", "RUA", "RVC", "RVB", "RVA", "RHC", "RHB", "RHA", "RMC", "RMB", "RMA", "RLB", "RLA",
		"SE3", "SE2", "SE1",
		"SSC", "SSB", "SSA",
		"CC2", "CC1", "CB2", "CB1", "CA2", "CA1",
		"IB2", "IB1", "IA2", "IA1",
		"BB2", "BB1", "BA2", "BA1",
		"PE2", "PE1", "PD2", "PD1", "PC2", "PC1", "PB2", "PB1", "PA2", "PA1",
		"BC1"
	};

	// Case-mix index set C04, by nRug place. Its published values are not held here yet: every
	// entry is 0, so SaveRugs keeps the first group offered and sRugMax equals sRugHier until the
	// published indexes are entered.
	private static readonly double[] CmiC04 = new double[55];

	private double[] nCmiArray;

	public int CalcRug520(string CmiType)
	{
		// C04 is the only index set held, so any other CmiType uses it as well.
		nCmiArray = CmiC04;

		sRugsVersion  = "5.20";
		sRugHier      = "BC1";
		nRugHier      = 54;
		sRugMax       = "BC1";
		nRugMax       = 54;
		nCmiValueHier = -9999;
		nCmiValueMax  = -9999;
		iAdlSum       = 0;
		iCpsCode      = 0;
		iError        = 0;
		sError        = "";
		sValFlds      = "";

		// Validity checks: every failing item is listed in sValFlds, and any failure leaves BC1.
		string[] codes01  = { "", "-", "0", "1" };
		string[] codes02  = { "", "-", "0", "1", "2" };
		string[] codes03  = { "", "-", "0", "1", "2", "3" };
		string[] codes04  = { "", "-", "0", "1", "2", "3", "4" };
		int iInvalid = 0;
		iInvalid += ValidCheck("AA8a", Val(AA8a), new string[] { "00", "01", "02", "03", "04", "05", "06", "07", "08", "09", "10" });
		iInvalid += ValidCheck("AA8b", Val(AA8b), new string[] { "", "0", "1", "2", "3", "4", "5", "6", "7", "8" });
		// The late-loss ADL items must be coded: a blank one is a missing critical field.
		iInvalid += ValidCheckAll(new string[] { "G1aA", "G1bA", "G1hA", "G1iA" }, new string[] { G1aA, G1bA, G1hA, G1iA },
			new string[] { "-", "0", "1", "2", "3", "4", "8" });
		iInvalid += ValidCheckAll(new string[] { "G1aB", "G1bB", "G1iB" }, new string[] { G1aB, G1bB, G1iB },
			new string[] { "-", "0", "1", "2", "3", "8" });
		iInvalid += ValidCheckAll(
			new string[] { "B1", "B2a", "H3a", "H3b", "I1a", "I1r", "I1s", "I1v", "I1w", "I1z", "I2e", "I2g", "J1c", "J1e",
				"J1h", "J1i", "J1j", "J1o", "J5c", "K3a", "K5a", "K5b", "M4b", "M4c", "M4g", "M5a", "M5b", "M5c", "M5d",
				"M5e", "M5f", "M5g", "M5h", "M6b", "M6c", "M6f", "P1aa", "P1ab", "P1ac", "P1ag", "P1ah", "P1ai", "P1aj",
				"P1ak", "P1al", "T1b" },
			new string[] { B1, B2a, H3a, H3b, I1a, I1r, I1s, I1v, I1w, I1z, I2e, I2g, J1c, J1e,
				J1h, J1i, J1j, J1o, J5c, K3a, K5a, K5b, M4b, M4c, M4g, M5a, M5b, M5c, M5d,
				M5e, M5f, M5g, M5h, M6b, M6c, M6f, P1aa, P1ab, P1ac, P1ag, P1ah, P1ai, P1aj,
				P1ak, P1al, T1b },
			codes01);
		iInvalid += ValidCheckAll(new string[] { "E1a", "E1g", "E1j", "E1k", "E1l", "E1m", "E1n", "E1o", "E1p" },
			new string[] { E1a, E1g, E1j, E1k, E1l, E1m, E1n, E1o, E1p }, codes02);
		iInvalid += ValidCheckAll(new string[] { "E4aA", "E4bA", "E4cA", "E4dA", "E4eA", "B4", "C4" },
			new string[] { E4aA, E4bA, E4cA, E4dA, E4eA, B4, C4 }, codes03);
		iInvalid += ValidCheckAll(new string[] { "K6a", "M2a", "M2b" }, new string[] { K6a, M2a, M2b }, codes04);
		iInvalid += ValidCheck("K6b", Val(K6b), new string[] { "", "-", "0", "1", "2", "3", "4", "5" });
		string[] dayNames = { "P1baA", "P1bbA", "P1bcA", "P1bdA", "O3", "P3a", "P3b", "P3c", "P3d", "P3e", "P3f", "P3g", "P3h", "P3i", "P3j" };
		string[] dayValues = { P1baA, P1bbA, P1bcA, P1bdA, O3, P3a, P3b, P3c, P3d, P3e, P3f, P3g, P3h, P3i, P3j };
		for (int i = 0; i < dayNames.Length; i++)
			iInvalid += DaysCheck(dayNames[i], dayValues[i]);
		string[] countNames = { "P1baB", "P1bbB", "P1bcB", "P7", "P8", "T1c", "T1d", "M1a", "M1b", "M1c", "M1d" };
		string[] countValues = { P1baB, P1bbB, P1bcB, P7, P8, T1c, T1d, M1a, M1b, M1c, M1d };
		for (int i = 0; i < countNames.Length; i++)
			iInvalid += DigitCheck(countNames[i], countValues[i]);

		if (iInvalid > 0)
		{
			iError = 3;
			sError = "Invalid RUG items";
			return iError;
		}

		// ADL score: bed mobility, transfer, toilet use and eating, 4 to 18.
		bool l_tube_intake = (K6a == "3") || (K6a == "4") || ((K6a == "2") && (K6b == "2" || K6b == "3" || K6b == "4" || K6b == "5"));
		bool l_tube_fed = (K5b == "1") && l_tube_intake;
		int iEating = 1;
		if (G1hA == "2")
			iEating = 2;
		else if ((G1hA == "3") || (G1hA == "4"))
			iEating = 3;
		// Parenteral or tube feeding that supplies the intake counts as dependent eating.
		if (((K5a == "1") || (K5b == "1")) && l_tube_intake)
			iEating = 3;
		iAdlSum = AdlScore(G1aA, G1aB) + AdlScore(G1bA, G1bB) + AdlScore(G1iA, G1iB) + iEating;

		// Therapy of the last 7 days: speech (P1ba), occupational (P1bb) and physical (P1bc).
		int[] therapyDays = { Num(P1baA), Num(P1bbA), Num(P1bcA) };
		int iTherapyMin = Num(P1baB) + Num(P1bbB) + Num(P1bcB);
		int iTherapyDays = 0;
		int iTypes5Days = 0;
		int iTypes3Days = 0;
		for (int i = 0; i < therapyDays.Length; i++)
		{
			iTherapyDays += therapyDays[i];
			if (therapyDays[i] >= 5) iTypes5Days++;
			if (therapyDays[i] >= 3) iTypes3Days++;
		}

		// Restorative nursing services given on 6 or more days (the toileting items are checked).
		int iRestorative = 0;
		if ((H3a == "1") || (H3b == "1")) iRestorative++;
		if ((Num(P3a) >= 6) || (Num(P3b) >= 6)) iRestorative++;
		if (Num(P3c) >= 6) iRestorative++;
		if ((Num(P3d) >= 6) || (Num(P3j) >= 6)) iRestorative++;
		if (Num(P3e) >= 6) iRestorative++;
		if (Num(P3f) >= 6) iRestorative++;
		if (Num(P3g) >= 6) iRestorative++;
		if (Num(P3h) >= 6) iRestorative++;
		if (Num(P3i) >= 6) iRestorative++;
		bool l_rest_nursing = iRestorative >= 2;

		// On a Medicare 5-day or readmission/return assessment the ordered therapy (T1) also counts.
		bool l_mcare_first = ((AA8b == "1") || (AA8b == "5")) && (T1b == "1");
		bool l_rehab_ultra  = (iTherapyMin >= 720) && (iTypes5Days >= 1) && (iTypes3Days >= 2);
		bool l_rehab_very   = (iTherapyMin >= 500) && (iTypes5Days >= 1);
		bool l_rehab_high   = ((iTherapyMin >= 325) && (iTypes5Days >= 1))
			|| (l_mcare_first && (iTherapyMin >= 65) && (Num(T1d) >= 520) && (Num(T1c) >= 8));
		bool l_rehab_medium = ((iTherapyMin >= 150) && (iTherapyDays >= 5))
			|| (l_mcare_first && (Num(T1d) >= 240) && (Num(T1c) >= 8));
		bool l_rehab_low    = (iTherapyMin >= 45) && (iTherapyDays >= 3) && l_rest_nursing;

		// Extensive services need an ADL score of 7 or more.
		bool l_ext_service = (K5a == "1") || (P1ac == "1") || (P1ai == "1") || (P1aj == "1") || (P1al == "1");
		bool l_ext = l_ext_service && (iAdlSum >= 7);

		// Special care conditions; below an ADL score of 7 they count as clinically complex.
		int iSkinTx = 0;
		if ((M5a == "1") || (M5b == "1")) iSkinTx++;
		if (M5c == "1") iSkinTx++;
		if (M5d == "1") iSkinTx++;
		if (M5e == "1") iSkinTx++;
		if (M5g == "1") iSkinTx++;
		if (M5h == "1") iSkinTx++;
		bool l_ulcers = (M2a == "3") || (M2a == "4") || (M2b == "3") || (M2b == "4")
			|| (Num(M1a) + Num(M1b) + Num(M1c) + Num(M1d) >= 2);
		bool l_sp_cond = ((I1w == "1") && (iAdlSum >= 10))
			|| ((I1z == "1") && (iAdlSum >= 10))
			|| ((I1s == "1") && (iAdlSum >= 10))
			|| (P1bdA == "7")
			|| (l_tube_fed && (I1r == "1"))
			|| ((J1h == "1") && ((I2e == "1") || (J1c == "1") || (J1o == "1") || (K3a == "1") || l_tube_fed))
			|| (l_ulcers && (iSkinTx >= 2))
			|| (((M4g == "1") || (M4c == "1")) && ((M5f == "1") || (M5g == "1") || (M5h == "1")))
			|| (P1ah == "1");
		bool l_special = l_sp_cond && (iAdlSum >= 7);

		bool l_cc_cond = (B1 == "1") || (M4b == "1") || (I2g == "1") || (I2e == "1") || (J1c == "1") || (J1j == "1")
			|| (J5c == "1") || ((I1v == "1") && (iAdlSum >= 10))
			|| ((I1a == "1") && (O3 == "7") && (Num(P8) >= 2))
			|| l_tube_fed || (P1aa == "1") || (P1ab == "1") || (P1ag == "1") || (P1ak == "1")
			|| (((M6b == "1") || (M6c == "1")) && (M6f == "1"))
			|| ((Num(P7) >= 1) && (Num(P8) >= 4)) || ((Num(P7) >= 2) && (Num(P8) >= 2));
		bool l_clin_complex = l_cc_cond || (l_ext_service && (iAdlSum < 7)) || (l_sp_cond && (iAdlSum < 7));

		// Signs of depression select the "2" clinically complex groups: three or more of distress,
		// agitation or withdrawal, unpleasant mood or insomnia, fearful statements, weight loss.
		int iDepression = 0;
		if (Mood(E1a) || Mood(E1l) || Mood(E1m)) iDepression++;
		if (Mood(E1n) || Mood(E1o) || Mood(E1p)) iDepression++;
		if (Mood(E1j) || Mood(E1k)) iDepression++;
		if (Mood(E1g)) iDepression++;
		if (K3a == "1") iDepression++;
		bool l_depression = iDepression >= 3;

		// Cognitive Performance Scale, 0 to 6.
		if (B1 == "1")
			iCpsCode = 6;
		else if (B4 == "3")
			iCpsCode = ((G1hA == "4") || (G1hA == "8")) ? 6 : 5;
		else
		{
			int iImpair = 0;
			int iSevere = 0;
			if (B2a == "1") iImpair++;
			if ((B4 == "1") || (B4 == "2")) iImpair++;
			if ((C4 == "1") || (C4 == "2") || (C4 == "3")) iImpair++;
			if (B4 == "2") iSevere++;
			if ((C4 == "2") || (C4 == "3")) iSevere++;
			iCpsCode = (iImpair >= 2) ? 2 + iSevere : iImpair;
		}
		bool l_cog_impair = (iCpsCode >= 3) && (iAdlSum <= 10);

		bool l_behavior = (iAdlSum <= 10) && (Behavior(E4aA) || Behavior(E4bA) || Behavior(E4cA) || Behavior(E4dA)
			|| Behavior(E4eA) || (J1e == "1") || (J1i == "1"));

		// Every category met offers its group, in hierarchy order: the first one offered is the
		// hierarchical group and the highest index the maximizing one.
		if (l_ext)
		{
			if (l_rehab_ultra)  OfferRug(iAdlSum >= 16 ? 1 : 2);
			if (l_rehab_very)   OfferRug(iAdlSum >= 16 ? 3 : 4);
			if (l_rehab_high)   OfferRug(iAdlSum >= 13 ? 5 : 6);
			if (l_rehab_medium) OfferRug(iAdlSum >= 15 ? 7 : 8);
			if (l_rehab_low)    OfferRug(9);
		}
		if (l_rehab_ultra)  OfferRug(iAdlSum >= 16 ? 10 : iAdlSum >= 9 ? 11 : 12);
		if (l_rehab_very)   OfferRug(iAdlSum >= 16 ? 13 : iAdlSum >= 9 ? 14 : 15);
		if (l_rehab_high)   OfferRug(iAdlSum >= 13 ? 16 : iAdlSum >= 8 ? 17 : 18);
		if (l_rehab_medium) OfferRug(iAdlSum >= 15 ? 19 : iAdlSum >= 8 ? 20 : 21);
		if (l_rehab_low)    OfferRug(iAdlSum >= 14 ? 22 : 23);

		if (l_ext)
		{
			// Extensive count: IV feeding, IV medication, and each of special care, clinically
			// complex and impaired cognition (CPS 3 or more) that the resident also meets.
			int iExtCount = 0;
			if (K5a == "1") iExtCount++;
			if (P1ac == "1") iExtCount++;
			if (l_special) iExtCount++;
			if (l_cc_cond) iExtCount++;
			if (iCpsCode >= 3) iExtCount++;
			OfferRug(iExtCount >= 4 ? 24 : iExtCount >= 2 ? 25 : 26);
		}
		if (l_special)
			OfferRug(iAdlSum >= 17 ? 27 : iAdlSum >= 15 ? 28 : 29);
		if (l_clin_complex)
			OfferRug((iAdlSum >= 17 ? 30 : iAdlSum >= 12 ? 32 : 34) + (l_depression ? 0 : 1));
		if (l_cog_impair)
			OfferRug((iAdlSum >= 6 ? 36 : 38) + (l_rest_nursing ? 0 : 1));
		if (l_behavior)
			OfferRug((iAdlSum >= 6 ? 40 : 42) + (l_rest_nursing ? 0 : 1));
		OfferRug((iAdlSum >= 16 ? 44 : iAdlSum >= 11 ? 46 : iAdlSum >= 9 ? 48 : iAdlSum >= 6 ? 50 : 52) + (l_rest_nursing ? 0 : 1));

		return iError;
	}

	private void OfferRug(int nRug)
	{
		SaveRugs(nCmiArray[nRug], Rug53[nRug], nRug);
	}

	// ADL score of bed mobility, transfer or toilet use from self-performance and support.
	private static int AdlScore(string self, string support)
	{
		if (self == "2")
			return 3;
		if (((self == "3") || (self == "4") || (self == "8")) && (support == "3"))
			return 5;
		if ((self == "3") || (self == "4"))
			return 4;
		return 1;
	}

	private static bool Mood(string value)
	{
		return (value == "1") || (value == "2");
	}

	// A behaviour shown on 4 or more of the last 7 days.
	private static bool Behavior(string value)
	{
		return (value == "2") || (value == "3");
	}

	private static string Val(string value)
	{
		return (value == null) ? "" : value;
	}

	// The number in a count or minutes item; blank or "-" counts as 0.
	private static int Num(string value)
	{
		int number;
		return int.TryParse(Val(value), out number) ? number : 0;
	}

	private int ValidCheckAll(string[] fldnames, string[] values, string[] validValues)
	{
		int failures = 0;
		for (int i = 0; i < fldnames.Length; i++)
			failures += ValidCheck(fldnames[i], Val(values[i]), validValues);
		return failures;
	}

	// A day count of the last 7 days: one character from 0 to 7, or blank or "-".
	private int DaysCheck(string fldname, string value)
	{
		if ((RangeCheck(Val(value), new string[] { "", "-" }, "0", "7") == 0) && (Val(value).Length <= 1))
			return 0;
		sValFlds = sValFlds + fldname + ":[" + value + "] ";
		return 1;
	}

	// A count or minutes item: digits only, or blank or "-".
	private int DigitCheck(string fldname, string value)
	{
		if (CharCheck(Val(value), "-", '0', '9') == 0)
			return 0;
		sValFlds = sValFlds + fldname + ":[" + value + "] ";
		return 1;
	}
}
}
