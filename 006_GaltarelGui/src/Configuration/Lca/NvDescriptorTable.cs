/*
 * Builds one eight-byte descriptor per entry of the interface's NV list: a 16-bit little-endian
 * address, a one-byte size, a flag byte and two 16-bit timer CP indices. NVs and CPs each keep
 * their own running address counter, so an address of one kind ignores the sizes of the other.
 */
using System.Collections.Generic;
using System.Linq;
using Galtarel.Gui.Configuration.Xif;
using lns=Galtarel.Gui.ResourceData.NetworkVariableScope;
using System.Diagnostics;

namespace Galtarel.Gui.Configuration.Lca
{
    public class NvDescriptorTable
    {
        public LonInterface LonInterface { get; set; }

        public byte[] AsByteArray
        {
            get
            {
                List<byte> bytes = new List<byte>();

                List<ConfigurableObject> allNvs = LonInterface.GetAllNvList().ToList();
                NetworkVariable lastNumberNv = null;
                int numberNvs = 0;

                int nviAddress = 0;
                int nvoAddress = 0;

                for (int i = 0; i < allNvs.Count; i++)
                {
                    NetworkVariable nv = allNvs[i] as NetworkVariable;
                    ConfigurationProperty cp = allNvs[i] as ConfigurationProperty;

                    // Every entry must be a NetworkVariable or a ConfigurationProperty, because
                    // each branch below dereferences one of them.
                    Trace.Assert(nv != null || cp != null);

                    bytes.Add((byte)((nv != null ? nviAddress : nvoAddress) & 0xFF));
                    bytes.Add((byte)(((nv != null ? nviAddress : nvoAddress) >> 8) & 0xFF));
                    // The size is cast to one byte, so only its low 8 bits are kept.
                    bytes.Add((byte)(nv != null ? nv.ByteSize : cp.ByteSize));

                    byte bits = 0;
                    // 0x80 marks an output NV, 0x40 a CP and 0x20 a polled output NV; a CP carries
                    // only 0x40.
                    bits |= (byte)(cp != null ? 0 :
                        (nv.Direction == Direction.Output ? 0x80 : 0x0));
                    bits |= (byte)(cp != null ? 0x40 : 0x00);
                    bits |= (byte)(nv != null && nv.Direction == Direction.Output &&
                        nv.Modificator == Modificator.Polled ? 0x20 : 0x00);

                    bytes.Add(bits);

                    // CP entries write 0xFF for all four index bytes and leave numberNvs and
                    // lastNumberNv untouched.
                    if (nv != null)
                    {
                        // numberNvs counts consecutive appearances of the same NV object and
                        // offsets its timer CP indices: the same NV three times in a row adds 0, 1
                        // and 2, while 0xFFFF is written unchanged.
                        if (lastNumberNv != nv)
                            numberNvs = 0;
                        int cpIndex = LonInterface.XifFile.GetTimerCpIndex(true, nv);
                        if (cpIndex != 0xFFFF)
                            cpIndex += numberNvs;
                        bytes.Add((byte)(cpIndex & 0xFF));
                        bytes.Add((byte)((cpIndex >> 8) & 0xFF));
                        cpIndex = LonInterface.XifFile.GetTimerCpIndex(false, nv);
                        if (cpIndex != 0xFFFF)
                            cpIndex += numberNvs;
                        bytes.Add((byte)(cpIndex & 0xFF));
                        bytes.Add((byte)((cpIndex >> 8) & 0xFF));

                        lastNumberNv = nv;
                        numberNvs++;
                    }
                    else
                        bytes.AddRange(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF });

                    if (nv != null)
                        nviAddress += nv.ByteSize;
                    else if (cp != null)
                        nvoAddress += cp.ByteSize;
                }

                return bytes.ToArray();
            }
        }
    }
}
