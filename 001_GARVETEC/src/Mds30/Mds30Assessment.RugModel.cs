using System.Data.SqlClient;
using Ionic.Zip;

namespace Mds30
{
    public partial class Mds30Assessment
    {
        /// <summary>
        /// Starts as null, so readers must handle an unset form version.
        /// </summary>
        private string sModel = null;
    }
}
