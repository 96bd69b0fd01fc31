/*
 * Attribute that records a data type for a value, which reflection code reads through DataType.
 */
using System;

    public class ValueDataTypeAttribute : Attribute
    {
        private Type type;

        public ValueDataTypeAttribute(Type type)
        {
            this.type = type;
        }

        public Type DataType
        {
            get
            {
                return this.type;
            }
        }
    }
