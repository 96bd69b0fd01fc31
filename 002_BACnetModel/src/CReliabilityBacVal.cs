/*
 * Represents a BACnet reliability value as an enumerated value whose names come from
 * E_RELIABILITY. Each constructor passes the ENUMERATED data type and that enum type to the base,
 * then loads the value from native contents, another reliability value, a name string or an
 * integer. CSV export and import go straight to the base class unchanged.
 */
using System;
namespace BACnetModel
{
	/// <summary>
	/// This is a BacVal of type RELIABILITY, an enumerative type
	/// </summary>
	[HumanTypeName("Reliability")]
	[Editable(true)]
	public class CReliabilityBacVal : CEnumeratedBacVal
	{
		/// <summary>
		/// The numbers are the enumerated codes this value holds. Codes 0 to 10 and 12 are named
		/// here, while 11 has no name.
		/// </summary>
		public enum E_RELIABILITY 
		{
			communication_failure = 12,
			configuration_error = 10,
			multi_state_fault = 9,
			process_error = 8,
			unreliable_other = 7,
			no_output = 6,
			shorted_loop = 5,
			open_loop = 4,
			under_range = 3,
			over_range = 2,
			no_sensor = 1,
			no_fault_detected = 0
		}

		public unsafe CReliabilityBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_RELIABILITY))
		{
			this.PropContents = contents;
		}
		public CReliabilityBacVal(CReliabilityBacVal prbval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_RELIABILITY))
		{
			this.Set(prbval);
		}
		public CReliabilityBacVal(String enumState)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_RELIABILITY))
		{
			this.Set(enumState);
		}
		public CReliabilityBacVal(Int32 enumState)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_RELIABILITY))
		{
			this.Set(enumState);
		}
		/// <summary>
		/// empty constructor needed for XMLSerialize
		/// </summary>
		public CReliabilityBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_RELIABILITY))
		{
		}

        public override string ExportToCSV()
        {
           return base.ExportToCSV();
        }

        public override void ImportFromCSV(String str)
        {
            base.ImportFromCSV(str);
        }
	}
}
