/*
 * Cuts a trimmed fixed-width field from a record, giving null when blank.
 */
namespace Mds30
{
    public partial class Mds30Assessment
    {
        public string ReadText_Field(string filecontents, int start, int len)
        {
            // Start is 1-based: start 5, len 3 reads characters 5–7.
            string field = filecontents.Substring(start - 1, len).Trim();
            if (field == "") field = null;
            return field;
        }
    }
}
