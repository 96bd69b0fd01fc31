/*
 * Imports an IEC 61850 SCL file into the project tree and writes the tree back out as SCL.
 * ReadSCLFile reads the Communication, IED and DataTypeTemplates sections in document order and
 * builds server, logical-device, logical-node, data-object and data-attribute nodes. It keeps a
 * CLNReference for each logical node, so that later passes can find the node's lnType and its DOI
 * init values in the source XML. It then applies init values, numbers repeated data objects, and
 * removes or completes entries against the CXML61850Description catalogue. SaveSCLFile streams a
 * new document through one shared XmlTextWriter: communication, then the IED section, then the
 * data type templates. Writing these sections assigns SCL type ids and fills slDataObjectCounter,
 * glUsedStructList and alEnumCounter, which the later template writers read, so that order is
 * fixed.
 */
using System.Windows.Forms;
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.Text;
using System.Globalization;

using IEC61850Konfigurator;

namespace IEC61850Konfigurator
{
	/// <summary>
	/// Import and export each keep their working state in instance fields shared by their helper
	/// methods, and each resets that state when it starts, so one call must finish before the next
	/// one begins on the same instance.
	/// </summary>
	public class CsclManager
	{
		/// <summary>
		/// Export only: maps a type key (a data object's sCDC or an attribute's sType) to a
		/// SortedList of the SCL type ids issued for it, each id mapped to the object it was issued
		/// for; SetDataClassInstanz fills it and TemplateDataObject turns every entry into a
		/// DOType.
		/// </summary>
		System.Collections.SortedList slDataObjectCounter = new System.Collections.SortedList();
		/// <summary>
		/// Export only: struct and CDC descriptions found by CheckTypesAndEnums, each recorded
		/// once; TemplateDATypes writes one DAType per entry.
		/// </summary>
		System.Collections.Generic.List<IEC61850Konfigurator.CXML61850Description.CdesCommonDataClass> glUsedStructList = new System.Collections.Generic.List<IEC61850Konfigurator.CXML61850Description.CdesCommonDataClass>();
		/// <summary>
		/// Export only: enum type names found by CheckTypesAndEnums, each recorded once;
		/// TemplateEnumTypes writes one EnumType per name.
		/// </summary>
		System.Collections.ArrayList alEnumCounter = new System.Collections.ArrayList();
		/// <summary>
		/// Ties a logical node created during import to its logical device and to the LN or LN0 XML
		/// element it came from, so passes that run after the whole IED is parsed can go back to
		/// that element.
		/// </summary>
		private class CLNReference
		{
			public ClogicalDevice LogicalDevice { get; set; }
			public ClogicalNode LogicalNode { get; set; }
			public XmlNode XMLNode { get; set; }
			
			public CLNReference(ClogicalDevice cLogicalDevice,ClogicalNode cLogicalNode, XmlNode cXMLNode){
				this.LogicalDevice = cLogicalDevice;
				this.LogicalNode = cLogicalNode;
				this.XMLNode = cXMLNode;
			}
		}

		/// <summary>
		/// One entry per logical node created by LNDescription, in document order; SetLogicalNode
		/// matches entries by lnType and SetAttributesInitValues re-reads their DOI children.
		/// </summary>
		System.Collections.Generic.List<CLNReference> _sServerNodeRefList = new List<CLNReference>();
		
		/// <summary>
		/// Target of ReadSCLFile; it must be set before reading, because the tree is cleared
		/// outside the try block and a null value throws there. SaveSCLFile writes from the tree
		/// passed to it instead.
		/// </summary>
		public System.Windows.Forms.TreeView ProjectTree { get; set; }
		
		/// <summary>
		/// Communication profiles from the Communication section; they are filled before IED
		/// parsing uses them for server addresses and GOOSE block settings.
		/// </summary>
		System.Collections.Generic.List<CServerComProfile> _lServerComList = new System.Collections.Generic.List<CServerComProfile>();
		/// <summary>
		/// LNodeType ids already processed, so a repeated id in DataTypeTemplates does not add the
		/// same data objects twice.
		/// </summary>
		System.Collections.Generic.List<String> _ListOfLNIntances = new List<string>();
		/// <summary>
		/// Set once in the constructor; when false, SaveSCLFile returns without writing anything,
		/// while reading is not affected.
		/// </summary>
		private bool _xGuidValid;
		
		/// <summary>
		/// Only the GUID comparison happens here; ProjectTree has to be assigned separately before
		/// any import.
		/// </summary>
		public CsclManager(Guid gAppGuid)
		{
			this._xGuidValid = gAppGuid == CGlobal.C_APP_GUID;
		}

		/// <summary>
		/// Replaces the tree's contents with the model in the file at sPath. Parsing relies on the
		/// file's element order: Communication must come before IED, so profiles exist when servers
		/// and GOOSE blocks look them up, and IED must come before DataTypeTemplates, because
		/// templates are attached to logical nodes and data objects that must already be in the
		/// tree. Any exception after the reset ends the import with a single error box; nodes
		/// already added stay in the tree.
		/// </summary>
		public void ReadSCLFile(string sPath)
		{
			// All per-import state is reset so that nothing from an earlier file takes part in
			// matching by name or lnType.
			this.ProjectTree.Nodes.Clear();
			this._sServerNodeRefList = new System.Collections.Generic.List<CLNReference>();
			this._lServerComList = new List<CServerComProfile>();
			this._ListOfLNIntances = new List<String>();
			
			try {
				System.Xml.XmlReader reader = System.Xml.XmlReader.Create(sPath);
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				
				doc.Load(reader);

				//XML-Version ermitteln
				foreach(System.Xml.XmlNode MainNode in doc.ChildNodes)
				{
					
					// The root name and the version attribute name are compared
					// case-insensitively.
					if(MainNode.Name.ToUpper() == "SCL".ToUpper())
					{
						foreach (XmlAttribute attr in MainNode.Attributes)
						{
							if (attr.Name.ToUpper() == "version".ToUpper())
							{
								// A version of exactly "3.0" selects edition value 1 and any other
								// value selects 0; a root without a version attribute leaves the
								// current edition untouched. SetNormEdition runs once for each
								// version attribute found.
								if (attr.InnerText == "3.0") {
									CGlobal.gnCurrentNormEdition = 1;
								} else {
									CGlobal.gnCurrentNormEdition = 0;
								}

								CGlobal.SetNormEdition();
							}
						}
					}
					
				}
				
				//Eigentliches Einlesen
				foreach(XmlNode MainNode in doc.ChildNodes)
				{
					// Only direct children of top-level nodes are dispatched, so the three
					// sections must sit directly under the SCL root; other children such as Header
					// or Substation are ignored.
					foreach(XmlNode Node in MainNode.ChildNodes)
					{
						switch (Node.Name) {
							case ("Communication"): 
								Node_Communication(Node);
								break;
							case ("IED"): 
								Node_IED(Node);
								break;
							case ("DataTypeTemplates"):
								Node_DataTypeTemplates(Node);
								break;
						}

					}
				}
				
				// Init values are applied only after the templates, because GetProperty needs the
				// data objects from SetLogicalNode and the attributes from SetDataObject.
				SetAttributesInitValues();
				SortDOI_InitValues();

				// A server is expanded in the tree when any of its devices holds a GOOSE block.
				foreach(CServer s in ProjectTree.Nodes)
				{
					foreach (ClogicalDevice d in s.Nodes)
					{
						if (d.ListGooseBlock.Count > 0)
						{
							s.Expand();
						}

						foreach(ClogicalNode ln in d.Nodes)
						{
							// Data object numbering is done per logical node, so the same name in
							// two different nodes is counted separately.
							CheckDOInstanzen(ln);
						}
					}
				}

				reader.Close();

				// ModelCheck runs last, so it sees the complete tree, including numbered data
				// objects, when it drops or completes entries against the catalogue.
				ModelCheck();
			} 			
			catch {
				// The catch covers XML load errors, hex parse errors in GSE addresses and failed
				// integer conversion of inst values alike.
				MessageBox.Show("Error, while reading SCL file","Error",MessageBoxButtons.OK,MessageBoxIcon.Stop);
			}			
		}

		/// <summary>
		/// Reconciles the imported tree with the CXML61850Description catalogue on three levels. A
		/// logical node whose class is unknown is reported and removed. A data object whose name is
		/// not in that class, or whose CDC is unknown, is reported and removed. A data attribute
		/// not in the CDC is reported and removed. A logical node left with no data objects is
		/// removed as well. Removals are collected in lists and applied after each loop, so that
		/// nodes are not removed from a collection while it is being enumerated.
		/// </summary>
		private void ModelCheck()
		{
			List<ClogicalNode> slNodeRemove = new List<ClogicalNode>();
			List<CdataObject> slDONodeRemove = new List<CdataObject>();
			List<CdataAttribute> slDATRemove = new List<CdataAttribute>();

			if (ProjectTree != null) {
				foreach(CServer devServer in this.ProjectTree.Nodes){
					
					foreach(ClogicalDevice devLDevice in devServer.Nodes){
						
						slNodeRemove = new List<ClogicalNode>();

						foreach(ClogicalNode devLNode in devLDevice.Nodes){
							
							IEC61850Konfigurator.CXML61850Description.CdesLogicalNode xLN = IEC61850Konfigurator.CXML61850Description.GetLogicalNode(devLNode.sName);
							
							if(xLN != null)
							{
								slDONodeRemove = new List<CdataObject>();

								foreach(CdataObject clsDO in devLNode.Nodes)
								{
									IEC61850Konfigurator.CXML61850Description.CdesDataObject xDO = xLN.DataObjects.Find(x => x.Name == clsDO.sName);
									
									if(xDO != null)
									{
										IEC61850Konfigurator.CXML61850Description.CdesCommonDataClass xCDC = IEC61850Konfigurator.CXML61850Description.GetCDC(clsDO.sCDC);
										
										if (xCDC != null) {
											// Holds the functional constraints of the attributes
											// that survived, each once, in the order first seen.
											// Missing attributes are added only for these
											// constraints, so a constraint group wholly absent
											// from the file stays absent.
											List<string> slstrFc = new List<string>();
											
											slDATRemove = new List<CdataAttribute>();

											foreach(CdataAttribute DA in clsDO.Nodes)
											{												
												IEC61850Konfigurator.CXML61850Description.CdesDataAttribute xDA = xCDC.Attributes.Find(x => x.Name == DA.sName);
												
												if(xDA != null)
												{
													//Check, if attribute-FC is in lslstrFc
													if(slstrFc.IndexOf(xDA.FC) == -1)
													{
														//If not, then add it to list
														slstrFc.Add(xDA.FC);
													}
												}
												else
												{
													CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR,CXMLPrgDescription.GetElementText("sMsg_SCLImport_DAError"),DA.sName,"");

													slDATRemove.Add(DA);
												}
											}

											foreach (CdataAttribute DAR in slDATRemove) {
												clsDO.Nodes.Remove(DAR);
											}
										
											// For each collected constraint, every catalogue
											// attribute with that constraint that the data object
											// lacks is created from the catalogue and inserted
											// beside the existing group.
											foreach(string sFC in slstrFc)
											{

												System.Collections.Generic.List<IEC61850Konfigurator.CXML61850Description.CdesDataAttribute> glDADesc = xCDC.Attributes.FindAll(x => x.FC == sFC);
												
												if (glDADesc != null) {
													foreach(IEC61850Konfigurator.CXML61850Description.CdesDataAttribute DADesc in glDADesc)
													{
														
														// The snapshot is rebuilt for every catalogue
														// attribute, so attributes inserted earlier in this
														// loop count as present and shift the positions
														// found below.
														CdataAttribute[] clsNodeArray = new CdataAttribute[clsDO.Nodes.Count];

														clsDO.Nodes.CopyTo(clsNodeArray, 0);
														
														System.Collections.Generic.List<CdataAttribute> slAttributeList = clsNodeArray.ToList();
														
														CdataAttribute newNode = slAttributeList.Find(x => x.sName == DADesc.Name);
														
														if(newNode == null)
														{
															newNode = new CdataAttribute();
															
															newNode.SetNewAttribute(DADesc.Name,
															                        DADesc.FC,
															                        DADesc.AttributeType,
															                        DADesc.AttributeAltType,
															                        DADesc.Option,
															                        (int)DADesc.ValueAccess,
															                        DADesc.TriggerOption,
															                        DADesc.AccessTypInfo,
															                        false,
															                        DADesc.InitValue);
															
															CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_INFO,
															                        newNode,CXMLPrgDescription.GetElementText("sMsg_SCLImport_DAAdd"),
															                        clsDO.sName,
															                        DADesc.Name);

															System.Collections.Generic.List<CdataAttribute> slAttributeSearch = slAttributeList;
															
															// The insert position is the index of the first
															// attribute with this constraint plus the catalogue
															// Index. Example: with [stVal(ST), ctlModel(CF)],
															// FindIndex gives 0; an ST attribute with Index 1
															// goes to position 1, giving [stVal, q, ctlModel],
															// and one with Index 2 then goes to position 2,
															// after q.
															int i = slAttributeSearch.FindIndex(x => x.sFC == sFC);
															
															clsDO.Nodes.Insert(i+DADesc.Index,newNode);
														}
														
													}														
												
												}
												
											}
											
										} else {
											
											CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR,CXMLPrgDescription.GetElementText("sMsg_SCLImport_DOError"),clsDO.sName,"");
											
											slDONodeRemove.Add(clsDO);
										}
										
									} else {
										
										CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR,CXMLPrgDescription.GetElementText("sMsg_SCLImport_DOError"),clsDO.sName,"");
										
										slDONodeRemove.Add(clsDO);
									}
								}
								
								foreach (CdataObject clsDO in slDONodeRemove) {
									devLNode.Nodes.Remove(clsDO);
								}
								
								// This also catches a node that had no data objects at all after
								// import.
								if(devLNode.Nodes.Count == 0){
									slNodeRemove.Add(devLNode);
								}
								
							} else {

								CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR,CXMLPrgDescription.GetElementText("sMsg_SCLImport_LNError"),devLNode.sName,"");

								
								slNodeRemove.Add(devLNode);
							}
						}

						foreach (ClogicalNode devLNodeRemove in slNodeRemove) {
							devLDevice.Nodes.Remove(devLNodeRemove);
						}
					}
				}
			}
		}

		/// <summary>
		/// Assigns the numbered names of repeatable data objects in one logical node. The first
		/// pass counts, per name, the data objects flagged xIsInstantiatable; each name gets one
		/// CInstanzClass whose Index starts at 1. Under edition "E2", every data object whose name
		/// was counted is numbered in tree order: two "Ind" objects become Ind1 and Ind2, and
		/// nInstanz and the displayed Text change with it. Otherwise the stored nInstanz is kept,
		/// and sFullName is built from it only when it is non-zero. Any exception is swallowed,
		/// leaving the names as far as they were set.
		/// </summary>
		private void CheckDOInstanzen(ClogicalNode cLN)
		{
			try {
				List<CInstanzClass> sllInstanzList = new List<CInstanzClass>();

				foreach(CdataObject clsDataObject in cLN.Nodes)
				{
					if(clsDataObject.xIsInstantiatable)
					{
						CInstanzClass cInstanz = sllInstanzList.Find(x => x.Name == clsDataObject.sName);
						
						if(cInstanz == null)
						{
							cInstanz = new CInstanzClass();
							
							cInstanz.Name = clsDataObject.sName;
							cInstanz.MaxInstanz += 1;
							cInstanz.Index = 1;
							
							sllInstanzList.Add(cInstanz);
						}
						else
						{
							cInstanz.MaxInstanz += 1;
						}
					}
				}
				
				if(CGlobal.gsCurrentEdition == "E2")
				{
					foreach(CdataObject clsDataObject in cLN.Nodes)
					{
						CInstanzClass cInstanz = sllInstanzList.Find(x => x.Name == clsDataObject.sName);
						
						if(cInstanz != null)
						{
							clsDataObject.sFullName = clsDataObject.sName + cInstanz.Index.ToString();
							// Post-increment: this object gets the current Index and the next
							// object with the same name gets one more.
							clsDataObject.nInstanz = cInstanz.Index++;
							clsDataObject.Text = clsDataObject.sFullName;
						}
					}
				}
				else
				{
					foreach(CdataObject clsDataObject in cLN.Nodes)
					{
						if(clsDataObject.nInstanz != 0)
						{
							clsDataObject.sFullName = clsDataObject.sName + clsDataObject.nInstanz.ToString();
						}
					}
				}
			} catch(System.Exception){
				
			}

		}
		
		/// <summary>
		/// Builds one CServerComProfile per ConnectedAP, holding the IED name, the IP, subnet and
		/// gateway from its Address, and the GOOSE settings from its first GSE; each further GSE
		/// gets a profile of its own. Every child of Communication is treated as a SubNetwork, and
		/// only ConnectedAP children inside it are read. Profiles are appended to _lServerComList
		/// in document order.
		/// </summary>
		private void Node_Communication(XmlNode MainNode)
		{
			string sNodeName = "";
			CServerComProfile clsComProfile;
			
			foreach(XmlNode SubNetWork in MainNode.ChildNodes)
			{
				foreach(XmlNode ConnectedAP in SubNetWork.ChildNodes)
				{
					if(ConnectedAP.Name == "ConnectedAP")
					{
						clsComProfile = new CServerComProfile();
						
						// iedName links the profile to the IED that Node_IED and LNDescription
						// read later.
						foreach (XmlAttribute ipAttribute in ConnectedAP.Attributes)
						{
							if(ipAttribute.Name == "iedName")
							{
								clsComProfile.ServerName = ipAttribute.Value;
							}
						}
						
						foreach(XmlNode ConnectedAPParam in ConnectedAP.ChildNodes)
						{
							
							if(ConnectedAPParam.Name == "Address")
							{
								foreach(XmlNode Adress in ConnectedAPParam.ChildNodes)
								{
									foreach (XmlAttribute ipAttribute in Adress.Attributes)
									{
										if(ipAttribute.Name == "type")
										{
											sNodeName = ipAttribute.Value;
											break;
										}
									}
									
									// Address P elements are matched by their type attribute;
									// other types are ignored.
									switch (sNodeName) {
										case "IP": 
											clsComProfile.IP = Adress.InnerText;
											break;
										case "IP-SUBNET": 
											clsComProfile.Subnetmask = Adress.InnerText;
											break;
										case "IP-GATEWAY": 
											clsComProfile.Gateway = Adress.InnerText;
											break;
									}
									
								}
							}
							else if(ConnectedAPParam.Name == "GSE")
							{
								// Each further GSE element of the access point gets a profile of
								// its own, so every GOOSE block finds its own values by cbName.
								if(clsComProfile.CBName != null)
								{
									_lServerComList.Add(clsComProfile);
									// The new profile copies only ServerName; IP settings stay
									// with the first profile, which is the one Node_IED finds by
									// name.
									clsComProfile = new CServerComProfile() { ServerName = clsComProfile.ServerName };
								}
								foreach (XmlAttribute ipAttribute in ConnectedAPParam.Attributes)
								{
									if(ipAttribute.Name == "ldInst")
									{
										clsComProfile.Instance = ipAttribute.Value;
									}
									else if(ipAttribute.Name == "cbName")
									{
										clsComProfile.CBName = ipAttribute.Value;
									}
								}
								
								// A fresh CgooseBlock supplies default APPL_ID, MAC and VLAN
								// values for any P element that the GSE does not contain.
								CgooseBlock clsGooseBlock = new CgooseBlock();
								
								clsComProfile.APPL_ID = clsGooseBlock.sAppl_ID;
								clsComProfile.MAC = clsGooseBlock.sMAC;
								clsComProfile.VLAN_ID = clsGooseBlock.sVLAN_ID;
								clsComProfile.VLAN_Prio = clsGooseBlock.sVLAN_Prio;
								
								foreach(XmlNode gsePara in ConnectedAPParam.ChildNodes)
								{
									if(gsePara.Name == "Address")
									{
										foreach(XmlNode adress in gsePara.ChildNodes)
										{
											foreach (XmlAttribute attr in adress.Attributes)
											{
												if (attr.Name == "type" & attr.Value == "VLAN-ID")
												{
													// VLAN-ID is hexadecimal in the file and is kept as
													// a decimal string, so "00A" becomes "10"; text that
													// is not hex throws and aborts the whole import. A
													// VLAN-ID element also switches EnableVLAN on.
													clsComProfile.VLAN_ID = Int32.Parse(adress.InnerText, NumberStyles.HexNumber).ToString();
													clsComProfile.EnableVLAN = true;
												}
												else if (attr.Name == "type" & attr.Value == "VLAN-PRIORITY")
												{
													clsComProfile.VLAN_Prio = adress.InnerText;
												}
												else if (attr.Name == "type" & attr.Value == "MAC-Address")
												{
													clsComProfile.MAC = adress.InnerText;
												}
												else if (attr.Name == "type" & attr.Value == "APPID")
												{
													// Same hex-to-decimal conversion as VLAN-ID: "3001"
													// becomes "12289". CreateCommunicationGSE converts
													// it back and pads it to four digits.
													clsComProfile.APPL_ID = Int32.Parse(adress.InnerText, NumberStyles.HexNumber).ToString();
												}
											}
										}
									}
									else if(gsePara.Name == "MinTime")
									{
										// MinTime and MaxTime are stored as text, without reading
										// their unit attributes.
										clsComProfile.MinTime = gsePara.InnerText;
									}
									else if(gsePara.Name == "MaxTime")
									{
										clsComProfile.MaxTime = gsePara.InnerText;									
									}
								}
							}
						}

						// Stores the last, or only, profile of this access point.
						if (clsComProfile != null)
						{
							_lServerComList.Add(clsComProfile);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Creates or reuses a CServer for one IED element and fills it with logical devices and
		/// logical nodes. A server already in the tree whose Name equals the IED name is reused.
		/// Otherwise a new server is attached only when it received at least one device and the
		/// tree is still empty, so at most one new server appears per import. Address properties
		/// are then copied from the first communication profile with the same server name.
		/// </summary>
		private void Node_IED(XmlNode MainNode)
		{
			CServer devServer = new CServer();
			
			foreach (XmlAttribute attr in MainNode.Attributes)
			{
				if(attr.Name == "name")
				{
					//Server aus Treeview finden
					foreach(CServer TrvKnoten in ProjectTree.Nodes)
					{
						// Compares TreeNode.Name, the node key, while Text and sName are set just
						// below.
						if(TrvKnoten.Name == attr.InnerText)
						{
							devServer = TrvKnoten;
						}
					}
					
					devServer.Text = attr.Value;
					devServer.sName = attr.Value;
					
					//Name in Property-Objekt speichern
					CiecClassProperty Property = devServer.lProperties.Find(x => x.gtyXMLSave.sName == "sServerName");
					
					if(Property != null)
					{
						Property.gtyValue.sValue = attr.Value;
					}
				}
			}
			
			foreach(XmlNode Node in MainNode.ChildNodes)
			{
				switch (Node.Name) {
					
					// Services content is not imported; SaveSCLFile writes its own Services block.
					case ("Services"): 
						break;
						
					case ("AccessPoint"):

						foreach(XmlNode Node_0 in Node.ChildNodes)
						{
							
							switch (Node_0.Name) {
								
								case ("Server"): 

									foreach(XmlNode Node_1 in Node_0.ChildNodes)
									{
										switch (Node_1.Name) {
											
											case ("Authentication"):
											break;
											
											case ("LDevice"):

												ClogicalDevice devLDevice = new ClogicalDevice();
												
												// The device name is taken from the element's first
												// attribute, whatever that attribute is named, so
												// the value depends on attribute order in the file.
												devLDevice.Text = Node_1.Attributes[0].Value;
												devLDevice.sName = Node_1.Attributes[0].Value;
												
												CiecClassProperty PropertyD = devLDevice.lProperties.Find(x => x.gtyXMLSave.sName == "sDeviceName");
												
												if(PropertyD != null)
												{
													PropertyD.gtyValue.sValue = Node_1.Attributes[0].Value;
												}
												
												// Only the first LDevice is attached to the server.
												// Later ones are still parsed and their logical
												// nodes registered in _sServerNodeRefList, but they
												// are not shown under the server.
												if (devServer.Nodes.Count == 0)
												{
													devServer.Nodes.Add(devLDevice);
												}
											
												foreach(XmlNode Node_2 in Node_1.ChildNodes)
												{												
													// Every child of LDevice is passed to LNDescription
													// as a logical node, in document order.
													LNDescription(Node_2,devLDevice.Text,devServer,devLDevice);
												}
												
												if(ProjectTree.Nodes.Count >= 1)
												{
													CiecClassProperty cProp = devServer.lProperties.Find(x => x.gtyXMLSave.sName == "sMaxClients");
													if(cProp != null)
													{
														cProp.gtyValue.sValue = CGlobal.gnMaxClients.ToString();
														devServer.ChangeMaxClients(cProp);
													}
												}
												
												break;
										}
									}
								break;
							}
						}
						break;
						
				}
			}
			
			if(devServer.Nodes.Count > 0)
			{
				if(ProjectTree.Nodes.Count == 0)
				{
					ProjectTree.Nodes.Add(devServer);
				}
			}
			
			// Find returns the first profile for this server, which holds the ConnectedAP Address
			// values; GSE-only profiles added later have none.
			CServerComProfile serverComProfile = _lServerComList.Find(x => x.ServerName == devServer.sName);
			
			if(serverComProfile != null)
			{
				CiecClassProperty cProp = devServer.lProperties.Find(x => x.gtyXMLSave.sName == "sIP");
				
				if(cProp != null)
				{
					cProp.gtyValue.sValue = serverComProfile.IP;
				}
				
				cProp = devServer.lProperties.Find(x => x.gtyXMLSave.sName == "sSubnetmask");
				
				if(cProp != null)
				{
					cProp.gtyValue.sValue = serverComProfile.Subnetmask;
				}
				
				cProp = devServer.lProperties.Find(x => x.gtyXMLSave.sName == "sGateyway");
				
				if(cProp != null)
				{
					cProp.gtyValue.sValue = serverComProfile.Gateway;
				}
			}
		}
		
		/// <summary>
		/// Creates one logical node from an LN or LN0 element, adds it to the device and records it
		/// in _sServerNodeRefList, then loads the element's DataSet, ReportControl and GSEControl
		/// children into the device's lists. The displayed Text is prefix + lnClass + inst: prefix
		/// "Q0", class "XCBR" and inst "1" give "Q0XCBR1", and LLN0 gets no instance number. DOI
		/// children are not read here but later, by SetAttributesInitValues.
		/// </summary>
		private void LNDescription(XmlNode MainNode, string sLDName, CServer cServer, ClogicalDevice cLDRef)
		{
			
			ClogicalNode devLogicalNode = new ClogicalNode();
			
			string sPrefix = "";
			
			foreach (XmlAttribute attr in MainNode.Attributes)
			{
				if(attr.Name == "lnClass")
				{
					devLogicalNode.sName = attr.InnerText;
				}
				else if(attr.Name == "prefix")
				{
					sPrefix = attr.InnerText;
					devLogicalNode.sPraefix= attr.InnerText;
					
					// Guarded because lProperties can be null; LLN0's list is set to null only
					// after this loop.
					if(devLogicalNode.lProperties != null)
					{
						CiecClassProperty cProp = devLogicalNode.lProperties.Find(x => x.gtyXMLSave.sName == "sLNPraefix");
						
						if(cProp != null)
						{
							cProp.gtyValue.sValue = attr.InnerText;
						}
					}
				}
				else if(attr.Name == "inst")
				{
					// An empty inst leaves nInstanz at its default; a non-numeric value makes
					// Convert.ToInt32 throw and aborts the import.
					if(attr.Value != "")
					{
						devLogicalNode.nInstanz = System.Convert.ToInt32(attr.Value);
						
						if(devLogicalNode.lProperties != null)
						{
							CiecClassProperty cProp = devLogicalNode.lProperties.Find(x => x.gtyXMLSave.sName == "sLNIndex");
							
							if(cProp != null)
							{
								cProp.gtyValue.sValue = devLogicalNode.nInstanz.ToString();
							}
						}
					}
				}
				else if(attr.Name == "lnType")
				{
					devLogicalNode.sType = attr.InnerText;
				}
			}
			
			devLogicalNode.Text = sPrefix + devLogicalNode.sName;
			
			if(devLogicalNode.sName != "LLN0")
			{
				devLogicalNode.Text += System.Convert.ToString(devLogicalNode.nInstanz);
			}
			else
			{
				// LLN0 keeps no property list; CreateIEDLogicalNode reads the prefix property only
				// for other classes.
				devLogicalNode.lProperties = null;
			}
			
			cLDRef.Nodes.Add(devLogicalNode);
			
			this._sServerNodeRefList.Add(new CLNReference(cLDRef,devLogicalNode,MainNode));
			
			foreach (XmlNode DataSetNode in MainNode.ChildNodes)
			{
				switch (DataSetNode.Name) {
					
					case ("DataSet"): 
						// The first name counts CGlobal.glDataSet; Rename then replaces it with
						// the text of the element's first attribute, so the result depends on
						// attribute order.
						CdataSet clsDataSet = new CdataSet("DataSet_" + CGlobal.glDataSet.Count.ToString());
						
						clsDataSet.Rename(DataSetNode.Attributes[0].InnerText);
						
						clsDataSet.LoadDataFromSCL(DataSetNode,sLDName);
						
						cLDRef.ListDataSet.Add(clsDataSet);

						break;
						
					case ("ReportControl"): 
						CreportBlock clsReportBlock = new CreportBlock("RCB");
						clsReportBlock.LoadDataFromSCL(DataSetNode);
						
						// Each report block sets the server's sMaxClients property to
						// CGlobal.gnMaxClients.
						CiecClassProperty cProp = cServer.lProperties.Find(x => x.gtyXMLSave.sName == "sMaxClients");
						
						if(cProp != null)
						{
							cProp.gtyValue.sValue = CGlobal.gnMaxClients.ToString();
						}
						
						cLDRef.ListReportBlock.Add(clsReportBlock);
						break;
						
					case ("GSEControl"): 
						CgooseBlock clsGooseBlock = new CgooseBlock();
						
						// The goose block receives the whole profile list to take its
						// communication settings from, which is why Communication has to be parsed
						// before IED.
						clsGooseBlock.LoadDataFromSCL(DataSetNode, _lServerComList);
						
						cLDRef.ListGooseBlock.Add(clsGooseBlock);
						
						cLDRef.Text = cLDRef.sName;
						break;
				}
			}
		}
		
		/// <summary>
		/// Dispatches template children in document order. DOType handling looks for data objects
		/// that LNodeType handling created, so LNodeType elements must come before the DOType
		/// elements they use.
		/// </summary>
		private void Node_DataTypeTemplates(XmlNode MainNode)
		{
			//Knoten auswerten
			foreach(XmlNode NodeDataTemplateType in MainNode.ChildNodes)
			{
				switch (NodeDataTemplateType.Name) {
					case ("LNodeType"): 
						SetLogicalNode(NodeDataTemplateType);
						
						break;
						
					case ("DOType"): 
						SetDataObject(NodeDataTemplateType);
						break;
						
					case ("EnumType"): 
						SetEnumType(NodeDataTemplateType);
						break;
				}
			}
		}
		
		/// <summary>
		/// Turns an LNodeType into data objects on every imported logical node whose lnType equals
		/// its id. Each child is treated as a DO: its name and type are read, the catalogue entry
		/// is looked up by the node's class and the name with digits removed, and a clone is added
		/// to that node. A DO whose name is not in the class is skipped without a message; an
		/// unknown class is reported once per DO and per node.
		/// </summary>
		private void SetLogicalNode(XmlNode MainNode)//Knoten auswerten
		{
			string sSCLInstanz_Name = "";//Attributevariablen initieren
			
			foreach(XmlAttribute Attribute in MainNode.Attributes)
			{
				if(Attribute.Name == "id")
				{
					sSCLInstanz_Name = Attribute.InnerText;
				}
			}
			
			// Repeated ids are skipped, so the first LNodeType with a given id wins.
			if(!(_ListOfLNIntances.Contains(sSCLInstanz_Name)))
			{
				_ListOfLNIntances.Add(sSCLInstanz_Name);
				
				foreach(XmlNode DONode in MainNode.ChildNodes)
				{
					// Every logical node that shares this lnType gets the same data objects.
					List<CLNReference> connLNlist = _sServerNodeRefList.FindAll(x => x.LogicalNode.sType == sSCLInstanz_Name);

					if(connLNlist != null)
					{
						CdataObject xDO = new CdataObject();

						CGlobal.stcDataObject tyDataObject = new CGlobal.stcDataObject();
						
						foreach(XmlAttribute Attribute in DONode.Attributes)
						{
							tyDataObject.sAttribute = "";
							tyDataObject.sOption = "";

							switch (Attribute.Name) {
								case "name": 
									tyDataObject.sName = Attribute.InnerText;
									break;
									
								case "type": 
									// The DOType id is kept in sSCLInstanz; SetDataObject later
									// matches data objects in the tree by this value.
									xDO.sSCLInstanz = Attribute.InnerText;
									break;
									
								case "accessControl":
									break;

								case "transient":
									break;
							}
						}

						foreach(CLNReference lnRef in connLNlist)
						{
							// xDO is reused across nodes and set up again for each one; the tree
							// receives a Clone, not xDO itself.
							xDO.SetNewDataObject(tyDataObject,false,false);
							
							IEC61850Konfigurator.CXML61850Description.CdesLogicalNode logic = IEC61850Konfigurator.CXML61850Description.GetLogicalNode(lnRef.LogicalNode.sName);
							
							if (logic != null) {
								List<IEC61850Konfigurator.CXML61850Description.CdesDataObject> sllDataObjList = logic.DataObjects;
								
								// Digits are stripped before the catalogue lookup, so "Ind12" is
								// searched as "Ind".
								string strRegExFilter = Regex.Replace(tyDataObject.sName, @"\d", "");

								IEC61850Konfigurator.CXML61850Description.CdesDataObject xDataObj = sllDataObjList.Find(x => x.Name == strRegExFilter);
								
								if (xDataObj != null) {
									
									xDO.SetNewDataObject(lnRef.LogicalNode.sName,xDataObj,false,false);
									
									lnRef.LogicalNode.Nodes.Add((CdataObject)xDO.Clone());
								}
							} else {
								CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR,CXMLPrgDescription.GetElementText("sMsg_SCLImport_LNError"),lnRef.LogicalNode.sName,"");
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Applies one DOType to every data object in the tree whose sSCLInstanz equals its id: it
		/// sets sCDC and appends one CdataAttribute per child element. Each attribute takes its
		/// constraint, types, options and init value from the catalogue CDC when the CDC lists that
		/// name. Otherwise it is built from the element's own fc and bType, with the other fields
		/// empty, and ModelCheck later removes it when the catalogue does not know it.
		/// </summary>
		private void SetDataObject(XmlNode MainNode)//Knoten auswerten
		{
			string stype = "";
			string sId = "";
			
			//Attributevariablen initieren
			foreach(XmlAttribute Attribute in MainNode.Attributes)
			{
				switch (Attribute.Name) {
					case "id": 
						sId = Attribute.InnerText;
						break;
						
					case "cdc": 
						stype = Attribute.InnerText;
						break;
						
					case "iedType":
						break;
				}
			}
			
			foreach(CServer ProjectNode in ProjectTree.Nodes)//Server im Treeview abfragen
			{
				foreach(ClogicalDevice xServerDevNode in ProjectNode.Nodes)//Knoten aus Server jeweils in Object überführen
				{
					foreach(ClogicalNode xServerLogNode in xServerDevNode.Nodes)//Knoten aus Server jeweils in Object überführen
					{
						foreach(CdataObject xServerDataObject in xServerLogNode.Nodes)//Knoten aus Server jeweils in Object überführen
						{
							if(xServerDataObject.sSCLInstanz == sId)
							{

								
								xServerDataObject.sCDC = stype;
								
								foreach(XmlNode NodeDO in MainNode.ChildNodes)//Knoten auswerten
								{
									
									// A new attribute is made for each child and each matching
									// data object, so no two objects share attribute nodes.
									CdataAttribute test = new CdataAttribute();
									
									string sAttributName = "";
									string sAttributType = "";
									string sAttributFC = "";

									foreach(XmlAttribute AttributeDO in NodeDO.Attributes)
									{
										switch (AttributeDO.Name) {
											case "name": 
												sAttributName = AttributeDO.InnerText;
												break;
												
											case "bType": 
												sAttributType = AttributeDO.InnerText;
												break;
												
											case "fc": 
												sAttributFC = AttributeDO.InnerText;
												break;
												
											case "qchg":
												break;
												
											case "dupd":
												break;
												
											case "dchg":
												break;
												
											case "sAddr":
												break;
												
											case "valKind":
												break;
												
											case "type":
												break;
												
											case "count":
												break;
										}
									}

									//Attribute anhand CDC-Datei aktualisieren
									IEC61850Konfigurator.CXML61850Description.CdesCommonDataClass sdoDesc = IEC61850Konfigurator.CXML61850Description.GetCDC(stype);
									
									bool bxFound = false;
									
									if(sdoDesc != null)
									{
										foreach(IEC61850Konfigurator.CXML61850Description.CdesDataAttribute cDADesc in sdoDesc.Attributes)
										{
											if(cDADesc.Name == sAttributName)
											{
												test.SetNewAttribute(sAttributName,
												                     cDADesc.FC,
												                     cDADesc.AttributeType,
												                     cDADesc.AttributeAltType,
												                     cDADesc.Option,
												                     (int)cDADesc.ValueAccess,
												                     cDADesc.TriggerOption,
												                     cDADesc.AccessTypInfo,
												                     xServerDataObject.xAltTypeEnable,
												                     cDADesc.InitValue);
												
												bxFound = true;
												
												break;
											}
										}
										
										// Private properties stored in the SCL element are read
										// whenever the CDC is known, after the catalogue values
										// have been set.
										test.ReadPropertiesFromScl(NodeDO);
									}
									
									if(!bxFound)
									{
										test.SetNewAttribute(sAttributName,
										                     sAttributFC,
										                     sAttributType,
										                     "",
										                     "",
										                     0,
										                     "",
										                     "",
										                     false,
										                     "");
									}
									
									xServerDataObject.Nodes.Add(test);
									
								}
							}
						}
					}
				}
			}
		}
		
		private void SetEnumType(XmlNode MainNode)
		{
		}
		
		/// <summary>
		/// Copies Val texts from each logical node's DOI elements into the sMonitoringInitValue
		/// property of the matching data attribute. Only one level below DOI is read: in
		/// DOI/DAI/Val or DOI/SDI/Val, the DAI or SDI name selects the attribute, and deeper
		/// nesting is not visited. A non-numeric value of an enum-typed attribute is replaced by
		/// the ID of the entry whose text matches ignoring case; for example "Blocked" becomes "2"
		/// when the entry (2, "blocked") exists, and unmatched text is kept.
		/// </summary>
		private void SetAttributesInitValues(){
			
			//Initwerte setzen
			string sLNName;
			string sDataObjName;
			string sDataAttName;
			
			sLNName = "";
			sDataObjName = "";
			sDataAttName = "";
			
			foreach(CLNReference LNRef in _sServerNodeRefList)
			{
				foreach(XmlNode Node in LNRef.XMLNode.ChildNodes)
				{
					// GetProperty compares this label with every logical node's Text, which
					// includes prefix and instance, and the first match wins.
					sLNName = LNRef.LogicalNode.Text;
					
					switch (Node.Name) {
						case ("DataSet"): 
							break;
							
						case ("DOI"): 
							foreach (XmlAttribute Attribute in Node.Attributes)
							{
								switch (Attribute.Name) {
									case "name": 
										sDataObjName = Attribute.Value;
										break;
								}
							}

							foreach(XmlNode sSDI in Node.ChildNodes)
							{
								
								// Text and comment nodes under a DOI have no attribute collection
								// and are skipped here.
								if(sSDI.Attributes != null) {

									foreach (XmlAttribute Attribute in sSDI.Attributes)
									{
										switch (Attribute.Name) {
											case "name": 
												sDataAttName = Attribute.Value;
												break;
										}
									}
									
									foreach(XmlNode sVal in sSDI)
									{
										
										switch (sVal.Name) {
											case "Val": 

												CdataAttribute sclAtt;
												
												// GetProperty also returns the matched attribute,
												// whose type decides the enum conversion below.
												CiecClassProperty cProp = GetProperty(sLNName,sDataObjName,sDataAttName,
												                                      "sMonitoringInitValue",
												                                      out sclAtt);
												
												if(cProp != null)
												{
													cProp.gtyValue.sValue = sVal.InnerText;
												}
												
												if(sclAtt != null && cProp != null){
													IEC61850Konfigurator.CXML61850Description.CdesEnum cEnum = IEC61850Konfigurator.CXML61850Description.GetEnum(sclAtt.sType);
													
													if(cEnum != null)
													{
														// Numeric values are taken to be enum IDs already
														// and are left unchanged.
														if(!IsNumeric(cProp.gtyValue.sValue))
														{
															List<IEC61850Konfigurator.CXML61850Description.CdesEnumEntry> sllValues = cEnum.EnumList;
															
															IEC61850Konfigurator.CXML61850Description.CdesEnumEntry entry = sllValues.Find(x => x.Value.ToLower() == cProp.gtyValue.sValue.ToLower());
															
															if(entry != null)
															{
																cProp.gtyValue.sValue = entry.ID.ToString();
															}
														}
													}
												}
												
												break;
										}
									}
								}
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// True when the text of Expression parses as a double under NumberStyles.Any with
		/// invariant formatting, so "1,000", "-3.5" and "1e3" count as numeric; null turns into an
		/// empty string and gives false.
		/// </summary>
		public static bool IsNumeric(object Expression)
		{
			double dValue;
			bool xNumeric = double.TryParse(Convert.ToString(Expression), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out dValue);

			return xNumeric;
		}
				
		private ClogicalNode GetLogicalNode(string slnType, CServer cServer)
		{
			foreach (ClogicalDevice devServerDevice in cServer.Nodes)
			{
				foreach (ClogicalNode devServerLogicalNodes in devServerDevice.Nodes)
				{
					if (devServerLogicalNodes.sType == slnType)
					{
						return devServerLogicalNodes;
					}
				}
			}

			return null;
		}
		
		/// <summary>
		/// Searches the whole ProjectTree for the attribute named sDataAttributeName, under the
		/// data object with Text sDataObjectName, in the logical node with Text sLogicalNodeName,
		/// and returns that attribute's property whose XML name is sXMLSaveName. Attributes without
		/// properties are passed over. cDA is set at each name match along the way, so when a
		/// matching attribute lacks the property the search goes on, and cDA can be non-null while
		/// the result is null.
		/// </summary>
		private CiecClassProperty GetProperty(string sLogicalNodeName, string sDataObjectName, string sDataAttributeName, string sXMLSaveName, out CdataAttribute cDA){
			
			CiecClassProperty cProp;
			
			cDA = null;
			
			foreach(CServer cService in ProjectTree.Nodes)
			{
				foreach(ClogicalDevice cDevice in cService.Nodes)
				{
					foreach(ClogicalNode cLogicalNode in cDevice.Nodes){
						
						if(cLogicalNode.Text == sLogicalNodeName)
						{
							foreach(CdataObject cDataObject in cLogicalNode.Nodes)
							{
								if(cDataObject.Text == sDataObjectName)
								{
									foreach(CdataAttribute cDataAttribute in cDataObject.Nodes)
									{
										if(cDataAttribute.sName == sDataAttributeName & cDataAttribute.lProperties != null)
										{
											cDA = cDataAttribute;
											
											foreach(CiecClassProperty p in cDataAttribute.lProperties)
											{
												if(p.gtyXMLSave.sName == sXMLSaveName)
												{
													cProp = p;
													
													return cProp;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			
			return null;
		}
		
		private void SortDOI_InitValues()
		{
			
		}		
		
		private CdataObject GetDataObject(string sLogicalNode, string sDataObject, CServer cServer)
		{
			foreach(ClogicalDevice n in cServer.Nodes)
			{
				foreach(ClogicalNode l in n.Nodes)
				{
					if(l.Text == sLogicalNode)
					{
						foreach(CdataObject o in l.Nodes)
						{
							if(o.sName == sDataObject)
							{
								return o;
							}
						}
					}
				}
			}
			
			return null;
		}
		
		
		//Write File
		private System.Xml.XmlTextWriter DataWriter;
		private TreeView tvMainTreeView;
		/// <summary>
		/// Writes the model in lokalTreeView as SCL to sPath, overwriting any existing file. The
		/// first tree node must be a CServer with at least one logical device, because the Header,
		/// IED and communication sections index into it. The type registries are reset first, since
		/// CreateIEDNode fills them and CreateTemplateNodes reads them.
		/// </summary>
		public void SaveSCLFile(string sPath, TreeView lokalTreeView)
		{
			if (!_xGuidValid)
			{
				return;
			}

			bool bxScdFile = false;
			
			// A path ending in "scd", in any letter case, adds a Substation skeleton. The test
			// takes the last three characters, so the path must be at least three characters long.
			if(sPath.Substring((sPath.Length)-3,3).ToLower() == "scd")
			{
				bxScdFile = true;
			}

			System.Xml.XmlWriterSettings csWriter = new System.Xml.XmlWriterSettings();
			tvMainTreeView = lokalTreeView;
			
			slDataObjectCounter = new System.Collections.SortedList();
			glUsedStructList = new System.Collections.Generic.List<IEC61850Konfigurator.CXML61850Description.CdesCommonDataClass>();
			
			alEnumCounter = new System.Collections.ArrayList();
			
			csWriter.Indent = true;
			csWriter.Encoding = System.Text.Encoding.UTF8;
			
			// All helper methods write through DataWriter. An attribute opened with
			// WriteStartAttribute is closed by the next attribute, element start or element end,
			// which is why many attributes here have no WriteEndAttribute.
			DataWriter = new System.Xml.XmlTextWriter(sPath, System.Text.Encoding.UTF8);
			
			DataWriter.Formatting = System.Xml.Formatting.Indented;
			
			//Header
			DataWriter.WriteStartDocument();
			DataWriter.WriteStartElement("SCL"); 
			DataWriter.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
			DataWriter.WriteAttributeString("xmlns", null, "http://www.iec.ch/61850/2003/SCL");

			// Edition "E2" is marked with version 3.0, the same value that ReadSCLFile maps back
			// to edition 1.
			if (CGlobal.gsCurrentEdition == "E2") {
				DataWriter.WriteAttributeString("version",null,"3.0");
			}

			DataWriter.WriteStartElement("Header");
			DataWriter.WriteStartAttribute("id");
			// The Header id is the label of the first tree node.
			DataWriter.WriteValue(tvMainTreeView.Nodes[0].Text);
			DataWriter.WriteStartAttribute("nameStructure");
			DataWriter.WriteValue("IEDName");
			DataWriter.WriteEndElement();
			
			DataWriter.WriteComment("Create on " + CGlobal.gsVendor + " Configurator Version " + "2.0.33" + " at " + System.DateTime.Now);
			
			if(bxScdFile)
			{
				// Constant names only; the Bay element gets no content.
				DataWriter.WriteStartElement("Substation");
				DataWriter.WriteStartAttribute("name");
				DataWriter.WriteValue("IEC61850-OBLERIO-Station");
				
				DataWriter.WriteStartElement("VoltageLevel");
				DataWriter.WriteStartAttribute("name");
				DataWriter.WriteValue("VoltageLevel1");
				
				DataWriter.WriteStartElement("Bay");
				DataWriter.WriteStartAttribute("name");
				DataWriter.WriteValue("Bay1");
				
				DataWriter.WriteEndElement();//Bay
				DataWriter.WriteEndElement();//VoltageLevel
				DataWriter.WriteEndElement();//Substation
			}
			
			if(tvMainTreeView.Nodes.Count >= 0)
			{
				// sMaxClients of the first server is copied into CGlobal.gnMaxClients before
				// writing; a value that is not an integer throws.
				CServer server = (CServer)tvMainTreeView.Nodes[0];
				
				foreach(CiecClassProperty p in server.lProperties)
				{
					if(p.gtyXMLSave.sName == "sMaxClients"){
						CGlobal.gnMaxClients = System.Convert.ToInt32(p.gtyValue.sValue);
					}
				}
			}
			
			//Communicationkonfiguration einstellen
			CreateCommunication();
			
			//IED-Knoten erstellen
			CreateIEDNode();
			
			//Schablonen erstellen
			CreateTemplateNodes();
			
			DataWriter.WriteEndElement();
			DataWriter.Close();
		}

		/// <summary>
		/// Writes one SubNetwork that holds a ConnectedAP for each server in the tree.
		/// </summary>
		private void CreateCommunication()
		{
			DataWriter.WriteStartElement("Communication");
			DataWriter.WriteStartElement("SubNetwork");
			DataWriter.WriteStartAttribute("name");
			DataWriter.WriteValue("node");
			DataWriter.WriteEndAttribute();
			
			CreateCommunicationAP();
			DataWriter.WriteEndElement();//SubNetwork
			
			DataWriter.WriteEndElement();
		}
		
		/// <summary>
		/// For each server, writes its ConnectedAP with IP address data and one GSE per entry in
		/// CGlobal.glGooseBlock. The GSE list is global, not per server, and every GSE names the
		/// server's first logical device, so each server needs at least one device. apName "W1"
		/// matches the AccessPoint name written in CreateIEDNodeAccessPoint.
		/// </summary>
		private void CreateCommunicationAP()
		{
			foreach(CServer server in tvMainTreeView.Nodes)
			{
				ClogicalDevice cDevice = (ClogicalDevice)server.Nodes[0];
				
				DataWriter.WriteStartElement("ConnectedAP");
				DataWriter.WriteStartAttribute("iedName");
				DataWriter.WriteValue(server.Text);
				DataWriter.WriteStartAttribute("apName");
				DataWriter.WriteValue("W1");
				DataWriter.WriteStartElement("Address");
				
				CreateCommunicationAPAdresse(server);
				
				DataWriter.WriteEndElement();
				
				foreach(CgooseBlock gooseBlock in CGlobal.glGooseBlock)
				{
					
					CreateCommunicationGSE(gooseBlock, cDevice);
				}
				
				DataWriter.WriteEndElement();//ConnectedAP
			}
		}
		
		/// <summary>
		/// Writes IP, IP-SUBNET and IP-GATEWAY P elements from the server properties that
		/// Node_Communication and Node_IED fill on import; a missing property gives an empty
		/// element.
		/// </summary>
		private void CreateCommunicationAPAdresse(CServer Server)
		{
			string sIP = "";
			string sUT = "";
			string sNG = "";
			
			foreach(CiecClassProperty p in Server.lProperties)
			{
				if(p.gtyXMLSave.sName == "sIP")
				{
					sIP = p.gtyValue.sValue;
				}
				else if(p.gtyXMLSave.sName == "sSubnetmask")
				{
					sUT = p.gtyValue.sValue;
				}
				else if(p.gtyXMLSave.sName == "sGateyway")
				{
					sNG = p.gtyValue.sValue;
				}
			}
			
			DataWriter.WriteStartElement("P");
			DataWriter.WriteStartAttribute("type");
			DataWriter.WriteValue("IP");
			DataWriter.WriteEndAttribute();
			DataWriter.WriteString(sIP);
			DataWriter.WriteEndElement();
			
			DataWriter.WriteStartElement("P");
			DataWriter.WriteStartAttribute("type");
			DataWriter.WriteValue("IP-SUBNET");
			DataWriter.WriteEndAttribute();
			DataWriter.WriteString(sUT);
			DataWriter.WriteEndElement();
			
			DataWriter.WriteStartElement("P");
			DataWriter.WriteStartAttribute("type");
			DataWriter.WriteValue("IP-GATEWAY");
			DataWriter.WriteEndAttribute();
			DataWriter.WriteString(sNG);
			DataWriter.WriteEndElement();
		}

		/// <summary>
		/// Writes one GSE element for a goose block. VLAN-ID and VLAN-PRIORITY appear only when
		/// xVLANActive is set, while MAC and APPID always appear. MinTime and MaxTime keep the
		/// stored numbers and differ only in how milliseconds are expressed: unit "ms" under
		/// edition "E2", otherwise unit "s" with multiplier "m".
		/// </summary>
		private void CreateCommunicationGSE(CgooseBlock clsGooseBlock, ClogicalDevice cDevice)
		{
			DataWriter.WriteStartElement("GSE");
			DataWriter.WriteStartAttribute("ldInst");
			DataWriter.WriteValue(cDevice.Text);
			DataWriter.WriteStartAttribute("cbName");
			DataWriter.WriteValue(clsGooseBlock.sName);
			DataWriter.WriteEndAttribute();
			DataWriter.WriteStartElement("Address");
			
			if(clsGooseBlock.xVLANActive)
			{
				DataWriter.WriteStartElement("P");
				DataWriter.WriteStartAttribute("type");
				DataWriter.WriteValue("VLAN-ID");
				DataWriter.WriteEndAttribute();
				// The stored decimal VLAN id is written as three-digit upper-case hex: "10"
				// becomes "A" and then "00A".
				DataWriter.WriteString(GetString_Lenght3(System.Convert.ToInt32(clsGooseBlock.sVLAN_ID).ToString("X")));
				DataWriter.WriteEndElement();
				
				DataWriter.WriteStartElement("P");
				DataWriter.WriteStartAttribute("type");
				DataWriter.WriteValue("VLAN-PRIORITY");
				DataWriter.WriteEndAttribute();
				DataWriter.WriteString(clsGooseBlock.sVLAN_Prio);
				DataWriter.WriteEndElement();
			}
			
			DataWriter.WriteStartElement("P");
			DataWriter.WriteStartAttribute("type");
			DataWriter.WriteValue("MAC-Address");
			DataWriter.WriteEndAttribute();
			DataWriter.WriteString(clsGooseBlock.sMAC);
			DataWriter.WriteEndElement();
			
			DataWriter.WriteStartElement("P");
			DataWriter.WriteStartAttribute("type");
			DataWriter.WriteValue("APPID");
			DataWriter.WriteEndAttribute();
			// APPID is written as four-digit hex: "12289" becomes "3001" and "1" becomes "0001"; a
			// stored value that is not an integer throws.
			DataWriter.WriteString(GetString_Lenght4((System.Convert.ToInt32(clsGooseBlock.sAppl_ID).ToString("X"))));
			DataWriter.WriteEndElement();
			
			DataWriter.WriteEndElement();//Address
			
			if(CGlobal.gsCurrentEdition == "E2")
			{
				DataWriter.WriteStartElement("MinTime");
				DataWriter.WriteStartAttribute("unit");
				DataWriter.WriteValue("ms");
				DataWriter.WriteEndAttribute();
				DataWriter.WriteString(clsGooseBlock.sMinTime);
				DataWriter.WriteEndElement();//MinTime
				
				DataWriter.WriteStartElement("MaxTime");
				DataWriter.WriteStartAttribute("unit");
				DataWriter.WriteValue("ms");
				DataWriter.WriteEndAttribute();
				DataWriter.WriteString(clsGooseBlock.sMaxTime);
				DataWriter.WriteEndElement();//MaxTime
			}
			else
			{
				DataWriter.WriteStartElement("MinTime");
				DataWriter.WriteStartAttribute("unit");
				DataWriter.WriteValue("s");
				DataWriter.WriteStartAttribute("multiplier");
				DataWriter.WriteValue("m");
				DataWriter.WriteEndAttribute();
				DataWriter.WriteString(clsGooseBlock.sMinTime);
				DataWriter.WriteEndElement();//MinTime
				
				DataWriter.WriteStartElement("MaxTime");
				DataWriter.WriteStartAttribute("unit");
				DataWriter.WriteValue("s");
				DataWriter.WriteStartAttribute("multiplier");
				DataWriter.WriteValue("m");
				DataWriter.WriteEndAttribute();
				DataWriter.WriteString(clsGooseBlock.sMaxTime);
				DataWriter.WriteEndElement();//MaxTime
			}
			
			DataWriter.WriteEndElement();//GSE
		}
		
		/// <summary>
		/// Writes the IED element for the first server only, and only when that server has at least
		/// one logical device; otherwise the file gets no IED section. Edition "E2" adds engRight
		/// and owner.
		/// </summary>
		private void CreateIEDNode()
		{
			CServer Server = (CServer)tvMainTreeView.Nodes[0];
			
			if(Server.Nodes.Count >= 1)
			{
				ClogicalDevice cDevice = (ClogicalDevice)Server.Nodes[0];
				
				DataWriter.WriteStartElement("IED");
				DataWriter.WriteStartAttribute("name");
				DataWriter.WriteValue(Server.Text);
				DataWriter.WriteStartAttribute("type");
				DataWriter.WriteValue("Telecontrol application");
				DataWriter.WriteStartAttribute("manufacturer");
				DataWriter.WriteValue("OBLERIO");
				DataWriter.WriteStartAttribute("configVersion");
				DataWriter.WriteValue("2.0.33");

				if(CGlobal.gsCurrentEdition == "E2")
				{
					DataWriter.WriteStartAttribute("engRight");
					DataWriter.WriteValue("full");
					DataWriter.WriteStartAttribute("owner");
					DataWriter.WriteValue(CGlobal.gsProjectName);
				}

				DataWriter.WriteEndAttribute();
				
				CreateIEDNodeServices();
				
				CreateIEDNodeAccessPoint();
				
				DataWriter.WriteEndElement();//IED
			}
		}
		
		/// <summary>
		/// Writes a Services block of constant elements whose limits come from the global lists and
		/// settings.
		/// </summary>
		private void CreateIEDNodeServices()
		{
			DataWriter.WriteStartElement("Services");
			
			if(CGlobal.gsCurrentEdition == "E2")
			{
				DataWriter.WriteStartElement("ClientServices");
				DataWriter.WriteStartAttribute("goose");
				DataWriter.WriteValue((CGlobal.glGooseBlock.Count >= 0).ToString().ToLower());
				DataWriter.WriteStartAttribute("owner");
				DataWriter.WriteValue(CGlobal.gsProjectName);
				DataWriter.WriteEndAttribute();
				DataWriter.WriteEndElement();//ClientServices

			}

			DataWriter.WriteStartElement("DynAssociation");
			DataWriter.WriteString("");
			DataWriter.WriteEndElement();//DynAssociation
			
			DataWriter.WriteStartElement("SettingGroups");
			DataWriter.WriteString("");
			DataWriter.WriteEndElement();//SettingGroups
			
			DataWriter.WriteStartElement("GetDirectory");
			DataWriter.WriteString("");
			DataWriter.WriteEndElement();//GetDirectory
			
			DataWriter.WriteStartElement("GetDataObjectDefinition");
			DataWriter.WriteString("");
			DataWriter.WriteEndElement();//GetDataObjectDefinition
			
			DataWriter.WriteStartElement("GetDataSetValue");
			DataWriter.WriteString("");
			DataWriter.WriteEndElement();//GetDataSetValue
			
			DataWriter.WriteStartElement("SetDataSetValue");
			DataWriter.WriteString("");
			DataWriter.WriteEndElement();//SetDataSetValue
			
			DataWriter.WriteStartElement("DataSetDirectory");
			DataWriter.WriteString("");
			DataWriter.WriteEndElement();//DataSetDirectory
			
			DataWriter.WriteStartElement("ConfDataSet");
			DataWriter.WriteStartAttribute("max");
			// At least 1 is declared even when there are no data sets: 0 data sets give max="1",
			// and 4 give "4".
			DataWriter.WriteValue(Math.Max(1,CGlobal.glDataSet.Count));
			DataWriter.WriteString("");
			DataWriter.WriteEndElement();//ConfDataSet
			
			DataWriter.WriteStartElement("DynDataSet");
			DataWriter.WriteStartAttribute("max");
			DataWriter.WriteValue(CGlobal.gsDynamicDSSize);
			DataWriter.WriteStartAttribute("maxAttributes");
			DataWriter.WriteValue("50");
			DataWriter.WriteString("");
			DataWriter.WriteEndElement();//DynDataSet
			
			DataWriter.WriteStartElement("ReadWrite");
			DataWriter.WriteString("");
			DataWriter.WriteEndElement();//ReadWrite
			
			DataWriter.WriteStartElement("TimerActivatedControl");
			DataWriter.WriteString("");
			DataWriter.WriteEndElement();//TimerActivatedControl
			
			DataWriter.WriteStartElement("ConfReportControl");
			DataWriter.WriteStartAttribute("max");
			// Ten report control blocks are declared above those configured, so 3 report blocks
			// give max="13".
			DataWriter.WriteValue("" + (10 + CGlobal.glReportBlock.Count));
			DataWriter.WriteString("");
			DataWriter.WriteEndElement();//ConfReportControl
			
			DataWriter.WriteStartElement("GetCBValues");
			DataWriter.WriteString("");
			DataWriter.WriteEndElement();//GetCBValues
			
			DataWriter.WriteStartElement("ReportSettings");
			DataWriter.WriteStartAttribute("cbName");
			DataWriter.WriteValue("Fix");
			DataWriter.WriteStartAttribute("datSet");
			DataWriter.WriteValue("Fix");
			DataWriter.WriteStartAttribute("rptID");
			DataWriter.WriteValue("Dyn");
			DataWriter.WriteStartAttribute("optFields");
			DataWriter.WriteValue("Dyn");
			DataWriter.WriteStartAttribute("bufTime");
			DataWriter.WriteValue("Dyn");
			DataWriter.WriteStartAttribute("trgOps");
			DataWriter.WriteValue("Dyn");
			DataWriter.WriteStartAttribute("intgPd");
			DataWriter.WriteValue("Dyn");
			DataWriter.WriteString("");
			DataWriter.WriteEndElement();//ReportSettings
			
			DataWriter.WriteStartElement("ConfLNs");
			DataWriter.WriteStartAttribute("fixPrefix");
			DataWriter.WriteValue("true");
			DataWriter.WriteStartAttribute("fixLnInst");
			DataWriter.WriteValue("true");
			DataWriter.WriteString("");
			DataWriter.WriteEndElement();//ConfLNs
			
			DataWriter.WriteStartElement("GOOSE");
			DataWriter.WriteStartAttribute("max");
			// The GOOSE max equals the number of configured goose blocks.
			DataWriter.WriteValue(CGlobal.glGooseBlock.Count.ToString());
			DataWriter.WriteString("");
			DataWriter.WriteEndElement();//GOOSE
			
			DataWriter.WriteEndElement();//Services
		}
		
		/// <summary>
		/// desc is opened without a value and is closed empty by the WriteStartElement that
		/// follows.
		/// </summary>
		private void CreateIEDNodeAccessPoint()
		{
			DataWriter.WriteStartElement("AccessPoint");
			DataWriter.WriteStartAttribute("name");
			DataWriter.WriteValue("W1");
			DataWriter.WriteStartAttribute("desc");
			
			DataWriter.WriteStartElement("Server");
			CreateIEDNodeServer();

			DataWriter.WriteEndElement();//Server
			DataWriter.WriteEndElement();//AccessPoint
		}
		
		/// <summary>
		/// Writes Authentication and then one LDevice per device of the first server, with inst set
		/// to the device label; CreateIEDLogicalNode writes each logical node.
		/// </summary>
		private void CreateIEDNodeServer()
		{
			DataWriter.WriteStartElement("Authentication");
			DataWriter.WriteStartAttribute("none");
			DataWriter.WriteValue("true");
			DataWriter.WriteEndElement();//Authentication
			
			//LDevice
			CServer Server = (CServer)tvMainTreeView.Nodes[0];
			
			foreach(ClogicalDevice cDevice in Server.Nodes)
			{
				DataWriter.WriteStartElement("LDevice");
				DataWriter.WriteStartAttribute("inst");
				DataWriter.WriteValue(cDevice.Text);
				DataWriter.WriteStartAttribute("desc");
				DataWriter.WriteValue("");
				
				foreach(ClogicalNode LogicalNode in cDevice.Nodes)
				{
					CreateIEDLogicalNode(LogicalNode, cDevice);
				}
				
				DataWriter.WriteEndElement();//LD
			}
		}
			
		/// <summary>
		/// Writes one LN, or LN0 for class LLN0, and assigns the node's sSCLInstanz, which
		/// TemplateLogicalNodes later uses as the LNodeType id, so this must run before the
		/// templates are written. LN0 also carries every data set and report block from the global
		/// lists before its DOIs, and every goose block after them. A DOI is written only for data
		/// objects that have at least one init value.
		/// </summary>
		private void CreateIEDLogicalNode(ClogicalNode LogicalNode, ClogicalDevice Device)
		{
			int iInstanz = LogicalNode.nInstanz;
			
			// The id is prefix + class + "_" + instance: prefix "Q0", class "XCBR" and instance 1
			// give "Q0XCBR_1", and LLN0 with instance 0 gives "LLN0_0".
			LogicalNode.sSCLInstanz = LogicalNode.sPraefix + LogicalNode.sName + "_" + iInstanz.ToString();
			
			if(LogicalNode.sName == "LLN0")
			{
				DataWriter.WriteStartElement("LN0");
			}
			else
			{
				DataWriter.WriteStartElement("LN");
			}
			
			DataWriter.WriteStartAttribute("desc");
			DataWriter.WriteValue("");
			DataWriter.WriteStartAttribute("lnType");
			DataWriter.WriteValue(LogicalNode.sSCLInstanz);
			DataWriter.WriteStartAttribute("lnClass");
			DataWriter.WriteValue(LogicalNode.sName);
			DataWriter.WriteStartAttribute("inst");
			
			if(LogicalNode.sName != "LLN0")
			{
				DataWriter.WriteValue(iInstanz.ToString());
			}
			else
			{
				DataWriter.WriteValue("");
			}
			
			// The prefix comes from the sLNPraefix property, and the attribute closes empty when
			// that property is absent. lProperties is not touched for LLN0, whose list is set to
			// null on import.
			if(LogicalNode.sName != "LLN0")
			{
				DataWriter.WriteStartAttribute("prefix");
				
				foreach(CiecClassProperty p in LogicalNode.lProperties)
				{
					if(p.gtyXMLSave.sName == "sLNPraefix"){
						DataWriter.WriteValue(p.gtyValue.sValue);
						break;
					}
				}
			}
			else
			{
				foreach(CdataSet DataSet in CGlobal.glDataSet)
				{
					// Data sets are written with this device's sName, although the list itself is
					// global.
					DataSet.SaveDataToSCL(DataWriter,Device.sName);
				}
				
				foreach(CreportBlock ReportBlock in CGlobal.glReportBlock)
				{
					ReportBlock.SaveDataToSCL(DataWriter);
				}
			}
			
			bool bxWriteDOI = false;
			
			foreach (CdataObject DataObject in LogicalNode.Nodes)
			{
				// Every data object gets its DOType id here, whether or not a DOI follows, so
				// TemplateDataObject covers all of them.
				SetDataClassInstanz(LogicalNode.sName,DataObject);
				
				bxWriteDOI = false;
				
				foreach (CdataAttribute DataAttribute in DataObject.Nodes)
				{
					bxWriteDOI |= CheckAttributeToWrite(DataAttribute);
				}
				
				if(bxWriteDOI)
				{
					DataWriter.WriteStartElement("DOI");
					DataWriter.WriteStartAttribute("name");
					DataWriter.WriteValue(DataObject.sFullName);
					
					foreach (CdataAttribute DataAttribute in DataObject.Nodes)
					{
						// Attributes with children become SDI and leaves become DAI; both write
						// nothing when no value exists below them.
						if(DataAttribute.Nodes.Count > 0){
							SetAttributeSDI(DataAttribute);
						}else{
							SetAttributeDAI(DataAttribute);
						}
					}
					
					DataWriter.WriteEndElement();//DOI
				}
			}
			
			if(LogicalNode.sName == "LLN0")
			{
				foreach(CgooseBlock gooseBlock in CGlobal.glGooseBlock)
				{
					gooseBlock.SaveDataToSCL(DataWriter);
				}
			}
			
			DataWriter.WriteEndElement();//LN
		}
		
		/// <summary>
		/// Gives a data object, or a sub-object attribute, its SCL type id and records it in
		/// slDataObjectCounter under its type key: sCDC for objects, sType for attributes. The
		/// first object of a type gets type_0 and each later one type_n, where n is the number
		/// already registered, so the third SPS object becomes SPS_2. An LPL object outside LLN0
		/// that is not the first LPL gets LPL_1, and only the first of those is registered, so they
		/// all share one DOType. Attributes with an empty constraint are processed recursively, so
		/// sub-objects get ids of their own.
		/// </summary>
		private void SetDataClassInstanz(string sLNName, object c61850Object)
		{
			//DataClassInstanz einheitlich setzen

			int i;

			System.Collections.SortedList slInstanz = new System.Collections.SortedList();

			bool xObjectFound = false;

			string sInstanz = "";

			string strDOType = "";

			CdataObject clsDataObject = null;

			CdataAttribute clsDataAttribute = null;

			if(c61850Object.GetType() == typeof(CdataObject)){

				clsDataObject = (CdataObject)c61850Object;

				strDOType = clsDataObject.sCDC;

			}else if(c61850Object.GetType() == typeof(CdataAttribute)){

				clsDataAttribute = (CdataAttribute)c61850Object;

				strDOType = clsDataAttribute.sType;
			}

			i = 0;

			// A linear scan for the key, so that i can be used with GetByIndex below.
			while(i < slDataObjectCounter.Count)
			{
				if(slDataObjectCounter.GetKey(i).ToString() == strDOType)
				{
					xObjectFound = true;

					break;
				}

				++i;
			}

			if(xObjectFound && strDOType == "LPL" && sLNName != "LLN0")
			{
				if(clsDataObject != null){
					clsDataObject.sSCLInstanz = "LPL_1";
				}
				
				slInstanz = (System.Collections.SortedList)slDataObjectCounter.GetByIndex(i);
				
				if(!slInstanz.ContainsKey(clsDataObject.sSCLInstanz))
				{
					slInstanz.Add(clsDataObject.sSCLInstanz,c61850Object);
					
					// Remove and Add put back the same list object. SortedList keeps its keys
					// sorted, so DOTypes are later written in key order, not in tree order.
					slDataObjectCounter.Remove(strDOType);
					slDataObjectCounter.Add(strDOType,slInstanz);
				}
				
			}
			else if(xObjectFound)
			{
				slInstanz = (System.Collections.SortedList)slDataObjectCounter.GetByIndex(i);
				
				// Counting the existing entries keeps ids unique for ordinary types, because no
				// entry is removed during one export.
				string strNewInstanz = strDOType + "_" + slInstanz.Count.ToString();
				
				slInstanz.Add(strNewInstanz,c61850Object);
				
				if(clsDataObject != null){
					clsDataObject.sSCLInstanz = strNewInstanz;
				} else {
					clsDataAttribute.sSCLInstanz = strNewInstanz;
				}
				
				slDataObjectCounter.Remove(strDOType);
				slDataObjectCounter.Add(strDOType,slInstanz);
			}
			else
			{
				sInstanz = strDOType + "_0";
				
				slInstanz.Add(sInstanz,c61850Object);
				
				if(clsDataObject != null){
					clsDataObject.sSCLInstanz = sInstanz;
				} else {
					clsDataAttribute.sSCLInstanz = sInstanz;
				}
				
				slDataObjectCounter.Add(strDOType,slInstanz);
			}
			
			if(clsDataObject != null){
				foreach(CdataAttribute clsChilds in clsDataObject.Nodes)
				{
					if(clsChilds.sFC == "")
					{
						SetDataClassInstanz(sLNName,clsChilds);
					}
				}
			}
		}
		
		/// <summary>
		/// Writes an SDI for a structured attribute and recurses into its children, but only when
		/// CheckAttributeToWrite finds a value somewhere below it.
		/// </summary>
		private void SetAttributeSDI(CdataAttribute DataAttribute)
		{
			if(CheckAttributeToWrite(DataAttribute))
			{
				DataWriter.WriteStartElement("SDI");
				DataWriter.WriteStartAttribute("name");
				DataWriter.WriteValue(DataAttribute.sName);
				
				foreach (CdataAttribute clsChilds in DataAttribute.Nodes)
				{
					if(clsChilds.Nodes.Count > 0){
						SetAttributeSDI(clsChilds);
					}else{
						SetAttributeDAI(clsChilds);
					}
				}
				
				DataWriter.WriteEndElement();//SDI
			}
		}
		
		/// <summary>
		/// Writes a DAI with a Val for a leaf attribute whose sMonitoringInitValue is not empty. An
		/// AnalogueValue attribute is wrapped in an SDI with its own name, and the value goes into
		/// DAI "f", so attribute mag becomes SDI mag holding DAI f. Enum values stored as IDs are
		/// written back as entry text, reversing SetAttributesInitValues; IDs without a matching
		/// entry are written unchanged.
		/// </summary>
		private void SetAttributeDAI(CdataAttribute DataAttribute)
		{
			bool bxWriteSDI = false;
			
			string sDAIName = DataAttribute.sName;
			
			if(CheckAttributeToWrite(DataAttribute))
			{
				if(DataAttribute.sType == "AnalogueValue")
				{
					bxWriteSDI = true;
					DataWriter.WriteStartElement("SDI");
					DataWriter.WriteStartAttribute("name");
					DataWriter.WriteValue(DataAttribute.sName);
					sDAIName = "f";
				}
				
				DataWriter.WriteStartElement("DAI");
				DataWriter.WriteStartAttribute("name");
				DataWriter.WriteValue(sDAIName);
				
				string sValue = "";
				
				if(DataAttribute.lProperties != null){
					foreach(CiecClassProperty p in DataAttribute.lProperties)
					{
						if(p.gtyXMLSave.sName == "sMonitoringInitValue")
						{
							sValue = p.gtyValue.sValue;
							IEC61850Konfigurator.CXML61850Description.CdesEnum cEnum = IEC61850Konfigurator.CXML61850Description.GetEnum(DataAttribute.sType);
							
							if(cEnum != null)
							{
								if(cEnum.EnumList != null)
								{
									foreach(IEC61850Konfigurator.CXML61850Description.CdesEnumEntry EnumEntry in cEnum.EnumList)
									{
										if(EnumEntry.ID.ToString() == p.gtyValue.sValue)
										{
											sValue = EnumEntry.Value;
										}
									}
								}
							}
							
							DataWriter.WriteStartElement("Val");
							DataWriter.WriteString(sValue);
							DataWriter.WriteEndElement();//Val
						}
					}
				}
				
				DataWriter.WriteEndElement();//DAI
				
				if(bxWriteSDI){
					DataWriter.WriteEndElement();//SDI
				}
			}
		}
		
		/// <summary>
		/// True when this attribute, or any attribute below it, is a leaf with a non-empty
		/// sMonitoringInitValue property; leaves without properties give false. Structured
		/// attributes are judged only by their children.
		/// </summary>
		private bool CheckAttributeToWrite(CdataAttribute DataAttribute)
		{
			bool bxWriteSDI = false;
			
			if(DataAttribute.Nodes.Count > 0)
			{
				foreach (CdataAttribute cDataAttribute in DataAttribute.Nodes)
				{
					
					bxWriteSDI |= CheckAttributeToWrite(cDataAttribute);
				}
			}
			else
			{
				if(DataAttribute.lProperties != null)
				{
					foreach(CiecClassProperty p in DataAttribute.lProperties)
					{
						if(p.gtyXMLSave.sName == "sMonitoringInitValue" & p.gtyValue.sValue != "")
						{
							
							bxWriteSDI = true;
							
							break;
						}
					}
				}
				else
				{
					bxWriteSDI = false;
				}
			}
			
			return bxWriteSDI;
		}
		
		/// <summary>
		/// Writes the type definitions. LNodeTypes come only from the first logical device of the
		/// first server. DOTypes follow, and then the DATypes and EnumTypes that writing the
		/// DOTypes discovered through CheckTypesAndEnums, which is why those two come last.
		/// </summary>
		private void CreateTemplateNodes()
		{
			DataWriter.WriteStartElement("DataTypeTemplates");
			
			if(tvMainTreeView.Nodes[0].Nodes.Count > 0)
			{
				TemplateLogicalNodes((ClogicalDevice)tvMainTreeView.Nodes[0].Nodes[0]);
			}
			
			TemplateDataObject();
			
			TemplateDATypes();
			
			TemplateEnumTypes();
			
			
			DataWriter.WriteEndElement();//DataTypeTemplates
		}
		
		/// <summary>
		/// Writes one LNodeType per logical node, with the id taken from sSCLInstanz, and one DO
		/// per data object, named by sFullName and typed by the DOType id from SetDataClassInstanz;
		/// both ids are set while the IED section is written.
		/// </summary>
		private void TemplateLogicalNodes(ClogicalDevice cDevice)
		{
			foreach(ClogicalNode LN in cDevice.Nodes)
			{
				DataWriter.WriteStartElement("LNodeType");
				DataWriter.WriteStartAttribute("id");
				DataWriter.WriteValue(LN.sSCLInstanz);
				DataWriter.WriteStartAttribute("lnClass");
				DataWriter.WriteValue(LN.sName);
				
				foreach(CdataObject DOBject in LN.Nodes)
				{
					DataWriter.WriteStartElement("DO");
					DataWriter.WriteStartAttribute("name");
					DataWriter.WriteValue(DOBject.sFullName);
					DataWriter.WriteStartAttribute("type");
					DataWriter.WriteValue(DOBject.sSCLInstanz);
					DataWriter.WriteEndElement();
				}

				DataWriter.WriteEndElement();//LNodeType
			}
		}
		
		/// <summary>
		/// Writes one DOType for each id registered in slDataObjectCounter. The list of attributes
		/// comes from the tree node, but each attribute's constraint, trigger option and type come
		/// from the catalogue CDC of the registry key. Attributes with a constraint become DA
		/// elements, and those with an empty constraint become SDO elements that refer to the
		/// sub-object's own DOType id. A catalogue attribute with a null constraint ends the list
		/// for that DOType.
		/// </summary>
		private void TemplateDataObject()
		{
			//Userdefinierte Datenobjekte (z.B. LPL_1, Beh_2)
			for(int i = 0; i < slDataObjectCounter.Count; i++)
			{
				//Instanzen auflösen
				System.Collections.SortedList sllInstanz = (System.Collections.SortedList)slDataObjectCounter.GetByIndex(i);

				for(int k = 0; k < sllInstanz.Count; k++)
				{
					string sDOId = "";
					string sCDC = "";
					System.Windows.Forms.TreeNode csclNode = null;

					CdataObject clsDataObject;
					CdataAttribute clsDataAttribute;

					if(sllInstanz.GetByIndex(k).GetType() == typeof(CdataObject))
					{
						clsDataObject = (CdataObject)sllInstanz.GetByIndex(k);

						sDOId = clsDataObject.sSCLInstanz;
						sCDC = clsDataObject.sCDC;
						csclNode = clsDataObject;
					}
					else
					{
						clsDataAttribute = (CdataAttribute)sllInstanz.GetByIndex(k);

						sDOId = clsDataAttribute.sSCLInstanz;
						sCDC = clsDataAttribute.sType;
						csclNode = clsDataAttribute;

						// For attribute sub-objects the cdc is derived from sType: "Type_" is
						// removed, and the last character is dropped when CGlobal.IsNumeric
						// accepts it.
						if(sCDC.Contains("Type_"))
						{
							sCDC = sCDC.Replace("Type_",string.Empty);
						}

						if(CGlobal.IsNumeric(sCDC.Substring(sCDC.Length - 1)))
						{
							sCDC = sCDC.Remove(sCDC.Length - 1,1);
						}
					}

					DataWriter.WriteStartElement("DOType");
					DataWriter.WriteStartAttribute("id");
					DataWriter.WriteValue(sDOId);
					DataWriter.WriteStartAttribute("cdc");
					DataWriter.WriteValue(sCDC);
					
					foreach(CdataAttribute DA in csclNode.Nodes)
					{
						IEC61850Konfigurator.CXML61850Description.CdesCommonDataClass cdc = IEC61850Konfigurator.CXML61850Description.GetCDC(slDataObjectCounter.GetKey(i).ToString());
						
						IEC61850Konfigurator.CXML61850Description.CdesDataAttribute DataAtt = cdc.Attributes.Find(x => x.Name == DA.sName);
						
						if(DataAtt.FC == null)
						{
							break;
						}

						if(DataAtt.FC != "")
						{
							DataWriter.WriteStartElement("DA");
							DataWriter.WriteStartAttribute("name");
							DataWriter.WriteValue(DataAtt.Name);
							DataWriter.WriteStartAttribute("fc");
							DataWriter.WriteValue(DataAtt.FC);
							
							if(DataAtt.TriggerOption != "")
							{
								// Only the first option before '|' becomes an attribute, so
								// "dchg|qchg" writes dchg="true".
								string[] sKeys = DataAtt.TriggerOption.Split('|');
								
								DataWriter.WriteStartAttribute(sKeys[0]);
								DataWriter.WriteValue("true");
							}
							
							// The result is 0 for a basic type, 1 for a struct or CDC, 2 for an
							// enum and 3 for anything else; results 1 and 2 also register the type
							// for DAType or EnumType output.
							int xEnumCheck = CheckTypesAndEnums(DataAtt.AttributeType);
							
							if(xEnumCheck == 0)
							{
								DataWriter.WriteStartAttribute("bType");
								DataWriter.WriteValue(DataAtt.AttributeType);
							}
							else if(xEnumCheck == 1)
							{
								DataWriter.WriteStartAttribute("bType");
								DataWriter.WriteValue("Struct");
								DataWriter.WriteStartAttribute("type");
								DataWriter.WriteValue(DataAtt.AttributeType);
							}
							else if(xEnumCheck == 2)
							{
								DataWriter.WriteStartAttribute("bType");
								DataWriter.WriteValue("Enum");
								DataWriter.WriteStartAttribute("type");
								DataWriter.WriteValue(DataAtt.AttributeType);
							}
							else
							{
								// Unclassified types are resolved through the attribute's
								// aTypeAttributes. ARRAYIX writes the attribute's own sType as
								// bType, and ARRAY writes a count followed by the element type;
								// with no type attributes, no bType is written.
								if(DA.aTypeAttributes.Length >= 1)
								{
									if(DA.aTypeAttributes[0].ToUpper() == "ARRAYIX")
									{
										DataWriter.WriteStartAttribute("bType");
										DataWriter.WriteValue(DA.sType);
									}
									else if(DA.aTypeAttributes[0].ToUpper() == "ARRAY")
									{
										string sCount = "0";
										
										// count is the init value of the sibling attribute named
										// by aTypeAttributes[1], or "0" when there is no such
										// sibling or it has no init value property.
										foreach(System.Windows.Forms.TreeNode n in DA.Parent.Nodes)
										{
											if(n.GetType() == typeof(CdataAttribute))
											{
												if(((CdataAttribute)n).sName == DA.aTypeAttributes[1])
												{
													CiecClassProperty p = ((CdataAttribute)n).lProperties.Find(x => x.gtyXMLSave.sName == "sMonitoringInitValue");
													
													if(p == null)
													{
														break;
													}
													
													sCount = p.gtyValue.sValue;
													
													break;
												}
											}
										}
										
										DataWriter.WriteStartAttribute("count");
										DataWriter.WriteValue(sCount);
										
										int xEnumCheck2 = CheckTypesAndEnums(DA.sType);
										if(xEnumCheck2 == 0)
										{
											DataWriter.WriteStartAttribute("bType");
											DataWriter.WriteValue(DA.sType);
										}
										else
										{
											DataWriter.WriteStartAttribute("bType");
											DataWriter.WriteValue("Struct");
											DataWriter.WriteStartAttribute("type");
											DataWriter.WriteValue(DA.sType);
										}
									}
								}
							}
							
							// Private properties are added only when the SCL private option is
							// checked in the options form.
							if(CGlobal.gframeOptions.chbxfrmOptions_SCLPrivate.Checked)
							{
								DA.SavePropertiesToScl(DataWriter);
							}
							
							DataWriter.WriteEndElement();//DA
						}
						else
						{
							// sSCLInstanz was set by the recursive SetDataClassInstanz call for
							// this attribute that has no constraint.
							DataWriter.WriteStartElement("SDO");
							DataWriter.WriteStartAttribute("type");
							DataWriter.WriteValue(DA.sSCLInstanz);
							DataWriter.WriteStartAttribute("name");
							DataWriter.WriteValue(DataAtt.Name);
							DataWriter.WriteEndElement();//SDO
						}
					}
					
					DataWriter.WriteEndElement();//DOType
				}
			}	
		}
		
		/// <summary>
		/// Writes one DAType per registered struct, with a BDA for each catalogue attribute; types
		/// that CheckTypesAndEnums cannot classify are written as INT32.
		/// </summary>
		private void TemplateDATypes()
		{
			if(glUsedStructList.Count != 0)
			{
				foreach(IEC61850Konfigurator.CXML61850Description.CdesCommonDataClass cStruct in glUsedStructList)
				{
					DataWriter.WriteStartElement("DAType");
					DataWriter.WriteStartAttribute("id");
					DataWriter.WriteValue(cStruct.Name);
					
					//"BDA" von attibutes
					foreach(IEC61850Konfigurator.CXML61850Description.CdesDataAttribute DAtt in cStruct.Attributes)
					{
						DataWriter.WriteStartElement("BDA");
						DataWriter.WriteStartAttribute("name");
						DataWriter.WriteValue(DAtt.Name);
						
						int xEnumCheck = CheckTypesAndEnums(DAtt.AttributeType);
						
						if(xEnumCheck == 0)
						{
							DataWriter.WriteStartAttribute("bType");
							DataWriter.WriteValue(DAtt.AttributeType);
						}
						else if(xEnumCheck == 1)
						{
							DataWriter.WriteStartAttribute("bType");
							DataWriter.WriteValue("Struct");
							DataWriter.WriteStartAttribute("type");
							DataWriter.WriteValue(DAtt.AttributeType);
						}
						else if(xEnumCheck == 2)
						{
							DataWriter.WriteStartAttribute("bType");
							DataWriter.WriteValue("Enum");
							DataWriter.WriteStartAttribute("type");
							DataWriter.WriteValue(DAtt.AttributeType);
						}
						else
						{
							DataWriter.WriteStartAttribute("bType");
							DataWriter.WriteValue("INT32");
						}
						
						DataWriter.WriteEndElement();//BDA
					}
					
					DataWriter.WriteEndElement();//DAType
				}
			}
		}
		
		/// <summary>
		/// Writes one EnumType per registered enum name, with an EnumVal per entry that gives its
		/// ID as ord and its text as content. A name that the catalogue does not resolve is
		/// reported in a message box and skipped.
		/// </summary>
		private void TemplateEnumTypes()
		{
			if(alEnumCounter.Count != 0)
			{
				foreach(string sEnumTyp in alEnumCounter)
				{
					IEC61850Konfigurator.CXML61850Description.CdesEnum sEnum = IEC61850Konfigurator.CXML61850Description.GetEnum(sEnumTyp);
					
					if(sEnum != null)
					{
						DataWriter.WriteStartElement("EnumType");
						DataWriter.WriteStartAttribute("id");
						DataWriter.WriteValue(sEnumTyp);
						
						foreach(IEC61850Konfigurator.CXML61850Description.CdesEnumEntry EnumEntry in sEnum.EnumList)
						{
							DataWriter.WriteStartElement("EnumVal");
							DataWriter.WriteStartAttribute("ord");
							DataWriter.WriteValue(EnumEntry.ID.ToString());
							DataWriter.WriteEndAttribute();
							DataWriter.WriteString(EnumEntry.Value);
							DataWriter.WriteEndElement();//EnumVal
						}
						
						DataWriter.WriteEndElement();//EnumType
					}
					else
					{
						MessageBox.Show("Fehler Enum: " + sEnumTyp + " nicht gefunden","Debug");
					}
				}
			}
		}
		
		/// <summary>
		/// Classifies a type name and records it for template output. The basic type list is
		/// checked first, then CDCs and CDC structs, then enums, so a name found in several
		/// catalogues takes the first match. A CDC or struct is added to glUsedStructList only
		/// once, but its attributes are classified recursively on every call, which also registers
		/// nested structs and enums.
		/// </summary>
		private int CheckTypesAndEnums(string sAttTypeName)
		{
			IEC61850Konfigurator.CXML61850Description.CdesCommonDataClass cdc = IEC61850Konfigurator.CXML61850Description.GetCDC(sAttTypeName);
			
			if(cdc == null){//vorerst Struct behandeln
				cdc = IEC61850Konfigurator.CXML61850Description.GetCDCStruct(sAttTypeName);
			}
			
			IEC61850Konfigurator.CXML61850Description.CdesEnum enumTyp = IEC61850Konfigurator.CXML61850Description.GetEnum(sAttTypeName);
			
			int iBasicIndex = IEC61850Konfigurator.CXML61850Description.BasicTypList.IndexOf(sAttTypeName);
			
			if(iBasicIndex != -1)
			{
				return 0;
			}
			else if(cdc != null)
			{
				//CDC in Liste hinzufügen wenn Eintrag noch nicht existiert
				int iStructIndex = glUsedStructList.IndexOf(cdc);
				
				if(iStructIndex == -1)
				{
					glUsedStructList.Add(cdc);
				}
				
				foreach (IEC61850Konfigurator.CXML61850Description.CdesDataAttribute DAtt in cdc.Attributes)
				{
					CheckTypesAndEnums(DAtt.AttributeType);
				}

				return 1;
			}
			else if(enumTyp != null)
			{
				int iEnumIndex = alEnumCounter.IndexOf(sAttTypeName);

				if(iEnumIndex == -1)
				{
					alEnumCounter.Add(sAttTypeName);
				}

				return 2;
			}
			else
			{
				return 3;
			}
		}
		
		
		/// <summary>
		/// Left-pads with zeros to four characters: "A" gives "000A" and "3E8" gives "03E8"; input
		/// of four or more characters, or an empty string, comes back unchanged. Each line tests
		/// the original length, so at most one padding applies.
		/// </summary>
		private string GetString_Lenght4(string sInput)
		{
			string sBack = sInput;
			
			sBack = sInput.Length == 1 ? "000" + sInput : sBack;
			sBack = sInput.Length == 2 ? "00" + sInput : sBack;
			sBack = sInput.Length == 3 ? "0" + sInput : sBack;
			
			return sBack;
		}
		
		/// <summary>
		/// Left-pads with zeros to three characters: "A" gives "00A" and "1F" gives "01F"; longer
		/// or empty input comes back unchanged.
		/// </summary>
		private string GetString_Lenght3(string sInput)
		{
			string sBack = sInput.Length == 2 ? "0" + sInput : sInput;
			sBack = sInput.Length == 1 ? "00" + sInput : sBack;
			
			return sBack;
		}
		
		/// <summary>
		/// A per-name counter used only inside CheckDOInstanzen. Index is the next number to hand
		/// out, starting at 1, and MaxInstanz counts the objects with that name.
		/// </summary>
		private class CInstanzClass
		{
			public string Name { get; set; }
			public int MaxInstanz { get; set; }
			public int Index { get; set; }
			
			public CInstanzClass()
			{
			}
		}
		
		/// <summary>
		/// Communication settings read for one ConnectedAP or for one of its GSE elements. Numeric
		/// GOOSE values are decimal strings converted from hex on import; fields that were not read
		/// keep the CgooseBlock defaults or stay null.
		/// </summary>
		public class CServerComProfile
		{
			public string ServerName { get; set; }
			public string CBName { get; set; }
			public string Instance { get; set; }
			public string IP { get; set; }
			public string Subnetmask { get; set; }
			public string Gateway { get; set; }
			public string MAC { get; set; }
			public string VLAN_ID { get; set; }
			public string VLAN_Prio { get; set; }
			public string APPL_ID { get; set; }
			public bool EnableVLAN { get; set; }
			public string MinTime { get; set; }
			public string MaxTime { get; set; }
			public CServerComProfile()
			{
			}
		}
	}
}
