using System;
using System.Collections.Generic;
using System.Text;

namespace who.LonMark.Xif
{
    /// <summary>
    /// Self-documentation line kept as one raw string; subclasses parse it into fields and rebuild
    /// it.
    /// </summary>
    public class SelfDocumentationLine : Line
    {
        internal const string TextSeparator = ";";

        private string _value;

        public bool IsInteroperable { get; set; }
        public Version Version { get; set; }
        public string Text { get; set; }

        public override void Read(IList<string> lines, ref int index)
        {
            // You can have null sdesc string.
            if (lines[index].Trim() == "*")
            {
                Value = null;
                index++;
                return;
            }

            string line; // Loop variable.

            StringBuilder sb = new StringBuilder();
            // Continuation lines each begin with a quote, which is removed before the pieces are
            // joined with no separator; it assumes a line without a quote follows, or indexing
            // runs past the end.
            while ((line = lines[index]).StartsWith("\""))
            {
                sb.Append(line.Substring(1));
                index++;
            }
            Value = sb.ToString();        
        }

        public string Value
        {
            get { return _value; }
            set
            {
                // Parsing runs only when the value changes, so setting the same string again does
                // not reset parsed fields.
                if (value != _value)
                {
                    _value = value;
                    ParseValue();
                }
            }
        }

        /// <summary>
        /// Parses the Value property into the fields of this instance.
        /// </summary>
        protected virtual void ParseValue()
        {

        }

        /// <summary>
        /// Updates the Value property from the fields of this instance.
        /// </summary>
        public virtual void UpdateValue()
        {

        }

        public override string ToString()
        {
            // We read this value as a string prior to parsing, and kept
            // the raw value the same.
            if (Value == null)
            {
                return "*";
            }

            StringBuilder sb = new StringBuilder();
            // Splits into chunks of 60 characters, one quoted line each, so a 130-character value
            // gives chunks of 60, 60 and 10.
            for (int i = 0; i < Value.Length; i += 60)
            {
                int count = Math.Min(60, Value.Length - i);
                sb.AppendFormat(@"""{0}{1}", Value.Substring(i, count), Environment.NewLine);
            }
            // Drops the final newline because the section writer adds its own; an empty value
            // writes nothing.
            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - Environment.NewLine.Length, Environment.NewLine.Length);
            }
            return sb.ToString();
        }
    }
}
