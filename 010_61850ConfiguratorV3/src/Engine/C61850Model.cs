/*
 * Loads the IEC 61850 device description model into static lists and answers lookups against it.
 * Read61850Model must run first: it parses the description embedded as an assembly resource, then
 * an optional custom file from CGlobal.sCurrentDirectory that may add CDCs, logical nodes and
 * enums, and finally links each data attribute to the attribute list of the CDC named by its
 * BasicType. Entries are keyed by name plus edition, and a second definition with the same key
 * adds its children to the first instead of creating a new entry. Many query methods filter by
 * CGlobal.sServerEdition and hand back either the stored lists or clones of their attributes.
 * Validation problems and duplicate enums are collected in MessageList rather than shown directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Windows.Forms;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.IEC61850.Class;

namespace _61850ConfiguratorV3.Engine
{
    /// <summary>
    /// Holds all model data in static fields, so every caller sees the same lists, and the lists
    /// stay empty until Read61850Model is called.
    /// </summary>
    static class C61850Model
    {
        private const string C_DEVDESC_FILE = "IEC61850DeviceDesc.xml";
        /// <summary>
        /// One common data class definition for one edition; name and edition together identify it,
        /// and DataAttributes keeps the attributes in file order, each with a Position counted from
        /// zero within its CDC element.
        /// </summary>
        public class C61850Model_CDC
        {
            public string Name { get; set; }
            public string Edition { get; set; }
            public List<CDataAttribute> DataAttributes { get; set; }

            public C61850Model_CDC()
            {
                // Starts empty so ReadCDC and GetDATypeReferences can add to or read the list
                // without a null check.
                this.DataAttributes = new List<CDataAttribute>();
            }
        }

        /// <summary>
        /// One functional constraint as read by ReadFC: Name is the XML element name, Edition comes
        /// from the enclosing element's edition attribute and Description is the element text.
        /// </summary>
        public class CFunctionConstraint
        {
            public string Edition { get; set; }

            public string Name { get; set; }

            public string Description { get; set; }

            public CFunctionConstraint()
            {
                
            }
        }

        /// <summary>
        /// One abbreviation read from an Abbreviations entry; GetTextOfAbbreviation looks it up by
        /// exact Abbrevation text.
        /// </summary>
        public class CAbbrevation
        {
            public string Abbrevation { get; set; }

            public string Description { get; set; }

            public CAbbrevation()
            {
                
            }
        }

        // Vendor infos
        static string _sPropertyFileVersion = string.Empty;
        /// <summary>
        /// Filled from the GUID element of the embedded file; Guid.Parse throws on a malformed
        /// value, which ends the whole embedded read in the outer catch of Read61850Model.
        /// </summary>
        static Guid _VendorGuid = Guid.Empty;
        static string _sVendor = string.Empty;
        //

        static List<CLogicalNode> _ListOfLogicalNodes = new List<CLogicalNode>();
        /// <summary>
        /// CDCs from both files; a custom CDC whose name and edition are already present extends
        /// the existing entry instead of being added again.
        /// </summary>
        static List<C61850Model_CDC> _ListOfCDCs = new List<C61850Model_CDC>();
        /// <summary>
        /// Enums are keyed by Name only, with no edition; the first definition of a name is the one
        /// kept.
        /// </summary>
        static List<CPropertyModel.CEnum> _ListOfEnums = new List<CPropertyModel.CEnum>();
        static List<CFunctionConstraint> _ListOfFC = new List<CFunctionConstraint>();
        static List<CAbbrevation> _ListOfCAbbrevation = new List<CAbbrevation>();
        /// <summary>
        /// Collects validation warnings and duplicate-enum warnings for the status box; this class
        /// only adds entries to it.
        /// </summary>
        public static List<uiStatusBox.stcMsgListEntry> MessageList = new List<uiStatusBox.stcMsgListEntry>();

        /// <summary>
        /// Order matters here: the embedded file is read before the custom one so custom logical
        /// nodes can refer to built-in CDCs, and linking runs last so it sees CDCs from both files.
        /// </summary>
        public static void Read61850Model()
        {
            Assembly assem = Assembly.GetExecutingAssembly();
            // Reads the description compiled into the executing assembly, not a file from disk.
            Stream strDocument = assem.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850DeviceDesc.xml");

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(strDocument);

                // Sections are handled in document order; because ReadLogicalNode resolves CDC
                // names while parsing, a CDCs section has to come before the LogicalNodes section
                // that uses it.
                foreach (XmlNode tnMainNode in xmlDoc.ChildNodes)
                {
                    if (tnMainNode.Name == "IEC61850DevDesc")
                    {
                        foreach (XmlNode tnDetail in tnMainNode.ChildNodes)
                        {
                            switch (tnDetail.Name)
                            {
                                case "Version": _sPropertyFileVersion = tnDetail.InnerText; break;
                                case "GUID": _VendorGuid = Guid.Parse(tnDetail.InnerText); break;
                                case "Vendor": _sVendor = tnDetail.InnerText; break;
                                case "CDCs": ReadCDC(tnDetail); break;
                                case "LogicalNodes": ReadLogicalNode(tnDetail); break;
                                case "Enums": ReadEnum(tnDetail, false); break;
                                case "FunctionalConstraints": ReadFC(tnDetail); break;
                                case "Abbreviations": ReadAbbreviations(tnDetail); break;
                            }
                        }
                        
                    }
                }

                // The custom file is optional; when present it may only contribute CDCs, logical
                // nodes and enums, and its other sections are ignored.
                if (File.Exists(CGlobal.sCurrentDirectory + "IEC61850CustomDeviceDesc.xml"))
                {
                    try
                    {
                        // Schema problems are only reported to MessageList through
                        // ValidationHandler, so loading continues afterwards even when the file
                        // does not match the schema; a file that cannot be parsed at all throws
                        // into the inner catch and the custom content is not read.
                        ValidateXml(CGlobal.sCurrentDirectory + "IEC61850CustomDeviceDesc.xml");

                        xmlDoc = new XmlDocument();
                        // With no resolver, external references such as DTDs are not fetched while
                        // the custom file is loaded.
                        xmlDoc.XmlResolver = null;
                        xmlDoc.Load(CGlobal.sCurrentDirectory + "IEC61850CustomDeviceDesc.xml");

                        foreach (XmlNode tnMainNode in xmlDoc.ChildNodes)
                        {
                            if (tnMainNode.Name == "IEC61850DevDesc")
                            {
                                foreach (XmlNode tnDetail in tnMainNode.ChildNodes)
                                {
                                    switch (tnDetail.Name)
                                    {
                                        case "CDCs": ReadCDC(tnDetail); break;
                                        case "LogicalNodes": ReadLogicalNode(tnDetail); break;
                                        // Enums from this file are flagged Custom, which
                                        // IsCustomEnum reports.
                                        case "Enums": ReadEnum(tnDetail, true); break;
                                    }
                                }

                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }


            }
            catch (Exception ex)
            {
                // Any exception from the embedded read, including one raised inside a reader
                // method, stops processing the remaining sections and shows this box; the custom
                // file is then not read either.
                MessageBox.Show("Error while reading 'IEC61850DeviceDesc.xml' file! DEBUG:\n" + ex.Message.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            // Runs even after a read error, linking whatever CDCs were loaded; each top-level
            // attribute is resolved against the edition of the CDC that contains it.
            foreach (C61850Model_CDC CDC in _ListOfCDCs)
            {
                foreach (CDataAttribute CDA in CDC.DataAttributes)
                {
                    GetDATypeReferences(CDA, CDC.Edition);
                }
            }

        }

        /// <summary>
        /// Validates the custom file against the schema with XDocument; every schema error or
        /// warning goes to ValidationHandler instead of being thrown.
        /// </summary>
        private static void ValidateXml(string sPath)
        {
            XmlSchemaSet schemas = new XmlSchemaSet();

            Assembly assem = Assembly.GetExecutingAssembly();
            // The schema is read from the assembly's resources, so validation does not depend on a
            // schema file beside the custom file.
            schemas.Add(XmlSchema.Read(assem.GetManifestResourceStream("_61850ConfiguratorV3.IEC61850CustomDeviceDesc.xsd"), ValidationHandler));

            XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();

            xmlReaderSettings.ValidationType = ValidationType.Schema;
            xmlReaderSettings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;

            xmlReaderSettings.ValidationEventHandler += ValidationHandler;
            
            // SetLineInfo keeps line numbers on the loaded nodes, which ValidationHandler passes
            // on from args.Exception.
            XDocument xmlDoc = XDocument.Load(sPath, LoadOptions.SetLineInfo);
            xmlDoc.Validate(schemas, ValidationHandler);
        }

        /// <summary>
        /// Turns a validation event into an entry in MessageList; the sMsg_CustomXMLValidation
        /// template receives the line, the position and the message together with the offending
        /// element.
        /// </summary>
        private static void ValidationHandler(object sender, ValidationEventArgs args)
        {
            string sElementName = string.Empty;

            // Every validation event is logged as a warning, schema errors included, because eType
            // is never changed.
            uiStatusBox.ENUM_MSG_TYPE eType = uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING;

            // Only element or document senders add the element text; for other senders the message
            // carries no element.
            if (sender is XContainer)
            {
                // The element's XML text can be long, so it is cut to 200 characters; a
                // 350-character element becomes its first 200 characters followed by a line break
                // and dots.
                sElementName = sender.ToString();
                // Limit message length
                sElementName = sElementName.Substring(0, Math.Min(200, sElementName.Length));
                if (sender.ToString().Length > 200)
                {
                    sElementName += "\n. . .";
                }
            }

            SetNewStatusMsg(Guid.Empty, eType, CLanguageModel.GetText("sMsg_CustomXMLValidation"), args.Exception.LineNumber.ToString(), args.Exception.LinePosition.ToString(), args.Message + "   " + sElementName);
        }

        /// <summary>
        /// Builds a status entry from a language text with up to three placeholders; a template
        /// containing ###1 and ###2 with replacements 12 and 5 gets both substituted, and ###3 is
        /// replaced by the empty default, so it vanishes from the text.
        /// </summary>
        private static void SetNewStatusMsg(Guid ID, uiStatusBox.ENUM_MSG_TYPE eType, string sMessage, string xReplaceText1 = "", string xReplaceText2 = "", string xReplaceText3 = "")
        {
            uiStatusBox.stcMsgListEntry stcEntry = new uiStatusBox.stcMsgListEntry();
            stcEntry.eType = eType;
            stcEntry.ID = ID;
            
            stcEntry.sMessage = sMessage;
            stcEntry.sMessage = stcEntry.sMessage.Replace("###1", xReplaceText1);
            stcEntry.sMessage = stcEntry.sMessage.Replace("###2", xReplaceText2);
            stcEntry.sMessage = stcEntry.sMessage.Replace("###3", xReplaceText3);

            stcEntry.oSelectObject = null;

            MessageList.Add(stcEntry);
        }

        /// <summary>
        /// Fills SubAttributesRef of an attribute whose BasicType names a CDC, then descends into
        /// that CDC's attributes so nested structured types are linked too. Because attribute
        /// objects in a CDC's list are shared, an attribute that already has sub-attributes is
        /// skipped, which keeps a second visit from adding them twice and stops the descent at
        /// attributes filled earlier.
        /// </summary>
        public static void GetDATypeReferences(CDataAttribute cParentDA, string sEdition)
        {
            C61850Model_CDC cCDC;
            cCDC = _ListOfCDCs.Find(x => x.Name == cParentDA.BasicType && x.Edition == sEdition);
            if (cCDC == null)
            {
                // Fallback to any edition: an E2 attribute whose type exists only as an E1 CDC is
                // linked to the E1 attributes.
                cCDC = _ListOfCDCs.Find(x => x.Name == cParentDA.BasicType);
            }
            // An attribute whose BasicType matches no CDC name keeps its empty list.
            if ((cCDC != null) && (cParentDA.SubAttributesRef.Count == 0))
            {
                cParentDA.SubAttributesRef.AddRange(cCDC.DataAttributes);
                foreach (CDataAttribute cDA in cCDC.DataAttributes)
                {
                    // Recursive call
                    GetDATypeReferences(cDA, sEdition);
                }
            }
        }

        #region Read 61850 model file
        // LN
        private static void ReadLogicalNode(XmlNode tnMainNode)
        {
            // Parses each LN element into a CLogicalNode keyed by name and edition; only element
            // children count, so text and comment nodes are skipped.
            bool bSupportsLN = true;
            Int32 Position = 0;

            foreach (XmlNode tnSubNodes in tnMainNode.ChildNodes)
            {
                if (tnSubNodes.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                // Delete all properties
                Position = 0;
                // Every LN counts as supported unless its enable attribute holds a value other
                // than exactly "true"; "True" or "1" disable it.
                bSupportsLN = true;
                // Create Node
                CLogicalNode cNewNode = new CLogicalNode();
                // Attributes for subnodes
                foreach (XmlAttribute xattrSubnodes in tnSubNodes.Attributes)
                {
                    // Attribute names are matched in any letter case, but their values are taken
                    // exactly as written.
                    if (xattrSubnodes.Name.ToLower() == "name")
                    {
                        cNewNode.Name = xattrSubnodes.InnerText;

                        cNewNode.Text = cNewNode.Name;
                        // Only the exact name LLN0 marks the logical node zero.
                        cNewNode.IsLLN0 = (cNewNode.Name == "LLN0");
                    }
                    else if (xattrSubnodes.Name.ToLower() == "enable")
                    {
                        bSupportsLN = (xattrSubnodes.InnerText == "true");
                    }
                    else if (xattrSubnodes.Name.ToLower() == "norm")
                    {
                        cNewNode.Standard = xattrSubnodes.InnerText;
                    }
                    else if (xattrSubnodes.Name.ToLower() == "edition")
                    {
                        cNewNode.Edition = xattrSubnodes.InnerText;
                    }
                }
                // Elements in subnodes
                foreach (XmlNode tnNodes in tnSubNodes.ChildNodes)
                {
                    // Elements other than description, group, option and dataobject are ignored.
                    switch (tnNodes.Name.ToLower())
                    {
                        case "description": cNewNode.Description = tnNodes.InnerText; break;
                        case "group": cNewNode.Group = tnNodes.InnerText; break;
                        case "option": cNewNode.Option = tnNodes.InnerText;  break;
                        case "dataobject":
                            CDataObject cNewDO = new CDataObject();
                            // Data objects are numbered in file order within this LN element,
                            // starting at 0.
                            cNewDO.Position = Position++;
                            // Attributes for data object node
                            foreach (XmlAttribute xattrDO in tnNodes.Attributes)
                            {
                                switch (xattrDO.Name.ToLower())
                                {
                                    case "name":
                                        cNewDO.Name = xattrDO.InnerText;
                                        cNewDO.Text = cNewDO.Name;

                                        // For Edition2 remove instance description
                                        if ((cNewDO.Name.EndsWith("1")) && (cNewNode.Edition == "E2"))
                                        {
                                            // Remove the "1" at end of DO name
                                            cNewDO.Name = cNewDO.Name.Remove(cNewDO.Name.Length - 1, 1);
                                            // In edition E2 a trailing 1 is split off as the
                                            // instance: a DO named Ind1 becomes Ind with Instance
                                            // 1, while in E1 it stays Ind1. Only a final digit 1
                                            // is handled, so Ind2 keeps its name.
                                            cNewDO.Instance = 1;
                                        }
                                        break;
                                    case "option": cNewDO.Option = xattrDO.InnerText; break;
                                    case "cdc":
                                        cNewDO.CDC = xattrDO.InnerText;
                                        // The CDC is looked up by the LN's edition only, with no
                                        // fallback, and only among CDCs read so far; a miss shows
                                        // a message box and leaves CDCRef unset, which
                                        // GetDataAttributes later resolves by server edition.
                                        C61850Model_CDC cCDC = _ListOfCDCs.Find(x => x.Name == cNewDO.CDC && x.Edition == cNewNode.Edition);
                                        if (cCDC != null)
                                        {
                                            cNewDO.CDCRef = cCDC;
                                        }
                                        else
                                        {
                                            MessageBox.Show("Cant find CDC '" + cNewDO.CDC + "'", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        }
                                        break;
                                    case "enum":
                                        // Only the enum name is kept; it is not checked against
                                        // the loaded enums here.
                                        cNewDO.EnumName = xattrDO.InnerText;
                                        break;
                                }
                            }
                            // Check if there was an LN before
                            if (_ListOfLogicalNodes.Exists(x => x.Name == cNewNode.Name && x.Edition == cNewNode.Edition))
                            {
                                _ListOfLogicalNodes.Find(x => x.Name == cNewNode.Name && x.Edition == cNewNode.Edition).DataObjects.Add(cNewDO);
                            }
                            else
                            {
                                // Append DO to LN
                                cNewNode.DataObjects.Add(cNewDO);
                            }
                            break;
                    }

                }

                // A disabled LN is not added, yet its data objects were still appended above when
                // a matching LN already existed.
                if (bSupportsLN && !_ListOfLogicalNodes.Exists(x => x.Name == cNewNode.Name && x.Edition == cNewNode.Edition))
                {
                    // Append LN to list
                    _ListOfLogicalNodes.Add(cNewNode);
                }
            }
        }

        /// <summary>
        /// Parses each CDC element the way ReadLogicalNode handles LNs: a CDC whose name and
        /// edition already exist receives the new attributes, otherwise the new object is added
        /// after all its attributes are read.
        /// </summary>
        private static void ReadCDC(XmlNode tnMainNode)
        {
            Int32 Position = 0;
            foreach (XmlNode tnMainAttrib in tnMainNode.ChildNodes)
            {
                if (tnMainAttrib.NodeType != XmlNodeType.Element)
                    continue;
                // Attribute positions restart at 0 for each CDC element.
                Position = 0;
                // Create CDC
                C61850Model_CDC cNewCDC = new C61850Model_CDC();
                // CDC Type
                foreach (XmlAttribute xAttr in tnMainAttrib.Attributes)
                {
                    if (xAttr.Name.ToLower() == "name")
                    {
                        cNewCDC.Name = xAttr.InnerText;
                    }
                    else if (xAttr.Name.ToLower() == "edition")
                    {
                        cNewCDC.Edition = xAttr.InnerText;
                    }
                }
                // Loop trough DataAttributes
                foreach (XmlNode tnAttribNode in tnMainAttrib.ChildNodes)
                {
                    // Child elements with any other name are ignored.
                    if (tnAttribNode.Name.ToLower() == "dataattribute")
                    {
                        CDataAttribute cNewIEC61850DataAttrib = new CDataAttribute();
                        cNewIEC61850DataAttrib.Position = Position++;

                        // Look trough attribute list
                        foreach (XmlAttribute xAttr in tnAttribNode.Attributes)
                        {
                            if (xAttr.Name.ToLower() == "name")
                            {
                                cNewIEC61850DataAttrib.Name = xAttr.InnerText;
                                cNewIEC61850DataAttrib.Text = cNewIEC61850DataAttrib.Name;
                            }
                        }

                        // Extract subnodes
                        foreach (XmlNode xNode in tnAttribNode.ChildNodes)
                        {
                            

                            switch (xNode.Name.ToLower())
                            {
                                case "description": cNewIEC61850DataAttrib.Description = xNode.InnerText; break;
                                case "propertytemplate":
                                    cNewIEC61850DataAttrib.PropertyTemplateName = xNode.InnerText;
                                    // The same template name is stored twice, once for the
                                    // attribute itself and once for its sub-nodes.
                                    cNewIEC61850DataAttrib.PropertyTemplateNameSubnodes = xNode.InnerText;
                                    break;
                                // Index elements are accepted and ignored.
                                case "index": break;
                                // Any text other than true, in any letter case, gives false.
                                case "iscdc": cNewIEC61850DataAttrib.IsCDC = (xNode.InnerText.ToLower() == "true"); break;
                                case "options":
                                    // Extract attributes
                                    foreach (XmlAttribute xAttr in xNode.Attributes)
                                    {
                                        if (xAttr.Name == "FC") { cNewIEC61850DataAttrib.FC = xAttr.InnerText; }
                                        else if (xAttr.Name == "TrpOpt")
                                        {
                                            // TrpOpt holds one option, so it sets exactly one of
                                            // the four flags, or none for an unknown value: dchg
                                            // in any case gives Dchg true and Dupd, Qchg and
                                            // IntPeriod false.
                                            cNewIEC61850DataAttrib.TriggerOption.Dchg = (xAttr.InnerText.ToLower() == "dchg");
                                            cNewIEC61850DataAttrib.TriggerOption.Dupd = (xAttr.InnerText.ToLower() == "dupd");
                                            cNewIEC61850DataAttrib.TriggerOption.Qchg = (xAttr.InnerText.ToLower() == "qchg");
                                            cNewIEC61850DataAttrib.TriggerOption.IntPeriod = (xAttr.InnerText.ToLower() == "intperiod");
                                        }
                                        else if (xAttr.Name == "Option") { cNewIEC61850DataAttrib.Option = xAttr.InnerText; }
                                        else if (xAttr.Name == "Access")
                                        {
                                            // R and RW are matched in any case; any other value
                                            // leaves Access unchanged.
                                            if (xAttr.InnerText.ToUpper() == "R")
                                            {
                                                cNewIEC61850DataAttrib.Access = CGlobal.ENUM_61850_ATTR_ACCESS.ReadOnly;
                                            }
                                            else if (xAttr.InnerText.ToUpper() == "RW")
                                            {
                                                cNewIEC61850DataAttrib.Access = CGlobal.ENUM_61850_ATTR_ACCESS.ReadWrite;
                                            }
                                        }
                                    }
                                    break;
                                case "type":
                                    // Extract attributes
                                    foreach (XmlAttribute xAttr in xNode.Attributes)
                                    {
                                        if (xAttr.Name == "BasicType") { cNewIEC61850DataAttrib.BasicType = xAttr.InnerText; }
                                        else if (xAttr.Name == "AttributeType")
                                        {
                                            // Any value other than arrayix or array, including an
                                            // empty one, gives Standard.
                                            if (xAttr.InnerText.ToLower() == "arrayix") { cNewIEC61850DataAttrib.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx; }
                                            else if (xAttr.InnerText.ToLower() == "array") { cNewIEC61850DataAttrib.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.Array; }
                                            else { cNewIEC61850DataAttrib.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.Standard; }
                                        }
                                        else if (xAttr.Name == "ConditionalType") { cNewIEC61850DataAttrib.ConditionalType = (xAttr.InnerText.ToLower() == "true"); }
                                    }
                                    break;
                                case "value":
                                    // Extract attributes
                                    foreach (XmlAttribute xAttr in xNode.Attributes)
                                    {
                                        // Default is kept as text. Min goes through
                                        // Convert.ToInt32, so a non-numeric Min throws and ends
                                        // reading the whole file in Read61850Model's handler,
                                        // while Max is first checked with CGlobal.IsNumeric and
                                        // skipped when that fails.
                                        if (xAttr.Name == "Default") { cNewIEC61850DataAttrib.InitValue = xAttr.InnerText; }
                                        else if (xAttr.Name == "Min") { cNewIEC61850DataAttrib.ArrayMin = Convert.ToInt32(xAttr.InnerText); }
                                        else if (xAttr.Name == "Max")
                                        {                                            
                                            if (CGlobal.IsNumeric(xAttr.InnerText))
                                            {
                                                Int32 max = 0;
                                                // If TryParse still fails, for example on a number
                                                // beyond Int32 range, max stays 0 and ArrayMax
                                                // becomes 0.
                                                Int32.TryParse(xAttr.InnerText, out max);
                                                cNewIEC61850DataAttrib.ArrayMax = Int32.MaxValue;
                                                cNewIEC61850DataAttrib.ArrayMax = max;
                                            }                                            
                                        }
                                        else if (xAttr.Name == "ArrayName") { cNewIEC61850DataAttrib.ArrayName = xAttr.InnerText; }
                                    }
                                    break;
                            }
                        }

                        // In both branches attributes are filtered by
                        // CGlobal.CheckSupportCondition on their Option text, so an attribute it
                        // rejects is dropped without a message.
                        if (_ListOfCDCs.Exists(x => x.Name == cNewCDC.Name && x.Edition == cNewCDC.Edition))
                        {
                            // Check if attribute supports standard!
                            if (CGlobal.CheckSupportCondition(cNewIEC61850DataAttrib.Option))
                            {
                                _ListOfCDCs.Find(x => x.Name == cNewCDC.Name && x.Edition == cNewCDC.Edition).DataAttributes.Add(cNewIEC61850DataAttrib);
                            }
                        }
                        else
                        {
                            // Check if attribute supports standard!
                            if (CGlobal.CheckSupportCondition(cNewIEC61850DataAttrib.Option))
                            {
                                // Add attribute to CDC model
                                cNewCDC.DataAttributes.Add(cNewIEC61850DataAttrib);
                            }
                        }
                    }
                }

                // Check if CDC is already in list
                if (!_ListOfCDCs.Exists(x => x.Name == cNewCDC.Name && x.Edition == cNewCDC.Edition))
                {
                    // Add created CDC object to the 61850 documentation object list
                    _ListOfCDCs.Add(cNewCDC);
                }
            }
        }      

        /// <summary>
        /// Reads enum definitions; xCustom marks every enum from this section as coming from the
        /// custom file.
        /// </summary>
        private static void ReadEnum(XmlNode tnMainNode, bool xCustom)
        {
            foreach (XmlNode tnMainAttrib in tnMainNode.ChildNodes)
            {
                if (tnMainAttrib.NodeType != XmlNodeType.Element)
                    continue;
                // Create new Enum
                CPropertyModel.CEnum cNewEnum = new CPropertyModel.CEnum();

                cNewEnum.Custom = xCustom;

                // CDC Type
                foreach (XmlAttribute xAttr in tnMainAttrib.Attributes)
                {
                    // Type becomes CODED_ENUM only for the text CODED ENUM in any letter case; any
                    // other type keeps the default.
                    if (xAttr.Name.ToLower() == "id") { cNewEnum.Name = xAttr.InnerText; }
                    // Determine if coded enum
                    else if ((xAttr.Name.ToLower() == "type") && (xAttr.InnerText.ToUpper() == "CODED ENUM")) { cNewEnum.Type = CPropertyModel.ENUM_ENUM_TYPE.CODED_ENUM; }
                }
                // Check if enum exists already
                if (_ListOfEnums.Exists(x => x.Name == cNewEnum.Name))
                {
                    // A duplicate name is reported as a warning and the new enum is not stored;
                    // its items are still parsed below but go only into this discarded object, so
                    // the first definition stays unchanged. Names are compared with exact case
                    // here.
                    SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_CustomXMLValidation_Enum"), cNewEnum.Name);
                }
                else
                {
                    // Append enum
                    _ListOfEnums.Add(cNewEnum);
                }

                // Loop trough enums
                foreach (XmlNode tnEnumAttrib in tnMainAttrib.ChildNodes)
                {
                    if (tnEnumAttrib.NodeType != XmlNodeType.Element)
                        continue;
                    CPropertyModel.CEnumItem cNewEnumItem = new CPropertyModel.CEnumItem();

                    // The item is added before its attributes are read, so one without an ord
                    // attribute keeps its default ID.
                    cNewEnum.Entries.Add(cNewEnumItem);

                    foreach (XmlAttribute xAttr in tnEnumAttrib.Attributes)
                    {
                        if (xAttr.Name.ToLower() == "ord")
                        {
                            // A non-numeric ord throws FormatException, which ends the read of the
                            // file in Read61850Model's handler.
                            cNewEnumItem.ID = Convert.ToInt32(xAttr.InnerText);
                        }
                    }
                    // The item's text content becomes its description: an entry with ord 1 and
                    // text on gives ID 1 and Description on.
                    cNewEnumItem.Description = tnEnumAttrib.InnerText;
                }
            }
        }

        private static void ReadFC(XmlNode tnMainNode)
        {
            // All FCs in one section share the section's edition attribute; without it Edition
            // stays the empty string.
            string sEdition = string.Empty;

            foreach (XmlAttribute xAttr in tnMainNode.Attributes)
            {
                if (xAttr.Name.ToLower() == "edition")
                {
                    sEdition = xAttr.InnerText;
                }
            }

            foreach (XmlNode tnMainAttrib in tnMainNode.ChildNodes)
            {
                CFunctionConstraint cNewFC = new CFunctionConstraint();

                cNewFC.Edition = sEdition;

                // Every child node becomes an FC named after its tag, so an element ST with text
                // Status gives Name ST and Description Status.
                cNewFC.Name = tnMainAttrib.Name;

                cNewFC.Description = tnMainAttrib.InnerText;

                _ListOfFC.Add(cNewFC);
            }
        }

        private static void ReadAbbreviations(XmlNode tnMainNode)
        {
            foreach (XmlNode tnMainAttrib in tnMainNode.ChildNodes)
            {
                if (tnMainAttrib.NodeType != XmlNodeType.Element)
                    continue;
                CAbbrevation cNewAbbrv = new CAbbrevation();

                // The entry is listed before its attributes are read; a missing name or
                // description leaves that property null.
                _ListOfCAbbrevation.Add(cNewAbbrv);

                foreach (XmlAttribute xAttr in tnMainAttrib.Attributes)
                {
                    if (xAttr.Name.ToLower() == "name")
                    {
                        cNewAbbrv.Abbrevation = xAttr.InnerText;
                    }
                    else if (xAttr.Name.ToLower() == "description")
                    {
                        cNewAbbrv.Description  = xAttr.InnerText;
                    }
                }
            }
        }
        #endregion

        #region Enums
        /// <summary>
        /// Case-insensitive check by name, unlike GetEnum, which needs the exact case.
        /// </summary>
        public static bool ExitsEnum(string sEnum)
        {
            return _ListOfEnums.Exists(x => x.Name.ToUpper() == sEnum.ToUpper());
        }

        public static bool IsCustomEnum(string sEnum)
        {
            // True only for an enum whose stored definition came from the custom file; a custom
            // enum that duplicated an embedded name was never stored, so its name gives false.
            return _ListOfEnums.Exists(x => ((x.Name.ToUpper() == sEnum.ToUpper()) && (x.Custom)));
        }

        public static List<CPropertyModel.CEnum> GetAllEnums()
        {
            // Returns the stored list itself, so changes made by the caller alter the model.
            return _ListOfEnums;
        }
        #endregion

        #region Logical node
        /// <summary>
        /// Get logical nodes per edition.
        /// </summary>
        /// <returns></returns>
        public static List<CLogicalNode> GetLogicalNodes()
        {
            // Only LNs of the current server edition; the result is a new list holding the model's
            // own LN objects.
            return _ListOfLogicalNodes.FindAll(x => x.Edition == CGlobal.sServerEdition);
        }

        /// <summary>
        /// Get logical node per name and server edition.
        /// </summary>
        /// <returns></returns>
        public static CLogicalNode GetLogicalNode(string sName)
        {
            // Returns null when no LN of that name exists in the server edition.
            return _ListOfLogicalNodes.Find(x => x.Edition == CGlobal.sServerEdition && x.Name == sName);
        }

        /// <summary>
        /// Get logcial node class.
        /// </summary>
        /// <returns></returns>
        public static SortedList<string, List<CLogicalNode>> GetLogicalNodesGroupSort()
        {
            // LNs with Option M are left out and the rest are grouped by Group; the SortedList
            // keeps group names in order, so groups P, C, P give keys C and P with two LNs under
            // P.
            List<CLogicalNode> cLNList = _ListOfLogicalNodes.FindAll(x => ((x.Edition == CGlobal.sServerEdition) && (x.Option != "M")));

            SortedList<string,List<CLogicalNode>> CLNSortedList = new SortedList<string,List<CLogicalNode>>();

            foreach (CLogicalNode cLN in cLNList)
            {
                if (CLNSortedList.Keys.Contains(cLN.Group))
                {
                    CLNSortedList[cLN.Group].Add(cLN);
                }
                else
                {
                    CLNSortedList.Add(cLN.Group, new List<CLogicalNode>() { cLN });
                }
            }

            return CLNSortedList;
        }
        #endregion

        #region Data object
        public static List<CDataObject> GetDataObjects(CLogicalNode cParent)
        {
            // Looks the LN up by the edition of the passed node, not the server edition, and
            // leaves out DOs with Option M.
            CLogicalNode cLN = _ListOfLogicalNodes.Find(x => ((x.Edition == cParent.Edition) && (x.Name == cParent.Name)));
            if(cLN != null)
            {
                // FindAll builds a new list, but the DO objects in it are the model's own.
                return cLN.DataObjects.FindAll(x => (x.Option != "M"));
            }
            else
            {
                return new List<CDataObject>();
            }
        }

        public static List<CDataObject> GetAllDataObjects(CLogicalNode cParent, string sServerStandard)
        {
            // Uses the edition passed in and returns the stored DO list itself, including Option M
            // entries.
            CLogicalNode cLN = _ListOfLogicalNodes.Find(x => ((x.Edition == sServerStandard) && (x.Name == cParent.Name)));
            
            if (cLN != null)
            {
                return cLN.DataObjects;
            }
            else
            {
                return new List<CDataObject>();
            }
        }
        public static List<CDataObject> GetAllDataObjectsOfLN(CLogicalNode cParent)
        {
            // Prefers the E1 definition and falls back to E2; no other edition is searched.
            CLogicalNode cLN = _ListOfLogicalNodes.Find(x => ((x.Edition == "E1") && (x.Name == cParent.Name)));
            if (cLN == null)
            {
                cLN = _ListOfLogicalNodes.Find(x => ((x.Edition == "E2") && (x.Name == cParent.Name)));
            }

            if (cLN != null)
            {
                return cLN.DataObjects;
            }
            else
            {
                // An unknown LN yields an empty list rather than null.
                return new List<CDataObject>();
            }
        }
        #endregion

        #region Data attribute
        public static List<CDataAttribute> GetDataAttributes(CDataObject cParent)
        {
            // When CDCRef is already set, the list stored in that CDC is returned; otherwise the
            // CDC is found by server edition, kept in CDCRef, and its attributes are passed
            // through Clone into a new list.
            if (cParent.CDCRef != null)
            {
                return cParent.CDCRef.DataAttributes;
            }

            C61850Model_CDC cCDC = _ListOfCDCs.Find(x => ((x.Edition == CGlobal.sServerEdition) && (x.Name == cParent.CDC)));
            if (cCDC != null)
            {
                cParent.CDCRef = cCDC;
                List<CDataAttribute> cNewList = new List<CDataAttribute>();
                foreach (CDataAttribute cDA in cCDC.DataAttributes)
                {
                    cNewList.Add((CDataAttribute)cDA.Clone());
                }
                return cNewList;
            }
            else
            {
                // Unlike the string overload, this one returns null when the CDC is not found.
                return null;
            }
        }

        /// <summary>
        /// Returns clones of the server-edition CDC's attributes, or an empty list if no CDC
        /// matches.
        /// </summary>
        public static List<CDataAttribute> GetDataAttributes(string sCDC)
        {
            C61850Model_CDC cCDC = _ListOfCDCs.Find(x => ((x.Edition == CGlobal.sServerEdition) && (x.Name == sCDC)));
            if (cCDC != null)
            {
                List<CDataAttribute> cNewList = new List<CDataAttribute>();
                foreach (CDataAttribute cDA in cCDC.DataAttributes)
                {
                    cNewList.Add((CDataAttribute)cDA.Clone());
                }
                return cNewList;
            }
            else
            {
                return new List<CDataAttribute>();
            }
        }

        public static bool Exists(string sType)
        {
            // True when sType names a CDC of the current server edition.
            return _ListOfCDCs.Exists(x => ((x.Edition == CGlobal.sServerEdition) && (x.Name == sType)));
        }

        public static SortedList<string, List<CDataAttribute>> GetDataAttributesFCSort(string sCDC)
        {
            // When sCDC is not found for the current edition, cCDC is null and an empty list is
            // returned.
            C61850Model_CDC cCDC = _ListOfCDCs.Find(x => ((x.Edition == CGlobal.sServerEdition) && (x.Name == sCDC)));

            SortedList<string, List<CDataAttribute>> CLNSortedList = new SortedList<string, List<CDataAttribute>>();
            string sFC;
            if (cCDC == null)
            {
                return CLNSortedList;
            }
            foreach (CDataAttribute cDA in cCDC.DataAttributes)
            {
                // Attributes are kept when CheckCondition is false and ObjectSupported is true for
                // their Option, both decided in CGlobal.
                if (!CGlobal.CheckCondition(cDA.Option))
                {
                    if (CGlobal.ObjectSupported(cDA.Option))
                    {
                        // Attributes without FC are grouped under the key CDC; FCs ST, MX and none
                        // give keys CDC, MX and ST in that order.
                        sFC = string.IsNullOrEmpty(cDA.FC) ? "CDC" : cDA.FC;
                        if (CLNSortedList.Keys.Contains(sFC))
                        {
                            CLNSortedList[sFC].Add(cDA);
                        }
                        else
                        {
                            CLNSortedList.Add(sFC, new List<CDataAttribute>() { cDA });
                        }
                    }
                }
            }

            return CLNSortedList;
        }
        #endregion

        #region Get Enum
        public static CPropertyModel.CEnum GetEnum(string sName)
        {
            // Exact-case name match; returns null when no enum has that name.
            return _ListOfEnums.Find(x => x.Name == sName);
        }
        #endregion

        #region Get Abbreviation
        public static string GetTextOfAbbreviation(string sAbbreviation)
        {
            CAbbrevation cAbbrv = _ListOfCAbbrevation.Find(x => x.Abbrevation == sAbbreviation);
            if (cAbbrv != null)
            {
                return cAbbrv.Description;
            }
            // Unknown abbreviations give an empty string; a known one stored without a description
            // gives null.
            return string.Empty;
        }
        #endregion

        #region DEBUG METHODS
        /// <summary>
        /// Writes a pair of range check lines for each enum whose IDs rise by exactly one from
        /// entry to entry, and lists the names of the other enums at the end. IDs 1, 2, 3 produce a
        /// check of nValue from 1 to 3, while IDs 0, 2 put the enum's name in the trailing list.
        /// </summary>
        public static void DEBUG_CreateEnumList()
        {
            string sPfad = @"C:\Users\Developer\Desktop\ENUM.txt";
            StreamWriter myStream = new StreamWriter(sPfad);

            List<string> sErrorEnums = new List<string>();

            foreach (CPropertyModel.CEnum cEnum in _ListOfEnums)
            {
                // The first ID is the start value; the loop skips the first entry and compares
                // each later one to its predecessor.
                Int32 nLastID = cEnum.Entries[0].ID;
                bool bFirst = true;
                bool bError = false;
                foreach (CPropertyModel.CEnumItem cI in cEnum.Entries)
                {
                    if(bFirst)
                    {
                        bFirst = false;
                        continue;
                    }
                    if(nLastID+1 == cI.ID)
                    {
                        nLastID = cI.ID;
                    }
                    else
                    {
                        sErrorEnums.Add(cEnum.Name);
                        bError = true;
                        // The first gap ends the check for this enum.
                        break;
                    }                    
                }
                if (!bError)
                {
                    myStream.WriteLine(@"ELSIF (fbDataPoint.sName = '" + cEnum.Name + "') THEN");
                    // The range runs from the first entry's ID to the last entry's ID, which the
                    // loop above proved to be contiguous.
                    myStream.WriteLine(@"    funIEC61850_CheckEnumRange := (nValue >= " + cEnum.Entries[0].ID + ") AND (nValue <= " + cEnum.Entries[cEnum.Entries.Count - 1].ID + ");");
                }
            }

            foreach (string sWrite in sErrorEnums)
            {
                myStream.WriteLine(sWrite);
            }


            // Closing flushes the written lines to the file.
            myStream.Close();
        }
        #endregion

    } // END CLASS
}
