/*
 * Represents a GOOSE control block in the project tree, holding its data set, revision, APPID,
 * Ethernet port, source addressing and communication parameters. Persistence is reflection-driven:
 * SaveMyProperties writes each public property declared here plus Description as a
 * PropertyInternal element, and ReadMyProperties is called once per such element to set the
 * matching property back. The communication parameters travel as one pipe-separated string. After
 * properties are loaded or read, Set_GooseSourcePort retypes the source-port property to the
 * enumeration that fits the current target system, and a change of the GooseName property renames
 * the tree node.
 */
using System;
using System.Xml;


namespace _61850ConfiguratorV3.IEC61850.Class
{
    class CGoose : Basic.CBaseClass, ICloneable
    {
        /// <summary>
        /// ComParam.
        /// </summary>
        public SCL.CGSE ComParameter { get; set; }
        public string DataSet { get; set; }
        public string ConfigRevision { get; set; }
        public string Type { get; set; }
        public string AppID { get; set; }
        public byte EthernetPort { get; set; }
        public string TATLFlag { get; set; }
        public bool TATLFlagAutoDecl { get; set; }

        // Subscriber Source
        public string srcLDInst { get; set; }
        public string srcLNPrefix { get; set; }
        public string srcLNClass { get; set; }
        public string srcLNInst { get; set; }

        public CGoose()
        {
            ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_GCB.gif");
            PropertyChangedEvent += new SenderHandler(Event_PropertyChanged);
            // Starts true; ReadMyProperties overwrites it when a saved value exists.
            TATLFlagAutoDecl = true;
        }
        public void GetMyProperties(CGlobal.ENUM_61850_TARGET eTarget)
        {
            base.GetMyProperties(eTarget);
            Set_GooseSourcePort();
        }
        /// <summary>
        /// Reacts only to GooseName, and only once the object is attached to a tree node; before
        /// that Name and Text stay as they were.
        /// </summary>
        private void Event_PropertyChanged(object sender, EventArgs e, Class.Basic.CProperty cRaiseProperty)
        {
            if (cRaiseProperty.Name == "GooseName")
            {
                if (ReferenceNode != null)
                {
                    Name = GetPropertyValueByName("GooseName");
                    Text = Name;
                    ReferenceNode.Text = Name;
                    CGlobal.SetToolTipText_Server(ReferenceNode);
                }
            }
        }
        public override void ReadMyProperties(XmlNode tnNode, CGlobal.ENUM_61850_TARGET eTarget)
        {
            string sName = "";
            string sValue = null;
            System.Reflection.PropertyInfo propCGoose;

            // Each node carries one Name/Val pair; a missing Val leaves sValue null.
            foreach (XmlAttribute nAttribute in tnNode.Attributes)
            {
                if (nAttribute.Name == "Name")
                    sName = nAttribute.InnerText;
                else if (nAttribute.Name == "Val")
                    sValue = nAttribute.InnerText;
            }

            // GetProperty also searches inherited public properties; names with no matching
            // property are skipped.
            propCGoose = GetType().GetProperty(sName);

            if (propCGoose != null)
            {
                if (propCGoose.PropertyType == typeof(SCL.CGSE))
                {
                    // Inverse of the format written by SaveMyProperties: "4|1000||" gives MinTime
                    // "4", MaxTime "1000" and, having four parts, adds APPID and MAC entries with
                    // empty values. Two or three parts set only the times; fewer than two leave
                    // ComParameter unchanged.
                    string[] sParam = sValue.Split('|');
                    if (sParam.Length >= 2)
                    {
                        ComParameter = new SCL.CGSE();
                        ComParameter.MinTime = sParam[0];
                        ComParameter.MaxTime = sParam[1];
                        if (sParam.Length >= 4)
                        {
                            ComParameter.AddressList.Add(new SCL.CPType(SCL.Enum_PType.APPID, sParam[2]));
                            ComParameter.AddressList.Add(new SCL.CPType(SCL.Enum_PType.MAC_Address, sParam[3]));
                        }
                    }
                }
                else
                    propCGoose.SetValue(this, Convert.ChangeType(sValue, propCGoose.PropertyType), null);
            }

            Set_GooseSourcePort();
        }
        public override void SaveMyProperties(XmlWriter xmlWriter)
        {
            SCL.CPType cAP;
            SCL.CPType cMac;
            string sAPPIDVal;
            string sMacVal;

            // DeclaredOnly limits output to properties declared in this class; properties holding
            // null, including an unset ComParameter, are skipped.
            foreach (System.Reflection.PropertyInfo propGoose in this.GetType().GetProperties(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
            {
                if (propGoose.GetValue(this, null) != null)
                {
                    xmlWriter.WriteStartElement("PropertyInternal");
                    xmlWriter.WriteAttributeString("Name", propGoose.Name);

                    if (propGoose.PropertyType == typeof(SCL.CGSE))
                    {
                        cAP = ComParameter.AddressList.Find(x => x.Type == SCL.Enum_PType.APPID);
                        cMac = ComParameter.AddressList.Find(x => x.Type == SCL.Enum_PType.MAC_Address);

                        // A missing address entry is written as an empty field, so the value
                        // always has four pipe-separated parts.
                        sAPPIDVal = cAP == null ? string.Empty : cAP.Value.ToString();
                        sMacVal = cMac == null ? string.Empty : cMac.Value.ToString();

                        xmlWriter.WriteAttributeString("Val", ComParameter.MinTime + "|" + ComParameter.MaxTime + "|" + sAPPIDVal + "|" + sMacVal);
                    }
                    else
                        xmlWriter.WriteAttributeString("Val", propGoose.GetValue(this, null).ToString());

                    xmlWriter.WriteEndElement();
                }
            }

            // Description is not declared in this class, so the reflection loop misses it and it
            // is written here explicitly.
            xmlWriter.WriteStartElement("PropertyInternal");
            xmlWriter.WriteAttributeString("Name", "Description");
            xmlWriter.WriteAttributeString("Val", Description);
            xmlWriter.WriteEndElement();
        }
        private void Set_GooseSourcePort()
        {
            Class.Basic.CProperty cProp = GetPropertyByName("GooseSourcePort");
            if (cProp != null)
            {
                // Targets other than the listed ones keep whatever enum type the property already
                // had.
                if (CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_872 || CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_880 )
                    cProp.Value.Type = "ENUM_EthernetPort880";
                else if (CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200)
                {
                    cProp.Value.Type = "ENUM_EthernetPortPFC";
                }
                else if (CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC)
                    cProp.Value.Type = "ENUM_EthernetPort";
            }
        }
        public object Clone()
        {
            CGoose cGClone = new CGoose();
            Clone(cGClone);          

            // Copies each declared property value onto the clone after the base fields;
            // reference-typed values such as ComParameter end up shared between original and
            // clone.
            foreach (System.Reflection.PropertyInfo propMember in this.GetType().GetProperties(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
            {
                System.Reflection.PropertyInfo cProp = cGClone.GetType().GetProperty(propMember.Name);
                if (cProp.GetType() != typeof(Guid))
                {
                    cProp.SetValue(cGClone, propMember.GetValue(this, null), null);
                }
            }

            return cGClone;
        }
    }
}
