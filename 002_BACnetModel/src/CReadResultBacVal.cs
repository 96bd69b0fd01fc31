/*
 * Holds the result of reading one property as a choice, keyed by E_READ_RESULT, between an error
 * value (CErrorTypeBacVal) and a value of any CBacVal type. The chosen value is stored as the
 * first child, and both size and text come from it.
 */
using log4net;
using System.Windows.Forms;
using System.Xml;

namespace BACnetModel
{
	[HumanTypeName("ReadResult")]
	public unsafe class CReadResultBacVal : CChoiceBacVal
	{
		public enum E_READ_RESULT
		{
			[ValueDataType(typeof(CErrorTypeBacVal))]
			Error = 1,
			[ValueDataType(typeof(CBacVal))]
			VALUE = 0
		}
		public override uint BacStacSize
		{
			get
			{
				// With no chosen value the size is 0; otherwise it is whatever the chosen child
				// reports, such as 8 for an error.
				CBacVal firstChild = (CountChilds > 0) ? this[0] : null;
				if (firstChild != null)
				{
					CBacVal child = (CountChilds > 0) ? this[0] : null;
					return child.BacStacSize;
				}
				return 0u;
			}
		}


		public CReadResultBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) : base((BACSTAC_DATA_TYPE)(-1), typeof(CReadResultBacVal.E_READ_RESULT))
		{
			base.PropContents=(contents);
		}

		/// <summary>
		/// Copies by passing the other instance's chosen child, or null when it has none, to the
		/// base choice setter.
		/// </summary>
		public CReadResultBacVal(CReadResultBacVal prbval) : base((BACSTAC_DATA_TYPE)(-1), typeof(CReadResultBacVal.E_READ_RESULT))
		{
			CBacVal brb=(prbval.CountChilds > 0) ? prbval[0] : null;
			base.Set(brb);
		}

		public CReadResultBacVal(CBacVal bval) : base((BACSTAC_DATA_TYPE)(-1), typeof(CReadResultBacVal.E_READ_RESULT))
		{
			base.Set(bval);
		}

		public CReadResultBacVal() : base((BACSTAC_DATA_TYPE)(-1), typeof(CReadResultBacVal.E_READ_RESULT))
		{
		}

		public override void Set(System.Xml.XmlNode node)
		{
			base.isValid = false;
		}

		public override string ToString()
		{
			CBacVal firstChild = (CountChilds > 0) ? this[0] : null;
			string result;
			if (firstChild != null)
			{
			    result = ((CountChilds > 0) ? this[0] : null).ToString();
			}
			else
			{
			    result = "";
			}
			return result;
		}
	}
}
