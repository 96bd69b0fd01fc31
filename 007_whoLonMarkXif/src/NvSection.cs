/*
 * Represents a network-variable section. It has four fixed lines (text start, second text line,
 * self-documentation and type information) followed by one characteristics line per element. Read
 * first drops characteristics lines left from an earlier read, then lets the base class read the
 * four fixed lines. It then reads as many characteristics lines as the element count parsed from
 * the type information line.
 */
using System.Collections.Generic;

namespace who.LonMark.Xif
{
    public class NvSection : Section
    {
        public const string Start = "VAR";

        public NvSection()
        {
            Lines.AddRange(new Line[]
            {
                new NvTextStartLine(),
                new NvTextSecondLine(),
                new NvSelfDocumentationLine(),
                new NvTypeInformationLine(),
            });
        }

        public override void Read(IList<string> lines, ref int index)
        {
            // This must run before base.Read. Otherwise the base would also try to read the old
            // characteristics lines as part of the fixed lines.
            RemoveCharacteristicsLines(); // Handle updating characteristics lines.

            base.Read(lines, ref index);

            // Read the characteristics lines.
            for (int i = 0; i < NvTypeInformationLine.ElementCount.RawValue; i++)
            {
                // The loop bound comes from the type information line parsed just above; for
                // example, an element count of 3 consumes the next three lines.
                NvCharacteristicsLine nvCharacteristicsLine = new NvCharacteristicsLine();
                nvCharacteristicsLine.Parse(lines[index]);
                Lines.Add(nvCharacteristicsLine);
                index++;
            }
        }

        /// <summary>
        /// Clears any characteristics lines that have already been read.
        /// </summary>
        public void RemoveCharacteristicsLines()
        {
            // Handle updating characteristics lines.
            if (Lines.Count > 4)
            {
                // Positions 0–3 hold the fixed lines and are kept; everything after them is a
                // characteristics line.
                Lines.RemoveRange(4, Lines.Count - 4);
            }
        }

        public NvTextStartLine NvTextStartLine { get { return Lines[0] as NvTextStartLine; } }
        public NvTextSecondLine NvTextSecondLine { get { return Lines[1] as NvTextSecondLine; } }
        public NvSelfDocumentationLine NvSelfDocumentationLine { get { return Lines[2] as NvSelfDocumentationLine; } }
        public NvTypeInformationLine NvTypeInformationLine { get { return Lines[3] as NvTypeInformationLine; } }

        /// <summary>
        /// The section name is the programmatic name field of the text start line.
        /// </summary>
        public override string Name { get { return NvTextStartLine.ProgrammaticName.StringValue; } }
    }
}
