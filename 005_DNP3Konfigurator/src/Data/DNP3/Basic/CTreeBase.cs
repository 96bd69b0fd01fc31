using System;
using System.Collections.Generic;
using System.Linq;
using DNP3Konfigurator.Data.DNP3.Basic;
using DNP3Konfigurator.Data.DNP3.DataObject;
using DNP3Konfigurator.Data.DNP3.Group;
using System.Reflection;
using System.Windows.Forms;

namespace DNP3Konfigurator.Data.DNP3.Basic
{
	/// <summary>
	/// Base component for predection purpose
	/// </summary>
	abstract class CTreeBase : IBaseConfElement
	{
		private List<CProperty> _lProperties = new List<CProperty>();
		public delegate void SenderHandler(object sender, EventArgs e, CProperty cRaiseProperty);

		private string _sNodeName = "";
		private Guid _ID;
		private Guid _IDParent;
		private int _ImageIndex;
		private string _NodeDescription;
		public TreeNode ReferenceNode { get; set; }

		public event SenderHandler PropertyChangedEvent; 

		/// <summary>
		/// Node image index
		/// </summary>
		public int ImageIndex
		{
			get { return _ImageIndex; }
			set { _ImageIndex = value; }
		}

		/// <summary>
		/// Id von parent Node
		/// </summary>
		public Guid IDParent
		{
			get { return _IDParent; }
			set { _IDParent = value; }
		}

		/// <summary>
		/// Automatische Id
		/// </summary>
		public Guid ID
		{
			// The ID is created on first read and stays fixed afterwards, so it is never empty.
			// Children link to it through IDParent.
			get { if (_ID == Guid.Empty) _ID = Guid.NewGuid(); return _ID; }
		}

		/// <summary>
		/// Node text fpr the tree
		/// </summary>
		public string NodeDescription
		{
			get { return _NodeDescription; }
			set { _NodeDescription = value; }
		}
		/// <summary>
		/// Node Type as Gruoup DataObj Conf
		/// </summary>
		public string NodeName
		{
			get { return _sNodeName; }
			set { _sNodeName = value; }
		}

		/// <summary>
		/// Property list
		/// </summary>
		public List<CProperty> Properties
		{
			get { return _lProperties; }
			set { _lProperties = value; }
		}

		/// <summary>
		/// Save as XML
		/// </summary>
		public void SaveMeToXml(System.Xml.XmlWriter xmlWriter)
		{
			xmlWriter.WriteStartElement(GetType().Name);
			xmlWriter.WriteStartAttribute("Name");
			xmlWriter.WriteValue(_sNodeName);
			xmlWriter.WriteEndAttribute();
		
			foreach (CProperty prop in _lProperties)
			{
				// Label properties are display-only and are not written. ReadMeFromXml ignores
				// names it cannot find, so omitting them is harmless.
				if (prop.ComponentType != typeof(Label))
				{
					xmlWriter.WriteStartElement("Property");
					xmlWriter.WriteAttributeString("Name", prop.Name);
					xmlWriter.WriteAttributeString("Val", prop.Value.Value);
					xmlWriter.WriteEndElement();
				}
			}

			// Children are found by IDParent and written nested inside this element. The nesting
			// is how ReadMeFromXml rebuilds the parent links.
			List<IBaseConfElement> listChild = Cglobal.DNP3Project.Where(x => x.IDParent == ID).ToList();
			foreach (IBaseConfElement iChild in listChild)
			{
				iChild.SaveMeToXml(xmlWriter);
			}

			xmlWriter.WriteEndElement();

		}

		/// <summary>
		/// Read from XML
		/// </summary>
		/// <param name="tnMainNode"></param>
		/// <param name="guidParent"></param>
		/// <param name="iVersion">Version Element</param>
		public void ReadMeFromXml(System.Xml.XmlNode tnMainNode, Guid guidParent, int iVersion)
		{
			// Only the Name attribute is used. The element name itself selected the type.
			if (tnMainNode.Attributes.Count > 0)
			{
				// alle attribute
				foreach (System.Xml.XmlAttribute xmlAttribute in tnMainNode.Attributes)
				{
					if(xmlAttribute.Name == "Name")
					{
						NodeName = xmlAttribute.InnerText;
					}
				}
			}

			// Properties
			foreach (System.Xml.XmlNode tnNodeEbene1 in tnMainNode.ChildNodes)
			{
				if (tnNodeEbene1.Name == "Text")
				{
					// key dummy
				}
				else if (tnNodeEbene1.Name == "Property")
				{
					string sKey = "";
					string sVal = "";

					foreach (System.Xml.XmlAttribute xmlAttributeEbene2 in tnNodeEbene1.Attributes)
					{
						if (xmlAttributeEbene2.Name == "Name")
						{
							sKey = xmlAttributeEbene2.InnerText;
						}
						else if (xmlAttributeEbene2.Name == "Val")
						{
							sVal = xmlAttributeEbene2.InnerText;
						}
					}

					// set Prop
					CProperty cProp = _lProperties.Find(x => x.Name == sKey);
					if (cProp != null)
					{
						cProp.Value.Value = sVal;

						// EventHandling
						if (PropertyChangedEvent != null)
						{
							// While loading, subscribers are raised with a null sender and null
							// event args, so handlers must accept both.
							PropertyChangedEvent(null, null, cProp);
						}
						// This applies the visibility and lock state for properties that depend on
						// the value just loaded.
						CheckPropertyForInvisible(cProp); // Init invisibility
					}
				}
				else
				{
					List<Type> tListTypes = (from t in Assembly.GetExecutingAssembly().GetTypes().ToList()
																.Where(t => t.Namespace == "DNP3Konfigurator.Data.DNP3") 
											select t).ToList();

					tListTypes.AddRange((from t in Assembly.GetExecutingAssembly().GetTypes().ToList()
																.Where(t => t.Namespace == "DNP3Konfigurator.Data.DNP3.DataObject")
										 select t).ToList());

					tListTypes.AddRange((from t in Assembly.GetExecutingAssembly().GetTypes().ToList()
																.Where(t => t.Namespace == "DNP3Konfigurator.Data.DNP3.Group")
										 select t).ToList());

					Type tConfType = tListTypes.Find(x => x.Name == tnNodeEbene1.Name);

					if (tConfType != null)
					{
						// Files at version 140 or below, e.g. "1.4.0", store CBinaryInput as one
						// element holding 8 bits. It is split into 8 data points instead of being
						// read directly.
						if (tnNodeEbene1.Name == "CBinaryInput" && iVersion <= 140)
						{
							#region Obsolete DataPoint
							Obsolete_BinaryInput(tnNodeEbene1, guidParent);
							#endregion
						}
						else
						{
							IBaseConfElement iNewElem = (IBaseConfElement)System.Activator.CreateInstance(tConfType);
							// The element is added before its content is read, so its ID is
							// registered as the parent before its own children are read.
							Cglobal.DNP3Project.AddConfElement(guidParent, iNewElem);
							iNewElem.ReadMeFromXml(tnNodeEbene1, iNewElem.ID, iVersion);
						}
					}
				}
			}
		}

		/// <summary>
		/// Conversion To New DataPoint Structure DataPoints Count = 8
		/// </summary>
		/// <param name="tnMainNode"></param>
		/// <param name="guidParent"></param>
		private void Obsolete_BinaryInput(System.Xml.XmlNode tnMainNode, Guid guidParent)
		{
			// This stays "0" when the old element has no BinaryInput_Event. The single old value
			// is copied to all 8 new points.
			string sOldEvent = "0";
			List<CProperty> lOldProperties = new List<CProperty>();

			#region Read Prop
			foreach (System.Xml.XmlNode _n in tnMainNode.ChildNodes)
			{
				if (_n.Name == "Property")
				{
					CProperty cProp = new CProperty();
					lOldProperties.Add(cProp);
					
					foreach (System.Xml.XmlAttribute xmlAttr in _n.Attributes)
					{
						if (xmlAttr.Name == "Name")
						{
							cProp.Name = xmlAttr.InnerText;
						}
						else if (xmlAttr.Name == "Val")
						{
							cProp.Value.Value = xmlAttr.InnerText;
						}
					}

					if (cProp.Name == "BinaryInput_Event")
					{
						sOldEvent = cProp.Value.Value;
					}
				}
			}
			#endregion

			#region Create BitDatapoints
			// All 8 data points are always created. A bit whose four old properties are not all
			// present keeps the defaults.
			for (int i = 0; i < 8; i++)
			{
				CBinaryInput cNewDatapoint = new CBinaryInput();
				Cglobal.DNP3Project.AddConfElement(guidParent, cNewDatapoint);

				CProperty cVarFlag = lOldProperties.Find(x=> x.Name == "BinaryInput_Var_Bit" + i.ToString());
				CProperty cDecFlag = lOldProperties.Find(x => x.Name == "BinaryInput_AutoDec_Bit" + i.ToString());
				CProperty cDpName = lOldProperties.Find(x => x.Name == "DatapointName_Bit" + i.ToString());
				CProperty cDpDescr = lOldProperties.Find(x => x.Name == "DatapointDescription_Bit" + i.ToString());

				if (cVarFlag != null && cDpName != null && cDpDescr != null && cDecFlag != null)
				{
					// Each new point holds the old bit i in its own Bit0 property, e.g. old
					// BinaryInput_Var_Bit3 goes into the fourth new point's BinaryInput_Var_Bit0.
					cNewDatapoint.SetPropertyValueByName("BinaryInput_Var_Bit0", cVarFlag.Value.Value);
					cNewDatapoint.SetPropertyValueByName("BinaryInput_AutoDec_Bit0", cDecFlag.Value.Value);
					cNewDatapoint.SetPropertyValueByName("DatapointName", cDpName.Value.Value);
					cNewDatapoint.SetPropertyValueByName("DatapointDescription", cDpDescr.Value.Value);
					cNewDatapoint.SetPropertyValueByName("BinaryInput_Event", sOldEvent);
				}
			}
			#endregion
		}


		/// <summary>
		/// Register an event for a property of an other element
		/// </summary>
		/// <param name="iParent"></param>
		/// <param name="sPropName"></param>
		public void RegisterEvent_FromParent(IBaseConfElement iParent, string sPropName)  
		{
			CProperty cInheritProp = iParent.GetPropertyByName(sPropName);
			if (cInheritProp != null)
			{
				// The parent's property now drives this element's properties. Every property of
				// this element whose visibility condition names it is added as a dependent.
				cInheritProp.PropertyChangedEvent += new CProperty.SenderHandler(Event_PropertyChanged);

				// getting the properties with depending invisibility and register to the changing property
				foreach (CProperty cProp in this.Properties)
				{
					foreach (CProperty.CPropVisibleEntry pProp in cProp.VisibleCondition.Conditions)
					{
						if (pProp.InvisibleObjectName == cInheritProp.Name)
						{
							cInheritProp.RefInvisibleProperties.Add(cProp);
						}
					}
				}

				// control all properties with an initial event
				CheckPropertyForInvisible(cInheritProp);
			}
		}

		/// <summary>
		/// Property event 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <param name="cRaiseProperty"></param>
		public void Event_PropertyChanged(object sender, EventArgs e, CProperty cRaiseProperty)
		{
			CheckPropertyForInvisible(cRaiseProperty);

			// additional user event
			if (PropertyChangedEvent != null)
			{
				PropertyChangedEvent(sender, e, cRaiseProperty);
			}

			// chnage in bit-flag? > refresh text 
			if (cRaiseProperty.Value.Varname == true && cRaiseProperty.Readonly == false)
			{
				SetText();

				List<Type> tListTypes = (from t in Assembly.GetExecutingAssembly().GetTypes().ToList()
																.Where(t => t.Namespace == "DNP3Konfigurator.Data.DNP3.DataObject")
														select t).ToList();

				// A data point's values also appear in its parent group's caption, so that caption
				// is rebuilt as well.
				if (tListTypes.Contains(this.GetType()))
				{
					// refresh parent text
					if(IDParent != Guid.Empty)
						Cglobal.DNP3Project.GetParent(IDParent).SetText();

				}
			}
		}

		//////////////////////////////////////////////////////////////
		// hiding controls by an event for invisibility conditions
		//////////////////////////////////////////////////////////////
		public void CheckPropertyForInvisible(CProperty cRaiseProperty)
		{
			// Sets IsVisible and Readonly for each property that depends on cRaiseProperty. A
			// condition value hides the property when it equals the referenced property's value.
			// For the raised property, and for locking, it also hides or locks when it equals the
			// current target name.
			if (cRaiseProperty.RefInvisibleProperties.Count > 0)
			{
				// scan all referencing properties that are depeding on the raised property
				foreach (CProperty cVisibleProp in cRaiseProperty.RefInvisibleProperties)
				{
					bool bIsInvisible = false;
					// Without disable conditions the property keeps its current Readonly state.
					// With them, it starts unlocked, and any matching value locks it.
					bool bDisable = (cVisibleProp.DisableCondition.Conditions.Count > 0) ?false : cVisibleProp.Readonly;

					// get every condition that is relevant for the cRaiseProperty name
					foreach (var visEntry in cVisibleProp.VisibleCondition.Conditions)
					{
						// cRaiseProperty is entry "InvisibleObjectName"
						if (visEntry.InvisibleObjectName == cRaiseProperty.Name)
						{
							foreach (string strSearchValue in visEntry.InvisibleCondition)
							{
								// compare with current property value
								if (strSearchValue == cRaiseProperty.Value.Value)
								{
									bIsInvisible = true;
									break;
								}
								else if (strSearchValue == Cglobal.eCurrentTarget.ToString())
								{
									bIsInvisible = true;
									break;
								}
								else if (cVisibleProp.VisibleCondition.Operator == CProperty.ENUM_Operator.AND)
								{
									// falsche condition, nächsten Wert prüfen ...
									bIsInvisible = false;
									continue;
								}
								else
								{
									continue;
								}
							}
						}
						else
						{
							// Get the other property condition to check
							CProperty cProp = GetPropertyByName(visEntry.InvisibleObjectName);
							if (cProp != null)
							{
								foreach (string strSearchValue in visEntry.InvisibleCondition)
								{
									if (strSearchValue == cProp.Value.Value)
									{
										bIsInvisible = true;
										break;
									}
									else if (cVisibleProp.VisibleCondition.Operator == CProperty.ENUM_Operator.AND)
									{
										// falsche condition, nächsten Wert prüfen ...
										bIsInvisible = false;
										continue;
									}
									else
									{
										continue;
									}
								}
							}
						}

						// kill loop on result
						if (cVisibleProp.VisibleCondition.Operator == CProperty.ENUM_Operator.OR)
						{
							if (bIsInvisible == true && cVisibleProp.IsVisible == false)
							{
								break;
							}
						}
						else if (cVisibleProp.VisibleCondition.Operator == CProperty.ENUM_Operator.AND)
						{
							if (bIsInvisible == false)
							{
								break;
							}
						}
					} // foreach (CProperty.CPropVisibleEntry pProp in cVisibleProp.VisibleCondition.Conditions)

					// get every condition that is relevant for the cRaiseProperty name
					foreach (var disableEntry in cVisibleProp.DisableCondition.Conditions)
					{
						// Get the other property condition to check
						CProperty cProp = GetPropertyByName(disableEntry.DisableObjectName);

						if (cProp != null && disableEntry.DisableObjectName == cProp.Name)
						{
							foreach (string strSearchValue in disableEntry.DisableCondition)
							{
								if (strSearchValue == cProp.Value.Value)
								{
									bDisable = true;
									break;
								}
								else if (strSearchValue == Cglobal.eCurrentTarget.ToString())
								{
									bDisable = true;
									break;
								}
								else
								{
									continue;
								}
							}
						}
					} // foreach (var disableEntry in cVisibleProp.DisableCondition.Conditions)

					// Update visibility
					cVisibleProp.IsVisible = !bIsInvisible;
					cVisibleProp.Readonly = bDisable;

				} // foreach (CProperty cVisibleProp in cRaiseProperty.RefInvisibleProperties)
			} // if (cRaiseProperty.RefInvisibleProperties.Count > 0)

		}

		/// <summary>
		/// Value by name without knowledge of the kind of the property type
		/// </summary>
		/// <param name="sName"></param>
		/// <returns></returns>
		public string GetPropertyValueByName(string sName)
		{
			// A missing name gives an empty string rather than null.
			CProperty cProp = Properties.Find(x => x.Name == sName);
			if (cProp != null)
				return cProp.Value.Value;
			else
				return string.Empty;
		}

		/// <summary>
		/// Get Sub-Property Value by Name
		/// </summary>
		/// <param name="sName"></param>
		/// <param name="sSubProp"></param>
		/// <returns></returns>
		public string GetSubPropertyValueByName(string sName, string sSubProp)
		{
			CProperty cProp = null;
			cProp = Properties.Find(x => x.Name == sName);

			if (cProp != null)
			{
				CProperty cSubProp = cProp.SubProperties.Find(x => x.Name == sSubProp);

				if (cSubProp != null)
					return cSubProp.Value.Value;
				else
					return string.Empty;
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Set Property value without knowledge of the kind of the property type
		/// </summary>
		/// <param name="sName"></param>
		/// <param name="sValue"></param>
		public void SetPropertyValueByName(string sName, string sValue)
		{
			CProperty cProp = Properties.Find(x => x.Name == sName);
			if (cProp != null)
			{
				cProp.Value.Value = sValue;
			}
		}

		/// <summary>
		/// Set subProperty value without knowledge of the kind of the property type
		/// </summary>
		/// <param name="sName"></param>
		/// <param name="sValue"></param>
		public void SetSubPropertyValueByName(string sName, string sSubProp, string sValue)
		{
			CProperty cProp = null;

			cProp = Properties.Find(x => x.Name == sName);

			if (cProp != null)
			{
				CProperty cSubProp = cProp.SubProperties.Find(x => x.Name == sSubProp);

				if (cSubProp != null)
				{
					cSubProp.Value.Value = sValue;
				}
			}
		}

		/// <summary>
		/// Get Property by Name
		/// </summary>
		/// <param name="sName"></param>
		/// <returns></returns>
		public CProperty GetPropertyByName(string sName)
		{
			return _lProperties.Find(x => x.Name == sName);
		}

		/// <summary>
		/// Get Property by Name
		/// </summary>
		/// <param name="sName"></param>
		/// <returns></returns>
		public CProperty GetSubPropertyByName(string sName, string sSubProp)
		{
			CProperty cProp = null;

			cProp = Properties.Find(x => x.Name == sName);

			if (cProp != null && cProp.SubProperties != null)
			{
				CProperty cSubProp = cProp.SubProperties.Find(x => x.Name == sSubProp);
				if (cSubProp != null)
				{
					return cSubProp;
				}
				else
				{
					return null;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Set the text of the current node according to the multilang support
		/// </summary>
		public void SetText()
		{
			// Data point captions look like "[007] Description     [a, b]" for Index 7. The Index
			// value must be numeric, otherwise Convert throws.
			CpropertyModel.CobjectDescription pModel = CpropertyModel.GetMyProperties(GetType());

			List<Type> tListTypesDataObj = (from t in Assembly.GetExecutingAssembly().GetTypes().ToList()
											.Where(t => t.Namespace == "DNP3Konfigurator.Data.DNP3.DataObject")
										select t).ToList();

			List<Type> tListTypesGroup = (from t in Assembly.GetExecutingAssembly().GetTypes().ToList()
											.Where(t => t.Namespace == "DNP3Konfigurator.Data.DNP3.Group")
								  select t).ToList();

			if (tListTypesDataObj.Contains(this.GetType()))
			{
				CProperty pIndex = Properties.Find(x => x.Name == "Index");

				if(pIndex != null)
				{
					// Datapoint 
					NodeDescription = "[" + Convert.ToInt32(pIndex.Value.Value).ToString("D3") + "] " + pModel.Description;

					// bit information
					string sBitVariations = string.Empty;
					// Only values that are editable, visible Varname properties and not empty are
					// listed, joined with ", ".
					List<CProperty> listProperty = Properties.FindAll(x => x.Value.Varname == true && 
																			x.Readonly == false && 
																			x.IsVisible == true);
					foreach (CProperty pItem in listProperty)
					{
						if (!string.IsNullOrEmpty(pItem.Value.Value))
						{
							sBitVariations += (string.IsNullOrEmpty(sBitVariations) ? string.Empty : ", ") + pItem.Value.Value;
						}
					}

					if (!string.IsNullOrEmpty(sBitVariations))
					{
						NodeDescription += "     [" + sBitVariations + "]";
					}

					// The tree node is updated only once it has been linked through ReferenceNode.
					if (ReferenceNode != null)
					{
						// Für das Anzeigen der Subgruppen in Capture 
						ReferenceNode.Text = NodeDescription; 
					}
				}
			}
			else if (tListTypesGroup.Contains(this.GetType()))
			{
				NodeDescription = pModel.Description;

				// bit information
				string sBitVariations = string.Empty;

				// alle childnodes des referenz nodes durchsuchen
				List<IBaseConfElement> listChild = Cglobal.DNP3Project.GetAllChildNodes(ID);
				foreach (IBaseConfElement item in listChild)
				{
					// datapoint base datapoint
					List<CProperty> listProperty = item.Properties.FindAll(x => x.Value.Varname == true && 
																				x.Readonly == false && 
																				x.IsVisible == true);
					foreach (CProperty pItem in listProperty)
					{
						if (!string.IsNullOrEmpty(pItem.Value.Value))
						{
							sBitVariations += (string.IsNullOrEmpty(sBitVariations) ? string.Empty : ", ") + pItem.Value.Value;
						}
					}

				}

				if (!string.IsNullOrEmpty(sBitVariations))
				{
					NodeDescription += "     [" + sBitVariations + "]";
				}

				if (ReferenceNode != null)
				{
					ReferenceNode.Text = NodeDescription; 
				}
			}
		}
	}
}
