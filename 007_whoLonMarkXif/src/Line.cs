/*
 * Base for every line type: Read parses the trimmed current line and advances index by one, and
 * subclasses override Parse, or Read to consume several lines.
 */
using System;
using System.Collections.Generic;

namespace who.LonMark.Xif
{
    public class Line
    {
        internal const String WildCard = "*";
        internal const int MaximumLength = 160;

        public virtual void Read(IList<String> lines, ref int index)
        {
            Parse(lines[index].Trim());
            index++;
        }

        public virtual void Parse(String line) { }

        public virtual String Name { get { return GetType().Name; } }
    }
}
