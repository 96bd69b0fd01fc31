/*
 * Models a BACnet date-time as a composite of two child values, a CDateBacVal at index 0 and a
 * CTimeBacVal at index 1, which Init adds. Each operation reads or writes those two children, date
 * first and time second: parsing text or XML, copying, comparing, formatting, CSV export and
 * import, XML serialization and native marshalling. The native form is a 16-byte header that
 * points to a 12-byte buffer holding the date at offset 0 and the time at offset 8. The
 * constructors read this[0] and this[1] in their bodies, so both children must already exist when
 * those bodies run.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;

namespace BACnetModel
{
    [HumanTypeName("Date Time")]
    public class CDateTimeBacVal : CBacVal
    {
        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal1.cpp] CDateTimeBacVal::PropContents::get(void ");

                // Header layout: an int type code at offset 0, a pointer to the payload at offset
                // 4, the payload size 12 at offset 8 and the int 1 at offset 12. Neither block is
                // freed on success, so the returned memory stays allocated after this getter
                // returns and belongs to the caller.
                IntPtr pPropCont = Marshal.AllocHGlobal(16);
                IntPtr pDateTimeNultVal = Marshal.AllocHGlobal(12);

                if (pPropCont != IntPtr.Zero && pDateTimeNultVal != IntPtr.Zero)
                {

                    // If either child refuses to write, both blocks are released and null is
                    // returned, so a caller never receives a half-filled payload.
                    if (!WriteToLocation((void*)pDateTimeNultVal))
                    {
                        Marshal.FreeHGlobal(pDateTimeNultVal);
                        Marshal.FreeHGlobal(pPropCont);
                        return null;
                    }

                    Marshal.WriteInt32(pPropCont, (int)(bacType));
                    Marshal.WriteIntPtr(pPropCont, 4, pDateTimeNultVal);
                    Marshal.WriteInt32(pPropCont, 8, 12);
                    Marshal.WriteInt32(pPropCont, 12, 1);

                    return (tagBACSTAC_PROPERTY_CONTENTS*)pPropCont;
                }

                return null;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal override unsafe bool WriteToLocation(void* location)
        {
            log.Warn("[CBacVal1.cpp] CDateTimeBacVal::WriteToLocation(void * location");

            // A null target returns false without touching the children. Otherwise the date writes
            // at the start and the time at offset 8, where its four bytes take offsets 8 to 11 of
            // the 12-byte buffer from PropContents.
            if (location == null)
            {
                return false;
            }

            if (!((CDateBacVal)this[0]).WriteToLocation(location))
            {
                return false;
            }

            // A false result here still leaves the date bytes already written at the start of the
            // buffer.
            if (((CTimeBacVal)this[1]).WriteToLocation((byte*)location + 8))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        //	public
        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        public CDateBacVal Date
        {
            [ShowValue("Date")]
            get
            {
                return (CDateBacVal)this[0];
            }
        }

        public CTimeBacVal Time
        {
            [ShowValue("Time")]
            get
            {
                return (CTimeBacVal)this[1];
            }
        }

        /// <summary>
        /// Expects the date and time text separated by '/'. For example "A/12:30" gives "A" to
        /// Date.Set and "12:30" to Time.Set, and any further '/'-separated parts are ignored. With
        /// no '/', splitter has one element and reading splitter[1] throws. That error, like one
        /// from a child setter or a null str, is rethrown as OblerioAppException. The date is
        /// already updated when the time part fails.
        /// </summary>
        public void Set(string str)
        {
            string[] splitter = null;

            log.Warn("[CBacVal1.cpp] CDateTimeBacVal::Set(String ");

            try
            {
                char[] splitchars = new char[1] { '/' };
                splitter = str.Split(splitchars);

                Date.Set(splitter[0]);
                Time.Set(splitter[1]);
            }
            catch (Exception ex)
            {
                Exception error = ex;
                throw new OblerioAppException("DateTime in wrong format.\n\n(" + error.Message + ")");
            }
        }

        /// <summary>
        /// Expects the node's first child to carry t="10" and hold the date, and its next sibling
        /// to carry t="11" and hold the time. This is the same child order XMLSerialize writes.
        /// </summary>
        public void Set(XmlNode node)
        {
            log.Warn("[CBacVal1.cpp] CDateTimeBacVal::Set(XmlNode ");
            XmlNode curNode = node.ChildNodes[0];

            XmlAttribute temp;

            // The outer t attribute must exist and parse as an int, otherwise this throws before
            // any child is read.
            int.Parse(node.Attributes.GetNamedItem("t").Value);

            temp = (XmlAttribute)curNode.Attributes.GetNamedItem("t");
            if (ushort.Parse(temp.Value) != 10)
            {
                throw new OblerioXMLDeserializeException("Invalid datatype for date in DateTime value");
            }
            // The date is stored before the time node is checked, so a bad time node leaves the
            // new date beside the old time.
            Date.Set(curNode);
            // With a single child, NextSibling is null and the attribute read that follows throws
            // NullReferenceException.
            curNode = curNode.NextSibling;

            temp = (XmlAttribute)curNode.Attributes.GetNamedItem("t");
            if (ushort.Parse(temp.Value) != 11)
            {
                throw new OblerioXMLDeserializeException("Invalid datatype for date in DateTime value");
            }
            Time.Set(curNode);
        }

        /// <summary>
        /// Dispatch uses exact runtime types, so a subclass of CDateTimeBacVal, or an XmlNode that
        /// is not an XmlElement, falls through to the ArgumentException. A CDateTimeBacVal source
        /// is copied child by child through each child's own Set.
        /// </summary>
        internal override void Set(object val)
        {
            log.Warn("[CBacVal1.cpp] CDateTimeBacVal::Set(Object ");
            if (val == null)
            {
                throw new NullReferenceException();
            }

            if (val.GetType() == typeof(CDateTimeBacVal))
            {
                CDateTimeBacVal other = (CDateTimeBacVal)val;

                CDateBacVal otherDate = (CDateBacVal)other[0];
                ((CDateBacVal)this[0]).Set(otherDate);

                CTimeBacVal otherTime = (CTimeBacVal)other[1];
                ((CTimeBacVal)this[1]).Set(otherTime);
            }
            else if (val.GetType() == typeof(string))
            {
                Set((string)val);
            }
            else if (val.GetType() == typeof(XmlElement))
            {
                Set((XmlNode)val);
            }
            else
            {
                throw new ArgumentException("Object is not string or CDateTimeBacVal");
            }
        }

        /// <summary>
        /// Orders by date first and compares times only when the dates compare equal. For example,
        /// equal dates with times 10:00 and 09:00 return the positive result of the time
        /// comparison. A null obj throws NullReferenceException from GetType, and any other type
        /// throws ArgumentException.
        /// </summary>
        public override int CompareTo(Object obj)
        {
            log.Warn("[CBacVal1.cpp] CDateTimeBacVal::CompareTo(Object ");

            if (obj.GetType() == typeof(CDateTimeBacVal))
            {
                int compResult;

                CDateTimeBacVal other = obj as CDateTimeBacVal;

                CDateBacVal otherDate = (CDateBacVal)other[0];
                compResult = ((CDateBacVal)this[0]).CompareTo(otherDate);

                if (compResult == 0)
                {
                    CTimeBacVal otherTime = (CTimeBacVal)other[1];

                    return ((CTimeBacVal)this[1]).CompareTo(otherTime);
                }
                else
                {
                    return compResult;
                }
            }
            else
            {
                throw new ArgumentException("Object is not CDateTimeBacVal");
            }
        }

        /// <summary>
        /// Joins the two child texts with " / ". The spaces around '/' stay in the two parts if
        /// this text is passed back to Set(string).
        /// </summary>
        public override string ToString()
        {
            CTimeBacVal time = (CTimeBacVal)this[1];
            return ((CDateBacVal)this[0]).ToString() + " / " + time.ToString();
        }

        /// <summary>
        /// Produces "{date}{time}" from the children's ToString output, which is the form
        /// ImportFromCSV reads back.
        /// </summary>
        public override string ExportToCSV()
        {
            string export = "{";

            CDateBacVal date = (CDateBacVal)this[0];
            export = String.Concat(export, date.ToString());
            export = String.Concat(export, "}{");

            CTimeBacVal time = (CTimeBacVal)this[1];
            export = String.Concat(export, time.ToString());

            return String.Concat(export, "}");
        }

        /// <summary>
        /// Removing every '}' and splitting on '{' turns "{D}{12:30:00.00}" into "", "D" and
        /// "12:30:00.00", so a well-formed export yields exactly three parts. Any other count
        /// leaves the value unchanged and raises no error.
        /// </summary>
        public override void ImportFromCSV(string str)
        {
            log.Warn("[CBacVal1.cpp] CDateTimeBacVal::ImportFromCSV(String ");

            string[] splitter = str.Replace("}", "").Split(new char[] { '{' });

            if (splitter.Length == 3)
            {
                ((CDateBacVal)this[0]).Set(splitter[1]);
                ((CTimeBacVal)this[1]).Set(splitter[2]);
            }
        }

        /// <summary>
        /// Builds one &lt;n&gt; element tagged with this value's type code. Its two children are
        /// the first node of the date's and the time's own serialization, in that order. The
        /// temporary &lt;list&gt; parent exists only so the method can return an XmlNodeList
        /// holding that single element.
        /// </summary>
        public override XmlNodeList XMLSerialize(XmlDocument doc)
        {
            XmlNode lNode = doc.CreateElement("list");

            XmlNode node = doc.CreateElement("n");
            XmlAttribute attr = doc.CreateAttribute("t");
            attr.Value = ((int)BacStacType).ToString();
            node.Attributes.Append(attr);

            //date
            CDateBacVal date = ((CDateBacVal)this[0]);
            node.AppendChild(date.XMLSerialize(doc)[0]);

            //time
            CTimeBacVal time = (CTimeBacVal)this[1];
            node.AppendChild(time.XMLSerialize(doc)[0]);

            lNode.AppendChild(node);


            return lNode.ChildNodes;
        }

        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        //	Ctor's + Init
        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        public unsafe CDateTimeBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE_TIME, false, false)
        {
            // The base call marks the value invalid before PropContents is assigned from the
            // native contents.
            PropContents = contents;
        }

        /// <summary>
        /// Takes the source's validity flag through the base call and then copies both children, so
        /// the source must already hold its two children.
        /// </summary>
        public CDateTimeBacVal(CDateTimeBacVal bacVal)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE_TIME, bacVal.isValid, false)
        {
            log.Warn("[CBacVal1.cpp] CDateTimeBacVal::CDateTimeBacVal(CDateTimeBacVal ");

            CTimeBacVal otherTime;
            CDateBacVal otherDate;

            otherDate = (CDateBacVal)bacVal[0];
            ((CDateBacVal)this[0]).Set(otherDate);

            otherTime = (CTimeBacVal)bacVal[1];
            ((CTimeBacVal)this[1]).Set(otherTime);
        }


        /// <summary>
        /// Builds a temporary date and time from the parts and copies them into the existing
        /// children rather than replacing them, so the children keep their indices.
        /// </summary>
        public CDateTimeBacVal(uint _year, byte _month, byte _dayOfMonth, byte _dayOfWeek, byte _hour, byte _minute, byte _second, byte _hundredths)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE_TIME, true, false)
        {
            log.Warn("[CBacVal1.cpp] CDateTimeBacVal::CDateTimeBacVal(unsigned int _year,unsigned char _month,unsigned char _dayOfMonth,unsigned char _dayOfWeek,unsigned char _hour,unsigned char _minute,unsigned char _second,unsigned char _hundredths");

            ((CDateBacVal)this[0]).Set(new CDateBacVal(_year, _month, _dayOfMonth, _dayOfWeek));
            ((CTimeBacVal)this[1]).Set(new CTimeBacVal(_hour, _minute, _second, _hundredths));
        }

        /// <summary>
        /// Both parts must be non-null. They are handed to the children's Set rather than stored as
        /// children themselves.
        /// </summary>
        public CDateTimeBacVal(CDateBacVal _date, CTimeBacVal _time)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE_TIME, true, false)
        {
            log.Warn("[CBacVal1.cpp] CDateTimeBacVal::CDateTimeBacVal(CDateBacVal ,CTimeBacVal ");

            if (null == _date)
            {
                throw new ArgumentException("_date cannot be nullptr");
            }
            if (null == _time)
            {
                throw new ArgumentException("_time cannot be nullptr");
            }

            ((CDateBacVal)this[0]).Set(_date);
            ((CTimeBacVal)this[1]).Set(_time);
        }

        public CDateTimeBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE_TIME, true, false)
        {
        }

        protected override void Init()
        {
            log.Warn("[CBacVal1.cpp] CDateTimeBacVal::Init( ");

            // base.Init runs before the children are added. The date must go to index 0 and the
            // time to index 1, because every cast of this[0] and this[1] in the class depends on
            // that order.
            base.Init();
            AddChildVal(new CDateBacVal(), 0);
            AddChildVal(new CTimeBacVal(), 1);
        }

        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        //	private
        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CDateTimeBacVal));
    }
}
