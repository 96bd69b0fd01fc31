/*
 * Holds a process id, a source string, an operation and an object id for one request. The
 * parameterless Send forwards to Send(CompletionHandler) with the stored onCompletion handler.
 */
namespace Evvebex.BACnet.BamCli
{
    public partial class CLifeSafetyOpReq : CBACnetReq
    {
        private uint procId;
        private BACnetModel.CStringBacVal source;
        private E_OP op;
        private VObjectId objId;

        public override bool Send()
        {
            return Send(onCompletion);
        }

        public uint ProcessId { get { return procId; } set { procId = value; } }
        public BACnetModel.CStringBacVal Source
        {
            get { return source; }
            // A null assignment is ignored, so once a source is set it cannot be cleared back to
            // null through this property.
            set { if (value != null) source = value; }
        }

        public E_OP Operation { get { return op; } set { op = value; } }
        public VObjectId ObjectId { get { return objId; } set { objId = value; } }

        /// <summary>
        /// Numbering starts at 1, so the default value 0 of the op field matches no named operation
        /// until Operation is set.
        /// </summary>
        public enum E_OP : uint
        {
            SILENCE = 1,
            SILENCE_AUDIBLE = 2,
            SILENCE_VISUAL = 3,
            RESET = 4,
            RESET_ALARM = 5,
            RESET_FAULT = 6,
            UNSILENCE = 7,
            UNSILENCE_AUDIBLE = 8,
            UNSILENCE_VISUAL = 9
        }
    }
    
}
