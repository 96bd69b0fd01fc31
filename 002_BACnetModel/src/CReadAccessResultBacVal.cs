/*
 * Models one object's read results: an object identifier in slot 0 and a collection of
 * CReadResultItemBacVal items in slot 1. PropContents and WriteToLocation copy this tree into
 * freshly allocated unmanaged memory. The getter allocates a header and a 16-byte block, and
 * WriteToLocation fills that block and a separate array of 36-byte items, each written by the
 * item's own WriteToLocation. On success the getter's caller receives the allocations. CSV export
 * and import share a nested brace format that the item type produces and parses.
 */
using log4net;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BACnetModel
{
	[HumanTypeName("ReadAccessResult")]
	public unsafe class CReadAccessResultBacVal : CBacVal
	{
		/// <summary>
		/// Slot numbers for the identifier (0) and the result collection (1), set in the static
		/// constructor to match Init.
		/// </summary>
		private static int iObjectID;

		private static int iResults;

		private static ILog log;

		/// <summary>
		/// On success the caller gets the header, which points at the result block; if an
		/// allocation fails or WriteToLocation returns false, the getter frees the header and block
		/// it allocated and returns null.
		/// </summary>
		public override tagBACSTAC_PROPERTY_CONTENTS* PropContents
		{
			get
			{
				CReadAccessResultBacVal.log.Warn("[CBacVal2.cpp] CReadAccessResultBacVal::PropContents::get( ");
				tagBACSTAC_PROPERTY_CONTENTS* contents = (tagBACSTAC_PROPERTY_CONTENTS*)Marshal.AllocHGlobal(sizeof(tagBACSTAC_PROPERTY_CONTENTS)).ToPointer();
				tagBACSTAC_READ_ACCESS_RESULT* accessResult = (tagBACSTAC_READ_ACCESS_RESULT*)Marshal.AllocHGlobal(16).ToPointer();
				if (contents != null)
				{
					if (accessResult != null)
					{
						// The header fields are stored only after the block is fully written: the
						// type at offset 0, the block pointer at 4, the same 16 that was allocated
						// at 8, and 1 at 12.
						if (!this.WriteToLocation(accessResult))
						{
							Marshal.FreeHGlobal(new IntPtr(accessResult));
							Marshal.FreeHGlobal(new IntPtr(contents));
							return null;
						}
						*(int*)contents = (int)this.bacType;
						*(int*)((byte*)contents + 4) = (int)accessResult;
						*(int*)((byte*)contents + 8) = 16;
						*(int*)((byte*)contents + 12) = 1;
						return contents;
					}
					Marshal.FreeHGlobal(new IntPtr(contents));
				}
				else if (accessResult != null)
				{
					Marshal.FreeHGlobal(new IntPtr(accessResult));
				}
				return null;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		internal override bool WriteToLocation(void* location)
		{
			CReadAccessResultBacVal.log.Warn("[CBacVal2.cpp] CReadAccessResultBacVal::WriteToLocation(void * location");
			if (location == null)
			{
				return false;
			}
			((CObjIdentifierBacVal)(this[0])).WriteToLocation(location);
			// The identifier child writes itself at the start of the block; the item count then
			// goes to offset 8 and the item-array pointer to offset 12.
			byte* target = (byte*)location;
			int count = ((CCollectionBacVal)(this[1])).Size;
			*(int*)(target + 8) = count;
			uint size;
			// 119304647 is the largest count whose size in 36-byte items fits in a uint (119304647
			// × 36 = 4294967292); one more would wrap, so larger counts, including negative ones
			// made huge by the cast, saturate to uint.MaxValue.
			if ((uint)count <= 119304647u)
			{
				size = (uint)count * 36u;
			}
			else
			{
				size = uint.MaxValue;
			}
			// The stride of 36 matches the fixed BacStacSize of CReadResultItemBacVal; with three
			// items, 108 bytes are allocated and item 2 starts at items + 72.
			byte* items = (byte*)Marshal.AllocHGlobal((IntPtr)(long)size).ToPointer();
			*(int*)(target + 12) = (int)items;
			if (items == null)
			{
				return false;
			}
			for (uint index = 0u; index < (uint)count; index++)
			{
				if (!((CCollectionBacVal)(this[1]))[(int)index].WriteToLocation(items + index * 36u))
				{
					Marshal.FreeHGlobal(new IntPtr(items));
					return false;
				}
			}
			return true;
		}

		public CObjIdentifierBacVal ObjectId
		{
			[ShowValue("ObjectIdentifier")]
			get
			{
				return (CObjIdentifierBacVal)this[0];
			}
			set
			{
				this[0].Set(value);
			}
		}

		public CCollectionBacVal Results
		{
			[ShowValue("Results")]
			get
			{
				return (CCollectionBacVal)this[1];
			}
			set
			{
				this[1].Set(value);
			}
		}

		static CReadAccessResultBacVal()
		{
			CReadAccessResultBacVal.iResults = 1;
			CReadAccessResultBacVal.iObjectID = 0;
			CReadAccessResultBacVal.log = LogManager.GetLogger(typeof(CReadAccessResultBacVal));
		}

		public CReadAccessResultBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) : base((BACSTAC_DATA_TYPE)42, true, false)
		{
			this.Init();
			this.PropContents=(contents);
		}

		public CReadAccessResultBacVal(CReadAccessResultBacVal bacVal) : base((BACSTAC_DATA_TYPE)42, true, false)
		{
			this.Init();
			this.Set(bacVal);
		}

		public CReadAccessResultBacVal() : base((BACSTAC_DATA_TYPE)42, true, false)
		{
			this.Init();
		}

		/// <summary>
		/// The object id is exported without surrounding braces, and each item is written in braces
		/// using its CSV export form.
		/// </summary>
		public override string ExportToCSV()
		{
			string text = "";
			CObjIdentifierBacVal objIdentifierBacVal = (CObjIdentifierBacVal)(this[0]);
			text = string.Concat(text, objIdentifierBacVal.ExportToCSV());
			int num = 0;
			CCollectionBacVal collectionBacVal;
			// Worked example: an identifier export followed by one item whose own export is
			// "{P}{R}" gives the identifier text and then "{{P}{R}}".
			if (0 < ((CCollectionBacVal)(this[1])).Size)
			{
				do
				{
					text = string.Concat(text, "{");
					CBacVal readResultItemBacVal = ((CCollectionBacVal)(this[1]))[num];
					text = string.Concat(text, readResultItemBacVal.ExportToCSV());
					text = string.Concat(text, "}");
					num++;
					collectionBacVal = (CCollectionBacVal)(this[1]);
				}
				while (num < collectionBacVal.Size);
			}
			return text;
		}

		public override void ImportFromCSV(string str)
		{
			CReadAccessResultBacVal.log.Warn("[CBacVal2.cpp] CReadAccessResultBacVal::ImportFromCSV(String ");
			// Example: "{X}{{P}{R}}" becomes "{X{{P{R", which splits into "", "X", "", "P", "R";
			// the identifier gets "{X}" and one item gets "{P}{R}".
			string text = str.Replace("}", "");
			string[] array = text.Split(new char[] { '{' });
			// The object id and at least one item's three parts are required, so at least one
			// result item is imported.
			if (array.Length >= 5)
			{
				((CObjIdentifierBacVal)(this[0])).ImportFromCSV(string.Concat(string.Concat("{", array[1]), "}"));
				((CCollectionBacVal)(this[1])).ClearList();
				// The list was just cleared, so an import replaces existing items; parsing starts
				// at part 2, the empty part before the first item's two parts.
				int num = 2;
				if (4 < array.Length)
				{
					do
					{
						// An item exported as "{{prop}{result}}" leaves an empty part and then its
						// two own parts, which it receives as "{prop}{result}".
						text = string.Concat("{", array[num + 1], "}{", array[num + 2], "}");
						CReadResultItemBacVal readResultItemBacVal = new CReadResultItemBacVal();
						readResultItemBacVal.ImportFromCSV(text);
						((CCollectionBacVal)(this[1])).Add(readResultItemBacVal);
						// Each item uses three parts; with eight parts the loop reads items at 2
						// and 5 and stops at 8, and a trailing group of fewer than three parts is
						// ignored.
						num += 3;
					}
					while (num + 2 < array.Length);
				}
			}
		}

		protected override void Init()
		{
			CReadAccessResultBacVal.log.Warn("[CBacVal2.cpp] CReadAccessResultBacVal::Init( ");
			base.Init();
			this.AddChildVal(new CObjIdentifierBacVal(), 0);
			// The collection is bound to CReadResultItemBacVal, the same type ImportFromCSV
			// creates for each part triple.
			this.AddChildVal(new CCollectionBacVal(typeof(CReadResultItemBacVal), false), 1);
		}

		public void Set(CReadAccessResultBacVal spec)
		{
			CReadAccessResultBacVal.log.Warn("[CBacVal2.cpp] CReadAccessResultBacVal::Set(CReadAccessResultBacVal ");
			base.isValid = false;
			((CObjIdentifierBacVal)(this[0])).Set((CObjIdentifierBacVal)(spec[0]));
			((CCollectionBacVal)(this[1])).Set((CCollectionBacVal)(spec[1]));
			// Validity follows the source instead of being forced true, so copying an invalid
			// instance yields an invalid one.
			base.isValid = spec.IsValid;
		}

		internal override void Set(object val)
		{
			CReadAccessResultBacVal.log.Warn("[CBacVal2.cpp] CReadAccessResultBacVal::Set(System::Object ");
			Type type = val.GetType();
			base.isValid = false;
			// The comparison is on the exact type, so a subclass instance also throws; the value
			// stays marked invalid when the exception leaves.
			if (type != typeof(CReadAccessResultBacVal))
			{
				throw new OblerioInvalidValueException("Cannot set CReadAccessResultBacVal with val: " + val);
			}
			this.Set((CReadAccessResultBacVal)val);
		}

		public override string ToString()
		{
			CCollectionBacVal collectionBacVal = (CCollectionBacVal)(this[1]);
			CObjIdentifierBacVal objIdentifierBacVal = (CObjIdentifierBacVal)(this[0]);
			// Renders the identifier and the item count, e.g. "X / 3", not the items themselves.
			return string.Concat(string.Concat(objIdentifierBacVal.ToString(), " / "), collectionBacVal.Size);
		}
	}
}
