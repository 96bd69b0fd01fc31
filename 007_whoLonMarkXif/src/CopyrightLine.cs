/*
 * A verbatim line; its text is stored and written back unchanged.
 */
namespace who.LonMark.Xif
{
    public class CopyrightLine : VerbatimLine
    { }
}
