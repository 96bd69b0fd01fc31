/*
 * Holds a BACnet time as four bytes, hour, minute, second and hundredths, where 255 in any field
 * means unspecified and is shown as "*". Text in the form "hh:mm:ss.hh" enters through
 * Set(string), which the XML and object overloads also route through, and ToString writes the same
 * form back. The native form is a 4-byte buffer in that field order behind a 16-byte header, read
 * by the PropContents setter and written by WriteToLocation. Set(string) and Set(object) raise a
 * change event when IsMofdifyEventAllowed permits.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;

namespace BACnetModel
{
    [Editable(true)]
    [HumanTypeName("Time")]
    public class CTimeBacVal : CBacVal
    {
        /// <summary>
        /// Each field holds 0 to 255. The IsValid checks limit real values to 0-23, 0-59, 0-59 and
        /// 0-99, and 255 is the wildcard.
        /// </summary>
        private byte hour;
        private byte minute;
        private byte second;
        private byte hundredths;

        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal1.cpp] CTimeBacVal::PropContents::get(void ");

                // Same 16-byte header as the other values here, with payload size 4 at offset 8
                // and a 4-byte payload filled by WriteToLocation. The caller is left holding both
                // allocations.
                IntPtr pPropCont = Marshal.AllocHGlobal(16);
                IntPtr pTimeNultVal = Marshal.AllocHGlobal(4);

                if (pPropCont != IntPtr.Zero && pTimeNultVal != IntPtr.Zero)
                {
                    WriteToLocation((void*)pTimeNultVal);

                    Marshal.WriteInt32(pPropCont, (int)(bacType));
                    Marshal.WriteIntPtr(pPropCont, 4, pTimeNultVal);
                    Marshal.WriteInt32(pPropCont, 8, 4);
                    Marshal.WriteInt32(pPropCont, 12, 1);

                    return (tagBACSTAC_PROPERTY_CONTENTS*)pPropCont;
                }

                return null;
            }

            internal set
            {
                log.Warn("[CBacVal1.cpp] CTimeBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");

                // The value becomes invalid first. It is marked valid only when a non-null header
                // has a non-zero payload address at offset 4 and a type code at offset 0 equal to
                // this value's type; otherwise the previous time fields stay as they were.
                isValid = false;

                if (value != null)
                {
                    int baddr = Marshal.ReadInt32((IntPtr)value, 4);
                    if (baddr != 0 && Marshal.ReadInt32((IntPtr)value, 0) == (int)bacType)
                    {
                        IntPtr pTimeNultVal = new IntPtr(baddr);

                        // Bytes are read in the order WriteToLocation writes them: hour, minute,
                        // second, hundredths.
                        hour = Marshal.ReadByte(pTimeNultVal);
                        minute = Marshal.ReadByte(pTimeNultVal, 1);
                        second = Marshal.ReadByte(pTimeNultVal, 2);
                        hundredths = Marshal.ReadByte(pTimeNultVal, 3);

                        isValid = true;
                    }
                }
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal override unsafe bool WriteToLocation(void* location)
        {
            log.Warn("[CBacVal1.cpp] CTimeBacVal::WriteToLocation(void * location");

            if (location == null)
            {
                return (false);
            }

            // The target must hold at least four bytes. No range check is made, so a wildcard 255
            // is written as it is.
            Marshal.WriteByte((IntPtr)location, hour);
            Marshal.WriteByte((IntPtr)location, 1, minute);
            Marshal.WriteByte((IntPtr)location, 2, second);
            Marshal.WriteByte((IntPtr)location, 3, hundredths);

            return (true);
        }

        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        //	public
        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        public byte Hour
        {
            get
            {
                return hour;
            }
            // The setters store any byte without validation and raise no change event, unlike Set.
            set
            {
                hour = value;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsValidHour(int hour)
        {
            // 255 passes as the wildcard. A value such as 24 fails, and Set(string) then leaves
            // the hour at 255 instead of storing it.
            return ((hour == 255) || ((hour >= 0) && (hour <= 23)));
        }

        public byte Minute
        {
            get
            {
                return minute;
            }
            set
            {
                minute = value;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsValidMinute(int minute)
        {
            return ((minute == 255) || ((minute >= 0) && (minute <= 59)));
        }

        public byte Second
        {
            get
            {
                return second;
            }
            set
            {
                second = value;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsValidSecond(int second)
        {
            return ((second == 255) || ((second >= 0) && (second <= 59)));
        }


        public byte Hundredths
        {
            get
            {
                return hundredths;
            }
            set
            {
                hundredths = value;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsValidHundredths(int hundredths)
        {
            return ((hundredths == 255) || ((hundredths >= 0) && (hundredths <= 99)));
        }

        public void Set(string str)
        {
            string[] splitter = null;

            log.Warn("[CBacVal1.cpp] CTimeBacVal::Set(String ");

            // Resets all four fields to 255 and marks the value valid before parsing, then splits
            // on ':', '.' and '-'. A part of "*" or "**" keeps its field at 255, and a number
            // outside the field's range is dropped the same way. Missing trailing parts become 0,
            // not 255: "12:30" gives 12, 30, 0, 0, "*:30:*.5" gives 255, 30, 255, 5, and "25-10"
            // gives 255, 10, 0, 0. Parts after the fourth are ignored, and empty text yields one
            // empty part that byte.Parse rejects.
            isValid = true;

            hour = 255;
            minute = 255;
            second = 255;
            hundredths = 255;

            try
            {
                char[] splitchars = new char[3] { ':', '.', '-' };
                splitter = str.Split(splitchars);

                if (splitter.Length >= 1)
                {
                    if ((splitter[0] != "**") && (splitter[0] != "*"))
                    {
                        // byte.Parse throws on text that is not a number or on values above 255.
                        // The catch block below turns that into a OblerioAppException, but the
                        // fields already reset stay at 255.
                        int tmpHour = byte.Parse(splitter[0]);
                        if (IsValidHour(tmpHour))
                        {
                            hour = (byte)tmpHour;
                        }
                    }
                }

                if (splitter.Length >= 2)
                {
                    if ((splitter[1] != "**") && (splitter[1] != "*"))
                    {
                        int tmpMinute = byte.Parse(splitter[1]);
                        if (IsValidMinute(tmpMinute))
                        {
                            minute = (byte)tmpMinute;
                        }
                    }
                }
                else if (splitter.Length < 2)
                {
                    // Reached only when there is a single part, so a bare hour such as "7" becomes
                    // 07:00:00.00.
                    minute = 0;
                }

                if (splitter.Length >= 3)
                {
                    if ((splitter[2] != "**") && (splitter[2] != "*"))
                    {
                        int tmpSecond = byte.Parse(splitter[2]);
                        if (IsValidSecond(tmpSecond))
                        {
                            second = (byte)tmpSecond;
                        }
                    }
                }
                else if (splitter.Length < 3)
                {
                    second = 0;
                }

                if (splitter.Length >= 4)
                {
                    if ((splitter[3] != "**") && (splitter[3] != "*"))
                    {
                        int tmpHundredths = byte.Parse(splitter[3]);
                        if (IsValidHundredths(tmpHundredths))
                        {
                            hundredths = (byte)tmpHundredths;
                        }
                    }
                }
                else if (splitter.Length < 4)
                {
                    hundredths = 0;
                }
            }
            catch (Exception ex)
            {
                Exception error = ex;
                throw new OblerioAppException("Time in wrong format.\r\n(" + error.Message + ")");
            }
            finally
            {
                // This runs whether or not parsing threw, so listeners are told of a change even
                // for rejected text. At that point the fields may hold partly parsed values beside
                // wildcards.
                if (IsMofdifyEventAllowed())
                {
                    FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, null));
                }
            }
        }

        public void Set(XmlNode node)
        {
            OblerioAppException rateException = null;

            log.Warn("[CBacVal1.cpp] CTimeBacVal::Set(XmlNode ");
            // Reads the time text from the v attribute, and a missing attribute throws
            // SetValueException. Parse failures do not propagate: the message and the node's XML
            // go to CComm.Msg and the method returns. The fields stay as Set(string) left them,
            // and the value stays marked valid.
            XmlAttribute valattrStr = (XmlAttribute)node.Attributes.GetNamedItem("v");

            if (valattrStr == null)
            {
                throw new SetValueException("value attribute missing for <Real> node");
            }

            try
            {
                Set(valattrStr.Value);
            }
            catch (OblerioAppException ex)
            {
                rateException = ex;
                CComm.Msg(this, rateException.Message + "\n" + node.OuterXml);
                return;
            }
        }

        internal override void Set(object val)
        {
            log.Warn("[CBacVal1.cpp] CTimeBacVal::Set(Object ");

            if (val == null)
            {
                throw new NullReferenceException();
            }

            // Exact runtime types choose the branch, and a CTimeBacVal source has its four fields
            // and its validity copied. The event below fires after any branch that does not throw.
            // A string that parses, or any XmlElement that passes the v check, has already raised
            // one event in Set(string), so it raises a second here.
            if (val.GetType() == typeof(CTimeBacVal))
            {
                CTimeBacVal other = (CTimeBacVal)val;

                this.hour = other.hour;
                this.minute = other.minute;
                this.second = other.second;
                this.hundredths = other.hundredths;

                this.isValid = other.IsValid;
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
                throw new ArgumentException("Object is not string or CTimeBacVal");
            }


            if (IsMofdifyEventAllowed())
            {
                FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, null));
            }
        }

        public override int CompareTo(Object obj)
        {
            log.Warn("[CBacVal1.cpp] CTimeBacVal::CompareTo(Object ");

            // Compares field by field from hour to hundredths on the raw bytes, so the wildcard
            // 255 sorts after every concrete value. For example "*:00:00.00" against "23:00:00.00"
            // gives a positive result. A null obj throws NullReferenceException.
            if (obj.GetType() == typeof(CTimeBacVal))
            {
                int comphour, compMinute, compSecond, compHundredths;

                CTimeBacVal other = obj as CTimeBacVal;

                comphour = hour.CompareTo(other.hour);

                if (comphour == 0)
                {
                    compMinute = minute.CompareTo(other.minute);

                    if (compMinute == 0)
                    {
                        compSecond = second.CompareTo(other.second);

                        if (compSecond == 0)
                        {
                            compHundredths = hundredths.CompareTo(other.hundredths);

                            return compHundredths;
                        }
                        else
                        {
                            return compSecond;
                        }
                    }
                    else
                    {
                        return compMinute;
                    }
                }
                else
                {
                    return comphour;
                }
            }
            else
            {
                throw new ArgumentException("Object is not CTimeBacVal");
            }
        }

        public override string ToString()
        {
            string strHour, strMinute, strSecond, strHundredths;

            // Each field becomes two digits, or "*" when it is 255. Hour 9, minute 5, second 255
            // and hundredths 0 give "09:05:*.00", which Set(string) parses back to the same four
            // bytes.
            if (hour != 255)
            {
                strHour = String.Format("{0:D2}", hour);
            }
            else
            {
                strHour = "*";
            }
            if (minute != 255)
            {
                strMinute = String.Format("{0:D2}", minute);
            }
            else
            {
                strMinute = "*";
            }
            if (second != 255)
            {
                strSecond = String.Format("{0:D2}", second);
            }
            else
            {
                strSecond = "*";
            }
            if (hundredths != 255)
            {
                strHundredths = String.Format("{0:D2}", hundredths);
            }
            else
            {
                strHundredths = "*";
            }
            return String.Format("{0}:{1}:{2}.{3}", strHour,strMinute,strSecond,strHundredths);
        }

        public override string ExportToCSV()
        {
            // Wraps ToString in braces, for example "{09:05:*.00}".
            string export = "{";
            export = String.Concat(export, this.ToString());
            return String.Concat(export, "}");
        }

        public override void ImportFromCSV(string str)
        {
            log.Warn("[CBacVal1.cpp] CTimeBacVal::ImportFromCSV(String ");

            // Removing '}' and splitting on '{' turns "{09:05:*.00}" into "" and "09:05:*.00". Any
            // other part count is ignored and leaves the value unchanged.
            string[] splitter = str.Replace("}", "").Split(new char[] { '{' });

            if (splitter.Length == 2)
            {
                Set(splitter[1]);
            }
        }


        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        //	Ctor's + Init
        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        public unsafe CTimeBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_TIME, false, true)
        {
            // The base call marks the value invalid, and the PropContents setter marks it valid
            // only when the native contents pass its checks.
            PropContents = contents;
        }

        public CTimeBacVal(byte _hour, byte _minute, byte _second, byte _hundredths)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_TIME, true, true)
        {
            log.Warn("[CBacVal1.cpp] CTimeBacVal::CTimeBacVal(unsigned char _hour,unsigned char _minute,unsigned char _second,unsigned char _hundredths");

            // Stores the four bytes without range checks; the base call has already marked the
            // value valid.
            hour = _hour;
            minute = _minute;
            second = _second;
            hundredths = _hundredths;
        }

        /// <summary>
        /// The fields start at zero, so a default value reads "00:00:00.00".
        /// </summary>
        public CTimeBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_TIME, true, true)
        {
        }

        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        //	static
        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CTimeBacVal));
    }
}
