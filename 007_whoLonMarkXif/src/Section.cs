/*
 * Base for all XIF sections: an ordered list of line objects that reads, writes and prints itself
 * line by line. Subclasses fill Lines in their constructors, and the base Read then passes the
 * shared index to each line in order. Write and ToString both emit one text line per Line object
 * through its ToString.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace who.LonMark.Xif
{
    public class Section
    {
        public virtual void Read(IList<string> lines, ref int index)
        {
            // A section with no lines still consumes one input line, so loops that call Read keep
            // moving forward.
            if (Lines.Count == 0)
            {
                index++;
                return;
            }
            foreach (Line line in Lines)
            {
                line.Read(lines, ref index);
            }
        }

        public Section()
        {
            Lines = new List<Line>();
        }

        public List<Line> Lines { get; private set; }

        /// <summary>
        /// A placeholder for sections that do not override Name; the subclasses here override it.
        /// </summary>
        public virtual string Name { get { return "[You should not see this.]"; } }

        public virtual void Write(StreamWriter stream)
        {
            foreach (Line line in Lines)
            {
                // WriteLine with an object writes its ToString, so each line class controls its
                // own text, including multi-line output.
                stream.WriteLine(line);
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Line line in Lines)
            {
                sb.AppendLine(line.ToString());
            }
            return sb.ToString();
        }
    }
}
