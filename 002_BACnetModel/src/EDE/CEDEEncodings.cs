using System.Text;

/// \class CEDEEncoding 
/// \brief A class for different encodings.
/// 
/// The class provides a static function to convert an integer to
/// its defined encoding.
namespace BACnetModel.EDE
{
    /// <summary>
    /// The text encodings an EDE file can be read and written in, numbered as the encoding
    /// selection gives them.
    /// </summary>
    public enum Encodings
    {
        UTF8 = 0,
        ISO_8859_1 = 1,
        US_ASCII = 2
    }

    /// <summary>
    /// Maps a numeric selection to one of three encodings, as defined by the Encodings enumeration;
    /// the UTF-8 instance is shared and writes no byte order mark.
    /// </summary>
    public class CEDEEncodings
    {
        /// <summary>
        /// False means GetPreamble returns no BOM, so text written with this encoding starts
        /// directly with the data.
        /// </summary>
        protected static System.Text.Encoding m_utf8
            = new System.Text.UTF8Encoding(false);
        #region Methods
        public static System.Text.Encoding IntToEncoding
            (int comboEntry)
        {
            switch (comboEntry)
            {
                case (int)(Encodings.ISO_8859_1):
                    return Latin1Encoding;
                case (int)(Encodings.US_ASCII):
                    return ASCIIEncoding;
                case (int)(Encodings.UTF8):
                    return m_utf8;
                default:
                    // Any value outside the three mapped entries yields null, so callers must
                    // check before reading or writing with the result.
                    return null;
            }
        }
        #endregion
        #region Properties
        public static System.Text.Encoding Latin1Encoding
        {
            get
            {
                // Looked up on every access rather than cached.
                return Encoding.GetEncoding("iso-8859-1");
            }
        }
        public static System.Text.Encoding ASCIIEncoding
        {
            get
            {
                return System.Text.Encoding.ASCII;
            }
        }
        public static System.Text.Encoding UTF8Encoding
        {
            get
            {
                return m_utf8;
            }
        }
        #endregion
    }
}
