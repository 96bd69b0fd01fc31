using System.Diagnostics.Contracts;
using who.LonMark.Xif;
using Galtarel.Gui.Configuration.Lca;

namespace Galtarel.Gui.Configuration.Lca
{
    public class MessageTagDescriptorTable
    {
        public LonInterface LonInterface { get; set; }
        /// <summary>
        /// Builds a new two-byte array on every read, with byte 0 left at zero and byte 1 set to
        /// 0x01.
        /// </summary>
        public byte[] AsByteArray { get { byte[] bL = new byte[2]; bL[1] = 0x01; return bL; } }
    }
}
