/*
 * Holds a tree node's list of CProperty entries, writes them to XML and reads them back, and walks
 * the child nodes when saving. Properties flagged as variable names are written as Channel
 * elements that carry an Autoapply flag. All other saved properties become Parameter elements, and
 * reading matches both kinds back by their XML save name. After a read, each property is passed to
 * CheckPropertyForInvisible, which recomputes the visible and read-only state of every property
 * whose conditions name it. XMLReadDoneEvent then fires and the node text is refreshed.
 * CheckPropertiesForGenerateVars gathers variable properties that are marked for automatic
 * creation into a static list that all nodes share.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using IEC60870_Konfigurator.IEC60870;
using IEC60870_Konfigurator.Configuration;

namespace IEC60870_Konfigurator.IEC60870
{
	internal class CTreeBase :TreeNode, ITreeNode
	{

        /// <summary>
        /// Raised at the end of ReadMeFromXml with null sender and args, after values are loaded
        /// and visibility is recomputed.
        /// </summary>
        public event EventHandler XMLReadDoneEvent;

        /// <summary>
        /// IDs of the 103 objects (the ID attribute of the CObjectClient103 objects in IEC60870Properties.xml)
        /// </summary>
        public enum EID103
        {
            ID_SingleAPoint = 1,
            ID_SingleAPointTime = 2,
            ID_MeasuredValues = 3,
            ID_FailureInfoPoint = 4,
            ID_MeasuredValuesScaling = 9,
            ID_CtlCommand = 20,
            ID_CtlObject = 21,
            ID_GenericM = 245
        }
		/// <summary>
		/// Static, so every node appends to the same list. CheckPropertiesForGenerateVars only adds
		/// to it and never clears it, and it skips values already present, compared
		/// case-insensitively.
		/// </summary>
		static public List<CProperty> glGenerateVars = new List<CProperty>();
		//Membervariablen
		private List<CProperty> _lProperties = new List<CProperty>();
		/// <summary>
		/// Written as the Name attribute of the element that SaveMeToXml produces.
		/// </summary>
		private String _sNodeName = "";
		//Properties
        public String sNodeName
        {
            get
            {
                return _sNodeName;
            }
            set
            {
                _sNodeName = value;
            }
        }


		public CTreeBase()
		{

		}

		public List<CProperty> Properties
		{
			get
			{
				return _lProperties;
			}
			set
			{
				_lProperties = value;
			}
		}

		/// <summary>
		/// Opens an element named after the runtime type, for example CObjectServerFeedback, and
		/// writes the Name attribute and a Text child. It then writes the properties and nests
		/// every child node's element inside before closing, so the tree shape survives in the
		/// file.
		/// </summary>
		public void SaveMeToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(this.GetType().Name);
            xmlWriter.WriteStartAttribute("Name");
            xmlWriter.WriteValue(this.sNodeName);            
            xmlWriter.WriteEndAttribute();

            xmlWriter.WriteElementString("Text", this.Text);
			foreach(CProperty cProp in _lProperties)
            {
				// Only properties whose gtyXMLSave.xSave is set are written; the rest never reach
				// the file.
				if (cProp.gtyXMLSave.xSave)
				{
					// Autoapply comes from the visible VarAutoCreate property in the same column
					// (same gtyPosition.sHor). Without one, it comes from gxAutoDeclareValue when
					// gxAutoDeclareProp is set, and is "True" otherwise.
					if (cProp.gtyValue.xVarname)
                    {
						//Nur bei Variablen das Autoapply-Property aus dem Liste der Eigenschaften holen
						CProperty cFindPropery = _lProperties.Find(x => x.gtyPosition.sHor == cProp.gtyPosition.sHor && x.gtyXMLSave.sName == "VarAutoCreate" && x.gxVisible);
                        xmlWriter.WriteStartElement("Channel");
                        xmlWriter.WriteAttributeString("Name", cProp.gtyXMLSave.sName);
                        xmlWriter.WriteAttributeString("Type", cProp.gtyValue.sType);

						if (cFindPropery != null)
                        {
                            // The companion's string value is copied verbatim, so its casing is
                            // whatever the property holds.
                            xmlWriter.WriteAttributeString("Autoapply", cFindPropery.gtyValue.sValue);
                        }
                        else
                        {
                            if (cProp.gxAutoDeclareProp)
                            {
                                xmlWriter.WriteAttributeString("Autoapply", cProp.gxAutoDeclareValue.ToString());
                            }
                            else
                                xmlWriter.WriteAttributeString("Autoapply", true.ToString());
                        }
                        xmlWriter.WriteAttributeString("Assignment", cProp.gtyValue.sValue);
                        xmlWriter.WriteEndElement();	//Paramter
                    }
					else
					{	//Variable-Deklarationen fliegen hier raus
						xmlWriter.WriteStartElement("Parameter");
						xmlWriter.WriteAttributeString("Name", cProp.gtyXMLSave.sName);
						xmlWriter.WriteAttributeString("Type", cProp.gtyValue.sType);
						xmlWriter.WriteAttributeString("Val", cProp.gtyValue.sValue);
						xmlWriter.WriteEndElement();//Paramter
					}
				}
			}
			// Each child is cast to ITreeNode and writes its own element before this element is
			// closed.
			foreach (ITreeNode cNode in this.Nodes)
			{
				cNode.SaveMeToXml(xmlWriter);
			}
			xmlWriter.WriteEndElement();
		}
		/// <summary>
		/// Element and attribute names are compared case-insensitively, and unknown child elements
		/// are ignored. A Parameter whose name matches no property is dropped silently, while an
		/// unmatched Channel raises a warning status message with the name.
		/// </summary>
		public void ReadMeFromXml(XmlNode tnMainNode)
		{
			String sName = "";
			String sType = "";
			String sValue = "";
			String sAutoApply = "";

			foreach (XmlNode cXMLNode in tnMainNode.ChildNodes)
			{
				if (cXMLNode.Name.ToLower() == "text")
				{
					this.Text = cXMLNode.InnerText;
				}
				else if (cXMLNode.Name.ToLower() == "parameter")
				{
					// Reset for each element, so a missing attribute yields an empty string
					// instead of the previous element's value.
					sName = "";
					sType = "";
					sValue = "";

					foreach (XmlAttribute attr in cXMLNode.Attributes)
					{
						if (attr.Name.ToLower() == "name")
						{
							sName = attr.InnerText;
						}
						else if (attr.Name.ToLower() == "type")
						{
							sType = attr.InnerText;
						}
						else if (attr.Name.ToLower() == "val")
						{
							sValue = attr.InnerText;
						}
					}

					//Parameter Setzen
					CProperty cProp = this.Properties.Find(x => x.gtyXMLSave.sName == sName);
					if (cProp != null)
					{
						// Goes through GetValue, so a bool "0" or "1" becomes "False" or "True"
						// and an enum number outside the known IDs is clamped.
						cProp.gtyValue.sValue = this.GetValue(cProp, sValue);
					}//if
				}
				else if (cXMLNode.Name.ToLower() == "channel")
				{
					sName = "";
					sType = "";
					sValue = "";
					sAutoApply = "";

					foreach (XmlAttribute attr in cXMLNode.Attributes)
					{
						if (attr.Name.ToLower() == "name")
						{
							sName = attr.InnerText;
						}
						else if (attr.Name.ToLower() == "type")
						{
							sType = attr.InnerText;
						}
						else if (attr.Name.ToLower() == "assignment")
						{
							sValue = attr.InnerText;
						}
						else if (attr.Name.ToLower() == "autoapply")
						{
							sAutoApply = attr.InnerText;
						}
					}

					//Parameter Setzen
					CProperty cFindPropery = this.Properties.Find(x => x.gtyXMLSave.sName == sName);
					if (cFindPropery != null)
					{
						// Channel assignment and type are stored as read, without the GetValue
						// translation that Parameter values get.
						cFindPropery.gtyValue.sValue = sValue;
						cFindPropery.gtyValue.sType = sType;

						if (cFindPropery.gxAutoDeclareProp)
						{
							// Any value other than "true", in any casing, gives false; this
							// includes a missing Autoapply attribute, which leaves an empty
							// string.
							cFindPropery.gxAutoDeclareValue = (sAutoApply.ToLower() == "true");
						}
						else
						{
							// Without its own flag, the Autoapply text goes to the VarAutoCreate
							// property in the same column. Unlike saving, this lookup does not
							// require that property to be visible.
							CProperty cFindGenerateProperty = _lProperties.Find(x => x.gtyPosition.sHor == cFindPropery.gtyPosition.sHor & x.gtyXMLSave.sName == "VarAutoCreate");
							if (cFindGenerateProperty != null)
							{
								cFindGenerateProperty.gtyValue.sValue = this.GetValue(cFindGenerateProperty, sAutoApply);
							}

						}

					}
					else
					{
						CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_WARNING,
							CGlobal.cLanguageModel.GetElementText("sMsg_XML_Import") + CGlobal.cLanguageModel.GetElementText("sMsg_XML_ReadAttributes"),
							sName,
							"");
					}
				}
			}

            // Runs only after all elements are read, because each condition compares against
            // another property's loaded value.
            foreach (CProperty cProp in this._lProperties)
            {
                this.CheckPropertyForInvisible(cProp);
			}

			if (this.XMLReadDoneEvent != null)
				this.XMLReadDoneEvent(null, null);
			
			// Node text is rebuilt only for these three subclasses; any other type keeps the Text
			// read from the file.
			if (this is CObjectServer)
			{
				((CObjectServer)this).SetTreeNodeText();
            }
			else if (this is CObjectClient)
			{
				((CObjectClient)this).SetTreeNodeText();
			}
			else if (this is CObjectClient103)
			{
				((CObjectClient103)this).SetTreeNodeText();
			}

		}

		protected void Event_PropertyChanged(object sender, EventArgs e, CProperty cRaiseProperty)
		{
            this.CheckPropertyForInvisible(cRaiseProperty);
        }
        /// <summary>
        /// Gathers the properties whose glVisible or glDisable entries name cRaiseProperty by XML
        /// save name, then re-evaluates only those. A property listed several times is re-evaluated
        /// several times with the same outcome.
        /// </summary>
        public void CheckPropertyForInvisible(CProperty cRaiseProperty)
        {
            List<CProperty> lVisibleChanged = new List<CProperty>();
            List<CProperty> lDisableChanged = new List<CProperty>();

            foreach (CProperty cProp in this.Properties)
            {
                foreach (CProperty.stcVisible vis in cProp.glVisible)
                {
                    if (!string.IsNullOrEmpty(vis.sXMLSaveName) && vis.sXMLSaveName == cRaiseProperty.gtyXMLSave.sName)
                        lVisibleChanged.Add(cProp);
                }
                foreach (CProperty.stcDisable dis in cProp.glDisable)
                {
                    if (!string.IsNullOrEmpty(dis.sXMLSaveName) && dis.sXMLSaveName == cRaiseProperty.gtyXMLSave.sName)
                        lDisableChanged.Add(cProp);
                }
            }
            foreach (CProperty cProp in lDisableChanged)
            {
                // A property with more than one disable entry is left editable, because only the
                // single-entry case is evaluated.
                cProp.gxReadonly = false;
                if (cProp.glDisable.Count == 1)
                {
                    // The condition lists '|'-separated tokens. A token equal to the raising
                    // property's value or to the current target name makes the property read-only.
                    // For example, condition "0|2" with value "2" gives read-only.
                    string[] arrVal = cProp.glDisable[0].sCondition.Split('|');
                    foreach (string sVal in arrVal)
                    {
                        if (cRaiseProperty.gtyValue.sValue == sVal)
                        {
                            cProp.gxReadonly = true;
                        }
                        else if (CGlobal.eCurrentTarget.ToString() == sVal)
                        {
                            cProp.gxReadonly = true;
                        }
                    }
                }
            }

            foreach (CProperty cProp in lVisibleChanged)
            {
                // Starts visible, then any matching token hides it. This is the reverse sense of
                // the disable rules above.
                cProp.gxVisible = true;
                if (cProp.glVisible.Count == 1)
                {
                    string[] arrVal = cProp.glVisible[0].sCondition.Split('|');
                    foreach (string sVal in arrVal)
                    {
                        if (cRaiseProperty.gtyValue.sValue == sVal)
                        {
                            cProp.gxVisible = false;
                        }
                        else if (CGlobal.eCurrentTarget.ToString() == sVal)
                        {
                            cProp.gxVisible = false;
                        }
                    }
                }
                else
                {
					//Neu auch für Größere Listen: Diese-Liste erweitern ergbninislos? Dann Parent-Liste noch durchsuchen.

					foreach (CProperty.stcVisible stcVis in cProp.glVisible)
                    {
                        // Looks on this node first and falls back to the parent node's properties
                        // when the name is not found here.
                        CProperty cProp2 = this.Properties.Find(x => x.gtyXMLSave.sName == stcVis.sXMLSaveName);
                        if (cProp2 == null)
                            if (this.Parent != null)
                                cProp2 = ((CTreeBase)this.Parent)._lProperties.Find(x => x.gtyXMLSave.sName == stcVis.sXMLSaveName);

                        // Entries whose referenced property exists neither here nor on the parent
                        // have no effect.
                        if (cProp2 != null)
                        {
                            string[] arrVal = stcVis.sCondition.Split('|');
                            foreach (string sVal in arrVal)
                            {
                                if (cProp2.gtyValue.sValue == sVal)
                                {
                                    cProp.gxVisible = false;
                                }
                                else if (CGlobal.eCurrentTarget.ToString() == sVal)
                                {
                                    cProp.gxVisible = false;
                                }
                            }
                        }
                    }
                }

            }

        }


		/// <summary>
		/// Returns null when no property has that XML save name.
		/// </summary>
		public CProperty GetPropertyByName(string sName)
		{
			return _lProperties.Find(x => x.gtyXMLSave.sName == sName);
		}

        /// <summary>
        /// A missing property returns the string "FALSE", which callers cannot tell apart from a
        /// stored "FALSE".
        /// </summary>
        public string GetPropertyValueByName(string sName)
        {
            CProperty cProp = this.Properties.Find(x => x.gtyXMLSave.sName == sName);
            if (cProp != null)
                return cProp.gtyValue.sValue;
			return "FALSE";
        }
		/// <summary>
		/// Same lookup and same "FALSE" default as GetPropertyValueByName.
		/// </summary>
		public String GetAutoCreatePropertyValue(String sName)
		{
			CProperty cProp = this.Properties.Find(x => x.gtyXMLSave.sName == sName);

			if (cProp != null)
                return cProp.gtyValue.sValue;
			return "FALSE";
		}
        /// <summary>
        /// Appends an auto-create marker to the value: "[x]" if set and "[o]" if not. For example,
        /// value "Var1" with the flag true gives "Var1[x]". With no flag source the bare value is
        /// returned, and an unknown name returns an empty string.
        /// </summary>
        public string GetCSVPropertyValueByName(string sName)
        {            
            CProperty cProp = this.Properties.Find(x => x.gtyXMLSave.sName == sName);
            if (cProp != null)
            {
                string sResult = string.Empty;
                if (cProp.gxAutoDeclareProp)
                {
                    sResult = cProp.gxAutoDeclareValue ? "[x]" : "[o]";
                }
                else
                {
                    // The flag source is the visible VarAutoCreate property in the same column,
                    // matching what SaveMeToXml writes as Autoapply.
                    CProperty cFindPropery = _lProperties.Find(x => x.gtyPosition.sHor == cProp.gtyPosition.sHor & x.gtyXMLSave.sName == "VarAutoCreate" && x.gtyXMLSave.sName == "VarAutoCreate" && x.gxVisible);
                    if (cFindPropery != null)
                    {
                        sResult = cFindPropery.gtyValue.sValue.ToLower() == "true" ? "[x]" : "[o]";
                    }
                }
                return cProp.gtyValue.sValue + sResult; 
            }
            return "";
        }

        /// <summary>
        /// Bool types map "0" to "False" and "1" to "True" and keep any other text. Enum types
        /// replace a numeric ID that has no entry: below the first entry's ID it becomes that ID,
        /// otherwise the last entry's ID. With IDs 1, 2 and 5, "0" gives "1" and "3" gives "5".
        /// Non-numeric text and non-enum types pass unchanged.
        /// </summary>
        private string GetValue(CProperty cProp, string sVal)
        {
            string sResult = sVal;
            //Wenn Autoimport als BOOL verwendet wird, dann mieß dieser Übersetzt werden.
            if (cProp.gtyValue.sType.ToLower() == "bool")
            {
                if (sVal == "0")
                    sResult = false.ToString();
                else if (sVal == "1")
                    sResult = true.ToString();
                else
                    sResult = sVal;
            }
            else
            {                
                CPropertyModel.CEnum cEnum = CGlobal.cPropertyModel.GetEnums(cProp.gtyValue.sType);
                if (cEnum != null)
                {
                    if (CGlobal.IsNumeric(sVal))
                    {
                        if (cEnum.Entries.Exists(x => x.ID == Convert.ToInt32(sVal)) == false)
                        {
                            //Prüfen ob niedriger, als niedrigster-Wert
                            if (Convert.ToInt32(sVal) < cEnum.Entries[0].ID)
                            {
                                int iVal = cEnum.Entries[0].ID;
                                sResult = iVal.ToString();
                            }
                            else
                                sResult = cEnum.Entries[cEnum.Entries.Count - 1].ID.ToString();
                        }
                    }
                }                    
            }            
            return sResult;
        }
		
		
		
		/// <summary>
		/// Must run per node to fill glGenerateVars. A property qualifies if it is a variable name,
		/// non-empty and visible, and has no '%' or '['. It is added if its own gxAutoDeclareValue
		/// is set, or otherwise if its visible VarAutoCreate companion holds "true".
		/// </summary>
		public void CheckPropertiesForGenerateVars()
		{
            foreach (CProperty cProp in this._lProperties)
            {
				if (cProp.gtyValue.xVarname & cProp.gtyValue.sValue != "" & cProp.gxVisible && !(cProp.gtyValue.sValue.IndexOf("%") > - 1) && !(cProp.gtyValue.sValue.IndexOf("[") > -1))
				{
					if (cProp.gxAutoDeclareValue)
					{
						// Case-insensitive de-duplication by value, so the first node to add a
						// variable name keeps its entry in the shared list.
						if (CTreeBase.glGenerateVars.Find(x => x.gtyValue.sValue.ToLower() == cProp.gtyValue.sValue.ToLower()) == null)
						{
							CTreeBase.glGenerateVars.Add(cProp);
						}
					}
					else
					{
						// Same companion lookup as SaveMeToXml and GetCSVPropertyValueByName: the
						// same column and visible.
						CProperty cFindPropery = _lProperties.Find(x => x.gtyPosition.sHor == cProp.gtyPosition.sHor & x.gtyXMLSave.sName == "VarAutoCreate" && x.gtyXMLSave.sName == "VarAutoCreate" && x.gxVisible);
						if (cFindPropery != null)
						{
							if (cFindPropery.gtyValue.sValue.ToLower() == "true")
							{
								if (CTreeBase.glGenerateVars.Find(x => x.gtyValue.sValue.ToLower() == cProp.gtyValue.sValue.ToLower()) == null)
								{
									CTreeBase.glGenerateVars.Add(cProp);
								}
							}
						}

					}
				}
			}
	    }

    }
}
