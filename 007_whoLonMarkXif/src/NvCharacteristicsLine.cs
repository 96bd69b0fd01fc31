/*
 * Describes one characteristics line of a network variable: data type, bit-field offset 0–7, size
 * 0–31, signed flag and array size 0–31. NvSection reads one of these lines per element after the
 * type information line. The properties map to fixed field positions.
 */
namespace who.LonMark.Xif
{
    public class NvCharacteristicsLine : FieldLine
    {
        public NvCharacteristicsLine()
        {
            Fields.AddRange(new Field[]
            {
                // Field title                            Minimum     Maximum
                new EnumField<NvDataType>("Data Type"),
                new Field("Bitfield offset", 0, 7),
                new Field("Size", 0, 31),
                new BooleanField("Signed Flag"),
                new Field("Array size", 0, 31)
            });
        }

        public EnumField<NvDataType> DataType { get { return Fields[0] as EnumField<NvDataType>; } }
        public Field BitfieldOffset { get { return Fields[1]; } }
        public Field Size { get { return Fields[2]; } }
        public BooleanField SignedFlag { get { return Fields[3] as BooleanField; } }
        public Field ArraySize { get { return Fields[4]; } }
    }
}
