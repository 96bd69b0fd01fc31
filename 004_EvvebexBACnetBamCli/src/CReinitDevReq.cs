/*
 * Holds a password and a cold or warm start state for one request. The parameterless Send forwards
 * to Send(CompletionHandler) with the stored onCompletion handler.
 */
namespace Evvebex.BACnet.BamCli
{
    public partial class CReinitDevReq : CBACnetReq
    {
        private BACnetModel.CStringBacVal pwd;
        private E_STATE state;

        public override bool Send()
        {
            return Send(onCompletion);
        }

        public BACnetModel.CStringBacVal Password { get { return pwd; } set { pwd = value; } }
        public E_STATE State { get { return state; } set { state = value; } }

        public enum E_STATE : uint
        {
            COLDSTART = 0,
            WARMSTART = 1
        };
    }
}
