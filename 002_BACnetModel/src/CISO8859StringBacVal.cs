/*
 * Holds a BACnet ISO 8859-1 string and converts it to and from native property-content blocks of
 * single bytes. The PropContents getter allocates a header and a byte buffer, fills the buffer
 * through WriteToLocation and hands both to the caller. The setter decodes a zero-terminated byte
 * run with Latin-1. Text can also come from a string, another instance or an XML element's "v"
 * attribute, with Set(object) dispatching on the exact runtime type. String and XML paths raise a
 * change event carrying the new text when events are allowed; copying from another instance and
 * CSV import do not.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Text;

using log4net;

namespace BACnetModel
{
      [Editable(true)]
    [HumanTypeName("ISO_8859_1 String")]
    public class CISO8859StringBacVal : CBacVal, IStringValueContainer
    {
        /// <summary>
        /// Text held by this instance. It starts empty in the default constructor and is replaced
        /// by the native setter only on a successful decode.
        /// </summary>
        private string value;
        //======================================================================
        public virtual string GetString()
        {
            return value;
        }
        //======================================================================
        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacValStrings.cpp] " +
                     "CISO8859StringBacVal::PropContents::get( "
                     );

                // One byte per character plus the terminator, so "abc" needs 4 bytes. The same
                // count is stored as the block length.
                uint strLen = (uint)(value.Length + 1);

                
                tagBACSTAC_PROPERTY_CONTENTS* baC = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS));
                byte* baA = (byte *)Module1.@new(strLen);

                // Each failure path frees whichever of the two allocations succeeded before
                // returning null. On success the caller owns both the header and the byte buffer.
                if (baC != null)
                {
                    if (baA != null)
                    {
                        if (!this.WriteToLocation(baA))
                        {
                            Module1.delete(baA);
                            Module1.delete(baC);
                            return null;
                        }

                        baC->datatype = this.BacStacType;
                        baC->elements = 1;
                        baC->content = baA;
                        baC->length = strLen;
                        return baC;
                    }
                    Module1.delete(baC);
                }
                else if (baA != null)
                {
                    Module1.delete(baA);
                }
                return null;

               
            }
            internal set
            {
                log.Warn("[CBacValStrings.cpp] " +
                    "CISO8859StringBacVal::PropContents::set"+
                    "(BACSTAC_PROPERTY_CONTENTS * cont"
                    );

                // Code page 28591 is ISO 8859-1, which maps each byte to the code point of the
                // same value.
                Encoding encoding = Encoding.GetEncoding(28591);
                
                this.isValid = false;

                // Here value is the setter's block pointer and the field is this.value. The value
                // stays invalid when the pointer or its content address is null.
                if (value != null)
                {
                    void* baDataAddress = value->content;
                    if (baDataAddress != null)
                    {
                        byte* baStrOStart = (byte *)baDataAddress;
                        int baMaxLength = (int)value->length;
                        // Bytes are counted up to the first zero or the block length, whichever
                        // comes first, so a block without a terminator is still bounded. Bytes 48
                        // 69 00 with length 3 count 2 bytes and give "Hi".
                        int strLength = 0;
                        while (strLength < baMaxLength && baStrOStart[strLength] != 0)
                        {
                            ++strLength;
                        }
                        
                        this.value = new string((sbyte *)baStrOStart, 0, strLength, encoding);

                        this.isValid = true; 
                    }
                }
            }
        }
        //=============================================================
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe override bool WriteToLocation(void* location)
        {
            log.Warn("[CBacValStrings.cpp] " +
                "CISO8859StringBacVal::WriteToLocation(void * location"
                );
            // The destination needs value.Length + 1 bytes. Each character is narrowed by a cast
            // that keeps its low byte: 'é' (U+00E9) becomes 0xE9, but U+0141 becomes 0x41. A zero
            // byte ends the run, and a null destination returns false.
            if (location == null)
            {
                return false;
            }

            for (int i = 0; i < value.Length; ++i)
            {
                ((sbyte*)location)[i] = (sbyte)value[i];
            }


            ((sbyte*)location)[value.Length] = (sbyte)'\0';

            return true;
            
        }
        //==============================================================
        public override uint BacStacSize
        {
            get
            {
                // Counts bytes including the terminator, so "abc" gives 4, the same length
                // PropContents stores.
                return (uint)(this.value.Length + 1);
            }
        }
        //================================================================
        public override int CompareTo(object obj)
        {
            log.Warn("[CBacValStrings.cpp] " +
                "CISO8859StringBacVal::CompareTo(System::Object "
                 );
            // Only exact CISO8859StringBacVal instances compare, and a null obj throws from
            // GetType. Text is ordered with the culture-aware string.CompareTo.
            if (!(obj.GetType() == typeof(CISO8859StringBacVal)))
            {
                throw new ArgumentException("CISO8859StringBacVal::CompareTo:                                           "+
                                          "Given object not of type                                           "+
                                          "CISO8859StringBacVal");
            }
            return value.CompareTo(((CISO8859StringBacVal)obj).value);
        }

        //================================================================
        public void Set(CISO8859StringBacVal val)
        {
            log.Warn("[CBacValStrings.cpp] " +
                "CISO8859StringBacVal::Set(CISO8859StringBacVal "
               );
            // Copies the other instance's text and ends valid, without raising a change event.
            this.isValid = false;
            this.value = val.value;
            this.isValid = true;
        }

        public void Set(string val)
        {
            // Unlike the char-string class, the change event here carries the new text.
            this.value = val;
            this.isValid = true;
            if (IsMofdifyEventAllowed())
            {
                this.FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, val));
            }
        }

        public void Set(XmlNode node)
        {
            log.Warn("[CBacValStrings.cpp] " +
                "CISO8859StringBacVal::Set(XmlNode "
                );

            // A missing "v" attribute throws SetValueException. Otherwise the text is stored,
            // marked valid and announced just as Set(string) would.
            XmlAttribute xmlattr = (XmlAttribute)node.Attributes.GetNamedItem("v");
            string str;
            if (xmlattr == null)
            {
                throw new SetValueException("value attribute missing for " +
                    "<ISO8859 String> node");
            }

            str = xmlattr.Value;

            this.value = str;
            this.isValid = true;
            if (IsMofdifyEventAllowed())
            {
                this.FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, str));
            }
        }

        internal override void Set(object val)
        {
            log.Warn("[CBacValStrings.cpp] " +
                "CISO8859StringBacVal::Set(Object "
               );

            // A null argument marks the value invalid but leaves the text in place. Other
            // arguments are matched on exact type, so a subclass of an accepted type falls through
            // to SetValueException.
            if (val == null)
            {
                this.isValid = false;
            }
            else
            {
                Type type = val.GetType();

                if (type == typeof(string))
                {
                    this.Set((string)val);
                }
                else if (type == typeof(CISO8859StringBacVal))
                {
                    this.Set((CISO8859StringBacVal)val);
                }
                else if (type == typeof(XmlElement))
                {
                    this.Set((XmlNode)val);
                }
                else
                {
                    throw new SetValueException("cannot set value other than string");
                }
            }
        }

        public string Get()
        {
            return value;
        }
        //================================================================


        public CISO8859StringBacVal op_Assign(string val)
        {
            // Repeats the steps of Set(string) inline and returns this for chaining.
            this.value = val;
            this.isValid = true;
            if (IsMofdifyEventAllowed())
            {
                this.FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, val));
            }
            return this;
        }

        public override string ToString()
        {
            // Round-trips the text through Latin-1, so characters outside it come back as '?'. For
            // example, "Łódź" becomes "?ód?".
            Encoding encoding = Encoding.GetEncoding(28591);
            byte[] bytes = encoding.GetBytes(this.value);

            return encoding.GetString(bytes);
        }

        public override string ExportToCSV()
        {
            // Wraps the text in braces, so "abc" becomes "{abc}".
            String sRet = "{";
            sRet += this.value;
            return sRet + "}";
        }

        public override void ImportFromCSV(String str)
        {
            log.Warn("[CBacValStrings.cpp] " +
                "CISO8859StringBacVal::ImportFromCSV(String "
                );
            // Strips every '}' and splits on '{'. Only input with a single '{' sets the value, so
            // "{abc}" gives "abc" and anything else is ignored. No change event is raised.
            string str2 = str.Replace("}", "");

            char[] delimiterchars = { '{' };
            string[] words = str2.Split(delimiterchars);

            if (words.Length == 2)
            {
                this.value = words[1];
            }
        }
        //=============================================================
        public unsafe CISO8859StringBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ISO_8859_1_STRING, false, true)
        {
            // The base starts the value as invalid, and the setter marks it valid only after
            // decoding a block.
            this.PropContents = contents;
        }
        //==========================================================
        public CISO8859StringBacVal(CISO8859StringBacVal bacVal)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ISO_8859_1_STRING, bacVal.isValid, true)
        {
            // Copies validity and text without raising an event.
            this.value = bacVal.value;
        }

        //=======================================================
        public CISO8859StringBacVal(string str)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ISO_8859_1_STRING, true, true)
        {
             value = str;
        }
        //===========================================================
        public CISO8859StringBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ISO_8859_1_STRING, true, true)
            {
                this.value = String.Empty;
            }
       // =============================================================
        static ILog log = LogManager.GetLogger(typeof(CISO8859StringBacVal));
    }
}
