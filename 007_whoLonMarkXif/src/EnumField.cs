/*
 * Stores an enum-valued field as its integer raw value, with bounds taken from the enum's declared
 * values. The non-generic EnumField is a common base type; the generic subclass computes Minimum
 * and Maximum and converts between TEnum, its integer and its member name.
 */
using System;

namespace who.LonMark.Xif
{
    public class EnumField : Field
    {
        public EnumField(String name) : base(name) { }
    }

    public class EnumField<TEnum> : EnumField where TEnum : struct
    {
        public EnumField(String name, int minimum)
            : base(name)
        {
            // min starts at the given floor and max at 0, and both only widen: enum values 1 to 3
            // with floor 1 give 1..3, with floor 0 give 0..3.
            int min = minimum;
            int max = 0;
            foreach (var value in Enum.GetValues(typeof(TEnum)))
            {
                var rawValue = Convert.ToInt32(value);
                if (rawValue < min)
                {
                    min = rawValue;
                }
                if (rawValue > max)
                {
                    max = rawValue;
                }
            }
            Minimum = min;
            Maximum = max;
        }

        public EnumField(String name) : this(name, 0) { }

        public virtual TEnum Value
        {
            // Boxes the int and unboxes it as TEnum, which works only when TEnum's underlying type
            // is int.
            get { return (TEnum)(Object)RawValue; }
            set { RawValue = Convert.ToInt32(value); }
        }

        public override string StringValue
        {
            get { return Value.ToString(); }
            set { Value = (TEnum)Enum.Parse(typeof(TEnum), value); }
        }
    }
}
