/*
 * Maps BACnet data types, and pairs of object type and property, to the value classes of the
 * model, then creates instances of them by reflection and fills them from XML nodes or native
 * property contents. A property's class is resolved in a fixed order: the binary present-value
 * case, then the s_propTypes table, then the Oblerio definitions, and last the plain data-type
 * switch, with CRawBacVal as the fallback. For XML, the data type comes from each node's "t"
 * attribute, and array or list properties collect the node and its following element siblings into
 * a CCollectionBacVal. For native contents, SetFromContents turns primitive data into text and
 * hands it to the value's Set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using log4net;

namespace BACnetModel
{
	/// <summary>
	/// Creates the values of the model: the value class for a data type or for a property of an
	/// object type, from the configuration XML, from native contents or empty.
	/// </summary>
	public static class CBacValFactory
	{
		private static ILog log = LogManager.GetLogger(typeof(CBacValFactory));

		/// <summary>Value classes of properties whose values are more than their plain data type.</summary>
		private static readonly Dictionary<E_PROPS, Type> s_propTypes = new Dictionary<E_PROPS, Type>
		{
			{ E_PROPS.PROP_OBJECT_IDENTIFIER, typeof(CObjIdentifierBacVal) },
			{ E_PROPS.PROP_OBJECT_NAME, typeof(CStringBacVal) },
			{ E_PROPS.PROP_OBJECT_TYPE, typeof(CObjTypeBacVal) },
			{ E_PROPS.PROP_DESCRIPTION, typeof(CStringBacVal) },
			{ E_PROPS.PROP_UNITS, typeof(CEngUnitBacVal) },
			{ E_PROPS.PROP_EVENT_STATE, typeof(CEventStateBacVal) },
			{ E_PROPS.PROP_RELIABILITY, typeof(CReliabilityBacVal) },
			{ E_PROPS.PROP_STATUS_FLAGS, typeof(CStatusFlagsBacVal) },
			{ E_PROPS.PROP_POLARITY, typeof(CPolarityBacVal) },
			{ E_PROPS.PROP_NOTIFY_TYPE, typeof(CNotifyTypeBacVal) },
			{ E_PROPS.PROP_EVENT_ENABLE, typeof(CEventTransitionsBacVal) },
			{ E_PROPS.PROP_ACKED_TRANSITIONS, typeof(CEventTransitionsBacVal) },
			{ E_PROPS.PROP_ACK_REQUIRED, typeof(CEventTransitionsBacVal) },
			{ E_PROPS.PROP_LIMIT_ENABLE, typeof(CLimitEnableBacVal) },
			{ E_PROPS.PROP_PROT_SERVICES_SUPPORTED, typeof(CServicesSupportedBacVal) },
			{ E_PROPS.PROP_PROT_OBJ_TYPES_SUPPORTED, typeof(CTypesSupportedBacVal) },
			{ E_PROPS.PROP_FILE_ACCESS_METHOD, typeof(CFileAccessMethBacVal) },
			{ E_PROPS.PROP_LOGGING_TYPE, typeof(CLoggingTypeBacVal) },
			{ E_PROPS.PROP_EVENT_TYPE, typeof(CEventTypeBacVal) },
			{ E_PROPS.PROP_PRIORITY_ARRAY, typeof(CPriorityBacVal) },
			{ E_PROPS.PROP_STATE_TEXT, typeof(CStringBacVal) },
			{ E_PROPS.PROP_ACTIVE_TEXT, typeof(CStringBacVal) },
			{ E_PROPS.PROP_INACTIVE_TEXT, typeof(CStringBacVal) },
		};

		#region types

		/// <summary>The value class of a data type.</summary>
		public static Type TypeOfBacVal(BACSTAC_DATA_TYPE type)
		{
			// Both character-string kinds share CCharStringBacVal. Every data type not listed here
			// falls to the default.
			switch (type)
			{
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_NULL: return typeof(CNullBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BOOLEAN: return typeof(CBoolBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_UNSIGNED: return typeof(CUnsignedBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_SIGNED: return typeof(CSignedBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_REAL: return typeof(CRealBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DOUBLE: return typeof(CDoubleBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OCTET_STRING: return typeof(COctetStringBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ANY_CHAR_STRING:
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CHAR_STRING: return typeof(CCharStringBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_UCS_2_STRING: return typeof(CUCS2StringBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ISO_8859_1_STRING: return typeof(CISO8859StringBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING: return typeof(CBitStringBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED: return typeof(CEnumeratedBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE: return typeof(CDateBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_TIME: return typeof(CTimeBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OBJECT_ID: return typeof(CObjIdentifierBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PRI_ARRAY_ITEM: return typeof(CPriorityBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ADDRESS: return typeof(CAddressBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE_TIME: return typeof(CDateTimeBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OBJ_PROP_REF: return typeof(CObjPropRefBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PROPERTY_STATES: return typeof(CPropertyStatesBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE_RANGE: return typeof(CDateRangeBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_WEEK_N_DAY: return typeof(CWeekNDayBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CALENDAR_ENTRY: return typeof(CCalendarEntryBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_TIME_VALUE: return typeof(CBacTimeValueBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_SPECIAL_EVENT: return typeof(CBacSpecialEventBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_RECIPIENT: return typeof(CRecipientBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_SETPOINT_REF: return typeof(CSetPointRefBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DESTINATION: return typeof(CDestinationBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DAILY_SCHEDULE: return typeof(CDailyScheduleBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_TIME_STAMP: return typeof(CTimeStampBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PROP_REF: return typeof(CPropertyRefBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ADDRESS_BINDING: return typeof(CAddressBindingBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DEV_OBJ_PROP_REF: return typeof(CDevObjPropRefBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CLIENT_COV: return typeof(CClientCovBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_LOG_RECORD: return typeof(CLogRecordBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ACTION_LIST: return typeof(CActionListBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_READ_ACCESS_SPEC: return typeof(CReadAccessSpecBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_READ_ACCESS_RESULT: return typeof(CReadAccessResultBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2: return typeof(CEventParameterBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_COV_SUBSCRIPTION: return typeof(CCovSubscriptionBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DEV_OBJ_REF: return typeof(CDevObjRefBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PRESCALE: return typeof(CPrescaleBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_SCALE: return typeof(CScaleBacVal);
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ACTION_COMMAND: return typeof(CActionCommandBacVal);
				// CRawBacVal is what the other methods treat as "no specific class", for example
				// the check in CreateBacVal(type, objType, propId).
				default: return typeof(CRawBacVal);
			}
		}

		/// <summary>
		/// The value class of a property of an object type (of one element for arrays and lists).
		/// </summary>
		public static Type TypeOfBacVal(E_OBJS objType, E_PROPS propId)
		{
			Type t;
			// These four properties of binary objects always get CBinaryPVBacVal, ahead of the
			// table and the definitions. For example, BINARY_OUTPUT with PROP_PRESENT_VALUE
			// returns CBinaryPVBacVal, while any other object type with PROP_PRESENT_VALUE goes on
			// to the definitions.
			if (propId == E_PROPS.PROP_PRESENT_VALUE || propId == E_PROPS.PROP_RELINQUISH_DEFAULT
				|| propId == E_PROPS.PROP_ALARM_VALUE || propId == E_PROPS.PROP_FEEDBACK_VALUE)
			{
				switch (objType)
				{
					case E_OBJS.BINARY_INPUT:
					case E_OBJS.BINARY_OUTPUT:
					case E_OBJS.BINARY_VALUE:
						return typeof(CBinaryPVBacVal);
				}
			}
			// The table is looked up before the definitions, so its entries hold for every object
			// type.
			if (s_propTypes.TryGetValue(propId, out t))
			{
				return t;
			}
			// OblerioInfo is created on first use by CBacStatic. A property the definitions do not
			// know yields CRawBacVal.
			CBacInfoProp info = CBacStatic.OblerioInfo.GetProperty(objType, propId);
			if (info == null)
			{
				return typeof(CRawBacVal);
			}
			// This check runs before the data-type switch, so every type CStringBacVal supports
			// maps to CStringBacVal rather than to, for example, CCharStringBacVal.
			if (CStringBacVal.IsSupportedType(info.Type))
			{
				return typeof(CStringBacVal);
			}
			return TypeOfBacVal(info.Type);
		}

		/// <summary>The size of the native data of a type (0 for types of variable size).</summary>
		public static int SizeOfBacstacVal(BACSTAC_DATA_TYPE type)
		{
			// NULL and all variable-size types both give 0, so a result of 0 does not tell them
			// apart.
			switch (type)
			{
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_NULL: return 0;
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BOOLEAN:
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_UNSIGNED:
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_SIGNED:
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_REAL:
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED:
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE:
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_TIME:
					return 4;
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DOUBLE:
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OBJECT_ID:
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE_TIME:
					return 8;
				default:
					return 0;
			}
		}

		#endregion types

		#region create empty

		/// <summary>An empty value of a data type.</summary>
		public static CBacVal CreateBacVal(BACSTAC_DATA_TYPE type)
		{
			return New(TypeOfBacVal(type));
		}

		/// <summary>An empty value of a data type for a property of an object type.</summary>
		public static CBacVal CreateBacVal(BACSTAC_DATA_TYPE type, E_OBJS objType, E_PROPS propId)
		{
			// The property's class is kept only if it is specific and fits the data type;
			// otherwise the plain class of the data type is used. For example, PROP_OBJECT_NAME
			// resolves to CStringBacVal, but if the contents say UNSIGNED, IsOfType fails and a
			// CUnsignedBacVal is created.
			Type t = TypeOfBacVal(objType, propId);
			if (t == typeof(CRawBacVal) || !IsOfType(t, type))
			{
				t = TypeOfBacVal(type);
			}
			return New(t);
		}

		private static bool IsOfType(Type t, BACSTAC_DATA_TYPE type)
		{
			Type plain = TypeOfBacVal(type);
			// A class fits when it is the plain class of the data type, a subclass of it, or
			// CStringBacVal for a string type it supports.
			return t == plain || t.IsSubclassOf(plain) || (t == typeof(CStringBacVal) && CStringBacVal.IsSupportedType(type));
		}

		private static CBacVal New(Type t)
		{
			// Activator.CreateInstance needs a public parameterless constructor on the class;
			// without one it throws MissingMethodException.
			return (CBacVal)Activator.CreateInstance(t);
		}

		#endregion create empty

		#region from XML

		/// <summary>A value from an "n" node of the configuration XML (type from its "t" attribute).</summary>
		public static CBacVal CreateBacVal(XmlNode node)
		{
			// "t" holds the data type as an integer. A non-numeric value makes int.Parse throw
			// FormatException, and a number not in the switch gives a CRawBacVal.
			XmlAttribute t = (XmlAttribute)node.Attributes.GetNamedItem("t");
			if (t == null)
			{
				throw new OblerioXMLDeserializeException("Missing attribute 't' for value " + node.OuterXml);
			}
			CBacVal val = CreateBacVal((BACSTAC_DATA_TYPE)int.Parse(t.Value));
			val.Set(node);
			return val;
		}

		/// <summary>
		/// The value of a property from its "n" nodes: the node and its siblings are the elements
		/// of an array or list property.
		/// </summary>
		public static CBacVal CreateBacVal(XmlNode node, E_OBJS objType, E_PROPS propId)
		{
			// The priority array is excluded here and read as a single element from the given
			// node.
			CBacInfoProp info = CBacStatic.OblerioInfo.GetProperty(objType, propId);
			if (info != null && (info.IsArray || info.IsCollection) && propId != E_PROPS.PROP_PRIORITY_ARRAY)
			{
				Type elemType = TypeOfBacVal(objType, propId);
				CCollectionBacVal coll = new CCollectionBacVal(elemType, info.IsArray);
				// The caller must pass the property's first "n" node: only it and its later
				// siblings are read. Non-element nodes such as whitespace or comments are skipped,
				// and each element takes its own "t". For example, three sibling "n" elements give
				// a collection of three values.
				for (XmlNode n = node; n != null; n = n.NextSibling)
				{
					if (n.NodeType == XmlNodeType.Element)
					{
						coll.Add(CreateElement(n, objType, propId));
					}
				}
				return coll;
			}
			// Scalar properties, and the priority array, are read from this one node only.
			return CreateElement(node, objType, propId);
		}

		public static CBacVal CreateBacVal(XmlNode node, E_OBJS objType, E_PROPS propId, bool generic)
		{
			return CreateBacVal(node, objType, propId);
		}

		private static CBacVal CreateElement(XmlNode node, E_OBJS objType, E_PROPS propId)
		{
			// This works like the single-node overload, except that the class is chosen from the
			// data type together with the object type and property.
			XmlAttribute t = (XmlAttribute)node.Attributes.GetNamedItem("t");
			if (t == null)
			{
				throw new OblerioXMLDeserializeException("Missing attribute 't' for value " + node.OuterXml);
			}
			CBacVal val = CreateBacVal((BACSTAC_DATA_TYPE)int.Parse(t.Value), objType, propId);
			val.Set(node);
			return val;
		}

		#endregion from XML

		#region from native contents

		/// <summary>A value from native contents (type from the contents).</summary>
		public static unsafe CBacVal CreateBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
		{
			// Null contents give a null value here, while the object-property overload returns an
			// empty value instead.
			if (contents == null)
			{
				return null;
			}
			CBacVal val = CreateBacVal(contents->datatype);
			SetFromContents(val, contents);
			return val;
		}

		/// <summary>
		/// The value of a property of an object type from native contents; without contents the
		/// value is empty (its class's default).
		/// </summary>
		public static unsafe CBacVal CreateBacVal(E_OBJS objType, E_PROPS propId, tagBACSTAC_PROPERTY_CONTENTS* contents)
		{
			CBacInfoProp info = CBacStatic.OblerioInfo.GetProperty(objType, propId);
			Type t = TypeOfBacVal(objType, propId);
			// Array and list properties come back as an empty collection, and the contents are not
			// read.
			if (info != null && (info.IsArray || info.IsCollection) && propId != E_PROPS.PROP_PRIORITY_ARRAY)
			{
				return new CCollectionBacVal(t, info.IsArray);
			}
			if (propId == E_PROPS.PROP_PRIORITY_ARRAY)
			{
				// The priority array is a fixed collection of 16 CPriorityBacVal slots, one per
				// E_PRIORITY level, and the contents are not read for it either.
				return new CCollectionBacVal(typeof(CPriorityBacVal), 16);
			}
			// When contents is null, SetFromContents returns at once and the value keeps its
			// class's default.
			CBacVal val = New(t);
			SetFromContents(val, contents);
			return val;
		}

		/// <summary>A value from a raw buffer of elements of a data type.</summary>
		public static unsafe CBacVal CreateBacVal(E_OBJS objType, E_PROPS propId, BACSTAC_DATA_TYPE type, uint elements, uint bufferSize, void* buffer)
		{
			// The buffer is wrapped in a contents struct on the stack so the common
			// SetFromContents path can be reused. That struct lives only for this call, and
			// SetFromContents only reads from it.
			tagBACSTAC_PROPERTY_CONTENTS contents = new tagBACSTAC_PROPERTY_CONTENTS();
			contents.datatype = type;
			contents.content = buffer;
			contents.length = bufferSize;
			contents.elements = elements;
			CBacVal val = CreateBacVal(type, objType, propId);
			SetFromContents(val, &contents);
			return val;
		}

		/// <summary>Sets a primitive value from the data the contents point to.</summary>
		private static unsafe void SetFromContents(CBacVal val, tagBACSTAC_PROPERTY_CONTENTS* contents)
		{
			// With nothing to read, the value stays unchanged.
			if (contents == null || contents->content == null)
			{
				return;
			}
			string text;
			byte* data = (byte*)contents->content;
			// Booleans and 32-bit integers are read as 4 bytes. A nonzero boolean becomes "1".
			// Character strings copy length bytes, decode them as UTF-8 and trim trailing NULs, so
			// 'A','B',0,0 with length 4 gives "AB". Every other data type returns without setting
			// anything.
			switch (contents->datatype)
			{
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BOOLEAN:
					text = *(int*)data != 0 ? "1" : "0";
					break;
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_UNSIGNED:
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED:
					text = (*(uint*)data).ToString(CultureInfo.InvariantCulture);
					break;
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_SIGNED:
					text = (*(int*)data).ToString(CultureInfo.InvariantCulture);
					break;
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_REAL:
					text = (*(float*)data).ToString(CultureInfo.CurrentCulture);
					break;
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DOUBLE:
					text = (*(double*)data).ToString(CultureInfo.CurrentCulture);
					break;
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ANY_CHAR_STRING:
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CHAR_STRING:
					byte[] bytes = new byte[contents->length];
					Marshal.Copy((IntPtr)data, bytes, 0, bytes.Length);
					text = Encoding.UTF8.GetString(bytes).TrimEnd('\0');
					break;
				default:
					return;
			}
			// Booleans compare the text with "1". Enumerated values are parsed back with
			// int.Parse, which throws OverflowException for unsigned values above int.MaxValue.
			if (val is CBoolBacVal)
			{
				((CBoolBacVal)val).Set(text == "1");
			}
			else if (val is CEnumeratedBacVal)
			{
				((CEnumeratedBacVal)val).Set((object)int.Parse(text));
			}
			else if (!(val is CBitStringBacVal) && !(val is CCollectionBacVal))
			{
				// Bit strings and collections are skipped, and every other class receives the text
				// as a string through its Set.
				val.Set(text);
			}
		}

		#endregion from native contents
	}
}
