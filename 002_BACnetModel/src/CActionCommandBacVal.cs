/*
 * Holds an action command as nine child values in fixed slots and converts it to and from XML,
 * CSV, a copy of another instance and a native contents block. Init creates the children under the
 * static slot indices, and every other member reaches them through the indexer with those same
 * indices. The "i" numbers written by XMLSerialize, the "i" checks in Set(XmlNode) and the group
 * order ImportFromCSV expects must therefore stay aligned with those indices. Device identifier,
 * array index, priority and post delay are optional: they start invalid, are left out of the XML
 * when invalid, and are marked invalid again before an XML parse reads them.
 */
using System;
using System.Xml;

namespace BACnetModel
{
	[HumanTypeName("ActionCommand")]
	public class CActionCommandBacVal : CBacVal
	{
		/// <summary>
		/// Slot numbers for the nine children. Set(XmlNode) compares an element's "i" attribute
		/// with iArrayIndex, iPriority and iPostDelay, so changing one of these changes which XML
		/// elements are taken for those slots.
		/// </summary>
		private static int iDeviceID = 0;
		
		private static int iObjectID = 1;
		
		private static int iPropertyID = 2;
		
		private static int iArrayIndex = 3;
		
		private static int iValue = 4;
		
		private static int iPriority = 5;
		
		private static int iPostDelay = 6;
		
		private static int iQuitOnFailure = 7;
		
		private static int iWriteSuccess = 8;

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CActionCommandBacVal));

		/// <summary>
		/// Adds the children in slot order, then sets defaults on the finished children. Before the
		/// device identifier is marked invalid, its first part is set to E_OBJS.DEVICE. Priority is
		/// given the value 1 before it is marked invalid, so it holds 1 while reporting IsValid
		/// false. The write-success flag is made non-configurable.
		/// </summary>
		protected override void Init()
		{
            log.Warn("[CBacVal2.cpp] CActionCommandBacVal::Init( ");
            base.Init();
			
			this.AddChildVal(new CObjIdentifierBacVal(), (uint)CActionCommandBacVal.iDeviceID);
			this.AddChildVal(new CObjIdentifierBacVal(), (uint)CActionCommandBacVal.iObjectID);
			
			this.AddChildVal(new CPropIdentifierBacVal(), (uint)CActionCommandBacVal.iPropertyID);
			this.AddChildVal(new CUnsignedBacVal(), (uint)CActionCommandBacVal.iArrayIndex);
			// The value slot starts as a CPrimitiveBacVal. Set(XmlNode) fills it through Set from
			// a value the factory builds from the XML element, so what it holds depends on the
			// input.
			this.AddChildVal(new CPrimitiveBacVal(), (uint)CActionCommandBacVal.iValue);
			this.AddChildVal(new CUnsignedBacVal(), (uint)CActionCommandBacVal.iPriority);
			this.AddChildVal(new CUnsignedBacVal(), (uint)CActionCommandBacVal.iPostDelay);
			this.AddChildVal(new CBoolBacVal(), (uint)CActionCommandBacVal.iQuitOnFailure);
			this.AddChildVal(new CBoolBacVal(), (uint)CActionCommandBacVal.iWriteSuccess);
			
			(((CObjIdentifierBacVal)this[CActionCommandBacVal.iDeviceID])[0] as CEnumeratedBacVal).Set(E_OBJS.DEVICE);
			          
			((CObjIdentifierBacVal)this[CActionCommandBacVal.iDeviceID]).IsOptional = true;
			// make DeviceIdentifier invalid to make it optional
			((CObjIdentifierBacVal)this[CActionCommandBacVal.iDeviceID]).MarkInvalid();
			
			// make ArrayIndex and PostDelay invalid to make them optional
			((CUnsignedBacVal)this[CActionCommandBacVal.iArrayIndex]).MarkInvalid();
			((CUnsignedBacVal)this[CActionCommandBacVal.iArrayIndex]).IsOptional = true;
			
			((CUnsignedBacVal)this[CActionCommandBacVal.iPostDelay]).MarkInvalid();
			((CUnsignedBacVal)this[CActionCommandBacVal.iPostDelay]).IsOptional = true;
			
			((CUnsignedBacVal)this[CActionCommandBacVal.iPriority]).IsOptional = true;
			((CUnsignedBacVal)this[CActionCommandBacVal.iPriority]).Set(1u);
			((CUnsignedBacVal)this[CActionCommandBacVal.iPriority]).MarkInvalid();
			
			((CBoolBacVal)this[CActionCommandBacVal.iWriteSuccess]).IsConfigurable = false;
		}
		
		/// <summary>
		/// Allocates a contents header and a 56-byte command block. The header gets the type at
		/// offset 0, the block pointer at 4, the size 56 at 8 and the value 1 at 12.
		/// WriteToLocation then fills the block. If the write fails, the header is passed to
		/// FreePropContents and null is returned. If only one allocation succeeds, that one is
		/// deleted and null is returned. On success the allocated memory is not released here.
		/// </summary>
		public unsafe override tagBACSTAC_PROPERTY_CONTENTS* PropContents
		{
			get
			{
				log.Warn("[CBacVal2.cpp] CActionCommandBacVal::PropContents::get( ");
				tagBACSTAC_PROPERTY_CONTENTS* pContents = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS));
				tagBACSTAC_ACTION_COMMAND* pBacActionCommand = (tagBACSTAC_ACTION_COMMAND*)Module1.@new(56u);
				
				if (pContents != null)
				{
					if (pBacActionCommand != null)
					{
						*((int*)pContents) = (int)bacType;
						
						*((int*)((byte*)pContents + 4)) = (int)pBacActionCommand;
						*((int*)((byte*)pContents + 8)) = 56;
						*((int*)((byte*)pContents + 12)) = 1;
						if (!this.WriteToLocation(pBacActionCommand))
						{
							CBacVal.FreePropContents(pContents);
							return null;
						}
						return pContents;
					}
					Module1.delete(pContents);
				}
				else if (pBacActionCommand != null)
				{
					Module1.delete(pBacActionCommand);
				}
				return null;
			}
		}
		
		/// <summary>
		/// Each setter copies into the existing child with Set instead of replacing the slot, so a
		/// child object obtained from a getter stays the one this instance uses.
		/// </summary>
		public CObjIdentifierBacVal DeviceID
		{
			[IsOptional(true), ShowValue("DeviceID")]
			get
			{
				return (CObjIdentifierBacVal)this[CActionCommandBacVal.iDeviceID];
			}
			set
			{
				this[CActionCommandBacVal.iDeviceID].Set(value);
			}
		}
		
		public CObjIdentifierBacVal ObjectID
		{
			[ShowValue("ObjectID")]
			get
			{
				return (CObjIdentifierBacVal)this[CActionCommandBacVal.iObjectID];
			}
			set
			{
				this[CActionCommandBacVal.iObjectID].Set(value);
			}
		}
		
		public CPropIdentifierBacVal PropertyID
		{
			[ShowValue("PropertyID")]
			get
			{
				return (CPropIdentifierBacVal)this[CActionCommandBacVal.iPropertyID];
			}
			set
			{
				this[CActionCommandBacVal.iPropertyID].Set(value);
			}
		}
		
		public CUnsignedBacVal Index
		{
			[ShowValue("Index"), IsOptional(true)]
			get
			{
				return (CUnsignedBacVal)this[CActionCommandBacVal.iArrayIndex];
			}
			set
			{
				this[CActionCommandBacVal.iArrayIndex].Set(value);
			}
		}
		
		/// <summary>
		/// Typed as CBacVal because the slot's content follows whatever value was loaded into it.
		/// </summary>
		public CBacVal Value
		{
			[ShowValue("Value")]
			get
			{
				return this[CActionCommandBacVal.iValue];
			}
			set
			{
				this[CActionCommandBacVal.iValue].Set(value);
			}
		}
		
		public CUnsignedBacVal Priority
		{
			[IsOptional(true), ShowValue("Priority")]
			get
			{
				return (CUnsignedBacVal)this[CActionCommandBacVal.iPriority];
			}
			set
			{
				this[CActionCommandBacVal.iPriority].Set(value);
			}
		}
		
		public CUnsignedBacVal PostDelay
		{
			[IsOptional(true), ShowValue("PostDelay")]
			get
			{
				return (CUnsignedBacVal)this[CActionCommandBacVal.iPostDelay];
			}
			set
			{
				this[CActionCommandBacVal.iPostDelay].Set(value);
			}
		}
		
		public CBoolBacVal QuitOnFailure
		{
			[ShowValue("Quit on Failure")]
			get
			{
				return (CBoolBacVal)this[CActionCommandBacVal.iQuitOnFailure];
			}
			set
			{
				this[CActionCommandBacVal.iQuitOnFailure].Set(value);
			}
		}
		
		public CBoolBacVal WriteSuccessful
		{
			[ShowValue("Write Successful")]
			get
			{
				return (CBoolBacVal)this[CActionCommandBacVal.iWriteSuccess];
			}
			set
			{
				this[CActionCommandBacVal.iWriteSuccess].Set(value);
			}
		}
		
		/// <summary>
		/// Reads the child elements in order with one cursor, xmlNode2. An optional element is
		/// consumed only when it matches, and a wrong type throws OblerioXMLDeserializeException.
		/// isValid stays false until the end is reached, so any exception leaves the instance
		/// invalid. Between 5 and 9 child nodes are accepted; 9 is one node per slot.
		/// </summary>
		public virtual void Set(XmlNode node)
		{
         log.Warn("[CBacVal2.cpp] CActionCommandBacVal::Set(System::Xml::XmlNode ");
			this.isValid = false;
			// For a node with no children this is null, but the count check below rejects that
			// case before the value is used.
			XmlNode xmlNode2 = node.ChildNodes[0];
			bool flag = node.ChildNodes.Count >= 5 && node.ChildNodes.Count <= 9;
			if (flag)
			{
				XmlAttribute xmlAttribute = (XmlAttribute)xmlNode2.Attributes.GetNamedItem("t");
				bool flag2 = xmlAttribute == null;
				if (flag2)
				{
					throw new OblerioXMLDeserializeException("Missing type\n" + node.OuterXml);
				}
				((CObjIdentifierBacVal)this[CActionCommandBacVal.iDeviceID]).MarkInvalid();
				((CUnsignedBacVal)this[CActionCommandBacVal.iArrayIndex]).MarkInvalid();
				((CUnsignedBacVal)this[CActionCommandBacVal.iPriority]).MarkInvalid();
				((CUnsignedBacVal)this[CActionCommandBacVal.iPostDelay]).MarkInvalid();
				flag2 = int.Parse(xmlAttribute.Value) != (int)GetBacType(EBacStac.BAC_PROP_OID);
				if (flag2)
				{
					throw new OblerioXMLDeserializeException("Invalid Type for deviceID / objectID:\n" + node.OuterXml);
				}
				// The first identifier is parsed into a temporary because its role depends on the
				// next element. With types OID, OID, ENUM… the first is the device ID and the
				// second is the object ID. With types OID, ENUM… the first is the object ID and
				// the device ID stays invalid.
				CObjIdentifierBacVal bacVal = new CObjIdentifierBacVal();
                bacVal.Set(xmlNode2);

				xmlNode2 = xmlNode2.NextSibling;
				if (int.Parse(((XmlAttribute)xmlNode2.Attributes.GetNamedItem("t")).Value) == (int)GetBacType(EBacStac.BAC_PROP_OID))
				{
					this.DeviceID.Set(bacVal);

					this.ObjectID.Set(xmlNode2);
					xmlNode2 = xmlNode2.NextSibling;
				}
				else
				{
					// The cursor is not advanced here: the current element is already the property
					// identifier that the check below expects.
					this.DeviceID.MarkInvalid();
					
					this.ObjectID.Set(bacVal);
					
				}
				
				flag2 = int.Parse(((XmlAttribute)xmlNode2.Attributes.GetNamedItem("t")).Value) != (int)GetBacType(EBacStac.BAC_PROP_ENUM);
				if (flag2)
				{
					throw new OblerioXMLDeserializeException("Invalid Type for propertyID:\n" + node.OuterXml);
				}
				
				PropertyID.Set(xmlNode2);
				xmlNode2 = xmlNode2.NextSibling;
				
				// An element counts as the array index when it is unsigned and has either no "i"
				// attribute or i = 3. An unsigned element tagged i = 5 is passed on to the
				// priority check. An unsigned value element without "i" is also taken as the
				// index.
				XmlAttribute indexAttr = (XmlAttribute)xmlNode2.Attributes.GetNamedItem("i");
				if (int.Parse(((XmlAttribute)xmlNode2.Attributes.GetNamedItem("t")).Value) == (int)GetBacType(EBacStac.BAC_PROP_UNSIGNED)
					&& (indexAttr == null || int.Parse(indexAttr.Value) == CActionCommandBacVal.iArrayIndex))
				{
					Index.Set(xmlNode2);
					xmlNode2 = xmlNode2.NextSibling;
				}
				// Whatever element comes next becomes the value, without a type check; the factory
				// decides its type from the element itself.
				CBacVal val = CBacValFactory.CreateBacVal(xmlNode2);
				this[CActionCommandBacVal.iValue].Set(val);
				
				xmlNode2 = xmlNode2.NextSibling;
				// Priority and post delay are recognised only by their "i" attribute (5 and 6);
				// the unsigned type is checked after a match. When there is no match, the slot is
				// marked invalid and the cursor stays where it is.
				XmlAttribute xmlAttribute2 = (XmlAttribute)xmlNode2.Attributes.GetNamedItem("i");
				
				if (xmlAttribute2 != null && int.Parse(xmlAttribute2.Value) == CActionCommandBacVal.iPriority)
				{
					xmlAttribute2 = (XmlAttribute)xmlNode2.Attributes.GetNamedItem("t");
					if (int.Parse(xmlAttribute2.Value) != (int)GetBacType(EBacStac.BAC_PROP_UNSIGNED))
					{
						throw new OblerioXMLDeserializeException("Invalid Type for priority:\n" + node.OuterXml);
					}
					Priority.Set(xmlNode2);
					xmlNode2 = xmlNode2.NextSibling;
				}
				else
				{
					Priority.MarkInvalid();
				}
				xmlAttribute2 = (XmlAttribute)xmlNode2.Attributes.GetNamedItem("i");
				if (xmlAttribute2 != null && int.Parse(xmlAttribute2.Value) == CActionCommandBacVal.iPostDelay)
				{
					xmlAttribute2 = (XmlAttribute)xmlNode2.Attributes.GetNamedItem("t");
					if (int.Parse(xmlAttribute2.Value) != (int)GetBacType(EBacStac.BAC_PROP_UNSIGNED))
					{
						throw new OblerioXMLDeserializeException("Invalid Type for priority:\n" + node.OuterXml);
					}
					PostDelay.Set(xmlNode2);
					xmlNode2 = xmlNode2.NextSibling;
				}
				else
				{
					PostDelay.MarkInvalid();
				}
				
				// Quit-on-failure is required and must be boolean.
				XmlAttribute xmlAttribute3 = (XmlAttribute)xmlNode2.Attributes.GetNamedItem("t");
				if (int.Parse(xmlAttribute3.Value) != (int)GetBacType(EBacStac.BAC_PROP_BOOLEAN))
				{
					throw new OblerioXMLDeserializeException("Invalid Type for quitOnFailure:\n" + node.OuterXml);
				}
				
				QuitOnFailure.Set(xmlNode2);
				xmlNode2 = xmlNode2.NextSibling;
				
				// Write-successful is optional. When it is absent, the slot keeps its previous
				// content and is not marked invalid.
				if (xmlNode2 != null)
				{
					
					xmlAttribute3 = (XmlAttribute)xmlNode2.Attributes.GetNamedItem("t");
					if (int.Parse(xmlAttribute3.Value) != (int)GetBacType(EBacStac.BAC_PROP_BOOLEAN))
					{
						throw new OblerioXMLDeserializeException("Invalid Type for writeSuccessful:\n" + node.OuterXml);
					}
					WriteSuccessful.Set(xmlNode2);
				}
				this.isValid = true;
				
				
			}
			else
			{
				throw new OblerioXMLDeserializeException("Invalid number of nodes for ActionCommand\n" + node.OuterXml);
			}
		}
		
		/// <summary>
		/// Copies act slot by slot. Each of the four optional slots is copied only when it is valid
		/// in act; otherwise it is marked invalid here, so the invalid state carries over. The
		/// final validity is taken from act as a whole, not worked out from the children.
		/// </summary>
		public void Set(CActionCommandBacVal act)
		{
         log.Warn("[CBacVal2.cpp] CActionCommandBacVal::Set(CActionCommandBacVal ");
			isValid = false;
            
            object obj = act[iDeviceID];
			
			if ((obj as CObjIdentifierBacVal).IsValid)
			{
				CObjIdentifierBacVal val = ((CObjIdentifierBacVal)act[CActionCommandBacVal.iDeviceID]);
				((CObjIdentifierBacVal)this[CActionCommandBacVal.iDeviceID]).Set(val);
	
			}
			else
			{
                ((CObjIdentifierBacVal)this[CActionCommandBacVal.iDeviceID]).MarkInvalid();
			}
			
			CObjIdentifierBacVal val2 = ((CObjIdentifierBacVal)act[CActionCommandBacVal.iObjectID]);
			((CObjIdentifierBacVal)this[CActionCommandBacVal.iObjectID]).Set(val2);

			
			CPropIdentifierBacVal val3 = ((CPropIdentifierBacVal)act[CActionCommandBacVal.iPropertyID]);
			((CPropIdentifierBacVal)this[CActionCommandBacVal.iPropertyID]).Set(val3);
			
			if (((CUnsignedBacVal)act[CActionCommandBacVal.iArrayIndex]).IsValid)
			{
				CUnsignedBacVal val4 = ((CUnsignedBacVal)act[CActionCommandBacVal.iArrayIndex]);
				((CUnsignedBacVal)this[CActionCommandBacVal.iArrayIndex]).Set(val4);
			}
			else
			{
				((CUnsignedBacVal)this[CActionCommandBacVal.iArrayIndex]).MarkInvalid();
			}
			CBacVal val5 = act[CActionCommandBacVal.iValue];
			this[CActionCommandBacVal.iValue].Set(val5);
			
			if (((CUnsignedBacVal)act[CActionCommandBacVal.iPriority]).IsValid)
			{
				CUnsignedBacVal val6 = ((CUnsignedBacVal)act[CActionCommandBacVal.iPriority]);
				((CUnsignedBacVal)this[CActionCommandBacVal.iPriority]).Set(val6);
			}
			else
			{
				((CUnsignedBacVal)this[CActionCommandBacVal.iPriority]).MarkInvalid();
			}

			if (((CUnsignedBacVal)act[CActionCommandBacVal.iPostDelay]).IsValid)
			{
				CUnsignedBacVal val7 = ((CUnsignedBacVal)act[CActionCommandBacVal.iPostDelay]);
				((CUnsignedBacVal)this[CActionCommandBacVal.iPostDelay]).Set(val7);
			}
			else
			{
				((CUnsignedBacVal)this[CActionCommandBacVal.iPostDelay]).MarkInvalid();
			}

			CBoolBacVal val8 = ((CBoolBacVal)act[CActionCommandBacVal.iQuitOnFailure]);
			((CBoolBacVal)this[CActionCommandBacVal.iQuitOnFailure]).Set(val8);

            CBoolBacVal val9 = ((CBoolBacVal)act[CActionCommandBacVal.iWriteSuccess]);
            ((CBoolBacVal)this[CActionCommandBacVal.iWriteSuccess]).Set(val9);

			this.isValid = act.IsValid;
		}

		/// <summary>
		/// Dispatches on the exact runtime type. ReferenceEquals on Type means a subclass of either
		/// type matches neither branch. Any other type returns without error, leaving isValid
		/// false.
		/// </summary>
		internal override void Set(object val)
		{
            log.Warn("[CBacVal2.cpp] CActionCommandBacVal::Set(System::Object ");
			Type type = val.GetType();
			this.isValid = false;
			bool flag = object.ReferenceEquals(type, typeof(CActionCommandBacVal));
			if (flag)
			{
				this.Set((CActionCommandBacVal)val);
			}
			else
			{
				bool flag2 = object.ReferenceEquals(type, typeof(XmlElement));
				if (flag2)
				{
					this.Set((XmlNode)val);
				}
			}
		}

		/// <summary>
		/// Builds &lt;list&gt;&lt;n t=type&gt;…&lt;/n&gt;&lt;/list&gt; and returns the list's
		/// ChildNodes, a one-item list holding n. Each child is serialised, its first node is taken
		/// and tagged with the slot number as "i". Invalid optional slots are left out, which is
		/// why Set(XmlNode) relies on those tags. If a NullReferenceException occurs, it is
		/// reported through CComm.Msg and n is never appended, so the returned list is empty.
		/// </summary>
		public override XmlNodeList XMLSerialize(XmlDocument doc)
		{
			XmlNode xmlNode = doc.CreateElement("list");
			XmlNode xmlNode2 = doc.CreateElement("n");
			XmlAttribute xmlAttribute = doc.CreateAttribute("t");
			xmlAttribute.Value = ((int)BacStacType).ToString();
			xmlNode2.Attributes.Append(xmlAttribute);
			try
			{
				if (DeviceID.IsValid)
				{
					XmlNode xmlNode3 = DeviceID.XMLSerialize(doc)[0];
					xmlAttribute = doc.CreateAttribute("i");
					xmlAttribute.Value = "0";
					xmlNode3.Attributes.Append(xmlAttribute);
					xmlNode2.AppendChild(xmlNode3);
				}
				XmlNode xmlNode4 = ObjectID.XMLSerialize(doc)[0];
				xmlAttribute = doc.CreateAttribute("i");
				xmlAttribute.Value = "1";
				xmlNode4.Attributes.Append(xmlAttribute);
				xmlNode2.AppendChild(xmlNode4);
				
				XmlNode xmlNode5 = PropertyID.XMLSerialize(doc)[0];
				xmlAttribute = doc.CreateAttribute("i");
				xmlAttribute.Value = "2";
				xmlNode5.Attributes.Append(xmlAttribute);
				xmlNode2.AppendChild(xmlNode5);
				
				if (Index.IsValid)
				{
					XmlNode xmlNode6 = Index.XMLSerialize(doc)[0];
					xmlAttribute = doc.CreateAttribute("i");
					xmlAttribute.Value = "3";
					xmlNode6.Attributes.Append(xmlAttribute);
					xmlNode2.AppendChild(xmlNode6);
				}
				XmlNode xmlNode7 = Value.XMLSerialize(doc)[0];
				xmlAttribute = doc.CreateAttribute("i");
				xmlAttribute.Value = "4";
				xmlNode7.Attributes.Append(xmlAttribute);
				xmlNode2.AppendChild(xmlNode7);
				if (Priority.IsValid)
				{
					XmlNode xmlNode8 = Priority.XMLSerialize(doc)[0];
					xmlAttribute = doc.CreateAttribute("i");
					xmlAttribute.Value = "5";
					xmlNode8.Attributes.Append(xmlAttribute);
					xmlNode2.AppendChild(xmlNode8);
				}
				if (PostDelay.IsValid)
				{
					XmlNode xmlNode9 = PostDelay.XMLSerialize(doc)[0];
					xmlAttribute = doc.CreateAttribute("i");
					xmlAttribute.Value = "6";
					xmlNode9.Attributes.Append(xmlAttribute);
					xmlNode2.AppendChild(xmlNode9);
				}
				XmlNode xmlNode10 = QuitOnFailure.XMLSerialize(doc)[0];
				xmlAttribute = doc.CreateAttribute("i");
				xmlAttribute.Value = "7";
				xmlNode10.Attributes.Append(xmlAttribute);
				xmlNode2.AppendChild(xmlNode10);
				
				XmlNode xmlNode11 = WriteSuccessful.XMLSerialize(doc)[0];
				xmlAttribute = doc.CreateAttribute("i");
				xmlAttribute.Value = "8";
				xmlNode11.Attributes.Append(xmlAttribute);
				xmlNode2.AppendChild(xmlNode11);
				

				xmlNode.AppendChild(xmlNode2);
			}
			catch (NullReferenceException ex)
			{
				CComm.Msg(this, "NullReferenceException in " + "CActionCommandBacVal->XMLSerialize:\n" + ex.StackTrace);
			}
			return xmlNode.ChildNodes;
		}
		
		/// <summary>
		/// Produces "device: object / property", with the device prefix only when the device
		/// identifier is valid.
		/// </summary>
		public override string ToString()
		{
			string text = "";
			bool isValid = ((CObjIdentifierBacVal)this[CActionCommandBacVal.iDeviceID]).IsValid;
			if (isValid)
			{
				text = ((CObjIdentifierBacVal)this[CActionCommandBacVal.iDeviceID]).ToString() + ": ";
			}
			return text + ((CObjIdentifierBacVal)this[CActionCommandBacVal.iObjectID]).ToString() + " / " + ((CPropIdentifierBacVal)this[CActionCommandBacVal.iPropertyID]).ToString();
		}

		/// <summary>
		/// Joins the nine children's CSV in slot order with no separator, including invalid
		/// optional slots, which XMLSerialize leaves out. ImportFromCSV expects each child's text
		/// to form one {…} group.
		/// </summary>
		public override string ExportToCSV()
		{
			string text = "";
			
			CObjIdentifierBacVal did = ((CObjIdentifierBacVal)this[CActionCommandBacVal.iDeviceID]);
			text += did.ExportToCSV();
			CObjIdentifierBacVal oid = ((CObjIdentifierBacVal)this[CActionCommandBacVal.iObjectID]);
			text += oid.ExportToCSV();
			CPropIdentifierBacVal pid = ((CPropIdentifierBacVal)this[CActionCommandBacVal.iPropertyID]);
			text += pid.ExportToCSV();
			CUnsignedBacVal aindex = ((CUnsignedBacVal)this[CActionCommandBacVal.iArrayIndex]);
			text += aindex.ExportToCSV();
			CBacVal value = this[CActionCommandBacVal.iValue];
			text += value.ExportToCSV();
			CUnsignedBacVal priority = ((CUnsignedBacVal)this[CActionCommandBacVal.iPriority]);
			text += priority.ExportToCSV();
			CUnsignedBacVal postd = ((CUnsignedBacVal)this[CActionCommandBacVal.iPostDelay]);
			text += postd.ExportToCSV();
			CBoolBacVal qof = ((CBoolBacVal)this[CActionCommandBacVal.iQuitOnFailure]);
			text += qof.ExportToCSV();
			CBoolBacVal ws = ((CBoolBacVal)this[CActionCommandBacVal.iWriteSuccess]);
			text += ws.ExportToCSV();
			

			return text;
		}
		
		/// <summary>
		/// Removes every '}' and splits on '{'. For "{a}{b}…{i}" this gives ["", "a", …, "i"], ten
		/// parts, so parts 1–9 feed slots 0–8, each wrapped in braces again. Any other part count,
		/// such as a child whose text holds several groups, makes the whole input be ignored with
		/// no error.
		/// </summary>
		public override void ImportFromCSV(string str)
		{
            log.Warn("[CBacVal2.cpp] CActionCommandBacVal::ImportFromCSV(String ");

			string s = str.Replace("}", "");
			string[] values1 = s.Split(new char[]{'{'});
			if(values1.Length==10){
				
				CBacVal did = ((CObjIdentifierBacVal)this[CActionCommandBacVal.iDeviceID]);
				did.ImportFromCSV("{" + values1[1] + "}");
				
				CBacVal oid = ((CObjIdentifierBacVal)this[CActionCommandBacVal.iObjectID]);
				oid.ImportFromCSV("{" + values1[2] + "}");
				
				CBacVal pid = ((CPropIdentifierBacVal)this[CActionCommandBacVal.iPropertyID]);
				pid.ImportFromCSV("{" + values1[3] + "}");
				
				CBacVal aindex = ((CUnsignedBacVal)this[CActionCommandBacVal.iArrayIndex]);
				aindex.ImportFromCSV("{" + values1[4] + "}");
				
				CBacVal value = this[CActionCommandBacVal.iValue];
				value.ImportFromCSV("{" + values1[5] + "}");
				
				CBacVal priority = ((CUnsignedBacVal)this[CActionCommandBacVal.iPriority]);
				priority.ImportFromCSV("{" + values1[6] + "}");
				
				CBacVal postd = ((CUnsignedBacVal)this[CActionCommandBacVal.iPostDelay]);
				postd.ImportFromCSV("{" + values1[7] + "}");
				
				CBacVal qof = ((CBoolBacVal)this[CActionCommandBacVal.iQuitOnFailure]);
				qof.ImportFromCSV("{" + values1[8] + "}");
				
				CBacVal ws = ((CBoolBacVal)this[CActionCommandBacVal.iWriteSuccess]);
				ws.ImportFromCSV("{" + values1[9] + "}");
			}
		}
		
		/// <summary>
		/// Init must run before Set, because Set reads and writes the child slots that Init
		/// creates.
		/// </summary>
		public CActionCommandBacVal(CActionCommandBacVal bacVal)
			: base(CBacVal.GetBacType(EBacStac.BAC_PROP_ACTION_COMMAND), true, false)
		{
			this.Init();
			this.Set(bacVal);
		}
		
		public CActionCommandBacVal()
			: base(CBacVal.GetBacType(EBacStac.BAC_PROP_ACTION_COMMAND), true, false)
		{
			log.Warn("[CBacVal2.cpp] CActionCommandBacVal::CActionCommandBacVal( ");
            this.Init();
		}
	}

}
