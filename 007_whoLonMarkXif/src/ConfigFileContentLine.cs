/*
 * Holds one line of configuration-file content as either a quoted string or a byte array, and
 * writes it back in one of those two forms. Parse reads a quoted text or a list of hex bytes;
 * ToString prefers BinaryValue when it has bytes and otherwise quotes StringValue. KeepEndComma
 * decides whether the last written byte keeps its trailing separator. Neither method reads or sets
 * RawValue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace who.LonMark.Xif
{
    public class ConfigFileContentLine : Line
    {
        public String RawValue { get; set; }
        public String StringValue { get; set; }
        public Byte[] BinaryValue { get; set; }
        public bool KeepEndComma { get; set; }

        /// <summary>
        /// Invariant culture keeps hex parsing independent of the machine's locale.
        /// </summary>
        private IFormatProvider NumberFormat {  get { return CultureInfo.InvariantCulture.NumberFormat; } }

        public override void Parse(string line)
        {
            // A leading quote means text: everything up to the next quote, or to the end if none,
            // becomes StringValue, and BinaryValue is left as it was.
            if (line.StartsWith("\""))
            {
                int end = line.IndexOf("\"", 1);
                if (end < 0)
                {
                    end = line.Length;
                }
                StringValue = line.Substring(1, end - 1);
                return;
            }

            // Strips both 0x and \x prefixes, then splits on commas and spaces, so "0x01, 0x02"
            // gives tokens 01 and 02.
            String cleaned = line.Trim().Replace("0x", "").Replace("\\x", "");
            List<String> bytes = new List<String>(cleaned.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries));
            bytes.RemoveAll((string str) => { return str.Trim().Length == 0; });

            // A single token is read as packed hex: "ABC" becomes "0ABC", giving bytes 0x0A and
            // 0xBC.
            if (bytes.Count == 1)
            {
                // An odd-length token is given a leading zero so it splits into whole bytes.
                if (bytes[0].Length % 2 != 0)
                {
                    bytes[0] = "0" + bytes[0];
                }
                BinaryValue = new byte[bytes[0].Length / 2];
                for (int i = 0; i < bytes[0].Length; i += 2)
                {
                    byte parse;
                    if (!byte.TryParse(bytes[0].Substring(i, 2), NumberStyles.HexNumber, NumberFormat, out parse))
                    {
                        throw new ParseLineException(line, this, "Invalid characters in binary line");
                    }
                    BinaryValue[i / 2] = parse;
                }
            }
            else
            {
                // Each token must fit one byte, so "100" fails TryParse and throws; with no tokens
                // at all this yields an empty array.
                BinaryValue = new byte[bytes.Count];
                for (int i = 0; i < bytes.Count; ++i)
                {
                    byte parse;
                    if (!byte.TryParse(bytes[i], NumberStyles.HexNumber, NumberFormat, out parse))
                    {
                        throw new ParseLineException(line, this, "Invalid characters in binary line");
                    }
                    BinaryValue[i] = parse;
                }
            }
        }

        public override String ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (BinaryValue != null && BinaryValue.Length > 0)
            {
                int column = 0;
                foreach (Byte b in BinaryValue)
                {
                    // Each entry is six characters wide, so a line break comes after every ten
                    // bytes, when column reaches 60.
                    if (column >= 58)
                    {
                        sb.AppendLine();
                        column = 0;
                    }
                    sb.AppendFormat("0x{0:X2}, ", b);
                    column += 6;
                }
                if (!KeepEndComma)
                {
                    // Drops the final comma and space.
                    sb.Remove(sb.Length - 2, 2);
                }
            }
            else
            {
                sb.AppendFormat("\"{0}\"", StringValue);
            }

            return sb.ToString();
        }
    }
}
