/*
 * Base layout for a five-column header row: type and name as text, then an index bounded by a
 * subclass-supplied maximum and two rates bounded 0 to 250. The constructor is protected, so only
 * subclasses choose maxIndex; properties read fixed positions in Fields.
 */
using System;
using System.Collections.Generic;

namespace who.LonMark.Xif
{
    public class TextStartLine : FieldLine
    {
        protected TextStartLine(int maxIndex) {
            Fields.AddRange(new Field[] {
                                   new StringField("Type"),
                                   new StringField("Name"),
                                   new Field("Index", 0, maxIndex),
                                   new Field("Average rate", 0, 250),
                                   new Field("Maximum rate", 0, 250)
                               });
        }

        /// <summary>
        /// Columns 0 and 1 are StringFields; FieldLine splits on spaces, so neither can contain
        /// one.
        /// </summary>
        public StringField Type
        {
            get { return Fields[0] as StringField; }
        }

        public StringField ProgrammaticName
        {
            get { return Fields[1] as StringField; }
        }

        public Field Index
        {
            get { return Fields[2]; }
        }

        public Field AverageRate
        {
            get { return Fields[3]; }
        }

        public Field MaximumRate
        {
            get { return Fields[4]; }
        }
    }
}
