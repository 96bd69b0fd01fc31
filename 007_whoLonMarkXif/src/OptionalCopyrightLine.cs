/*
 * Parses and writes a line of optional text followed by "Run on " and a timestamp. Parse splits on
 * that marker, keeps the text before it minus one trailing space, and reads the time with the
 * invariant culture; ToString writes the text, a single space if there is any text, the marker and
 * the time in UTC. A new instance starts with the current local time and no text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace who.LonMark.Xif
{
    public class OptionalCopyrightLine : Line
    {
        internal const String RunOn = "Run on ";
        internal const String DefaultDateFormat = "ddd MMM dd HH:mm:ss yyyy";

        public OptionalCopyrightLine() { TimeStamp = DateTime.Now; }

        public override void Parse(string line)
        {
            // Exactly one marker is required: none, or a second "Run on " later in the line, gives
            // a count other than 2 and throws.
            String[] words = line.Split(new string [] { RunOn }, StringSplitOptions.None);
            if (words.Length != 2)
            {
                throw new ParseLineException(line, this, "Missing Run on.");
            }

            // Only one trailing space is removed, so text ending in two spaces keeps one.
            OptionalInfo = words[0].EndsWith(" ") ? words[0].Remove(words[0].Length-1) : words[0];

            DateTime timeParse;
            CultureInfo usCulture = CultureInfo.InvariantCulture;
            // Accepts full or abbreviated month names and one- or two-digit days; AllowInnerWhite
            // lets extra spaces between parts pass, and AssumeUniversal reads the text as UTC and
            // returns local time, which ToString converts back.
            if (!DateTime.TryParseExact(words[1],
                                        new String[] { "ddd MMMM d HH:mm:ss yyyy",
                                                       "ddd MMMM dd HH:mm:ss yyyy",
                                                       "ddd MMM d HH:mm:ss yyyy",
                                                       DefaultDateFormat },
                                        usCulture, 
                                        System.Globalization.DateTimeStyles.AllowLeadingWhite
                                        | System.Globalization.DateTimeStyles.AllowTrailingWhite
                                        | System.Globalization.DateTimeStyles.AllowInnerWhite
                                        | System.Globalization.DateTimeStyles.AssumeUniversal,
                                        out timeParse))
            {
                throw new ParseLineException(line, this, "Incorrect date time format.");
            }

            TimeStamp = timeParse;
        }

        public override String ToString()
        {
            // Slot 3 holds the separator, so with no text the result starts directly with the
            // marker.
            return String.Format("{0}{3}{1}{2}",
                                 OptionalInfo, RunOn,
                                 TimeStamp.ToUniversalTime().ToString(DefaultDateFormat,
                                                                      CultureInfo.InvariantCulture),
                                 String.IsNullOrEmpty(OptionalInfo) ? "" : " ").Trim();
        }

        public String OptionalInfo { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
