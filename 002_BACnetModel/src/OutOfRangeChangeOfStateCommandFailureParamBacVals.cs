/*
 * Models three BACnet event-parameter values (out-of-range, change-of-state and command-failure).
 * Each keeps its fields as child values in numbered slots of the CBacVal base. Each converts them
 * to and from native property-contents blocks, XML nodes, a display string and a brace-delimited
 * CSV form. The PropContents getter allocates a 16-byte header (data type, a 32-bit pointer to a
 * parameter buffer, the buffer size, then 1) and has WriteToLocation fill that buffer.
 * XMLSerialize emits one "n" element tagged t=9 with a per-kind v code (5, 1 or 3) and returns
 * null when IsValid is false. ImportFromCSV expects exactly the concatenation that ExportToCSV
 * produces.
 */
namespace BACnetModel {
    using log4net;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Xml;

    [HumanTypeName("Out Of Range Parameter")]
    public class COutOfRangeParamBacVal : CBacVal {
        /// <summary>
        /// Slot indices of the four children: time delay 0, low limit 1, high limit 2, deadband 3.
        /// They are set in the static constructor; the accessors and methods below use the same
        /// numbers as literals.
        /// </summary>
        private static int iDeadband;
        private static int iHighLimit;
        private static int iLowLimit;
        private static int iTimeDelay;
        private static ILog log;

        /// <summary>
        /// Each typed property reads a slot by casting the child, and writes by handing the value
        /// to that child's own Set, so the child decides which input types it accepts.
        /// </summary>
        public  CUnsignedBacVal TimeDelay {
            [ShowValue("TimeDelay")]
            get {
                return (CUnsignedBacVal) this[0];
            }
            set {
                 this[0].Set(value);
            }
        }
        
        public  CRealBacVal LowLimit {
            [ShowValue("LowLimit")]
            get {
                return (CRealBacVal) this[1];
            }
            set {
                 this[1].Set(value);
            }
        }
        
        public  CRealBacVal HighLimit {
            [ShowValue("HighLimit")]
            get {
                return (CRealBacVal) this[2];
            }
            set {
                 this[2].Set(value);
            }
        }
        
        public  CRealBacVal Deadband {
            [ShowValue("Deadband")]
            get {
                return (CRealBacVal) this[3];
            }
            set {
                 this[3].Set(value);
            }
        }

        /// <summary>
        /// The parameter buffer is 16 bytes: the unsigned time delay at offset 0, then low limit,
        /// high limit and deadband as 4-byte floats at offsets 4, 8 and 12.
        /// </summary>
        public unsafe override tagBACSTAC_PROPERTY_CONTENTS* PropContents {
            get {
                log.Warn("[CBacVal3.cpp] COutOfRangeParamBacVal::PropContents::get(void ");
                // Both blocks come from Module1.@new; if either allocation returns null the getter
                // returns null and builds nothing.
                void* contents = Module1.@new(0x10);
                void* param = Module1.@new(0x10);
                if ((contents == null) || (param == null))
                {
                    return null;
                }
                // After the buffer is filled, the header gets the data type at 0, the buffer
                // pointer cast to a 32-bit int at 4, the buffer size 0x10 at 8 and the constant 1
                // at 12.
                this.WriteToLocation(param);
                *((int*) contents) = (int) this.bacType;
                *((int*) ((byte*) contents + 4)) = (int) param;
                *((int*) ((byte*) contents + 8)) = 0x10;
                *((int*) ((byte*) contents + 12)) = 1;
                return((tagBACSTAC_PROPERTY_CONTENTS*) contents);
            }
            // Reads the same layout the getter writes. A null block, a null buffer pointer or a
            // stored type different from bacType leaves both the children and isValid untouched.
            internal set {
                log.Warn("[CBacVal3.cpp] COutOfRangeParamBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
                if (value != null)
                {
                    void* param = (void*) *((int*) ((byte*) value + 4));
                    // The buffer pointer is read back as a 32-bit int from offset 4 of the header,
                    // and the data type from offset 0.
                    if ((param != null) && (*((int*) value) == (int) this.bacType))
                    {
                        // isValid stays false while the four children are overwritten and is set
                        // back only after all of them succeed, so an exception from a child Set
                        // leaves the value marked invalid.
                        this.isValid = false;
                        ((CUnsignedBacVal) this[0]).Set((uint) *((int*) param));
                        ((CRealBacVal) this[1]).Set((double) *((float*) ((byte*) param + 4)));
                        ((CRealBacVal) this[2]).Set((double) *((float*) ((byte*) param + 8)));
                        ((CRealBacVal) this[3]).Set((double) *((float*) ((byte*) param + 12)));
                        this.isValid = true;
                    }
                }
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe override bool WriteToLocation(void* location) {
            log.Warn("[CBacVal3.cpp] COutOfRangeParamBacVal::WriteToLocation(void * location");
            if (location == null)
            {
                return false;
            }
            CUnsignedBacVal timeDelay = (CUnsignedBacVal) this[0];
            *((int*) location) = (int) timeDelay.Get();
            CRealBacVal lowLimit = (CRealBacVal) this[1];
            *((float*) ((byte*) location + 4)) = (float) lowLimit.Get();
            CRealBacVal highLimit = (CRealBacVal) this[2];
            *((float*) ((byte*) location + 8)) = (float) highLimit.Get();
            CRealBacVal deadband = (CRealBacVal) this[3];
            *((float*) ((byte*) location + 12)) = (float) deadband.Get();
            return true;
        }

        /// <summary>
        /// Reads the first four child nodes positionally into time delay, low limit, high limit and
        /// deadband. Element names and the t/v attributes are not checked here.
        /// </summary>
        public void Set(XmlNode node) {
            log.Warn("[CBacVal3.cpp] COutOfRangeParamBacVal::Set(XmlNode ");
            XmlNode xmlNode = node.ChildNodes[0];
            ((CUnsignedBacVal) this[0]).Set(xmlNode);
            xmlNode = node.ChildNodes[1];
            ((CRealBacVal) this[1]).Set(xmlNode);
            xmlNode = node.ChildNodes[2];
            ((CRealBacVal) this[2]).Set(xmlNode);
            xmlNode = node.ChildNodes[3];
            ((CRealBacVal) this[3]).Set(xmlNode);
        }

        /// <summary>
        /// Accepts only an XmlElement, routed to the XML reader, or an instance of exactly this
        /// class, whose children are copied slot by slot. The match uses GetType(), so subclasses
        /// are rejected. Any other type throws SetValueException, and null throws
        /// NullReferenceException.
        /// </summary>
        internal override void Set(object val) {
            log.Warn("[CBacVal3.cpp] COutOfRangeParamBacVal::Set(Object ");
            if (val == null)
            {
                throw new NullReferenceException();
            }
            Type type = val.GetType();
            if (type == typeof(XmlElement))
            {
                this.Set((XmlNode) val);
            }
            else if (type == typeof(COutOfRangeParamBacVal))
            {
                COutOfRangeParamBacVal other = (COutOfRangeParamBacVal) val;
                CBacVal timeDelay = other[0];
                ((CUnsignedBacVal) this[0]).Set((CUnsignedBacVal) timeDelay);
                CBacVal lowLimit = other[1];
                ((CRealBacVal) this[1]).Set(((CRealBacVal) lowLimit).Get());
                CBacVal highLimit = other[2];
                ((CRealBacVal) this[2]).Set(((CRealBacVal) highLimit).Get());
                CBacVal deadband = other[3];
                ((CRealBacVal) this[3]).Set(((CRealBacVal) deadband).Get());
            }
            else
            {
                throw new SetValueException("cannot set values");
            }
        }

        /// <summary>
        /// The temporary "list" root exists only to return an XmlNodeList. That list holds one "n"
        /// element whose children are the first node of each child's own serialization, in slot
        /// order.
        /// </summary>
        public override XmlNodeList XMLSerialize(XmlDocument doc) {
            if(!this.IsValid)
            {
                return null;
            }
            XmlNode root = doc.CreateElement("list");
            XmlNode element = doc.CreateElement("n");
            XmlAttribute typeAttr = doc.CreateAttribute("t");
            typeAttr.Value = 9.ToString();
            element.Attributes.Append(typeAttr);
            XmlAttribute valueAttr = doc.CreateAttribute("v");
            // v=5 tags this element as the out-of-range kind; the change-of-state and
            // command-failure classes write 1 and 3 under the same t=9.
            valueAttr.Value = 5.ToString();
            element.Attributes.Append(valueAttr);
            CUnsignedBacVal timeDelay = (CUnsignedBacVal) this[0];
            element.AppendChild(timeDelay.XMLSerialize(doc)[0]);
            CRealBacVal lowLimit = (CRealBacVal) this[1];
            element.AppendChild(lowLimit.XMLSerialize(doc)[0]);
            CRealBacVal highLimit = (CRealBacVal) this[2];
            element.AppendChild(highLimit.XMLSerialize(doc)[0]);
            CRealBacVal deadband = (CRealBacVal) this[3];
            element.AppendChild(deadband.XMLSerialize(doc)[0]);
            root.AppendChild(element);
            return root.ChildNodes;
        }

        /// <summary>
        /// Forwards to the Set overload that fits an E_OBJS argument and returns this instance so
        /// assignments can chain.
        /// </summary>
        public COutOfRangeParamBacVal op_Assign(E_OBJS val) {
            this.Set(val);
            return this;
        }

        public override string ToString() {
            CRealBacVal deadband = (CRealBacVal) this[3];
            CRealBacVal highLimit = (CRealBacVal) this[2];
            CRealBacVal lowLimit = (CRealBacVal) this[1];
            CUnsignedBacVal timeDelay = (CUnsignedBacVal) this[0];
            string str = ",";
            // Produces "{timeDelay,lowLimit,highLimit,deadband}" using each child's ToString, for
            // example "{30,1.5,9.5,0.5}" when the children print as plain numbers.
            return (("{" + timeDelay + str + lowLimit + str + highLimit + str + deadband) + "}");
        }

        /// <summary>
        /// The four child exports are concatenated with no separator, so ImportFromCSV can only
        /// split them apart because each child export is wrapped in braces.
        /// </summary>
        public override string ExportToCSV() {
            string str = "";
            CUnsignedBacVal timeDelay = (CUnsignedBacVal) this[0];
            str += timeDelay.ExportToCSV();
            CRealBacVal lowLimit = (CRealBacVal) this[1];
            str += lowLimit.ExportToCSV();
            CRealBacVal highLimit = (CRealBacVal) this[2];
            str += highLimit.ExportToCSV();
            CRealBacVal deadband = (CRealBacVal) this[3];
            return (str + deadband.ExportToCSV());
        }

        public override void ImportFromCSV(string str) {
            log.Warn("[CBacVal3.cpp] COutOfRangeParamBacVal::ImportFromCSV(String ");
            // Every "}" is removed and the text is split on "{". For "{30}{1.5}{9.5}{0.5}" this
            // gives "{30{1.5{9.5{0.5" and then ["", "30", "1.5", "9.5", "0.5"]; part 0 is the
            // empty text before the first brace.
            string[] parts = str.Replace("}", "").Split(new char[] { '{' });
            // Only exactly five parts are accepted. Each child gets its group re-wrapped as
            // "{...}". Any other count leaves the value unchanged without an error.
            if (parts.Length == 5)
            {
                ((CUnsignedBacVal) this[0]).ImportFromCSV("{" + parts[1] + "}");
                ((CRealBacVal) this[1]).ImportFromCSV("{" + parts[2] + "}");
                ((CRealBacVal) this[2]).ImportFromCSV("{" + parts[3] + "}");
                ((CRealBacVal) this[3]).ImportFromCSV("{" + parts[4] + "}");
            }
        }

        /// <summary>
        /// Starts invalid (second base argument false) and adds the four children before assigning
        /// PropContents, because the setter writes into slots 0 to 3. The value becomes valid only
        /// if the block's type matches.
        /// </summary>
        public unsafe COutOfRangeParamBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, false, false) {
            this.AddChildVal(new CUnsignedBacVal(), 0);
            this.AddChildVal(new CRealBacVal(), 1);
            this.AddChildVal(new CRealBacVal(), 2);
            this.AddChildVal(new CRealBacVal(), 3);
            this.PropContents = contents;
        }

        /// <summary>
        /// Deep copy: each child is built with its own copy constructor, and the source's isValid
        /// is carried over through the base constructor.
        /// </summary>
        public COutOfRangeParamBacVal(COutOfRangeParamBacVal bacVal) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, bacVal.isValid, false) {
            CUnsignedBacVal timeDelay = (CUnsignedBacVal) bacVal[0];
            this.AddChildVal(new CUnsignedBacVal(timeDelay), 0);
            CRealBacVal lowLimit = (CRealBacVal) bacVal[1];
            this.AddChildVal(new CRealBacVal(lowLimit), 1);
            CRealBacVal highLimit = (CRealBacVal) bacVal[2];
            this.AddChildVal(new CRealBacVal(highLimit), 2);
            CRealBacVal deadband = (CRealBacVal) bacVal[3];
            this.AddChildVal(new CRealBacVal(deadband), 3);
        }

        /// <summary>
        /// A default instance is marked valid with four default children.
        /// </summary>
        public COutOfRangeParamBacVal() : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, true, false) {
            log.Warn("[CBacVal3.cpp] COutOfRangeParamBacVal::COutOfRangeParamBacVal( ");
            this.AddChildVal(new CUnsignedBacVal(), 0);
            this.AddChildVal(new CRealBacVal(), 1);
            this.AddChildVal(new CRealBacVal(), 2);
            this.AddChildVal(new CRealBacVal(), 3);
        }

        /// <summary>
        /// Re-adds the four children in the same slots and types the constructors use, after the
        /// base initialisation has run.
        /// </summary>
        protected override void Init() {
            base.Init();
            this.AddChildVal(new CUnsignedBacVal(), 0);
            this.AddChildVal(new CRealBacVal(), 1);
            this.AddChildVal(new CRealBacVal(), 2);
            this.AddChildVal(new CRealBacVal(), 3);
        }

        /// <summary>
        /// Fills the slot-index fields and creates the class logger that every method below writes
        /// to.
        /// </summary>
        static COutOfRangeParamBacVal() {
            iTimeDelay = 0;
            iLowLimit = 1;
            iHighLimit = 2;
            iDeadband = 3;
            log = LogManager.GetLogger(typeof(COutOfRangeParamBacVal));
        }
    }

	/// <summary>
	/// The change-of-state parameter keeps the time delay in slot 0 and a collection of
	/// CPropertyStatesBacVal in slot 1.
	/// </summary>
	[HumanTypeName("Change of State")]
    public class CChangeOfStateParamBacVal : CBacVal {
        private static int iTimeDelay;
        private static int iPropertyStates;
        private static ILog log;

        public  CUnsignedBacVal TimeDelay {
            [ShowValue("TimeDelay")]
            get {
                return (CUnsignedBacVal) this[0];
            }
            set {
                 this[0].Set(value);
            }
        }
        
        public  CCollectionBacVal PropertyStates {
            [ShowValue("ListOfValues")]
            get {
                return (CCollectionBacVal) this[1];
            }
            set {
                 this[1].Set(value);
            }
        }

        /// <summary>
        /// The parameter buffer is 12 bytes: time delay at 0, a pointer to a separately allocated
        /// array of 8-byte property-state entries at 4, and the entry count at 8. The header is
        /// built as for the out-of-range value, with size 0x0c.
        /// </summary>
        public unsafe override tagBACSTAC_PROPERTY_CONTENTS* PropContents {
            get {
                log.Warn("[CBacVal3.cpp] CChangeOfStateParamBacVal::PropContents::get(void ");
                void* contents = Module1.@new(0x10);
                void* param = Module1.@new(0x0c);
                if ((contents == null) || (param == null))
                {
                    return null;
                }
                // The return value of WriteToLocation is not checked, so the header is returned
                // even when the state array could not be allocated or an entry failed to write.
                this.WriteToLocation(param);
                *((int*) contents) = (int) this.bacType;
                *((int*) ((byte*) contents + 4)) = (int) param;
                *((int*) ((byte*) contents + 8)) = 0x0c;
                *((int*) ((byte*) contents + 12)) = 1;
                return((tagBACSTAC_PROPERTY_CONTENTS*) contents);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe override bool WriteToLocation(void* location) {
            log.Warn("[CBacVal3.cpp] CChangeOfStateParamBacVal::WriteToLocation(void * location");
            if (location == null)
            {
                return false;
            }
            ((CUnsignedBacVal) this[0]).WriteToLocation(location);
            int size = ((CCollectionBacVal) this[1]).Size;
            *((int*) ((byte*) location + 8)) = size;
            uint count = (uint) size;
            // The count is multiplied by 8 bytes per entry. Above 0x1fffffff the product would
            // wrap a 32-bit uint (0x20000000 * 8 = 0x100000000 becomes 0), so uint.MaxValue is
            // requested instead. For example, 3 states request 24 bytes.
            uint bytes = (count > 0x1fffffff) ? uint.MaxValue : (count * 8);
            void* states = Module1.@new(bytes);
            *((int*) ((byte*) location + 4)) = (int) states;
            if (states == null)
            {
                return false;
            }
            // The loop bound is read back from offset 8, the count just written. Entry i goes to
            // states + i * 8, so entry 2 starts 16 bytes in.
            for (uint index = 0; index < (uint) *((int*) ((byte*) location + 8)); index++)
            {
                if (!((CCollectionBacVal) this[1])[(int) index].WriteToLocation((byte*) states + (index * 8)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Accepts only an element tagged t=9 and v=1, the same tags XMLSerialize writes. The first
        /// child is the time delay. It is followed by consecutive siblings tagged t=0x17, each read
        /// as one property state.
        /// </summary>
        public void Set(XmlNode node) {
            log.Warn("[CBacVal3.cpp] CChangeOfStateParamBacVal::Set(XmlNode ");
            XmlNode typeAttr = node.Attributes.GetNamedItem("t");
            XmlNode valueAttr = node.Attributes.GetNamedItem("v");
            if ((Convert.ToInt32(((XmlAttribute) typeAttr).Value) == 9) && (Convert.ToInt32(((XmlAttribute) valueAttr).Value) == 1))
            {
                this.isValid = false;
                // isValid is cleared for the whole read and the collection is emptied first, so
                // the XML replaces the previous states rather than adding to them.
                XmlNode child = node.ChildNodes[0];
                ((CUnsignedBacVal) this[0]).Set(child);
                ((CCollectionBacVal) this[1]).ClearList();
                child = child.NextSibling;
                if (child != null)
                {
                    typeAttr = child.Attributes.GetNamedItem("t");
                    // Reading stops at the first sibling whose t is not 0x17, or at the end. Later
                    // siblings are ignored, and a time delay with no following states leaves an
                    // empty collection.
                    if (Convert.ToInt32(((XmlAttribute) typeAttr).Value) == 0x17)
                    {
                        do
                        {
                            CPropertyStatesBacVal state = new CPropertyStatesBacVal();
                            state.Set(child);
                            ((CCollectionBacVal) this[1]).Add(state);
                            child = child.NextSibling;
                            if (child == null)
                            {
                                break;
                            }
                            typeAttr = child.Attributes.GetNamedItem("t");
                        }
                        while (Convert.ToInt32(((XmlAttribute) typeAttr).Value) == 0x17);
                    }
                }
                this.isValid = true;
            }
            else
            {
                // The message reports the t value even when the rejection was caused by v.
                throw new SetValueException("Invalid datatype " + ((XmlAttribute) typeAttr).Value);
            }
        }

        /// <summary>
        /// Same type rules as the out-of-range Set. A copied instance has its time delay copied,
        /// the collection cleared, and then a new CPropertyStatesBacVal built from each source
        /// entry, so the two instances share no state objects.
        /// </summary>
        internal override void Set(object val) {
            log.Warn("[CBacVal3.cpp] CChangeOfStateParamBacVal::Set(Object ");
            if (val == null)
            {
                throw new NullReferenceException();
            }
            Type type = val.GetType();
            if (type == typeof(XmlElement))
            {
                this.Set((XmlNode) val);
            }
            else
            {
                if (type != typeof(CChangeOfStateParamBacVal))
                {
                    throw new SetValueException("cannot set values");
                }
                CChangeOfStateParamBacVal other = (CChangeOfStateParamBacVal) val;
                CBacVal timeDelay = other[0];
                ((CUnsignedBacVal) this[0]).Set((CUnsignedBacVal) timeDelay);
                ((CCollectionBacVal) this[1]).ClearList();
                // The enumerator is walked by hand and disposed in finally, which is what a
                // foreach over the collection does.
                IEnumerator<CBacVal> enumerator = ((CCollectionBacVal) other[1]).GetEnumerator();
                try {
                    while (enumerator.MoveNext())
                    {
                        CBacVal item = enumerator.Current;
                        CPropertyStatesBacVal current = (CPropertyStatesBacVal) item;
                        this.PropertyStates.Add(new CPropertyStatesBacVal(current));
                    }
                }
                finally {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Same wrapper as the other kinds with v=1. After the time delay it appends every node the
        /// collection serializes, not only the first.
        /// </summary>
        public override XmlNodeList XMLSerialize(XmlDocument doc) {
            if(!this.IsValid)
            {
                return null;
            }
            XmlNode root = doc.CreateElement("list");
            XmlNode element = doc.CreateElement("n");
            XmlAttribute typeAttr = doc.CreateAttribute("t");
            typeAttr.Value = 9.ToString();
            element.Attributes.Append(typeAttr);
            XmlAttribute valueAttr = doc.CreateAttribute("v");
            valueAttr.Value = 1.ToString();
            element.Attributes.Append(valueAttr);
            CUnsignedBacVal timeDelay = (CUnsignedBacVal) this[0];
            element.AppendChild(timeDelay.XMLSerialize(doc)[0]);
            XmlNodeList list = ((CCollectionBacVal) this[1]).XMLSerialize(doc);
            int count = list.Count;
            // The loop runs count times and always takes index 0. AppendChild moves a node out of
            // its old parent, so with a live child list (as these XMLSerialize methods return) the
            // next node slides to index 0.
            for (int i = count; i > 0; i--)
            {
                element.AppendChild(list[0]);
            }
            root.AppendChild(element);
            return root.ChildNodes;
        }

        public CChangeOfStateParamBacVal op_Assign(E_OBJS val) {
            this.Set(val);
            return this;
        }

        /// <summary>
        /// Produces "{timeDelay,states}", where the collection's own ToString supplies the states
        /// text.
        /// </summary>
        public override string ToString() {
            CUnsignedBacVal timeDelay = (CUnsignedBacVal) this[0];
            CCollectionBacVal states = (CCollectionBacVal) this[1];
            return (((("{" + timeDelay + ",") + states) + "}"));
        }

        /// <summary>
        /// The time delay export is followed by each state's export with no separator. Each state
        /// is expected to export two brace groups (type and value), which ImportFromCSV pairs up
        /// again.
        /// </summary>
        public override string ExportToCSV() {
            string str = "";
            CUnsignedBacVal timeDelay = (CUnsignedBacVal) this[0];
            str += timeDelay.ExportToCSV();
            IEnumerator<CBacVal> enumerator = ((CCollectionBacVal) this[1]).GetEnumerator();
            try {
                while (enumerator.MoveNext())
                {
                    CBacVal item = enumerator.Current;
                    CPropertyStatesBacVal current = (CPropertyStatesBacVal) item;
                    str += current.ExportToCSV();
                }
            }
            finally {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
            return str;
        }

        /// <summary>
        /// Part 1 is the time delay; every later pair of '{' groups (type, value) is read as one
        /// property state, as CPropertyStatesBacVal exports it. At least three parts are required;
        /// shorter input leaves the value unchanged.
        /// </summary>
        public override void ImportFromCSV(string str) {
            log.Warn("[CBacVal3.cpp] CChangeOfStateParamBacVal::ImportFromCSV(String ");
            string text = str.Replace("}", "");
            string[] parts = text.Split(new char[] { '{' });
            if (parts.Length >= 3)
            {
                ((CUnsignedBacVal) this[0]).ImportFromCSV("{" + parts[1] + "}");
                ((CCollectionBacVal) this[1]).ClearList();
                // With exactly three parts, the time delay is read and the list is left empty.
                if (3 < parts.Length)
                {
                    int index = 2;
                    do
                    {
                        text = "{";
                        text = text + parts[index];
                        // Pairs are rebuilt two parts at a time. For "{10}{a}{b}{c}{d}" the parts
                        // are ["", "10", "a", "b", "c", "d"], so states are built from "{a}{b}"
                        // and "{c}{d}". An unpaired trailing part is dropped.
                        text = text + "}{" + parts[index + 1] + "}";
                        CPropertyStatesBacVal state = new CPropertyStatesBacVal();
                        state.ImportFromCSV(text);
                        ((CCollectionBacVal) this[1]).Add(state);
                        index += 2;
                    }
                    while (index + 1 < parts.Length);
                }
            }
        }

        /// <summary>
        /// Starts invalid and adds both children before PropContents is assigned, so the contents
        /// can be read into slots 0 and 1.
        /// </summary>
        public unsafe CChangeOfStateParamBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, false, false) {
            this.AddChildVal(new CUnsignedBacVal(), 0);
            this.AddChildVal(new CCollectionBacVal(typeof(CPropertyStatesBacVal), false), 1);
            this.PropContents = contents;
        }

        public CChangeOfStateParamBacVal(CChangeOfStateParamBacVal bacVal) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, bacVal.isValid, false) {
            CUnsignedBacVal timeDelay = (CUnsignedBacVal) bacVal[0];
            this.AddChildVal(new CUnsignedBacVal(timeDelay), 0);
            this.AddChildVal(new CCollectionBacVal(typeof(CPropertyStatesBacVal), false), 1);
            // Set copies the time delay again and deep-copies every property state into the empty
            // collection added just above.
            this.Set(bacVal);
        }

        /// <summary>
        /// A default instance is valid, with a zero-state collection.
        /// </summary>
        public CChangeOfStateParamBacVal() : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, true, false) {
            log.Warn("[CBacVal3.cpp] CChangeOfStateParamBacVal::CChangeOfStateParamBacVal( ");
            this.AddChildVal(new CUnsignedBacVal(), 0);
            this.AddChildVal(new CCollectionBacVal(typeof(CPropertyStatesBacVal), false), 1);
        }

        /// <summary>
        /// Fills the slot-index fields and creates this class's logger.
        /// </summary>
        static CChangeOfStateParamBacVal() {
            iPropertyStates = 1;
            iTimeDelay = 0;
            log = LogManager.GetLogger(typeof(CChangeOfStateParamBacVal));
        }
    }

	/// <summary>
	/// The command-failure parameter keeps the time delay in slot 0 and a device-object-property
	/// reference, the feedback property, in slot 1.
	/// </summary>
	[HumanTypeName("Command Failure")]
    public class CCommandFailureParamBacVal : CBacVal {
        private static int iTimeDelay;
        private static int iFeedbackProperty;
        private static ILog log;

        public  CUnsignedBacVal TimeDelay {
            [ShowValue("TimeDelay")]
            get {
                return (CUnsignedBacVal) this[0];
            }
            set {
                 this[0].Set(value);
            }
        }
        
        public  CDevObjPropRefBacVal FeedbackProperty {
            [ShowValue("FeedbackProperty")]
            get {
                return (CDevObjPropRefBacVal) this[1];
            }
            set {
                 this[1].Set(value);
            }
        }

        public unsafe override tagBACSTAC_PROPERTY_CONTENTS* PropContents {
            get {
                log.Warn("[CBacVal3.cpp] CCommandFailureParamBacVal::PropContents::get(void ");
                void* contents = Module1.@new(0x10);
                // The parameter buffer is 32 bytes: the time delay at offset 0 and the feedback
                // reference written by its own WriteToLocation from offset 4. The header is filled
                // as for the other kinds, with size 0x20.
                void* param = Module1.@new(0x20);
                if ((contents == null) || (param == null))
                {
                    return null;
                }
                this.WriteToLocation(param);
                *((int*) contents) = (int) this.bacType;
                *((int*) ((byte*) contents + 4)) = (int) param;
                *((int*) ((byte*) contents + 8)) = 0x20;
                *((int*) ((byte*) contents + 12)) = 1;
                return((tagBACSTAC_PROPERTY_CONTENTS*) contents);
            }
            // Read only when the block is present and its stored type matches; the feedback
            // reference at offset 4 is read by its own setter.
            internal set {
                log.Warn("[CBacVal3.cpp] CCommandFailureParamBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
                if (value != null)
                {
                    byte* param = (byte*) value->content;
                    if ((param != null) && (*((int*) value) == (int) this.bacType))
                    {
                        // As in the out-of-range setter, isValid is false while both children are
                        // overwritten and true again only after both succeed.
                        this.isValid = false;
                        ((CUnsignedBacVal) this[0]).Set((uint) *((int*) param));
                        ((CDevObjPropRefBacVal) this[1]).SetFromLocation(param + 4);
                        this.isValid = true;
                    }
                }
            }
        }        

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe override bool WriteToLocation(void* location) {
            // Each child writes itself into the caller's buffer: the time delay at offset 0 and
            // the reference at offset 4. Only a null location returns false, because the
            // children's results are not checked.
            log.Warn("[CBacVal3.cpp] CCommandFailureParamBacVal::WriteToLocation(void * location");
            if (location == null)
            {
                return false;
            }
            ((CUnsignedBacVal) this[0]).WriteToLocation(location);
            ((CDevObjPropRefBacVal) this[1]).WriteToLocation((byte*) location + 4);
            return true;
        }

        /// <summary>
        /// Reads the first two child nodes positionally, time delay then feedback reference. Unlike
        /// the change-of-state reader, it does not check the t and v attributes.
        /// </summary>
        public void Set(XmlNode node) {
            log.Warn("[CBacVal3.cpp] CCommandFailureParamBacVal::Set(XmlNode ");
            XmlNode xmlNode = node.ChildNodes[0];
            ((CUnsignedBacVal) this[0]).Set(xmlNode);
            xmlNode = node.ChildNodes[1];
            ((CDevObjPropRefBacVal) this[1]).Set(xmlNode);
        }

        /// <summary>
        /// Accepts an XmlElement or an instance of exactly this class, whose time delay and
        /// reference are each set from the other's children. Anything else throws
        /// SetValueException, and null throws NullReferenceException.
        /// </summary>
        internal override void Set(object val) {
            log.Warn("[CBacVal3.cpp] CCommandFailureParamBacVal::Set(Object ");
            if (val == null)
            {
                throw new NullReferenceException();
            }
            Type type = val.GetType();
            if (type == typeof(XmlElement))
            {
                this.Set((XmlNode) val);
            }
            else if (type == typeof(CCommandFailureParamBacVal))
            {
                CCommandFailureParamBacVal other = (CCommandFailureParamBacVal) val;
                CBacVal timeDelay = other[0];
                ((CUnsignedBacVal) this[0]).Set((CUnsignedBacVal) timeDelay);
                CBacVal feedback = other[1];
                ((CDevObjPropRefBacVal) this[1]).Set((CDevObjPropRefBacVal) feedback);
            }
            else
            {
                throw new SetValueException("cannot set values");
            }
        }

        public override XmlNodeList XMLSerialize(XmlDocument doc) {
            if(!this.IsValid)
            {
                return null;
            }
            XmlNode root = doc.CreateElement("list");
            XmlNode element = doc.CreateElement("n");
            XmlAttribute typeAttr = doc.CreateAttribute("t");
            typeAttr.Value = 9.ToString();
            element.Attributes.Append(typeAttr);
            XmlAttribute valueAttr = doc.CreateAttribute("v");
            // v=3 marks the command-failure kind. The element holds the time delay node followed
            // by the first node of the reference's serialization.
            valueAttr.Value = 3.ToString();
            element.Attributes.Append(valueAttr);
            CUnsignedBacVal timeDelay = (CUnsignedBacVal) this[0];
            element.AppendChild(timeDelay.XMLSerialize(doc)[0]);
            CDevObjPropRefBacVal feedback = (CDevObjPropRefBacVal) this[1];
            element.AppendChild(feedback.XMLSerialize(doc)[0]);
            root.AppendChild(element);
            return root.ChildNodes;
        }

        public CCommandFailureParamBacVal op_Assign(E_OBJS val) {
            this.Set(val);
            return this;
        }

        public override string ToString() {
            CDevObjPropRefBacVal feedback = (CDevObjPropRefBacVal) this[1];
            CUnsignedBacVal timeDelay = (CUnsignedBacVal) this[0];
            return (((("{" + timeDelay + ",") + feedback) + "}"));
        }

        /// <summary>
        /// The time delay export is followed directly by the reference's export, which
        /// ImportFromCSV splits back at the first brace group.
        /// </summary>
        public override string ExportToCSV() {
            string str = "";
            CUnsignedBacVal timeDelay = (CUnsignedBacVal) this[0];
            str += timeDelay.ExportToCSV();
            CDevObjPropRefBacVal feedback = (CDevObjPropRefBacVal) this[1];
            return (str + feedback.ExportToCSV());
        }

        public override void ImportFromCSV(string str) {
            log.Warn("[CBacVal3.cpp] CCommandFailureParamBacVal::ImportFromCSV(String ");
            // Part 1 is the time delay. Every remaining part is re-wrapped in braces and joined
            // for the reference: "{5}{x}{y}{z}" gives parts ["", "5", "x", "y", "z"] and hands
            // "{x}{y}{z}" to the reference. Fewer than three parts leaves the value unchanged.
            string[] parts = str.Replace("}", "").Split(new char[] { '{' });
            if (parts.Length >= 3)
            {
                ((CUnsignedBacVal) this[0]).ImportFromCSV("{" + parts[1] + "}");
                str = "";
                if (2 < parts.Length)
                {
                    int index = 2;
                    do
                    {
                        str = str + "{";
                        str = str + parts[index];
                        str = str + "}";
                        index++;
                    }
                    while (index < parts.Length);
                }
                ((CDevObjPropRefBacVal) this[1]).ImportFromCSV(str);
            }
        }

        /// <summary>
        /// Starts invalid and adds both children before PropContents is assigned, so the setter can
        /// fill them from the block.
        /// </summary>
        public unsafe CCommandFailureParamBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, false, false) {
            this.AddChildVal(new CUnsignedBacVal(), 0);
            this.AddChildVal(new CDevObjPropRefBacVal(), 1);
            this.PropContents = contents;
        }

        /// <summary>
        /// Deep copy through each child's copy constructor, keeping the source's isValid.
        /// </summary>
        public CCommandFailureParamBacVal(CCommandFailureParamBacVal bacVal) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, bacVal.isValid, false) {
            CUnsignedBacVal timeDelay = (CUnsignedBacVal) bacVal[0];
            this.AddChildVal(new CUnsignedBacVal(timeDelay), 0);
            CDevObjPropRefBacVal feedback = (CDevObjPropRefBacVal) bacVal[1];
            this.AddChildVal(new CDevObjPropRefBacVal(feedback), 1);
        }

        /// <summary>
        /// A default instance is valid, with a default time delay and reference.
        /// </summary>
        public CCommandFailureParamBacVal() : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_EVENT_PARAMETER2, true, false) {
            log.Warn("[CBacVal3.cpp] CCommandFailureParamBacVal::CCommandFailureParamBacVal( ");
            this.AddChildVal(new CUnsignedBacVal(), 0);
            this.AddChildVal(new CDevObjPropRefBacVal(), 1);
        }

        /// <summary>
        /// Fills the slot-index fields and creates this class's logger.
        /// </summary>
        static CCommandFailureParamBacVal() {
            iFeedbackProperty = 1;
            iTimeDelay = 0;
            log = LogManager.GetLogger(typeof(CCommandFailureParamBacVal));
        }
    }
}
