/*
 * Models one binary input data point as a tree node with properties, and turns it into generated
 * controller code and device-profile XML. The constructor loads the property set and takes the
 * next index from the count of binary inputs already in the project. It then names the bit
 * sub-properties after that index and hooks the root's AutoDeclareAll property. Each object writes
 * one array-initializer entry, and the object whose index equals the count minus one closes the
 * list, so indexes must run without gaps from 0. Generate_ProgrammCode writes the per-index flag
 * and call lines, while the DevDesc methods map name, description and event class to and from XML.
 */
#region USING

using System;
using System.Collections.Generic;
using System.Linq;
using DNP3Konfigurator.Data.DNP3.Basic;

#endregion

namespace DNP3Konfigurator.Data.DNP3.DataObject
{
    class CBinaryInput : CTreeBase, ICodeInterface, IObject
    {
        /// <summary>
        /// Position of this input in the generated aGr001 array and its wObjIndex. It is set only
        /// through UpdateIndex, which also mirrors it into the "Index" property.
        /// </summary>
        private int _Index;
        /// <summary>
        /// Copied from the property-model group in the constructor and exposed read-only.
        /// </summary>
        private string _DevDescGrp;

        public int      Index    { get { return _Index; }}
        public string   DevDescGrp { get { return _DevDescGrp; } }
        #region CONSTRUCTOR

        public CBinaryInput()
        {
            // Without a model description the object stays bare: no properties, no index and no
            // event hook.
            CpropertyModel.CobjectDescription objDescription = CpropertyModel.GetMyProperties(this.GetType());
            if (objDescription == null)
            { return; }

            this.Properties = objDescription.Properties;
            NodeName        = objDescription.Name;
            NodeDescription = objDescription.Description;

			ImageIndex      = Cglobal.ilMainImageList.Images.IndexOfKey("GrpBI.png");

            // The group is looked up by the lower-cased model name. It supplies the device-profile
            // group and the node name used to build default datapoint names.
            CpropertyModel.CGroup cgroup = CpropertyModel.GetGroup(objDescription.Name.ToLower());
            _DevDescGrp = cgroup.DevDescGrp;
            Cdnp3Project oProject = Cglobal.DNP3Project;
            // The index is the number of binary inputs found in the project at construction time.
            // For example, with inputs 0, 1 and 2 present, the new one gets index 3.
            var oList = oProject.FindAll(x => (x.GetType() == this.GetType())).Cast<IObject>().ToList();

            UpdateIndex(oList.Count);

            Cglobal.RegisterEvents(this.Properties, this);

            foreach (CProperty oProp in this.Properties)
            {
                // Only "BinaryInput_Bit" properties that carry sub-properties get defaults. A
                // datapoint name becomes the group's node name plus a space and the index, and the
                // description becomes "Description Bit " plus the index.
                if ((cgroup != null)&&(oProp.Name.IndexOf("BinaryInput_Bit") != -1) && (oProp.SubProperties != null))
                {
                    foreach (CProperty oSubProp in oProp.SubProperties)
                    {
                        if (oSubProp.Name.ToLower() == ("DatapointName").ToLower()) { oSubProp.Value.Value = cgroup.DevDescNodeName + " " + this._Index.ToString(); }
                        else if (oSubProp.Name.ToLower() == ("DatapointDescription").ToLower()) { oSubProp.Value.Value = "Description Bit " + this._Index.ToString(); }
                    }
                }
            }


            // The root configuration element is the project entry without a parent (IDParent is
            // Guid.Empty).
            IBaseConfElement cRootConfig = (Cglobal.DNP3Project).Where(x => x.IDParent == Guid.Empty).FirstOrDefault();
            if (cRootConfig != null)
            {
                CProperty cAutoDeclarAll = cRootConfig.GetPropertyByName("AutoDeclareAll");
                if (cAutoDeclarAll != null)
                {
                    cAutoDeclarAll.PropertyChangedEvent += Event_AutoDeclareChanged;
                }
                // Called once right away so the properties start with the root's current
                // AutoDeclareAll value, not only after its next change.
                Event_AutoDeclareChanged(null, null, cAutoDeclarAll);
            }
        }
        /// <summary>
        /// Copies the value of the raising property into every property whose value is flagged
        /// AutoDeclare. This keeps those flags in step with the project-wide AutoDeclareAll
        /// setting.
        /// </summary>
        void Event_AutoDeclareChanged(object sender, EventArgs e, CProperty cRaiseProperty)
        {
            List<CProperty> oPropertyList = Properties.FindAll(x => (x.Value.AutoDeclare));
            foreach (CProperty oProperty in oPropertyList)
            {
                oProperty.Value.Value = cRaiseProperty.Value.Value;
            }
        }
        #endregion /CONSTRUCTOR
        #region INTERFACE_METHODES
        public void Generate_Declaration(System.IO.StreamWriter swCodeWriter)
        {
            // Every binary input in the project is fetched on each call, only to count them for
            // the end-of-list check.
            var oList = Cglobal.DNP3Project.FindAll(x => (x.GetType() == typeof(CBinaryInput))).Cast<CBinaryInput>().ToList();

            // Index 0 starts the initializer right after its opening text with one tab. Later
            // entries are indented by a long tab run and carry the index from Cglobal.GetHexString
            // after "16#".
            if (_Index == 0)
            { swCodeWriter.Write("\t(tyIdent := (wObjIndex := 16#0000, byTyp := C_DNP3_DATA_TYP_01BIT, aClass := " + Cglobal.GetDNP3EnumClass(GetPropertyValueByName("BinaryInput_Event")) + "))"); }
            else
            { swCodeWriter.Write("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t(tyIdent := (wObjIndex := 16#" + Cglobal.GetHexString(_Index) + ", byTyp := C_DNP3_DATA_TYP_01BIT, aClass := " + Cglobal.GetDNP3EnumClass(GetPropertyValueByName("BinaryInput_Event")) + "))"); }
            // The entry at index count minus one ends the list. It writes "];" in an e!COCKPIT
            // project and ";" otherwise, and every other entry writes a comma and a line break.
            if (_Index == oList.Count - 1)
            { swCodeWriter.Write(((Cglobal.xECockpitProject) ? "];" : ";") + "\r\n"); }
            else
            { swCodeWriter.Write(",\r\n"); }
        }
        /// <summary>
        /// Same entry as Generate_Declaration, but the type and class constants carry the
        /// DNP3.GCL_DNP3 prefix and the class sits in square brackets.
        /// </summary>
        public void Generate_Declaration_eCockPit(System.IO.StreamWriter swCodeWriter)
        {
            var oList = Cglobal.DNP3Project.FindAll(x => (x.GetType() == typeof(CBinaryInput))).Cast<CBinaryInput>().ToList();

            if (_Index == 0)
            { swCodeWriter.Write("\t(tyIdent := (wObjIndex := 16#0000, byTyp := DNP3.GCL_DNP3.C_DNP3_DATA_TYP_01BIT, aClass := [DNP3.GCL_DNP3." + Cglobal.GetDNP3EnumClass(GetPropertyValueByName("BinaryInput_Event")) + "]))"); }
            else
            { swCodeWriter.Write("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t(tyIdent := (wObjIndex := 16#" + Cglobal.GetHexString(_Index) + ", byTyp := DNP3.GCL_DNP3.C_DNP3_DATA_TYP_01BIT, aClass := [DNP3.GCL_DNP3." + Cglobal.GetDNP3EnumClass(GetPropertyValueByName("BinaryInput_Event")) + "]))"); }
            if (_Index == oList.Count - 1)
            { swCodeWriter.Write(((Cglobal.xECockpitProject) ? "];" : ";") + "\r\n"); }
            else
            { swCodeWriter.Write(",\r\n"); }
        }
        /// <summary>
        /// Emits structured-text lines for this input's aGr001 element. Flags come first, then the
        /// cyclic call, then an optional event method call, and a blank line ends the block.
        /// </summary>
        public void Generate_ProgrammCode(System.IO.StreamWriter swCodeWriter)
        {
            // Each quality flag is written only when a source variable is configured. Online,
            // Restart, CommLost, RemForced, LocForced and ChatFilter go to byFlags bits 0 to 5.
            if (!string.IsNullOrEmpty(GetPropertyValueByName("inpQuInput_Online")))      {swCodeWriter.WriteLine("aGr001[" + _Index + "].byFlags.0 := " + GetPropertyValueByName("inpQuInput_Online") + ";");}
            if (!string.IsNullOrEmpty(GetPropertyValueByName("inpQuInput_Restart")))     {swCodeWriter.WriteLine("aGr001[" + _Index + "].byFlags.1 := " + GetPropertyValueByName("inpQuInput_Restart") + ";");}
            if (!string.IsNullOrEmpty(GetPropertyValueByName("inpQuInput_CommLost")))    {swCodeWriter.WriteLine("aGr001[" + _Index + "].byFlags.2 := " + GetPropertyValueByName("inpQuInput_CommLost") + ";");}
            if (!string.IsNullOrEmpty(GetPropertyValueByName("inpQuInput_RemForced")))   {swCodeWriter.WriteLine("aGr001[" + _Index + "].byFlags.3 := " + GetPropertyValueByName("inpQuInput_RemForced") + ";");}
            if (!string.IsNullOrEmpty(GetPropertyValueByName("inpQuInput_LocForced")))   {swCodeWriter.WriteLine("aGr001[" + _Index + "].byFlags.4 := " + GetPropertyValueByName("inpQuInput_LocForced") + ";");}
            if (!string.IsNullOrEmpty(GetPropertyValueByName("inpQuInput_ChatFilter")))  {swCodeWriter.WriteLine("aGr001[" + _Index + "].byFlags.5 := " + GetPropertyValueByName("inpQuInput_ChatFilter") + ";");}
            // The input value itself goes to byFlags bit 7, and bit 6 is never assigned here.
            if (!string.IsNullOrEmpty(GetPropertyValueByName("BinaryInput_Var_Bit0")))    {swCodeWriter.WriteLine("aGr001[" + _Index + "].byFlags.7 := " + GetPropertyValueByName("BinaryInput_Var_Bit0") + ";");}

            
            swCodeWriter.WriteLine(  "aGr001[" + _Index + "]();");


            // An event class value of "0" means no event code at all.
            if (GetPropertyValueByName("BinaryInput_Event") != "0")
            {
                // Trigger mode "1" uses an external trigger input with mEvExt, and any other mode
                // uses mEvLoc. With no trigger time configured, pEvTime is passed as 0 and not as
                // ADR of a variable.
                if (GetPropertyValueByName("cobEventTriggerModeDI") == "1")
                {
                    if (!string.IsNullOrEmpty(GetPropertyValueByName("inpEventTriggerTime")))
                    {
                        swCodeWriter.WriteLine("aGr001[" + _Index + "].mEvExt(xEvTrig := " + GetPropertyValueByName("inpEventTriggerInput") + ", pEvTime := ADR(" + GetPropertyValueByName("inpEventTriggerTime") + "));");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("aGr001[" + _Index + "].mEvExt(xEvTrig := " + GetPropertyValueByName("inpEventTriggerInput") + ", pEvTime := 0);");
                    }
                }
                else
                {
                    swCodeWriter.WriteLine("aGr001[" + _Index + "].mEvLoc();");
                }
            }


            swCodeWriter.WriteLine("");
        }

        public void DevDesc_SaveNode(System.Xml.XmlDocument docXmlDocument, System.Xml.XmlNode tnTargetNode)
        {            
            // The event class property holds the numeric index into ENUM_EventClass, and the
            // matching item supplies the profile's text name.
            CpropertyModel.CEnumItem enmItem = CpropertyModel.GetEnumByIx("ENUM_EventClass", Convert.ToInt32(GetPropertyValueByName("BinaryInput_Event")));
            System.Xml.XmlElement docTemp = null;

            CpropertyModel.CGroup cgroup = CpropertyModel.GetGroup(this.NodeName);
            // No element is written when either the group or the enum item cannot be found.
            if ((cgroup != null)&&(enmItem != null))
            { 
                docTemp = docXmlDocument.CreateElement(cgroup.DevDescNodeName, docXmlDocument.DocumentElement.NamespaceURI);
                docTemp.AppendChild(CxmlDeviceProfile.CreateDataPointValue(docXmlDocument, this, "index", this.Index.ToString()));
                docTemp.AppendChild(CxmlDeviceProfile.CreateDataPointValue(docXmlDocument, this, "name", GetPropertyValueByName("DatapointName")));
                docTemp.AppendChild(CxmlDeviceProfile.CreateDataPointValue(docXmlDocument, this, "description", GetPropertyValueByName("DatapointDescription")));
                docTemp.AppendChild(CxmlDeviceProfile.CreateDataPointValue(docXmlDocument, this, "changeEventClass", enmItem.DevProfileName));
                tnTargetNode.AppendChild(docTemp);
            }
        }
        /// <summary>
        /// Only name, description and changeEventClass children are read, and the index is not
        /// taken from the XML. An unknown class name leaves BinaryInput_Event unchanged.
        /// </summary>
        public void DevDesc_ReadNode(System.Xml.XmlNode tnDataPoint)
        {
            CpropertyModel.CEnum enmClass = CpropertyModel.GetEnum("ENUM_EventClass");

            foreach (System.Xml.XmlNode tnNode in tnDataPoint.ChildNodes)
            {
                if (tnNode.Name == "name") {SetPropertyValueByName("DatapointName", tnNode.InnerText);}
                else if (tnNode.Name == "description") {SetPropertyValueByName("DatapointDescription", tnNode.InnerText);}
                else if (tnNode.Name == "changeEventClass")  
                {
                    // The profile text is mapped back to the enum item, and that item's ID is
                    // stored.
                    CpropertyModel.CEnumItem enmItem = enmClass.Entries.Find(x => x.DevProfileName == tnNode.InnerText);
                    if (enmItem != null) { SetPropertyValueByName("BinaryInput_Event", enmItem.ID.ToString()); }
                }
            }
        }
        #endregion



		/// <summary>
		/// Sets the index and shows it both in the "Index" property, as a decimal string, and in
		/// the tree text via SetText.
		/// </summary>
		public void UpdateIndex(int iIndex)
		{
            CpropertyModel.CobjectDescription objDescription = CpropertyModel.GetMyProperties(this.GetType());

			this._Index = iIndex;
            CProperty cIndex = this.Properties.Find(x => (x.Name == "Index"));
            if (cIndex != null) { cIndex.Value.Value = this._Index.ToString(); } 
			this.SetText();
        }
    }
}
