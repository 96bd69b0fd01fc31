/*
 * Builds one binary configuration image for a LonInterface from length-prefixed sections and then
 * seals it. The constructor gives the same LonInterface to each section builder. AsByteArray then
 * takes their byte arrays, plus the CP template file and three CP value files from the XifFile, in
 * a fixed order. Each section gets a two-byte little-endian length from GetDataSize. A random GUID
 * goes after the last section, the total length is patched into the first two bytes, and a
 * big-endian CRC-16 is appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galtarel.Gui.Configuration.Xif;
using lns = Galtarel.Gui.ResourceData.NetworkVariableScope;

namespace Galtarel.Gui.Configuration.Lca
{
    public class ConfigurationRoot
    {
        private ShortStackInitData ShortStackInitData { get; set; }
        private LonWorksSiData LonWorksSiData { get; set; }
        private NvDescriptorTable NvDescriptorTable { get; set; }
        private CpDescriptorTable CpDescriptorTable { get; set; }
        private MessageTagDescriptorTable MessageTagDescriptorTable { get; set; }
        private AdditionalInformation AdditionalInformation { get; set; }
        private LonInterface LonInterface { get; set; }

        public ConfigurationRoot(LonInterface lonInterface)
        {
            LonInterface = lonInterface;

            ShortStackInitData = new ShortStackInitData() { LonInterface = lonInterface };
            LonWorksSiData = new LonWorksSiData() { LonInterface = lonInterface };
            NvDescriptorTable = new NvDescriptorTable() { LonInterface = lonInterface };
            CpDescriptorTable = new CpDescriptorTable() { LonInterface = lonInterface };
            MessageTagDescriptorTable = new MessageTagDescriptorTable() { LonInterface = lonInterface };
            AdditionalInformation = new AdditionalInformation() { LonInterface = lonInterface };
        }

        public byte[] AsByteArray
        {
            get
            {
                List<byte> bytes = new List<byte>();

                // Placeholder for the total length, overwritten once all sections and the GUID are
                // in place.
                bytes.AddRange(new byte[2]);
                byte[] subTable;

                // The order of these blocks is the layout of the image; reordering them changes
                // what a reader finds at each offset.
                subTable = ShortStackInitData.AsByteArray;
                bytes.AddRange(GetDataSize(subTable));
                bytes.AddRange(subTable);

                subTable = LonWorksSiData.AsByteArray;
                bytes.AddRange(GetDataSize(subTable));
                bytes.AddRange(subTable);

                subTable = NvDescriptorTable.AsByteArray;
                bytes.AddRange(GetDataSize(subTable));
                bytes.AddRange(subTable);

                subTable = CpDescriptorTable.AsByteArray;
                bytes.AddRange(GetDataSize(subTable));
                bytes.AddRange(subTable);

                subTable = MessageTagDescriptorTable.AsByteArray;
                bytes.AddRange(GetDataSize(subTable));
                bytes.AddRange(subTable);

                subTable = LonInterface.XifFile.GetCpTemplateFileBinary();
                bytes.AddRange(GetDataSize(subTable));
                bytes.AddRange(subTable);

                subTable = LonInterface.XifFile
                    .GetCpValueFileBinary(XifFile.ValueFileType.CpReadWrite);
                bytes.AddRange(GetDataSize(subTable));
                bytes.AddRange(subTable);

                subTable = LonInterface.XifFile
                    .GetCpValueFileBinary(XifFile.ValueFileType.CpReadOnly);
                bytes.AddRange(GetDataSize(subTable));
                bytes.AddRange(subTable);

                subTable = LonInterface.XifFile
                    .GetCpValueFileBinary(XifFile.ValueFileType.NvVal);
                bytes.AddRange(GetDataSize(subTable));
                bytes.AddRange(subTable);

                subTable = AdditionalInformation.AsByteArray;
                bytes.AddRange(GetDataSize(subTable));
                bytes.AddRange(subTable);

                // A new GUID is drawn on every read, so two reads of this property return
                // different bytes and different CRCs.
                bytes.AddRange(Guid.NewGuid().ToByteArray());

                // Adds 2 for the CRC appended below, so the header counts the whole returned
                // array: 500 bytes so far gives 502, stored low byte first as 0xF6, 0x01.
                bytes[0] = (byte)((bytes.Count + 2) & 0xFF);
                bytes[1] = (byte)(((bytes.Count + 2) >> 8) & 0xFF);

                // The checksum covers the header as already patched, so the length must be written
                // before this step.
                Crc16Ccitt computeCrc = new Crc16Ccitt(InitialCrcValue.NonZero1);
                ushort crc = computeCrc.ComputeChecksum(bytes.ToArray());
                // The CRC is stored high byte first, unlike the little-endian lengths.
                bytes.AddRange(new byte[2] { (byte)((crc >> 8) & 0xFF), (byte)(crc & 0xFF) });

                return bytes.ToArray();
            }
        }

        /// <summary>
        /// A 300-byte section gives 0x2C, 0x01; lengths above 65535 keep only their low 16 bits.
        /// </summary>
        private byte[] GetDataSize(byte[] data)
        {
            return new byte[2] { (byte)(data.Length & 0xFF), (byte)((data.Length >> 8) & 0xFF) };
        }

    }
}
