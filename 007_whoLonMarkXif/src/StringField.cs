/*
 * A field holding free text: Parse and StringValue store the token as is, and ToString returns it,
 * null until set.
 */
using System;

namespace who.LonMark.Xif
{
    public class StringField : Field
    {
        private String _value;

        public StringField(String name) : base(name) { }

        public override void Parse(String s) { StringValue = s; }
        public override String ToString() { return StringValue; }

        public override string StringValue
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
    }
}
