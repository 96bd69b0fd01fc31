/*
 * Attributes of the catalogue's XML are written and read here in culture-independent form. A
 * writer call with a null value leaves the attribute out, and each reader turns a missing
 * attribute back into the type's default, so null, 0, false and default(DateTime) survive a
 * write-then-read. Enums and other non-bool, non-double, non-DateTime values are written through
 * Convert.ToString, so ReadAttributeEnum and ReadAttributeVersion parse exactly the text that
 * WriteAttribute produced.
 */
using System;
using System.Globalization;
using System.Xml;

namespace Galtarel.Gui.ResourceData
{
    /// <summary>
    /// Reads and writes the attributes of the catalogue's XML form in the invariant culture. A missing
    /// attribute reads as the type's default (null for strings and versions).
    /// </summary>
    internal static class XmlWriterHelper
    {
        public static void WriteAttribute(this XmlWriter xw, string name, object value)
        {
            // Skipping the attribute, rather than writing an empty one, is what lets the readers
            // report a default for it.
            if (value == null)
            {
                return;
            }
            string text;
            // XmlConvert gives "true"/"false" and round-trippable double text; RoundtripKind keeps
            // the DateTime's kind (UTC, local or unspecified) in the text.
            if (value is bool) text = XmlConvert.ToString((bool)value);
            else if (value is double) text = XmlConvert.ToString((double)value);
            else if (value is DateTime) text = XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
            else text = Convert.ToString(value, CultureInfo.InvariantCulture);
            xw.WriteAttributeString(name, text);
        }

        public static string ReadAttributeString(this XmlReader xr, string name)
        {
            return xr.GetAttribute(name);
        }

        public static int ReadAttributeInt32(this XmlReader xr, string name)
        {
            string text = xr.GetAttribute(name);
            // Text that is present but not a valid Int32 throws from XmlConvert instead of falling
            // back to 0.
            return text == null ? 0 : XmlConvert.ToInt32(text);
        }

        public static bool ReadAttributeBool(this XmlReader xr, string name)
        {
            string text = xr.GetAttribute(name);
            return text != null && XmlConvert.ToBoolean(text);
        }

        public static double ReadAttributeDouble(this XmlReader xr, string name)
        {
            string text = xr.GetAttribute(name);
            return text == null ? 0d : XmlConvert.ToDouble(text);
        }

        public static Version ReadAttributeVersion(this XmlReader xr, string name)
        {
            string text = xr.GetAttribute(name);
            return text == null ? null : new Version(text);
        }

        public static DateTime ReadAttributeDateTime(this XmlReader xr, string name)
        {
            string text = xr.GetAttribute(name);
            return text == null ? default(DateTime) : XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
        }

        public static T ReadAttributeEnum<T>(this XmlReader xr, string name) where T : struct
        {
            string text = xr.GetAttribute(name);
            // Enum.Parse is case-sensitive here and also accepts numeric text, such as the number
            // an undefined enum value writes.
            return text == null ? default(T) : (T)Enum.Parse(typeof(T), text);
        }
    }
}
