/*
 * Consumes a run of whitespace-only lines as one element, recording how many it absorbed, and
 * writes them back as line breaks.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace who.LonMark.Xif
{
    public class BlankLine : Line
    {
        public BlankLine() { Count = 1; }

        public override void Read(IList<String> lines, ref int index)
        {
            int count = 0;
            while (index < lines.Count && lines[index].Trim().Length == 0)
            {
                count++;
                index++;
            }
            // Reading stops at the first non-blank line or the end of the list; no match throws
            // with index unchanged.
            if (count == 0)
            {
                throw new ParseLineException("", this, "Blank line(s) required.");
            }
            Count = count;
        }

        public int Count { get; set; }

        public override String ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Starts at 1, so Count 3 gives two line breaks and Count 1 an empty string.
            for (int i = 1; i < Count; ++i)
            {
                sb.AppendLine();
            }
            return sb.ToString();
        }
    }
}
