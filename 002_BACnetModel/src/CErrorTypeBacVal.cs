/*
 * Models an error as two child values, a code in slot 0 and a class in slot 1, which Init creates
 * in every constructor before anything else is applied. The typed Set overloads and the object
 * dispatcher write into those children. Each typed Set clears the validity flag before its write
 * and sets it again afterwards, so a finished Set leaves the value valid. CSV export and import
 * use the form "{class}{code}", and ToString renders "class : code".
 */
using log4net;
using log4net.Core;
using System;
using System.Windows.Forms;

namespace BACnetModel
{
	[HumanTypeName("ErrorType")]
	public unsafe class CErrorTypeBacVal : CBacVal
	{
		/// <summary>
		/// Slot numbers of the two children, assigned in the static constructor to match the order
		/// Init adds them in: code at 0, class at 1.
		/// </summary>
		private static int iCode;

		private static int iErrClass;

		private static ILog log;

		public override uint BacStacSize
		{
			get
			{
				return 8u;
			}
		}

		public CErrorClassBacVal ErrorClass
		{
			[ShowValue("ErrorClass")]
			get
			{
				return (CErrorClassBacVal)this[1];
			}
			set
			{
				this[1].Set(value);
			}
		}

		public CErrorCodeBacVal ErrorCode
		{
			[ShowValue("ErrorCode")]
			get
			{
				return (CErrorCodeBacVal)this[0];
			}
			set
			{
				this[0].Set(value);
			}
		}

		static CErrorTypeBacVal()
		{
			CErrorTypeBacVal.iErrClass = 1;
			CErrorTypeBacVal.iCode = 0;
			CErrorTypeBacVal.log = LogManager.GetLogger(typeof(CErrorTypeBacVal));
		}

		/// <summary>
		/// Init must run first so both child slots exist before the base property-contents setter
		/// is given the pointer.
		/// </summary>
		public CErrorTypeBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) : base((BACSTAC_DATA_TYPE)(-1), true, false)
		{
			this.Init();
			base.PropContents = contents;
		}

		public CErrorTypeBacVal(CErrorTypeBacVal bacVal) : base((BACSTAC_DATA_TYPE)(-1), true, false)
		{
			this.Init();
			this.Set(bacVal);
		}

		public CErrorTypeBacVal(CErrorType.E_ERROR_CLASS errClass, CErrorType.E_ERROR_CODE errCode) : base((BACSTAC_DATA_TYPE)(-1), true, false)
		{
			CErrorTypeBacVal.log.Warn("[CBacVal2.cpp] CErrorTypeBacVal::CErrorTypeBacVal(CErrorType::E_ERROR_CLASS errClass,CErrorType::E_ERROR_CODE errCode");
			this.Init();
			this.Set(errClass);
			this.Set(errCode);
		}

		public CErrorTypeBacVal() : base((BACSTAC_DATA_TYPE)(-1), true, false)
		{
			this.Init();
		}

		/// <summary>
		/// Writes the class before the code even though the code sits in slot 0; ImportFromCSV
		/// reads the parts in the same order, so both must change together.
		/// </summary>
		public override string ExportToCSV()
		{
			string text = "{";
			CErrorCodeBacVal errorCodeBacVal = (CErrorCodeBacVal)(this[0]);
			CErrorClassBacVal errorClassBacVal = (CErrorClassBacVal)(this[1]);
			text = string.Concat(text, errorClassBacVal.ToString());
			text = string.Concat(text, "}{");
			text = string.Concat(text, errorCodeBacVal.ToString());
			return string.Concat(text, "}");
		}

		public override void ImportFromCSV(string str)
		{
			CErrorTypeBacVal.log.Warn("[CBacVal2.cpp] CErrorTypeBacVal::ImportFromCSV(String ");
			// Dropping every "}" and splitting on "{" turns "{A}{B}" into "", "A", "B", so a
			// well-formed pair yields exactly three parts.
			string[] strArrays = str.Replace("}", "").Split(new char[] { '{' });
			// Any other part count, such as a class or code text that holds its own braces, leaves
			// both children untouched and raises no error.
			if (strArrays.Length == 3)
			{
				((CErrorClassBacVal)(this[1])).ImportFromCSV(string.Concat(string.Concat("{", strArrays[1]), "}"));
				((CErrorCodeBacVal)(this[0])).ImportFromCSV(string.Concat(string.Concat("{", strArrays[2]), "}"));
			}
		}

		protected override void Init()
		{
			CErrorTypeBacVal.log.Warn("[CBacVal2.cpp] CErrorTypeBacVal::Init( ");
			base.Init();
			this.AddChildVal(new CErrorCodeBacVal(), 0);
			this.AddChildVal(new CErrorClassBacVal(), 1);
		}

		public void Set(CErrorTypeBacVal type)
		{
			CErrorTypeBacVal.log.Warn("[CBacVal2.cpp] CErrorTypeBacVal::Set(CErrorTypeBacVal ");
			base.isValid = false;
			((CErrorCodeBacVal)(this[0])).Set((CErrorCodeBacVal)(type[0]));
			((CErrorClassBacVal)(this[1])).Set((CErrorClassBacVal)(type[1]));
			base.isValid = true;
		}

		/// <summary>
		/// Only exact type matches are dispatched, so a subclass or any other type falls through
		/// and leaves the value marked invalid.
		/// </summary>
		internal override void Set(object val)
		{
			CErrorTypeBacVal.log.Warn("[CBacVal2.cpp] CErrorTypeBacVal::Set(System::Object ");
			Type type = val.GetType();
			base.isValid = false;
			if (type == typeof(CErrorTypeBacVal))
			{
				this.Set((CErrorTypeBacVal)val);
				return;
			}
			if (type == typeof(CErrorType.E_ERROR_CLASS))
			{
				this.Set((CErrorType.E_ERROR_CLASS)val);
				return;
			}
			if (type == typeof(CErrorType.E_ERROR_CODE))
			{
				this.Set((CErrorType.E_ERROR_CODE)val);
			}
		}

		public void Set(CErrorType.E_ERROR_CLASS errClass)
		{
			CErrorTypeBacVal.log.Warn("[CBacVal2.cpp] CErrorTypeBacVal::Set(CErrorType::E_ERROR_CLASS errClass");
			base.isValid = false;
			// The class child is set from the enum's integer value, whereas the code child below
			// is handed the enum itself.
			this.ErrorClass.Set((int)errClass);
			base.isValid = true;
		}

		public void Set(CErrorType.E_ERROR_CODE errCode)
		{
			CErrorTypeBacVal.log.Warn("[CBacVal2.cpp] CErrorTypeBacVal::Set(CErrorType::E_ERROR_CODE errCode");
			base.isValid = false;
			this.ErrorCode.Set(errCode);
			base.isValid = true;
		}

		public override string ToString()
		{
			CErrorCodeBacVal errorCodeBacVal = (CErrorCodeBacVal)(this[0]);
			CErrorClassBacVal errorClassBacVal = (CErrorClassBacVal)(this[1]);
			return string.Concat(string.Concat(errorClassBacVal.ToString(), " : "), errorCodeBacVal.ToString());
		}
	}
}
