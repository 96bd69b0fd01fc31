/*
 * Maps a boolean onto a field bounded 0 to 1; any nonzero raw value reads as true, and text goes
 * through Boolean.Parse.
 */
using System;

namespace who.LonMark.Xif
{
    public class BooleanField : Field
    {
        public BooleanField(String name) : base(name, 0, 1) { }

        public bool Value
        {
            get { return RawValue != 0; }
            set { RawValue = value ? 1 : 0; }
        }

        public override String StringValue {
            get { return Value.ToString(); }
            set { Value = Boolean.Parse(value); }
        }
    }
}
