/*
 * Holds a BACnet character string as a .NET string and moves it to and from native
 * property-content blocks. Native data comes in through the PropContents setter, which decodes the
 * block's UTF-8 bytes into the value. The getter does the reverse: it writes UTF-16 text with
 * WriteToLocation, then encodes it into a newly allocated UTF-8 buffer that the caller later
 * releases with FreePropContents. The text can also be set from a string, another instance or an
 * XML element's "v" attribute. Each of these paths ends in Set(string), which raises a change
 * event carrying the previous text when events are allowed.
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
    [HumanTypeName("Char String")]
    public class CCharStringBacVal : CBacVal, IStringValueContainer
    {
        /// <summary>
        /// Text held by this instance. The default constructor starts it empty, and the native
        /// setter replaces it only when it decodes a block.
        /// </summary>
        private string value;

        /// <summary>
        /// Decodes a block's UTF-8 bytes into a .NET string. MultiByteToWideChar is first called
        /// with no output buffer, which returns how many UTF-16 units the bytes need. A buffer one
        /// unit larger is then allocated so a terminator fits after them, and the second call fills
        /// it. A zero or negative length, or bytes that produce no output, give an empty string.
        /// </summary>
        public unsafe static string ConvertUTF8StringToAnsi(
                        tagBACSTAC_PROPERTY_CONTENTS* cont)
        {
            char* lpstrTo;
            int iNewLength;
            int iIndex;
            byte* lpMultiByteStr = ((byte*)cont->content);
            int iMultiByteCount = (int)cont->length;

            if (iMultiByteCount <= 0)
            {
                return "";
            }

            iNewLength = Module1.MultiByteToWideChar(65001, 0, lpMultiByteStr,
                                                 iMultiByteCount, null, 0);
            if (iNewLength == 0)
            {
                return "";
            }

            // Two bytes are allocated per UTF-16 unit. For 3 input bytes "abc", iNewLength is 3
            // and iIndex is 4, so 8 bytes are allocated and the terminator goes at index 3. When
            // the block's length includes its own zero byte, as the getter writes it, that zero is
            // also counted in iNewLength.
            iIndex = iNewLength + 1;
            lpstrTo = (char*)Module1.@new((uint)(iIndex << 1));
            lpstrTo[iNewLength] = '\0';

            Module1.MultiByteToWideChar(65001, 0, lpMultiByteStr, iMultiByteCount,
                                        lpstrTo, iNewLength);

            // new string(char*) stops at the first zero unit, so any text after an embedded zero
            // byte is dropped. The buffer is freed only after the copy is made.
            string str = new string(lpstrTo);
            Module1.delete(lpstrTo);
           
            return str;
        }

        /// <summary>
        /// Round-trips the text through ASCII, so each character outside ASCII comes back as '?'.
        /// For example, "café" becomes "caf?".
        /// </summary>
        public static string ConvertStringToAscii(string str)
        {
            return Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(str));
        }

        
        public virtual string GetString()
        {
            return value;
        }

        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacValStrings.cpp] "+
                    "CCharStringBacVal::PropContents::get(void "
                    );
                // Both blocks are allocated before the null check. baW holds value.Length + 1
                // UTF-16 units, which is exactly the room WriteToLocation needs for the text and
                // its terminator.
                tagBACSTAC_PROPERTY_CONTENTS *baC = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS));
                char* baW = (char*)Module1.@new((uint)((value.Length + 1) << 1));
                if (baC != null && baW != null)
                {
                    this.WriteToLocation(baW);

                    // A source length of -1 makes the conversion run up to and including the
                    // terminator. For "Aé" that is 1 + 2 + 1 = 4 bytes, and the same figure sizes
                    // the buffer and the second call.
                    int iLength = Module1.WideCharToMultiByte(65001, 0, baW, -1, null, 0, null, null);

                    byte *lpMultiByteStr = (byte*)Module1.@new((uint)iLength);
                    Module1.WideCharToMultiByte(65001, 0, baW, -1,
                        lpMultiByteStr, iLength, null, null);
                    // The UTF-16 scratch buffer is only needed for the conversion, so it is
                    // released here.
                    Module1.delete(baW);
                    
                    baC->datatype = base.bacType;
                    // The header owns the UTF-8 buffer, and length includes its terminating zero.
                    // It holds one element, the string.
                    baC->content = lpMultiByteStr;
                    baC->length = (uint)iLength;
                    baC->elements = 1;
                    return baC;
                    

                }
                return null;
            }
            internal set
            {
                log.Warn("[CBacValStrings.cpp] " +
                    "CCharStringBacVal::PropContents::set" +
                    "(BACSTAC_PROPERTY_CONTENTS * cont"
                    );
                // The value stays invalid unless a non-null block with a non-zero data address is
                // read; the UTF-8 text is decoded up to its terminating zero.
                this.isValid = false;
                // Inside this setter, value is the incoming block pointer, not the field; the
                // field is reached as this.value.
                if (value != null && value->content != null)
                {
                    this.value = ConvertUTF8StringToAnsi(value);
                    this.isValid = true;
                }
            }
        }
        //==============================================================
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe override bool WriteToLocation(void* location)
        {
            log.Warn("[CBacValStrings.cpp] "
                + "CCharStringBacVal::WriteToLocation(void * location"
                );
            // The destination must hold value.Length + 1 UTF-16 units. Each code unit is copied
            // as-is and a zero unit follows, so "ab" writes 6 bytes. A null destination returns
            // false and nothing is written.
            if (location == null)
            {
                return false;
            }

            for (int i = 0; i < value.Length; ++i)
            {
                ((char*)location)[i] = value[i];
            }
            
            ((char *)location)[value.Length] = '\0';
            return true;
        }
        //==================================================================
        public override uint BacStacSize
        {
            get
            {
                // Counts UTF-16 units plus one for the terminator, so "abc" gives 4. This is a
                // character count, not the UTF-8 byte length that PropContents stores.
                return (uint)(value.Length + 1);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe static bool FreePropContents(
            tagBACSTAC_PROPERTY_CONTENTS* cont)
        {
            log.Warn("[CBacValStrings.cpp] "+
                 "CCharStringBacVal::FreePropContents"+
                 "(BACSTAC_PROPERTY_CONTENTS * cont"
                 );
            // Releases a block built by the PropContents getter, freeing the content buffer first
            // and then the header. Only the char-string type and type code 7 return true; a null
            // block or any other type returns false and frees nothing. When content is null the
            // type still matches and true is returned, but neither allocation is deleted.
            if (cont != null)
            {
                int baDataType = (int)cont->datatype;
                if ( (baDataType == (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CHAR_STRING)
                        || (baDataType == 7) )
                {
                    void* bData = cont->content;
                    if ( bData != null )
                    {
                        Module1.delete(bData);

                        Module1.delete(cont);
                    }
                    return true;
                }
            }
            return false;
        }

        public override int CompareTo(object obj)
        {
            log.Warn("[CBacValStrings.cpp] " +
               "CCharStringBacVal::CompareTo(Object "
                 );
            // Only exact CCharStringBacVal instances compare, so a subclass instance gets
            // ArgumentException, and a null obj throws from GetType. Ordering uses
            // string.CompareTo, which is culture-aware.
            if (obj.GetType() == typeof(CCharStringBacVal))
            {
                CCharStringBacVal cbacval = obj as CCharStringBacVal;
                return value.CompareTo(cbacval.value);
            }
            throw (new ArgumentException("object is not a CCharStringBacVal"));
        }

        //=====================================================================
        public void Set(string val)
        {
            // The previous text is kept so the change event can report it.
            String rold = this.value;

            this.value = val;

            String mod = Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(val));

            // The value is marked valid before the event fires, so listeners already see the new
            // state.
            this.isValid = true;

            if (this.IsMofdifyEventAllowed())
            {
                this.FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, rold));
            }
        }

        public void Set(XmlNode node)
        {
            log.Warn("[CBacValStrings.cpp] " +
                "CCharStringBacVal::Set(XmlNode "
                );
            // Only the "v" attribute is read, and a missing one throws SetValueException. Going
            // through Set(string) means the change event is raised as usual.
            XmlAttribute xmlattr = (XmlAttribute)node.Attributes.GetNamedItem("v");
            if (xmlattr == null)
            {
                throw(new SetValueException("value attribute missing for " +  "<String> node"));
            }
            Set(xmlattr.Value);
        }

        internal override void Set(object val)
        {
            log.Warn("[CBacValStrings.cpp] " +
                "CCharStringBacVal::Set(Object "
               );

            // Null is rejected with an exception rather than clearing the value.
            if (val == null)
            {
                throw (new NullReferenceException());
            }
            // Matching uses the exact runtime type, so only a plain string, this class itself or
            // an XmlElement is accepted. Copying from another instance goes through Set(string)
            // and therefore fires a change event.
            Type type = val.GetType();

            if (type == typeof(string))
            {
                this.Set((string)val);
            }
            else if (type == typeof(CCharStringBacVal))
            {
                CCharStringBacVal charBAC = (CCharStringBacVal)val;
                this.Set(charBAC.value);
            }
            else if (type == typeof(XmlElement))
            {
                this.Set((XmlNode)val);
            }
            else
            {
                throw (new SetValueException("cannot set value other than string"));
            }
        }
        public string Get()
        {
            return value;
        }

        public CCharStringBacVal op_Assign(string val)
        {
            // Behaves like Set(string) and returns this so assignments can be chained.
            this.Set(val);
            return this;
        }

        public override string ToString()
        {
            return value;
        }

        public override string ExportToCSV()
        {
            // Wraps the text in braces, so "abc" becomes "{abc}". Braces inside the text are
            // written unchanged.
            String sRet = "{";
               sRet += this.value;
            return sRet + "}";
        }

        public override void ImportFromCSV(String str)
        {
            log.Warn("[CBacValStrings.cpp] " +
                "CCharStringBacVal::ImportFromCSV(String "
                );
            // Every '}' is removed and the rest is split on '{'. Exactly two parts, meaning a
            // single '{', are required: "{abc}" gives "abc", while "abc" or "{a{b}" leave the
            // value unchanged. A '}' inside the text is lost, so "{a}b}" gives "ab". Validity is
            // not touched and no change event is raised.
            string str2 = str.Replace("}", "");

            char[] delimiterchars = { '{' };
            string[] words = str2.Split(delimiterchars);

            if (words.Length == 2)
            {
                this.value = words[1];
            }
        }

        // ============================================================
        public unsafe CCharStringBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CHAR_STRING, false, true)
        {
            // The base starts the value as invalid, and the PropContents setter marks it valid
            // only if it decodes the block.
            this.PropContents = contents;
        }

        //==============================================================
        public CCharStringBacVal(CCharStringBacVal bacVal)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CHAR_STRING, bacVal.isValid, true)
        {
            // Copies both validity and text without raising a change event.
            this.value = bacVal.value;
        }

        //============================================================
        public CCharStringBacVal(string str)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CHAR_STRING, true, true)
        {
             value = str;
        }

        //=============================================================
        public CCharStringBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CHAR_STRING, true, true)
        {
            this.value = String.Empty;
        }

        //=============================================================
        static ILog log = LogManager.GetLogger(typeof(CCharStringBacVal));
    }
}
