/*
 * A plain holder pairing a message with a Windows event log severity; both properties read and
 * write their fields without checks.
 */
namespace GARVETEC
{
    public class GARVETEC_Event
    {
        private string _Message;
        public string Message
        {
            get { return _Message; }
            set { _Message = value; }
        }

        private System.Diagnostics.EventLogEntryType _EntryType;
        public System.Diagnostics.EventLogEntryType EntryType
        {
            get { return _EntryType; }
            set { _EntryType = value; }
        }
    }
}
