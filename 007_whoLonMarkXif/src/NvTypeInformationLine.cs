/*
 * Type information line of a network-variable section: a type index from 0 to 255, a literal "*"
 * field and an element count from 1 to 256. NvSection uses the element count as the number of
 * characteristics lines to read next.
 */
namespace who.LonMark.Xif
{
    public class NvTypeInformationLine : FieldLine
    {
        public NvTypeInformationLine()
        {
            Fields.AddRange(new Field[]
            {
                // Field title                          Minimum     Maximum
                new Field("SNVT Index", 0, 255),
                new StringField("Asterisk") { StringValue = "*" },
                new Field("Element count", 1, 256),
            });
        }

        public Field SnvtIndex { get { return Fields[0]; } }
        public Field ElementCount { get { return Fields[2]; } }
    }
}
