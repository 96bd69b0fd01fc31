/*
 * Represents one configuration-file section: a header line followed by any number of content
 * lines. Reading lets the base Section read the header, then takes every following non-blank line
 * as a content line until a blank line or the end of input. Writing emits all lines and then a
 * blank separator. Documentation entries are kept in a separate list and become content lines only
 * when CreateDocumentationEntryLines is called, which replaces any content lines already present.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace who.LonMark.Xif
{
    public class ConfigFileSection : Section
    {
        public const string Start = "FILE";

        public ConfigFileSection()
        {
            DocumentationEntries = new List<CpDocumentationEntry>();
            // Section header line:
            Lines.Add(new ConfigFileHeaderLine());
        }

        public override string Name { get { return ConfigFileHeaderLine.FileName.StringValue; } }
        public ConfigFileHeaderLine ConfigFileHeaderLine { get { return Lines[0] as ConfigFileHeaderLine; } }
        public ConfigFileType ConfigFileType
        {
            // The type is stored in the Index field. The setter also keeps FileType consistent:
            // index 0 gives file type 2, and any other index gives 1. For example, assigning the
            // member whose value is 1 sets Index 1 and FileType 1.
            get { return (ConfigFileType)ConfigFileHeaderLine.Index.RawValue; }
            set
            {
                // Set index:
                ConfigFileHeaderLine.Index.RawValue = (int)value;
                // Set file type:
                ConfigFileHeaderLine.FileType.RawValue = ((int)value == 0) ? 2 : 1;
            }
        }
        public List<CpDocumentationEntry> DocumentationEntries { get; private set; }

        /// <summary>
        /// Matches only content lines, so removing by this predicate keeps the header at Lines[0].
        /// </summary>
        private static Predicate<Line> matcher = l => l as ConfigFileContentLine != null;

        public override void Read(IList<string> lines, ref int index)
        {
            base.Read(lines, ref index);
            // A whitespace-only line ends the section and is not consumed, so index is left
            // pointing at it for the caller.
            while (index < lines.Count && lines[index].Trim().Length > 0)
            {
                ConfigFileContentLine line = new ConfigFileContentLine() { RawValue = lines[index] };
                line.Parse(lines[index]);
                Lines.Add(line);
                index++;
            }
        }

        public override void Write(StreamWriter stream)
        {
            base.Write(stream);
            stream.WriteLine(); // Blank line at the end of each section.
        }

        public void CreateDocumentationEntryLines()
        {
            // Old content lines are removed first so repeated calls do not pile up duplicates. The
            // "1.1;" line always comes first, followed by one line per entry in list order.
            Lines.RemoveAll(matcher);
            Lines.Add(new ConfigFileContentLine() { StringValue = "1.1;" });
            foreach (CpDocumentationEntry docEntry in DocumentationEntries)
            {
                Lines.Add(new ConfigFileContentLine() { StringValue = docEntry.ToString() });
            }
        }
    }
}
