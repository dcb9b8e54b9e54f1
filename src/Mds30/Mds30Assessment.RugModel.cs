using System.Data.SqlClient;
using Ionic.Zip;

namespace Mds30
{
    public partial class Mds30Assessment
    {
        /// <summary>
        /// The RUG model of the chosen index table ("48", "57" or "66"); CalcRug sets it first.
        /// </summary>
        private string sModel = null;
    }
}
