/*
 * A verbatim line whose value starts as the wildcard asterisk.
 */
namespace who.LonMark.Xif
{
    public class AsteriskLine : VerbatimLine
    {
        public AsteriskLine() 
        {
            Value = Line.WildCard;
        }
    }
}
