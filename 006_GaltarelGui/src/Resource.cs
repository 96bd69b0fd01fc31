/*
 * Defines the enumerations for service type, direction, restriction flags, message codes, object
 * types and CRC start values, plus DefaultValueLine, which holds one default value of a network
 * variable. DefaultValueLine writes its Value to XML as two attributes, the value text and its
 * runtime type name, and rebuilds the typed Value once both have been set, in either order.
 * ScaledValue reads and writes Value through the variable type's scale factors, its character code
 * or its enumeration names. DefaultValueLineContainer gathers lines in a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;
using Galtarel.Gui.Configuration.Lca;



/******************************************************************************
* Miscellaneous Enumerations
******************************************************************************/
namespace Galtarel.Gui
{
	public enum ServiceType
	{
		Acknowledged = 0,
		Unacknowledged = 1,
		UnacknowledgedRepeat = 2
	}

	public enum Modificator
	{
		/// <summary>
		/// Synchronized and None share the value 0, so they compare equal.
		/// </summary>
		Synchronized = 0x0,
		Polled = 0x1,
		None = 0x0
	}

	public enum Direction
	{
		Input = 0,
		Output = 1
	}

    public class DefaultValueLine
    {
        string _valueString;
        string _valueTypeString;
        
        [XmlIgnore]
        public string ElementName { get; set; }

        [XmlIgnore]
        public string TypeName { get; set; }

        [XmlIgnore]
        public JalriRia.NvtType BaseType { get; set; }

        [XmlIgnore]
        public ResourceData.NetworkVariableType Type { get; set; }

        [XmlIgnore]
        public object Value { get; set; }

        [XmlAttribute]
        public string ValueString
        {
            // A null Value yields an empty string, which ReconstructValue never receives because
            // the setters skip empty strings.
            get
            {
                if (Value == null)
                    return "";
                return Value.ToString();
            }
            set
            {
                // The text is kept until the type name is known; if the type arrived first, the
                // value is rebuilt here and the text discarded.
                _valueString = value;
                if (!string.IsNullOrEmpty(_valueTypeString))
                {
                    ReconstructValue();
                    _valueString = null;
                }

            }

        }

        [XmlAttribute]
        public string ValueTypeString
        {
            get
            {
                if (Value == null)
                    return "";
                return Value.GetType().ToString();
            }

            set
            {
                _valueTypeString = value;
                // When the text arrived first, reconstruction happens here instead, so either
                // attribute order gives the same Value.
                if (!string.IsNullOrEmpty(_valueString))
                {
                    ReconstructValue();
                }

            }
        }

        /// <summary>
        /// Only the type names of Int64, Int32 and Double are matched; any other name leaves Value
        /// unchanged. Both fields are cleared afterwards so the next pair starts fresh.
        /// </summary>
        void ReconstructValue()
        {
            if (typeof(Int64).ToString() == _valueTypeString)
                Value = Int64.Parse(_valueString);
            else if (typeof(Int32).ToString() == _valueTypeString)
                Value = Int32.Parse(_valueString);
            else if (typeof(Double).ToString() == _valueTypeString)
                Value = Double.Parse(_valueString);
            _valueString = null;
            _valueTypeString = null;
        }

        public void SetDefault()
        {
            // Integer types get an Int64 zero, floats a Double zero and enumerations an Int32
            // zero, the same types ReconstructValue can rebuild from XML.
            if (Type.IsInteger)
                Value = Convert.ToInt64(0);
            else if (Type.IsFloat)
                Value = Convert.ToDouble(0);
            else if (Type.Enumeration != null)
                Value = Convert.ToInt32(0);
            else
                Value = 0;
        }

        [XmlIgnore]
        public object ScaledValue
        {
            get
            {
                if (Type.IsInteger)
                {
                    // Char types show the raw code as a character. Other integers are scaled as
                    // ScaleA * 10^ScaleB * (raw + ScaleC); with ScaleA 1, ScaleB -1, ScaleC 0, raw
                    // 235 gives 23.5.
                    if ((Type.NvtType == JalriRia.NvtType.NVT_TYPE_UNSIGNED_CHAR)
                        || (Type.NvtType == JalriRia.NvtType.NVT_TYPE_SIGNED_CHAR))
                    {
                        //Convert to ASCII
                        return (char)(Convert.ToInt64(Value));
                    }
                    else
                    {
                        //Scale
                        return Type.ScaleA * Math.Pow(10, Type.ScaleB) * (Convert.ToInt64(Value) + Type.ScaleC);
                    }

                }
                else if (Type.IsFloat)
                {
                    return Convert.ToDouble(Value);
                }
                else if (Type.Enumeration != null)
                {
                    // An unmatched raw value, or a type that is neither integer, float nor
                    // enumeration, falls through to null.
                    int raw = Convert.ToInt32(Value);
                    var val = Type.Enumeration.Values.FirstOrDefault(x => x.RawValue == raw);
                    if (val != null)
                        return val.ProgrammaticName;
                }
                return null;
            }
            set
            {
                if (Type.IsInteger)
                {
                    // This inverts the getter: value / (ScaleA * 10^ScaleB) - ScaleC, so 23.5 with
                    // the scale above stores 235, held as a Double rather than an Int64.
                    if ((Type.NvtType == JalriRia.NvtType.NVT_TYPE_UNSIGNED_CHAR)
                        || (Type.NvtType == JalriRia.NvtType.NVT_TYPE_SIGNED_CHAR))
                    {
                        //Convert to ASCII
                        string sv = value.ToString();
                        // Only the first character is kept, stored as its code; an empty string
                        // leaves Value unchanged.
                        if (!string.IsNullOrEmpty(sv))
                            Value = (Int64)sv[0];
                    }
                    else
                    {
                        //Scale
                        Value = (Convert.ToDouble(value) / (Type.ScaleA * Math.Pow(10, Type.ScaleB))) - Type.ScaleC;
                    }
                }
                else if (Type.IsFloat)
                {
                    Value = Convert.ToDouble(value);
                }
                else if (Type.Enumeration != null)
                {
                    string sv = value.ToString();
                    // The name is matched exactly against the programmatic names; an unknown name
                    // leaves Value unchanged.
                    var en = Type.Enumeration.Values.FirstOrDefault(x => x.ProgrammaticName == sv);
                    if (en != null)
                        Value = en.RawValue;
                }
            }
        }

        [XmlIgnore]
        public string Unit { get; set; }

		/// <summary>
		/// Gets or sets the type info.
		/// </summary>
		/// <value>The type info.</value>
		[XmlIgnore]
		internal StructTypeInfo TypeInfo { get; set; }
	}

    public class DefaultValueLineContainer
    {
        public DefaultValueLineContainer()
        {
            // The list is created here, so a new container starts with an empty, non-null Lines.
            Lines = new List<DefaultValueLine>();
        }

        public List<DefaultValueLine> Lines { get; set; }
    }

	/// <summary>
	/// Every member includes the 0x80 bit and NoRestrictions is that bit alone, so
	/// HasFlag(NoRestrictions) is true for every member; the other members each add one lower bit.
	/// </summary>
	[Flags]
	public enum CpRestrictionFlags
	{
		NoRestrictions = 0x80,

		FunctionBlockDisabled = 0x81,

		DeviceOffline = 0x82,

		Constant = 0x84,

		ResetRequired = 0x88,

		ManufacturingOnly = 0x90,

		DeviceSpecific = 0xA0
	}

	/// <summary>
	/// Codes fall into two ranges: values from 10001 to 10011, and small codes from 25 to 94.
	/// </summary>
	public enum GsMessageType
	{
		GsSyncData = 10001,
		GsConnectionData = 10002,
		GsSeriellData = 10003,
		GsMerkerData = 10004,
		GsNCData = 10005,
		GsFileData = 10006,
		GsViewData = 10007,
		GsLogData = 10008,
		GsWorkModeData = 27,
		GsWinStateData = 25,
		GsErrorData = 10009,
		GsStateData = 10010,
		GsPrintData = 34,

		GsShowPos = 70,
		GsExecuteCommand = 80,
		GsReadObjectList = 81,
		GsReadObject = 82,
		GsWriteObject = 83,
		GsDeleteObject = 84,
		GsRenameObject = 85,
		GsHideMenu = 86,
		GsSetUser = 87,
		GsSetLanguage = 88,
        GsSetProjectTranslation = 93,
		GsGetMessageList = 89,
		GsHandleUserMessage = 91,
		GsSetObjectAccess = 90,
		GsSetUserLevel = 92,
		GsGetProjectState = 94,
		

		GsNotifyClient = 10011
        
	}

	public enum GsObjectType
	{
		Invalid = -1,
		Pou = 0,
		Dut = 1,
		Gvl = 2,
		Vis = 3,
		Cnc = 4,
		LibraryList = 5,
		TargetSettings = 6,
		ToolInstanceObject = 7,
		ToolManagerObject = 8,
		Od = 9,
		CustomPlConfig = 10,
		ProjectInfo = 11,
		TaskConfig = 12,
		Trace = 13,
		WatchEntryList = 14,
		AlarmConfig = 15,
		MessageWindow = 32
	}

	/// <summary>
	/// Start values for a 16-bit CRC register; Zeros starts from 0 and the other two from the
	/// listed constants.
	/// </summary>
	public enum InitialCrcValue
	{ 
		Zeros = 0,
		NonZero1 = 0xffff, 
		NonZero2 = 0x1D0F
	}
}
