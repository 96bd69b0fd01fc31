/*
 * Attribute that stores a display name for a type, which HumanName returns unchanged to reflection
 * readers.
 */
using System;

    public class HumanTypeNameAttribute : Attribute
    {
        private string name;

        public HumanTypeNameAttribute(string name)
        {
            this.name = name;
        }

        public string HumanName
        {
            get
            {
                return this.name;
            }
        }
    }
