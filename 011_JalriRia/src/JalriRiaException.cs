/*
 * Turns a numeric error code into an exception whose message is the error text for that code,
 * optionally prefixed with the step being attempted.
 */
namespace JalriRia
{
    public class JalriRiaException : System.ApplicationException
    {
        public JalriRiaException(int errorCode) : base(GetText(errorCode))
        {
            // The cast keeps any integer, including codes with no named Error member.
            ErrorCode = (Error) errorCode;
        }

        public Error ErrorCode { get; private set; }

        #region constructors

        /// <summary>
        /// The message reads "baseText: errorText".
        /// </summary>
        public JalriRiaException(int errorCode, string baseText) : base(
            string.Format("{0}: {1}", baseText, GetText(errorCode)))
        {
            ErrorCode = (Error) errorCode;
        }

        #endregion

        #region Helper methods

        private static string GetText(int errorCode)
        {
            string errorText;
            if (General.Misc.GetDRFAPIErrorString(errorCode, out errorText) != (int) Error.LDRF_ERR_NONE)
            {
                // The error-text lookup has its own result code, and this text is used when that
                // lookup fails.
                return "There was an error while fetching the error string. This means you screwed up.";
            }
            return errorText;
        }

        #endregion
    }
}
