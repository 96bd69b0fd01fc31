/*
 * Base for scan requests against the native scan engine. It holds the scanner and the abort
 * handler, and converts native status codes to E_STATUS. Subclasses start work in Send and cancel
 * it in Abort. Native abort callbacks are routed through OnAbortCompletion, which converts the
 * status, calls the stored handler once and then clears it.
 */
using BACnetModel;
using Evvebex.BACnet.Bam.Scan;

namespace Evvebex.BACnet.BamCli
{
    public abstract class CRequest
    {
        /// <summary>
        /// OK is 0 and each later value counts up by one in declaration order, so inserting a
        /// member shifts the numeric values of all members after it.
        /// </summary>
        public enum E_STATUS : int
        {
            OK = 0,
            ABORT,
            QUIT,
            UNSUPPORTED_BY_DEVICE,
            ALREADY_ABORTING,
            INVALID_DEVICE_INSTANCE,
            INVALID_PARENT,
            INVALID_OBJECT_ID,
            BUSY,
            INSUFFICIENT_MEMORY,
            UNKNOWN_ERROR,
        };

        public delegate void AbortCompletion(CRequest req, E_STATUS status);
        protected CScanner scanner;
        /// <summary>
        /// Set either by the constructor or by a subclass's Abort just before the native abort is
        /// started; cleared after each call.
        /// </summary>
        protected AbortCompletion TellUserAbortComplete;

        public abstract E_STATUS Send();
        public abstract E_STATUS Abort(AbortCompletion UserHandler);

        public CScanner Scanner
        { get { return scanner; } }

        public CRequest(CScanner scanner, AbortCompletion dg)
        {
            this.scanner = scanner;
            this.TellUserAbortComplete = dg;
        }

        /// <summary>
        /// Subclasses built with this constructor store the handler in their Abort override before
        /// the native abort can call back.
        /// </summary>
        public CRequest(CScanner scanner)
        {
            this.scanner = scanner;
            TellUserAbortComplete = null;
        }

        public void OnAbortCompletion(BACSTAC_STATUS rawStatus)
        {
            E_STATUS status = ConvertStatus(rawStatus);

            // The handler is invoked first and cleared afterwards, so each stored handler fires at
            // most once; a later abort has to store a new one.
            TellUserAbortComplete(this, status);
            TellUserAbortComplete = null;
        }

        protected E_STATUS ConvertStatus(BACSTAC_STATUS rawStatus)
        {
            E_STATUS status;

            // Both SUCCESS and ACK become OK. CANCEL maps to QUIT, which is kept apart from
            // ABORTED mapping to ABORT. Any code not listed here becomes UNKNOWN_ERROR.
            switch (rawStatus)
            {
                case BACSTAC_STATUS.BACSTAC_STATUS_SUCCESS:
                case BACSTAC_STATUS.BACSTAC_STATUS_ACK:
                    status = E_STATUS.OK;
                    break;
                case BACSTAC_STATUS.BACSTAC_STATUS_CANCEL:
                    status = E_STATUS.QUIT;
                    break;
                case BACSTAC_STATUS.BACSTAC_STATUS_OPERATIONAL_PROBLEM:
                    status = E_STATUS.UNSUPPORTED_BY_DEVICE;
                    break;
                case BACSTAC_STATUS.BACSTAC_STATUS_BUSY:
                    status = E_STATUS.BUSY;
                    break;
                case BACSTAC_STATUS.BACSTAC_STATUS_NO_RESOURCES:
                    status = E_STATUS.INSUFFICIENT_MEMORY;
                    break;
                case BACSTAC_STATUS.BACSTAC_STATUS_ABORTED:
                    status = E_STATUS.ABORT;
                    break;
                default:
                    status = E_STATUS.UNKNOWN_ERROR;
                    break;
            }
            return status;
        }
    }
}
