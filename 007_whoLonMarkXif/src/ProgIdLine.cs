/*
 * Validates and stores a colon-separated program ID line, writing it back unchanged.
 */
using System;

namespace who.LonMark.Xif
{
    public class ProgIdLine : Line
    {
        public override void Parse(string line)
        {
            String iso9141Words = line.Replace(":", "");
            // Requires 23 characters in all and 16 once colons are removed, so exactly seven
            // colons; their positions and the other characters are not checked.
            if (line.Length != (8*3-1) || iso9141Words.Length != (8*2))
            {
                throw new ParseLineException(line, this, "Expected Program ID.");
            }
            ProgramId = line;
        }

        public String ProgramId { get; set; }

        public override String ToString() { return ProgramId; }
    }
}
