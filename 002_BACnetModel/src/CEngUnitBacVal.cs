/*
 * Holds an engineering-units property as an enumerated value whose states come from E_ENG_UNIT.
 * Every constructor tags the base as ENUMERATED with that enum type, then loads its argument, if
 * any, through inherited members. CSV import and export defer to the enumerated base.
 */
using System.Windows.Forms;

namespace BACnetModel
{
	[HumanTypeName("Engineering Units")]
	[Editable(true)]
	public class CEngUnitBacVal : CEnumeratedBacVal 
	{

		/// <summary>
		/// Hands the native contents to the inherited PropContents setter.
		/// </summary>
		public unsafe CEngUnitBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_ENG_UNIT))
		{
			PropContents = contents;
		}

		public CEngUnitBacVal(CEngUnitBacVal prbval) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_ENG_UNIT))
		{
			Set(prbval);
		}
		
		public CEngUnitBacVal(string enumState) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_ENG_UNIT))
		{
			Set(enumState);
		}
		

		public CEngUnitBacVal(int enumState) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_ENG_UNIT))
		{
			Set(enumState);
		}
		
		public CEngUnitBacVal() 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_ENG_UNIT))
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
