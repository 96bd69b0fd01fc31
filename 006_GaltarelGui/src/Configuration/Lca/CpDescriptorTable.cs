/*
 * Produces three CP descriptor tables back to back, one per value file (read-write, read-only,
 * NvVal). Each is built by GetDescriptorTable from the CPs the XifFile assigns to that file.
 */
using System.Collections.Generic;
using System.Linq;
using Galtarel.Gui.Configuration.Xif;
using Galtarel.Gui.ResourceData;

namespace Galtarel.Gui.Configuration.Lca
{
    public class CpDescriptorTable
    {
        public LonInterface LonInterface { get; set; }

        public byte[] AsByteArray
        {
            get
            {
                List<byte> bytes = new List<byte>();

                List<ConfigurationProperty> cpRws = LonInterface.XifFile
                    .GetCpsForValueFile(XifFile.ValueFileType.CpReadWrite).ToList();
                List<ConfigurationProperty> cpReadOnly = LonInterface.XifFile
                    .GetCpsForValueFile(XifFile.ValueFileType.CpReadOnly).ToList();
                List<ConfigurationProperty> nvVal = LonInterface.XifFile
                    .GetCpsForValueFile(XifFile.ValueFileType.NvVal).ToList();

                bytes.AddRange(GetDescriptorTable(cpRws, XifFile.ValueFileType.CpReadWrite));
                bytes.AddRange(GetDescriptorTable(cpReadOnly, XifFile.ValueFileType.CpReadOnly));
                bytes.AddRange(GetDescriptorTable(nvVal, XifFile.ValueFileType.NvVal));

                return bytes.ToArray();
            }
        }

        /// <summary>
        /// Emits five bytes per CP: offset and size as little-endian 16-bit values, then a flag
        /// byte. Offsets restart at zero for each value file and grow by each size, so CPs of 2 and
        /// 4 bytes get offsets 0 and 2.
        /// </summary>
        private IEnumerable<byte> GetDescriptorTable(List<ConfigurationProperty> cps, XifFile.ValueFileType vft)
        {
            int offset = 0;
            foreach (ConfigurationProperty cp in cps)
            {
                int size = cp.ByteSize;

                yield return (byte)(offset & 0xFF);
                yield return (byte)((offset >> 8) & 0xFF);

                yield return (byte)(size & 0xFF);
                yield return (byte)((size >> 8) & 0xFF);

                // The enum's zero value gives 0x00, NvVal gives 0x02 and any other kind gives
                // 0x01; 0x04 is then added for every CP except the three SCPT timer keys.
                byte bits = (byte)(vft == 0 ? 0x00 :
                    (vft == XifFile.ValueFileType.NvVal ? 0x02 : 0x01));
                if (!(cp.Key == XifFile.SCPTmaxRcvTimeKey || cp.Key == XifFile.SCPTmaxSendTimeKey || cp.Key == XifFile.SCPTminSendTimeKey))
                    bits |= 0x04;
                yield return bits;
                offset += size;
            }
        }


    }
}
