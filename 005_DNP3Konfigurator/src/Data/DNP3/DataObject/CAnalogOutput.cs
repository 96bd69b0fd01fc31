using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using System.ComponentModel;
using System.Drawing.Design;

using DNP3Konfigurator.Data.DNP3.Basic;


namespace DNP3Konfigurator.Data.DNP3.DataObject
{
    [DescriptionAttribute("Analog Output")]
    internal class CAnalogOutput : CTreeBase, ICodeInterface, IObject
    {

        [Category("AAA0Main")]
        [DescriptionAttribute("DispIndex")]
        [LocalizableAttribute(true)]
        [Browsable(false)]
        [ReadOnly(true)]
        private int _Index;
        public int Index
        {
            get { return _Index; }
        }

        /// <summary>
        /// The data for the description inside of the Device Description must be formated inside the WorkSheet. (Value must be exactly the Worksheet Name)
        /// </summary>
        private string _DevDescGrp;
        public string DevDescGrp
        {
            get { return _DevDescGrp; }
        }

        /// <summary>
        /// Fills the properties from the model for this type. The point's index is the number of
        /// analog outputs already in the project when it is constructed.
        /// </summary>
        public CAnalogOutput()
        {
            //set properties
            CpropertyModel.CobjectDescription data = CpropertyModel.GetMyProperties(this.GetType());
            if (data != null)
            {
                this.Properties = data.Properties;
                this.NodeName = data.Name;
                this.NodeDescription = data.Description;
                this.ImageIndex = Cglobal.ilMainImageList.Images.IndexOfKey("GrpAO.png");

                CpropertyModel.CGroup group = CpropertyModel.GetGroup(data.Name.ToLower());
                _DevDescGrp = group.DevDescGrp;

                List<IObject> _NoOfObjects = Cglobal.DNP3Project.FindAll(x => x.GetType() == this.GetType()).Cast<IObject>().ToList();

                Cglobal.RegisterEvents(this.Properties, this);
                PropertyChangedEvent += new SenderHandler(this.Event_PropertyChangedEvent);

                CProperty cProperty = GetPropertyByName("AnalogOutput_VarType");
                if (cProperty != null)
                {
                    // A null sender applies the current variable type to AnalogOutput_Var without
                    // user action. The scaling help dialog only opens when a sender is given.
                    Event_PropertyChangedEvent(null, null, cProperty);
                }

                IBaseConfElement cChannel = Cglobal.DNP3Project.Where(x => x.IDParent == System.Guid.Empty).FirstOrDefault();

                if (cChannel != null)
                {
                    CProperty cAutoDeclare = cChannel.GetPropertyByName("AutoDeclareAll");
                    if (cAutoDeclare != null)
                    {
                        // Subscribes to the channel's AutoDeclareAll so later changes are pushed
                        // into every auto-declared property of this point.
                        cAutoDeclare.PropertyChangedEvent += new CProperty.SenderHandler(Event_AutoDeclareChanged);
                    }
                    Event_AutoDeclareChanged(null, null, cAutoDeclare);
                }

                UpdateIndex(_NoOfObjects.Count);
            }
        }

        /// <summary>
        /// An event handler to display custom actions depending on the changed property
        /// </summary>
        /// <param name="sender">The sender is the object to which the event is registered over. (Normally it is "this" or null if you call the even manually</param>
        /// <param name="e">Base System Event Arguments</param>
        /// <param name="cRaiseProperty">The property which was changed.</param>
        private void Event_PropertyChangedEvent(object sender, EventArgs e, CProperty cRaiseProperty)
        {
            // Maps the type code to the declared type of AnalogOutput_Var: "1" to DINT, "2" to
            // INT, "3" to REAL. Other codes leave the type unchanged.
            if (cRaiseProperty.Name == "AnalogOutput_VarType")
            {
                CProperty cVariable = GetPropertyByName("AnalogOutput_Var");
                if (cVariable != null)
                {
                    if (cRaiseProperty.Value.Value == "1") //1)DINT
                    {
                        cVariable.Value.Type = "DINT";
                    }
                    else if (cRaiseProperty.Value.Value == "2") //2)INT
                    {
                        cVariable.Value.Type = "INT";
                    }
                    else if (cRaiseProperty.Value.Value == "3") //3)REAL
                    {
                        cVariable.Value.Type = "REAL";
                    }
                }
            }
            else if (cRaiseProperty.Name == "AnalogOutput_Scaling_Help" && sender != null)
            {
                FormHelp_Scaling cHelpForm = new FormHelp_Scaling(ClanguageModel.GetText("sMsgScaling_AnalogOutput"), 
                    ClanguageModel.GetText("sMsgScaling_AO_Y"), false);
                DialogResult cReturn = cHelpForm.ShowDialog();
            }
            else if (cRaiseProperty.Name == "AnalogOutput_ScalingRaw_Min" || cRaiseProperty.Name == "AnalogOutput_ScalingRaw_Max" ||
                cRaiseProperty.Name == "AnalogOutput_ScalingProcess_Min" || cRaiseProperty.Name == "AnalogOutput_ScalingProcess_Max")
            {
                Event_Scaling(sender, e, cRaiseProperty);
            }
        }

        /// <summary>
        /// Activates or deactivates the AutoDeclaration of all variables
        /// </summary>
        /// <param name="sender">The sender is the object to which the event is registered over. (Normally it is "this" or null if you call the even manually</param>
        /// <param name="e">Base System Event Arguments</param>
        /// <param name="cRaiseProperty">The property which was changed.</param>
        private void Event_AutoDeclareChanged(object sender, EventArgs e, CProperty cRaiseProperty)
        {
            // Every property marked AutoDeclare takes the channel's value. This includes the
            // retain variable once retain is enabled.
            List<CProperty> _AutoDeclareProps = Properties.FindAll(x => x.Value.AutoDeclare == true);
            foreach (CProperty _cp in _AutoDeclareProps)
            {
                _cp.Value.Value = cRaiseProperty.Value.Value;
            }
        }

        /// <summary>
        /// Writes this point's entry in the declaration array initialiser. Entries are written in
        /// index order, so index 0 opens the list without leading tabs, and the entry whose index
        /// equals the number of analog outputs minus one ends the statement. This relies on indexes
        /// running from 0 to count-1 with no gaps. With 3 outputs, indexes 0 and 1 end in "," and
        /// index 2 ends in ";".
        /// </summary>
        public  void Generate_Declaration(StreamWriter swCodeWriter)
        {
            List<CAnalogOutput> _AnalogOuts = Cglobal.DNP3Project.FindAll(x => x.GetType() == typeof(CAnalogOutput)).Cast<CAnalogOutput>().ToList();
            if (_Index == 0)
            {
                swCodeWriter.Write("\t(tyIdent := (wObjIndex := 16#0000" +
                    ", byTyp := " + Cglobal.GetDNP3EnumDatatype(GetPropertyValueByName("AnalogOutput_VarType")) +
                    ", aClass := C_DNP3_EV_CLASS_0))");
            }
            else
            {
                swCodeWriter.Write("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t(tyIdent := (wObjIndex := 16#" + Cglobal.GetHexString(_Index) +
                    ", byTyp := " + Cglobal.GetDNP3EnumDatatype(GetPropertyValueByName("AnalogOutput_VarType")) +
                    ", aClass := C_DNP3_EV_CLASS_0))");
            }

            // Only the highest index closes the list. A gap in the indexes would leave the list
            // unterminated.
            if (_Index == _AnalogOuts.Count - 1)
            {
                swCodeWriter.Write(";\r\n");
            }
            else
            {
                swCodeWriter.Write(",\r\n");
            }
        }

        /// <summary>
        /// Same layout as Generate_Declaration, but with names qualified by DNP3.GCL_DNP3. The
        /// class is wrapped in brackets, so the last entry closes with "];".
        /// </summary>
        public void Generate_Declaration_eCockPit(StreamWriter swCodeWriter)
        {
            List<CAnalogOutput> _AnalogOuts = Cglobal.DNP3Project.FindAll(x => x.GetType() == typeof(CAnalogOutput)).Cast<CAnalogOutput>().ToList();
            if (_Index == 0)
            {
                swCodeWriter.Write("\t(tyIdent := (wObjIndex := 16#0000" +
                    ", byTyp := DNP3.GCL_DNP3." + Cglobal.GetDNP3EnumDatatype(GetPropertyValueByName("AnalogOutput_VarType")) +
                    ", aClass := [DNP3.GCL_DNP3.C_DNP3_EV_CLASS_0]))");
            }
            else
            {
                swCodeWriter.Write("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t(tyIdent := (wObjIndex := 16#" + Cglobal.GetHexString(_Index) +
                    ", byTyp := DNP3.GCL_DNP3." + Cglobal.GetDNP3EnumDatatype(GetPropertyValueByName("AnalogOutput_VarType")) +
                    ", aClass := [DNP3.GCL_DNP3.C_DNP3_EV_CLASS_0]))");
            }

            if (_Index == _AnalogOuts.Count - 1)
            {
                swCodeWriter.Write("];\r\n");
            }
            else
            {
                swCodeWriter.Write(",\r\n");
            }
        }

        /// <summary>
        /// Emits the cyclic call of aGr040[Index]. When the process-variable label is "1" and a
        /// process variable is named, it also emits the scaled assignment (value + offset) *
        /// factor. The result is clamped with LIMIT to the raw range and then cast.
        /// </summary>
        public void Generate_ProgrammCode(StreamWriter swCodeWriter)
        {
            String sRetain = String.Empty;
            String _MyVar = GetPropertyValueByName("AnalogOutput_Var");
            String _MyVarType = GetPropertyValueByName("AnalogOutput_VarType");

            // WORD is unsigned. The cast switches to INT as soon as either raw limit is negative.
            String _CastType = "REAL_TO_WORD";

            Int32 _minRaw = Convert.ToInt32(GetPropertyValueByName("AnalogOutput_ScalingRaw_Min"));
            Int32 _maxRaw = Convert.ToInt32(GetPropertyValueByName("AnalogOutput_ScalingRaw_Max"));

            // The limits may be entered in either order. The LIMIT lower bound is the smaller raw
            // value and this is the larger one. Raw min 1000 and max 0 give LIMIT(0, ..., 1000).
            Int32 _maxRawAtLast = _minRaw < _maxRaw ? _maxRaw : _minRaw;
          
            if (_minRaw < 0 || _maxRaw < 0)
            {
                _CastType = "REAL_TO_INT";
            }

            _CastType = _CastType + (_minRaw < _maxRaw ? "(LIMIT(" + _minRaw + "," : "(LIMIT(" + _maxRaw + ",");

            CProperty _cRetain = GetPropertyByName("AnalogOutput_Retain");
            CProperty _cRetainVar = GetPropertyByName("AnalogOutput_RetainVar");
            // The retain variable name is derived from the hex index. It is refreshed on every
            // generation so it follows index changes. It is only flagged for retain and
            // auto-declaration when AnalogOutput_Retain is "1".
            _cRetainVar.Value.Value = "gtyAnaOut" + Cglobal.GetHexString(_Index);
            _cRetainVar.Value.Retain = _cRetain.Value.Value == "1";
            _cRetainVar.Value.AutoDeclare = _cRetain.Value.Value == "1";

            if (_cRetain.Value.Value == "1")
            {
                sRetain = "pRetain := ADR(gtyAnaOut" + Cglobal.GetHexString(_Index) + "), ";
            }

            // Only the values "1" (DINT), "2" (INT) and "3" (REAL) produce a call. Any other value
            // writes no aGr040 line.
            switch (_MyVarType)
            { 
                case "1":
                    swCodeWriter.WriteLine("aGr040[" + _Index + "](" + sRetain + "diVal => " + _MyVar + 
                        ", xUpdated => " + GetPropertyValueByName("AnalogOutput_NewVal_Var") + ");");
                    break;
                case "2":
                    swCodeWriter.WriteLine("aGr040[" + _Index + "](" + sRetain + "iVal => " + _MyVar +
                        ", xUpdated => " + GetPropertyValueByName("AnalogOutput_NewVal_Var") + ");");
                    break;
                case "3":
                    swCodeWriter.WriteLine("aGr040[" + _Index + "](" + sRetain + "rVal => " + _MyVar +
                        ", xUpdated => " + GetPropertyValueByName("AnalogOutput_NewVal_Var") + ");");
                    break;
            }

            if (GetPropertyValueByName("AnalogOutput_ProcessVar_Label") == "1" && GetPropertyValueByName("AnalogOutput_ProcessVar") != "")
            {
                // Values may be stored with a decimal comma, and the controller syntax needs a
                // point.
                String _factor = GetPropertyValueByName("AnalogOutput_Scaling_Factor").Replace(",", ".");
                // Appending ".0" makes an integral factor such as "100" a REAL literal "100.0".
                _factor = _factor + (_factor.Contains(".") ? String.Empty : ".0");

                if (_MyVarType == "2")
                {
                    swCodeWriter.WriteLine(GetPropertyValueByName("AnalogOutput_ProcessVar") + " := " + _CastType + "(aGr040[" + _Index + "].iVal + " +
                        GetPropertyValueByName("AnalogOutput_Scaling_Offset").Replace(",", ".")
                        + ") * " + _factor + ", " + _maxRawAtLast + "));");
                }
                else if (_MyVarType == "1")
                {
                    swCodeWriter.WriteLine(GetPropertyValueByName("AnalogOutput_ProcessVar") + " := " + _CastType + "(aGr040[" + _Index + "].diVal + " +
                        GetPropertyValueByName("AnalogOutput_Scaling_Offset").Replace(",", ".")
                        + ") * " + _factor + ", " + _maxRawAtLast + "));");
                }
                else if (_MyVarType == "3")
                {
                    swCodeWriter.WriteLine(GetPropertyValueByName("AnalogOutput_ProcessVar") + " := " + _CastType + "(aGr040[" + _Index + "].rVal + " +
                        GetPropertyValueByName("AnalogOutput_Scaling_Offset").Replace(",", ".")
                        + ") * " + _factor + ", " + _maxRawAtLast + "));"); 
                }
            }
        }

        /// <summary>
        /// Create the relevant IndustrialITXML entries for xml save inside the DNP3 project object 
        /// with creating a data point object.
        /// </summary>
        /// <param name="docXmlDocument">The xml document which is used for create xml node objects. Here for simplification</param>
        /// <param name="tnTargetNode">The xml target node where the created data point must be inserted. Here for simplification</param>
        public void DevDesc_SaveNode(XmlDocument docXmlDocument, XmlNode tnTargetNode)
        {
            XmlElement xmlIndustrialITDataPointObject = null;
            // Nothing is written when no group matches NodeName. The element is created in the
            // document element's namespace so it is not placed in the empty namespace.
            CpropertyModel.CGroup group = CpropertyModel.GetGroup(NodeName);
            if (group != null)
            {
                xmlIndustrialITDataPointObject = docXmlDocument.CreateElement(group.DevDescNodeName, docXmlDocument.DocumentElement.NamespaceURI);

                //create index node
                xmlIndustrialITDataPointObject.AppendChild(CxmlDeviceProfile.CreateDataPointValue(docXmlDocument, this, "index", this.Index.ToString()));

                //create name node
                xmlIndustrialITDataPointObject.AppendChild(CxmlDeviceProfile.CreateDataPointProp(docXmlDocument, this, "name", "DatapointName"));

                //create description node
                xmlIndustrialITDataPointObject.AppendChild(CxmlDeviceProfile.CreateDataPointProp(docXmlDocument, this, "description", "DatapointDescription"));

                //append the complete data point node to the source node
                tnTargetNode.AppendChild(xmlIndustrialITDataPointObject);
            }
        }

        /// <summary>
        /// Readr the relevant IndustrialITXML entries for from xml for project loading
        /// </summary>
        /// <param name="tnDataPoint">The xml data point node which must be evaluated. Here for simplificationDocument. Here for simplification</param>
        public void DevDesc_ReadNode(XmlNode tnDataPoint)
        {
            // Only name and description are restored here. The index is assigned through
            // UpdateIndex.
            foreach (XmlNode node in tnDataPoint.ChildNodes)
            {
                if (node.Name == "name")
                {
                    SetPropertyValueByName("DatapointName", node.InnerText);
                }
                else if (node.Name == "description")
                {
                    SetPropertyValueByName("DatapointDescription", node.InnerText);
                }
            }
        }

        /// <summary>
        /// Update infomation witch must be updated if the index changes.
        /// </summary>
        /// <param name="iIndex">The new index</param>
        public void UpdateIndex(Int32 iIndex)
        {
            // Sets both the field and the displayed "Index" property so that generated code and
            // the tree text use the same number.
            CpropertyModel.CobjectDescription data = CpropertyModel.GetMyProperties(this.GetType());
            //set the new index value
            this._Index = iIndex;
            CProperty cIndex = this.Properties.Find(x => x.Name == "Index");
            if (cIndex != null)
            {
                cIndex.Value.Value = this._Index.ToString();
            }

            //set tree node text
            SetText();
        }

        /// <summary>
        /// Calculates alle needed scaling variables (offset, factor, raw min/max and process min/max)
        /// </summary>
        /// <param name="sender">The sender is the object to which the event is registered over. (Normally it is "this" or null if you call the even manually</param>
        /// <param name="e">Base System Event Arguments</param>
        /// <param name="cRaiseProperty">The property which was changed.</param>
        private void Event_Scaling(object sender, EventArgs e, CProperty cRaiseProperty)
        {
            // All six values are read in invariant style, with "," turned into "." and parsed with
            // the "en" culture. A non-numeric entry throws here.
            Single fOffset = Convert.ToSingle(GetPropertyValueByName("AnalogOutput_Scaling_Offset").Replace(",", "."), new CultureInfo("en"));
            Single fFactor = Convert.ToSingle(GetPropertyValueByName("AnalogOutput_Scaling_Factor").Replace(",", "."), new CultureInfo("en"));
            Single frawMin = Convert.ToSingle(GetPropertyValueByName("AnalogOutput_ScalingRaw_Min").Replace(",", "."), new CultureInfo("en"));
            Single frawMax = Convert.ToSingle(GetPropertyValueByName("AnalogOutput_ScalingRaw_Max").Replace(",", "."), new CultureInfo("en"));
            Single fprocessMin = Convert.ToSingle(GetPropertyValueByName("AnalogOutput_ScalingProcess_Min").Replace(",", "."), new CultureInfo("en"));
            Single fprocessMax = Convert.ToSingle(GetPropertyValueByName("AnalogOutput_ScalingProcess_Max").Replace(",", "."), new CultureInfo("en"));

            // Raw units per process unit. Raw 0..1000 over process 10..20 gives a factor of 100.
            fFactor = ((frawMax - frawMin) / (fprocessMax - fprocessMin));
            // This is kept as the offset only when the factor is 0, which happens when raw min
            // equals raw max.
            fOffset = fprocessMin;
            
            if (fFactor != 0)
            {
                // This solves for the offset so that (process + offset) * factor maps processMax
                // to rawMax. In the example, -((20*100) - 1000) / 100 = -10, so (20 - 10) * 100 =
                // 1000 and (10 - 10) * 100 = 0.
                fOffset = ((fprocessMax * fFactor) - frawMax) / fFactor * -1;
            }
            else
            {
                fFactor = 0;
            }

            //round (The results of Math.Round always follows the banker's rule)
            fOffset = Convert.ToSingle(Math.Round(fOffset, 0));

            // Equal process limits divide by zero. Differing raw limits then give Infinity, and
            // equal raw limits give NaN. In either case nothing is stored, the previous values
            // stay in place, and only a message is shown.
            if (!float.IsInfinity(fFactor) && !float.IsInfinity(fOffset))
            {
                if (!float.IsNaN(fFactor) && !float.IsNaN(fOffset))
                {
                    // The results are written back with "." so the next parse and the generated
                    // code read them the same way. Values go through SetPropertyValue, so the
                    // visible controls are updated as well.
                    SetPropertyValue("AnalogOutput_Scaling_Offset", fOffset.ToString().Replace(",", "."));
                    SetPropertyValue("AnalogOutput_Scaling_Factor", fFactor.ToString().Replace(",", "."));
                    SetPropertyValue("AnalogOutput_ScalingRaw_Min", frawMin.ToString().Replace(",", "."));
                    SetPropertyValue("AnalogOutput_ScalingRaw_Max", frawMax.ToString().Replace(",", "."));
                    SetPropertyValue("AnalogOutput_ScalingProcess_Min", fprocessMin.ToString().Replace(",", "."));
                    SetPropertyValue("AnalogOutput_ScalingProcess_Max", fprocessMax.ToString().Replace(",", "."));
                }
                else
                {
                    MessageBox.Show(ClanguageModel.GetText("sMsg_ValueNAN").Replace("###1", fFactor.ToString()), ClanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show(ClanguageModel.GetText("sMsg_ValueInfinity").Replace("###1", fFactor.ToString()), ClanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Sets the value of the passed property and its control
        /// </summary>
        /// <param name="sPropName">The prop name whose value is to be set</param>
        /// <param name="sValue">The string which is to  be set</param>
        private void SetPropertyValue(String sPropName, String sValue)
        {
            // Unknown property names are ignored. The control text is set as well because the
            // property value alone does not refresh an open editor.
            CProperty cProp = GetPropertyByName(sPropName);
            if (cProp != null)
            {
                cProp.Value.Value = sValue;
                if (cProp.Control != null)
                {
                    cProp.Control.Text = sValue;
                }
            }
        }
    }
}
