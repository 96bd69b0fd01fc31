/*
 * Models one configuration-property documentation entry and turns it into its text form or a byte
 * array. ToString joins the applies-to code, a selector built by GetSelectString, a flag group
 * written as scope digit, "\x" and two hex digits, the index, and, unless the entry is for a CP
 * used as a network variable, the length, dimension and range modifiers, followed by an optional
 * "?" and ";" with any self-documentation text. ToByteArray starts from ToString, cuts everything
 * after the first ";", and replaces the four-character escape with the single flag byte.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace who.LonMark.Xif
{
    public class CpDocumentationEntry
    {
        /// <summary>
        /// The numeric value of the member is what ToString writes as the first comma-separated
        /// field.
        /// </summary>
        public enum DocumentationType
        {
            EntireDevice = 0,
            FunctionalBlock = 1,
            NetworkVariable = 2
        }

        /// <summary>
        /// Every member includes the 0x80 bit, so OR-ing members keeps it. For example, Constant |
        /// ResetRequired is 0x8C and is written as "\x8C".
        /// </summary>
        [FlagsAttribute]
        public enum FlagValues
        {
            NoRestrictions = 0x80,
            FunctionBlockDisabled = 0x81,
            DeviceOffline = 0x82,
            Constant = 0x84,
            ResetRequired = 0x88,
            ManufacturingOnly = 0x90,
            DeviceSpecific = 0xA0,
        }

        internal const string NvStart = "&";
        internal const string SharedDelimiter = "-";
        internal const string DividedDelimiter = "~";
        internal const string SharedIndicesDelimiter = ".";
        internal const string DividedIndicesDelimiter = "/";
        internal const string FlagPrefix = @"\x";
        internal const string RangeModDelimiter = ":";
        internal const string RangeModPairDelimiter = "|";
        internal const string ChangeTypeSpecifier = "?";
        internal const string Terminator = ";";

        /// <summary>
        /// ToString gives "min:max" using the invariant culture, so the decimal point is always "."
        /// whatever the current culture. A null side is left empty; for example, Minimum 0 with
        /// Maximum null gives "0:".
        /// </summary>
        public class RangeModPair
        {
            public float? Minimum { get; set; }
            public float? Maximum { get; set; }

            public override string ToString()
            {
                return string.Format("{0}:{1}", (Minimum.HasValue ? Minimum.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : ""), (Maximum.HasValue ? Maximum.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : ""));
            }
        }

        public CpDocumentationEntry()
        {
            RangeMods = new List<RangeModPair>();
        }

        public DocumentationType AppliesTo { get; set; }

        /// <summary>
        /// GetSelectString picks one of three forms. If LastRangeIndex is negative, it uses
        /// FirstRangeIndex alone. Otherwise, if FirstRangeIndex is negative, it uses the Indices
        /// list. Otherwise it uses the range. IsRangeShared chooses between the shared and divided
        /// delimiters.
        /// </summary>
        public bool IsRangeShared { get; set; }
        public int FirstRangeIndex { get; set; }
        public int LastRangeIndex { get; set; }
        public List<int> Indices { get; set; }

        public int FlagScope { get; set; } // 0 = device, 1 = fb, 2 = nv
        public FlagValues Flags { get; set; }
        public int Index { get; set; }
        public int Length { get; set; }
        public int Dimension { get; set; }
        public List<RangeModPair> RangeMods { get; private set; }
        public string SelfDocText { get; set; }
        public bool IsChangeableType { get; set; }
        /// <summary>
        /// When true, ToString leaves out the length, dimension and range-modifier fields.
        /// </summary>
        public bool IsForCpAsNetworkVariable { get; set; }

        /// <summary>
        /// Examples: FirstRangeIndex 2 and LastRangeIndex 5 give "2-5" when shared and "2~5" when
        /// divided. FirstRangeIndex -1 with Indices {1, 3} gives "1.3" when shared and "1/3" when
        /// divided. If both indices are negative, the first check wins and the negative
        /// FirstRangeIndex is written.
        /// </summary>
        private string GetSelectString()
        {
            StringBuilder sb = new StringBuilder();
            switch (AppliesTo)
            {
                case DocumentationType.NetworkVariable:
                case DocumentationType.FunctionalBlock:
                    if (LastRangeIndex < 0)
                    {
                        sb.Append(FirstRangeIndex);
                    }
                    else if (FirstRangeIndex < 0)
                    {
                        // Create a list
                        foreach (int index in Indices)
                        {
                            sb.AppendFormat("{0}{1}", index, IsRangeShared ? SharedIndicesDelimiter : DividedIndicesDelimiter);
                        }
                        // Remove trailing slash.
                        sb.Remove(sb.Length - 1, 1);
                    }
                    else
                    {
                        // Create a range
                        sb.AppendFormat("{0}{1}{2}", FirstRangeIndex, IsRangeShared ? SharedDelimiter : DividedDelimiter, LastRangeIndex);
                    }
                    break;
                // Whole-device entries have an empty selector, so the text starts with "0,," and
                // the next field follows.
                case DocumentationType.EntireDevice:
                default:
                    break;
            }
            return sb.ToString();
        }

        /// <summary>
        /// A single pair is written without any delimiter. For several pairs, a null entry leaves
        /// an empty slot; for example, pairs 0:10, null and :5 give "0:10||:5". The final delimiter
        /// is trimmed, and an empty list gives "".
        /// </summary>
        private string GetRangeModString()
        {
            StringBuilder sb = new StringBuilder();
            if (RangeMods.Count == 1)
            {
                sb.Append(RangeMods[0]);
            }
            else
            {
                foreach (RangeModPair rangeModPair in RangeMods)
                {
                    if (rangeModPair == null)
                    {
                        sb.AppendFormat("{0}", RangeModPairDelimiter);
                    }
                    else
                    {
                        sb.AppendFormat("{0}{1}", rangeModPair, RangeModPairDelimiter);
                    }
                }
                if (sb.Length > 0)
                {
                    sb.Remove(sb.Length - 1, 1);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Worked example: NetworkVariable (2), FirstRangeIndex 3, LastRangeIndex -1, FlagScope 2,
        /// Flags NoRestrictions (0x80), Index 17, Length 2, Dimension 0, no range mods, not
        /// changeable, no text. This gives "2,3,2\x80,17,2;". Dimension is written only when it is
        /// positive. GetRangeModString is called twice, once for the emptiness test and once for
        /// the value.
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                "{0},{1},{2},{3}{4}{5}{6}{7}{8}",
                (int)AppliesTo,
                GetSelectString(),
                string.Format("{0}{1}{2:X2}", FlagScope, FlagPrefix, (int)Flags),
                Index,
                (IsForCpAsNetworkVariable ? "" : string.Format(",{0}", Length)),
                (IsForCpAsNetworkVariable ? "" : ((Dimension > 0) ? string.Format(",{0}", Dimension) : "")),
                (IsForCpAsNetworkVariable || (string.IsNullOrEmpty(GetRangeModString()))) ? "" : string.Format(",{0}", GetRangeModString()),
                IsChangeableType ? ",?" : "",
                ";" + ((string.IsNullOrEmpty(SelfDocText)) ? "" : SelfDocText)
             );
        }

        /// <summary>
        /// Returns the CP as a byte[], with the self-documentation text removed and the
        /// escaped flag value replaced by its byte.
        /// </summary>
        /// <returns>A byte[] representation of this CP for use by the device to implement the CP.</returns>
        public byte[] ToByteArray()
        {
            String dataString = ToString();
            // Remove the self-documentation text
            int sdocStartIndex = dataString.IndexOf(';');
            // The ";" itself is kept; only the text after the first ";" is dropped. For
            // "2,3,2\x80,17,2;Temp" this leaves "2,3,2\x80,17,2;".
            if (sdocStartIndex >= 0)
            {
                dataString = dataString.Substring(0, sdocStartIndex + 1);
            }
            int escapeStart = dataString.IndexOf(FlagPrefix, StringComparison.InvariantCulture);
            // The two characters after the "\x" prefix are the hex flag digits, for example "80".
            string escapedValue = dataString.Substring(escapeStart + 2, 2);
            byte unescapedValue;
            // If the digits do not parse as hex, TryParse leaves unescapedValue at 0 and that byte
            // is inserted.
            byte.TryParse(escapedValue, System.Globalization.NumberStyles.HexNumber, null, out unescapedValue);
            // ASCII encoding gives one byte per character, so string positions equal list
            // positions and escapeStart can index the list directly.
            List<byte> buf = new List<byte>(Encoding.ASCII.GetBytes(dataString));
            // Drops "\", "x" and the two hex digits, then puts the single byte in their place. For
            // the example above the result is the bytes of "2,3,2", then 0x80, then the bytes of
            // ",17,2;".
            buf.RemoveRange(escapeStart, 4);
            buf.Insert(escapeStart, unescapedValue);
            return buf.ToArray();
        }
    }
}
