/*
 * Text start line for network-variable sections: the base TextStartLine built with 4095, plus an
 * array-size field that requires version 2.0. ArraySize reads position 5, so the base must supply
 * exactly five fields.
 */
using System;

namespace who.LonMark.Xif
{
    public class NvTextStartLine : TextStartLine
    {
        public NvTextStartLine() : base(4095)
        {
            Fields.Add(new Field("Array size") { MinimumVersion = new Version(2, 0) });
        }

        public Field ArraySize { get { return Fields[5]; } }
    }
}
