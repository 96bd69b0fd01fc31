/*
 * Parses and rebuilds the self-documentation string of a network variable. The first character
 * tells three forms apart. "@" marks an interoperable member reference: a block index or range,
 * "|" for a standard or "#" for a user profile, a member number, an optional array size and "?",
 * then optional text after ";". "&" marks a configuration-property entry. Anything else is free
 * text, except that a leading "!" or "\" is rejected. ParseValue fills the properties from Value,
 * and UpdateValue writes them back, rebuilding the "&" form from CpDocumentationEntry.
 */
using System;
using System.Text;

namespace who.LonMark.Xif
{
    public class NvSelfDocumentationLine : SelfDocumentationLine
    {
        internal readonly string[] NotAllowedAsStart = { "!", @"\" };
        internal const string Start = "@";
        internal const string CpStart = "&";
        internal const string StandardProfileSelector = "|";
        internal const string UserProfileSelector = "#";
        internal const string TypeChangeSpecifier = "?";
        internal const string RangeSeparator = "-";

        public CpDocumentationEntry CpDocumentationEntry { get; set; }

        /// <summary>
        /// Assigned only when parsing a string that does not start with "@", so parsing an "@"
        /// string leaves its earlier value.
        /// </summary>
        public bool IsConfigurationProperty { get; set; }
        public bool IsStandardProfile { get; set; }
        public int FunctionalBlockIndex { get; set; }
        public int FunctionalBlockEndIndex { get; set; }
        public int MemberNumber { get; set; }
        public int ArrayCount { get; set; }
        public bool IsChangeableType { get; set; }

        protected override void ParseValue()
        {
            String data = Value;

            IsInteroperable = data.StartsWith(Start);
            if (!IsInteroperable)
            {
                IsConfigurationProperty = data.StartsWith(CpStart);

                if (!IsConfigurationProperty)
                {
                    // Check for invalid starting characters.
                    foreach (string startToCheck in NotAllowedAsStart)
                    {
                        if (data.StartsWith(startToCheck))
                        {
                            throw new ParseLineException(data, this, "Line starts with a character that is not allowed for NV self-documentation start.");
                        }
                    }
                }
            }
            else
            {
                // All three positions are searched from the start of the whole string, so a "-",
                // "|" or "#" inside the text can also be found when no earlier one exists.
                int rangeIndex = data.IndexOf(RangeSeparator);
                int standardProfileIndex = data.IndexOf(StandardProfileSelector);
                int userProfileIndex = data.IndexOf(UserProfileSelector);

                // Standard profile means a "|" exists and comes before any "#". For "@0|4", "|" is
                // at 2 and "#" is absent, so the profile is standard.
                IsStandardProfile = (standardProfileIndex > 0) && ((userProfileIndex < 0) || (standardProfileIndex < userProfileIndex));
                // The selector position ends the block part. With neither "|" nor "#" present this
                // is -1, and the Substring calls below throw ArgumentOutOfRangeException.
                int functionalBlockEndIndex = IsStandardProfile ? standardProfileIndex : userProfileIndex;

                // -1 means no range; UpdateValue writes the end index only when it is 0 or more.
                FunctionalBlockEndIndex = -1;
                // For "@2-5|7", "-" is at 2 and "|" at 4, so the block is 2 and the end is 5. A
                // "-" after the selector is not treated as a range.
                if ((rangeIndex > 0) && (rangeIndex < functionalBlockEndIndex))
                {
                    FunctionalBlockIndex = int.Parse(data.Substring(1, rangeIndex - 1));
                    FunctionalBlockEndIndex = int.Parse(data.Substring(rangeIndex + 1, functionalBlockEndIndex - rangeIndex - 1));
                }
                else
                {
                    FunctionalBlockIndex = int.Parse(data.Substring(1, functionalBlockEndIndex - 1));
                }

                int start = functionalBlockEndIndex + 1;
                int arrayStart = data.IndexOf("[", start);
                int typeChangeStart = data.IndexOf(TypeChangeSpecifier, start);
                int commentStart = data.IndexOf(TextSeparator, start);

                // A "[" or "?" that appears only after the ";" belongs to the text and is ignored.
                if ((arrayStart > 0) && (commentStart > 0) && (arrayStart > commentStart))
                {
                    arrayStart = -1;
                }

                if ((typeChangeStart > 0) && (commentStart > 0) && (typeChangeStart > commentStart))
                {
                    typeChangeStart = -1;
                }

                // The member number ends at the first of array bracket, "?", ";" or end of string.
                // For "@0|4[3]?;Temp", start is 3 and "[" is at 4, so the member is 4. The array
                // count then becomes 3, "?" at 7 marks a changeable type, and Text becomes "Temp".
                int end = (arrayStart >= 0) ? arrayStart : (typeChangeStart >= 0) ? typeChangeStart : (commentStart >= 0) ? commentStart : data.Length;

                if (Int32.TryParse(data.Substring(start, end - start), out int memberNumber))
                {
                    MemberNumber = memberNumber;
                    if (arrayStart > 0)
                    {
                        int arrayEnd = data.IndexOf("]", arrayStart);
                        if (arrayEnd < 0)
                        {
                            throw new ParseLineException(data, this, "Closing bracket not found for array size");
                        }
                        // A non-numeric count between the brackets makes int.Parse throw
                        // FormatException.
                        ArrayCount = int.Parse(data.Substring(arrayStart + 1, arrayEnd - arrayStart - 1));
                    }
                    IsChangeableType = typeChangeStart > 0;
                }
                else
                {
                    // A member part that is not an integer turns the line back into
                    // non-interoperable, although the block and profile values set above stay.
                    IsInteroperable = false;
                }

                // When no ";" follows the selector, Text keeps its earlier value.
                if (commentStart > 0)
                {
                    Text = data.Substring(commentStart + 1);
                }
            }
        }

        public override void UpdateValue()
        {
            // Without a CpDocumentationEntry, the value as read is kept.
            if (IsConfigurationProperty)
            {
                if (CpDocumentationEntry != null)
                {
                    Value = CpStart + CpDocumentationEntry.ToString();
                }
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                if (IsInteroperable)
                {
                    sb.Append(Start);
                    sb.Append(FunctionalBlockIndex);
                    if (FunctionalBlockEndIndex >= 0)
                    {
                        sb.Append(RangeSeparator);
                        sb.Append(FunctionalBlockEndIndex);
                    }
                    if (IsStandardProfile)
                    {
                        sb.Append(StandardProfileSelector);
                    }
                    else
                    {
                        sb.Append(UserProfileSelector);
                    }
                    sb.Append(MemberNumber);
                    if (ArrayCount > 0)
                    {
                        sb.AppendFormat("[{0}]", ArrayCount);
                    }
                    if (IsChangeableType)
                    {
                        sb.Append(TypeChangeSpecifier);
                    }
                    if (!string.IsNullOrEmpty(Text))
                    {
                        sb.Append(TextSeparator);
                        sb.Append(Text);
                    }
                    Value = sb.ToString();
                }
            }
        }
    }
}
