/*
 * Runs CalcRug520 with "C04", then copies the values it leaves into the Medicare RUG fields and an
 * error string.
 */
using System.Data.SqlClient;

namespace PELTENEX.Mds
{
    public partial class Assessment
    {
        public void Delete(int? userUID)
        {
        }

        public void CalcRugMedicare()
        {
            CalcRug520("C04");
            MCR_RUGH = sRugHier;
            MCR_RUGI = sRugMax;
            // Joins the three error values as "iError: sError: sValFlds".
            RUGErrorCode = iError + ": " + sError + ": " + sValFlds;
        }
    }
}
