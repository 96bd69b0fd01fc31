/*
 * Stores the line's text, already trimmed by Line.Read, and writes it back unchanged.
 */
using System;

namespace who.LonMark.Xif
{
    public class VerbatimLine : Line
    {
        public override void Parse(string line) { Value = line; }

        public String Value { get; set; }

        public override String ToString() { return Value; }
    }
}
