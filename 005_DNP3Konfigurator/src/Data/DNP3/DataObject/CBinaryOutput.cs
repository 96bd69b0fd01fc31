/*
 * Models one binary output data point as a tree node with properties, and produces its declaration
 * entry, program call and device-profile XML. The constructor gives each output an index that
 * leaves one extra slot after every existing output of control type "2". SecondIndex shows that
 * second slot as the index plus one. Generate_ProgrammCode also rewrites the retain properties
 * from the current index and the Retain setting each time it runs. The DevDesc methods write fixed
 * event classes and control operations, and they read back only name and description.
 */
#region USING

using System;
using System.Collections.Generic;
using System.Linq;
using DNP3Konfigurator.Data.DNP3.Basic;

#endregion

namespace DNP3Konfigurator.Data.DNP3.DataObject
{
    class CBinaryOutput : CTreeBase, ICodeInterface, IObject
    {
        /// <summary>
        /// Base position in the aGr010 array and wObjIndex, changed only through UpdateIndex.
        /// </summary>
        private int _Index;
        private string _DevDescGrp;

        public int      Index { get { return _Index; } }
        public string   DevDescGrp { get { return _DevDescGrp; }}
        #region CONSTRUCTOR
        public CBinaryOutput()
        {
            CpropertyModel.CobjectDescription objDescription = CpropertyModel.GetMyProperties(this.GetType());
            if (objDescription == null)
            { return; }

            this.Properties = objDescription.Properties;
            this.NodeName   = objDescription.Name;
            this.NodeDescription = objDescription.Description;

			ImageIndex      = Cglobal.ilMainImageList.Images.IndexOfKey("GrpBO.png");

            CpropertyModel.CGroup cgroup = CpropertyModel.GetGroup(objDescription.Name.ToLower());
            _DevDescGrp = cgroup.DevDescGrp;
            Cdnp3Project oProject = Cglobal.DNP3Project;
            // The starting index counts existing outputs, and each one with BinaryOutput_CtlType
            // "2" adds one more. For example, with outputs A (type 1) and B (type 2), A uses 0, B
            // uses 1 and 2, and the new output gets 2 + 1 = 3.
            var oList = oProject.FindAll(x => (x.GetType() == this.GetType())).Cast<IObject>().ToList();
            int  iIndex = oList.Count;

            foreach (CBinaryOutput DO in oList)
            {
                if (DO.GetPropertyValueByName("BinaryOutput_CtlType") == "2")
                {
                    iIndex++;
                }
            }

            UpdateIndex(iIndex);

            // Counts the bit properties handled so far, so each bit gets its own number after the
            // base index.
            int iBitNo = 0;


            Cglobal.RegisterEvents(this.Properties, this);

            foreach (CProperty oProp in this.Properties)
            {
                // Every "BinaryOutput_Bit" property with sub-properties gets default names
                // numbered from the index onward. With index 3 and two such properties, the names
                // end in 3 and 4.
                if ((cgroup != null) && (oProp.Name.IndexOf("BinaryOutput_Bit") != -1) && (oProp.SubProperties != null))
                {
                    foreach (CProperty oSubProp in oProp.SubProperties)
                    {
                        if (oSubProp.Name.ToLower() == ("DatapointName").ToLower()) { oSubProp.Value.Value = cgroup.DevDescNodeName + " " + (this._Index + iBitNo).ToString(); }
                        else if (oSubProp.Name.ToLower() == ("DatapointDescription").ToLower()) { oSubProp.Value.Value = "Description Bit " + (this._Index + iBitNo).ToString(); }
                    }
                    iBitNo++;
                }
            }
            
            // Same AutoDeclareAll hookup as in the input class. The handler is subscribed on the
            // root and also run once now to set the starting values.
            IBaseConfElement cRootConfig = (Cglobal.DNP3Project).Where(x => x.IDParent == Guid.Empty).FirstOrDefault();
            if (cRootConfig != null)
            {
                CProperty cAutoDeclarAll = cRootConfig.GetPropertyByName("AutoDeclareAll");
                if (cAutoDeclarAll != null)
                {
                    cAutoDeclarAll.PropertyChangedEvent += Event_AutoDeclareChanged;
                }
                Event_AutoDeclareChanged(null, null, cAutoDeclarAll);
            }
        }

        /// <summary>
        /// Copies the raising property's value into every property whose value is flagged
        /// AutoDeclare.
        /// </summary>
        void Event_AutoDeclareChanged(object sender, EventArgs e, CProperty cRaiseProperty)
        {
            List<CProperty >oPropertyList = Properties.FindAll(x => (x.Value.AutoDeclare));
            foreach (CProperty oProperty in oPropertyList)
            {
                oProperty.Value.Value = cRaiseProperty.Value.Value;
            }
        }

        #endregion /CONSTRUCTOR
        #region INTERFACE_METHODES
        public void Generate_Declaration(System.IO.StreamWriter swCodeWriter)
        {
            // The whole list is fetched only to find the highest index among all outputs.
            var oList = Cglobal.DNP3Project.FindAll(x => (x.GetType() == typeof(CBinaryOutput))).Cast<CBinaryOutput>().ToList();

            if (_Index == 0)
            { swCodeWriter.Write("\t(tyIdent := (wObjIndex := 16#0000, byTyp := C_DNP3_DATA_TYP_01BIT))"); }
            else
            { swCodeWriter.Write("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t(tyIdent := (wObjIndex := 16#" + Cglobal.GetHexString(_Index) + ", byTyp := C_DNP3_DATA_TYP_01BIT))"); }
            // Unlike the input class, this closes the list with ";" whatever the project type. The
            // output with the highest index closes the list.
            if (_Index == oList.Max(x => x.Index))
            { swCodeWriter.Write(";\r\n"); }
            else
            { swCodeWriter.Write(",\r\n"); }
        }

        /// <summary>
        /// The e!COCKPIT variant prefixes the type constant with DNP3.GCL_DNP3. The last entry
        /// always closes with "];".
        /// </summary>
        public void Generate_Declaration_eCockPit(System.IO.StreamWriter swCodeWriter)
        {
            var oList = Cglobal.DNP3Project.FindAll(x => (x.GetType() == typeof(CBinaryOutput))).Cast<CBinaryOutput>().ToList();

            if (_Index == 0)
            { swCodeWriter.Write("\t(tyIdent := (wObjIndex := 16#0000, byTyp := DNP3.GCL_DNP3.C_DNP3_DATA_TYP_01BIT))"); }
            else
            { swCodeWriter.Write("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t(tyIdent := (wObjIndex := 16#" + Cglobal.GetHexString(_Index) + ", byTyp := DNP3.GCL_DNP3.C_DNP3_DATA_TYP_01BIT))"); }
            if (_Index == oList.Max(x => x.Index))
            { swCodeWriter.Write("];\r\n"); }
            else
            { swCodeWriter.Write(",\r\n"); }
        }

        /// <summary>
        /// Writes a single call line for this output's aGr010 element. It maps xQ and xUpdated to
        /// the configured variables and passes the control type as byModel.
        /// </summary>
        public void Generate_ProgrammCode(System.IO.StreamWriter swCodeWriter)
        {
            string sparam = string.Empty;
            CProperty cVar = GetPropertyByName("BinaryOutput_Var");
            CProperty cVarClose = GetPropertyByName("BinaryOutput_VarClose");
            CProperty cVarTrip  = GetPropertyByName("BinaryOutput_VarTrip");
            CProperty cVarRet   = GetPropertyByName("BinaryOutput_Retain");
            CProperty cRetain   = GetPropertyByName("BinaryOutput_RetainVar");
            // The retain variable is named "gtyBinOut" plus the hex index. It is flagged as both
            // retained and auto-declared only when BinaryOutput_Retain is "1".
            cRetain.Value.Value = "gtyBinOut" + Cglobal.GetHexString(_Index);
            cRetain.Value.Retain = cVarRet.Value.Value == "1";
            cRetain.Value.AutoDeclare = cVarRet.Value.Value == "1";
            // The pRetain argument, with the ADR of that same variable, is added only when retain
            // is on. Otherwise the call ends right after byModel.
            if (cVarRet.Value.Value == "1") { sparam = ", pRetain := ADR(gtyBinOut" + Cglobal.GetHexString(_Index)  + ")"; }
            swCodeWriter.WriteLine("aGr010[" + _Index + "](" + "xQ => " + GetPropertyValueByName("BinaryOutput_Var") + ", xUpdated => " + GetPropertyValueByName("BinaryOutput_NewVal_Var") + ", byModel := " + GetPropertyValueByName("BinaryOutput_CtlType") + sparam + ");");
        }

        public void DevDesc_SaveNode(System.Xml.XmlDocument docXmlDocument, System.Xml.XmlNode tnTargetNode)
        {
            CpropertyModel.CGroup cgroup = CpropertyModel.GetGroup(this.NodeName);
            if (cgroup != null)
            {
                 
                System.Xml.XmlElement docTemp = docXmlDocument.CreateElement(cgroup.DevDescNodeName, docXmlDocument.DocumentElement.NamespaceURI);
                
                // Builds the supportedControlOperations block with four empty child elements,
                // listing each control operation as supported.
                System.Xml.XmlElement supportedControlOperationsElement = docXmlDocument.CreateElement("supportedControlOperations", docXmlDocument.DocumentElement.NamespaceURI);
                supportedControlOperationsElement.AppendChild(docXmlDocument.CreateElement("supportSelectOperate", docXmlDocument.DocumentElement.NamespaceURI));
                supportedControlOperationsElement.AppendChild(docXmlDocument.CreateElement("supportDirectOperate", docXmlDocument.DocumentElement.NamespaceURI));
                supportedControlOperationsElement.AppendChild(docXmlDocument.CreateElement("supportDirectOperateNoAck", docXmlDocument.DocumentElement.NamespaceURI));
                supportedControlOperationsElement.AppendChild(docXmlDocument.CreateElement("cancelCurrentOperation", docXmlDocument.DocumentElement.NamespaceURI));

                docTemp = docXmlDocument.CreateElement(cgroup.DevDescNodeName, docXmlDocument.DocumentElement.NamespaceURI);
                docTemp.AppendChild(CxmlDeviceProfile.CreateDataPointValue(docXmlDocument, this, "index", this.Index.ToString()));
                docTemp.AppendChild(CxmlDeviceProfile.CreateDataPointValue(docXmlDocument, this, "name", GetPropertyValueByName("DatapointName")));
                docTemp.AppendChild(CxmlDeviceProfile.CreateDataPointValue(docXmlDocument, this, "description", GetPropertyValueByName("DatapointDescription")));
                // Outputs always declare "none" for both their change and command event classes.
                docTemp.AppendChild(CxmlDeviceProfile.CreateDataPointValue(docXmlDocument, this, "changeEventClass", "none"));
                docTemp.AppendChild(CxmlDeviceProfile.CreateDataPointValue(docXmlDocument, this, "commandEventClass", "none"));
                // A clone of the block is appended to the data point element.
                docTemp.AppendChild(supportedControlOperationsElement.Clone());
                
                tnTargetNode.AppendChild(docTemp);
            }
        }
        /// <summary>
        /// Only the name and description are read back, and the index and control settings are left
        /// as they are.
        /// </summary>
        public void DevDesc_ReadNode(System.Xml.XmlNode tnDataPoint)
        {
            foreach (System.Xml.XmlNode tnNode in tnDataPoint.ChildNodes)
            {
                if (tnNode.Name == "name") { SetPropertyValueByName("DatapointName", tnNode.InnerText);}
                else if (tnNode.Name == "description") { SetPropertyValueByName("DatapointDescription", tnNode.InnerText);}
            }
        }
        #endregion



		/// <summary>
		/// Stores the base index and mirrors it into "Index". "SecondIndex" gets the index plus
		/// one, which is the extra slot that type "2" outputs take.
		/// </summary>
		public void UpdateIndex(int iIndex)
		{
            CpropertyModel.CobjectDescription objDescription = CpropertyModel.GetMyProperties(this.GetType());
			this._Index = iIndex;
            CProperty cIndex = Properties.Find(x => (x.Name == "Index"));
            if (cIndex != null) { cIndex.Value.Value = this._Index.ToString(); }
            cIndex = Properties.Find(x => (x.Name == "SecondIndex"));
            if (cIndex != null) { cIndex.Value.Value = (this._Index + 1).ToString(); }

            SetText();
        }
    }
}
