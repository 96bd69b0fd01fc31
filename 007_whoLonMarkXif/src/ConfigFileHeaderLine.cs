/*
 * Defines the header line of a configuration-file section as five fields, each requiring format
 * version 4.0 or later: a section keyword, a name, an index limited to 0–2, a file type limited to
 * 1–2, and a length. The keyword defaults to "FILE", which matches ConfigFileSection.Start, and
 * the name has a placeholder default. The properties below fetch fields by fixed position, so
 * reordering the array would silently point them at the wrong field.
 */
using System;

namespace who.LonMark.Xif
{
    public class ConfigFileHeaderLine : FieldLine
    {
        public ConfigFileHeaderLine()
        {
            Fields.AddRange(new Field[]
            {
                // Field title                            Minimum     Maximum
                new StringField("SectionType") { MinimumVersion = new Version(4, 0) },
                new StringField("Name") { MinimumVersion = new Version(4, 0) },
                new Field("Index", 0, 2) { MinimumVersion = new Version(4, 0) },
                new Field("FileType", 1, 2) { MinimumVersion = new Version(4, 0) },
                new Field("Length") { MinimumVersion = new Version(4, 0) },
            });
            // Default values
            (Fields[0] as StringField).StringValue = "FILE";
            (Fields[1] as StringField).StringValue = "MyTemplateFile";
        }

        /// <summary>
        /// The "as" cast yields null rather than throwing if position 0 ever holds something other
        /// than a StringField.
        /// </summary>
        public StringField SectionType { get { return Fields[0] as StringField; } }
        public StringField FileName { get { return Fields[1] as StringField; } }
        public Field Index { get { return Fields[2]; } }
        public Field FileType { get { return Fields[3]; } }
        public Field Length { get { return Fields[4]; } }
    }
}
