/*
 * Holds a duration in minutes, a value from E_VALUE and a password for one request. The
 * parameterless Send forwards to Send(CompletionHandler) with the stored onCompletion handler.
 */
namespace Evvebex.BACnet.BamCli
{
    public partial class CDCCReq : CBACnetReq
    {
        private ushort duration;
        private E_VALUE dccValue;
        private BACnetModel.CStringBacVal pwd;

        public override bool Send()
        {
            return Send(onCompletion);
        }

        public ushort DurationInMinutes { get { return duration; } set { duration = value; } }
        /// <summary>
        /// Choosing ENABLE resets the duration to 0, so set Value before DurationInMinutes; in the
        /// reverse order the duration is lost.
        /// </summary>
        public E_VALUE Value { get { return dccValue; } set { dccValue = value; if (value == E_VALUE.ENABLE) duration = 0; } }
        public BACnetModel.CStringBacVal Password { get { return pwd; } set { pwd = value; } }

        public void UnsetDuration() { duration = 0; }

        public enum E_VALUE : uint
        {
            ENABLE = 0,
            DISABLE = 1,
            DISABLE_INITIATION = 2
        }
    }
}
