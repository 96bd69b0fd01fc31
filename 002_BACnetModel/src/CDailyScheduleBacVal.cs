/*
 * Models a BACnet daily schedule as a single child at index 0, which is a collection of
 * CBacTimeValueBacVal entries. Init creates that collection and forwards its ValueChanged events
 * as this object's own. On the unmanaged side, PropContents allocates an 8-byte schedule header.
 * WriteToLocation fills that header with the entry count and a separately allocated array of
 * 20-byte time-value blocks. XML, CSV and object copies all read or rebuild the same collection,
 * and the copy constructor clones each entry so no entry object is shared with the source.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;

namespace BACnetModel
{
    // ===========================================================================
    //
    // CDailyScheduleBacVal
    //
    // ===========================================================================
    // BACnet type, compliment to DailySchedule.
    //
    // ---------------------------------------------------------------------------
    [Editable(false)]
    [HumanTypeName("Daily Schedule")]
    public class CDailyScheduleBacVal : CBacVal
    {
        private static int iValue = 0;

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CDailyScheduleBacVal));

        protected override void Init() {
            log.Warn("[CBacVal1.cpp] CDailyScheduleBacVal::Init( ");
            base.Init();
            // The collection is typed to CBacTimeValueBacVal, the class that WriteToLocation and
            // the copy constructor cast every entry to.
            AddChildVal(new CCollectionBacVal(typeof(CBacTimeValueBacVal)), 0);
            ((CCollectionBacVal)this[0]).ValueChanged += new EventHandler<ValueChgEventArgs>(OnValueChanged);
        }

        public CCollectionBacVal Value {
            [ShowValue("", true)]
            get { return (CCollectionBacVal)this[0]; }
            set { this[0].Set(value); }
        }


        /// <summary>
        /// Expandability is whatever the collection reports.
        /// </summary>
        public override bool IsExpandable {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return (((CCollectionBacVal)this[0]).IsExpandable); }
        }

        //
        // Getting properties.
        //
        unsafe public override tagBACSTAC_PROPERTY_CONTENTS* PropContents {
            get {
                log.Warn("[CBacVal1.cpp] CDailyScheduleBacVal::PropContents::get(void ");
                tagBACSTAC_PROPERTY_CONTENTS* pContents;
                tagBACSTAC_DAILY_SCHEDULE* sched;

                pContents = (tagBACSTAC_PROPERTY_CONTENTS*)Marshal.AllocHGlobal(sizeof(tagBACSTAC_PROPERTY_CONTENTS)).ToPointer();
                // Allocates the contents header and the 8-byte schedule header. The entry array is
                // allocated later, by WriteToLocation.
                sched = (tagBACSTAC_DAILY_SCHEDULE*)Marshal.AllocHGlobal(8).ToPointer();
                if(pContents != null && sched != null) {
                    // On a failed write, both blocks are freed here and null is returned. On
                    // success, the caller owns the contents header, the schedule header and its
                    // entry array.
                    if(!WriteToLocation(sched)) {
                        Marshal.FreeHGlobal(new IntPtr(sched));
                        Marshal.FreeHGlobal(new IntPtr(pContents));
                        return (null);
                    }
                    pContents->datatype = this.bacType;
                    pContents->content = sched;
                    // Unlike the fixed-size value types, length comes from BacStacSize rather than
                    // a constant.
                    pContents->length = this.BacStacSize;
                    pContents->elements = 1;
                    return (pContents);
                }
                return (null);
            }
        }

        // ---------------------------------------------------------------------------
        // WriteToLocation( void* pLocation )
        // DESCRIPTION: Writes self to memory location given.  Memory is
        // assume to be appropriately free and environed before this is
        // called.  The memory will not be deleted.  This function is more
        // primitive than the PropContents property.
        //
        [return: MarshalAs(UnmanagedType.U1)]
        internal override unsafe bool WriteToLocation(void* location) {
            log.Warn("[CBacVal1.cpp] CDailyScheduleBacVal::WriteToLocation(void * location");
            // A null location writes nothing and reports failure.
            if (location == null) {
                return false;
            }

            // each time value entry takes 20 bytes
            int iLen = this.Value.Size;
            ((tagBACSTAC_DAILY_SCHEDULE*)location)->Size = iLen;
            // An empty schedule stores Size 0 with a null Data pointer and allocates nothing.
            if (iLen == 0) {
                ((tagBACSTAC_DAILY_SCHEDULE*)location)->Data = null;
                return true;
            }

            int iSize;
            // Entries take 20 bytes each. Counts up to 214748364 are multiplied as a 64-bit
            // product, so 3 entries give 60 bytes. Larger counts, including negative ones that
            // become large when cast to uint, produce -1.
            if ((uint)iLen <= 214748364) {
                iSize = (int)((uint)iLen*20L);
            } else {
                iSize = -1;
            }

            int totalSize = 0, index;
            CBacTimeValueBacVal childVal;
            // The entry array is a separate unmanaged block, and its pointer is stored in the
            // header's Data field.
            void* ptsv = Marshal.AllocHGlobal(iSize).ToPointer();
            ((tagBACSTAC_DAILY_SCHEDULE*)location)->Data = ptsv;

            if(((tagBACSTAC_DAILY_SCHEDULE*)location)->Data == null)
                return (false);

            // Entries are laid out back to back in list order, with entry n starting at byte 20 *
            // n. With 3 entries the offsets are 0, 20 and 40.
            for (index = 0; index < iLen; index++)
            {
                childVal = (CBacTimeValueBacVal)this.Value[index];
                // If any entry fails, a message goes out through CComm.Msg, the whole entry array
                // is freed and the caller sees false. Entries already written are discarded with
                // it.
                if(!childVal.WriteToLocation((byte*)((tagBACSTAC_DAILY_SCHEDULE*)location)->Data + totalSize)) {
                    CComm.Msg(this, "CDailyScheduleBacVal::WriteToLocation: " +
                        "Couldn't write " + childVal.ToString() + " to location");
                    Marshal.FreeHGlobal(new IntPtr(((tagBACSTAC_DAILY_SCHEDULE*)location)->Data));
                    return (false);
                }
                totalSize = totalSize + 20;
            }
            return(true);
        }

        //
        // Common functions
        //
        // comparing
        public override int CompareTo(System.Object obj) {
            log.Warn("[CBacVal1.cpp] CDailyScheduleBacVal::CompareTo(Object ");
            // Returns 0 for any argument, so schedules never order relative to each other.
            return (0);
        }

        //
        //SETTING FUNCTIONS
        //
        public void Set(XmlNode node) {
            log.Warn("[CBacVal1.cpp] CDailyScheduleBacVal::Set(System::Xml::XmlNode ");
            // Clears the list before reading, so the result holds only the entries in this node.
            // Validity stays false if any child throws.
            this.isValid = false;
            ((CCollectionBacVal)this[0]).ClearList();
            foreach (XmlNode cNode in node.ChildNodes) {
                XmlAttribute type = ((System.Xml.XmlAttribute)(cNode.Attributes.GetNamedItem("t")));
                // Each child element goes through the factory, which picks the value class from
                // the element itself, and is appended in document order.
                CBacVal bval = CBacValFactory.CreateBacVal(cNode);
                Value.Add(bval);
            }
            this.isValid = true;
        }

        internal override void Set(System.Object obj) {
            log.Warn("[CBacVal1.cpp] CDailyScheduleBacVal::Set(Object ");
            // A null argument throws NullReferenceException explicitly. Otherwise only an exact
            // CDailyScheduleBacVal or an XmlElement is accepted.
            if(obj == null)
                throw new System.NullReferenceException();
            Type objType = obj.GetType();
            if(objType == typeof(CDailyScheduleBacVal)){
                // Copies the other schedule's collection into this one through the collection's
                // own Set.
                CCollectionBacVal col = (CCollectionBacVal)((CDailyScheduleBacVal)obj)[0];
                ((CCollectionBacVal)this[0]).Set(col);
            } else if(objType == typeof(XmlElement))
                Set((XmlNode)obj);
            else
                throw new System.ArgumentException("Object is not CDailyScheduleBacVal or XmlNode");
        }

        public void Add(CBacTimeValueBacVal bval) {
            ((CCollectionBacVal)this[0]).Add(bval);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Remove(CBacTimeValueBacVal bval) {
            return ((CCollectionBacVal)this[0]).Remove(bval);
        }

        public int Size {
            get { return ((CCollectionBacVal)this[0]).Size; }
        }
        // String representation method for GCN
        public override string ToString() {
            return (this.Value.ToString());
        }

        // Return the string representing contents of the Active Value
        public override string ExportToCSV() {
            // Writes the entry count in braces, then each entry's own export. Two entries give
            // "{2}{T1}{V1}{T2}{V2}".
            string sRet = "{";
            int index;
            CCollectionBacVal bval;

            bval = (CCollectionBacVal)this[0];
            sRet = sRet + bval.Size;
            sRet = sRet + "}";
            index = 0;
            bval = (CCollectionBacVal)this[0];
            // The guard before the do-while keeps an empty schedule at just "{0}".
            if(index < bval.Size)
                do{
                    bval = (CCollectionBacVal)this[0];
                    sRet = sRet + (bval[index].ExportToCSV());
                    index++;
                    bval = (CCollectionBacVal)this[0];
                }while(index < bval.Size) ;
            return (sRet);
        }

        public override void ImportFromCSV(string str) {
            log.Warn("[CBacVal1.cpp] CDailyScheduleBacVal::ImportFromCSV(String ");
            String sTrim;
            int iLen, index;
            string [] sSplit;

            //remove the ending "}", split with "{": second one is the length of this, the rest are the values
            sTrim = str.Replace("}", "");
            // With every "}" removed, "{2}{T1}{V1}{T2}{V2}" splits into "", "2", "T1", "V1", "T2"
            // and "V2". Entry n's time and value therefore sit at pieces 2n+2 and 2n+3.
            sSplit = sTrim.Split("{".ToCharArray());

            if(sSplit.Length >= 2) {
                // Each entry gets its two pieces rewrapped as "{T}{V}", the form
                // CBacTimeValueBacVal.ImportFromCSV expects. The import goes into the collection's
                // existing positions and adds no entries.
                iLen = int.Parse(sSplit[1]);
                // each entry reads its own time and value pieces
                for(index = 0; index < iLen; index++) {
                    ((CCollectionBacVal)this[0])[index].ImportFromCSV("{" + sSplit[2 * index + 2] + "}{" + sSplit[2 * index + 3] + "}");
                }
            }
        }

        // serialize a value to XML
        public override XmlNodeList XMLSerialize(XmlDocument doc) {
            XmlNode retNode=doc.CreateElement("list");
            XmlNode node = doc.CreateElement("n");
        	
            XmlAttribute type=doc.CreateAttribute("t");
            type.Value=((int)BacStacType).ToString();
            node.Attributes.Append(type);

            // Create XML from all values of the list
            XmlNodeList nl = ((CCollectionBacVal)this[0]).XMLSerialize(doc);
            // The count is captured first because nl is live. Each AppendChild moves its first
            // node out of the collection's temporary list, so the loop always takes Item(0) until
            // the captured count is used up.
            int childnodecnt = nl.Count;
            if(childnodecnt > 0)
            {
                int i = childnodecnt;
                do
                {
                     node.AppendChild(nl.Item(0));  // will move first element from nl to node
                    i--;
                }
                while (i > 0);
            }

            // The result is <list><n t="type">entry nodes</n></list>, returned as the list's
            // one-element child list.
            retNode.AppendChild(node);
            return retNode.ChildNodes;
        }

        // Constructor from a contents structure returned from a property read.
        unsafe public CDailyScheduleBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DAILY_SCHEDULE, false, true) {
            log.Warn("[CBacVal1.cpp] CDailyScheduleBacVal::CDailyScheduleBacVal(BACSTAC_PROPERTY_CONTENTS * contents");
            // Init must create the collection before the contents are loaded. They are loaded
            // through the PropContents setter from the base class, because this class overrides
            // only the getter.
            this.Init();
            PropContents = contents;
        }

        // Copy constructor.
        public CDailyScheduleBacVal(CDailyScheduleBacVal bacVal)
                            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DAILY_SCHEDULE, bacVal.isValid, true) {
            log.Warn("[CBacVal1.cpp] CDailyScheduleBacVal::CDailyScheduleBacVal(CDailyScheduleBacVal ");
            this.Init();
            // Each entry is cloned with the CBacTimeValueBacVal copy constructor, so later edits
            // to either schedule do not reach the other's entries.
            foreach (CBacTimeValueBacVal val in ((CCollectionBacVal)bacVal[0])) {
                this.Add(new CBacTimeValueBacVal(val));
            }
        }

        // Default constructor with
        // valid set to true
        public CDailyScheduleBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DAILY_SCHEDULE, true, true) {
            log.Warn("[CBacVal1.cpp] CDailyScheduleBacVal::CDailyScheduleBacVal( ");
            // Starts with an empty collection already wired to OnValueChanged.
            this.Init();
        }

        /// <summary>
        /// Re-raises a change in the collection with this schedule as the sender, passing the
        /// original event arguments on unchanged.
        /// </summary>
        private void OnValueChanged(Object sender, ValueChgEventArgs args) {
            log.Warn("[CBacVal1.cpp] CDailyScheduleBacVal::OnValueChanged(Object ,ValueChgEventArgs ");
            raise_ValueChanged(this, args);
        }

    } // end of class CDailyScheduleBacVal
} // end of namespace BACnetModel
