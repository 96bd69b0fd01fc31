using System;
using System.Text;

namespace Galtarel.Gui
{
	/// <summary>Computes the CRC-16-CCITT with a selectable seed.</summary>
    public class Crc16Ccitt
    {
        // x16 + x12 + x5 + 1
        const ushort poly = 0x1021;
        ushort[] table = new ushort[256];
        ushort initialValue;

        /// <summary>Compute the checksum from the bytes provided.</summary>
        /// <param name="bytes">The sequence of bytes to process for checksum calculation.</param>
        /// <returns>A word value with the checksum for the given bytes.</returns>
        public ushort ComputeChecksum(byte[] bytes)
        {
            var crc = initialValue;
            for(int i=0; i<bytes.Length; ++i)
            {
                // Table-driven MSB-first step: the high byte of crc xor the input byte selects the
                // entry, and the shift drops the high byte.
                crc = (ushort) ((crc << 8) ^ table[(crc >> 8) ^ (0xFF & bytes[i])]);
            }
            return crc;
        }

        /// <summary>Compute the checkum from the bytes provided.</summary>
        /// <param name="bytes">The sequence of bytes to process for checksum calculation.</param>
        /// <returns>A sequence of two bytes with the checksum for the bytes provided.</returns>
        public byte[] ComputeChecksumBytes(byte[] bytes)
        {
            ushort crcFull = ComputeChecksum(bytes);
            // BitConverter uses host byte order, so on little-endian hosts the low byte comes
            // first.
            return BitConverter.GetBytes(crcFull);
        }

        /// <summary>
        /// Create a CRC16 CCITT implementation to compute checksums of byte arrays.
        /// </summary>
        /// <param name="initialValue">the initial value to seed the checksum computation</param>
        public Crc16Ccitt(InitialCrcValue initialValue)
        {
            // Seeds every ComputeChecksum call; the table does not depend on the seed.
            this.initialValue = (ushort) initialValue;
            ushort temp, a;
            for (int i = 0; i < table.Length; ++i)
            {
                temp = 0;
                // Each entry is the CRC of byte i shifted into the top 8 bits and run through 8
                // shift steps with poly 0x1021.
                a = (ushort) (i << 8);
                for (int j = 0; j < 8; ++j)
                {
                    if (((temp ^ a) & 0x8000) != 0)
                    {
                        temp = (ushort)((temp << 1) ^ poly);
                    }
                    else
                    {
                        temp <<= 1;
                    }
                    a <<= 1;
                }
                table[i] = temp;
            }
        }
    }
}
