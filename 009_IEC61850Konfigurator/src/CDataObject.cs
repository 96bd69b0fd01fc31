/*
 * Represents one data object as a tree node and fills it from one of three sources: a global
 * record, another node, or a description entry. Each fill copies the name fields and, on request,
 * builds child attribute nodes from the object's common data class. CheckAttributeNodes looks the
 * class up and passes it to CreateNewAttribute, which adds the children grouped by functional
 * constraint. SaveDataToXML writes the fields, the properties and then each child recursively, and
 * LoadDataFromXML reads those fields back by element name. LoadDataFromSCL hands each named SCL
 * element to the child attribute with that name.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;

namespace IEC61850Konfigurator
{
	public class CdataObject : TreeNode
	{
		public string sFullName = "";
		public string sSCLInstanz = "";
		public string sCDC = "";
		public int nInstanz = 0;
		public string sOption = "";
		public string sDescription = "";
		public bool xAltTypeEnable = false;
		public int nSortIx = 0;
		/// <summary>
		/// Replaced in the constructor by the set CGlobal returns for this node's runtime type
		/// name. Clone gives the copy its own list of cloned entries.
		/// </summary>
		public List<CiecClassProperty> lProperties = new List<CiecClassProperty>();
        public bool xIsInstantiatable = false;
        public string sName;

		public CdataObject()
		{
			this.ImageIndex = 3;
			this.SelectedImageIndex = 3;
            this.lProperties = CGlobal.GetMyProperties(this.GetType().Name);

		}
	
		public void SetNewDataObject(CGlobal.stcDataObject tyDataObject, bool xSetAttributs, bool xSetDescriptionText)
		{
			int i=0;
			string sSpace = "";
			string sNumber;
            // Keeps only the part after the first dot, for example "LLN0.Mod" gives Substring(5,
            // 3) = "Mod". sFullName keeps the whole string.
            if (tyDataObject.sName.IndexOf('.') != -1)
            {
                this.sName = tyDataObject.sName.Substring(1 + tyDataObject.sName.IndexOf('.'), tyDataObject.sName.Length - tyDataObject.sName.IndexOf('.') - 1);
            }
            else {
                this.sName = tyDataObject.sName;
            }
			this.sCDC = tyDataObject.sAttribute;
			this.sOption = tyDataObject.sOption;
			this.Text = this.sName;
			this.sFullName = tyDataObject.sName;
			this.nSortIx = tyDataObject.nSortIx;
			this.xAltTypeEnable = tyDataObject.xAltTypeEnable;
			this.sDescription = CXMLPrgDescription.GetAbbDescription(sName);
            this.xIsInstantiatable = tyDataObject.xIsInstantiatable;
			if(xSetAttributs)
			{
				this.CheckAttributeNodes("", this);
			}

			if(xSetDescriptionText & CGlobal.gframeOptions.chbxfrmOptions_ShowDescriptionDO.Checked)
			{
				if(this.sDescription != "")
				{
					// Adds one space for each i from 0 to 19 that is greater than the name length,
					// which pads short names toward a column. "Mod" (3 chars) gets 16 spaces, and
					// names of 19 or more chars get none. With an empty description no padding is
					// added, but the braces are still appended.
					for(i=0; i!=20; i++)
					{
						if (this.sName.Length < i)
							sSpace += " ";
					}
				}
				this.Text += sSpace + "{" + this.sDescription + "}";
			}

			// Digits are gathered from anywhere in the name, so "Ind12" gives 12 and "A1b2" also
			// gives 12. Without digits nInstanz keeps its previous value. More digits than Int32
			// holds make Convert.ToInt32 throw.
			sNumber = "";
			foreach(char cChar in this.sName.ToCharArray())
			{
				if(char.IsNumber(cChar))
					sNumber += cChar.ToString();
			}
			if(sNumber != "")
			{
				this.nInstanz = Convert.ToInt32(sNumber);
			}
		}

		/// <summary>
		/// Copies from another node, which must be a CdataObject or the cast throws. nInstanz is
		/// not copied, and the description is looked up again from the name.
		/// </summary>
		public void SetNewDataObject(TreeNode tnNewDataObject)
		{
			CdataObject cDO = (CdataObject)tnNewDataObject;
			CdataObject cDA;
			this.sName = cDO.sName;
			this.sCDC = cDO.sCDC;
			this.sOption = cDO.sOption;
			this.Text = this.sName;
			this.sFullName = cDO.sFullName;
			this.nSortIx = cDO.nSortIx;
			this.xAltTypeEnable = cDO.xAltTypeEnable;
			this.sDescription = CXMLPrgDescription.GetAbbDescription(sName);
			this.xIsInstantiatable = cDO.xIsInstantiatable;

			if (tnNewDataObject.Nodes.Count > 0)
			{
				// Each child is cast to CdataObject and copied into a new CdataObject. That copy
				// then gets its own attribute children rebuilt from its CDC.
				foreach (CdataObject cAttrib in tnNewDataObject.Nodes)
				{
					cDA = new CdataObject();
					cDA.sName = cAttrib.sName;
					cDA.sCDC = cAttrib.sCDC;
					cDA.sOption = cAttrib.sOption;
					cDA.Text = cAttrib.sName;
					cDA.sFullName = cAttrib.sFullName;
					cDA.nSortIx = cAttrib.nSortIx;
					cDA.sDescription = cAttrib.sDescription;
					this.CheckAttributeNodes("", cDA);
					this.Nodes.Add(cDA);
				}
			}
			else
			{
				// A source without children still gets attributes built from this node's CDC.
				this.CheckAttributeNodes("", this);
			}
		}

		public void SetNewDataObject(string sLNName, CXML61850Description.CdesDataObject cNewDataObject, bool xSetAttributs, bool xSetDescriptionText)
		{
			int i = 0;
			string sSpace = "";
            if (cNewDataObject.Name.IndexOf('.') != -1)
            {
                this.sName = cNewDataObject.Name.Substring(1 + cNewDataObject.Name.IndexOf('.'), cNewDataObject.Name.Length - cNewDataObject.Name.IndexOf('.') - 1);
            }
            else {
                this.sName = cNewDataObject.Name;
            }
			this.sCDC = cNewDataObject.CDCName;
			this.sOption = cNewDataObject.Option;
			this.Text = this.sName;
			this.sFullName = cNewDataObject.Name;
			this.nSortIx = cNewDataObject.Index;
			// Unlike the other overloads, the alternate-type flag is derived from the name list
			// instead of being copied.
			this.xAltTypeEnable = this.CheckAltType();
			this.sDescription = CXMLPrgDescription.GetAbbDescription(this.sName);
			// Edition E1 treats every non-mandatory object as instantiable, and E2 takes the
			// description's flag. Any other edition leaves the field unchanged.
			if (CGlobal.gsCurrentEdition == "E1")
			{
                this.xIsInstantiatable = !(this.sOption == "M");
			}
			else if (CGlobal.gsCurrentEdition == "E2")
			{
				this.xIsInstantiatable = cNewDataObject.IsInstantiatable;

			}
			if (CGlobal.gsCurrentEdition == "E2")
			{
                if (cNewDataObject.IsInstantiatable == true)
                {
                    // Instantiable E2 objects start at instance 1, and this overload never derives
                    // the number from digits.
                    this.nInstanz = 1;
                }
			}
			if (xSetAttributs)
			{
				// The logical-node name is passed on so attributes that are allowed only on LLN0
				// can be accepted.
				CheckAttributeNodes(sLNName, this);
			}

			if (xSetDescriptionText & CGlobal.gframeOptions.chbxfrmOptions_ShowDescriptionDO.Checked)
			{
				if (this.sDescription != "")
				{
					for (i = 0; i != 20; i++)
					{
						if (sName.Length < i)
							sSpace += " ";
							
					}
				}
				this.Text += sSpace + "{" + this.sDescription + "}";
			}
			
		}



		/// <summary>
		/// Returns true only for the listed names and only outside edition E2.
		/// </summary>
		private bool CheckAltType()
		{
			bool xFlag = false;
			//E2 hat keinen AlternateType im Data-Objecsnode, dafür am Attr.
			if (CGlobal.gsCurrentEdition == "E2")
			{
				return false;
			}
			if (this.sName == "Mod" |
			    this.sName == "Beh" | 
			    this.sName == "Health" | 
			    this.sName == "PhyHealth" |
                this.sName == "EEHealth" |
			    this.sName == "FanCtl" |
				this.sName == "FanCtlGen" |
				this.sName == "PmpCtl" |
				this.sName == "PmpCtlGen" |
				this.sName == "RstMod" |
				this.sName == "GnSt" |
				this.sName == "ShOpCap" |
				this.sName == "CBOpCap" |
				this.sName == "POWCap" |
				this.sName == "SwTyp" |
				this.sName == "SwOpCap")
			{
				xFlag = true;
			}
			return xFlag;
		}


		/// <summary>
		/// When the CDC name is unknown, no attributes are added and no error is raised.
		/// </summary>
		private void CheckAttributeNodes(string sLNName, CdataObject tnParentNode)
		{
			CXML61850Description.CdesCommonDataClass cNode;
			cNode = CXML61850Description.GetCDC(tnParentNode.sCDC);
			if (cNode == null)
			{
				return;
			}
			this.CreateNewAttribute(sLNName, tnParentNode, cNode);
		}


		/// <summary>
		/// Works in two passes. The first collects the distinct FC values of the accepted
		/// attributes in order of first appearance. The second adds, for each FC in turn, the
		/// matching attributes, so children come out grouped. For example, accepted attributes
		/// stVal(ST), ctlModel(CF), q(ST) are added as stVal, q, ctlModel.
		/// </summary>
		private void CreateNewAttribute(string sLNName, CdataObject tnParentNode, CXML61850Description.CdesCommonDataClass cCDC)
		{
			ArrayList newFCList = new ArrayList();
			bool xNew;
			foreach (CXML61850Description.CdesDataAttribute cAttr in cCDC.Attributes)
			{
				if (CheckConditionDA(sLNName, cAttr.Option))
				{
					xNew = true;
					foreach (string sName in newFCList)
					{
						if (sName == cAttr.FC)
						{
							xNew = false;
							break;
						}
					}
					if (xNew)
					{
						newFCList.Add(cAttr.FC);
					}
				}
			}
			foreach (string sFC in newFCList)
			{
				// Reset for each FC group, so array length handling stays within one group.
				CdataAttribute cArrayAttribute = null;
				foreach (CXML61850Description.CdesDataAttribute cAttr in cCDC.Attributes)
				{
					if (CheckConditionDA(sLNName, cAttr.Option) | cAttr.FC != "")
					{
                        if (cAttr.FC == sFC)
                        {
                            CdataAttribute cNode = new CdataAttribute();
                            cNode.SetNewAttribute(cAttr.Name, cAttr.FC, cAttr.AttributeType, cAttr.AttributeAltType, cAttr.Option, (int)cAttr.ValueAccess, cAttr.TriggerOption, cAttr.AccessTypInfo, tnParentNode.xAltTypeEnable, cAttr.InitValue);
                            tnParentNode.Nodes.Add(cNode);
										
                            // sName here is this object's field, not tnParentNode's. The match is
                            // LLN0, Mod and stVal, whose monitoring start value is set to "1".
                            if (sLNName == "LLN0" & sName == "Mod" & cNode.sName == "stVal") 
                            {
                                CiecClassProperty cProp = cNode.lProperties.Find(delegate(CiecClassProperty x) { return x.gtyXMLSave.sName == "sMonitoringInitValue"; });
                                if (cProp != null)
                                {
                                    cProp.gtyValue.sValue = "1";
                                }
                            }	// Modus muss initial 1 (oN) sein.
                            // If a group has several attributes whose first type entry is ARRAYIX,
                            // the last one wins.
                            if (cNode.aTypeAttributes.Length > 0)
                            {
                                if (cNode.aTypeAttributes[0] == "ARRAYIX")
                                {
                                    cArrayAttribute = cNode;
                                }
                            }
                        }
					}
				}
				if (cArrayAttribute != null)
				{
                    // Runs after the whole group is added, so the array length applies to children
                    // that already exist.
                    CGlobal.ChangeArrayLen(cArrayAttribute.sIntValue, cArrayAttribute);
				}
			}
		}



		/// <summary>
		/// Accepts mandatory attributes and AC_NSG_M attributes, plus AC_LN0_EX attributes only
		/// when the logical node is LLN0. Every attribute is accepted while the debug "select all"
		/// option is checked.
		/// </summary>
		private bool CheckConditionDA(string sLNName, string sOption)
		{
			if ((sOption == "M") |
				CGlobal.gframeOptions.chbxfrmOptions_DebugSelectAllDO.Checked | 
				(sOption == "AC_NSG_M") | 
				(sOption == "AC_LN0_EX" && sLNName == "LLN0"))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Rebuilds the display text from the short name taken from sFullName plus the joined texts
		/// of the attribute children. The padding, however, is computed from the sName field.
		/// </summary>
		public void GetZusatztext()
		{
			string sAttribText = "";
			string sSpace = "";
			string sName;
			int i = 0;
			CdataAttribute cAttribute;
			if (this.sFullName.IndexOf('.') != -1)
			{
                sName = this.sFullName.Substring(1 + this.sFullName.IndexOf('.'), this.sFullName.Length - this.sFullName.IndexOf('.') - 1);
            }
            else
            {
                sName = this.sFullName;
            }


            foreach (TreeNode cNode in this.Nodes)
            {
                // Only nodes whose exact type name is CdataAttribute are included, so derived
                // types are skipped.
                if( cNode.GetType().Name == "CdataAttribute")
                {
                    cAttribute = (CdataAttribute)cNode;
                    sAttribText += cAttribute.GetZusatzText();
                }
            }
            if (sAttribText.Length > 0)
			{
				sSpace = "";
				for (i = 0; i != 20; i++)
				{
					if (this.sName.Length < i)
							sSpace += " ";
				}
				// The last character of the joined text is dropped before the text is wrapped in
				// braces.
				sAttribText = sAttribText.Remove(sAttribText.Length-1);

				this.Text = sName + sSpace + "{" + sAttribText + "}";
			}
			else
			{
				this.Text = sName;
			}
		}

		/// <summary>
		/// Writes one DataObject element with fixed fields, then properties that have an XML name,
		/// then the children in tree order, which may nest further DataObject elements.
		/// </summary>
		public void SaveDataToXML(XmlWriter DeviceDataWriter)
		{
			DeviceDataWriter.WriteStartElement("DataObject");

			DeviceDataWriter.WriteElementString("ObjectName", this.sName);
			DeviceDataWriter.WriteElementString("ObjectText", this.sFullName);
			DeviceDataWriter.WriteElementString("CDC", this.sCDC);
			DeviceDataWriter.WriteElementString("InstanzNr", this.nInstanz.ToString());
			DeviceDataWriter.WriteElementString("Option", this.sOption);
			DeviceDataWriter.WriteElementString("AltTypeEnable", this.xAltTypeEnable.ToString());
			DeviceDataWriter.WriteElementString("IsInstantiatable", this.xIsInstantiatable.ToString());
			DeviceDataWriter.WriteElementString("SortIx", this.nSortIx.ToString());
            if (this.lProperties != null)
            {
                foreach (CiecClassProperty cProp in this.lProperties)
                {
                    if (cProp.gtyXMLSave.sName != null)
                    {
                        DeviceDataWriter.WriteElementString(cProp.gtyXMLSave.sName, cProp.gtyValue.sValue);
                    }
                }
            }

            foreach (TreeNode cNode in this.Nodes)
			{
                if (cNode.GetType().Name == "CdataAttribute")
                {
                    CdataAttribute cAttribute = (CdataAttribute)cNode;
                    cAttribute.SaveDataToXML(DeviceDataWriter);
                }
                else
                {
                    // Any child that is not exactly a CdataAttribute is cast to CdataObject, and a
                    // node of another type makes this cast throw.
                    CdataObject cObject = (CdataObject)cNode;
                    cObject.SaveDataToXML(DeviceDataWriter);
                }
			}
			DeviceDataWriter.WriteEndElement();		
		}

		/// <summary>
		/// Elements are matched by name, so their order does not matter. Unknown names are compared
		/// with the property XML names, the first match takes the value, and anything else is
		/// ignored.
		/// </summary>
		public void LoadDataFromXML(XmlNode MainNode)
		{
			foreach (XmlNode cNode in MainNode.ChildNodes)
			{
				switch (cNode.Name)
				{
					case "ObjectName":
						this.sName = cNode.InnerText;
						break;
					case "ObjectText":
						this.sFullName = cNode.InnerText;
						if (cNode.InnerText.IndexOf('.') != -1)
                        {
                            // The display text gets the short form after the first dot, mirroring
                            // the fill methods.
                            this.Text = cNode.InnerText.Substring(1 + cNode.InnerText.IndexOf('.'), cNode.InnerText.Length - cNode.InnerText.IndexOf('.') - 1);
                        }
                        else
                        {
                            this.Text = cNode.InnerText;
                        }

                        break;
					case "CDC":
						this.sCDC = cNode.InnerText;
						break;
					case "InstanzNr":
						// A non-numeric or out-of-range value makes Convert throw, and the fields
						// read so far stay set.
						this.nInstanz = Convert.ToInt32(cNode.InnerText);
						break;
					case "Option":
						this.sOption = cNode.InnerText;
						break;
					case "AltTypeEnable":
						this.xAltTypeEnable = Convert.ToBoolean(cNode.InnerText);
						break;
					case "IsInstantiatable":
						this.xIsInstantiatable = Convert.ToBoolean(cNode.InnerText);
						break;
					case "SortIx":
						this.nSortIx = Convert.ToInt32(cNode.InnerText);
						break;
					default:
						foreach (CiecClassProperty cProp in lProperties)
						{
							if (cNode.Name == cProp.gtyXMLSave.sName)
							{
								cProp.gtyValue.sValue = cNode.InnerText;
								break;
							}
						}
                        break;
				}
			}
            // Done after the loop so the description uses the final sName, whatever order
            // ObjectName appeared in.
            this.sDescription = CXMLPrgDescription.GetAbbDescription(sName);
		}
		/// <summary>
		/// Expects element children only, because XmlNode.Attributes is null for other node kinds
		/// such as comments. Elements without a name, or with a name that no child attribute has,
		/// are skipped.
		/// </summary>
		public void LoadDataFromSCL(XmlNode MainNode)
		{
			CdataAttribute cDA;
			XmlNode cAttr;
			foreach (XmlNode cNode in MainNode)
			{
				cAttr = cNode.Attributes.GetNamedItem("name");
				if (cAttr != null)
				{
					cDA = this.GetDataAttribute(cAttr.InnerText);
					if (cDA != null)
					{
						cDA.ReadDataFormSCL(cNode);
					}
				}
			}
		}

		/// <summary>
		/// Every child is cast to CdataAttribute, so a child of another type makes the loop throw.
		/// The first child with a matching name is returned, and null is returned when none
		/// matches.
		/// </summary>
		private CdataAttribute GetDataAttribute(string sName)
		{
			foreach (CdataAttribute cNode in this.Nodes)
			{
				if (cNode.sName == sName)
				{
					return cNode;
				}
			}
			return null;
		}
        public override object Clone()
        {
            CdataObject cDataObject = new CdataObject();
            // The TreeNode clone supplies the node part, and the fields of this class are copied
            // explicitly afterwards.
            cDataObject = ((CdataObject)(base.Clone()));
            cDataObject.xAltTypeEnable = this.xAltTypeEnable;
            cDataObject.xIsInstantiatable = this.xIsInstantiatable;
            cDataObject.sName = this.sName;
            cDataObject.sFullName = this.sFullName;
            cDataObject.sSCLInstanz = this.sSCLInstanz;
            cDataObject.sCDC = this.sCDC;
            cDataObject.nInstanz = this.nInstanz;
            cDataObject.sOption = this.sOption;
            cDataObject.sDescription = this.sDescription;
            cDataObject.nSortIx = this.nSortIx;
            // A fresh list of cloned properties keeps edits on the copy from changing the source
            // node's property values.
            cDataObject.lProperties = new List<CiecClassProperty>();
            foreach (CiecClassProperty cClass in this.lProperties)
            {
                CiecClassProperty cClassNew = new CiecClassProperty();
                cClassNew = (CiecClassProperty)cClass.Clone();
                cDataObject.lProperties.Add(cClassNew);
            }

            return cDataObject;
        }
	}
}
