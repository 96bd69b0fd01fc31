/*
 * Represents a BACnet time stamp as a choice, built on CChoiceBacVal, between a time, an unsigned
 * sequence number and a date-time. The chosen value is held as child 0. E_TIME_STAMP lists the
 * three choices and ties each one to its value class. WriteToLocation writes a tag of 0, 1 or 2
 * followed by the chosen value at offset 4, into a 16-byte block that PropContents allocates. XML
 * and CSV import read a datatype number from the input to pick the choice, then let the chosen
 * value read the rest.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;

namespace BACnetModel
{
    // ===========================================================================
    //
    // CTimeStampBacVal
    //
    // ===========================================================================

    [HumanTypeName("Time Stamp")]
    public class CTimeStampBacVal : CChoiceBacVal
    {
        /// <summary>
        /// The numeric values 0, 1 and 2 are the same tags WriteToLocation stores in eTag for time,
        /// sequence number and date-time.
        /// </summary>
        public enum E_TIME_STAMP
        {
            [ValueDataType(typeof(CTimeBacVal))]
            TIME_STAMP_TIME = 0,
            [ValueDataType(typeof(CUnsignedBacVal))]
            TIME_STAMP_SEQ_NUMBER = 1,
            [ValueDataType(typeof(CDateTimeBacVal))]
            TIME_STAMP_DATE_TIME = 2
        }


        //
        // Getting properties.
        //
        unsafe public override tagBACSTAC_PROPERTY_CONTENTS* PropContents {
            get {
                log.Warn("[CBacVal1.cpp] CTimeStampBacVal::PropContents::get( ");
                tagBACSTAC_PROPERTY_CONTENTS* pContents;
                tagBACSTAC_TIME_STAMP* time_stamp;

                pContents = (tagBACSTAC_PROPERTY_CONTENTS*)Marshal.AllocHGlobal(sizeof(tagBACSTAC_PROPERTY_CONTENTS)).ToPointer();
                // Allocates the contents header and the 16-byte time-stamp block. If the write
                // fails both are freed and null is returned; otherwise the caller owns both.
                time_stamp = (tagBACSTAC_TIME_STAMP*)Marshal.AllocHGlobal(16).ToPointer();

                if(pContents != null && time_stamp != null) {
                    if(!WriteToLocation(time_stamp)) {
                        Marshal.FreeHGlobal(new IntPtr(time_stamp));
                        Marshal.FreeHGlobal(new IntPtr(pContents));
                        return (null);
                    }
                    pContents->datatype = this.bacType;
                    pContents->content = time_stamp;
                    pContents->length = 16;
                    pContents->elements = 1;
                    return (pContents);
                }
                return (null);
            }
        }


        [return: MarshalAs(UnmanagedType.U1)]
        internal override unsafe bool WriteToLocation(void* location) {
            log.Warn("[CBacVal1.cpp] CTimeStampBacVal::WriteToLocation(void * location");
            if(location == null)
                return false;

            bool bRet = false;
            // The switch expects BacStacType to report the chosen value's datatype. Any datatype
            // other than time, unsigned or date-time is reported through CComm.Msg and returns
            // false.
            switch (this.BacStacType)
            {
                case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_TIME:
                    ((tagBACSTAC_TIME_STAMP*)location)->eTag = 0;
                    // In every case the value starts 4 bytes into the block, just after the tag.
                    bRet = this.Value.WriteToLocation(((byte*)location + 4));
                    break;
                case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_UNSIGNED:
                    ((tagBACSTAC_TIME_STAMP*)location)->eTag = 1;
                    bRet = this.Value.WriteToLocation(((byte*)location + 4));
                    break;
                case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE_TIME:
                    ((tagBACSTAC_TIME_STAMP*)location)->eTag = 2;
                    bRet = this.Value.WriteToLocation(((byte*)location + 4));
                    break;
                default:
                    CComm.Msg(this, "CTimeStampBacVal::WriteToLocation: " +
                         "invalid datatype found" );
                    bRet = false;
                    break;
            }
            return bRet;

        }

        public override void Set(XmlNode node) {
            log.Warn("[CBacVal1.cpp] CTimeStampBacVal::Set(System::Xml::XmlNode ");
            int iType;
            XmlNode cNode = node.ChildNodes[0];
            
            // An element with no children throws before the "t" attribute is read.
            if(cNode == null) {
                throw new OblerioXMLDeserializeException("Missing subnode for Timestamp ");
            }

            // The "t" attribute of the first child selects the choice. All three accepted types
            // hand the same child to the factory, which builds the matching value class and
            // assigns it as the chosen Value.
            iType = int.Parse(((System.Xml.XmlAttribute)(cNode.Attributes.GetNamedItem("t"))).Value);
            switch(iType) {
                case (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_TIME:
                    Value = CBacValFactory.CreateBacVal(node.ChildNodes[0]);
                    break;

                case (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_UNSIGNED:
                    Value = CBacValFactory.CreateBacVal(node.ChildNodes[0]);
                    break;

                case (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE_TIME:
                    Value = CBacValFactory.CreateBacVal(node.ChildNodes[0]);
                    break;

                // Any other datatype number throws, quoting the whole outer node.
                default:
                    throw new OblerioXMLDeserializeException("Invalid subnode for Timestamp: " + node.OuterXml);
            }
        }

        // serialize a value to XML
        public override XmlNodeList XMLSerialize(XmlDocument doc) {
            CBacVal bval;
            XmlNode parent=doc.CreateElement("list");
            XmlNode node = doc.CreateElement("n");

            XmlAttribute type = doc.CreateAttribute("t");
            type.Value = ((int)BacStacType).ToString();
            node.Attributes.Append(type);

            // A value must be chosen first. With no child, bval stays null and the XMLSerialize
            // call on it throws NullReferenceException.
            if(this.CountChilds > 0)
                bval = this[0];
            else bval = null;
            // Item(0) is the value's own <n> element, moved out of its temporary <list> into this
            // one. The result is <list><n t="type">value node</n></list>.
            node.AppendChild(bval.XMLSerialize(doc).Item(0));      // skip <list> node

            parent.AppendChild(node);
            return parent.ChildNodes;
        }


        //
        // Constructor.
        //
        // Constructor from a contents structure returned from a property read.
        unsafe public CTimeStampBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_TIME_STAMP, typeof(E_TIME_STAMP)) {
            // All state comes from the PropContents setter, which this class does not override.
            this.PropContents = contents;
        }

        // Copy constructor.
        public CTimeStampBacVal(CTimeStampBacVal stampval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_TIME_STAMP, typeof(E_TIME_STAMP)) {
            CBacVal bval;
            // Copies the source's chosen value through Set. A source with no chosen value passes
            // null to Set.
            if (stampval.CountChilds > 0)
                bval = stampval[0];
            else bval = null;
            this.Set(bval);
        }

        // Constructor.
        public CTimeStampBacVal(CBacVal bval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_TIME_STAMP, typeof(E_TIME_STAMP)) {
            this.Set(bval);
        }

        // Default constructor valid set to false.
        public CTimeStampBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_TIME_STAMP, typeof(E_TIME_STAMP)) {
        }

        // Return the string representing contents of the Active Value
        public override string ExportToCSV() {
            string sRet = "{";
            CBacVal bval;

            // Writes the chosen value's datatype number in braces, followed by the value's own
            // export. Type k and a value exporting as "{X}" give "{k}{X}". Like XMLSerialize, this
            // needs a chosen value.
            if (this.CountChilds > 0)
                bval = this[0];
            else bval = null;
            sRet = sRet + ((int)bval.BacStacType);
            sRet = sRet + "}";
            if (this.CountChilds > 0)
                bval = this[0];
            else bval = null;
            return (sRet + (bval.ExportToCSV()));
        }
        public override void ImportFromCSV(string str) {
            log.Warn("[CBacVal1.cpp] CTimeStampBacVal::ImportFromCSV(String ");
            String sTrim, sRet;
            int i;
            string [] sSplit;

            //remove the ending "}", split with "{": second one is the type of the choice, the rest is its value
            sTrim = str.Replace("}", "");
            // Removing every "}" and splitting on "{" turns "{k}{X}" into "", "k" and "X". Piece 1
            // picks the choice type.
            sSplit = sTrim.Split("{".ToCharArray());

            if(sSplit.Length >= 2) {
                // Setting ChoiceValueType selects the value class for that datatype number. Child
                // 0 is then read back to receive the rest of the string.
                ChoiceValueType = CBacValFactory.TypeOfBacVal((BACSTAC_DATA_TYPE)(int.Parse(sSplit[1])));
                // Pieces from index 2 onward are rewrapped in braces, so "{k}{X}{Y}" hands
                // "{X}{Y}" to the chosen value.
                sRet = "";
                // construct the rest of str(ingt) so as to call the choices'ImportFromCSV
                for(i = 2; i < sSplit.Length; i++) {
                    sRet = sRet + "{";
                    sRet = sRet + sSplit[i];
                    sRet = sRet + "}";
                }
                CBacVal bacVal;
                if (this.CountChilds > 0)
                    bacVal = this[0];
                else bacVal = null;
                bacVal.ImportFromCSV(sRet);
            }
        }
    } // end of class CTimeStampBacVal
} // end of namespace BACnetModel
