/*
 * Computes RUG scores for five codes into a new Rugs record and saves it; CalcRug leaves each
 * result in the shared sRugHier and sRugMax fields.
 */
using System;
using System.Data.SqlClient;
using System.Web;

namespace Mds30 {
	public partial class Mds30Assessment  {
		public void CalcRugScores() {
			Rugs = new Mds30AssessmentsRUGScores();
			Rugs.AssessmentUID = UID;
			sRehabType = "MCARE";
			// The next CalcRug call overwrites sRugHier and sRugMax, so they are copied out first.
			CalcRug("E01");
			Rugs.E01RUGHier = sRugHier;
			Rugs.E01RUGIndexed = sRugMax;

			CalcRug("E02");
			Rugs.E02RUGHier = sRugHier;
			Rugs.E02RUGIndexed = sRugMax;

			CalcRug("F01");
			Rugs.F01RUGHier = sRugHier;
			Rugs.F01RUGIndexed = sRugMax;
			CalcRug("F02");
			Rugs.F02RUGHier = sRugHier;
			Rugs.F02RUGIndexed = sRugMax;
			CalcRug("F03");
			Rugs.F03RUGHier = sRugHier;
			Rugs.F03RUGIndexed = sRugMax;
		}

		public void SaveRugScores(System.Nullable<System.Int32> UserUID) {
			// Rugs stays null until CalcRugScores runs, and then nothing is saved.
			if (Rugs != null) {
				Rugs.ConnectionString = ConnectionString;
				Rugs.AssessmentUID = UID;
				Rugs.Save(UserUID);
			}
		}

	}
}
