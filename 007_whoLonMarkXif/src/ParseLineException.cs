/*
 * Exception for a rejected line; its message names the line's type, the reason and the offending
 * text in double brackets.
 */
using System;

namespace who.LonMark.Xif
{
    public class ParseLineException : System.Exception
    {
        public ParseLineException(String s, Line line, string message)
            : base(String.Format("Line parse error for {0}: {1} [[{2}]]",
                                  line.GetType().Name, message, s))
        { }
    }
}
