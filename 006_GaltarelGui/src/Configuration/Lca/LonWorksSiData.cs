/*
 * Builds the self-identification section: a six-byte header with the variable count and tag
 * counts, a flag byte and a number byte per distinct variable, the node SD string, then one
 * extension record per distinct variable, closed by end markers. Both loops walk
 * allNvs.Distinct(), which keeps first-seen order, so the nth flag entry and the nth extension
 * record describe the same variable. The first two bytes are placeholders, patched at the end with
 * the section's total length, high byte first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Galtarel.Gui.Configuration.Xif;
using System.IO;
using Galtarel.Gui.ResourceData;

namespace Galtarel.Gui.Configuration.Lca
{
    public class LonWorksSiData
    {
        private const byte versionCode = 1;
        private const byte numberOfMessageTags = 1;

        public LonInterface LonInterface { get; set; }

        public byte[] AsByteArray
        {
            get
            {
                List<byte> bytes = new List<byte>();

                List<ConfigurableObject> allNvs = LonInterface.GetAllNvList().ToList();

                bytes.Add(0x00);
                bytes.Add(0x00);
                int nwVars = allNvs.Distinct().Count();
                // The variable count is split around the message-tag byte: low byte here, high
                // byte two positions later.
                bytes.Add((byte)(nwVars & 0xFF));
                bytes.Add(numberOfMessageTags); // MsgTags
                bytes.Add((byte)((nwVars >> 8) & 0xFF));
                bytes.Add(numberOfMessageTags); // ApTags

                foreach (ConfigurableObject nv in allNvs.Distinct())
                {
                    NetworkVariable nvModel = nv as NetworkVariable;
                    ConfigurationProperty cpModel = nv as ConfigurationProperty;

                    // Bits 0x80, 0x08, 0x04 and 0x02 are always set; 0x20 marks a polled output NV
                    // and 0x01 a CP, so an input NV gives 0x8E, a polled output NV 0xAE and a CP
                    // 0x8F.
                    byte bits = 0x80;
                    if (nvModel != null && nvModel.Direction == Direction.Output)
                        bits |= (byte)(nvModel.Modificator == Modificator.Polled ? 0x20 : 0x0);
                    bits |= 0x08;
                    bits |= 0x04;
                    bits |= 0x02;
                    if (cpModel != null)
                        bits |= 0x01;
                    bytes.Add(bits);

                    int numberVar = 0;

                    if (nvModel != null)
                    {
                        NetworkVariableType template = ResourceApiHelpers.GetTemplate(
                            LonInterface.Catalog, nvModel);
                        // Only NVs whose type template name starts with SNVT write their Key; all
                        // others write 0, and only the low byte is stored.
                        numberVar = template.ProgrammaticName.StartsWith("SNVT") ? nvModel.Key : 0x0;
                        
                    }
                    else
                    {
                        var template = ResourceApiHelpers.GetTemplate(
                            LonInterface.Catalog, cpModel);
                        // Anything that is not a NetworkVariable is handled as a CP here; a CP
                        // writes its reference type's index only when that type's file has system
                        // scope.
                        numberVar = template.ReferenceType != null && template.ReferenceType.File.Scope ==
                            NetworkVariableScope.System ? template.ReferenceType.Index : 0x0;
                    }
                    bytes.Add((byte)(numberVar & 0xFF)); // NumberVar

                }
                // ASCII encoding turns characters outside ASCII into '?'; the zero byte terminates
                // the string.
                bytes.AddRange(Encoding.ASCII.GetBytes(LonInterface.XifFile.GetNodeSdString()));
                bytes.Add(0x00);

                foreach (ConfigurableObject nv in allNvs.Distinct())
                {
                    NetworkVariable superordinate;
                    NetworkVariable superordinateParent;
                    // When the variable has no LonMark object of its own but has a superordinate
                    // NV, the superordinate's object is used instead.
                    int indexLmo = LonInterface.GetParentLmoIndex(nv, out superordinate);
                    if (indexLmo < 0 && superordinate != null)
                        indexLmo = LonInterface.GetParentLmoIndex(superordinate, out superordinateParent);

                    // Element count precedence: the LonMark object's count, then the variable's
                    // own, then the superordinate's.
                    int? elementCount = indexLmo < 0 ?
                        nv.ElementCount :
                        LonInterface.LonMarkObjects[indexLmo].ElementCount ??
                        nv.ElementCount;

                    if (superordinate != null && elementCount == null)
                        elementCount = superordinate.ElementCount;

                    // 0x20 is always set; 0x10 announces the SD string and 0x08 the element count,
                    // which follow the name in that order.
                    byte byteFlags = 0x20;
                    if (elementCount != null) byteFlags |= 0x08;
                    string pd = LonInterface.XifFile.GetNvSdString(nv.Name);
                    byteFlags |= (byte)(String.IsNullOrEmpty(pd) ? 0x00 : 0x10);
                    bytes.Add(byteFlags);

                    bytes.AddRange(Encoding.ASCII.GetBytes(nv.Name));
                    bytes.Add(0x00);

                    if (!String.IsNullOrEmpty(pd))
                    {
                        bytes.AddRange(Encoding.ASCII.GetBytes(pd));
                        bytes.Add(0x00);
                    }

                    if (elementCount != null)
                    {
                        // Written high byte first as an unsigned 16-bit value.
                        ushort arrayCount = (ushort)elementCount;

                        bytes.Add((byte)((arrayCount >> 8) & 0xFF));
                        bytes.Add((byte)(arrayCount & 0xFF));
                    }
                }
                bytes.Add(0x7F); // End do LonWorksSiData

                // The patched length counts every byte, including the two length bytes themselves.
                bytes.AddRange(new byte[2] { 0x00, 0x7F });
                bytes[0] = (byte)((bytes.Count >> 8) & 0xFF);
                bytes[1] = (byte)((bytes.Count) & 0xFF);

                return bytes.ToArray();
            }
        }
    }
}
