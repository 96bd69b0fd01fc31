/*
 * Handles the device-level self-documentation string from the file header. Its interoperable form
 * is "&", a two-part version, "@", a comma-separated list of functional blocks, and optional text
 * after ";". ParseValue, which the base class runs whenever Value changes, splits that string into
 * Version, FunctionalBlocks and Text. UpdateValue rebuilds Value from those properties. A string
 * that does not start with "&" is marked non-interoperable, and UpdateValue then leaves Value as
 * it is.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace who.LonMark.Xif
{
    public class DeviceSelfDocumentationLine : SelfDocumentationLine
    {
        internal const string Start = "&";
        internal const string At = "@";
        internal const string FunctionalBlockSeparator = ",";

        public DeviceSelfDocumentationLine()
        {
            // The list is created once here; ParseValue clears and refills it rather than
            // replacing it.
            FunctionalBlocks = new List<FunctionalBlock>();
        }

        public List<FunctionalBlock> FunctionalBlocks { get; private set; }

        /// <summary>
        /// Example: Version 3.4, a block with Key 0 and Name "nodeObject", a block with Key 1,
        /// ArrayCount 2 and Name "lamp", and Text "Demo" give "&amp;3.4@0nodeObject,1[2]lamp;Demo".
        /// Assigning Value at the end re-runs ParseValue through the base setter, so
        /// FunctionalBlocks is rebuilt as new objects parsed from the string just written.
        /// </summary>
        public override void UpdateValue()
        {
            StringBuilder sb = new StringBuilder();
            if (IsInteroperable)
            {
                sb.Append(Start);
                sb.Append(Version.ToString(2));
                sb.Append(At);
                foreach (FunctionalBlock functionalBlock in FunctionalBlocks)
                {
                    sb.Append(functionalBlock.Key);
                    // The array size is written only for counts above 1. A count of 1 or 0
                    // produces no brackets, and both read back as ArrayCount 0.
                    if (functionalBlock.ArrayCount > 1)
                    {
                        sb.AppendFormat("[{0}]", functionalBlock.ArrayCount);
                    }
                    sb.Append(functionalBlock.Name);
                    sb.Append(FunctionalBlockSeparator);
                }
                // Remove last separator:
                sb.Remove(sb.Length - 1, 1);
                // Add text, if any:
                if (!string.IsNullOrEmpty(Text))
                {
                    sb.Append(TextSeparator);
                    sb.Append(Text);
                }
                Value = sb.ToString();
            }
        }

        protected override void ParseValue()
        {
            IsInteroperable = Value.StartsWith(Start);
            FunctionalBlocks.Clear();
            if (IsInteroperable)
            {
                // Without an "@" after the first character, only IsInteroperable is set and
                // FunctionalBlocks stays empty. Version and Text keep their earlier values.
                int atIndex = Value.IndexOf(At);
                if (atIndex > 0)
                {
                    // The version is the text between "&" and "@", for example "3.4" in
                    // "&3.4@...".
                    Version = new Version(Value.Substring(1, atIndex - 1));
                    // Text is taken only when the split gives exactly two parts. Text containing
                    // another ";" gives three parts and is not taken, and when no ";" is present
                    // Text keeps its earlier value.
                    string[] sdParts = Value.Substring(atIndex + 1).Split(new string[] { TextSeparator }, StringSplitOptions.RemoveEmptyEntries);

                    if (sdParts.Length == 2)
                    {
                        Text = sdParts[1];
                    }

                    string[] functionalBlockParts = sdParts[0].Split(new string[] { FunctionalBlockSeparator }, StringSplitOptions.RemoveEmptyEntries);
                    FunctionalBlock functionalBlock;
                    foreach (string functionalBlockPart in functionalBlockParts)
                    {
                        functionalBlock = new FunctionalBlock();
                        int start = functionalBlockPart.Length;
                        // Leading digits accumulate into Key; for example, "12lamp" gives 1, then
                        // 12. If the whole part is digits, start stays at the end and no name is
                        // set.
                        for (int i = 0; i < functionalBlockPart.Length; i++)
                        {
                            if (Char.IsDigit(functionalBlockPart, i))
                            {
                                functionalBlock.Key = functionalBlock.Key * 10 + (functionalBlockPart[i] - '0');
                            }
                            else
                            {
                                start = i;
                                break;
                            }
                        }
                        // For "1[2]lamp", start is 1 and "]" is at 3, so the count is "2" and the
                        // name begins at 4 with "lamp". For "1[3" with no closing bracket, the
                        // count runs to the end of the part, giving 3 and no name.
                        if (start < functionalBlockPart.Length && functionalBlockPart[start] == '[')
                        {
                            int end = functionalBlockPart.IndexOf(']', start);
                            if (end < 0)
                            {
                                end = functionalBlockPart.Length;
                                for (int i = start + 1; i < functionalBlockPart.Length; i++)
                                {
                                    if (!Char.IsDigit(functionalBlockPart[i]))
                                    {
                                        end = i;
                                        break;
                                    }
                                }
                            }
                            if (Int32.TryParse(functionalBlockPart.Substring(start + 1, end - start - 1), out int arrayElementCount))
                            {
                                functionalBlock.ArrayCount = arrayElementCount;
                            }
                            else
                            {
                                // A count that is not an integer, such as in "1[]lamp", makes the
                                // whole line unparseable.
                                throw new ParseLineException(Value, this, "Invalid self-documentation string: Array element count invalid.");
                            }
                            start = end + 1;
                        }
                        // When nothing follows the key or bracket, Name stays null.
                        if (functionalBlockPart.Length > start)
                        {
                            functionalBlock.Name = functionalBlockPart.Substring(start);
                        }
                        FunctionalBlocks.Add(functionalBlock);
                    }
                }
            }
        }

        /// <summary>
        /// A plain holder for one parsed block. ArrayCount stays 0 when the text had no bracket.
        /// </summary>
        public class FunctionalBlock
        {
            public int Key { get; set; }
            public string Name { get; set; }
            public int ArrayCount { get; set; }
        }
    }
}
