/*
 * Inherits Line unchanged, so parsing its text stores nothing.
 */
namespace who.LonMark.Xif
{
    public class CommentLine : Line
    { }
}
