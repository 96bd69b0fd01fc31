/*
 * A single-field header line for a value section. It requires version 4.0 or later, and its
 * keyword defaults to "NVVAL", which matches NciValueSection.Start.
 */
using System;

namespace who.LonMark.Xif
{
    public class NciValueHeaderLine : FieldLine
    {
        public NciValueHeaderLine()
        {
            Fields.AddRange(new Field[]
            {
                // Field title                            Minimum     Maximum
                new StringField("SectionType") { MinimumVersion = new Version(4, 0) },
            });
            // Default values
            (Fields[0] as StringField).StringValue = "NVVAL";
        }

        public StringField SectionType { get { return Fields[0] as StringField; } }
    }
}
