/*
 * A binary enumerated value limited to the two E_BINARY_PV states. Every constructor gives the
 * base class the enumerated data type and this enum. The state then comes from a native contents
 * pointer, another instance, a state name or an integer, and the CSV overrides only forward to the
 * base.
 */
namespace BACnetModel
{
	[HumanTypeName("Binary PV")]
	[Editable(true)]
	public class CBinaryPVBacVal : CEnumeratedBacVal
	{
		public unsafe CBinaryPVBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(CBinaryPVBacVal.E_BINARY_PV))
        {
            PropContents = contents;
        }

		public CBinaryPVBacVal(CBinaryPVBacVal prbval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(CBinaryPVBacVal.E_BINARY_PV))
        {
            base.Set(prbval);
        }

		public CBinaryPVBacVal(string enumState)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(CBinaryPVBacVal.E_BINARY_PV))
        {
            base.Set(enumState);
        }

		public CBinaryPVBacVal(int enumState)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(CBinaryPVBacVal.E_BINARY_PV))
        {
            base.Set(enumState);
        }

		public CBinaryPVBacVal()
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(CBinaryPVBacVal.E_BINARY_PV))
		{
		}

		/// <summary>
		/// Member order sets the numbers behind the states: INACTIVE is 0 and ACTIVE is 1.
		/// </summary>
		public enum E_BINARY_PV
		{
			INACTIVE,
			ACTIVE
		}

		/// <summary>
		/// The `new` keyword hides the base static DataType, so reading it through this class gives
		/// DATATYPE_ENUMERATED.
		/// </summary>
		public static new E_DATATYPES DataType = E_DATATYPES.DATATYPE_ENUMERATED;

		public override string ExportToCSV()
        {
            return base.ExportToCSV();
        }

		public override void ImportFromCSV(string str)
        {
            base.ImportFromCSV(str);
        }

	}
}
