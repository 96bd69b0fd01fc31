/*
 * Models one DNP3 analog input point in the configuration tree and turns its settings into IEC
 * 61131 text and device-profile XML. The constructor loads the point's property set from the
 * property model, numbers the point by counting the analog inputs already in the project, and
 * hooks the change handlers, including one on the root element's AutoDeclareAll setting. Property
 * edits retype the target variable, open the scaling help, or recompute the scaling factor and
 * offset from the raw and process ranges. The declaration writers emit one element of an array
 * literal per point, so indices must run from 0 to count minus one. The program writer emits flag
 * assignments, the scaled value and a call on aGr030[Index], and the DevDesc methods write and
 * read the point's profile node.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DNP3Konfigurator.Data.DNP3.Basic;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

namespace DNP3Konfigurator.Data.DNP3.DataObject {
    /// <summary>
    /// This class describe an analog input. This class can automatically generate
    /// the IEC61131 code.
    /// </summary>
    internal class CAnalogInput : CTreeBase,ICodeInterface, IObject {
        /// <summary>
        /// Position of this point among the analog inputs. It is used as the aGr030 array
        /// subscript, as wObjIndex in the declarations and as the device-profile index, and is set
        /// only through UpdateIndex.
        /// </summary>
        private int _Index;

        public int Index {
            get { return _Index; }
        }

        /// <summary>
        /// Device-description group name, copied from the property-model group found for this
        /// node's name at construction.
        /// </summary>
        private string _DevDescGrp;

        public string DevDescGrp {
            get { return _DevDescGrp; }
        }

        /// <summary>
        /// When the property model has no description for this type, none of the setup below runs,
        /// so the node keeps no properties, no handlers and index 0.
        /// </summary>
        public CAnalogInput() : base() {
            CpropertyModel.CobjectDescription cObject =
                CpropertyModel.GetMyProperties(this.GetType());
            if (cObject != null) {
                Properties = cObject.Properties;
                NodeName = cObject.Name;
                NodeDescription = cObject.Description;
                ImageIndex = Cglobal.ilMainImageList.Images.IndexOfKey("GrpAI.png");
                CpropertyModel.CGroup cGroup =
                    CpropertyModel.GetGroup(cObject.Name.ToLower());
                _DevDescGrp = cGroup.DevDescGrp;

                // Counted before UpdateIndex: the number of analog inputs in the project at this
                // moment becomes this point's index. If the list does not yet hold this instance,
                // a project with two existing points gives index 2.
                List<IObject> lCountMe =
                    Cglobal.DNP3Project.FindAll(x => x.GetType() == GetType()).Cast<IObject>().ToList();
                Cglobal.RegisterEvents(Properties, this);
                PropertyChangedEvent += Event_PropertyChangedEvent;
                // Raises the var-type handler once with a null sender, so the target variable gets
                // the data type that matches the stored type selection; the null sender also keeps
                // the help dialog from opening.
                CProperty cRaise = this.GetPropertyByName("AnalogInput_VarType");
                if (cRaise != null) {
                    Event_PropertyChangedEvent(null, null, cRaise);
                }
                // The root element is the one whose parent ID is the empty Guid; its
                // AutoDeclareAll property drives the per-point auto-declare properties.
                IBaseConfElement cRootElementn = 
                    Cglobal.DNP3Project.Where(x => x.IDParent == Guid.Empty).FirstOrDefault();
                if (cRootElementn != null) {
                    CProperty cProperty =
                        cRootElementn.GetPropertyByName("AutoDeclareAll");
                    if (cProperty != null) {
                        cProperty.PropertyChangedEvent +=
                            Event_AutoDeclareChanged;
                    }
                    // Applies the current root setting right away, before any change event has
                    // fired.
                    Event_AutoDeclareChanged(null, null, cProperty);
                }
                // Stores the count as this point's index, mirrors it into the Index property and
                // refreshes the node text.
                UpdateIndex(lCountMe.Count);
            }
        }

        private void Event_PropertyChangedEvent(object sender, EventArgs e , CProperty cRaiseProperty) {
            // Type codes map as "1" to DINT, "2" to INT and "3" to REAL; any other value leaves
            // the variable's type as it was.
            if (cRaiseProperty.Name == "AnalogInput_VarType") {
                CProperty cValue = 
                    GetPropertyByName("AnalogInput_Var");
                if (cValue != null) {
                    if (cRaiseProperty.Value.Value == "1") {
                        cValue.Value.Type = "DINT";
                    } else if (cRaiseProperty.Value.Value == "2") {
                        cValue.Value.Type = "INT";
                    } else if (cRaiseProperty.Value.Value == "3") {
                        cValue.Value.Type = "REAL";
                    }
                }
            } else if (cRaiseProperty.Name == "AnalogInput_Scaling_Help")
            {
                // The help dialog opens only for real edits, because the constructor's calls pass
                // a null sender.
                if (sender != null)
                {
                    FormHelp_Scaling dlg =
                        new FormHelp_Scaling(
                            ClanguageModel.GetText("sMsgScaling_AnalogInput"),
                            ClanguageModel.GetText("sMsgScaling_AI_Y"),true);
                    dlg.ShowDialog();
                }   
            }
            else if (cRaiseProperty.Name == "AnalogInput_ScalingRaw_Min" ||
               cRaiseProperty.Name == "AnalogInput_ScalingRaw_Max" ||
               cRaiseProperty.Name == "AnalogInput_ScalingProcess_Min" ||
               cRaiseProperty.Name == "AnalogInput_ScalingProcess_Max")
            {
                // Any change to one of the four range limits recomputes factor and offset from all
                // four.
                Event_Scaling(sender, e, cRaiseProperty);
            }
        }


        /// <summary>
        /// This method generate the IEC61131 declaration code. 
        /// </summary>
        /// <param name="swCodeWriter"></param>
        public void Generate_Declaration(StreamWriter swCodeWriter) {
            // The count is taken again on each call to find the last element, which receives the
            // terminator.
            List<CAnalogInput> lCountMe =
                Cglobal.DNP3Project.FindAll(x => x.GetType() == typeof(CAnalogInput)).Cast<CAnalogInput>().ToList();
            // Index 0 opens the array literal with one tab; later elements are indented with
            // nineteen tabs to line up under it, and their object index is written in hex.
            if (_Index == 0) {
                swCodeWriter.Write("\t(tyIdent := " +
                    "(wObjIndex := 16#0000, " +
                    "byTyp := " + 
                        Cglobal.GetDNP3EnumDatatype(GetPropertyValueByName("AnalogInput_VarType")) + ", " +
                    "aClass := " + Cglobal.GetDNP3EnumClass(GetPropertyValueByName("AnalogInput_Event")) + "" +
                    "))");
            }
            else {
                swCodeWriter.Write("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t" +
                    "(tyIdent := " +
                    "(wObjIndex := 16#" + Cglobal.GetHexString(_Index) + ", " +
                    "byTyp := " +
                        Cglobal.GetDNP3EnumDatatype(GetPropertyValueByName("AnalogInput_VarType"))+ ", " +
                    "aClass := " + Cglobal.GetDNP3EnumClass(GetPropertyValueByName("AnalogInput_Event")) + "" +
                    "))");
            }
            // Only the element whose index equals count minus one ends the statement with ";"; all
            // others get ",". With three points, indices 0 and 1 write "," and index 2 writes ";".
            // Gaps or duplicates in the indices would leave the list unterminated or would end it
            // early.
            if (_Index == lCountMe.Count - 1) {
                swCodeWriter.Write(";\r\n");
            }
            else {
                swCodeWriter.Write(",\r\n");
            }
        }
        /// <summary>
        /// This method generate the IEC61131 declaration code. 
        /// </summary>
        /// <param name="swCodeWriter"></param>
        public void Generate_Declaration_eCockPit(StreamWriter swCodeWriter) {
            List<CAnalogInput> lCountMe =
              Cglobal.DNP3Project.FindAll(x => x.GetType() == typeof(CAnalogInput)).Cast<CAnalogInput>().ToList();
            // Same layout as the plain declaration, but the datatype and class enum names are
            // qualified with DNP3.GCL_DNP3, and the class is wrapped in brackets.
            if (_Index == 0) {
                swCodeWriter.Write("\t(tyIdent := (" +
                    "wObjIndex := 16#0000, " +
                    "byTyp := DNP3.GCL_DNP3." + 
                        Cglobal.GetDNP3EnumDatatype(GetPropertyValueByName("AnalogInput_VarType")) + ", " +
                    "aClass := [DNP3.GCL_DNP3." + Cglobal.GetDNP3EnumClass(GetPropertyValueByName("AnalogInput_Event")) + "]" +
                    "))");
            }
            else {
                swCodeWriter.Write("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t" +
                    "(tyIdent := (" +
                    "wObjIndex := 16#" + Cglobal.GetHexString(_Index) + ", " +
                    "byTyp := DNP3.GCL_DNP3." + 
                        Cglobal.GetDNP3EnumDatatype(GetPropertyValueByName("AnalogInput_VarType")) + ", " +
                   "aClass := [DNP3.GCL_DNP3." + Cglobal.GetDNP3EnumClass(GetPropertyValueByName("AnalogInput_Event")) + "]" +
                    "))");
            }
            // In this variant the last element closes the array with "];".
            if (_Index == lCountMe.Count - 1) {
                swCodeWriter.Write("];\r\n");
            }
            else {
                swCodeWriter.Write(",\r\n");
            }
        }
        /// <summary>
        /// This method generate the IEC61131 programm code.
        /// </summary>
        /// <param name="swCodeWriter"></param>
        public void Generate_ProgrammCode(StreamWriter swCodeWriter) {
            #region _flags

            // Each quality flag bit, 0 to 6 of byFlags, is assigned only when a variable name is
            // configured for it; empty mappings produce no line.
            if (!String.IsNullOrEmpty(GetPropertyValueByName("inpQuInput_Online"))) {
                swCodeWriter.WriteLine("aGr030[" + _Index + "].byFlags.0 := " +
                    GetPropertyValueByName("inpQuInput_Online") + ";");
            }
            if (!String.IsNullOrEmpty(GetPropertyValueByName("inpQuInput_Restart"))) {
                swCodeWriter.WriteLine("aGr030[" + _Index + "].byFlags.1 := " +
                    GetPropertyValueByName("inpQuInput_Restart") + ";");
            }
            if (!String.IsNullOrEmpty(GetPropertyValueByName("inpQuInput_CommLost"))) {
                swCodeWriter.WriteLine("aGr030[" + _Index + "].byFlags.2 := " +
                    GetPropertyValueByName("inpQuInput_CommLost") + ";");
            }
            if (!String.IsNullOrEmpty(GetPropertyValueByName("inpQuInput_RemForced"))) {
                swCodeWriter.WriteLine("aGr030[" + _Index + "].byFlags.3 := " +
                    GetPropertyValueByName("inpQuInput_RemForced") + ";");
            }
            if (!String.IsNullOrEmpty(GetPropertyValueByName("inpQuInput_LocForced"))) {
                swCodeWriter.WriteLine("aGr030[" + _Index + "].byFlags.4 := " +
                    GetPropertyValueByName("inpQuInput_LocForced") + ";");
            }
            if (!String.IsNullOrEmpty(GetPropertyValueByName("inpQuInput_OverRange"))) {
                swCodeWriter.WriteLine("aGr030[" + _Index + "].byFlags.5 := " +
                    GetPropertyValueByName("inpQuInput_OverRange") + ";");
            }
            if (!String.IsNullOrEmpty(GetPropertyValueByName("inpQuInput_RefError"))) {
                swCodeWriter.WriteLine("aGr030[" + _Index + "].byFlags.6 := " +
                    GetPropertyValueByName("inpQuInput_RefError") + ";");
            }
            #endregion

            // The offset is read with a dot decimal independent of the current culture.
            Single fOffset =
                Convert.ToSingle(GetPropertyValueByName("AnalogInput_Scaling_Offset").Replace(",", "."),
                CultureInfo.InvariantCulture);
            // The factor is kept as text and compared as text below, so only exactly "1" counts as
            // a unity factor; "1.0" does not.
            string sFactor = GetPropertyValueByName("AnalogInput_Scaling_Factor");
            string sRProcessVar = string.Empty;
            // With a zero offset and a factor of "1", the process variable is used unchanged.
            if ((fOffset == 0) && (sFactor == "1"))
            {
                 sRProcessVar = GetPropertyValueByName("AnalogInput_ProcessVar");
            }
            else
            {
                // Otherwise this builds "PV * factor" plus the offset. A positive offset is joined
                // with " + ", and a negative one relies on its own minus sign. For example, factor
                // 0.00625 with offset -25 gives "PV * 0.00625-25", offset 3 gives "PV * 0.00625 +
                // 3", and offset 0 adds nothing.
                sRProcessVar =
                    GetPropertyValueByName("AnalogInput_ProcessVar") +
                    " * " + sFactor +
                    (fOffset == 0 ? string.Empty : (fOffset < 0 ? "" : " + ") + fOffset);
            }
            
            string sVar = GetPropertyValueByName("AnalogInput_Var");
            string sVarType = GetPropertyValueByName("AnalogInput_VarType");
            // REAL hysteresis is the default, with commas turned into dots; DINT and INT replace
            // it below with their own parameter name and property.
            string sHysterese =
                ", rEvHyst := " + GetPropertyValueByName("AnalogInputR_Hysterese").Replace(",", ".");
            if (sVarType == "1") {
                sHysterese = ", dwEvHyst := " + GetPropertyValueByName("AnalogInputDW_Hysterese");
            }
            if (sVarType == "2")
            {
                sHysterese = ", wEvHyst := " + GetPropertyValueByName("AnalogInputW_Hysterese");
            }
            #region _data

            // Scaling is applied only when the process-variable label option is "1" and a process
            // variable is set; otherwise sVar stays the configured variable.
            if (GetPropertyValueByName("AnalogInput_ProcessVar_Label") == "1") {
                if (GetPropertyValueByName("AnalogInput_ProcessVar") != "") {
                    // With a target variable, an assignment to it is written. A factor other than
                    // "1" makes the expression REAL, so DINT and INT targets get a REAL_TO_DINT or
                    // REAL_TO_INT conversion.
                    if (!string.IsNullOrEmpty(sVar)) 
                    {
                        if ((sVarType == "1") && (sFactor != "1"))
                        {
                            swCodeWriter.WriteLine(sVar + " := REAL_TO_DINT(" + sRProcessVar + ");");
                        }
                        else if ((sVarType == "2") && (sFactor != "1"))
                        {
                            swCodeWriter.WriteLine(sVar + " := REAL_TO_INT(" + sRProcessVar + ");");
                        }
                        else {
                            swCodeWriter.WriteLine(sVar + " := " + sRProcessVar + ";");
                        }
                    } else {
                        // Without a target variable, the expression itself, converted where
                        // needed, becomes the value argument of the call written below.
                        if ((sVarType == "1") && (sFactor != "1")) {
                            sVar = "REAL_TO_DINT(" + sRProcessVar + ")";
                        } else if ((sVarType == "2") && (sFactor != "1")) {
                            sVar = "REAL_TO_INT(" + sRProcessVar + ")";
                        } else {
                            sVar = sRProcessVar;
                        }
                    }
                }
            }
            // Each type case passes the value under its own parameter name: diVal, iVal or rVal.
            // Event class "0" gives a plain call. Otherwise trigger mode "1" calls mEvLoc with the
            // hysteresis, and mode "2" calls mEvExt with the trigger input and the address of the
            // trigger time, or 0 when no time variable is set. Other modes or types write nothing.
            switch(sVarType) {
                case "1":   // DINT
                    if(GetPropertyValueByName("AnalogInput_Event") != "0") {
                        if (GetPropertyValueByName("cobEventTriggerModeAI") == "1") {
                            swCodeWriter.WriteLine(
                                "aGr030[" + _Index + "].mEvLoc(diVal := " +
                                sVar + 
                                sHysterese + ");");
                        } else if (
                            GetPropertyValueByName("cobEventTriggerModeAI") == "2") {
                            if (!string.IsNullOrEmpty(GetPropertyValueByName("inpEventTriggerTime"))) {
                                swCodeWriter.WriteLine(
                                    "aGr030[" + _Index + "].mEvExt(diVal := " +
                                    sVar + ", xEvTrig := " + GetPropertyValueByName("inpEventTriggerInput") +
                                    ", pEvTime := ADR(" + GetPropertyValueByName("inpEventTriggerTime") + "));");
                            } 
                            else
                            {
                                swCodeWriter.WriteLine(
                                    "aGr030[" + _Index + "].mEvExt(diVal := " +
                                    sVar + ", xEvTrig := " +
                                    GetPropertyValueByName("inpEventTriggerInput") +
                                    ", pEvTime := 0);");
                            }
                        }
                    } else {
                        swCodeWriter.WriteLine(
                            "aGr030[" + _Index + "](diVal := " +
                            sVar + ");");
                    }
                break;
                case "2":   // INT
                if (GetPropertyValueByName("AnalogInput_Event") != "0") {
                    if (GetPropertyValueByName("cobEventTriggerModeAI") == "1")
                    {
                         swCodeWriter.WriteLine(
                            "aGr030[" + _Index + "].mEvLoc(iVal := " +
                            sVar + 
                            sHysterese + ");");
                    } else if (GetPropertyValueByName("cobEventTriggerModeAI") == "2") {
                        if (!string.IsNullOrEmpty(GetPropertyValueByName("inpEventTriggerTime")))
                        {
                            swCodeWriter.WriteLine(
                                "aGr030[" + _Index + "].mEvExt(iVal := " +
                                sVar + ", xEvTrig := " + GetPropertyValueByName("inpEventTriggerInput") +
                                ", pEvTime := ADR(" + GetPropertyValueByName("inpEventTriggerTime") + "));");
                        }
                        else {
                            swCodeWriter.WriteLine(
                                "aGr030[" + _Index + "].mEvExt(iVal := " +
                                sVar + ", xEvTrig := " +
                                GetPropertyValueByName("inpEventTriggerInput") +
                                ", pEvTime := 0);");
                        }
                    }
                } else {
                    swCodeWriter.WriteLine(
                            "aGr030[" + _Index + "](iVal := " +
                            sVar + ");");
                }
                break;
                case "3":   // REAL
                if (GetPropertyValueByName("AnalogInput_Event") != "0") {
                    if (GetPropertyValueByName("cobEventTriggerModeAI") == "1")
                    {
                         swCodeWriter.WriteLine(
                            "aGr030[" + _Index + "].mEvLoc(rVal := " +
                            sVar + 
                            sHysterese + ");");
                    } else if (GetPropertyValueByName("cobEventTriggerModeAI") == "2") {
                        if (!string.IsNullOrEmpty(GetPropertyValueByName("inpEventTriggerTime")))
                        {
                            swCodeWriter.WriteLine(
                                 "aGr030[" + _Index + "].mEvExt(rVal := " +
                                 sVar + ", xEvTrig := " + GetPropertyValueByName("inpEventTriggerInput") +
                                ", pEvTime := ADR(" + GetPropertyValueByName("inpEventTriggerTime") + "));");
                        }
                        else {

                            swCodeWriter.WriteLine(
                                    "aGr030[" + _Index + "].mEvExt(rVal := " +
                                    sVar + ", xEvTrig := " +
                                    GetPropertyValueByName("inpEventTriggerInput") +
                                    ", pEvTime := 0);");
                        }
                    }
                } else {
                    swCodeWriter.WriteLine(
                            "aGr030[" + _Index + "](rVal := " +
                            sVar + ");");
                }
                break;
            }
            #endregion
            // A blank line separates this point's block from the next one.
            swCodeWriter.WriteLine("");
        }

        /// <summary>
        /// This method write the node entry in the DevDesc.xml
        /// </summary>
        /// <param name="docXmlDocument"></param>
        /// <param name="tnTargetNode"></param>
        public void DevDesc_SaveNode(XmlDocument docXmlDocument, XmlNode tnTargetNode) {
            // The stored event class number selects the enum entry whose profile name is written
            // as changeEventClass. The value must be numeric text, or Convert.ToInt32 throws.
            CpropertyModel.CEnumItem cEnumItem =
                   CpropertyModel.GetEnumByIx(
                       "ENUM_EventClass",
                       Convert.ToInt32(GetPropertyValueByName("AnalogInput_Event")));

           XmlElement docXmlElement =
                    null;
           // The group is looked up by node name; when none matches, nothing is appended to the
           // target node.
           CpropertyModel.CGroup cGroup =
               CpropertyModel.GetGroup(NodeName);
            if (cGroup != null)
            {
                // The element is created in the document root's namespace so it matches the
                // profile's other elements.
                docXmlElement =
                     docXmlDocument.CreateElement(
                        cGroup.DevDescNodeName,
                        docXmlDocument.DocumentElement.NamespaceURI);
                docXmlElement.AppendChild(
                    CxmlDeviceProfile.CreateDataPointValue(
                        docXmlDocument,
                        this,
                        "index",
                        this.Index.ToString()));
                docXmlElement.AppendChild(
                    CxmlDeviceProfile.CreateDataPointProp(
                        docXmlDocument,
                        this,
                        "name",
                        "DatapointName"));
                docXmlElement.AppendChild(
                    CxmlDeviceProfile.CreateDataPointProp(
                        docXmlDocument,
                        this,
                        "description",
                        "DatapointDescription"));
                docXmlElement.AppendChild(
                     CxmlDeviceProfile.CreateDataPointValue(
                        docXmlDocument,
                        this,
                        "changeEventClass",
                        cEnumItem.DevProfileName));
                // The transmitted-value limits are fixed text and not taken from the point's
                // settings; the integer pair are the signed 32-bit limits.
                docXmlElement.AppendChild(
                     CxmlDeviceProfile.CreateDataPointValue(
                        docXmlDocument,
                        this,
                        "minIntegerTransmittedValue",
                         "-2147483648"));
                docXmlElement.AppendChild(
                     CxmlDeviceProfile.CreateDataPointValue(
                        docXmlDocument,
                        this,
                        "maxIntegerTransmittedValue",
                        "+2147483647"));
                docXmlElement.AppendChild(
                     CxmlDeviceProfile.CreateDataPointValue(
                        docXmlDocument,
                        this,
                        "minFloatTransmittedValue",
                        "-1.18e-38"));
                docXmlElement.AppendChild(
                    CxmlDeviceProfile.CreateDataPointValue(
                        docXmlDocument,
                        this,
                        "maxFloatTransmittedValue",
                        "1.18e+38"));
                tnTargetNode.AppendChild(docXmlElement);
            }
        }

        /// <summary>
        /// This method read the node from the DevDesc.xml
        /// </summary>
        /// <param name="tnDataPoint"></param>
        public void DevDesc_ReadNode(XmlNode tnDataPoint) {
            CpropertyModel.CEnum cEnum =
                CpropertyModel.GetEnum("ENUM_EventClass");
            // Only name, description and changeEventClass are read back. The index and value
            // limits in the node are ignored, so the index still comes from creation order.
            foreach (XmlNode tnNode in tnDataPoint.ChildNodes) {
                if (tnNode.Name == "name") {
                    SetPropertyValueByName("DatapointName", tnNode.InnerText);
                }
                else if (tnNode.Name == "description") {
                    SetPropertyValueByName("DatapointDescription", tnNode.InnerText);
                }
                else if (tnNode.Name == "changeEventClass") {
                    // The class is matched by profile name and stored as its enum ID; an unknown
                    // name leaves AnalogInput_Event unchanged.
                    CpropertyModel.CEnumItem cEnumItem =
                        cEnum.Entries.Find(x => x.DevProfileName == tnNode.InnerText);
                    if (cEnumItem != null) {
                        SetPropertyValueByName(
                            "AnalogInput_Event",
                            cEnumItem.ID.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// This method set the index of the object and update the index property and the node text.
        /// </summary>
        /// <param name="iIndex"></param>
        public void UpdateIndex(int iIndex) {
            CpropertyModel.GetMyProperties(this.GetType());
            // Mirrors the index into the "Index" property when it exists, then refreshes the tree
            // node text.
            _Index = iIndex;
            CProperty cValue =
                Properties.Find(x => x.Name == "Index");
            if (cValue != null) {
                cValue.Value.Value = _Index.ToString();
            }
            SetText();
        }
        /// <summary>
        /// This method calculate the offset end the factor
        /// from the raw tag and process tag value.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_Scaling(object sender, EventArgs e, CProperty cRaiseProperty) {
            // The comma-to-dot replacement followed by parsing with the "en" culture reads
            // stored values such as "0.5" with a dot decimal.
            float fOffset =
                Convert.ToSingle(GetPropertyValueByName("AnalogInput_Scaling_Offset").Replace(",", "."),
                new CultureInfo("en"));
            float fFactor =
                Convert.ToSingle(GetPropertyValueByName("AnalogInput_Scaling_Factor").Replace(",", "."),
                new CultureInfo("en"));
            // The four limits are read with commas turned into dots and parsed with the "en"
            // culture, so "4000,5" and "4000.5" give the same value.
            float fRawMin =
                  Convert.ToSingle(GetPropertyValueByName("AnalogInput_ScalingRaw_Min").Replace(",", "."),
                  new CultureInfo("en"));
            float fRawMax =
                Convert.ToSingle(GetPropertyValueByName("AnalogInput_ScalingRaw_Max").Replace(",", "."),
                  new CultureInfo("en"));
            float fProcessMin =
                  Convert.ToSingle(GetPropertyValueByName("AnalogInput_ScalingProcess_Min").Replace(",", "."),
                  new CultureInfo("en"));
            float fProcessMax =
                Convert.ToSingle(GetPropertyValueByName("AnalogInput_ScalingProcess_Max").Replace(",", "."),
                  new CultureInfo("en"));

            // At this step the factor is the raw span per process unit, and the offset solves for
            // the process value at the raw maximum. For raw 4000..20000 and process 0..100, the
            // factor is 16000/100 = 160 and the offset is (100*160 - 20000)/160 = -25.
            fFactor = (fRawMax - fRawMin) / (fProcessMax - fProcessMin);
            fOffset = fProcessMin;
            // Equal raw limits give a zero span: the factor stays 0 and the offset falls back to
            // the process minimum. The reciprocal below then turns the 0 into infinity, and the
            // method stops at the check.
            if (fFactor != 0)
            {
                fOffset = ((fProcessMax * fFactor) - fRawMax) / fFactor;
            }
            else
            {
                fFactor = 0;
            }

            // The offset is rounded to a whole number with Math.Round's default to-even rule, so
            // 12.5 is stored as 12 and 13.5 as 14.
            fOffset = Convert.ToSingle(Math.Round(fOffset, 0));
            // The stored factor is the reciprocal, process units per raw count, which the
            // generated code multiplies by. Continuing the example, 1/160 = 0.00625, so raw 4000
            // gives 25 - 25 = 0 and raw 20000 gives 125 - 25 = 100.
            fFactor = 1 / fFactor;
            // Infinite or NaN results, for example from equal process limits or equal raw limits,
            // show a message and return before anything is written, so the stored scaling stays as
            // it was.
            if ((Single.IsInfinity(fFactor)) || (Single.IsInfinity(fOffset)))
            {
                MessageBox.Show(
                ClanguageModel.GetText("sMsg_ValueInfinity"),
                ClanguageModel.GetText("sMsg_Error"),
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if ((Single.IsNaN(fFactor)) || (Single.IsNaN(fOffset)))
            {
                MessageBox.Show(
                ClanguageModel.GetText("sMsg_ValueNAN").Replace("###1", fFactor.ToString()),
                ClanguageModel.GetText("sMsg_Error"),
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Writes all six values back as text with dot decimals, so the raw and process limits
            // are also rewritten in this form.
            SetPropertyValue("AnalogInput_Scaling_Offset", fOffset.ToString().Replace(",", "."));
            SetPropertyValue("AnalogInput_Scaling_Factor", fFactor.ToString().Replace(",", "."));
            SetPropertyValue("AnalogInput_ScalingRaw_Min", fRawMin.ToString().Replace(",", "."));
            SetPropertyValue("AnalogInput_ScalingRaw_Max", fRawMax.ToString().Replace(",", "."));
            SetPropertyValue("AnalogInput_ScalingProcess_Min", fProcessMin.ToString().Replace(",", "."));
            SetPropertyValue("AnalogInput_ScalingProcess_Max", fProcessMax.ToString().Replace(",", "."));
        }

        /// <summary>
        /// Sets the stored value and, when an editor control is bound, its displayed text, so the
        /// edit grid shows the new value at once.
        /// </summary>
        private void SetPropertyValue(string sPropName, string sValue)
        {
            CProperty cProperty =
                this.GetPropertyByName(sPropName);
            if (cProperty != null)
            {
                cProperty.Value.Value = sValue;
                if (cProperty.Control != null)
                {
                    cProperty.Control.Text = sValue;
                }
            }
        }
    
        /// <summary>
        /// This method copy the auto declare setting to all auto declare properties
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="cRaiseProperty"></param>
        private void Event_AutoDeclareChanged(object sender, EventArgs e, CProperty cRaiseProperty) {
            // Every property flagged AutoDeclare receives the raising property's value, so each
            // change of the root AutoDeclareAll setting overrides the per-point choices.
            List<CProperty> lCountMe =
                this.Properties.FindAll(x => x.Value.AutoDeclare == true);
            foreach (CProperty cProperty in lCountMe) {
                cProperty.Value.Value = cRaiseProperty.Value.Value;
            }
        }
    }
}
