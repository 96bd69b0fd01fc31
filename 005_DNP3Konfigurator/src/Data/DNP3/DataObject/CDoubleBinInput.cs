/*
 * Models one DNP3 double-bit input point. Construction loads its properties from CpropertyModel,
 * numbers it by counting the existing inputs of this type in Cglobal.DNP3Project, names its bit
 * sub-properties after that number and hooks the AutoDeclareAll handler. Generate_Declaration and
 * its eCockPit variant emit one list entry with a fixed 2-bit type and an optional lockout timer.
 * Generate_ProgrammCode emits flag assignments, the block call and event calls. The DevDesc
 * methods exchange name, description and event class with a device-profile XML element. Indexes
 * must run contiguously from 0 for the list terminators to land on the last entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using DNP3Konfigurator.Data.DNP3.Basic;

namespace DNP3Konfigurator.Data.DNP3.DataObject
{
    class CDoubleBinInput : CTreeBase, ICodeInterface, IObject
    {
        /// <summary>
        /// Position of this input among all double-bit inputs. It is written in decimal in array
        /// subscripts and datapoint names, and in hex in declared identifiers.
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
        /// A new input takes the count of existing inputs as its index: the first gets 0, and with
        /// four already present the next gets 4.
        /// </summary>
        public CDoubleBinInput()
        {
            // get properties
            CpropertyModel.CobjectDescription objDescription = CpropertyModel.GetMyProperties(this.GetType());
            // Without a description from the property model, no properties, index, names or
            // handlers are set up.
            if (objDescription != null)
            {
                Properties = objDescription.Properties;

                // TreeView Objekt erzeugen
                NodeName = objDescription.Name;
                NodeDescription = objDescription.Description;
                ImageIndex = Cglobal.ilMainImageList.Images.IndexOfKey("GrpDI.png"); // Image für die Baumanzeige holen

                CpropertyModel.CGroup cgroupDef = CpropertyModel.GetGroup(objDescription.Name.ToLower());
                _DevDescGrp = cgroupDef.DevDescGrp;

                // get Index of existing objects
                List<IObject> objectList = Cglobal.DNP3Project.FindAll(x => x.GetType() == this.GetType()).Cast<IObject>().ToList();

                // Set Index of this object
                UpdateIndex(objectList.Count);

                // register event for calculation
                Cglobal.RegisterEvents(Properties, this);


                // update the datapoint names of sub properties
                foreach (CProperty prop in Properties)
                {
                    // Only properties whose name contains DoubleBinInput_Bit and that carry
                    // sub-properties are touched. Sub-property names are compared
                    // case-insensitively by lower-casing both sides.
                    if (cgroupDef != null &&
                        prop.Name.IndexOf("DoubleBinInput_Bit") != -1 &&
                        prop.SubProperties != null)
                    {
                        foreach (CProperty subProp in prop.SubProperties)
                        {
                            if (subProp.Name.ToLower() == "DatapointName".ToLower())
                            {
                                // Index 2, for example, yields the group's DevDescNodeName
                                // followed by " 2". These names are set only here; UpdateIndex
                                // does not rewrite them.
                                subProp.Value.Value = cgroupDef.DevDescNodeName + " " + this._Index.ToString();
                            }
                            else if (subProp.Name.ToLower() == "DatapointDescription".ToLower())
                            {
                                subProp.Value.Value = "Description Bit " + this._Index.ToString();
                            }
                        }
                    }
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
                    // Applies the current AutoDeclareAll value at once, since the subscribed
                    // handler only reacts to later changes.
                    Event_AutoDeclareChanged(null, null, cpropAutodeclare);
                }



            } // end if (objDescription != null)
        }

        /// <summary>
        /// Copies the raising property's value into every property of this input flagged
        /// AutoDeclare; the others stay as they are.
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
        /// Writes this input's declaration entry. byTyp is always C_DNP3_DATA_TYP_02BIT; only the
        /// event class and the lockout part vary between inputs.
        /// </summary>
        public void Generate_Declaration(StreamWriter swCodeWriter)
        {
            // get the number of digital inputs
            List<CDoubleBinInput> listOfInputObjects = Cglobal.DNP3Project.FindAll(x => x.GetType() == typeof(CDoubleBinInput)).Cast<CDoubleBinInput>().ToList();
            // Supplies the closing parentheses, so the entry is complete either way. With
            // DoubleBinInput_Lockout other than "0" and a lockout time t, the text is "), tonDP :=
            // (PT := t))", which closes tyIdent before adding the timer. With "0" it is just "))".
            string sDebounceData = GetPropertyValueByName("DoubleBinInput_Lockout") != "0" ? "), tonDP := (PT := " + GetPropertyValueByName("DoubleBinInput_LockoutTime") + "))" : "))";
            // Index 0 gets a single tab and a fixed 16#0000; every other index gets a long run of
            // tabs and its hex form.
            if (this._Index == 0)
            {
                swCodeWriter.Write("\t(tyIdent := (" +
                                            "wObjIndex := 16#0000" +
                                            ", byTyp := C_DNP3_DATA_TYP_02BIT" +
                                            ", aClass := " + Cglobal.GetDNP3EnumClass(this.GetPropertyValueByName("DoubleBinInput_Event")) +
                                            sDebounceData);
            }
            else
            {
                swCodeWriter.Write("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t(tyIdent := (" +
                                             "wObjIndex := 16#" + Cglobal.GetHexString(_Index) +
                                                 ", byTyp := C_DNP3_DATA_TYP_02BIT" +
                                             ", aClass := " + Cglobal.GetDNP3EnumClass(this.GetPropertyValueByName("DoubleBinInput_Event")) +
                                             sDebounceData);
            }
            // Only index count-1 ends with ";". With five inputs, index 4 closes the list and
            // indexes 0 to 3 end with ",".
            if (_Index == listOfInputObjects.Count - 1)
            {
                swCodeWriter.Write(";\r\n");
            }
            else
            {
                swCodeWriter.Write(",\r\n");
            }
        }


        /// <summary>
        /// Builds the same entry with enum names prefixed by DNP3.GCL_DNP3. and the event class in
        /// brackets. After the last entry it writes "];".
        /// </summary>
        public void Generate_Declaration_eCockPit(StreamWriter swCodeWriter)
        {
            // get the number of digital inputs
            List<CDoubleBinInput> listOfInputObjects = Cglobal.DNP3Project.FindAll(x => x.GetType() == typeof(CDoubleBinInput)).Cast<CDoubleBinInput>().ToList();
            string sDebounceData = GetPropertyValueByName("DoubleBinInput_Lockout") != "0" ? "), tonDP := (PT := " + GetPropertyValueByName("DoubleBinInput_LockoutTime") + "))" : "))";
            if (this._Index == 0)
            {
                swCodeWriter.Write("\t(tyIdent := (" +
                                            "wObjIndex := 16#0000" +
                                            ", byTyp := DNP3.GCL_DNP3.C_DNP3_DATA_TYP_02BIT" +
                                            ", aClass := [DNP3.GCL_DNP3." + Cglobal.GetDNP3EnumClass(this.GetPropertyValueByName("DoubleBinInput_Event")) + "]" + sDebounceData);
            }
            else
            {
                swCodeWriter.Write("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t(tyIdent := (" +
                                             "wObjIndex := 16#" + Cglobal.GetHexString(_Index) +
                                             ", byTyp := DNP3.GCL_DNP3.C_DNP3_DATA_TYP_02BIT" +
                                             ", aClass := [DNP3.GCL_DNP3." + Cglobal.GetDNP3EnumClass(this.GetPropertyValueByName("DoubleBinInput_Event")) + "]" + sDebounceData);
            }
            if (_Index == listOfInputObjects.Count - 1)
            {
                swCodeWriter.Write("];\r\n");
            }
            else
            {
                swCodeWriter.Write(",\r\n");
            }
        }


        /// <summary>
        /// Emits this input's code block: up to eight flag assignments, the call to its aGr003
        /// element, an optional event call, then an empty line. The assignments precede the call in
        /// the emitted text, so they take effect before that call runs.
        /// </summary>
        public void Generate_ProgrammCode(StreamWriter swCodeWriter)
        {
            // zuordnung eingang
            if (!string.IsNullOrEmpty(this.GetPropertyValueByName("inpQuInput_Online")))
            {
                // Each of flag bits 0 to 7 is assigned from its property only when that property
                // is non-empty; an empty property produces no line. Bits 6 and 7 take the
                // DoubleBinInput_Bit0 and DoubleBinInput_Bit1 values.
                swCodeWriter.WriteLine("aGr003[" + _Index + "].byFlags.0 := " + this.GetPropertyValueByName("inpQuInput_Online") + ";");
            }
            if (!string.IsNullOrEmpty(this.GetPropertyValueByName("inpQuInput_Restart")))
            {
                swCodeWriter.WriteLine("aGr003[" + _Index + "].byFlags.1 := " + this.GetPropertyValueByName("inpQuInput_Restart") + ";");
            }
            if (!string.IsNullOrEmpty(this.GetPropertyValueByName("inpQuInput_CommLost")))
            {
                swCodeWriter.WriteLine("aGr003[" + _Index + "].byFlags.2 := " + this.GetPropertyValueByName("inpQuInput_CommLost") + ";");
            }
            if (!string.IsNullOrEmpty(this.GetPropertyValueByName("inpQuInput_RemForced")))
            {
                swCodeWriter.WriteLine("aGr003[" + _Index + "].byFlags.3 := " + this.GetPropertyValueByName("inpQuInput_RemForced") + ";");
            }
            if (!string.IsNullOrEmpty(this.GetPropertyValueByName("inpQuInput_LocForced")))
            {
                swCodeWriter.WriteLine("aGr003[" + _Index + "].byFlags.4 := " + this.GetPropertyValueByName("inpQuInput_LocForced") + ";");
            }
            if (!string.IsNullOrEmpty(this.GetPropertyValueByName("inpQuInput_ChatFilter")))
            {
                swCodeWriter.WriteLine("aGr003[" + _Index + "].byFlags.5 := " + this.GetPropertyValueByName("inpQuInput_ChatFilter") + ";");
            }
            if (!string.IsNullOrEmpty(this.GetPropertyValueByName("DoubleBinInput_Bit0")))
            {
                swCodeWriter.WriteLine("aGr003[" + _Index + "].byFlags.6 := " + this.GetPropertyValueByName("DoubleBinInput_Bit0") + ";");
            }
            if (!string.IsNullOrEmpty(this.GetPropertyValueByName("DoubleBinInput_Bit1")))
            {
                swCodeWriter.WriteLine("aGr003[" + _Index + "].byFlags.7 := " + this.GetPropertyValueByName("DoubleBinInput_Bit1") + ";");
            }

            // aufruf funkbauslock
            swCodeWriter.WriteLine("aGr003[" + _Index + "]();");



            // Generate Code for Generating events
            if (this.GetPropertyValueByName("DoubleBinInput_Event") != "0")
            {
                // Nothing is emitted when DoubleBinInput_Event is "0". Trigger mode "1" calls
                // mEvExt with the configured trigger input; any other mode calls mEvLoc.
                if (this.GetPropertyValueByName("cobEventTriggerModeDI") == "1")
                {
                    // A named time variable is passed by address via ADR; without one, pEvTime is
                    // set to 0.
                    if (!string.IsNullOrEmpty(this.GetPropertyValueByName("inpEventTriggerTime")))
                    {
                        swCodeWriter.WriteLine("aGr003[" + _Index + "].mEvExt(xEvTrig := " + this.GetPropertyValueByName("inpEventTriggerInput") + ", pEvTime := ADR(" + this.GetPropertyValueByName("inpEventTriggerTime") + "));");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("aGr003[" + _Index + "].mEvExt(xEvTrig := " + this.GetPropertyValueByName("inpEventTriggerInput") + ", pEvTime := 0);");
                    }
                }
                else
                {
                    swCodeWriter.WriteLine("aGr003[" + _Index + "].mEvLoc();");
                }
            }
            // The empty line separates this input's block from the next in the output.
            swCodeWriter.WriteLine("");
        }


        /// <summary>
        /// Writes a data point only when both the group and the event class enum entry are found.
        /// Here name and description are written as property values through CreateDataPointValue.
        /// </summary>
        public void DevDesc_SaveNode(XmlDocument docXmlDocument, XmlNode tnTargetNode)
        {
            // extract data vor export
            CpropertyModel.CEnumItem cEventClass = CpropertyModel.GetEnumByIx("ENUM_EventClass", Convert.ToInt32(GetPropertyValueByName("DoubleBinInput_Event")));

            // create data object
            XmlElement xmlDataPoint = null;
            CpropertyModel.CGroup cgroupDef = CpropertyModel.GetGroup(this.NodeName);
            if (cgroupDef != null && cEventClass != null)
            {
                xmlDataPoint = docXmlDocument.CreateElement(cgroupDef.DevDescNodeName, docXmlDocument.DocumentElement.NamespaceURI);
                // write all the required fields out
                xmlDataPoint.AppendChild(CxmlDeviceProfile.CreateDataPointValue(docXmlDocument, this, "index", Index.ToString()));
                xmlDataPoint.AppendChild(CxmlDeviceProfile.CreateDataPointValue(docXmlDocument, this, "name", GetPropertyValueByName("DatapointName")));
                xmlDataPoint.AppendChild(CxmlDeviceProfile.CreateDataPointValue(docXmlDocument, this, "description", GetPropertyValueByName("DatapointDescription")));
                // The configured event class is exported under changeEventClass, using its
                // DevProfileName.
                xmlDataPoint.AppendChild(CxmlDeviceProfile.CreateDataPointValue(docXmlDocument, this, "changeEventClass", cEventClass.DevProfileName));
                //write object into xml document
                tnTargetNode.AppendChild(xmlDataPoint);
            }

        }

        /// <summary>
        /// Reads back name, description and changeEventClass; index and any other child elements
        /// are ignored.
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
                else if (tnNode.Name == "changeEventClass")
                {
                    // Maps the profile name back to an enum ID. An unknown class name leaves
                    // DoubleBinInput_Event unchanged.
                    cevItem = cenumEventClasses.Entries.Find(x => x.DevProfileName == tnNode.InnerText);
                    if (cevItem != null)
                    {
                        SetPropertyValueByName("DoubleBinInput_Event", cevItem.ID.ToString());
                    }
                }

            } // end foreach

        }

        /// <summary>
        /// Sets the field and the "Index" property as a decimal string, then refreshes the display
        /// text with SetText. The bit sub-property names keep the index they were given at
        /// construction.
        /// </summary>
        public void UpdateIndex(int iIndex)
        {
            CpropertyModel.CobjectDescription objDescription = CpropertyModel.GetMyProperties(this.GetType());

            // update Index Propertie
            this._Index = iIndex;
            CProperty cprop = Properties.Find(x => x.Name == "Index");
            if (cprop != null) { cprop.Value.Value = this._Index.ToString(); }

            // ChangeObject Description
            this.SetText();
        }
    }
}
