/*
 * Text start line for tags: the base TextStartLine built with 14, plus a constant zero field that
 * requires version 2.0.
 */
using System;

namespace who.LonMark.Xif
{
    public class TagTextStartLine : TextStartLine
    {
        public TagTextStartLine() : base(14)
        {
            Fields.Add(new Field("Zero", 0, 0) { MinimumVersion = new Version(2, 0) });
        }
    }
}
