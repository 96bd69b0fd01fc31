/*
 * Wraps one child, a collection of action-command values, and converts it to and from XML, CSV,
 * another list, a single command and a native block. The native path allocates a header and an
 * 8-byte list block. WriteToLocation fills that block with a count and a pointer to an array of
 * 56-byte command blocks, asking each command to write itself at its offset. XML and CSV loading
 * clear the collection first and then add commands one by one, so a failure partway through leaves
 * it partly filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;

namespace BACnetModel
{
	[HumanTypeName("ActionList")]
	public class CActionListBacVal : CBacVal
	{
		/// <summary>
		/// The only slot index; as an unassigned static int it is 0.
		/// </summary>
		private static int iAction;

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CActionListBacVal));

		protected override void Init()
		{
            log.Warn("[CBacVal2.cpp] CActionListBacVal::Init( ");
            base.Init();
			
			AddChildVal(new CCollectionBacVal(typeof(CActionCommandBacVal), false), (uint)CActionListBacVal.iAction);
			// An empty list counts as valid right after construction.
			IsValid = true;
		}
		
		public unsafe override tagBACSTAC_PROPERTY_CONTENTS* PropContents
		{
			get
			{
            log.Warn("[CBacVal2.cpp] CActionListBacVal::PropContents::get( ");
				tagBACSTAC_PROPERTY_CONTENTS* pContents = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS));
				// Same header layout and failure handling as the action-command block, but with an
				// 8-byte list block whose contents WriteToLocation fills.
				tagBACSTAC_ACTION_LIST* pBacActionList = (tagBACSTAC_ACTION_LIST*)Module1.@new(8u);
				
				if (pContents != null)
				{
					if (pBacActionList != null)
					{
						*((int*)pContents) = (int)bacType;
						
						*((int*)((byte*)pContents + 4)) = (int)pBacActionList;
						*((int*)((byte*)pContents + 8)) = 8;
						*((int*)((byte*)pContents + 12)) = 1;
						if (!WriteToLocation(pBacActionList))
						{
							FreePropContents(pContents);
							return null;
						}
						return pContents;
					}
					Module1.delete(pContents);
				}
				else if (pBacActionList != null)
				{
					Module1.delete(pBacActionList);
				}
				return null;
			}
		}
		
		/// <summary>
		/// Writes the element count at offset 4 and a pointer to a newly allocated array at offset
		/// 0, then has each command write into its own 56-byte block. The pointer is stored before
		/// the null check, so a failed allocation still leaves null at offset 0. A failing element
		/// returns false at once, with the array left allocated and referenced from location.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe override bool WriteToLocation(void* location)
		{
         log.Warn("[CBacVal2.cpp] CActionListBacVal::WriteToLocation(void * location");

			bool result;
			
			if (location == null)
			{
				result = false;
			}
			else
			{
				int bacPDUContentsCount = ((CCollectionBacVal)this[CActionListBacVal.iAction]).Size;
				
				*((int*)((byte*)location + 4)) = bacPDUContentsCount;
				
				uint num;
				
				// 76695844 × 56 = 4294967264 still fits in a uint, while one more element would
				// pass uint.MaxValue. Larger counts therefore ask for uint.MaxValue instead of a
				// wrapped, too-small size.
				if ((uint)bacPDUContentsCount <= 76695844u)
				{
					num = (uint)bacPDUContentsCount * 56u;
				}
				else
				{
					num = uint.MaxValue;
				}
				void* ptr = Module1.@new(num);
				*((int*)location) = *(int*)&ptr;
				
				bool flag = ptr == null;
				if (flag)
				{
					result = false;
				}
				else
				{
					uint i = 0u;
					bool flag2 = i < (uint)(*((int*)((byte*)location + 4)));
					if (flag2)
					{
						// j advances by 56 for each element, so element i is written at the array
						// base plus 56 × i.
						int j = 0;
						do
						{
							bool flag3 = !((CCollectionBacVal)this[CActionListBacVal.iAction])[(int)i].WriteToLocation((void*)(j + *(int*)location));
							if (flag3)
							{
								return false;
							}
							i += 1u;
							j += 56;
						}
						while (i < (uint)(*((int*)((byte*)location + 4))));
					}
					result = true;
				}
			}
			return result;
		}
		
		public CCollectionBacVal Action
		{
			[ShowValue("", true)]
			get
			{
				return (CCollectionBacVal)this[CActionListBacVal.iAction];
			}
			set
			{
				this[CActionListBacVal.iAction].Set(value);
			}
		}
		
		/// <summary>
		/// Clears the collection and marks it valid, then requires each child to have t equal to
		/// the action-command type before building it with the factory. An empty node gives an
		/// empty valid list. A throw midway leaves isValid false, with the commands already added
		/// still in place.
		/// </summary>
		public virtual void Set(XmlNode node)
		{
         log.Warn("[CBacVal2.cpp] CActionListBacVal::Set(System::Xml::XmlNode ");
			isValid = false;
			
			((CCollectionBacVal)this[CActionListBacVal.iAction]).ClearList();
			((CCollectionBacVal)this[CActionListBacVal.iAction]).IsValid = true;
			
            IEnumerator enumerator = node.ChildNodes.GetEnumerator();
			try
			{
				while (true)
				{
					bool flag = !enumerator.MoveNext();
					if (flag)
					{
						break;
					}
					XmlNode xmlNode = (XmlNode)enumerator.Current;
					XmlAttribute xmlAttribute = (XmlAttribute)xmlNode.Attributes.GetNamedItem("t");
					bool flag2 = xmlAttribute == null || int.Parse(xmlAttribute.Value) != (int)CBacVal.GetBacType(EBacStac.BAC_PROP_ACTION_COMMAND);
					if (flag2)
					{
						throw new OblerioXMLDeserializeException("Invalid type for ActionCommand\n" + node.OuterXml);
					}
					CActionCommandBacVal actionCommandBacVal = (CActionCommandBacVal)CBacValFactory.CreateBacVal(xmlNode);
					Action.Add(actionCommandBacVal);
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				bool flag3 = disposable != null;
				if (flag3)
				{
					disposable.Dispose();
				}
			}
			
			isValid = true;
			
		}
		
		/// <summary>
		/// Replaces the whole list with this single command.
		/// </summary>
		public virtual void Set(CActionCommandBacVal acmd)
		{
         log.Warn("[CBacVal2.cpp] CActionListBacVal::Set(CActionCommandBacVal ");
			((CCollectionBacVal)this[CActionListBacVal.iAction]).ClearList();
			((CCollectionBacVal)this[CActionListBacVal.iAction]).Add(acmd);
			IsValid = true;
		}
		
		public virtual void Set(CActionListBacVal act)
		{
         log.Warn("[CBacVal2.cpp] CActionListBacVal::Set(CActionListBacVal ");
			CCollectionBacVal val = (CCollectionBacVal)act[CActionListBacVal.iAction];
			((CCollectionBacVal)this[CActionListBacVal.iAction]).Set(val);
			((CCollectionBacVal)this[CActionListBacVal.iAction]).IsValid = act.IsValid;
			IsValid = act.IsValid;
		}

		/// <summary>
		/// Unlike the action-command version, an unsupported type throws
		/// OblerioInvalidValueException. isValid ends true on every branch that returns, even after
		/// copying a list whose IsValid was false.
		/// </summary>
		internal override void Set(object val)
		{
         log.Warn("[CBacVal2.cpp] CActionListBacVal::Set(System::Object ");
			Type type = val.GetType();
			isValid = false;
			bool flag = object.ReferenceEquals(type, typeof(CActionListBacVal));
			if (flag)
			{
				Set((CActionListBacVal)val);
			}
			else
			{
				bool flag2 = object.ReferenceEquals(type, typeof(XmlElement));
				if (flag2)
				{
					Set((XmlNode)val);
				}
				else
				{
					bool flag3 = !object.ReferenceEquals(type, typeof(CActionCommandBacVal));
					if (flag3)
					{
						throw new OblerioInvalidValueException("Cannot set ActionList with " + val);
					}
					Set((CActionCommandBacVal)val);
				}
			}
			isValid = true;
		}
		
		/// <summary>
		/// Accepts a value when either the base check or the child collection accepts it.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public override bool CanSetValue(CBacVal val)
		{
         log.Warn("[CBacVal2.cpp] CActionListBacVal::CanSetValue(CBacVal ");
			int result;
			if (!base.CanSetValue(val) && !((CCollectionBacVal)this[CActionListBacVal.iAction]).CanSetValue(val))
			{
				result = 0;
			}
			else
			{
				result = 1;
			}
			return (byte)result != 0;
		}

		/// <summary>
		/// Uses the same &lt;list&gt;&lt;n t=type&gt; wrapper as the command. Each command's own
		/// &lt;n&gt; becomes a child of this n. On a NullReferenceException the returned list is
		/// empty.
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
				IEnumerator<CBacVal> enumerator = Action.GetEnumerator();
				
				try
				{
					while (enumerator.MoveNext())
					{
						CActionCommandBacVal actionCommandBacVal = (CActionCommandBacVal)enumerator.Current;
						xmlNode2.AppendChild(actionCommandBacVal.XMLSerialize(doc)[0]);
					}
				}
				finally
				{
					bool flag = enumerator != null;
					if (flag)
					{
						enumerator.Dispose();
					}
				}
				
				xmlNode.AppendChild(xmlNode2);
			}
			catch (NullReferenceException ex)
			{
				CComm.Msg(this, "NullReferenceException in CActionList->XMLSerialize:\n" + ex.StackTrace);
			}
			return xmlNode.ChildNodes;
		}
		
		public override string ToString()
		{
			return ((CCollectionBacVal)this[CActionListBacVal.iAction]).ToString();
		}

		/// <summary>
		/// Writes "{count}{", then "}{" plus the command's CSV for each command, then "}". For
		/// example, two commands C1 and C2 give "{2}{}{C1}{C2}".
		/// </summary>
		public override string ExportToCSV()
		{
			string text = "{";
			int count = ((CCollectionBacVal)this[CActionListBacVal.iAction]).CountChilds;
			text = text + count + "}{";
			
			IEnumerator<CBacVal> enumerator = ((CCollectionBacVal)this[CActionListBacVal.iAction]).GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					CActionCommandBacVal actionCommandBacVal = (CActionCommandBacVal)enumerator.Current;
					
					text += "}{";
					text += actionCommandBacVal.ExportToCSV();
				}
			}
			finally{
				if(enumerator!=null)
					enumerator.Dispose();
				
			}
			text += "}";
			return text;
		}
		
		/// <summary>
		/// Removes '}', splits on '{', reads the count from part 1 and clears the list. It then
		/// creates that many new commands, each importing part num + 2 wrapped in braces. Input
		/// with fewer than two parts is ignored.
		/// </summary>
		public override void ImportFromCSV(string str)
		{
         log.Warn("[CBacVal2.cpp] CActionListBacVal::ImportFromCSV(String ");
			
            int num;
			
			string s = str.Replace("}", "");
			string[] values1 = s.Split(new char[]{'{'});
			if(values1.Length>=2){
				int count = int.Parse(values1[1]);
				CActionCommandBacVal ena = null;
				
				((CCollectionBacVal)this[CActionListBacVal.iAction]).ClearList();
				num = 0;
				
				if (0 < count)
				{
					do
					{
						ena = new CActionCommandBacVal();
						ena.ImportFromCSV("{" + values1[num + 2] + "}");
						((CCollectionBacVal)this[CActionListBacVal.iAction]).Add(ena);
						num++;
					}
					while (num < count);
				}
			}
		}

		/// <summary>
		/// Init runs first so that the child collection exists before the native contents are
		/// loaded through PropContents.
		/// </summary>
		public unsafe CActionListBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
			: base(CBacVal.GetBacType(EBacStac.BAC_PROP_ACTION_LIST), false, false)
		{
			this.Init();
			this.PropContents = contents;
		}
		
		public CActionListBacVal(CActionListBacVal bacVal)
			: base(CBacVal.GetBacType(EBacStac.BAC_PROP_ACTION_LIST), true, false)
		{
			this.Init();
			this.Set(bacVal);
		}
		
		public CActionListBacVal()
			: base(CBacVal.GetBacType(EBacStac.BAC_PROP_ACTION_LIST), true, false)
		{
			this.Init();
		}
	}

}
