/*
 * Models an event-parameter choice value: a selector naming the kind of parameter, with the
 * parameter itself held as a single child value object of the matching class. Data comes in
 * through Set from XML, where an enumerated selector node picks the child class, through the copy
 * constructors, or through ImportFromCSV. It goes out through XMLSerialize, ExportToCSV or
 * PropContents, which allocates unmanaged memory and calls WriteToLocation to write a tag followed
 * by the child's own bytes. isValid is cleared while a child is being built or written and set
 * again afterwards, so if Set throws part way, the instance is left invalid and XMLSerialize
 * returns null.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;

namespace BACnetModel
{
    /// <summary>
    /// Eventparamater (Choice)
    /// </summary>
    [Editable(true)]
    [HumanTypeName("Event Parameter")]
    public class CEventParameterBacVal : CChoiceBacVal
    {
        /// <summary>
        /// Builds two unmanaged HGlobal blocks, the contents header and a 56-byte payload. On
        /// success the header points at the payload and both blocks go to the caller, who must free
        /// them with Marshal.FreeHGlobal; on the failure paths below, every block allocated here is
        /// freed and null is returned.
        /// </summary>
        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal3.cpp] CEventParameterBacVal::PropContents::get( ");
                tagBACSTAC_PROPERTY_CONTENTS* p = (tagBACSTAC_PROPERTY_CONTENTS*)Marshal.AllocHGlobal(sizeof(tagBACSTAC_PROPERTY_CONTENTS)).ToPointer();
                // The payload size 56 is also written to length below; WriteToLocation puts a
                // 4-byte tag at offset 0 and the child's data from offset 8, so the child has 48
                // bytes.
                tagBACSTAC_EVENT_PARAMETER2* p_val = (tagBACSTAC_EVENT_PARAMETER2*)Marshal.AllocHGlobal(56).ToPointer();
                if (p != null)
                {
                    if (p_val != null)
                    {
                        // WriteToLocation returns false for a choice type it does not handle or a
                        // null location; both blocks are then released so nothing leaks.
                        if (!WriteToLocation(p_val))
                        {
                            Marshal.FreeHGlobal(new IntPtr(p_val));
                            Marshal.FreeHGlobal(new IntPtr(p));
                            return null;
                        }
                        p->datatype = bacType;
                        p->content = p_val;
                        // Must match the 56 bytes allocated above; elements is 1 because a choice
                        // holds exactly one value.
                        p->length = 56;
                        p->elements = 1;
                        return p;
                    }
                    // Payload allocation failed, so only the header needs releasing.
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
            log.Warn("[CBacVal3.cpp] CEventParameterBacVal::Set(System::Xml::XmlNode ");
            // The first child node is the selector: an element whose attribute t is the enumerated
            // data type and whose attribute v is the entry number; Int32.Parse throws
            // FormatException if either is not a number.
            XmlNode xn = node.ChildNodes[0];

            if (xn == null)
                throw new OblerioMissingValueException("chlid val is null");

            // A selector of any other data type is ignored: the method returns with Value and
            // isValid unchanged.
            if (Int32.Parse(xn.Attributes.GetNamedItem("t").Value) != (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED)
                return;
            int i = Int32.Parse(xn.Attributes.GetNamedItem("v").Value);

            // Cleared first so that an exception from the child's Set or from the default case
            // leaves the instance marked invalid.
            isValid = false;
            // The number read from v chooses the child class, and the child parses the same
            // selector node xn. Example: v = 4 creates a CFloatingLimitParamBacVal. These case
            // numbers are the same tags WriteToLocation writes.
            switch (i)
            {
                case (int)E_PARAMETER_ENTRY.Change_of_State:
                    Value = new CChangeOfStateParamBacVal();
                    Value.Set(xn);
                    break;
                case 3:
                    Value = new CCommandFailureParamBacVal();
                    Value.Set(xn);
                    break;
                case 4:
                    Value = new CFloatingLimitParamBacVal();
                    Value.Set(xn);
                    break;
                case 5:
                    Value = new COutOfRangeParamBacVal();
                    Value.Set(xn);
                    break;
                case 10:
                    Value = new CBufReadyParamBacVal();
                    Value.Set(xn);
                    break;
                case 11:
                    Value = new CUrangeParamBacVal();
                    Value.Set(xn);
                    break;
                default:
                    // Any other entry number throws, and isValid stays false.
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
            if (IsValid == false)
                return null;

            // The temporary "list" element lets the method return an XmlNodeList; its single "n"
            // element carries the event-parameter data type and holds the child's first serialized
            // node. No separate selector node is written.
            XmlNode xn_outer = doc.CreateElement("list");
            XmlNode xn = doc.CreateElement("n");
            XmlAttribute xa = doc.CreateAttribute("t");
            xa.Value = ((int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2).ToString();
            xn.Attributes.Append(xa);
            xn.AppendChild((CountChilds > 0 ? this[0] : null).XMLSerialize(doc)[0]); // this is just the inner value
            xn_outer.AppendChild(xn);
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
            log.Warn("[CBacVal3.cpp] CEventParameterBacVal::WriteToLocation(void * location");
            // Returns before isValid is touched, so a null location leaves the flag as it was.
            if (location == null)
                return false;

            isValid = false;
            // Each case writes a 32-bit tag at offset 0 and lets the child write itself from
            // offset 8; bytes 4 to 7 are not written here. Example: Floating_Limit (enum value 3)
            // writes tag 4. The child's own return value is ignored, so the result depends only on
            // the choice type.
            switch ((E_PARAMETER_ENTRY)ChoiceValueType)
            {
                case E_PARAMETER_ENTRY.Out_Of_Range:
                    *(Int32*)location = 5;
                    Value.WriteToLocation((byte*)location + 8);
                    break;
                case E_PARAMETER_ENTRY.Change_of_State:
                    *(Int32*)location = 1;
                    Value.WriteToLocation((byte*)location + 8);
                    break;
                case E_PARAMETER_ENTRY.Command_Failure2:
                    *(Int32*)location = 3;
                    Value.WriteToLocation((byte*)location + 8);
                    break;
                case E_PARAMETER_ENTRY.Floating_Limit:
                    *(Int32*)location = 4;
                    Value.WriteToLocation((byte*)location + 8);
                    break;
                case E_PARAMETER_ENTRY.Buffer_Ready:
                    *(Int32*)location = 10;
                    Value.WriteToLocation((byte*)location + 8);
                    break;
                case E_PARAMETER_ENTRY.Unsigned_Range:
                    *(Int32*)location = 11;
                    Value.WriteToLocation((byte*)location + 8);
                    break;
                // An unhandled choice type restores isValid and returns false, which makes
                // PropContents return null.
                default:
                    isValid = true;
                    return false;
            }
            isValid = true;
            return true;
        }

        /// <summary>
        /// Internaly used constructor to create CEventParameterBacVal from BACSTAC_PROPERTY_CONTENTS
        /// </summary>
        /// <param name="contents">BACSTAC_PROPERTY_CONTENTS structure with all enitries needed to create instance</param>
        public unsafe CEventParameterBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, typeof(E_PARAMETER_ENTRY))
        {
            // This override defines only get, so the assignment uses the setter inherited from the
            // base class.
            PropContents = contents;
        }

        /// <summary>
        /// Constructor to create CEventParameterBacVal from CEventParameterBacVal
        /// </summary>
        /// <param name="calval">CEventParameterBacVal</param>
        public CEventParameterBacVal(CEventParameterBacVal calval)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, typeof(E_PARAMETER_ENTRY))
        {
            // Copies from the source's first child, not from the source itself; null is passed
            // when the source has no child.
            this.Set(calval.CountChilds > 0 ? calval[0] : null);
        }

        /// <summary>
        /// Constructor to create CEventParameterBacVal from CBacVal
        /// </summary>
        /// <param name="bval">CBacVal</param>
        public CEventParameterBacVal(CBacVal bval)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, typeof(E_PARAMETER_ENTRY))
        {
            this.Set(bval);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CEventParameterBacVal() :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, typeof(E_PARAMETER_ENTRY)) { }


        /// <summary>
        /// Creates a String representation of the BacVal
        /// </summary>
        /// <returns>String representation</returns>
        public override string ExportToCSV()
        {
            // Produces "{n}", where n is the choice number, followed by the child's CSV unchanged.
            // Example: Floating_Limit with no child gives "{3}".
            string str = "{";
            str = str + (int)ChoiceValueType;
            str = str + "}";
            return str + (CountChilds > 0 && this[0] != null ? this[0].ExportToCSV() : "");
        }

        /// <summary>
        /// Creates a BacVal from the given String representation 
        /// </summary>
        /// <param name="str">String representation</param>
        public override void ImportFromCSV(String str)
        {
            log.Warn("[CBacVal3.cpp] CEventParameterBacVal::ImportFromCSV(String ");
            // This reverses ExportToCSV. All '}' are removed and the text is split on '{'.
            // Example: "{3}{7}{8}" becomes "{3{7{8", which splits to "", "3", "7", "8". split[1]
            // sets the choice, and the rest is rebuilt as "{7}{8}" for the child. Text without '{'
            // does nothing.
            string toSplit = str.Replace("}", "");
            string[] split = toSplit.Split(new Char[] { '{' });
            if (split.Length >= 2)
            {
                ChoiceValueType = (E_PARAMETER_ENTRY)Int32.Parse(split[1]);
                toSplit = "";
                for (int i = 2; i < split.Length; i++)
                {
                    toSplit = toSplit + "{";
                    toSplit = toSplit + split[i];
                    toSplit = toSplit + "}";
                }
                // When there is still no child after the choice is set, the remaining text is
                // discarded.
                if ((CountChilds > 0 ? this[0] : null) != null)
                    (CountChilds > 0 ? this[0] : null).ImportFromCSV(toSplit);
            }
        }

        /// <summary>
        /// The entries in the aggregate
        /// </summary>
        public enum E_PARAMETER_ENTRY
        {
            /// <summary>
            /// Values are the choice selectors used by ChoiceValueType and ExportToCSV; each
            /// attribute names the value class for its entry.
            /// </summary>
            [ValueDataType(typeof(CUrangeParamBacVal))]
            Unsigned_Range = 5,
            [ValueDataType(typeof(CBufReadyParamBacVal))]
            Buffer_Ready = 4,
            [ValueDataType(typeof(CFloatingLimitParamBacVal))]
            Floating_Limit = 3,
            [ValueDataType(typeof(CCommandFailureParamBacVal))]
            Command_Failure2 = 2,
            [ValueDataType(typeof(CChangeOfStateParamBacVal))]
            Change_of_State = 1,
            [ValueDataType(typeof(COutOfRangeParamBacVal))]
            Out_Of_Range = 0,
        }

    }
}
