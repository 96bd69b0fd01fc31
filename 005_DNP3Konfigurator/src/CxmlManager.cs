/*
 * Converts the project held in Cglobal.DNP3Project to and from an XML document. SaveProject writes
 * a root element carrying version, identifier and timestamp attributes. It then has the parentless
 * root element serialize itself and, recursively through SaveMeToXml, its children. ReadProject
 * reads those attributes, clears the project and rebuilds each CConfiguration through
 * ReadMeFromXml. It then clamps the TaskPrio property, refreshes localized texts and adds a
 * default instance of every top-level group type that was not loaded. Failures in either direction
 * are reported to the status box instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;

using DNP3Konfigurator.Data.DNP3;
using DNP3Konfigurator.Data.DNP3.Basic;
using DNP3Konfigurator.Data.DNP3.Group;
using System.Linq;

namespace DNP3Konfigurator
{
	class CxmlManager
	{
		/// <summary>
		/// Root element of the XML project file
		/// </summary>
		private const string C_DNP3_XML_START_ELEMENT = "DNP3ProjectDescription";

		/// <summary>
		/// Save the project to xml
		/// </summary>
		/// <returns></returns>
		public XmlDocument SaveProject()
		{
			XmlDocument xmlDoc = new XmlDocument();
			// Keeps the writer's indentation when the built string is parsed back in by LoadXml.
			xmlDoc.PreserveWhitespace = true;

			try
			{
				XmlWriterSettings xmlSetting = new XmlWriterSettings();
				xmlSetting.Encoding = System.Text.Encoding.ASCII;
				xmlSetting.Indent = true;

				System.Text.StringBuilder strXml = new System.Text.StringBuilder();

				XmlWriter xmlWriter = XmlWriter.Create(strXml, xmlSetting);

				xmlWriter.WriteStartDocument();
				xmlWriter.WriteStartElement(C_DNP3_XML_START_ELEMENT);
				xmlWriter.WriteAttributeString("Version", "1.9.5");
				xmlWriter.WriteAttributeString("Guid", "2E95F948-76C4-45EF-B854-A1BFFEC0A4D1");
				xmlWriter.WriteAttributeString("Generated", DateTime.Now.ToString());
				
				// The root is the element whose IDParent is Guid.Empty. If the project has none,
				// iRootElem is null, the next call throws, and the catch makes the method return
				// null.
				IBaseConfElement iRootElem = Cglobal.DNP3Project.Where(x => x.IDParent == Guid.Empty).FirstOrDefault();
				iRootElem.SaveMeToXml(xmlWriter);

				xmlWriter.WriteEndElement();
				xmlWriter.Close();


				// Parses the generated text into the returned document, so callers receive either
				// a full document or null.
				xmlDoc.LoadXml(strXml.ToString());
			}
			catch (Exception exp)
			{
				xmlDoc = null;
				UserInterface.uiStatusBox.SetNewStatusMsg(UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO,
					ClanguageModel.GetText("sMsg_XML_ExportNotOk"), exp.Message, "", "");
			}

			return xmlDoc;
		}


		/// <summary>
		/// Read the project from xml
		/// </summary>
		/// <param name="docXmlProject"></param>
		/// <returns></returns>
		public bool ReadProject(XmlDocument docXmlProject)
		{
			bool functionReturnValue = false;

			try
			{
				// Dotted versions become plain integers, for example "1.9.5" becomes 195. The
				// value stays 0 when the text is not numeric once its dots are removed. It is
				// passed down to ReadMeFromXml, where CBinaryInput nodes at 140 or below take the
				// old conversion path.
				int iVersion = 0; // upgrade

				foreach (XmlNode tnMainNode in docXmlProject.ChildNodes)
				{
					// Only children named like the root element are processed, so a document
					// without one returns false.
					if (tnMainNode.Name == C_DNP3_XML_START_ELEMENT)
					{
						foreach (XmlAttribute xmlAttribute in tnMainNode.Attributes)
						{
							if (xmlAttribute.Name.ToLower() == "Version".ToString().ToLower())
							{
								UserInterface.uiStatusBox.SetNewStatusMsg(UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, 
									ClanguageModel.GetText("sMsg_XML_ImportInfoVersion"),
									xmlAttribute.InnerText, "", "");
								if (Cglobal.IsNumeric( xmlAttribute.InnerText.Replace(".", "")))
								{
									iVersion = Convert.ToInt32(xmlAttribute.InnerText.Replace(".", ""));
								}
							}
							else if (xmlAttribute.Name.ToLower() == "Guid".ToString().ToLower())
							{
								if (xmlAttribute.InnerText != "2E95F948-76C4-45EF-B854-A1BFFEC0A4D1")
								{
									functionReturnValue = false;
								}

							}
							else if (xmlAttribute.Name.ToLower() == "Generated".ToString().ToLower())
							{
								UserInterface.uiStatusBox.SetNewStatusMsg(UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO,
									ClanguageModel.GetText("sMsg_XML_ImportInfoDate"),
									xmlAttribute.InnerText, "", "");
							}
						}

						// clear old project
						Cglobal.DNP3Project.Clear();

						// recursive project load
						foreach (XmlNode tnNodeEbene1 in tnMainNode.ChildNodes)
						{
							if (tnNodeEbene1.Name == typeof(CConfiguration).Name)
							{
								CConfiguration cConfiguration = new CConfiguration();
								// Added before reading, so its ID can serve as the parent ID for
								// every nested element that ReadMeFromXml creates.
								Cglobal.DNP3Project.Add(cConfiguration);
								cConfiguration.ReadMeFromXml(tnNodeEbene1, cConfiguration.ID, iVersion);

								// A missing TaskPrio property or a non-numeric value throws here
								// and is ignored, so a bad priority does not abort the import.
								try
								{
									CProperty pTaskPrio = cConfiguration.GetPropertyByName("TaskPrio");
									// The bounds are taken from the current defaults. A stored
									// value above Max is reset to the default priority, while
									// values below Min are left unchanged.
									pTaskPrio.Value.Max = Cglobal.GetDefaultTaskPrio().Max.ToString();
									pTaskPrio.Value.Min = Cglobal.GetDefaultTaskPrio().Min.ToString();

									if (Convert.ToInt32(pTaskPrio.Value.Value) > Cglobal.GetDefaultTaskPrio().Max)
									{
										// auf default setzen falls ausserhalb des zulässigen bereichs
										pTaskPrio.Value.Value = Cglobal.GetDefaultTaskPrio().Priority.ToString();
									}
								}
								catch (Exception) { }
								
							}
						}


						// localization of datapoints an current target
						List<Type> tListTypes = (from t in Assembly.GetExecutingAssembly().GetTypes().ToList()
																			.Where(t => t.Namespace == "DNP3Konfigurator.Data.DNP3.DataObject")
														select t).ToList();

						// SetText below is called only for elements whose type lies in the
						// data-object or group namespace.
						tListTypes.AddRange((from t in Assembly.GetExecutingAssembly().GetTypes().ToList()
													.Where(t => t.Namespace == "DNP3Konfigurator.Data.DNP3.Group")
											select t).ToList());

						foreach (IBaseConfElement tElem in Cglobal.DNP3Project)
						{
							if (tListTypes.Contains(tElem.GetType()) == true)
							{
								tElem.SetText();	// localization of Description-Text
							}
						}

						// Group required > alle mit default instanziieren
						List<Type> tListTypesGroup = (from t in Assembly.GetExecutingAssembly().GetTypes().ToList()
																			.Where(t => t.Namespace == "DNP3Konfigurator.Data.DNP3.Group" && !t.IsNested)
														select t).ToList();

						// Every non-nested group type with no loaded instance is created through
						// its parameterless constructor and added with AddGroup.
						foreach (Type tType in tListTypesGroup)
						{
							if (Cglobal.DNP3Project.Exists(x => x.GetType() == tType) == false)
							{
								// fehltendes element anlegen
								IBaseConfElement iNewElem = (IBaseConfElement)System.Activator.CreateInstance(tType);
								Cglobal.DNP3Project.AddGroup(iNewElem);

							}
						}

						// Reached only after the whole root element is processed. Any exception
						// above lands in the catch instead and yields false.
						functionReturnValue = true;
					}
				}
			}
			catch (Exception exp)
			{
				UserInterface.uiStatusBox.SetNewStatusMsg(UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, 
					ClanguageModel.GetText("sMsg_XML_ImportNotOk"), exp.Message, "", "");
				functionReturnValue = false;
			}

			return functionReturnValue;
		}

	}
}
