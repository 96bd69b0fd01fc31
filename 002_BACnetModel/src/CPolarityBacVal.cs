/*
 * Holds a polarity setting as an enumerated value whose states are the E_POLARITY members. Like
 * the action value, every constructor gives the base the INVALID data type tag along with the enum
 * type, then loads its argument, if any, through inherited members. The CSV overrides defer to the
 * base.
 */
using System.Windows.Forms;

namespace BACnetModel
{
	[Editable(true)]
	[HumanTypeName("Polarity")]
	public class CPolarityBacVal : CEnumeratedBacVal 
	{

        /// <summary>
        /// NORMAL is stored as 0 and REVERSE as 1.
        /// </summary>
        public enum E_POLARITY
        {
            REVERSE = 1,
            NORMAL = 0
        };
        /// <summary>
        /// Hands the native contents to the inherited PropContents setter.
        /// </summary>
        public unsafe CPolarityBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, typeof(E_POLARITY))
		{
			PropContents = contents;
		}
		public CPolarityBacVal(CPolarityBacVal prbval) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, typeof(E_POLARITY))
		{
			Set(prbval);
		}
		
		public CPolarityBacVal(string enumState) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, typeof(E_POLARITY))
		{
			Set(enumState);
		}
		public CPolarityBacVal(int enumState) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, typeof(E_POLARITY))
		{
			Set(enumState);
		}
		
		public CPolarityBacVal() 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, typeof(E_POLARITY))
		{                     
		}
		

		#region ICSVable Members
		public override string ExportToCSV()
		{
			return base.ExportToCSV ();
		}

		public override void ImportFromCSV(string str)
		{
			base.ImportFromCSV(str);
		}
		
		#endregion
	}
	
}
