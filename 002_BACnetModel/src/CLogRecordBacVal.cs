/*
 * Represents one log record as three child values in slots 0 to 2: a time stamp, a log datum and
 * optional status flags. Init creates the slots, and the parameterless and copy constructors call
 * it before use. Values come from an XML element with two or three children, from another record
 * or from a CSV string. They go out as text or CSV. Slot positions come from indices set in the
 * static constructor.
 */
using System;
using System.Diagnostics;
using System.Xml;
using log4net;


using BACnetModel;

using BACSTAC_PROPERTY_CONTENTS = tagBACSTAC_PROPERTY_CONTENTS;



namespace BACnetModel
{
    [HumanTypeName("LogRecord")]
    public class CLogRecordBacVal : CBacVal
    {
        /// <summary>
        /// Slot indices, set to 0, 1 and 2 by the static constructor to match the order in which
        /// Init adds the children.
        /// </summary>
        static private int iBacTime;  // TimeStamp
        static private int iLogDatum; // Choice
        static private int iStatusFlag;  // Bitstring


        static private log4net.ILog log;

        /// <summary>
        /// Creates the three children, so status flags exist even when a source omits them.
        /// </summary>
        protected override void Init()
        {
			log.Warn("[CBacVal2.cpp] CLogRecordBacVal::Init( ");
            base.Init();
            
            AddChildVal(new CTimeStampBacVal(), 0);			// BacTime
            AddChildVal(new CLogDatumBacVal(), 1);			// never leer -> eine LogDatum ist pflicht !
            AddChildVal(new CStatusFlagsBacVal(), 2);		// optional : StatusFlags
        }
        
        #region Interface
        /// <summary>
        /// No native record is built for a log record; the getter always returns null.
        /// </summary>
        public override unsafe BACSTAC_PROPERTY_CONTENTS *PropContents
        {
            get
            {
				log.Warn("[CBacVal2.cpp] CLogRecordBacVal::PropContents::get( ");
				return (null);
            }
        } 
        #endregion

        #region Eigenschaften
        /// <summary>
        /// Size in bytes reported for the native form of a log record.
        /// </summary>
        public override uint BacStacSize
        {
            get
            {
                return 44;
            }
        }

		public CTimeStampBacVal DateTime
        {
            [ShowValue("DateTime")]
            get { return (CTimeStampBacVal)this[iBacTime]; }
            set { this[iBacTime].Set(value); }
        }

		public CLogDatumBacVal LogDatum
        {
            [ShowValue("LogDatum")]
            get { return (CLogDatumBacVal)this[iLogDatum]; }
            set { this[iLogDatum].Set(value); }
        }

		/// <summary>
		/// Set(XmlNode) reads this only when a third child element is present; otherwise the
		/// existing flags stay as they were.
		/// </summary>
		public CStatusFlagsBacVal StatusFlags
        {
            [IsOptional(true)]
            [ShowValue("StatusFlags")]
            get { return (CStatusFlagsBacVal)this[iStatusFlag]; }
            set { this[iStatusFlag].Set(value); }
        }
        #endregion

        #region 'Set' Methoden

        /// <summary>
        /// Reads the time stamp, the log datum and the optional status flags by position, and needs
        /// two or three child elements. The first must carry the date-time type code and the
        /// optional third the bit-string code. IsValid is cleared at the start and set only after
        /// all reads succeed, so any throw leaves the record invalid.
        /// </summary>
        public virtual void Set(XmlNode node)
        {
            log.Warn("[CBacVal2.cpp] CLogRecordBacVal::Set(XmlNode ");
            this.IsValid = false;

            XmlNode subNode = node.ChildNodes[0];

            if (node.ChildNodes.Count != 2 && node.ChildNodes.Count != 3)
            {
                throw new OblerioXMLDeserializeException("Invalid number of nodes for LogRecord\n" + node.OuterXml);
            }

            XmlAttribute att = (XmlAttribute)subNode.Attributes.GetNamedItem("t");
            if (att == null)
            {
                throw new OblerioXMLDeserializeException("Missing type\n" + node.OuterXml);
            }

            if (int.Parse(att.Value) != (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE_TIME)
            {
                throw new OblerioXMLDeserializeException("Invalid Type for bacDateTime:\n" + node.OuterXml);
            }

            ((CTimeStampBacVal)this[iBacTime]).Set(subNode);

            // The datum element is passed on unchecked because CLogDatumBacVal.Set(XmlNode)
            // validates its own t attribute.
            subNode = subNode.NextSibling;
            LogDatum.Set(subNode);
            subNode = subNode.NextSibling;

            if (subNode != null)
            {
                att = (XmlAttribute)subNode.Attributes.GetNamedItem("t");
                if (att == null)
                {
                    throw new OblerioXMLDeserializeException("Missing type for statusFlag:\n" + node.OuterXml);
                }
                if (int.Parse(att.Value) != (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING)
                {
                    throw new OblerioXMLDeserializeException("Invalid Type for statusFlag:\n" + node.OuterXml);
                }
                StatusFlags.Set(subNode);
            }

            this.IsValid = true;
        }

        /// <summary>
        /// Copies the three children from another record; the time stamp and the datum go through
        /// CChoiceBacVal.Set. Validity is taken from the source instead of being forced to true.
        /// rec must be non-null.
        /// </summary>
        public virtual void Set(CLogRecordBacVal rec)
        {
            log.Warn("[CBacVal2.cpp] CLogRecordBacVal::Set(CLogRecordBacVal ");
            isValid = false;

            CTimeStampBacVal bacTime = (CTimeStampBacVal)rec[iBacTime];
            ((CChoiceBacVal)this[iBacTime]).Set(bacTime);

            CLogDatumBacVal val = (CLogDatumBacVal)rec[iLogDatum];
            ((CChoiceBacVal)this[iLogDatum]).Set(val);

            CStatusFlagsBacVal status = (CStatusFlagsBacVal)rec[iStatusFlag];
            StatusFlags.Set(status);

            isValid = rec.isValid;
        }

        /// <summary>
        /// Dispatches on the exact runtime type: only XmlElement and CLogRecordBacVal are accepted,
        /// and anything else, including subclasses, throws SetValueException.
        /// </summary>
        internal override void Set(Object val)
        {
            log.Warn("[CBacVal2.cpp] CLogRecordBacVal::Set(System::Object ");
            Type type = val.GetType();
            if (type == typeof(XmlElement))
            {
                Set((XmlNode)val);
            }
            else if (type == typeof(CLogRecordBacVal))
            {
                Set((CLogRecordBacVal)(val));
            }
            else
            {
                throw new SetValueException("No valid type to set LogRecord");
            }
        } 
        #endregion

        #region IO-Member
        /// <summary>
        /// Labels the record by its time stamp.
        /// </summary>
        public override string ToString()
        {
            CTimeStampBacVal ts = (CTimeStampBacVal)this[iBacTime];
            return ("LogRecord of " + ts.ToString());
        }
        /// <summary>
        /// Concatenates the time stamp, datum and status flag CSV with no separator, so the datum's
        /// {type} group and its value follow the time stamp directly.
        /// </summary>
        public override string ExportToCSV()
        {
            string ret = "";

            CTimeStampBacVal ts = (CTimeStampBacVal)this[iBacTime];
            ret += ts.ExportToCSV();

            CLogDatumBacVal val = (CLogDatumBacVal)this[iLogDatum];
            ret += val.ExportToCSV();

            CStatusFlagsBacVal status = (CStatusFlagsBacVal)this[iStatusFlag];
            return ret + status.ExportToCSV();
        }
        /// <summary>
        /// Drops closing braces and splits on opening braces. Only input that yields exactly four
        /// parts, an empty one and three groups, is imported, and each child gets its part as bare
        /// text without braces. Any other count is ignored.
        /// </summary>
        public override void ImportFromCSV(string str)
        {
            log.Warn("[CBacVal2.cpp] CLogRecordBacVal::ImportFromCSV(String ");

            string sstr = str.Replace("}", "");
            string[] split;
            char[] charSplit = new char[1];
            charSplit[0] = '{';

            split = sstr.Split(charSplit);
            if (split.Length == 4)
            {
                ((CTimeStampBacVal)this[iBacTime]).ImportFromCSV(split[1]);
                ((CLogDatumBacVal)this[iLogDatum]).ImportFromCSV(split[2]);
                ((CStatusFlagsBacVal)this[iStatusFlag]).ImportFromCSV(split[3]);
            }
        }

        public override XmlNodeList XMLSerialize(XmlDocument doc)
        {
            Debug.Assert(false);
            return null;
        }
        #endregion

        #region C-Tor
            
        /// <summary>
        /// Builds from a native property record through the base class's PropContents setter.
        /// </summary>
        public unsafe CLogRecordBacVal(BACSTAC_PROPERTY_CONTENTS *contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_LOG_RECORD, false, false)
        {
            PropContents = contents;
        }

        /// <summary>
        /// Copy constructor; Init creates the slots before Set fills them, and bacVal must be
        /// non-null.
        /// </summary>
        public CLogRecordBacVal(CLogRecordBacVal bacVal)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_LOG_RECORD, true, false)
        {
            Init();
            Set(bacVal);
        }

        public CLogRecordBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_LOG_RECORD, true, false)
        {
			log.Warn("[CBacVal2.cpp] CLogRecordBacVal::CLogRecordBacVal( ");
			Init();
        }
        #endregion

        static CLogRecordBacVal()
        {
            // These indices must match the slots that Init fills and that the properties read.
            iStatusFlag = 2;
            iLogDatum = 1;
            iBacTime = 0;

            log = LogManager.GetLogger(typeof(BACnetModel.CDestinationBacVal));
        }
    }


}
