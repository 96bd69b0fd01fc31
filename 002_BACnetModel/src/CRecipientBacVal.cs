/*
 * Wraps a notification recipient as a choice value whose child is either an object identifier or
 * an address; Init sets it to a DEVICE identifier with instance 0. The PropContents getter builds
 * a 16-byte contents header that points to a 16-byte recipient block filled by WriteToLocation.
 * Set(XmlNode) and XMLSerialize map the child to and from an n element whose nested node's t
 * attribute selects the choice. The CSV pair uses the same braced type-code prefix as the priority
 * item.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.InteropServices;

namespace BACnetModel
{
	[HumanTypeName("Recipient")]
	[Editable(true)]
	public class CRecipientBacVal    :    CChoiceBacVal 
	{

		/// <summary>
		/// After the base setup, the child defaults to a DEVICE object identifier with instance 0,
		/// a type that WriteToLocation knows how to write.
		/// </summary>
		protected override void Init()
		{
			log.Warn("[CBacVal2.cpp] CRecipientBacVal::Init( ");
			base.Init();
			Value = new CObjIdentifierBacVal(E_OBJS.DEVICE,0);
		}
		
		public enum E_RECIPIENT
		{
			[ValueDataType(typeof(CObjIdentifierBacVal))]
			 ObjectIdentifier = 0,
			[ValueDataType(typeof(CAddressBacVal))]
 			 Address = 1,
		};
		/// <summary>
		/// Returns the native contents.
		/// </summary>
		public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
		{
			get 
			{
				log.Warn("[CBacVal2.cpp] CRecipientBacVal::PropContents::get( ");

				tagBACSTAC_PROPERTY_CONTENTS* result = (tagBACSTAC_PROPERTY_CONTENTS*)Marshal.AllocCoTaskMem(16);
				tagBACSTAC_RECIPIENT* recipInfo = (tagBACSTAC_RECIPIENT*)Marshal.AllocCoTaskMem(16);

				// Both blocks must be allocated before anything is written; otherwise null is
				// returned. A failed write frees both blocks and returns null. On success the
				// header holds the data type at offset 0, the block's address at 4, the size 16 at
				// 8 and the count 1 at 12.
				if( (result != null)&&(recipInfo != null) )
				{
						if( !this.WriteToLocation(recipInfo) )
						{
							Marshal.FreeCoTaskMem((IntPtr)recipInfo);
							Marshal.FreeCoTaskMem((IntPtr)result);
							return null;
						}
						*(int*)result = (int)this.bacType;
						*(int*)((byte*)result + 4) = (int)recipInfo;
						*(int*)((byte*)result + 8) = 16;
						*(int*)((byte*)result + 12) = 1;
						return result;
				} 
				else 
					return null;
			}
		}

		[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		internal unsafe override bool WriteToLocation(void* location)
		{
			log.Warn("[CBacVal2.cpp] CRecipientBacVal::WriteToLocation(void * location");
			if(location == null)
				return false;
			// The recipient block starts with a choice tag, 0 for an object identifier and 1 for
			// an address. The child then writes its own data from the next 4-byte slot. Any other
			// child type returns false without writing.
			Type destType = (this.CountChilds != 0) ? this[0].GetType() : null;
			if( destType == typeof(CObjIdentifierBacVal) )
			{
				 *(int*)location = (int)E_RECIPIENT.ObjectIdentifier;
				((CObjIdentifierBacVal)this.Value).WriteToLocation((int*)location + 1);
			}
			else if( destType == typeof(CAddressBacVal) )
			{
				 *(int*)location = (int)E_RECIPIENT.Address;
 				((CAddressBacVal)this.Value).WriteToLocation(((int*)location) + 1);
			}
			else return false;
			return true;
		}
		#region XML Serialization
		
		public override void Set(XmlNode node)
		{
			log.Warn("[CBacVal2.cpp] CRecipientBacVal::Set(System::Xml::XmlNode ");
			isValid = false; 
			
			// Only the first child node is read, and its t attribute is required. It must name
			// OBJECT_ID or ADDRESS; otherwise an exception is thrown and isValid stays false.
			XmlNode n = node.ChildNodes[0];
			XmlAttribute tAttr = (System.Xml.XmlAttribute)n.Attributes.GetNamedItem("t");
			if (tAttr == null)
				throw new OblerioXMLDeserializeException("Missing type\n" + node.OuterXml);
			BACSTAC_DATA_TYPE nType = (BACSTAC_DATA_TYPE)int.Parse(tAttr.Value);
			
			switch( nType)
			{
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OBJECT_ID:
					Value = new CObjIdentifierBacVal();
					((CObjIdentifierBacVal)this.Value).Set(n);
					break;
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ADDRESS:
					Value =  new CAddressBacVal();
					((CAddressBacVal)this.Value).Set(n);
					break;
				default:
					throw new OblerioXMLDeserializeException("invalid type for Client cov\n" + node.OuterXml);
			}
			
			isValid = true;
		}
		
		public override XmlNodeList XMLSerialize(XmlDocument doc)
		{
			// The n element is tagged with this value's own data type and wraps the first node of
			// the child's serialisation. The list parent exists only so that ChildNodes can be
			// returned.
			XmlNode node = doc.CreateElement("list");

			XmlNode n = doc.CreateElement("n");
			XmlAttribute tType = doc.CreateAttribute("t");
			tType.Value = ((int)this.BacStacType).ToString();
			n.Attributes.Append(tType);
			n.AppendChild(((CountChilds != 0) ? this[0] : null).XMLSerialize(doc)[0]);
			node.AppendChild(n);

			return node.ChildNodes;
		}		
		#endregion

		
		public unsafe CRecipientBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) :base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_RECIPIENT, typeof(E_RECIPIENT))
		{
			PropContents = contents;
		}

		public CRecipientBacVal(CRecipientBacVal prbval) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_RECIPIENT, typeof(E_RECIPIENT))
		{
			// Passes the source's first child to Set, or null if the source has none.
			Set(((prbval.CountChilds > 0) ? prbval[0] : null));
		}

		public CRecipientBacVal(CBacVal bval) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_RECIPIENT, typeof(E_RECIPIENT))
		{
			Set(bval);
		}

		public CRecipientBacVal() 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_RECIPIENT, typeof(E_RECIPIENT))
		{
		}

		#region ICSVable Members
		public override string ExportToCSV()
		{
			// Writes the child's integer type code in braces followed by the child's CSV text, so
			// it has the form {T} then the child's text.
			string result = "{";
			result += (int)((CountChilds>0)?this[0]:null).BacStacType;
			result += "}";
			result += ((CountChilds>0)?this[0]:null).ExportToCSV();
			return result;
		}

		public override void ImportFromCSV(string str)
		{
			log.Warn("[CBacVal2.cpp] CRecipientBacVal::ImportFromCSV(String ");
			// Closing braces are removed and the text is split on opening braces. The code at
			// index 1 sets ChoiceValueType, and the remaining pieces are wrapped in braces again
			// for the child. Input with no opening brace splits into one piece and is ignored.
			string cleanStr = str.Replace("}","");
			string[] splitStr = cleanStr.Split('{');
			if( splitStr.Length >= 2 )
			{
				ChoiceValueType = CBacValFactory.TypeOfBacVal((BACSTAC_DATA_TYPE)int.Parse(splitStr[1]));

				cleanStr = "";

				for(int i = 2; i < splitStr.Length; i++)
				{
					cleanStr += "{";
					cleanStr += splitStr[i];
					cleanStr += "}";
				}

				((CountChilds>0)?this[0]:null).ImportFromCSV(cleanStr);
			}
		}
		
		#endregion
	}
	
}
