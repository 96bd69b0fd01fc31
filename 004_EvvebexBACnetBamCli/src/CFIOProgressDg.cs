/*
 * Holds a CBasicFObjStream.DProgress delegate in a public field that the constructor sets.
 */
namespace Evvebex.BACnet.BamCli
{
    internal class CFIOProgressDg
    {
        public CBasicFObjStream.DProgress Invoke;
        public CFIOProgressDg(CBasicFObjStream.DProgress a_dg)
        {
            Invoke = a_dg;
        }
    }
}
