using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Galtarel.Gui.Properties;

namespace Galtarel.Gui.Configuration.Lca
{
    public class ShortStackInitData
    {
        #region fields

        public LonInterface LonInterface { get; set; }

        #endregion

        /// <summary>
        /// Byte layout: 2 random transaction bytes, one byte per program ID segment, the 16
        /// communication parameter bytes, profile byte 42, the NV count, then one setting byte per
        /// NV. Returns null after showing a message box if a program ID segment is not a hex byte.
        /// </summary>
        public byte[] AsByteArray
        {
            get
            {
                // The NV count is later cast to a byte, so more than 255 NVs wraps around.
                var nvs = LonInterface.GetAllNvList().ToList();
                var rtVal = new List<byte>();

                // add random transaction id
                var rgen = new Random();
                // A new Random is created on each read, so the two leading bytes differ between
                // calls.
                var b = new byte[2];
                rgen.NextBytes(b);
                rtVal.AddRange(b);

                // check programmer ID validity
                var progIdSegments = LonInterface.ProgramId.Split(':');
                foreach (var s in progIdSegments)
                {
                    byte q = 0;
                    // Each colon-separated segment must parse as a hex value from 00 to FF. For
                    // example, "9F" gives 0x9F.
                    if (!byte.TryParse(s, NumberStyles.HexNumber, null, out q))
                    {
                        MessageBox.Show(Resources.ShortStackInitData_MsgBoxInvalidProgId,
                                        Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return null;
                    }
                    rtVal.Add(q);
                }
                
                // add global parameters
                rtVal.AddRange(communicationParameter);

                // add profile
                rtVal.Add(42);

                // get number of NVs
                rtVal.Add((byte)nvs.Count);

                // get settings for each NV
                foreach (var co in nvs)
                    rtVal.Add(GetNvSetting(co as NetworkVariable));

                return rtVal.ToArray();
            }
        }

        /// <summary>
        /// Only output network variables get a non-zero byte. Bit 0x40 is set, service bits are 0
        /// for acknowledged, 0x20 for unacknowledged and 0x10 otherwise, and 0x80 marks priority.
        /// An unacknowledged priority output gives 0xE0.
        /// </summary>
        byte GetNvSetting(ConfigurableObject co)
        {
            byte rtVal = 0;
            var nv = co as NetworkVariable;

            if (nv != null && nv.Direction == Direction.Output)
            {
                rtVal = 0b01000000;
                rtVal |= (byte)(nv.ServiceType == ServiceType.Acknowledged ? 0b00000000 : nv.ServiceType == ServiceType.Unacknowledged ? 0b00100000 : 0b00010000);
                rtVal |= (byte)(nv.IsPriority ? 0b10000000 : 0);
                return rtVal;
            }
            return 0;
        }

        /// <summary>
        /// These sixteen fixed bytes are copied in this order, right after the program ID bytes.
        /// </summary>
        byte[] communicationParameter = {
                                            0b00111000, // xcvrSetup: tx modulation while receiving enabled, differential tx mode, slow edges
                                            0b00101110, // host int = 5,  service pin = disabled
                                            0b00010110, // xcvr enable = 1, error led = enabled, ACK event ? = disabled confirm event ? = disabled
                                            0b00001001, // reset led = enabled, set unconfigured nv's = enabled, xcver int enable = disabled, service pin LED ? = enabled
                                            0b00011010,
                                            0b00101011, // byte 34: 1010 = sleep mode default unconfigured nv's, 1011 = transceiver comm params = 14.667 khz, 100 µs tx bit time
                                            0b00101100, // 0010 = alternative network address table timer = disabled, receive transaction timer = 1,5 s
                                            0b00000000, // transaction timer = 3s
                                            0b00000100, // nv fc ack/rsp timer = 1s, nv fc repeat/wait timer = 64ms
                                            0b00000000, // nv fc repeat/wait timer
                                            0b11111100, // nv fc repeat/wait timer, rcv/transaction timer / 16
                                            0b00000000, // repeat timer ack/rsp = 3s
                                            0b00000000, // default behaviour of rqRecTimer
                                            0b00000000, // extended nv's: 0b01000000 = nvProtocolVersion = v2, 0b00100000 = extendedHeartbeat,  0b00010000 = useACKD, 0b00001000 = coexistence
                                            0b00000000, // currently not documented
                                            0b00000000, // currently not documented
                                        };
    }
}
