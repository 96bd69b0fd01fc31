/*
 * Represents the BACnet null value, which carries no payload. Set accepts only null, another
 * CNullBacVal or an XML element, and it changes no state beyond firing a change event. The
 * PropContents setter checks that an incoming native block really describes a null and sets
 * validity from that. The getter builds a block with no content, CSV export is empty, import
 * ignores its input, and XMLSerialize emits a single element holding only the type code.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using log4net;
using System.Xml;

namespace BACnetModel
{
    [HumanTypeName("Null")]
    public class CNullBacVal : CBacVal
    {
        public unsafe CNullBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_NULL, false, true)
        {
            PropContents = contents;
        }

        public CNullBacVal(CNullBacVal bacVal)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_NULL, bacVal.isValid, true)
        {
        }

        public CNullBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_NULL, true, true)
        {
        }

        internal override void Set(Object val)
        {
            log.Warn("[CBacVal1.cpp] CNullBacVal::Set(Object ");
            if (val != null)
            {
                Type type = val.GetType();
                // A non-null argument of any other type throws; the accepted ones carry no data,
                // so nothing is copied.
                if ((type != typeof(CNullBacVal)) && (type != typeof(XmlElement)))
                {
                    throw new SetValueException("cannot set value other than null");
                }
            }

            if (IsMofdifyEventAllowed())
            {
                FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, null));
            }
        }

        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal1.cpp] CNullBacVal::PropContents::get(void ");
                tagBACSTAC_PROPERTY_CONTENTS* pBacVal;
                // Only the descriptor block is allocated, since a null has no payload; the caller
                // owns it.
                pBacVal = (tagBACSTAC_PROPERTY_CONTENTS*)Marshal.AllocHGlobal(sizeof(tagBACSTAC_PROPERTY_CONTENTS)).ToPointer();

                if (pBacVal == null)
                {
                    return null;
                }
                (*pBacVal).datatype = this.bacType;
                (*pBacVal).content = null;
                (*pBacVal).length = 0;
                (*pBacVal).elements = 1;

                return pBacVal;
            }

            internal set
            {
                log.Warn("[CBacVal1.cpp] CNullBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
                // The pointer is dereferenced without a null check, so callers must pass a valid
                // block. A block passes only when its type matches, its content is null and its
                // length is 0.
                if (((*value).datatype == this.bacType) && ((*value).content == null) && ((*value).length == 0))
                {
                    this.IsValid = true;

                    if (IsMofdifyEventAllowed())
                    {
                        FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, null));
                    }
                }
                else
                {
                    isValid = false;
                }
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal override unsafe bool WriteToLocation(void* location)
        {
            log.Warn("[CBacVal1.cpp] CNullBacVal::WriteToLocation(void * location");
            Int32* tmp = (Int32*)location;
            if (tmp == null)
            {
                // A null location still reports success, unlike the signed and unsigned versions;
                // otherwise four zero bytes are written.
                return true;
            }
            *tmp = 0;
            return true;
        }

        public override Int32 CompareTo(Object obj)
        {
            log.Warn("[CBacVal1.cpp] CNullBacVal::CompareTo(Object ");
            if (obj.GetType() == typeof(CNullBacVal))
            {
                // All nulls compare equal.
                return 0;
            }
            else
            {
                throw new System.ArgumentException("object is not a CNullBacVal");
            }
        }

        public override String ToString()
        {
            return "<null>";
        }

        public override String ExportToCSV()
        {
            return "";
        }

        public override void ImportFromCSV(String str)
        {
            log.Warn("[CBacVal1.cpp] CNullBacVal::ImportFromCSV(String ");
        }

        public override XmlNodeList XMLSerialize(XmlDocument doc)
        {
            XmlAttribute type_att;
            XmlNode temp_node = null;
            XmlNode ret_node = null;
            String ns = "";

            // The "list" element is only a temporary parent: the method returns its child list,
            // which holds the one "n" element, and the parent is never attached to the document.
            ret_node = doc.CreateNode(XmlNodeType.Element, ns, "list", ns);
            temp_node = doc.CreateElement("n");

            type_att = doc.CreateAttribute("t");
            type_att.Value = ((int)(this.BacStacType)).ToString();

            temp_node.Attributes.Append(type_att);

            ret_node.AppendChild(temp_node);

            return ret_node.ChildNodes;
        }
        private static ILog log = LogManager.GetLogger(typeof(CNullBacVal));
    }
}
