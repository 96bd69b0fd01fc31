/*
 * Models one property's read outcome: a property identifier in slot 0, an optional array index in
 * slot 1 and a CReadResultBacVal in slot 2. The PropContents setter decodes a 36-byte unmanaged
 * item into these children. It builds the result through CBacValFactory when a value is present
 * and as a CErrorTypeBacVal otherwise. The getter allocates a 36-byte block and fills it through
 * WriteToLocation; CReadAccessResultBacVal uses the same 36 bytes as its per-item stride. CSV
 * export and import use "{prop}{result}" and leave the index out.
 */
using log4net;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BACnetModel
{
	[HumanTypeName("ReadResultItem")]
	public unsafe class CReadResultItemBacVal : CBacVal
	{
		private static int iPropID;

		private static int iIndex;

		private static int iResult;

		private static ILog log;

		/// <summary>
		/// Ownership matches the other getters: on success the caller receives both allocations
		/// through the header, and on failure they are freed and null is returned.
		/// </summary>
		public override tagBACSTAC_PROPERTY_CONTENTS* PropContents
		{
			get
			{
				CReadResultItemBacVal.log.Warn("[CBacVal2.cpp] CReadResultItemBacVal::PropContents::get( ");
				tagBACSTAC_PROPERTY_CONTENTS* contents = (tagBACSTAC_PROPERTY_CONTENTS*)Marshal.AllocHGlobal(sizeof(tagBACSTAC_PROPERTY_CONTENTS)).ToPointer();
				tagBACSTAC_READ_RESULT_ITEM* item = (tagBACSTAC_READ_RESULT_ITEM*)Marshal.AllocHGlobal(36).ToPointer();
				if (contents != null)
				{
					if (item != null)
					{
						if (!this.WriteToLocation(item))
						{
							Marshal.FreeHGlobal(new IntPtr(item));
							Marshal.FreeHGlobal(new IntPtr(contents));
							return null;
						}
						*(int*)contents = (int)this.bacType;
						*(int*)((byte*)contents + 4) = (int)item;
						*(int*)((byte*)contents + 8) = 36;
						*(int*)((byte*)contents + 12) = 1;
						return contents;
					}
					Marshal.FreeHGlobal(new IntPtr(contents));
				}
				else if (item != null)
				{
					Marshal.FreeHGlobal(new IntPtr(item));
				}
				return null;
			}
			internal set
			{
				CReadResultItemBacVal.log.Warn("[CBacVal2.cpp] CReadResultItemBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
				base.isValid = false;
				// Decoding needs a non-null header whose item pointer is non-null and whose type
				// field is -1, the type this class passes to its base; otherwise nothing is read
				// and the item stays invalid.
				if (value != null)
				{
					byte* item = (byte*)(*(int*)((byte*)value + 4));
					if (item != null && *(int*)value == -1)
					{
						this.PropId.Set(*(int*)item);
						// Offset 4 holds the index; -1 means no index, so Index is marked absent,
						// while a value such as 5 sets Index to 5.
						int num = *(int*)(item + 4);
						if (num == -1)
						{
							this.Index.MarkInvalid();
						}
						else
						{
							this.Index.Set((uint)num);
						}
						// A nonzero byte at offset 8 means a value follows as an embedded
						// property-contents header at offset 12, whose type field picks the class
						// the factory builds for this property; zero means an error whose class
						// and code sit at offsets 28 and 32.
						if (*(item + 8) != 0)
						{
							tagBACSTAC_PROPERTY_CONTENTS* val = (tagBACSTAC_PROPERTY_CONTENTS*)(item + 12);
							CBacVal cBacVal = CBacValFactory.CreateBacVal((BACSTAC_DATA_TYPE)(*(int*)val), E_OBJS.MAX_ID, (E_PROPS)(*(int*)item));
							System.Diagnostics.Debug.Assert(cBacVal != null);
							cBacVal.PropContents=(val);
							this.Result.Set(cBacVal);
						}
						else
						{
							this.Result.Set(new CErrorTypeBacVal((CErrorType.E_ERROR_CLASS)(*(int*)(item + 28)), (CErrorType.E_ERROR_CODE)(*(int*)(item + 32))));
						}
						// Validity is set only after every child has been filled.
						base.isValid = true;
					}
				}
			}
		}

		public override uint BacStacSize
		{
			get
			{
				return 36u;
			}
		}

		public CPropIdentifierBacVal PropId
		{
			[ShowValue("ObjectIdentifier")]
			get
			{
				return (CPropIdentifierBacVal)this[0];
			}
			set
			{
				this[0].Set(value);
			}
		}

		public CUnsignedBacVal Index
		{
			[ShowValue("Index")]
			[IsOptional(true)]
			get
			{
				return (CUnsignedBacVal)this[1];
			}
			set
			{
				this[1].Set(value);
			}
		}

		public CReadResultBacVal Result
		{
			[ShowValue("Result")]
			get
			{
				return (CReadResultBacVal)this[2];
			}
			set
			{
				this[2].Set(value);
			}
		}

		static CReadResultItemBacVal()
		{
			CReadResultItemBacVal.iResult = 2;
			CReadResultItemBacVal.iIndex = 1;
			CReadResultItemBacVal.iPropID = 0;
			CReadResultItemBacVal.log = LogManager.GetLogger(typeof(CReadResultItemBacVal));
		}

		public CReadResultItemBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) : base((BACSTAC_DATA_TYPE)(-1), true, false)
		{
			// Init must run first so all three child slots exist before the property-contents
			// setter writes into them.
			this.Init();
			this.PropContents=(contents);
		}

		public CReadResultItemBacVal(CReadResultItemBacVal bacVal) : base((BACSTAC_DATA_TYPE)(-1), true, false)
		{
			this.Init();
			this.Set(bacVal);
		}

		public CReadResultItemBacVal() : base((BACSTAC_DATA_TYPE)(-1), true, false)
		{
			this.Init();
		}

		/// <summary>
		/// Uses the ToString form of the property id and result rather than their CSV forms, and
		/// omits the index; CReadAccessResultBacVal wraps this text in one more brace pair.
		/// </summary>
		public override string ExportToCSV()
		{
			string text = "{";
			CReadResultBacVal readResultBacVal = (CReadResultBacVal)(this[2]);
			CPropIdentifierBacVal propIdentifierBacVal = (CPropIdentifierBacVal)(this[0]);
			text = string.Concat(text, propIdentifierBacVal.ToString());
			text = string.Concat(text, "}{");
			text = string.Concat(text, readResultBacVal.ToString());
			return string.Concat(text, "}");
		}

		public override void ImportFromCSV(string str)
		{
			CReadResultItemBacVal.log.Warn("[CBacVal2.cpp] CReadResultItemBacVal::ImportFromCSV(String ");
			string[] strArrays = str.Replace("}", "").Split(new char[] { '{' });
			// Splitting "{P}{R}" after removing "}" gives "", "P", "R"; an import never touches
			// the index child.
			if (strArrays.Length == 3)
			{
				((CPropIdentifierBacVal)(this[0])).ImportFromCSV(string.Concat(string.Concat("{", strArrays[1]), "}"));
				((CReadResultBacVal)(this[2])).ImportFromCSV(string.Concat(string.Concat("{", strArrays[2]), "}"));
			}
		}

		protected override void Init()
		{
			CReadResultItemBacVal.log.Warn("[CBacVal2.cpp] CReadResultItemBacVal::Init( ");
			base.Init();
			this.AddChildVal(new CPropIdentifierBacVal(), 0);
			this.AddChildVal(new CUnsignedBacVal(), 1);
			// After the three slots are added, the index is made optional and marked absent, so a
			// new item carries no array index until one is set.
			this.AddChildVal(new CReadResultBacVal(), 2);
			((CUnsignedBacVal)(this[1])).IsOptional=true;
			((CUnsignedBacVal)(this[1])).MarkInvalid();
		}

		public void Set(CReadResultItemBacVal spec)
		{
			CReadResultItemBacVal.log.Warn("[CBacVal2.cpp] CReadResultItemBacVal::Set(CReadResultItemBacVal ");
			base.isValid = false;
			((CPropIdentifierBacVal)(this[0])).Set((CPropIdentifierBacVal)(spec[0]));
			((CReadResultBacVal)(this[2])).Set((CReadResultBacVal)(spec[2]));
			((CUnsignedBacVal)(this[1])).Set((CUnsignedBacVal)(spec[1]));
			// An absent index in the source is marked absent here explicitly, so the copy keeps
			// the optional index off whatever state the child copy leaves.
			if (!((CUnsignedBacVal)(spec[1])).IsValid)
			{
				((CUnsignedBacVal)(this[1])).MarkInvalid();
			}
			base.isValid = spec.IsValid;
		}

		internal override void Set(object val)
		{
			CReadResultItemBacVal.log.Warn("[CBacVal2.cpp] CReadResultItemBacVal::Set(System::Object ");
			Type type = val.GetType();
			base.isValid = false;
			// Any other type is ignored without an error and leaves the item marked invalid,
			// unlike CReadAccessResultBacVal, which throws.
			if (type == typeof(CReadResultItemBacVal))
			{
				this.Set((CReadResultItemBacVal)val);
			}
		}

		public override string ToString()
		{
			CReadResultBacVal readResultBacVal = (CReadResultBacVal)(this[2]);
			CPropIdentifierBacVal propIdentifierBacVal = (CPropIdentifierBacVal)(this[0]);
			return string.Concat(string.Concat(propIdentifierBacVal.ToString(), " / "), readResultBacVal.ToString());
		}
	}
}
