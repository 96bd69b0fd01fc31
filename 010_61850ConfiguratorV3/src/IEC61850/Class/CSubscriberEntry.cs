/*
 * Holds one subscribed data attribute: its position, its MMS and structure types, its variable
 * binding, and its reference parts, which are split into IED, logical device, logical node, DO and
 * DA names. It is stored in XML as PropertyInternal elements with Name and Val attributes, and
 * read back one element at a time through reflection. Clone copies an entry through the inherited
 * Clone(target) overload.
 */
using System;
using System.Xml;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.IEC61850.Class
{
    class CSubscriberEntry : CBaseClass, ICloneable
    {
        public int Position { get; set; }
        public string Varname { get; set; }
        public bool AutoDeclare { get; set; }
        public string StructType { get; set; }
        public string DataTypeMMS { get; set; }
        public string DataType { get; set; }
        public string ReferenceName { get; set; }
        public string IEDName { get; set; }
        public string LDInst { get; set; }
        public string LNPrefix { get; set; }
        public string LNClass { get; set; }
        public string LNInst { get; set; }
        public string DOName { get; set; }
        public string DAName { get; set; }
        public string EnumType { get; set; }

        public string BoundReferenceName { get; set; }

        /// <summary>
        /// cDSEntry is dereferenced, so it must not be null. Varname, AutoDeclare and
        /// BoundReferenceName are not set here; Varname stays null and AutoDeclare stays false
        /// until they are set.
        /// </summary>
        public CSubscriberEntry(int iPosition, string sStructType, string sDataTypeMMS, string sDataType, string sReferenceName, string sName, CDataSetEntry cDSEntry, string sIEDName, string sDAName, string sEnumType)
        {
            Position = iPosition;
            StructType = sStructType;
            DataTypeMMS = sDataTypeMMS;
            DataType = sDataType;
            ReferenceName = sReferenceName;
            Name = sName;
            IEDName = sIEDName;
            LDInst = cDSEntry.LogicalDeviceInstance;
            LNPrefix = cDSEntry.LogicalNodePrefix;
            LNClass = cDSEntry.LogicalNodeClass;
            LNInst = cDSEntry.LogicalNodeInstance;
            DOName = cDSEntry.DOName;
            DAName = sDAName;
            EnumType = sEnumType;
        }

        public CSubscriberEntry()
        {
        }

        /// <summary>
        /// Sets a single property from one node. The last Name and Val attributes win, and a
        /// missing Val leaves the value null. GetProperty looks up public properties by exact name,
        /// inherited ones included; an unknown name changes nothing. Convert.ChangeType turns the
        /// text into the property's type, so "True" becomes a bool and "3" becomes an int.
        /// </summary>
        public override void ReadMyProperties(XmlNode tnNode, CGlobal.ENUM_61850_TARGET eTarget)
        {
            string sPropName = "";
            string sPropValue = null;

            foreach (XmlAttribute XmlAttrib in tnNode.Attributes)
            {
                // process attributes
                if (XmlAttrib.Name == "Name")
                {
                    sPropName = XmlAttrib.InnerText;
                }
                else if (XmlAttrib.Name == "Val")
                {
                    sPropValue = XmlAttrib.InnerText;
                };
            };

            System.Reflection.PropertyInfo prop = GetType().GetProperty(sPropName);
            if (prop != null)
                prop.SetValue(this, Convert.ChangeType(sPropValue, prop.PropertyType), null);
        }

        /// <summary>
        /// DeclaredOnly limits the output to the properties declared on this class. Properties that
        /// are null are skipped, so they stay null after a reload. Values are written with
        /// ToString, so a bool is saved as "True" or "False", which ReadMyProperties parses back.
        /// </summary>
        public override void SaveMyProperties(XmlWriter xmlWriter)
        {
            foreach (System.Reflection.PropertyInfo prop in this.GetType().GetProperties((System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly)))
            {
                if (prop.GetValue(this, null) != null)
                {
                    xmlWriter.WriteStartElement("PropertyInternal");
                    xmlWriter.WriteAttributeString("Name", prop.Name);
                    xmlWriter.WriteAttributeString("Val", prop.GetValue(this, null).ToString());
                    xmlWriter.WriteEndElement();
                };
            };
        }

        /// <summary>
        /// Starts from the parameterless constructor and leaves the copying to the inherited
        /// Clone(target) overload.
        /// </summary>
        public object Clone()
        {
            CSubscriberEntry cRet = new CSubscriberEntry();
            Clone(cRet);
            return cRet;
        }
    }
}
