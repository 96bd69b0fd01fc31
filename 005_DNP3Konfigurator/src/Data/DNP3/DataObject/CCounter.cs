/*
 * Models one configured DNP3 counter point. The constructor loads its property set and group data
 * from CpropertyModel, numbers the point by counting the counters already in Cglobal.DNP3Project,
 * and hooks two handlers: one keeps the bound variable's data type in step with the counter type,
 * the other copies auto-declared values. The generator methods read those properties to emit a
 * declaration entry and a call line. DevDesc_SaveNode and DevDesc_ReadNode move some of the same
 * properties to and from a device-profile XML element. Both the hex identifiers and the list
 * terminator come from Index, so the counters' indexes must run contiguously from 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using DNP3Konfigurator.Data.DNP3.Basic;

namespace DNP3Konfigurator.Data.DNP3.DataObject
{
    class CCounter : CTreeBase, ICodeInterface, IObject
    {
        /// <summary>
        /// Position of this counter among all counters. It is written in decimal as the array
        /// subscript, in hex inside generated identifiers, and it decides which declaration entry
        /// closes the list.
        /// </summary>
        private int _Index;
        private string _DevDescGrp;
        public int Index
        {
            get { return _Index; }
        }

        public string DevDescGrp
        {
            get { return _DevDescGrp; }
        }


        /// <summary>
        /// The index is the number of counters already in the project when this runs. With two
        /// counters present the new one gets 2; with none it gets 0.
        /// </summary>
        public CCounter()
        {
            // Properties aus Datei lesen
            CpropertyModel.CobjectDescription objDescription = CpropertyModel.GetMyProperties(this.GetType());
            // Without a description from the property model nothing is set up: properties, tree
            // node data, index and handlers all stay at their defaults.
            if (objDescription != null)
            {
                Properties = objDescription.Properties;

                // TreeView Objekt erzeugen
                NodeName = objDescription.Name;
                NodeDescription = objDescription.Description;
                ImageIndex = Cglobal.ilMainImageList.Images.IndexOfKey("GrpCnt.png"); // Image für die Baumanzeige holen

                // Here the group is looked up by the lower-cased description name, whereas
                // DevDesc_SaveNode looks it up by NodeName as it stands.
                CpropertyModel.CGroup cgroupDef = CpropertyModel.GetGroup(objDescription.Name.ToLower());
                _DevDescGrp = cgroupDef.DevDescGrp;

                // get Index of existing objects
                List<IObject> objectList = Cglobal.DNP3Project.FindAll(x => x.GetType() == this.GetType()).Cast<IObject>().ToList();

                // Set Index of this object
                UpdateIndex(objectList.Count);


                // register event for calculation
                Cglobal.RegisterEvents(Properties, this);

                // regestrieren fuer propertychange eintraege im datenbaum wenn man einen counter im MM ändert, dann soll sich die einzulesende variable je nach countertyp ändern
                this.PropertyChangedEvent += new SenderHandler(Event_PropertyChangedEvent);
                // Calling the handler once by hand gives Counter_Counter_Var the data type that
                // matches the stored counter type at once, before any user edit raises the event.
                CProperty cpropItem = this.GetPropertyByName("Counter_Counter_VarType");
                if (cpropItem != null)
                {
                    Event_PropertyChangedEvent(null, null, cpropItem);
                }

                // search for ConfElement with no ParentID
                IBaseConfElement cparent = Cglobal.DNP3Project.Where(x => x.IDParent == Guid.Empty).FirstOrDefault();
                // register for autodeclare event
                if (cparent != null)
                {
                    CProperty cpropAutodeclare = cparent.GetPropertyByName("AutoDeclareAll");
                    if (cpropAutodeclare != null)
                    {
                        cpropAutodeclare.PropertyChangedEvent += new CProperty.SenderHandler(Event_AutoDeclareChanged);
                    }
                    // Applies the current AutoDeclareAll value to this counter straight away,
                    // because the subscription above only reacts to later changes.
                    Event_AutoDeclareChanged(null, null, cpropAutodeclare);
                }


            } // Ende if objDescription != null

        }

        /// <summary>
        /// Keeps the bound variable's data type matched to the chosen counter type: "0" gives BOOL,
        /// "1" DWORD and "2" WORD. Any other value, or a change to any other property, leaves the
        /// type as it was.
        /// </summary>
        private void Event_PropertyChangedEvent(object sender, EventArgs e, CProperty cRaiseProperty)
        {
            // wenn diese konditionen eintreffen, soll der variablentyp zurück gesetzt werden
            if (cRaiseProperty.Name == "Counter_Counter_VarType")
            {
                CProperty cpropBinding = this.GetPropertyByName("Counter_Counter_Var");
                if (cpropBinding != null)
                {
                    if (cRaiseProperty.Value.Value == "0")
                    {
                        cpropBinding.Value.Type = "BOOL";
                    }
                    else if (cRaiseProperty.Value.Value == "1")
                    {
                        cpropBinding.Value.Type = "DWORD";
                    }

                    else if (cRaiseProperty.Value.Value == "2")
                    {
                        cpropBinding.Value.Type = "WORD";
                    }
                }
            }
        }

        /// <summary>
        /// Copies the raising property's value into every property of this counter that is flagged
        /// AutoDeclare. Properties without the flag are left untouched.
        /// </summary>
        private void Event_AutoDeclareChanged(object sender, EventArgs e, CProperty cRaiseProperty)
        {
            List<CProperty> listAutoDeclaredProperties = this.Properties.FindAll(x => x.Value.AutoDeclare == true);
            foreach (CProperty cprop in listAutoDeclaredProperties)
            {
                cprop.Value.Value = cRaiseProperty.Value.Value;
            }
        }

        /// <summary>
        /// Writes this counter's entry of the declaration list. The entry for index 0 gets a single
        /// tab and a fixed 16#0000 index. Every other entry gets a long run of tabs and its index
        /// from GetHexString. The data type and event class enum names are resolved from
        /// Counter_Counter_VarType and CounterEvent.
        /// </summary>
        public void Generate_Declaration(StreamWriter swCodeWriter)
        {
            // get Counter Objects
            List<CCounter> listOfCounterObjects = Cglobal.DNP3Project.FindAll(x => x.GetType() == typeof(CCounter)).Cast<CCounter>().ToList();
            if (this._Index == 0)
            {
                swCodeWriter.Write("\t(tyIdent := (" +
                                            "wObjIndex := 16#0000" +
                                            ", byTyp := " + Cglobal.GetDNP3EnumDatatype(this.GetPropertyValueByName("Counter_Counter_VarType")) +
                                            ", aClass := " + Cglobal.GetDNP3EnumClass(this.GetPropertyValueByName("CounterEvent")) +
                                            "))");
            }
            else
            {
                swCodeWriter.Write("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t(tyIdent := (" +
                                             "wObjIndex := 16#" + Cglobal.GetHexString(_Index) +
                                             ", byTyp := " + Cglobal.GetDNP3EnumDatatype(this.GetPropertyValueByName("Counter_Counter_VarType")) +
                                             ", aClass := " + Cglobal.GetDNP3EnumClass(this.GetPropertyValueByName("CounterEvent")) +
                                             "))");
            }
            // Only the counter whose index equals the project's counter count minus one ends with
            // a semicolon. With three counters, index 2 ends with ";" and indexes 0 and 1 end with
            // ",".
            if (_Index == listOfCounterObjects.Count - 1)
            {
                swCodeWriter.Write(";\r\n");
            }
            else
            {
                swCodeWriter.Write(",\r\n");
            }
        }


        /// <summary>
        /// Builds the same entry as Generate_Declaration, but qualifies the enum names with
        /// DNP3.GCL_DNP3. and wraps the event class in brackets.
        /// </summary>
        public void Generate_Declaration_eCockPit(StreamWriter swCodeWriter)
        {
            // get Counter Objects
            List<CCounter> listOfCounterObjects = Cglobal.DNP3Project.FindAll(x => x.GetType() == typeof(CCounter)).Cast<CCounter>().ToList();
            if (this._Index == 0)
            {
                swCodeWriter.Write("\t(tyIdent := (" +
                                            "wObjIndex := 16#0000" +
                                            ", byTyp := DNP3.GCL_DNP3." + Cglobal.GetDNP3EnumDatatype(this.GetPropertyValueByName("Counter_Counter_VarType")) +
                                            ", aClass := [DNP3.GCL_DNP3." + Cglobal.GetDNP3EnumClass(this.GetPropertyValueByName("CounterEvent")) + "]" +
                                            "))");
            }
            else
            {
                swCodeWriter.Write("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t(tyIdent := (" +
                                            "wObjIndex := 16#" + Cglobal.GetHexString(_Index) +
                                            ", byTyp := DNP3.GCL_DNP3." + Cglobal.GetDNP3EnumDatatype(this.GetPropertyValueByName("Counter_Counter_VarType")) +
                                            ", aClass := [DNP3.GCL_DNP3." + Cglobal.GetDNP3EnumClass(this.GetPropertyValueByName("CounterEvent")) + "]" +
                                            "))");
            }
            // The last entry, chosen by the same count-minus-one rule, closes with "];" instead of
            // ";".
            if (_Index == listOfCounterObjects.Count - 1)
            {
                swCodeWriter.Write("];\r\n");
            }
            else
            {
                swCodeWriter.Write(",\r\n");
            }
        }


        /// <summary>
        /// Emits one call line for this counter. As a side effect it rewrites the value, Retain and
        /// AutoDeclare of Counter_Counter_RetainVar, and clears Retain on Counter_Counter_Var.
        /// </summary>
        public void Generate_ProgrammCode(StreamWriter swCodeWriter)
        {
            string sValue = this.GetPropertyValueByName("Counter_Counter_Var");
            string sVarType = this.GetPropertyValueByName("Counter_Counter_VarType");
            string sHystereseValue = this.GetPropertyValueByName("Counter_Hysterese");
            string sValueArgument = "";
            string sRetainArgument = "";

            // For counter type "2" the hysteresis comes from Counter_HystereseW instead of
            // Counter_Hysterese.
            if (sVarType == "2")
            {
                sHystereseValue = this.GetPropertyValueByName("Counter_HystereseW");
            }

            CProperty cpropVarRetainValue = this.GetPropertyByName("Counter_Counter_RetainVar");
            // The retain variable is named "gtyCounter" plus the hex index. This is the same name
            // the pRetain argument below takes the address of.
            cpropVarRetainValue.Value.Value = "gtyCounter" + Cglobal.GetHexString(_Index);

            CProperty cpropVarValue = this.GetPropertyByName("Counter_Counter_Var");
            cpropVarValue.Value.Retain = false;

            // Only the value "1" turns retain on. It then adds the pRetain argument and marks the
            // retain variable both Retain and AutoDeclare.
            if (this.GetPropertyValueByName("Counter_Counter_Retain") == "1")
            {
                sRetainArgument = ", pRetain := ADR(gtyCounter" + Cglobal.GetHexString(_Index) + ")";
                cpropVarRetainValue.Value.Retain = true;
                cpropVarRetainValue.Value.AutoDeclare = true;
            }
            else
            {
                // With retain off, the variable is no longer auto-declared, and its Retain flag
                // keeps whatever value it had before.
                cpropVarRetainValue.Value.AutoDeclare = false;
            }

            // The counter value goes to a differently named input for each type: xI for "0", dwCnt
            // for "1" and wCnt for "2".
            if (sVarType == "0")
            {
                sValueArgument = "xI := " + sValue;
            }
            else if (sVarType == "1")
            {
                sValueArgument = "dwCnt := " + sValue;
            }
            else if (sVarType == "2")
            {
                sValueArgument = "wCnt := " + sValue;
            }

            // The subscript uses the decimal index. For example, index 3, type "1", variable cnt,
            // no retain and hysteresis 5 give "aGr020[3](dwCnt := cnt, dwEvHyst := 5);".
            swCodeWriter.WriteLine("aGr020[" + _Index + "](" + sValueArgument + sRetainArgument + ", dwEvHyst := " + sHystereseValue + ");");
        }


        /// <summary>
        /// Appends one data point element for this counter under tnTargetNode, named after the
        /// group's DevDescNodeName. Nothing is written if the group lookup by NodeName returns
        /// null.
        /// </summary>
        public void DevDesc_SaveNode(XmlDocument docXmlDocument, XmlNode tnTargetNode)
        {
            // extract data vor export
            CpropertyModel.CEnumItem cEventClass = CpropertyModel.GetEnumByIx("ENUM_EventClass", Convert.ToInt32(GetPropertyValueByName("CounterEvent")));

            // create data object
            XmlElement xmlDataPoint = null;
            CpropertyModel.CGroup cgroupDef = CpropertyModel.GetGroup(this.NodeName);
            if (cgroupDef != null)
            {
                xmlDataPoint = docXmlDocument.CreateElement(cgroupDef.DevDescNodeName, docXmlDocument.DocumentElement.NamespaceURI);
                // write all the required fields out
                xmlDataPoint.AppendChild(CxmlDeviceProfile.CreateDataPointValue(docXmlDocument, this, "index", Index.ToString()));
                // For name and description, CreateDataPointProp is given the property names, not
                // their values.
                xmlDataPoint.AppendChild(CxmlDeviceProfile.CreateDataPointProp(docXmlDocument, this, "name", "DatapointName"));
                xmlDataPoint.AppendChild(CxmlDeviceProfile.CreateDataPointProp(docXmlDocument, this, "description", "DatapointDescription"));
                // counterEventClass is always written as "none"; the class configured in
                // CounterEvent goes into frozenCounterEventClass instead.
                xmlDataPoint.AppendChild(CxmlDeviceProfile.CreateDataPointValue(docXmlDocument, this, "counterEventClass", "none"));
                xmlDataPoint.AppendChild(CxmlDeviceProfile.CreateDataPointValue(docXmlDocument, this, "frozenCounterExists", Cglobal.ConvertToBoolean(GetPropertyValueByName("CounterFrozen"))));
                xmlDataPoint.AppendChild(CxmlDeviceProfile.CreateDataPointValue(docXmlDocument, this, "frozenCounterEventClass", cEventClass.DevProfileName));
                //write object into xml document
                tnTargetNode.AppendChild(xmlDataPoint);
            }

        }

        /// <summary>
        /// Reads back name, description, frozenCounterExists and frozenCounterEventClass. Index,
        /// counterEventClass and any other child elements are ignored.
        /// </summary>
        public void DevDesc_ReadNode(XmlNode tnDataPoint)
        {
            // für in XML Elementen gespeicherte Logikzuordnungen benötigen wir Enums und können von diesen auch die Bedeutungen bekommen
            CpropertyModel.CEnum cenumEventClasses = CpropertyModel.GetEnum("ENUM_EventClass");

            CpropertyModel.CEnumItem cevItem;

            // read all the elements from the datapoint
            foreach (XmlNode tnNode in tnDataPoint.ChildNodes)
            {
                if (tnNode.Name == "name")
                {
                    SetPropertyValueByName("DatapointName", tnNode.InnerText);
                }
                else if (tnNode.Name == "description")
                {
                    SetPropertyValueByName("DatapointDescription", tnNode.InnerText);
                }
                else if (tnNode.Name == "frozenCounterExists")
                {
                    SetPropertyValueByName("CounterFrozen", tnNode.InnerText);
                }
                else if (tnNode.Name == "frozenCounterEventClass")
                {
                    // Maps the device-profile class name back to its enum ID. If no entry matches,
                    // CounterEvent keeps its current value.
                    cevItem = cenumEventClasses.Entries.Find(x => x.DevProfileName == tnNode.InnerText);
                    if (cevItem != null)
                    {
                        SetPropertyValueByName("CounterEvent", cevItem.ID.ToString());
                    }
                }

            } // end foreach

        }

        /// <summary>
        /// Stores the new index both in the field and in the "Index" property as a decimal string,
        /// then refreshes the node text through SetText.
        /// </summary>
        public void UpdateIndex(int iIndex)
        {
            this._Index = iIndex;

            CpropertyModel.CobjectDescription objDescription = CpropertyModel.GetMyProperties(this.GetType());

            // update Index Propertie
            CProperty cprop = Properties.Find(x => x.Name == "Index");
            if (cprop != null) { cprop.Value.Value = this._Index.ToString(); }

            // ChangeObject Description
            this.SetText();
        }
    }
}
