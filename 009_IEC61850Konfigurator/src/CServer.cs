/*
 * Represents a server as a tree node whose settings are a list of CiecClassProperty objects
 * fetched from CGlobal.GetMyProperties for the type's name. Two properties, sMaxClients and
 * sClockSync, control which other properties are present. The constructor, Event_PropertyChanged
 * and the XML loader call ChangeMaxClients or ChangeClockSync, which remove dependent properties
 * from lProperties and re-add them. The constructor also presets the task priority and interval
 * values. SaveDataToXML and LoadDataFromXML write and read the server name, text and current
 * properties, and saving also covers the child logical devices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace IEC61850Konfigurator
{
    public class CServer:TreeNode
    {
        public string sType = "";
        public string sName;
        /// <summary>
        /// Current property set. Its contents and order change at run time, since the condition
        /// methods remove entries and append re-added ones at the end, and SaveDataToXML writes
        /// them in this order.
        /// </summary>
        public System.Collections.Generic.List<CiecClassProperty> lProperties = new System.Collections.Generic.List<CiecClassProperty>();

        public CServer()
        {
            ImageIndex = (int)CGlobal.ImageNumber.ImageServer;
            SelectedImageIndex = (int)CGlobal.ImageNumber.ImageServer;

            //Set property with standard value
            lProperties = CGlobal.GetMyProperties(this.GetType().Name);

            // The fetched list replaces the empty one from the field initializer, and each
            // property is given this server through RegisterEvent before any condition is applied.
            if (lProperties != null)
            {
                foreach (CiecClassProperty property in lProperties)
                {
                    property.RegisterEvent(this);
                }
            }

            //Check the condition of sMaxClients
            CiecClassProperty MyProperty = lProperties.Find(x => x.gtyXMLSave.sName == "sMaxClients");
            // Applying both conditions here trims lProperties to the properties that the default
            // sMaxClients and sClockSync values allow.
            if (MyProperty != null)
            {
                ChangeMaxClients(MyProperty);
            }

            //Check the condition of sClockSync
            MyProperty = lProperties.Find(x => x.gtyXMLSave.sName == "sClockSync");
            if (MyProperty != null)
            {
                ChangeClockSync(MyProperty);
            }

            // The four task settings are only preset when all four exist, and their values are
            // stored as strings.
            CiecClassProperty prop_task1_prio = lProperties.Find(x => x.gtyXMLSave.sName == "sTask1_Prio");
            CiecClassProperty prop_task2_prio = lProperties.Find(x => x.gtyXMLSave.sName == "sTask2_Prio");
            CiecClassProperty prop_task1_intervall = lProperties.Find(x => x.gtyXMLSave.sName == "sTask1_Interval");
            CiecClassProperty prop_task2_intervall = lProperties.Find(x => x.gtyXMLSave.sName == "sTask2_Interval");
            if (prop_task1_prio != null && prop_task2_prio != null && prop_task1_intervall != null && prop_task2_intervall != null)
            {
                // With GOOSE support, task 1 gets priority 8 and task 2 priority 7, with intervals
                // 20 and 10. Without it, the priorities are 21 and 20 and both intervals are 20.
                if (CGlobal.gxSupportGOOSE)
                {
                    prop_task1_prio.gtyValue.sValue = "8";
                    prop_task2_prio.gtyValue.sValue = "7";
                    prop_task1_intervall.gtyValue.sValue = "20";
                    prop_task2_intervall.gtyValue.sValue = "10";
                }
                else
                {
                    prop_task1_prio.gtyValue.sValue = "21";
                    prop_task2_prio.gtyValue.sValue = "20";
                    prop_task1_intervall.gtyValue.sValue = "20";
                    prop_task2_intervall.gtyValue.sValue = "20";
                }
            }

        }
        /// <summary>
        /// Rebuilds the clock sync dependents: it first removes every property tied to any option,
        /// then re-adds those tied to the selected option.
        /// </summary>
        public void ChangeClockSync(CiecClassProperty InputProperty)
        {
            System.Collections.Generic.List<CiecClassProperty> lTempPropeties = new System.Collections.Generic.List<CiecClassProperty>();
            lTempPropeties = CGlobal.GetMyProperties(this.GetType().Name);

            // The controlling property's own condition lists every clock sync option. Removal
            // matches by substring, so a property whose condition merely contains an option's text
            // is removed as well.
            string[] sDelEntries = InputProperty.gtyCondition.sCondition.Split(',');

            foreach (string sEntry in sDelEntries)
            {
                if (sEntry != "")
                {
                    System.Collections.Generic.List<CiecClassProperty> lDelList = lProperties.FindAll(x => x.gtyCondition.sCondition.Contains(sEntry) && x.gtyXMLSave.sName != "sClockSync");

                    foreach (CiecClassProperty property in lDelList)
                    {
                        lProperties.Remove(property);
                    }
                }
            }

            // Re-adding uses exact equality between a condition entry and the current value, and
            // takes the instances from the freshly fetched list, not the removed ones. For
            // example, with options A,B and value B, everything mentioning A or B is removed, and
            // then only properties listing B come back, appended at the end.
            foreach (CiecClassProperty InProp in lTempPropeties)
            {
                string[] sEntries = InProp.gtyCondition.sCondition.Split(',');
                foreach (string sEntry in sEntries)
                {
                    if (sEntry == InputProperty.gtyValue.sValue && InProp.gtyXMLSave.sName != "sClockSync")
                    {
                        // For the NTP option on a target other than EMB20 and 880, only properties
                        // whose condition type is IPC are added. On those two targets, and for any
                        // other option, every match is added.
                        if (sEntry == "NTP" && CGlobal.geCurrentTarget != CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_EMB20 && CGlobal.geCurrentTarget != CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_880)
                        {
                            if (InProp.gtyCondition.sType == "IPC")
                            {
                                lProperties.Add(InProp);
                            }
                                
                        }
                        else
                        {
                            lProperties.Add(InProp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The controlling property's condition names the dependent properties, and each
        /// dependent's own condition is a minimum client count.
        /// </summary>
        public void ChangeMaxClients(CiecClassProperty InputProperty)
        {
            System.Collections.Generic.List<CiecClassProperty> lTempPropeties = new System.Collections.Generic.List<CiecClassProperty>();
            lTempPropeties = CGlobal.GetMyProperties(this.GetType().Name);
            string[] sDelEntries = InputProperty.gtyCondition.sCondition.Split(',');
            // Convert.ToInt32 throws a FormatException if the value is not an integer.
            int iPropValue = System.Convert.ToInt32(InputProperty.gtyValue.sValue);
            System.Collections.Generic.List<CiecClassProperty> lRemoved = new System.Collections.Generic.List<CiecClassProperty>();

            // All dependents are removed first, and the removed instances are kept so their values
            // survive being re-added.
            foreach (string sEntry in sDelEntries)
            {
                if (sEntry != "")
                {
                    CiecClassProperty propDel = lProperties.Find(x => x.gtyXMLSave.sName == sEntry);
                    if (propDel != null)
                    {
                        lProperties.Remove(propDel);
                        lRemoved.Add(propDel);
                    }
                }
            }

            


            foreach (string sEntry in sDelEntries)
            {
                if (sEntry != "")
                {
                    // A dependent that was not in the list falls back to the fresh template from
                    // GetMyProperties.
                    CiecClassProperty prop = lRemoved.Find(x => x.gtyXMLSave.sName == sEntry) ?? lTempPropeties.Find(x => x.gtyXMLSave.sName == sEntry);
                    if (prop != null)
                    {
                       int icondition = System.Convert.ToInt32(prop.gtyCondition.sCondition);
                       // For example, with a value of 4, a dependent whose condition is 5 stays
                       // out, while one with condition 3 is appended again.
                       if (iPropValue >= icondition)
                       {
                            lProperties.Add(prop);
                       }
                    }
                }
            }
        }

        /// <summary>
        /// Only changes to sMaxClients and sClockSync have an effect here; any other property is
        /// ignored.
        /// </summary>
        public void Event_PropertyChanged(object sender, EventArgs e, CiecClassProperty cRaiseProperty)
        {
            if (cRaiseProperty.gtyXMLSave.sName == "sMaxClients")
            {
                ChangeMaxClients(cRaiseProperty);
            }

            if (cRaiseProperty.gtyXMLSave.sName == "sClockSync")
            {
                ChangeClockSync(cRaiseProperty);
            }
        }

        /// <summary>
        /// Each property's XML name becomes an element name in the output, so the file's layout
        /// follows lProperties. Properties with a null or empty XML name are not saved.
        /// </summary>
        public void SaveDataToXML(XmlWriter DeviceDataWriter)
        {
            //Start Server Data
            DeviceDataWriter.WriteStartElement("Server");

            DeviceDataWriter.WriteElementString("ServerName", sName);
            DeviceDataWriter.WriteElementString("ServerText", Text);

            foreach (CiecClassProperty property in lProperties)
            {
                if (property.gtyXMLSave.sName != null && property.gtyXMLSave.sName != "")
                {
                    DeviceDataWriter.WriteElementString(property.gtyXMLSave.sName, property.gtyValue.sValue);
                }
            }
            // Every child node must be a ClogicalDevice, since the foreach cast throws an
            // InvalidCastException otherwise.
            foreach (ClogicalDevice LD in this.Nodes)
            {
                LD.SaveDataToXML(DeviceDataWriter);
            }



            //End Server Node
            DeviceDataWriter.WriteEndElement();
        }


        /// <summary>
        /// Elements are matched only against properties currently in lProperties. A dependent
        /// property's value is therefore only restored if its controlling element has already been
        /// read and made it present.
        /// </summary>
        public void LoadDataFromXML(XmlNode MainNode)
        {
            foreach (XmlNode ActNode in MainNode.ChildNodes)
            {
                switch (ActNode.Name)
                {
                    case "ServerName":
                        sName = ActNode.InnerText;
                        break;
                    case "ServerText":
                        Text = ActNode.InnerText;
                        break;

                    default:
                        foreach (CiecClassProperty property in lProperties)
                        {
                            if (ActNode.Name == property.gtyXMLSave.sName)
                            {
                                property.gtyValue.sValue = ActNode.InnerText;
                                if(property.gtyXMLSave.sName == "sClockSync")
                                {
                                    ChangeClockSync(property);
                                }
                                else if(property.gtyXMLSave.sName == "sMaxClients")
                                {
                                    ChangeMaxClients(property);
                                }
                              
                                // Leaving the loop right after the match keeps the foreach from
                                // continuing over lProperties after ChangeClockSync or
                                // ChangeMaxClients has changed it.
                                break;
                            }
                        }
                        break;
                }
            }
        }
    }
}
