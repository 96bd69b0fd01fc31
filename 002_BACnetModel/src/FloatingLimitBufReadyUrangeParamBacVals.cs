/*
 * Models three kinds of event parameter values: floating limit, buffer ready and a range of
 * unsigned values. Each keeps its fields as a fixed list of child values, added in the
 * constructors and always read back by slot number. PropContents moves the children to and from a
 * native block. Its getter allocates a header and a block and fills the block through
 * WriteToLocation. Its setter reads the block back at the same byte offsets. Values also travel
 * through XML, where each becomes an "n" element holding its children in slot order, and through
 * CSV text made of brace-wrapped groups.
 */
using System.Windows.Forms;
using System.Xml;
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using log4net;
using BACnetModel;

namespace BACnetModel{
	/// <summary>
	/// EventParameter for floating limit
	///
	/// Fields in this class take their name from the BACnet protocol spec for type F_LIMIT_PARAM
	/// </summary>
	[HumanTypeName("Floating Limit Parameter")]
	public class CFloatingLimitParamBacVal :CBacVal
	{
    /// <summary>
    /// Slot numbers of the five children, in the order the constructors add them. The accessors and
    /// converters below use the same numbers as literals.
    /// </summary>
    private static int iTimeDelay = 0;

    //devObjPropRef
    private static int iSetPoint = 1;

    private static int iLowDiffLimit = 2;

    private static int iHighDiffLimit = 3;

    private static int iDeadband = 4;

    private static ILog log = LogManager.GetLogger(typeof(CFloatingLimitParamBacVal));

		/// <summary>
		/// Each property casts the child in its slot to the type added there. The setter copies
		/// into that existing child through Set instead of replacing it.
		/// </summary>
		public CUnsignedBacVal TimeDelay
		{
			[ShowValue("TimeDelay")]
			get
			{
				return (CUnsignedBacVal)this[0];
			}
			set
			{
				this[0].Set(value);
      }
		}

		public CDevObjPropRefBacVal SetPoint
		{
			[ShowValue("Setpoint")]
			get
			{
				return (CDevObjPropRefBacVal)this[1];
			}
			set
			{
				this[1].Set(value);
      }
		}

		public CRealBacVal LowDiffLimit
		{
			[ShowValue("LowDiffLimit")]
			get
			{
				return (CRealBacVal)this[2];
			}
			set
			{
				this[2].Set(value);
      }
		}

		public CRealBacVal HighDiffLimit
		{
			[ShowValue("HighDiffLimit")]
			get
			{
				return (CRealBacVal)this[3];
			}
			set
			{
				this[3].Set(value);
      }
		}

		public CRealBacVal Deadband
		{
			[ShowValue("Deadband")]
			get
			{
				return (CRealBacVal)this[4];
			}
			set
			{
				this[4].Set(value);
      }
    }

    /// <summary>
    /// The children must exist before PropContents is assigned, because the setter writes into
    /// slots 0 to 4. The base starts invalid, and only an accepted block marks it valid. A null
    /// header or a type mismatch therefore leaves an object whose XMLSerialize returns null.
    /// </summary>
    public unsafe CFloatingLimitParamBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
      : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, false, false)
    {
      AddChildVal(new CUnsignedBacVal(), 0u);
      AddChildVal(new CDevObjPropRefBacVal(), 1u);
      AddChildVal(new CRealBacVal(), 2u);
      AddChildVal(new CRealBacVal(), 3u);
      AddChildVal(new CRealBacVal(), 4u);
      PropContents = contents;
    }

    /// <summary>
    /// Takes the source's validity flag and builds new children from the source's children through
    /// their copy constructors, in the same slot order.
    /// </summary>
    public CFloatingLimitParamBacVal(CFloatingLimitParamBacVal bacVal)
      : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, bacVal.isValid, false)
    {
      CUnsignedBacVal srcTimeDelay = (CUnsignedBacVal)bacVal[0];
      AddChildVal(new CUnsignedBacVal(srcTimeDelay), 0u);
      CDevObjPropRefBacVal srcSetPoint = (CDevObjPropRefBacVal)bacVal[1];
      AddChildVal(new CDevObjPropRefBacVal(srcSetPoint), 1u);
      CRealBacVal srcLowDiffLimit = (CRealBacVal)bacVal[2];
      AddChildVal(new CRealBacVal(srcLowDiffLimit), 2u);
      CRealBacVal srcHighDiffLimit = (CRealBacVal)bacVal[3];
      AddChildVal(new CRealBacVal(srcHighDiffLimit), 3u);
      CRealBacVal srcDeadband = (CRealBacVal)bacVal[4];
      AddChildVal(new CRealBacVal(srcDeadband), 4u);
    }

    /// <summary>
    /// Starts valid with default-constructed children, so XMLSerialize produces output before any
    /// field has been set.
    /// </summary>
    public CFloatingLimitParamBacVal()
      : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, true, false)
    {
      log.Warn("[CBacVal3.cpp] CFloatingLimitParamBacVal::CFloatingLimitParamBacVal( ");
      AddChildVal(new CUnsignedBacVal(), 0u);
      AddChildVal(new CDevObjPropRefBacVal(), 1u);
      AddChildVal(new CRealBacVal(), 2u);
      AddChildVal(new CRealBacVal(), 3u);
      AddChildVal(new CRealBacVal(), 4u);
    }

    #region CBacVal Members

    public unsafe override tagBACSTAC_PROPERTY_CONTENTS* PropContents
    {
      get
      {
        log.Warn("[CBacVal3.cpp] CFloatingLimitParamBacVal::PropContents::get(void ");
        // Allocates a new header and block on every read and fills the block from the children. It
        // then writes the header: the data type at offset 0, the block address as a 32-bit int at
        // 4, the block size 44 at 8 and 1 at 12. If either allocation returns null, the getter
        // returns null.
        tagBACSTAC_PROPERTY_CONTENTS* propContents = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS));
        // 44 bytes: time delay at 0, the setpoint reference from 4 up to 32, then three 4-byte
        // floats at 32, 36 and 40 (40 + 4 = 44).
        tagBACSTAC_EP_FLIMIT_PARAM2* location = (tagBACSTAC_EP_FLIMIT_PARAM2*)Module1.@new(44u);
        if (propContents != null && location != null)
        {
          this.WriteToLocation(location);
          *(int*)propContents = (int)this.bacType;
          *(int*)((byte*)propContents + 4) = (int)location;
          *(UInt32*)((byte*)propContents + 8) = 44U;
          *(int*)((byte*)propContents + 12) = 1;
          return propContents;
        }
        return null;
      }

      // Ignored unless the header is non-null, the block address is non-zero and the stored type
      // matches this value's type. The setpoint reference at offset 4 is read by its own setter.
      internal set
      {
        log.Warn("[CBacVal3.cpp] CFloatingLimitParamBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
        if (value != null)
        {
          // The first 4 bytes of the header hold the data type, which must equal this value's own
          // type. The block is read at the offsets WriteToLocation writes, so the two must change
          // together. The floats are widened to double for the real children.
          byte* param = (byte*) value->content;
          if (param != null && *(int*) value == (int) this.bacType)
          {
            // Not valid while the five fields are being replaced.
            this.isValid = false;
            ((CUnsignedBacVal) this[0]).Set((UInt32)(*(int*)param));
            ((CDevObjPropRefBacVal) this[1]).SetFromLocation(param + 4);
            ((CRealBacVal) this[2]).Set((double)(*(float*)(param + 32)));
            ((CRealBacVal) this[3]).Set((double)(*(float*)(param + 36)));
            ((CRealBacVal) this[4]).Set((double)(*(float*)(param + 40)));
            this.isValid = true;
          }
        }
      }
    }

    /// <summary>
    /// Returns false without writing when location is null. Otherwise each child writes itself at
    /// its fixed offset, so the space must reach past the deadband at offset 40.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal override unsafe bool WriteToLocation(void* location)
    {
      log.Warn("[CBacVal3.cpp] CFloatingLimitParamBacVal::WriteToLocation(void * location");
      if (location == null)
        return false;
        ((CUnsignedBacVal) this[0]).WriteToLocation(location);
        ((CDevObjPropRefBacVal) this[1]).WriteToLocation((byte*) location + 4);
        ((CRealBacVal) this[2]).WriteToLocation((byte*) location + 32);
        ((CRealBacVal) this[3]).WriteToLocation((byte*) location + 36);
        ((CRealBacVal) this[4]).WriteToLocation((byte*) location + 40);
      return true;
		}

		/// <summary>
		/// Reads child nodes purely by position in slot order: time delay, setpoint, low limit,
		/// high limit, deadband. On a node with fewer children, XmlNodeList yields null for the
		/// missing positions, and that null is passed to the remaining child setters.
		/// </summary>
		public void Set(XmlNode node)
		{
			log.Warn("[CBacVal3.cpp] CFloatingLimitParamBacVal::Set(XmlNode ");
			XmlNode timeDelayNode = node.ChildNodes[0];
      ((CUnsignedBacVal) this[0]).Set(timeDelayNode);
      XmlNode setPointNode = node.ChildNodes[1];
      ((CDevObjPropRefBacVal) this[1]).Set(setPointNode);
      XmlNode lowDiffLimitNode = node.ChildNodes[2];
      ((CRealBacVal) this[2]).Set(lowDiffLimitNode);
      XmlNode highDiffLimitNode = node.ChildNodes[3];
      ((CRealBacVal) this[3]).Set(highDiffLimitNode);
      XmlNode deadbandNode = node.ChildNodes[4];
      ((CRealBacVal) this[4]).Set(deadbandNode);
		}

		/// <summary>
		/// Dispatches on the exact runtime type, so a subclass of XmlElement or of this class falls
		/// through to SetValueException. A null argument throws NullReferenceException before the
		/// type check.
		/// </summary>
		internal override void Set( object val )
		{
			log.Warn("[CBacVal3.cpp] CFloatingLimitParamBacVal::Set(Object ");
			if( val == null )
			{
				throw new NullReferenceException();
			}
			Type valType = val.GetType();
			if( valType == typeof (XmlElement) )
			{
				Set( (XmlNode) val );
			}
			else if( valType == typeof (CFloatingLimitParamBacVal) )
			{
				// The time delay and setpoint children receive the source's child objects. The
				// three reals receive the source's values through Get.
				CFloatingLimitParamBacVal locEPFlParam = (CFloatingLimitParamBacVal)val;
				CUnsignedBacVal srcTimeDelay = (CUnsignedBacVal)locEPFlParam[0];
				((CUnsignedBacVal) this[0]).Set(srcTimeDelay);
				CDevObjPropRefBacVal srcSetPoint = (CDevObjPropRefBacVal)locEPFlParam[1];
				((CDevObjPropRefBacVal) this[1]).Set(srcSetPoint);
				CRealBacVal srcLowDiffLimit = (CRealBacVal)locEPFlParam[2];
				((CRealBacVal) this[2]).Set( srcLowDiffLimit.Get());
				CRealBacVal srcHighDiffLimit = (CRealBacVal)locEPFlParam[3];
				((CRealBacVal) this[3]).Set(srcHighDiffLimit.Get());
				CRealBacVal srcDeadband = (CRealBacVal)locEPFlParam[4];
				((CRealBacVal) this[4]).Set(srcDeadband.Get());
			}
			else
			{
				throw new SetValueException("cannot set values");
			}
		}

		/// <summary>
		/// Returns null for an invalid value. Otherwise it builds an "n" element with attributes
		/// t="9" and v="4" and appends the first node each child serializes to, in slot order. It
		/// returns the child list of a wrapping "list" element, which holds that single "n"
		/// element.
		/// </summary>
		public override XmlNodeList XMLSerialize( XmlDocument doc )
		{
			if( !this.IsValid )
			{
				return null;
			}
			XmlNode nod = doc.CreateElement("list");
			XmlNode parent = doc.CreateElement("n");
			XmlAttribute attType = doc.CreateAttribute("t");
			CUnsignedBacVal timeDelayVal;
			attType.Value = "9";
			parent.Attributes.Append(attType);
			XmlAttribute attValue = doc.CreateAttribute("v");
			attValue.Value = "4";
			parent.Attributes.Append(attValue);


      timeDelayVal = (CUnsignedBacVal) this[0];
      parent.AppendChild(timeDelayVal.XMLSerialize(doc)[0]);
      CDevObjPropRefBacVal setPointVal = (CDevObjPropRefBacVal) this[1];
      parent.AppendChild(setPointVal.XMLSerialize(doc)[0]);
      CRealBacVal lowDiffLimitVal = (CRealBacVal) this[2];
      parent.AppendChild(lowDiffLimitVal.XMLSerialize(doc)[0]);
      CRealBacVal highDiffLimitVal = (CRealBacVal) this[3];
      parent.AppendChild(highDiffLimitVal.XMLSerialize(doc)[0]);
      CRealBacVal deadbandVal = (CRealBacVal) this[4];
      parent.AppendChild(deadbandVal.XMLSerialize(doc)[0]);

			nod.AppendChild(parent);
			return nod.ChildNodes;
		}

		/// <summary>
		/// Forwards to Set(object) and returns this so the assignment can be chained.
		/// </summary>
		[ SpecialName ]
		public CFloatingLimitParamBacVal op_Assign(E_OBJS val)
		{
			this.Set(val);
			return this;
		}

		/// <summary>
		/// Puts the setpoint last, unlike the slot order but matching ExportToCSV.
		/// </summary>
		public override string ToString()
		{
		    return '{' + this.TimeDelay.ToString() + ',' + this.LowDiffLimit.ToString() + ',' + this.HighDiffLimit.ToString() + ',' + this.Deadband.ToString() + ',' + this.SetPoint.ToString() + '}';
		}

    /// <summary>
    /// Concatenates the children's CSV text in the order time delay, low limit, high limit,
    /// deadband, setpoint. ImportFromCSV expects groups in that order.
    /// </summary>
    public override string ExportToCSV()
    {
      string csv = ((CUnsignedBacVal) this[0]).ExportToCSV();
      CRealBacVal lowDiffLimitVal = (CRealBacVal) this[2];
      csv = csv + lowDiffLimitVal.ExportToCSV();
      CRealBacVal highDiffLimitVal = (CRealBacVal) this[3];
      csv = csv + highDiffLimitVal.ExportToCSV();
      CRealBacVal deadbandVal = (CRealBacVal) this[4];
      csv = csv + deadbandVal.ExportToCSV();
      CDevObjPropRefBacVal setPointVal = (CDevObjPropRefBacVal) this[1];
      return csv + setPointVal.ExportToCSV();
    }

		public override void ImportFromCSV(string str)
		{
			log.Warn("[CBacVal3.cpp] CFloatingLimitParamBacVal::ImportFromCSV(String ");
			// Removing every closing brace and splitting on opening braces turns
			// "{5}{1.5}{3}{0.5}{a}{b}" into "", "5", "1.5", "3", "0.5", "a", "b". The empty first
			// part comes from the leading brace, parts 1 to 4 are the scalar fields, and every
			// part from 5 on belongs to the setpoint. With fewer than six parts, no field changes.
			string[] parts = str.Replace("}", "").Split(new char[] { '{' });
			if (parts.Length >= 6)
			{
        ((CUnsignedBacVal) this[0]).ImportFromCSV("{" + parts[1] + "}");
        ((CRealBacVal) this[2]).ImportFromCSV("{" + parts[2] + "}");
        ((CRealBacVal) this[3]).ImportFromCSV("{" + parts[3] + "}");
        ((CRealBacVal) this[4]).ImportFromCSV("{" + parts[4] + "}");
        ((CRealBacVal) this[2]).ImportFromCSV("{" + parts[2] + "}");
        // The setpoint's text can span several groups, so each part from 5 onward is wrapped in
        // braces again. For the example this rebuilds "{a}{b}".
        string setPointCsv = "";
				int i = 5;
        if (i < parts.Length)
        {
          do
            {
              setPointCsv = setPointCsv + "{";
              setPointCsv = setPointCsv + parts[i];
              setPointCsv = setPointCsv + "}";
              ++i;
            }
          while (i < parts.Length);
        }
        ((CDevObjPropRefBacVal) this[1]).ImportFromCSV(setPointCsv);
			}
		}

		#endregion
	}

	/// <summary>
	/// EventParameter for buffer ready
  /// </summary>
	[HumanTypeName("Buffer Ready Parameter")]
	public class CBufReadyParamBacVal : CBacVal
	{
    /// <summary>
    /// Slot numbers of the two children, matching the literals used by the accessors and
    /// converters.
    /// </summary>
    private static int inotifyThreshold = 0;

    private static int iprevNotifyCount = 1;

    private static ILog log = LogManager.GetLogger(typeof(CBufReadyParamBacVal));

		/// <summary>
		/// Casts slot 0 to its unsigned child. The setter copies into that child rather than
		/// replacing it.
		/// </summary>
		public CUnsignedBacVal notifyThreshold
		{
			[ShowValue("NotificationThreshold")]
			get
			{
				return (CUnsignedBacVal)this[0];
			}
			set
			{
				this[0].Set(value);
      }
		}

		public CUnsignedBacVal prevNotifyCount
		{
			[ShowValue("PrevNotifyCount")]
			get
			{
				return (CUnsignedBacVal)this[1];
			}
			set
			{
				this[1].Set(value);
      }
    }

    /// <summary>
    /// As in the floating limit value, the children are added before PropContents. Validity becomes
    /// true only if the setter accepts the block.
    /// </summary>
    public unsafe CBufReadyParamBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
      : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, false, false)
    {
      AddChildVal(new CUnsignedBacVal(), 0u);
      AddChildVal(new CUnsignedBacVal(), 1u);
      PropContents = contents;
    }

    public CBufReadyParamBacVal(CBufReadyParamBacVal bacVal)
      : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, bacVal.isValid, false)
    {
      CUnsignedBacVal srcNotifyThreshold = (CUnsignedBacVal)bacVal[0];
      AddChildVal(new CUnsignedBacVal(srcNotifyThreshold), 0u);
      CUnsignedBacVal srcPrevNotifyCount = (CUnsignedBacVal)bacVal[1];
      AddChildVal(new CUnsignedBacVal(srcPrevNotifyCount), 1u);
    }

    public CBufReadyParamBacVal()
      : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, true, false)
    {
      log.Warn("[CBacVal3.cpp] CBufReadyParamBacVal::CBufReadyParamBacVal( ");
      AddChildVal(new CUnsignedBacVal(), 0u);
      AddChildVal(new CUnsignedBacVal(), 1u);
    }

    #region CBacVal Members

    public unsafe override tagBACSTAC_PROPERTY_CONTENTS* PropContents
    {
      get
      {
        log.Warn("[CBacVal3.cpp] CBufReadyParamBacVal::PropContents::get(void ");
        // Same header layout as the floating limit value, with an 8-byte block: notification
        // threshold at offset 0 and previous count at 4.
        tagBACSTAC_PROPERTY_CONTENTS* propContents = (tagBACSTAC_PROPERTY_CONTENTS*) Module1.@new(16u);
        tagBACSTAC_EP_BUFR_PARAM* location = (tagBACSTAC_EP_BUFR_PARAM*) Module1.@new(8u);
        if (propContents != null && location != null)
        {
          this.WriteToLocation(location);
          *(int*) propContents = (int) this.bacType;
          *(int*) ((byte*) propContents + 4) = (int) location;
          *(UInt32*) ((byte*) propContents + 8) = 8;
          *(int*) ((byte*) propContents + 12) = 1;
          return propContents;
        }
        return null;
      }

      internal set
      {
        log.Warn("[CBacVal3.cpp] CBufReadyParamBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
        if (value != null)
        {
          tagBACSTAC_EP_BUFR_PARAM* param;
          void* paramAddress = value->content;
          // Skips the update when the block address is null or when the type in the header's first
          // 4 bytes differs. In that case the object keeps its previous validity.
          if (paramAddress != null && *(int*) value == (int) this.bacType)
          {
            param = (tagBACSTAC_EP_BUFR_PARAM*) paramAddress;
            // Each count is read as a 32-bit int and cast to UInt32, mirroring the int casts in
            // WriteToLocation.
            this.isValid = false;
            ((CUnsignedBacVal) this[0]).Set((UInt32)(*(int*)param));
            ((CUnsignedBacVal) this[1]).Set((UInt32)(*(int*)((byte*) param + 4)));
            this.isValid = true;
          }
        }
      }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal override unsafe bool WriteToLocation(void* location)
    {
      log.Warn("[CBacVal3.cpp] CBufReadyParamBacVal::WriteToLocation(void * location");
      if (location == null)
        return false;
        // Writes the two counts directly as 32-bit ints rather than asking the children to write
        // themselves.
        CUnsignedBacVal notifyThresholdVal = (CUnsignedBacVal) this[0];
        *(int*) location = (int) notifyThresholdVal.Get();
        CUnsignedBacVal prevNotifyCountVal = (CUnsignedBacVal) this[1];
        *(int*) ((byte*) location + 4) = (int) prevNotifyCountVal.Get();
      return true;
		}

		/// <summary>
		/// Takes the first two child nodes by position: threshold, then previous count.
		/// </summary>
		public void Set(XmlNode node)
		{
			log.Warn("[CBacVal3.cpp] CBufReadyParamBacVal::Set(XmlNode ");
			XmlNode notifyThresholdNode = node.ChildNodes[0];
      ((CUnsignedBacVal) this[0]).Set(notifyThresholdNode);
      XmlNode prevNotifyCountNode = node.ChildNodes[1];
      ((CUnsignedBacVal) this[1]).Set(prevNotifyCountNode);
		}

		/// <summary>
		/// Accepts only an exact XmlElement or an exact instance of this class. Null throws
		/// NullReferenceException, and any other type throws SetValueException.
		/// </summary>
		internal override void Set( object val )
		{
			log.Warn("[CBacVal3.cpp] CBufReadyParamBacVal::Set(Object ");
			if( val == null )
			{
				throw new NullReferenceException();
			}
      Type valType = val.GetType();
			if( valType == typeof (XmlElement) )
			{
				Set( (XmlNode) val );
			}
			else if( valType == typeof (CBufReadyParamBacVal) )
			{
				CBufReadyParamBacVal locEPBuferFl = (CBufReadyParamBacVal)val;
				CUnsignedBacVal srcNotifyThreshold = (CUnsignedBacVal)locEPBuferFl[0];
				((CUnsignedBacVal) this[0]).Set(srcNotifyThreshold);
				CUnsignedBacVal srcPrevNotifyCount = (CUnsignedBacVal)locEPBuferFl[1];
				((CUnsignedBacVal) this[1]).Set(srcPrevNotifyCount);

			}
			else
			{
				throw new SetValueException("cannot set values");
			}
		}

		/// <summary>
		/// Same shape as the floating limit output, with v="10" and the two counts appended in slot
		/// order. Returns null when invalid.
		/// </summary>
		public override XmlNodeList XMLSerialize( XmlDocument doc )
		{
			if( !this.IsValid )
			{
				return null;
			}
			XmlNode nod = doc.CreateElement("list");
			XmlNode parent = doc.CreateElement("n");
			XmlAttribute attType = doc.CreateAttribute("t");
			CUnsignedBacVal child2;
			attType.Value = "9";
			parent.Attributes.Append(attType);
			XmlAttribute attValue = doc.CreateAttribute("v");
			attValue.Value = "10";
			parent.Attributes.Append(attValue);

      CUnsignedBacVal child1 = (CUnsignedBacVal) this[0];
      parent.AppendChild(child1.XMLSerialize(doc)[0]);
      child2 = (CUnsignedBacVal) this[1];
      parent.AppendChild(child2.XMLSerialize(doc)[0]);

			nod.AppendChild(parent);
			return nod.ChildNodes;
		}

		[ SpecialName ]
		public CBufReadyParamBacVal op_Assign(E_OBJS val)
		{
			this.Set(val);
			return this;
		}

		/// <summary>
		/// The second operand has no explicit ToString call, but string concatenation calls it
		/// anyway.
		/// </summary>
		public override string ToString()
		{
		    return '{' + this.notifyThreshold.ToString() + ',' + this.prevNotifyCount + '}';
		}

    public override string ExportToCSV()
    {
      string csv = "";
      CUnsignedBacVal notifyThresholdVal = (CUnsignedBacVal) this[0];
      csv = csv + notifyThresholdVal.ExportToCSV();
      CUnsignedBacVal prevNotifyCountVal = (CUnsignedBacVal) this[1];
      return csv + prevNotifyCountVal.ExportToCSV();
    }

		/// <summary>
		/// Accepts only exactly three parts. For example, "{7}{2}" splits into "", "7", "2". A
		/// missing or extra group leaves both counts unchanged.
		/// </summary>
		public override void ImportFromCSV(string str)
		{
			log.Warn("[CBacVal3.cpp] CBufReadyParamBacVal::ImportFromCSV(String ");
			string[] parts = str.Replace("}", "").Split(new char[] { '{' });
			if (parts.Length == 3)
			{
				((CUnsignedBacVal) this[0]).ImportFromCSV("{" + parts[1] + "}");
				((CUnsignedBacVal) this[1]).ImportFromCSV("{" + parts[2] + "}");
			}
		}

		#endregion
  }

	/// <summary>
	/// Holds three unsigned values in slots 0 to 2, with the same native, XML and CSV conversions
	/// as the classes above.
	/// </summary>
	[HumanTypeName("Urange Parameter")]
	public class CUrangeParamBacVal : CBacVal
	{
    /// <summary>
    /// Slot numbers of the three children, matching the literals used below.
    /// </summary>
    private static int itimeDelay = 0;

    private static int ilowLimit = 1;

    private static int ihighLimit = 2;

    private static ILog log = LogManager.GetLogger(typeof(CUrangeParamBacVal));

		public CUnsignedBacVal timeDelay
		{
			[ShowValue("TimeDelay")]
			get
			{
				return (CUnsignedBacVal)this[0];
			}
			set
			{
				this[0].Set(value);
      }
		}

		public CUnsignedBacVal lowLimit
		{
			[ShowValue("LowLimit")]
			get
			{
				return (CUnsignedBacVal)this[1];
			}
			set
			{
				this[1].Set(value);
      }
		}

		public CUnsignedBacVal highLimit
		{
			[ShowValue("HighLimit")]
			get
			{
				return (CUnsignedBacVal)this[2];
			}
			set
			{
				this[2].Set(value);
      }
    }

    /// <summary>
    /// The children are added first so the PropContents setter can fill slots 0 to 2. Validity
    /// stays false unless the block is accepted.
    /// </summary>
    public unsafe CUrangeParamBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
      : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, false, false)
    {
      AddChildVal(new CUnsignedBacVal(), 0u);
      AddChildVal(new CUnsignedBacVal(), 1u);
      AddChildVal(new CUnsignedBacVal(), 2u);
      PropContents = contents;
    }

    public CUrangeParamBacVal(CUrangeParamBacVal bacVal)
      : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, bacVal.isValid, false)
    {
      CUnsignedBacVal srcTimeDelay = (CUnsignedBacVal)bacVal[0];
      AddChildVal(new CUnsignedBacVal(srcTimeDelay), 0u);
      CUnsignedBacVal srcLowLimit = (CUnsignedBacVal)bacVal[1];
      AddChildVal(new CUnsignedBacVal(srcLowLimit), 1u);
      CUnsignedBacVal srcHighLimit = (CUnsignedBacVal)bacVal[2];
      AddChildVal(new CUnsignedBacVal(srcHighLimit), 2u);
    }

    public CUrangeParamBacVal()
      : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, true, false)
    {
      log.Warn("[CBacVal3.cpp] CUrangeParamBacVal::CUrangeParamBacVal( ");
      AddChildVal(new CUnsignedBacVal(), 0u);
      AddChildVal(new CUnsignedBacVal(), 1u);
      AddChildVal(new CUnsignedBacVal(), 2u);
    }

    #region CBacVal Members

    public unsafe override tagBACSTAC_PROPERTY_CONTENTS* PropContents
    {
      get
      {
        log.Warn("[CBacVal3.cpp] CUrangeParamBacVal::PropContents::get(void ");
        tagBACSTAC_PROPERTY_CONTENTS* propContents = (tagBACSTAC_PROPERTY_CONTENTS*) Module1.@new(16u);
        // A 12-byte block of three 32-bit fields at offsets 0, 4 and 8, described by a 16-byte
        // header laid out as in the other two classes.
        tagBACSTAC_EP_URANGE_PARAM* location = (tagBACSTAC_EP_URANGE_PARAM*) Module1.@new(12u);
        if (propContents != null && location != null)
        {
          this.WriteToLocation(location);
          *(int*) propContents = (int) this.bacType;
          *(int*) ((byte*) propContents + 4) = (int) location;
          *(UInt32*) ((byte*) propContents + 8) = 12;
          *(int*) ((byte*) propContents + 12) = 1;
          return propContents;
        }
        return null;
      }

      internal set
      {
        log.Warn("[CBacVal3.cpp] CUrangeParamBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
        if (value != null)
        {
          tagBACSTAC_EP_URANGE_PARAM* param;
          void* paramAddress = value->content;
          // Rejects a null block address or a header whose first 4 bytes differ from this value's
          // type, leaving all three values and validity untouched.
          if (paramAddress != null && *(int*) value == (int) this.bacType)
          {
            param = (tagBACSTAC_EP_URANGE_PARAM*) paramAddress;
            this.isValid = false;
            ((CUnsignedBacVal) this[0]).Set((UInt32)(*(int*)param));
            ((CUnsignedBacVal) this[1]).Set((UInt32)(*(int*)((byte*) param + 4)));
            ((CUnsignedBacVal) this[2]).Set((UInt32)(*(int*)((byte*) param + 8)));
            this.isValid = true;
          }
        }
      }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal override unsafe bool WriteToLocation(void* location)
    {
      log.Warn("[CBacVal3.cpp] CUrangeParamBacVal::WriteToLocation(void * location");
      if (location == null)
        return false;
        // Writes each value as a 32-bit int at offsets 0, 4 and 8, the same offsets the setter
        // reads.
        CUnsignedBacVal timeDelayVal = (CUnsignedBacVal) this[0];
        *(int*) location = (int) timeDelayVal.Get();
        CUnsignedBacVal lowLimitVal = (CUnsignedBacVal) this[1];
        *(int*) ((byte*) location + 4) = (int) lowLimitVal.Get();
        CUnsignedBacVal highLimitVal = (CUnsignedBacVal) this[2];
        *(int*) ((byte*) location + 8) = (int) highLimitVal.Get();
      return true;
		}

		/// <summary>
		/// Reads the first three child nodes by position: time delay, low limit, high limit.
		/// </summary>
		public void Set(XmlNode node)
		{
			log.Warn("[CBacVal3.cpp] CUrangeParamBacVal::Set(XmlNode ");
			XmlNode timeDelayNode = node.ChildNodes[0];
      ((CUnsignedBacVal) this[0]).Set(timeDelayNode);
      XmlNode lowLimitNode = node.ChildNodes[1];
      ((CUnsignedBacVal) this[1]).Set(lowLimitNode);
      XmlNode highLimitNode = node.ChildNodes[2];
      ((CUnsignedBacVal) this[2]).Set(highLimitNode);
		}

		internal override void Set( object val )
		{
			log.Warn("[CBacVal3.cpp] CUrangeParamBacVal::Set(Object ");
			if( val == null )
			{
				throw new NullReferenceException();
			}
			// Uses exact type matching: subclasses are rejected, and null throws
			// NullReferenceException first.
			Type valType = val.GetType();
			if( valType == typeof (XmlElement) )
			{
				Set( (XmlNode) val );
			}
			else if( valType == typeof (CUrangeParamBacVal) )
			{
				CUrangeParamBacVal locEPObjectUrange = (CUrangeParamBacVal)val;
				CUnsignedBacVal srcTimeDelay = (CUnsignedBacVal)locEPObjectUrange[0];
				((CUnsignedBacVal) this[0]).Set(srcTimeDelay);
				CUnsignedBacVal srcLowLimit = (CUnsignedBacVal)locEPObjectUrange[1];
				((CUnsignedBacVal) this[1]).Set(srcLowLimit);
				CUnsignedBacVal srcHighLimit = (CUnsignedBacVal)locEPObjectUrange[2];
				((CUnsignedBacVal) this[2]).Set(srcHighLimit);
			}
			else
			{
				throw new SetValueException("cannot set value other than UInt32");
			}
		}

		/// <summary>
		/// Returns null when invalid. Otherwise it emits an "n" element with v="11" and the three
		/// values in slot order.
		/// </summary>
		public override XmlNodeList XMLSerialize( XmlDocument doc )
		{
			if( !this.IsValid )
			{
				return null;
			}
			XmlNode nod = doc.CreateElement("list");
			XmlNode parent = doc.CreateElement("n");
			XmlAttribute attType = doc.CreateAttribute("t");
			CUnsignedBacVal timeDelayVal;
			attType.Value = "9";
			parent.Attributes.Append(attType);
			XmlAttribute attValue = doc.CreateAttribute("v");
			attValue.Value = "11";
			parent.Attributes.Append(attValue);
      timeDelayVal = (CUnsignedBacVal) this[0];
      parent.AppendChild(timeDelayVal.XMLSerialize(doc)[0]);
      CUnsignedBacVal lowLimitVal = (CUnsignedBacVal) this[1];
      parent.AppendChild(lowLimitVal.XMLSerialize(doc)[0]);
      CUnsignedBacVal highLimitVal = (CUnsignedBacVal) this[2];
      parent.AppendChild(highLimitVal.XMLSerialize(doc)[0]);

			nod.AppendChild(parent);
			return nod.ChildNodes;
		}

		[ SpecialName ]
		public CUrangeParamBacVal op_Assign(E_OBJS val)
		{
			this.Set(val);
			return this;
		}

		public override string ToString()
		{
		    return '{' + this.timeDelay.ToString() + ',' + this.lowLimit + ',' + this.highLimit + '}';
		}

    /// <summary>
    /// Concatenates the three values in slot order, the order ImportFromCSV reads.
    /// </summary>
    public override string ExportToCSV()
    {
      string csv = ((CUnsignedBacVal) this[0]).ExportToCSV();
      CUnsignedBacVal lowLimitVal = (CUnsignedBacVal) this[1];
      csv = csv + lowLimitVal.ExportToCSV();
      CUnsignedBacVal highLimitVal = (CUnsignedBacVal) this[2];
      return csv + highLimitVal.ExportToCSV();
    }

		public override void ImportFromCSV(string str)
		{
			log.Warn("[CBacVal3.cpp] CUrangeParamBacVal::ImportFromCSV(String ");
			// Needs exactly four parts. For example, "{30}{0}{100}" splits into "", "30", "0",
			// "100", filling slots 0, 1 and 2. Any other count changes nothing.
			string[] parts = str.Replace("}", "").Split(new char[] { '{' });
			if (parts.Length == 4)
			{
				((CUnsignedBacVal) this[0]).ImportFromCSV("{" + parts[1] + "}");
				((CUnsignedBacVal) this[1]).ImportFromCSV("{" + parts[2] + "}");
				((CUnsignedBacVal) this[2]).ImportFromCSV("{" + parts[3] + "}");
			}
		}

		#endregion

	}
}
