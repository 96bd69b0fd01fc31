/*
 * A line made of space-separated tokens, each parsed by the Field at the same position; subclasses
 * fill Fields with their layout, and ToString joins the fields' text with single spaces.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace who.LonMark.Xif
{
    public class FieldLine : Line
    {
        public FieldLine() {
            Fields = new List<Field>();
        }

        public override void Parse(string line)
        {
            String linePreamble = line.TrimStart(new char[] { ' ' });
            String[] tokens = linePreamble.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Token i goes to Fields[i]; more tokens than fields throws
            // ArgumentOutOfRangeException, fewer leaves the trailing fields untouched.
            for (int i = 0; i < tokens.Length; ++i)
            {
                Fields[i].Parse(tokens[i]);
            }
        }

        public List<Field> Fields { get; set; }

        public Field this[int index] { get { return Fields[index]; } }
        
        public int Count { get { return Fields.Count; } }

        public override String ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Field f in Fields)
            {
                sb.AppendFormat("{0} ", f);
            }
            // Trim removes this break along with the last trailing space.
            sb.AppendLine();
            return sb.ToString().Trim();
        }
    }
}
