namespace Mds30 {
    using System;
    using System.Data;
    using System.Web;
    using System.Text;

    /// <summary>
    /// Description:  This class will set/get the assessment data group of objects
    /// </summary>
    public partial class Mds30Assessment {

        #region methods
        public void WriteText_Field(Byte[] buffer, String value, int start, int len) {
            // A null value leaves the buffer unchanged.
            if (value == null) { return; }
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] tempBuffer = encoding.GetBytes(value);
            // Positions are one-based, so start 1 writes at index 0; at most len encoded bytes are
            // copied, and multi-byte characters take more than one byte.
            Buffer.BlockCopy(tempBuffer, 0, buffer, start - 1, Math.Min(tempBuffer.Length, len));
        }
        #endregion methods
    }
}
