/*
 * Represents a tag section introduced by the "TAG" keyword: two fixed lines, a text start line and
 * a second text line. The base Section reads and writes them. The section name is the programmatic
 * name from the start line.
 */
using System.Collections.Generic;

namespace who.LonMark.Xif
{
    public class TagSection : Section
    {
        public const string Start = "TAG";

        public TagSection()
        {
            Lines.AddRange(new Line[]
            {
                new TagTextStartLine(),
                new TagTextSecondLine(),
            });
        }

        public TagTextStartLine TagTextStartLine { get { return Lines[0] as TagTextStartLine; } }
        public TagTextSecondLine TagTextSecondLine { get { return Lines[1] as TagTextSecondLine; } }

        public override string Name { get { return TagTextStartLine.ProgrammaticName.StringValue; } }
    }
}
