/*
 * Second text line of a tag section: thirteen fields, of which only the second, the bindable flag,
 * is variable. The rest are constants whose two numbers are equal, at 0, 1 or 63. Only
 * TagIsBindable is exposed, read from position 1.
 */
namespace who.LonMark.Xif
{
    public class TagTextSecondLine : FieldLine
    {
        public TagTextSecondLine()
        {
            Fields.AddRange(new Field[]
            {
                // Field title                     Value                  Range
                new Field("Zero", 0, 0),
                new BooleanField("Tag is bindable"),
                new Field("63", 63, 63),
                new Field("One", 1, 1),
                new Field("Zero", 0, 0),
                new Field("One", 1, 1),
                new Field("Zero", 0, 0),
                new Field("One", 1, 1),
                new Field("Zero", 0, 0),
                new Field("One", 1, 1),
                new Field("Zero", 0, 0),
                new Field("Zero", 0, 0),
                new Field("Zero", 0, 0),
            });
        }

        public BooleanField TagIsBindable { get { return Fields[1] as BooleanField; } }
    }
}
