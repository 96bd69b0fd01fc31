/*
 * Holds the settings of one GOOSE control block and converts them between three forms: generated
 * structured-text lines, the tool's own project XML, and SCL GSEControl elements. The Load methods
 * fill the public fields from an XmlNode, the Save methods write those fields back, and the
 * Create_ methods build code text from them. The declaration line names an instance "fb" plus
 * sName, and the init lines take ADR(LLN0.fb...) with the same name, so both must be produced from
 * the same sName. The global CGlobal.gsCurrentEdition changes what Create_CodeForElreViaV3 and
 * SaveDataToSCL emit.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

namespace IEC61850Konfigurator
{
    /// <summary>
    /// Callers read and write all settings through public fields. Numeric settings are kept as
    /// strings and are pasted into generated code exactly as stored, with no parsing or range
    /// check.
    /// </summary>
    public class CgooseBlock
    {
        /// <summary>
        /// Every generated code line starts with this tab.
        /// </summary>
        private const string C_TAB = "\t";

        public string sName = "GOOSEControlBlock";
        public string sDescription = "";
        public bool xEnabled = true;
        public string sConfigRev = "0";
        public string sDataSet = "";
        /// <summary>
        /// Stored with dashes; both code generators remove them, so "01-0C-CD-01-00-00" becomes
        /// '010CCD010000' in the Addr field.
        /// </summary>
        public string sMAC = "01-0C-CD-01-00-00";
        /// <summary>
        /// Emitted as the quoted GoID and as the SCL appID attribute; this is a separate value from
        /// sAppl_ID, which becomes the numeric APPID inside DstAddress.
        /// </summary>
        public string sApplicationID = "GoCBRef";
        public bool xSubscriber = false;
        public bool xNdsCom = false;
        /// <summary>
        /// Pasted as dwMaxTime/dwMinTime; the project XML loader also reads an "IntgPd" element
        /// into sMaxTime.
        /// </summary>
        public string sMaxTime = "8000";
        public string sMinTime = "500";

        public bool xVLANActive = false;
        public string sVLAN_ID = "0";
        public string sVLAN_Prio = "4";
        public string sAppl_ID = "0";
        public bool xPortX9 = false;

        public string sType = "GOOSE";
        /// <summary>
        /// Create_CodeForElreViaV3 expects 12 hex characters with no separators here; any other
        /// length makes it use its default byte list.
        /// </summary>
        public string sSrcMAC = "";

        public int nSrcMasterIx = 0;

        /// <summary>
        /// Only the project XML load and save use this list; the SCL methods neither fill nor write
        /// it.
        /// </summary>
        public List<CGooseSubscriberNameList> glSubsNameList = new List<CGooseSubscriberNameList>();

        #region Code Generation
        /// <summary>
        /// Writes the block's declaration line: instance name, padding from CGlobal.GetTab, then an
        /// initializer built from the fields. Booleans become TRUE/FALSE. Unlike the V3 generator,
        /// this one always includes xUsePortX9 and dwMinTime, whatever the edition.
        /// </summary>
        public void Create_CodeForElreVia(StreamWriter FileWriter)
        {
            // The line begins with the type part, so "fb<name>" plus padding placed in front of it
            // gives "fb<name> : IEC61850_CDC_GoCB := (...);".
            string sLine = ": IEC61850_CDC_GoCB := (";

            sLine += "GoEna := " + (xEnabled == true ? "TRUE" : "FALSE") + ",";
            sLine += "xUsePortX9 := " + (xPortX9 == true ? "TRUE" : "FALSE") + ",";
            sLine += " GoID := '" + sApplicationID + "',";
            sLine += " xVLANActive := " + (xVLANActive == true ? "TRUE" : "FALSE") + ",";
            sLine += " NdsCom := " + (xNdsCom == true ? "TRUE" : "FALSE") + ",";
            sLine += " ConfRev := " + sConfigRev + ",";
            sLine += " dwMaxTime := " + sMaxTime + ",";
            sLine += " dwMinTime := " + sMinTime + ",";
            sLine += " DstAddress := (";
            sLine += "Addr := '" + sMAC.Replace("-", "") + "',";
            sLine += " PRIORITY := " + sVLAN_Prio + ",";
            sLine += " VID := " + sVLAN_ID + ",";
            sLine += " APPID := " + sAppl_ID;
            sLine += "));";


            // Spaces in sName become "_" so the instance name "fb..." forms a single identifier;
            // Create_InitCodeForElreVia uses the same replacement so ADR(LLN0.fb...) refers to
            // this instance.
            FileWriter.WriteLine(C_TAB + "fb" + sName.Replace(" ", "_") + CGlobal.GetTab("fb" + sName.Replace(" ", "_")) + sLine);
        }

        /// <summary>
        /// Writes the init call for this block. Each "." in sDataSet becomes "$$", which an IEC
        /// 61131-3 string literal reads as one "$". For example, "LLN0.DS1" is written as
        /// 'LLN0$$DS1'.
        /// </summary>
        public void Create_InitCodeForElreVia(StreamWriter FileWriter)
        {
            FileWriter.WriteLine(C_TAB + "IEC61850_Init_GoCB('LLN0', '" + sDataSet.Replace(".", "$$") + "', ADR(LLN0.fb" + sName.Replace(" ", "_") + "));");
        }

        /// <summary>
        /// Same call as the stream overload, but with ADR(fbDataSet) as an extra first argument. It
        /// returns the line instead of writing it.
        /// </summary>
        public string Create_InitCodeForElreVia()
        {
            return C_TAB + "IEC61850_Init_GoCB(ADR(fbDataSet), 'LLN0', '" + sDataSet.Replace(".", "$$") + "', ADR(LLN0.fb" + sName.Replace(" ", "_") + "));";
        }

        /// <summary>
        /// Returns the declaration line in the V3 layout. Compared with Create_CodeForElreVia it
        /// drops xUsePortX9, adds aSrcMac and nSrcMasterIx, and decides the time fields by edition.
        /// </summary>
        public string Create_CodeForElreViaV3()
        {
            string sLine;
            string srcaddr = "16#F0,16#BF,16#97,16#DC,16#01,16#3D";

            // Only the length is checked. Every two characters become one 16# byte, so
            // "0A1B2C3D4E5F" gives "16#0A,16#1B,16#2C,16#3D,16#4E,16#5F".
            if (sSrcMAC.Length == 12)
            {
                srcaddr = "16#" + sSrcMAC.Substring(0, 2) + ",16#" + sSrcMAC.Substring(2, 2) + ",16#" + sSrcMAC.Substring(4, 2)
                        + ",16#" + sSrcMAC.Substring(6, 2) + ",16#" + sSrcMAC.Substring(8, 2) + ",16#" + sSrcMAC.Substring(10, 2);
            }

            sLine = ": IEC61850_CDC_GoCB := (";

            sLine += "GoEna := " + (xEnabled == true ? "TRUE" : "FALSE") + ",";
            sLine += " GoID := '" + sApplicationID + "',";
            sLine += " xVLANActive := " + (xVLANActive == true ? "TRUE" : "FALSE") + ",";
            sLine += " NdsCom := " + (xNdsCom == true ? "TRUE" : "FALSE") + ",";
            sLine += " ConfRev := " + sConfigRev + ",";

            // E1 emits only dwMaxTime and E2 emits both times; any other edition string emits
            // neither.
            if (CGlobal.gsCurrentEdition == "E1")
            {
                sLine += " dwMaxTime := " + sMaxTime + ",";
            }
            else if (CGlobal.gsCurrentEdition == "E2")
            {
                sLine += " dwMaxTime := " + sMaxTime + ",";
                sLine += " dwMinTime := " + sMinTime + ",";
            }

            sLine += " DstAddress := (";
            sLine += "Addr := '" + sMAC.Replace("-", "") + "',";
            sLine += " PRIORITY := " + sVLAN_Prio + ",";
            sLine += " VID := " + sVLAN_ID + ",";
            // The "),"" here closes DstAddress, so aSrcMac and nSrcMasterIx become members of the
            // outer GoCB initializer.
            sLine += " APPID := " + sAppl_ID + "),";
            sLine += "aSrcMac :=[" + srcaddr + "],";
            sLine += "nSrcMasterIx := " + nSrcMasterIx;
            sLine += ");";


            // As in the other generator, spaces in sName become "_" so the instance name matches
            // the one used by Create_InitCodeForElreVia.
            return C_TAB + "fb" + sName.Replace(" ", "_") + CGlobal.GetTab("fb" + sName.Replace(" ", "_")) + sLine;
        }
        #endregion

        #region XML

        /// <summary>
        /// Writes one GooseBlock element with one child element per field. Convert.ToString gives
        /// "True"/"False", which Convert.ToBoolean reads back in LoadDataFromXML. sType is not
        /// saved. Subscriber entries come after the scalar fields.
        /// </summary>
        public void SaveDataToXML(XmlWriter DeviceDataWriter)
        {
            DeviceDataWriter.WriteStartElement("GooseBlock");

            DeviceDataWriter.WriteElementString("Name", sName);
            DeviceDataWriter.WriteElementString("Description", sDescription);
            DeviceDataWriter.WriteElementString("NdsCom", Convert.ToString(xNdsCom));
            DeviceDataWriter.WriteElementString("ApplicationID", sApplicationID);
            DeviceDataWriter.WriteElementString("MaxTime", sMaxTime);
            DeviceDataWriter.WriteElementString("MinTime", sMinTime);
            DeviceDataWriter.WriteElementString("Enable", Convert.ToString(xEnabled));
            DeviceDataWriter.WriteElementString("Subscriber", Convert.ToString(xSubscriber));
            DeviceDataWriter.WriteElementString("ConfigRev", sConfigRev);
            DeviceDataWriter.WriteElementString("DataSet", sDataSet);

            DeviceDataWriter.WriteElementString("MAC", sMAC);
            DeviceDataWriter.WriteElementString("VLANActive", xVLANActive.ToString());
            DeviceDataWriter.WriteElementString("VLAN_ID", sVLAN_ID);
            DeviceDataWriter.WriteElementString("VLAN_PRIO", sVLAN_Prio);
            DeviceDataWriter.WriteElementString("APPL_ID", sAppl_ID);
            DeviceDataWriter.WriteElementString("IPCPortX9", xPortX9.ToString());

            DeviceDataWriter.WriteElementString("SrcMAC", sSrcMAC);
            DeviceDataWriter.WriteElementString("SrcIx", nSrcMasterIx.ToString());
            // Each list entry becomes a nested element whose child names match the ones
            // LoadDataFromXML looks for.
            foreach (CGooseSubscriberNameList csi in glSubsNameList)
            {
                DeviceDataWriter.WriteStartElement("GooseSubscriberRxListEntry");
                DeviceDataWriter.WriteElementString("Name", csi.sName);
                DeviceDataWriter.WriteElementString("ReferenceName", csi.sReferenceName);
                DeviceDataWriter.WriteElementString("VarName", csi.sVarName);
                DeviceDataWriter.WriteElementString("VarType", csi.sVarType);
                DeviceDataWriter.WriteElementString("AutoDeclare", csi.xAutoDeclare.ToString());
                DeviceDataWriter.WriteEndElement();

            }


            DeviceDataWriter.WriteEndElement();
        }


        /// <summary>
        /// The list is cleared first so that loading again does not add duplicate entries. Scalar
        /// fields with no matching element keep their current values, and unknown element names are
        /// ignored. Malformed boolean or integer text makes Convert throw.
        /// </summary>
        public void LoadDataFromXML(XmlNode MainNode)
        {
            glSubsNameList.Clear();
            foreach (XmlNode NodeLevel2 in MainNode.ChildNodes)
            {
                switch (NodeLevel2.Name)
                {
                    case "Name":
                        sName = NodeLevel2.InnerText;
                        break;
                    case "Description":
                        sDescription = NodeLevel2.InnerText;
                        break;
                    case "NdsCom":
                        xNdsCom = Convert.ToBoolean(NodeLevel2.InnerText);
                        break;
                    case "Enable":
                        xEnabled = Convert.ToBoolean(NodeLevel2.InnerText);
                        break;
                    case "Subscriber":
                        xSubscriber = Convert.ToBoolean(NodeLevel2.InnerText);
                        break;
                    case "ConfigRev":
                        sConfigRev = NodeLevel2.InnerText;
                        break;
                    case "ApplicationID":
                        sApplicationID = NodeLevel2.InnerText;
                        break;
                    // Both element names fill sMaxTime; if both appear, the later one in document
                    // order wins.
                    case "IntgPd":
                    case "MaxTime":
                        sMaxTime = NodeLevel2.InnerText;
                        break;
                    case "MinTime":
                        sMinTime = NodeLevel2.InnerText;
                        break;
                    case "DataSet":
                    // Both spellings of the element name are accepted.
                    case "Dataset":
                        sDataSet = NodeLevel2.InnerText;
                        break;

                    case "VLANActive":
                        xVLANActive = Convert.ToBoolean(NodeLevel2.InnerText);
                        break;
                    case "MAC":
                        sMAC = NodeLevel2.InnerText;
                        break;
                    case "VLAN_ID":
                        sVLAN_ID = NodeLevel2.InnerText;
                        break;
                    case "VLAN_PRIO":
                        sVLAN_Prio = NodeLevel2.InnerText;
                        break;
                    case "APPL_ID":
                        sAppl_ID = NodeLevel2.InnerText;
                        break;
                    case "IPCPortX9":
                        xPortX9 = Convert.ToBoolean(NodeLevel2.InnerText);
                        break;

                    case "SrcMAC":
                        this.sSrcMAC = NodeLevel2.InnerText;
                        break;

                    case "SrcIx":
                        nSrcMasterIx = Convert.ToInt32(NodeLevel2.InnerText);
                        break;

                    case "GooseSubscriberRxListEntry":
                        // Each entry element creates a new object. Child elements that are missing
                        // leave its strings null and xAutoDeclare false.
                        CGooseSubscriberNameList csi = new CGooseSubscriberNameList();
                        foreach (XmlNode nl in NodeLevel2.ChildNodes)
                        {
                            if (nl.Name == "Name")
                            {
                                csi.sName = nl.InnerText;
                            }
                            else if (nl.Name == "ReferenceName")
                            {
                                csi.sReferenceName = nl.InnerText;
                            }
                            else if (nl.Name == "VarName")
                            {
                                csi.sVarName = nl.InnerText;
                            }
                            else if (nl.Name == "VarType")
                            {
                                csi.sVarType = nl.InnerText;
                            }
                            else if (nl.Name == "AutoDeclare")
                            {
                                csi.xAutoDeclare = Convert.ToBoolean(nl.InnerText);
                            }

                        }
                        this.glSubsNameList.Add(csi);
                        break;
                }
            }
        }
        #endregion

        #region SCL
        /// <summary>
        /// Applies values in three steps: attributes of Private children first, then the GSEControl
        /// attributes, then the server profile matched by name. The profile lookup must come after
        /// the attribute step because it uses the sName just read. MAC and VLAN settings come only
        /// from the profile, and glSubsNameList is left untouched.
        /// </summary>
        public void LoadDataFromSCL(XmlNode MainNode, List<CsclManager.CServerComProfile> lServerProfile)
        {

            foreach (XmlNode NodeLevel2 in MainNode.ChildNodes)
            {
                // Only Private children are read; their attribute names match what SaveDataToSCL
                // writes.
                if (NodeLevel2.Name == "Private")
                {
                    foreach (XmlAttribute NodeAttribute in NodeLevel2.Attributes)
                    {
                        if (NodeAttribute.Name == "NdsCom")
                        {
                            xNdsCom = Convert.ToBoolean(NodeAttribute.InnerText);
                        }
                        else if (NodeAttribute.Name == "PortX9")
                        {
                            xPortX9 = Convert.ToBoolean(NodeAttribute.InnerText);
                        }

                        else if (NodeAttribute.Name == "Subscriber")
                        {
                            xSubscriber = Convert.ToBoolean(NodeAttribute.InnerText);
                        }

                        else if (NodeAttribute.Name == "MaxTime")
                        {
                            sMaxTime = NodeAttribute.InnerText;
                        }
                        else if (NodeAttribute.Name == "MinTime")
                        {
                            sMinTime = NodeAttribute.InnerText;
                        }
                        else if (NodeAttribute.Name == "Enabled")
                        {
                            xEnabled = Convert.ToBoolean(NodeAttribute.InnerText);
                        }
                        else if (NodeAttribute.Name == "Enabled")
                        {
                            xEnabled = Convert.ToBoolean(NodeAttribute.InnerText);
                        }

                        else if (NodeAttribute.Name == "SrcMAC")
                        {
                            sSrcMAC = NodeAttribute.InnerText;
                        }
                        else if (NodeAttribute.Name == "SrcIx")
                        {
                            nSrcMasterIx = Convert.ToInt32(NodeAttribute.InnerText);
                        }



                    }
                }
            }

            foreach (XmlAttribute NodeAttribute in MainNode.Attributes)
            {
                switch (NodeAttribute.Name)
                {
                    case "name":
                        sName = NodeAttribute.InnerText;
                        break;

                    case "desc":
                        sDescription = NodeAttribute.InnerText;
                        break;

                    case "datSet":
                        // SCL separates names with "$"; they become "." and "LLN0." is added when
                        // missing. For example, "DS1" becomes "LLN0.DS1", and "LLN0$DS1" becomes
                        // "LLN0.DS1" with no second prefix. Values shorter than 5 characters are
                        // always prefixed.
                        sDataSet = NodeAttribute.InnerText.Replace("$", ".");
                        if (sDataSet.Length >= 5)
                        {
                            if (sDataSet.Substring(0, 5) != "LLN0.")
                            {
                                sDataSet = "LLN0." + sDataSet;
                            }
                        }
                        else
                        {
                            sDataSet = "LLN0." + sDataSet;
                        }
                        break;

                    case "confRev":
                        sConfigRev = NodeAttribute.InnerText;
                        break;

                    case "type":
                        sType = NodeAttribute.InnerText;
                        break;

                    case "appID":
                        sApplicationID = NodeAttribute.InnerText;
                        break;   
                }
            }


            // Find returns the first profile whose CBName equals sName, or null; with null, the
            // network fields keep their current values.
            CsclManager.CServerComProfile itemCompProfile = lServerProfile.Find(x => x.CBName == this.sName);
            if (itemCompProfile != null)
            {
                this.sMAC = itemCompProfile.MAC;
                this.sVLAN_ID = itemCompProfile.VLAN_ID;
                this.sVLAN_Prio = itemCompProfile.VLAN_Prio;
                this.sAppl_ID = itemCompProfile.APPL_ID;
                this.xVLANActive = itemCompProfile.EnableVLAN;

                // An empty profile time keeps the value set earlier, whether from a Private
                // attribute or the default.
                sMaxTime = (string.IsNullOrEmpty(itemCompProfile.MaxTime) == true ? sMaxTime : itemCompProfile.MaxTime);
                sMinTime = (string.IsNullOrEmpty(itemCompProfile.MinTime) == true ? sMinTime : itemCompProfile.MinTime);
            }
        }

        /// <summary>
        /// Writes one GSEControl element with its attributes. MAC, VLAN and APPID are not written
        /// here. The Private child is written only when the options checkbox is checked.
        /// </summary>
        public void SaveDataToSCL(System.Xml.XmlWriter FileWriter)
        {

            FileWriter.WriteStartElement("GSEControl");
            FileWriter.WriteStartAttribute("name"); FileWriter.WriteValue(sName);
            FileWriter.WriteStartAttribute("desc"); FileWriter.WriteValue(sDescription);
            FileWriter.WriteStartAttribute("datSet");
            string sDataSetName = "";
            // Removes the text up to and including the first dot, so "LLN0.DS1" is written as
            // "DS1", the reverse of the prefixing done on load. With no dot, IndexOf gives -1 and
            // Substring(0) keeps the whole string; an empty sDataSet writes "".
            if (sDataSet.Length > 0)
            {
                int pos = sDataSet.IndexOf(".");
                sDataSetName = sDataSet.Substring(pos + 1);
            }
            FileWriter.WriteValue(sDataSetName);
            FileWriter.WriteStartAttribute("confRev"); FileWriter.WriteValue(sConfigRev);
            FileWriter.WriteStartAttribute("type"); FileWriter.WriteValue(sType);
            FileWriter.WriteStartAttribute("appID"); FileWriter.WriteValue(sApplicationID);
            // The fixedOffs attribute, always false, is added only for edition E2.
            if(CGlobal.gsCurrentEdition == "E2")
            {
                FileWriter.WriteStartAttribute("fixedOffs"); FileWriter.WriteValue(false);
            }

            // The attribute names written here are the ones LoadDataFromSCL reads back from
            // Private.
            if (CGlobal.gframeOptions.chbxfrmOptions_SCLPrivate.Checked == true)
            {
                FileWriter.WriteStartElement("Private");

                FileWriter.WriteStartAttribute("NdsCom"); FileWriter.WriteValue(xNdsCom); ;
                FileWriter.WriteStartAttribute("PortX9"); FileWriter.WriteValue(xPortX9); ;
                FileWriter.WriteStartAttribute("Subscriber"); FileWriter.WriteValue(xSubscriber); ;

                FileWriter.WriteStartAttribute("MaxTime"); FileWriter.WriteValue(sMaxTime);
                FileWriter.WriteStartAttribute("MinTime"); FileWriter.WriteValue(sMinTime);
                FileWriter.WriteStartAttribute("Enabled"); FileWriter.WriteValue(xEnabled);

                FileWriter.WriteStartAttribute("SrcMAC"); FileWriter.WriteValue(sSrcMAC);
                FileWriter.WriteStartAttribute("SrcIx"); FileWriter.WriteValue(nSrcMasterIx);
                FileWriter.WriteEndElement();
            }
            FileWriter.WriteEndElement();
        }
        #endregion


        #region STRUCTURES
        /// <summary>
        /// Plain record for one subscriber list entry, filled by LoadDataFromXML and written by
        /// SaveDataToXML.
        /// </summary>
        public class CGooseSubscriberNameList
        {
            public string sName;
            public string sVarType;
            public string sReferenceName;
            public string sVarName;

            public bool xAutoDeclare = false;

        }

        #endregion
    }
}
