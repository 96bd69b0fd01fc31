/*
 * Attribute that attaches a fixed string to a member, which reflection code reads through Value.
 */
using System;

    public class StringValueAttribute : Attribute
    {
        private string m_str;

        public StringValueAttribute(string str)
        {
            this.m_str = str;
        }

        public string Value
        {
            get
            {
                return this.m_str;
            }
        }
    }
