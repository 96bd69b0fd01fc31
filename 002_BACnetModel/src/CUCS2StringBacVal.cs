/*
 * Holds a BACnet UCS-2 string and writes it to native property-content blocks of 16-bit units. The
 * PropContents getter allocates a header and a buffer of two bytes per character plus a two-byte
 * terminator, fills it through WriteToLocation and returns both to the caller. Text is set from a
 * string, another instance or an XML element's "v" attribute, with Set(object) dispatching on the
 * exact runtime type. String and XML paths raise a change event carrying the new text. ToHexArray
 * gives a separate byte form of the text with the high byte first.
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
    [HumanTypeName("UCS_2 String")]
    public class CUCS2StringBacVal : CBacVal, IStringValueContainer
     {
         /// <summary>
         /// Text held by this instance. It starts empty in the default constructor.
         /// </summary>
         private string value;

         //=================================================================
         protected byte[] ToHexArray()
         {
             // Returns two bytes per character with the high byte first, so "A" gives 00 41 and
             // "é" gives 00 E9. A null value returns null rather than an empty array.
             byte[] res;

             if (this.value == null)
             {
                 return null;
             }

             res = new byte[(value.Length) << 1];

             int index;
             short num;
             char[] chArray = this.value.ToCharArray();
             for (index = 0; index < chArray.Length; ++index)
             {
                 // The char is read as a 16-bit number. Shifting right by 8 gives its high byte,
                 // and the byte cast keeps its low byte.
                 num = (short)chArray[index];
                 res[index << 1] = (byte)(num >> 8);
                 res[(index << 1) + 1] = (byte)num;
             }

             return res; 
         }
         //=========================================================
         public virtual string GetString()
         {
             return value;
         }
         //=============================================================
         public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
         {
             get
             {
                 log.Warn("[CBacValStrings.cpp] " +
                     "CUCS2StringBacVal::PropContents::get( "
                     );

                 // Two bytes per character plus a two-byte terminator, so "AB" gives 6. This count
                 // is also stored as the block length.
                 uint strLen = (uint)(value.Length * 2 + 2);

                 tagBACSTAC_PROPERTY_CONTENTS* baC = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS));
                 // strLen is always even, so shifting it right and back left leaves it unchanged.
                 ushort* baA = (ushort*)Module1.@new(strLen >> 1 << 1);

                 // Each failure path frees whichever allocation succeeded before returning null.
                 // On success the caller owns the header and the buffer.
                 if (baC != null)
                 {
                     if (baA != null)
                     {
                         if (!this.WriteToLocation( baA))
                         {
                             Module1.delete(baA);
                             Module1.delete(baC);
                             return null;
                         }
                         baC->datatype = BacStacType;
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
         }
         //=============================================================
         [return: MarshalAs(UnmanagedType.U1)]
         internal unsafe override bool WriteToLocation(void* location)
         {
             log.Warn("[CBacValStrings.cpp] " +
                 "CUCS2StringBacVal::WriteToLocation(void * location"
                 );
             if (location == null)
             {
                 return false;
             }

             // Copies each UTF-16 unit in the machine's native byte order, unlike ToHexArray's
             // fixed high-byte-first order, and then writes a zero unit. The destination needs
             // value.Length + 1 units, and a null destination returns false.
             for (int i = 0; i < value.Length; ++i)
             {
                 ((Char*)location)[i] = value[i];
             }


             ((Char*)location)[value.Length] = '\0';
             return true;
         }
         //==============================================================
         public override uint BacStacSize
         {
             get
             {
                 // Counts bytes including the two-byte terminator, so "AB" gives 6, the same
                 // length PropContents stores.
                 return (uint)(this.value.Length * 2 + 2);
             }
         }

         public override int CompareTo(object obj)
         {
             log.Warn("[CBacValStrings.cpp] " +
                "CUCS2StringBacVal::CompareTo(System::Object "
                 );
             // Only exact CUCS2StringBacVal instances compare, and a null obj throws from GetType.
             // Ordering uses the culture-aware string.CompareTo.
             if (!(obj.GetType() == typeof(CUCS2StringBacVal)))
             {
                 throw (new ArgumentException("CUCS2StringBacVal::CompareTo: " +
                         "Given object not of type CUCS2StringBacVal")
                         );
             }
             return value.CompareTo(((CUCS2StringBacVal)obj).value);
         }
         //================================================================
         public void Set(CUCS2StringBacVal val)
         {
             log.Warn("[CBacValStrings.cpp] " +
                 "CUCS2StringBacVal::Set(CUCS2StringBacVal "
                );
             // Copies the other instance's text and ends valid, with no change event.
             this.isValid = false;
             this.value = val.value;
             this.isValid = true;
         }

         public void Set(string val)
         {
             // The change event carries the new text.
             value = val;
             isValid = true;
             if (IsMofdifyEventAllowed())
             {
                 FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, val));
             }
         }

         public void Set(XmlNode node)
         {
             log.Warn("[CBacValStrings.cpp] " +
                 "CUCS2StringBacVal::Set(XmlNode "
                 );

             // A missing "v" attribute throws SetValueException. Otherwise the text is stored,
             // marked valid and announced as in Set(string).
             XmlAttribute xmlattr = (XmlAttribute)node.Attributes.GetNamedItem("v");
             string str;
             if (xmlattr == null)
             {
                 throw new SetValueException("value attribute missing for " +
                     "<UCS2 String> node");
             }

             str = xmlattr.Value;

             this.value = str;
             this.isValid = true;
             if (this.IsMofdifyEventAllowed())
             {
                 FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, str));
             }
         }

         internal override void Set(object val)
         {
             log.Warn("[CBacValStrings.cpp] " +
                "CUCS2StringBacVal::Set(Object "
                );

             // Null marks the value invalid but keeps the old text. Exact type matching sends a
             // subclass of an accepted type to SetValueException.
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
                 else if (type == typeof(CUCS2StringBacVal))
                 {
                     this.Set((CUCS2StringBacVal)val);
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


         public CUCS2StringBacVal op_Assign(string val)
         {
             // Repeats Set(string) inline and returns this for chaining.
             this.value = val;
             this.isValid = true;
             if (IsMofdifyEventAllowed())
             {
                 FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, val));
             }
             return this;
         }

         public override string ToString()
         {
             // Round-trips the text through UTF-16 with UnicodeEncoding, so well-formed text comes
             // back unchanged.
             UnicodeEncoding encoding = new UnicodeEncoding();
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
                 "CUCS2StringBacVal::ImportFromCSV(String "
                 );
             // Strips every '}' and splits on '{'. The value changes only when there is exactly
             // one '{', and no event is raised.
             string str2 = str.Replace("}", "");

             char[] delimiterchars = { '{' };
             string[] words = str2.Split(delimiterchars);

             if (words.Length == 2)
             {
                 this.value = words[1];
             }
         }
         //==========================================================
         public unsafe CUCS2StringBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
             : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_UCS_2_STRING, false, true)
         {
             // Starts invalid and assigns the block through PropContents. This class overrides
             // only the getter, so the assignment uses the setter inherited from the base.
             this.PropContents = contents;
         }


         //===========================================================
         public CUCS2StringBacVal(CUCS2StringBacVal bacVal)
             : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_UCS_2_STRING, bacVal.isValid, true)
         {
             // Copies validity and text without raising an event.
             this.value = bacVal.value;
         }

         //=============================================================
         public CUCS2StringBacVal(string str)
             : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_UCS_2_STRING, true, true)
         {
             value = str;
         }

         //==============================================================
         public CUCS2StringBacVal()
             : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_UCS_2_STRING, true, true)
         {
             this.value = String.Empty;
         }
         //================================================================
         static ILog log = LogManager.GetLogger(typeof(CUCS2StringBacVal));
     }
}
