/*
 * Wraps one priority array item as a choice value whose single child is a null, real, unsigned or
 * enumerated value, and converts it between native memory, XML and CSV. The PropContents getter
 * builds a 16-byte contents header that points to a 24-byte item filled by WriteToLocation. The
 * setter and SetPropContWithType read that same layout back into Value. Set(XmlNode) and
 * XMLSerialize wrap the child in an n element tagged as a priority array item, and the CSV pair
 * puts the child's braced type code before its text. The native and XML readers clear isValid
 * first and set it only on their success paths.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.InteropServices;

namespace BACnetModel
{
	[HumanTypeName("Priority Value")]
	[Editable(true)]
	public class CPriorityBacVal : CChoiceBacVal
	{

        /// <summary>
        /// Lists the choices the child may take; each ValueDataType attribute pairs a choice with a
        /// value class.
        /// </summary>
        public enum E_PRIORITY_TYPE
        {
            [ValueDataType(typeof(CNullBacVal))]
            Null	=0,
            [ValueDataType(typeof(CRealBacVal))]
            Real = 1,
            [ValueDataType(typeof(CBinaryPVBacVal))]
            Binary= 2,
            [ValueDataType(typeof(CUnsignedBacVal))]
            Integer=3,
        };
		/// <summary>
		/// Returns the native contents.
		/// </summary>
		public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
		{
			get 
			{
				log.Warn("[CBacVal2.cpp] CPriorityBacVal::PropContents::get(void ");
				// Two blocks are allocated: a 16-byte header and a 24-byte item. If either
				// allocation is missing, the other is freed and null is returned.
				tagBACSTAC_PROPERTY_CONTENTS* result = (tagBACSTAC_PROPERTY_CONTENTS*)Marshal.AllocCoTaskMem(16);
                tagBACSTAC_PRI_ARRAY_ITEM* result2 = (tagBACSTAC_PRI_ARRAY_ITEM*)Marshal.AllocCoTaskMem(24);
				if( result != null     )
				{
					if( result2 != null  )
					{
						// If the item cannot be written, both blocks are freed and the result is
						// null. Otherwise the header gets the data type at offset 0, the item's
						// address at 4, the item size 24 at 8 and the count 1 at 12. Neither block
						// is freed here on success, so the receiver is left holding both.
						if( !this.WriteToLocation(result2) )
						{
							Marshal.FreeCoTaskMem((IntPtr)result2);
							Marshal.FreeCoTaskMem((IntPtr)result);
							return null;
						}
						*(int*)result = (int)this.bacType;
						*(int*)((byte*)result + 4) = (int)result2;
						*(int*)((byte*)result + 8) = 24;
						*(int*)((byte*)result + 12) = 1;
						return result;
					}
					else
						Marshal.FreeCoTaskMem((IntPtr)result);
				}    
				else if( result2 != null    )
					Marshal.FreeCoTaskMem((IntPtr)result2);
				return null;
			}
			internal set
			{
				log.Warn("[CBacVal2.cpp] CPriorityBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
				isValid = false; 
				// The header's first int is read as its data type and its second int as the item's
				// address. A zero address, or a type other than PRI_ARRAY_ITEM, leaves isValid
				// false and Value unchanged.
				if( value != null )
				{
                    tagBACSTAC_PRI_ARRAY_ITEM* prio;
                    uint pLgth = (uint)*((int*)value + 1);
                    if (pLgth != 0)
                    {
                        if (*((int*)value) == (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PRI_ARRAY_ITEM)
                        {
                            prio = (tagBACSTAC_PRI_ARRAY_ITEM*)pLgth;
                            // The item's first int is its tag, and the payload sits at byte offset
                            // 8, which is index 2 in a 4-byte view. For example, a REAL tag with
                            // 21.5 stored at offset 8 yields a CRealBacVal holding 21.5.
                            switch (*((int*)prio))
                            {
                                case (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_NULL:
                                    Value = new CNullBacVal();
                                    break;
                                case (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_UNSIGNED:
                                    Value = new CUnsignedBacVal(*(((uint*)prio) + 2));
                                    break;
                                case (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_REAL:
                                    Value = new CRealBacVal(*(((float*)prio) + 2));
                                    break;
                                case (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED:
                                    Value = new CEnumeratedBacVal(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED);
                                    Value.Set((uint)*(((int*)prio) + 2));
                                    break;
                                // An unrecognised tag still replaces Value with a null value and
                                // reports the tag. It then returns before isValid is set, so the
                                // object stays invalid.
                                default:
                                    Value = new CNullBacVal();
                                    CComm.Msg(this, "Unknown tag " + ((*(int*)prio)) + " for PriorityArrayItem");
                                    return;
                            }
                            isValid = true;
                        }
                    }

				}

			}
		}

		/// <summary>
		/// Sets the contents, using the object type to pick the enumeration.
		/// </summary>
		/// <param name="cont"></param>
		/// <param name="objType"></param>
		public unsafe void SetPropContWithType(tagBACSTAC_PROPERTY_CONTENTS* cont,E_OBJS objType)
		{
			log.Warn("[CBacVal2.cpp] CPriorityBacVal::SetPropContWithType(BACSTAC_PROPERTY_CONTENTS * cont,E_OBJS objType");
			isValid = false; 
			if( cont != null )
			{
                tagBACSTAC_PRI_ARRAY_ITEM* prio;
                uint pLgth = (uint)*((int*)cont + 1);
                if (pLgth != 0)
                {
                    if (*((int*)cont) == (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PRI_ARRAY_ITEM)
                    {
                        prio = (tagBACSTAC_PRI_ARRAY_ITEM*)pLgth;
                        // Only an enumerated item looks at objType. Object types from
                        // BINARY_OUTPUT through BINARY_VALUE, by their order in E_OBJS, get a
                        // CBinaryPVBacVal; any other type gets a generic enumerated value plus a
                        // notice.
                        if (*((int*)prio) == (uint)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED)
                        {
                            if (objType >= E_OBJS.BINARY_OUTPUT && objType <= E_OBJS.BINARY_VALUE)
                            {
                                Value = new CBinaryPVBacVal(*(((int*)prio) + 2));
                            }
                            else
                            {
                                CComm.Msg(this, "No enumeration implementation for object type " + objType + ". Using generic enum.");
                                Value = new CEnumeratedBacVal(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED);
                                Value.Set((uint)*(((int*)prio) + 2));
                            }
                            isValid = true;
                        }
                        else
                        {
                            // Items that are not enumerated go to the PropContents setter, which
                            // rereads the same header and handles the null, unsigned and real
                            // tags.
                            PropContents = cont;
                        }
                    }
                }
			}
		}
		
		/// <summary>
		/// Writes the priority array item to the native location.
		/// </summary>
		/// <param name="location"></param>
		/// <returns></returns>
		[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		internal unsafe override bool WriteToLocation(void* location)
		{
			log.Warn("[CBacVal2.cpp] CPriorityBacVal::WriteToLocation(void * location");
			if(location == null)
				return false;

			// The first child's runtime type picks the tag written at offset 0, and the payload
			// read from Value goes at offset 8. Subclasses of the enumerated value, such as
			// CBinaryPVBacVal, are written as ENUMERATED. Any other child type returns false
			// without writing anything.
			Type prioType = (this.CountChilds != 0 ) ? this[0].GetType() :  null;
			if( prioType == typeof(CNullBacVal) )
			{
                *(int*)location = (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_NULL;
                *(int*)((byte*)location + 8) = 0;
			}
			else if( prioType == typeof(CEnumeratedBacVal) || prioType.IsSubclassOf(typeof(CEnumeratedBacVal)) )
			{
                *(int*)location = (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED;
                *(int*)((byte*)location + 8) = ((CEnumeratedBacVal)this.Value).Get();
			}
			else if( prioType == typeof(CRealBacVal) )
			{
                *(int*)location = (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_REAL;
                *(float*)((byte*)location + 8) = (float)((CRealBacVal)this.Value).Get();
			}
			else if( prioType == typeof(CUnsignedBacVal) )
			{
                *(int*)location = (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_UNSIGNED;
                *(int*)((byte*)location + 8) = (int)((CUnsignedBacVal)this.Value).Get();
			}
			else
				return false;
			return true;
		}
		

		
		#region XML Serialization
		
		public override void Set(XmlNode node)
		{
			log.Warn("[CBacVal2.cpp] CPriorityBacVal::Set(System::Xml::XmlNode ");
			isValid = false; 

			// The node's t attribute is required; if it is missing, an exception is thrown. If it
			// parses to any type other than PRI_ARRAY_ITEM, the method returns with isValid still
			// false.
			XmlAttribute tAttr = (XmlAttribute)node.Attributes.GetNamedItem("t");
			if (tAttr == null)
				throw new OblerioXMLDeserializeException("Missing type\n" + node.OuterXml);
			BACSTAC_DATA_TYPE priType = (BACSTAC_DATA_TYPE) int.Parse(tAttr.Value);
			if( priType == BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PRI_ARRAY_ITEM )
			{
				// The factory builds the child value from the first child node.
				Value = CBacValFactory.CreateBacVal(node.ChildNodes[0]);

				if(node.ChildNodes.Count>0)
				{
					//look for any attribute as if we have an enum we need to have the enum type them the attrribute type change
                    XmlAttribute attribute = (XmlAttribute)node.ChildNodes[0].Attributes.GetNamedItem("t");
					// An enumerated child is rebuilt as a CBinaryPVBacVal from its v attribute,
					// replacing the factory result; for example, v="1" gives CBinaryPVBacVal(1).
					// If v is absent, the factory value is kept.
					if(int.Parse(attribute.Value) == (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED)
					{
						//it is an enumerated.
						XmlAttribute attribute2= (XmlAttribute)node.ChildNodes[0].Attributes.GetNamedItem("v");
						if(attribute2!=null)
						{
							int engVal = int.Parse(attribute2.Value);
							Value = new CBinaryPVBacVal(engVal);
						}
					}
				}
				isValid = true;
			}
		}

		public override XmlNodeList XMLSerialize(XmlDocument doc)
		{
			// An invalid item serialises to null rather than to an empty list.
			if( !IsValid )
				return null;

			// The list element only serves as a parent so that ChildNodes can be returned. The
			// result is the single n element, tagged PRI_ARRAY_ITEM and wrapping the first node of
			// the child's own serialisation, which is the shape Set(XmlNode) reads back.
			XmlNode list = doc.CreateElement("list");

			XmlNode n = doc.CreateElement("n");
			XmlAttribute tType = doc.CreateAttribute("t");
			tType.Value = ((int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PRI_ARRAY_ITEM).ToString();
			n.Attributes.Append(tType);
			n.AppendChild(( ( CountChilds != 0) ? this[0] : null).XMLSerialize(doc)[0]);
			list.AppendChild(n);

			return list.ChildNodes;
		}		

		#endregion XML Serialization
		
		public unsafe CPriorityBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) :base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PRI_ARRAY_ITEM, typeof(E_PRIORITY_TYPE))
		{
			PropContents = contents;
		}
		public CPriorityBacVal(CPriorityBacVal prbval) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PRI_ARRAY_ITEM, typeof(E_PRIORITY_TYPE))
		{
			// Passes the source's first child to Set, or null if the source has none.
			Set(((prbval.CountChilds > 0) ? prbval[0] : null));
		}

		public CPriorityBacVal(CBacVal bval) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PRI_ARRAY_ITEM, typeof(E_PRIORITY_TYPE))
		{
			Set(bval);
		}

		public CPriorityBacVal() 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PRI_ARRAY_ITEM, typeof(E_PRIORITY_TYPE))
		{
		}

		#region ICSVable Members
		public override string ExportToCSV()
		{
			string result = "{";
			// The output is the child's integer type code in braces followed by the child's own
			// CSV text, as in {T} then the child's text.
			result += (int)((CountChilds>0)?this[0]:null).BacStacType;
			result += "}";
			result += ((CountChilds>0)?this[0]:null).ExportToCSV();
			return result;
		}

		public override void ImportFromCSV(string str)
		{
			log.Warn("[CBacVal2.cpp] CPriorityBacVal::ImportFromCSV(String ");
			// Every closing brace is removed and the text is split on opening braces. The piece at
			// index 1 is the type code that picks ChoiceValueType, and the later pieces are
			// wrapped in braces again for the child. For example, {T}{a}{b} becomes {T{a{b, which
			// splits into an empty piece, T, a and b, so the child receives {a}{b}. Input that
			// splits into fewer than two pieces changes nothing.
			string cleanStr = str.Replace("}","");
			string[] splitStr = cleanStr.Split('{');
			if( splitStr.Length >= 2 )
			{
				ChoiceValueType = CBacValFactory.TypeOfBacVal((BACSTAC_DATA_TYPE)int.Parse(splitStr[1]));

				cleanStr = "";

				for(int j = 2; j < splitStr.Length; j++)
				{
					cleanStr += "{";
					cleanStr += splitStr[j];
					cleanStr += "}";
				}

				((CountChilds>0)?this[0]:null).ImportFromCSV(cleanStr);
			}
		}
		
		#endregion
	}
}
