/*
 * Models a property-states choice: a selector naming which kind of state is held, plus one child
 * value of the matching class (boolean, binary present value, one of several enumerations, or
 * unsigned). Set reads the selector from the first XML child and the value from the second.
 * XMLSerialize writes the same two nodes inside one "n" element. WriteToLocation writes a 4-byte
 * tag followed by the child into the 8-byte unmanaged block that PropContents allocates. The CSV
 * form identifies the child by its data-type number rather than by the selector. isValid is
 * cleared while a child is built or written, so an exception leaves the instance invalid.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;

namespace BACnetModel
{
    /// <summary>
    /// PropertyStatesBacVal (Choice)
    /// </summary>
    [Editable(true)]
    [HumanTypeName("Property States")]
    public class CPropertyStatesBacVal : CChoiceBacVal
    {
        /// <summary>
        /// Same ownership rule as the other choice types: on success the caller receives both the
        /// header and the payload block and must free them with Marshal.FreeHGlobal; on failure
        /// every block allocated here is freed and null is returned.
        /// </summary>
        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal3.cpp] CPropertyStatesBacVal::PropContents::get( ");
                tagBACSTAC_PROPERTY_CONTENTS* p = (tagBACSTAC_PROPERTY_CONTENTS*)Marshal.AllocHGlobal(sizeof(tagBACSTAC_PROPERTY_CONTENTS)).ToPointer();
                // 8 bytes hold a 4-byte tag at offset 0 plus the child's 4 bytes written at offset
                // 4 by WriteToLocation.
                tagBACSTAC_PROPERTY_STATES* p_val = (tagBACSTAC_PROPERTY_STATES*)Marshal.AllocHGlobal(8).ToPointer();
                if (p != null)
                {
                    if (p_val != null)
                    {
                        // A false result (null location or unhandled choice type) frees both
                        // blocks here.
                        if (!WriteToLocation(p_val))
                        {
                            Marshal.FreeHGlobal(new IntPtr(p_val));
                            Marshal.FreeHGlobal(new IntPtr(p));
                            return null;
                        }
                        p->datatype = bacType;
                        p->content = p_val;
                        // Must equal the 8 bytes allocated above; one element because the choice
                        // holds a single value.
                        p->length = 8;
                        p->elements = 1;
                        return p;
                    }
                    // Only the header was obtained, so it alone is released.
                    Marshal.FreeHGlobal(new IntPtr(p));
                }
                else if (p_val != null)
                {
                    Marshal.FreeHGlobal(new IntPtr(p_val));
                }
                return null;
            }
        }

        /// <summary>
        /// Set the value of the class instance from given XmlNode
        /// </summary>
        /// <param name="node">XmlNode</param>
        public override void Set(XmlNode node)
        {
            log.Warn("[CBacVal3.cpp] CPropertyStatesBacVal::Set(System::Xml::XmlNode ");
            // The first child node is the selector: attribute t must be the enumerated data type
            // and attribute v the entry number.
            XmlNode xn2 = node.ChildNodes[0];

            // A selector of another data type returns silently, leaving Value and isValid as they
            // were.
            if (Int32.Parse(xn2.Attributes.GetNamedItem("t").Value) != (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED)
                return;
            int i = Int32.Parse(xn2.Attributes.GetNamedItem("v").Value);

            // The actual state value is the second child node, the sibling of the selector;
            // without it nothing changes.
            XmlNode xn = node.ChildNodes[1];

            if (xn == null)
                return;

            // Cleared before the child is built so that a throwing child Set or an unknown
            // selector leaves the instance invalid.
            isValid = false;

            // v is compared with E_PROPERTY_STATES values, and the chosen class parses the value
            // node itself. Example: v = 5 (PrgState) creates a CProgramStateBacVal and passes it
            // the second child node.
            switch (i)
            {
                case (int)E_PROPERTY_STATES.BooleanValue:
                    Value = new CBoolBacVal();
                    Value.Set(xn);
                    break;
                case (int)E_PROPERTY_STATES.BinaryValue:
                    Value = new CBinaryPVBacVal();
                    Value.Set(xn);
                    break;
                case (int)E_PROPERTY_STATES.EventType:
                    Value = new CEventTypeBacVal();
                    Value.Set(xn);
                    break;
                case (int)E_PROPERTY_STATES.Polarity:
                    Value = new CPolarityBacVal();
                    Value.Set(xn);
                    break;
                case (int)E_PROPERTY_STATES.PrgRequest:
                    Value = new CProgramChangedBacVal();
                    Value.Set(xn);
                    break;
                case (int)E_PROPERTY_STATES.PrgState:
                    Value = new CProgramStateBacVal();
                    Value.Set(xn);
                    break;
                case (int)E_PROPERTY_STATES.HaltReason:
                    Value = new CReasonForHaltBacVal();
                    Value.Set(xn);
                    break;
                case (int)E_PROPERTY_STATES.Reliability:
                    Value = new CReliabilityBacVal();
                    Value.Set(xn);
                    break;
                case (int)E_PROPERTY_STATES.EventState:
                    Value = new CEventStateBacVal();
                    Value.Set(xn);
                    break;
                case (int)E_PROPERTY_STATES.DeviceStatus:
                    Value = new CDeviceStatusBacVal();
                    Value.Set(xn);
                    break;
                case (int)E_PROPERTY_STATES.EngineeringUnits:
                    Value = new CEngUnitBacVal();
                    Value.Set(xn);
                    break;
                case (int)E_PROPERTY_STATES.Unsigned:
                    Value = new CUnsignedBacVal();
                    Value.Set(xn);
                    break;
                case (int)E_PROPERTY_STATES.LifeSafetyMode:
                    Value = new CLifeSafetyModeBacVal();
                    Value.Set(xn);
                    break;
                case (int)E_PROPERTY_STATES.LifeSafetyState:
                    Value = new CLifeSafetyStateBacVal();
                    Value.Set(xn);
                    break;

                default:
                    // Any entry number not listed, for example 14, throws while isValid is still
                    // false.
                    throw new OblerioXMLDeserializeException("Invalid datatype for CalendarEntry element");
            }
            isValid = true;
        }


        /// <summary>
        /// Serializes the object to the xml format according the given XmlDocument and returns it as XmlNodeList 
        /// </summary>
        /// <param name="doc">XmlDocument which is used for the serialization</param>
        /// <returns>The XmlNodeList of the class instance in the given documententypedef</returns>
        public override XmlNodeList XMLSerialize(XmlDocument doc)
        {
            // Invalid instances serialize to null, not to an empty list.
            if (IsValid == false)
                return null;

            // Output shape: list, then one n element with t = property-states, containing an n
            // element with t = enumerated and v = selector, followed by the child's first node.
            // This is the same two-node layout Set reads back.
            XmlNode xn_outer = doc.CreateElement("list");
            XmlNode xn = doc.CreateElement("n");
            XmlNode xn_enum = doc.CreateElement("n");

            // type choice
            XmlAttribute xa_t = doc.CreateAttribute("t");
            // The outer type marks the element as a property-states choice. The inner node carries
            // the enumerated type so that Set accepts it as the selector.
            xa_t.Value = ((int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PROPERTY_STATES).ToString();
            xn.Attributes.Append(xa_t);

            // the enum value:
            xn.AppendChild(xn_enum);
            XmlAttribute xa_t_enum = doc.CreateAttribute("t");
            xa_t_enum.Value = ((int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED).ToString();
            xn_enum.Attributes.Append(xa_t_enum);
            XmlAttribute xa_v_enum = doc.CreateAttribute("v");
            // ChoiceValueType is converted to the enum and then to its number. Example: PrgState
            // becomes "5".
            xa_v_enum.Value = ((int)(E_PROPERTY_STATES)ChoiceValueType).ToString();
            xn_enum.Attributes.Append(xa_v_enum);
            // now the real value
            xn.AppendChild((CountChilds > 0 ? this[0] : null).XMLSerialize(doc)[0]); // this is just the inner value
            xn_outer.AppendChild(xn);
            // The temporary "list" element exists only so a node list can be returned.
            return xn_outer.ChildNodes;
        }

        /// <summary>
        /// Overridden to give warning message and pass control
        /// </summary>
        /// <param name="location">A pointer with the memory location for the underlaying struct</param>
        /// <returns>Writing is succesfull or not (true|false)</returns>
        /// <remarks>The calling method is responsible that the memorylocation is big enough Normally </remarks>
        [return: MarshalAs(UnmanagedType.U1)]
        override internal unsafe bool WriteToLocation(void * location)
        {
            log.Warn("[CBacVal3.cpp] CPropertyStatesBacVal::WriteToLocation(void * location");
            // Returns before isValid is changed.
            if (location == null)
                return false;

            isValid = false;

            // Each tag written equals the numeric value of its enum member, and the child writes
            // itself at offset 4. Example: HaltReason writes tag 6. The child's own return value
            // is ignored.
            switch ((E_PROPERTY_STATES)ChoiceValueType)
            {
                case E_PROPERTY_STATES.BooleanValue:
                    *(Int32*)location = 0;
                    Value.WriteToLocation((byte*)location + 4);
                    break;

                case E_PROPERTY_STATES.BinaryValue:
                    *(Int32*)location = 1;
                    Value.WriteToLocation((byte*)location + 4);
                    break;

                case E_PROPERTY_STATES.EventType:
                    *(Int32*)location = 2;
                    Value.WriteToLocation((byte*)location + 4);
                    break;

                case E_PROPERTY_STATES.Polarity:
                    *(Int32*)location = 3;
                    Value.WriteToLocation((byte*)location + 4);
                    break;

                case E_PROPERTY_STATES.PrgRequest:
                    *(Int32*)location = 4;
                    Value.WriteToLocation((byte*)location + 4);
                    break;

                case E_PROPERTY_STATES.PrgState:
                    *(Int32*)location = 5;
                    Value.WriteToLocation((byte*)location + 4);
                    break;

                case E_PROPERTY_STATES.HaltReason:
                    *(Int32*)location = 6;
                    Value.WriteToLocation((byte*)location + 4);
                    break;

                case E_PROPERTY_STATES.Reliability:
                    *(Int32*)location = 7;
                    Value.WriteToLocation((byte*)location + 4);
                    break;

                case E_PROPERTY_STATES.EventState:
                    *(Int32*)location = 8;
                    Value.WriteToLocation((byte*)location + 4);
                    break;

                case E_PROPERTY_STATES.DeviceStatus:
                    *(Int32*)location = 9;
                    Value.WriteToLocation((byte*)location + 4);
                    break;

                case E_PROPERTY_STATES.EngineeringUnits:
                    *(Int32*)location = 10;
                    Value.WriteToLocation((byte*)location + 4);
                    break;

                case E_PROPERTY_STATES.Unsigned:
                    *(Int32*)location = 11;
                    Value.WriteToLocation((byte*)location + 4);
                    break;

                case E_PROPERTY_STATES.LifeSafetyMode:
                    *(Int32*)location = 12;
                    Value.WriteToLocation((byte*)location + 4);
                    break;

                case E_PROPERTY_STATES.LifeSafetyState:
                    *(Int32*)location = 13;
                    Value.WriteToLocation((byte*)location + 4);
                    break;

                // An unhandled choice type restores isValid and reports failure, so PropContents
                // returns null.
                default:
                    isValid = true;
                    return false;
            }
            isValid = true;
            return true;
        }

        /// <summary>
        /// Internaly used constructor to create CPropertyStatesBacVal from BACSTAC_PROPERTY_CONTENTS
        /// </summary>
        /// <param name="contents">BACSTAC_PROPERTY_CONTENTS structure with all enitries needed to create instance</param>
        public unsafe CPropertyStatesBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PROPERTY_STATES, typeof(E_PROPERTY_STATES))
        {
            // This override has only a getter, so the assignment goes to the inherited setter.
            PropContents = contents;
        }

        /// <summary>
        /// Constructor to create CPropertyStatesBacVal from CPropertyStatesBacVal
        /// </summary>
        /// <param name="calval">CPropertyStatesBacVal</param>
        public CPropertyStatesBacVal(CPropertyStatesBacVal calval)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PROPERTY_STATES, typeof(E_PROPERTY_STATES))
        {
            // Passes the source's first child, or null when the source has none, rather than the
            // source itself.
            this.Set(calval.CountChilds > 0 ? calval[0] : null);
        }
        /// <summary>
        /// Constructor to create CPropertyStatesBacVal from CBacVal
        /// </summary>
        /// <param name="bval">CBacVal</param>
        public CPropertyStatesBacVal(CBacVal bval)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PROPERTY_STATES, typeof(E_PROPERTY_STATES))
        {
            // Delegates to the inherited Set overload for a CBacVal.
            this.Set(bval);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CPropertyStatesBacVal() : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PROPERTY_STATES, typeof(E_PROPERTY_STATES)) { }


        /// <summary>
        /// Creates a String representation of the BacVal
        /// </summary>
        /// <returns>String representation</returns>
        public override string ExportToCSV()
        {
            // Writes the child's data-type number, not the selector. The enumerated child classes
            // pass BACSTAC_DATA_TYPE_ENUMERATED to their base, so PrgState, PrgRequest and
            // HaltReason children all export the same number. A child must exist.
            string str = "{";
            str = str + (int)(CountChilds > 0 ? this[0] : null).BacStacType;
            str = str + "}";
            return str + (CountChilds > 0 ? this[0] : null).ExportToCSV();
        }

        /// <summary>
        /// Creates a BacVal from the given String representation 
        /// </summary>
        /// <param name="str">String representation</param>
        public override void ImportFromCSV(String str)
        {
            log.Warn("[CBacVal3.cpp] CPropertyStatesBacVal::ImportFromCSV(String ");
            // '}' is stripped and the text split on '{'. Example: "{a}{b}" becomes "{a{b", which
            // splits to "", "a", "b", length 3. Text with fewer than two groups is ignored.
            string toSplit = str.Replace("}", "");
            string[] split = toSplit.Split(new Char[] { '{' });
            if (split.Length >= 3)
            {
                // The number is turned into a class through CBacValFactory.TypeOfBacVal, and
                // ChoiceValueType receives that Type, unlike CEventParameterBacVal, which assigns
                // an enum value.
                BACSTAC_DATA_TYPE value = (BACSTAC_DATA_TYPE)Int32.Parse(split[1]);
                Type tmp = CBacValFactory.TypeOfBacVal(value);
                ChoiceValueType = tmp;

                toSplit = "";
                // Rebuilds every group after the first as "{...}" text for the child to import.
                for (int i = 2; i < split.Length; i++)
                {
                    toSplit = toSplit + "{";
                    toSplit = toSplit + split[i];
                    toSplit = toSplit + "}";
                }
                (CountChilds > 0 ? this[0] : null).ImportFromCSV(toSplit);
            }
        }

        /// <summary>
        /// The entries in the aggregate
        /// </summary>
        public enum E_PROPERTY_STATES
        {
            /// <summary>
            /// The numbers are the selectors used in XML and the tags written by WriteToLocation.
            /// Unsigned (0x0B) is declared last, but declaration order does not change any value;
            /// each attribute names the value class for its entry.
            /// </summary>
            [ValueDataType(typeof(CLifeSafetyStateBacVal))]
            LifeSafetyState = 0x0D,
            [ValueDataType(typeof(CLifeSafetyModeBacVal))]
            LifeSafetyMode = 0x0C,
            [ValueDataType(typeof(CEngUnitBacVal))]
            EngineeringUnits = 0x0A,
            [ValueDataType(typeof(CDeviceStatusBacVal))]
            DeviceStatus = 0x09,
            [ValueDataType(typeof(CEventStateBacVal))]
            EventState = 0x08,
            [ValueDataType(typeof(CReliabilityBacVal))]
            Reliability = 0x07,
            [ValueDataType(typeof(CReasonForHaltBacVal))]
            HaltReason = 0x06,
            [ValueDataType(typeof(CProgramStateBacVal))]
            PrgState = 0x05,
            [ValueDataType(typeof(CProgramChangedBacVal))]
            PrgRequest = 0x04,
            [ValueDataType(typeof(CPolarityBacVal))]
            Polarity = 0x03,
            [ValueDataType(typeof(CEventTypeBacVal))]
            EventType = 0x02,
            [ValueDataType(typeof(CBinaryPVBacVal))]
            BinaryValue = 0x01,
            [ValueDataType(typeof(CBoolBacVal))]
            BooleanValue = 0x00,
            [ValueDataType(typeof(CUnsignedBacVal))]
            Unsigned = 0x0B,
        }

    }

}
