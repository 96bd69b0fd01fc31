/*
 * Builds a Windows Forms tree of configuration nodes from an XML file. Each module element becomes
 * a node object chosen by its type-name attribute, modules nested in a module-list become child
 * nodes, and parameter and channel values are copied onto the node's properties. ParseXMLFile
 * fills three static lookup tables first, then hands the root element's modules to
 * ReadNode_Module, which recurses for nested modules. SetParameter and SetChannel use the tables
 * to turn a module type-name plus a numeric index into a property name, then write and adjust the
 * value. The configuration node built for the IEC60870_Konfig type is kept in a static field and
 * passed to each information-object node created after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;
using IEC60870_Konfigurator.IEC60870;

namespace IEC60870_Konfigurator
{
    /// <summary>
    /// ParseXMLFile is the only public member. Everything else is a private helper reached from it,
    /// and the helpers share the static tables and the remembered configuration node below.
    /// </summary>
    static class CXMLPareserElreVia
    {
         #region Class

        /// <summary>
        /// One row of a lookup table. ClassName holds a module's type-name attribute, ParameterIx
        /// holds the index-in-parent text of a parameter or channel, and ParameterName holds the
        /// gtyXMLSave.sName of the property that receives the value. All three are compared as
        /// exact strings, so an index written as "01" would not match a row with "1".
        /// </summary>
        class CElreViaRootNode
        {
            public string ClassName { get; set; }
            /// <summary>
            /// Must equal a property's XML save name on the node exactly, otherwise the matching
            /// value is dropped without notice.
            /// </summary>
            public string ParameterName { get; set; }
            /// <summary>
            /// Kept as text because it is compared directly with the attribute text from the file,
            /// never parsed as a number.
            /// </summary>
            public string ParameterIx { get; set; }
        }

        /// <summary>
        /// Holds what Read_Channel collects from one channel element. ReadNode_Module may overwrite
        /// ChannelIx before SetChannel uses it to pick the target property.
        /// </summary>
        class CChannel
        {
            /// <summary>
            /// Starts as the element's index-in-parent attribute. For channels of client-connection
            /// modules it is replaced by a running count in document order.
            /// </summary>
            public string ChannelIx { get; set; }
            /// <summary>
            /// Taken from the channel parameter whose second attribute is 1.
            /// </summary>
            public string Value { get; set; }
            /// <summary>
            /// Taken from the channel parameter whose second attribute is 2. It stays false when
            /// that parameter is absent.
            /// </summary>
            public bool AutoDeclare { get; set; }
        }

        /// <summary>
        /// Index and value of one parameter element as read by ReadNode_Parameter. Both stay empty
        /// strings when the attribute or the value child is missing.
        /// </summary>
        class CParameter
        {
            public string Index { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// Pairs a module type-name from the file with the object name passed to the server and
        /// client object constructors. GetObjectName searches by NameElreViaNode and returns
        /// NameStandard.
        /// </summary>
        class CIObjNameCompare
        {
            public string NameStandard { get; set; }
            public string NameElreViaNode { get; set; }

            /// <summary>
            /// Plain two-field constructor used by InitIobjCompareList for each table entry.
            /// </summary>
            public CIObjNameCompare(string sNameStandard, string sNameElreViaNode)
            {
                NameStandard = sNameStandard;
                NameElreViaNode = sNameElreViaNode;
            }
        }

        #endregion

        #region Attribute

        /// <summary>
        /// Parameter rows keyed by module type-name and index. InitRootNodeList fills the list and
        /// SetParameter searches it with Find, so only the first matching row counts. The list is
        /// static and is shared by every call of ParseXMLFile.
        /// </summary>
        private static List<CElreViaRootNode> _lModuleList = new List<CElreViaRootNode>();
        /// <summary>
        /// Channel rows keyed the same way. SetChannel searches them with FindAll, because several
        /// channel rows of one module type can share an index.
        /// </summary>
        private static List<CElreViaRootNode> _lChannelList = new List<CElreViaRootNode>();
        /// <summary>
        /// Type-name to object-name pairs filled by InitIobjCompareList and searched by
        /// GetObjectName. A type-name that is not listed here is not imported.
        /// </summary>
        private static List<CIObjNameCompare> _lIobjCompareList = new List<CIObjNameCompare>();
        /// <summary>
        /// Set when an IEC60870_Konfig module is read, then passed to every information-object node
        /// built after it. It is static and is not reset when an import starts, so it refers to the
        /// current file only after that file's configuration module has been read.
        /// </summary>
        private static CConfiguration        _CConfigurationNode = null;
           
        #endregion

        #region Methode
        /// <summary>
        /// Replaces the contents of tcNodes with the tree read from the file at sPath. If the file
        /// does not exist, the method returns without touching the tree and without a message. Only
        /// module elements directly below a root element named CFGDLL_ProcessCommand are read;
        /// other top-level nodes and other child elements are ignored. Any exception is turned into
        /// an import error status message carrying the exception text, and nodes added before the
        /// failure stay in tcNodes.
        /// </summary>
        public static void ParseXMLFile(string sPath, TreeNodeCollection tcNodes)
        {
            try
            {
                // Existence is checked up front, so a wrong path ends silently instead of reaching
                // the error message in the catch block.
                if (File.Exists(sPath) == true)
                {
                    // Must run before any module is read, because GetObjectName and the parameter
                    // and channel lookups all search these tables.
                    InitRootNodeList();
                    InitIobjCompareList();

                    // The whole document is loaded into memory by Load, so the reader can be
                    // closed right after that call.
                    var objFStream1 = new StreamReader(sPath);
                    var objXmlDoc = new XmlDocument();
                    // With a null resolver, XmlDocument does not fetch external DTDs or entities
                    // referenced by the file.
                    objXmlDoc.XmlResolver = null;

                    // Malformed XML throws here, before the tree is cleared, and control goes to
                    // the catch block.
                    objXmlDoc.Load(objFStream1);
                    objFStream1.Close();

                    // Cleared only after loading succeeded, so a file that fails to parse leaves
                    // the current tree as it was.
                    tcNodes.Clear();
                    // The document's child nodes include the XML declaration and any top-level
                    // comments; the name test below skips them.
                    foreach (XmlNode objNode in objXmlDoc.ChildNodes)
                    {
                        // The element name comparison is case-sensitive, as are the module-list
                        // and module tests further down.
                        if (objNode.Name == "CFGDLL_ProcessCommand")
                        {
                            //Haupt- und Unterknoten auslesen
                            foreach (XmlNode objSubNode in objNode.ChildNodes)
                            {
                                // Direct children with other names, for example text or comments,
                                // are passed over.
                                if (objSubNode.Name == "module")
                                {
                                    // Top-level modules get no parent node and receive the tree
                                    // collection. Only the IEC60870_Konfig type adds itself to
                                    // that collection; every other type attaches below an
                                    // enclosing module, so the first module here is expected to be
                                    // the configuration module.
                                    ReadNode_Module(objSubNode, null, tcNodes);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The localized message comes from the language model key, and the exception's own
                // message is passed along as detail.
                CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_XML_ImportNotOk"), e.Message);
                
            }
        }

        /// <summary>
        /// Creates the node for one module element, applies its parameters and channels, recurses
        /// into nested modules, and finally lets the node check its properties for hiding.
        /// tnParentNode is null and tcMainNode is set only for the top-level call; recursive calls
        /// rely on the default null. Types not named in the switch are built as information objects
        /// only if GetObjectName knows them. Otherwise the method returns at once, and the
        /// element's whole subtree, parameters and nested modules included, is not imported.
        /// </summary>
        private static void ReadNode_Module(XmlNode tnMainNode, TreeNode tnParentNode, TreeNodeCollection tcMainNode = null)
        {
            // Stays empty when the element has no type-name attribute. GetObjectName then finds
            // nothing, so the element is skipped.
            string          sType       = "";
            // Channel counter for this module only. It starts at 1 to line up with the 1-based
            // channel rows of the connection modules.
            int             iChannelCnt = 1;

            // Typed references kept next to newNode. Only the two client-connection ones are read
            // again later, to decide whether channels are renumbered.
            CServer101              cServer101              = null;
            CServer104              cServer104              = null;
            CClient101              cClient101              = null;
            CClient104              cClient104              = null;
            CClientConnection101    cClientConnection101    = null;
            CClientConnection104    cClientConnection104    = null;
            CObjectServer           cObject                 = null;
            CObjectClient           cObjectClient           = null;

            // Reused for each parameter and channel of this module. The reader methods return a
            // fresh object on every call.
            CParameter              cParameter;
            CChannel                cChannel;

            // The node for this module. It is used as the parent of nested modules and as the
            // target of every parameter and channel below.
            TreeNode                newNode = null;
            ITreeNode               cITreeNode;

            #region Einlesen Module-Tag-Attribute

            // The attribute name is lowercased, so Type-Name or TYPE-NAME also match. The value
            // itself is compared case-sensitively in the switch below.
            foreach (XmlAttribute Attribute in tnMainNode.Attributes)
            {
                switch (Attribute.Name.ToLower())
                {
                    case "type-name":
                        // The raw type-name is kept because it is also the key passed to
                        // SetParameter and SetChannel, which ties a node class to its table rows
                        // through the same text.
                        sType = Attribute.InnerText;
                        break;
                }
            }

            #endregion

            #region Neuen Knoten anlegen

            // Each known type maps to exactly one node class. The literal passed to each
            // constructor is the same for every instance of that type.
            switch (sType)
            {
                case "IEC60870_Konfig":
                    // The configuration node is stored in the static field before any child module
                    // is read. Information objects deeper in this subtree receive it through their
                    // constructors.
                    _CConfigurationNode = new CConfiguration("IEC60870 Konfiguration");
                    newNode = _CConfigurationNode;
                    // This is the only branch that uses tcMainNode, which makes the configuration
                    // node the root of the shown tree.
                    tcMainNode.Add(newNode);
                    break;

                // Server and client nodes are added under the node of the enclosing module, which
                // therefore has to exist.
                case "IEC60870_Server101":
                    cServer101       = new CServer101("Server101");
                    newNode          = cServer101;
                    tnParentNode.Nodes.Add(newNode);
                    break;

                case "IEC60870_Server104":
                    cServer104       = new CServer104("Server104");
                    newNode          = cServer104;
                    tnParentNode.Nodes.Add(newNode);
                    break;

                case "IEC60870_Client104":
                    cClient104       = new CClient104("Client104");
                    newNode          = cClient104;
                    tnParentNode.Nodes.Add(newNode);
                    break;

                case "IEC60870_Client101":
                    cClient101       = new CClient101("Client101");
                    newNode          = cClient101;
                    tnParentNode.Nodes.Add(newNode);
                    break;

                case "IEC60870_ClientConnection104":
                    // Connection nodes receive their parent in the constructor as well as being
                    // added to its Nodes collection.
                    cClientConnection104 = new CClientConnection104("ClientConnection104", tnParentNode);
                    newNode              = cClientConnection104;
                    tnParentNode.Nodes.Add(newNode);
                    break;

                case "IEC60870_ClientConnection101":
                    cClientConnection101 = new CClientConnection101("ClientConnection101", tnParentNode);
                    newNode              = cClientConnection101;
                    tnParentNode.Nodes.Add(newNode);
                    break;

                default:
                    // Every type not named above is treated as an information object. An empty
                    // name means the type has no entry in the compare list.
                    var sObjectName     = GetObjectName(sType);
                    if (tnParentNode != null)
                    {
                        // The exact runtime type of the parent picks the object kind. Under a
                        // ClientConnection101 or ClientConnection104 node a client object is
                        // built; under any other parent a server object is built. Because GetType
                        // is compared for equality, a subclass of the connection classes would
                        // take the server branch.
                        if (tnParentNode.GetType() == typeof(CClientConnection101) || tnParentNode.GetType() == typeof(CClientConnection104))
                        {
                            if (sObjectName != "")
                            {
                                // The configuration node from the static field is handed over, so
                                // the file's configuration module must have been read before this
                                // point.
                                cObjectClient   = new CObjectClient(sObjectName, tnParentNode, _CConfigurationNode);
                                newNode         = cObjectClient;
                                tnParentNode.Nodes.Add(newNode);
                            }
                            else
                            {
                                // Unknown type: returning here skips the parameter, nested-module
                                // and hiding steps for this element and for every element below
                                // it.
                                return;
                            }
                        }
                        else
                        {
                            if (sObjectName != "")
                            {
                                // Same constructor shape as the client object: the object name,
                                // the parent and the configuration node.
                                cObject         = new CObjectServer(sObjectName, tnParentNode, _CConfigurationNode);
                                newNode         = cObject;
                                tnParentNode.Nodes.Add(newNode);
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                    break;
            }

            #endregion

            #region Einlesen Unterknoten

            // Child elements are handled in document order. Parameters are applied as soon as
            // common-properties is met and nested modules are built as soon as module-list is met,
            // so either may come first in the file.
            foreach (XmlNode objNode in tnMainNode.ChildNodes)
            {
                if (objNode.Name == "common-properties")
                {
                    foreach (XmlNode objSubNode in objNode.ChildNodes)
                    {
                        // Only this name is lowercased before comparison; common-properties,
                        // module-list, module and channel must match exactly.
                        if (objSubNode.Name.ToLower() == "parameter-list")
                        {
                            //Alle Parameter des Moduls durchlaufen
                            foreach (XmlNode objPara in objSubNode.ChildNodes)
                            {
                                // Each child of parameter-list is read as a parameter and applied
                                // right away to the node just created, with this module's
                                // type-name as the table key.
                                cParameter = ReadNode_Parameter(objPara);
                                SetParameter(cParameter, newNode, sType);
                            }
                        }
                    }
                }
                else if (objNode.Name == "module-list")
                {
                    //Alle Unterknoten / Module dieses Moduls durchsuchen
                    foreach (XmlNode objSubNode in objNode.ChildNodes)
                    {
                        if (objSubNode.Name == "module")
                        {
                            // The new node becomes the parent of the nested module. tcMainNode is
                            // left out, so the nested call can only attach below newNode.
                            ReadNode_Module(objSubNode, newNode);
                        }
                        else if (objSubNode.Name == "channel")
                        {
                            // Channels sit in module-list next to nested modules and are handled
                            // in the same pass.
                            cChannel = Read_Channel(objSubNode);

                            // These references are non-null only when this module is itself a
                            // client connection, so only its channels are renumbered. The file's
                            // index-in-parent is replaced by the running count in document order.
                            // Example: three channel elements with indices 4, 7 and 9 become 1, 2
                            // and 3, and map to LinkOk, LinkDisable and xC_IC.
                            if (cClientConnection104 != null || cClientConnection101 != null)
                            {
                                cChannel.ChannelIx = (iChannelCnt++).ToString();
                            }

                            // Like parameters, channels are looked up with this module's own
                            // type-name.
                            SetChannel(cChannel, newNode, sType);
                        }
                    }
                }
            }

            #endregion

            #region Invisible-Properties bestimmen
            // Runs after every parameter and channel of this module has been applied, and after
            // nested modules have finished their own pass, so the check sees the imported values.
            cITreeNode = (ITreeNode)newNode;

            foreach (var itemProp in cITreeNode.Properties)
            {
                // Each property of the node is passed to the node's own check once.
                cITreeNode.CheckPropertyForInvisible(itemProp);
            }
            #endregion
        }

        /// <summary>
        /// Collects a channel's index and its two values. The index comes from index-in-parent. The
        /// values come from the first parameter-list child only, where each parameter's second
        /// attribute picks the field: 1 for the value text and 2 for the auto-declare flag. Other
        /// ids are ignored.
        /// </summary>
        private static CChannel Read_Channel(XmlNode tnMainNode)
        {
            string sId;
            var cChannel = new CChannel();

            foreach (XmlAttribute Attribute in tnMainNode.Attributes)
            {
                // Unlike the module type-name, this attribute name is matched case-sensitively.
                switch (Attribute.Name)
                {
                    case "index-in-parent":
                        cChannel.ChannelIx = Attribute.InnerText;
                        break;
                }
            }


            foreach (XmlNode objNode in tnMainNode.ChildNodes)
            {
                // Other child elements of the channel are ignored.
                if (objNode.Name == "parameter-list")
                {
                    //Alle Parameter des Moduls durchlaufen
                    foreach (XmlNode objPara in objNode.ChildNodes)
                    {
                        // Parameters without attributes are skipped. For the rest, the id is read
                        // by position from the second attribute, not by name, so attribute order
                        // in the file matters.
                        if (objPara.Attributes.Count != 0)
                        {
                            sId = objPara.Attributes[1].InnerText;
                            if (sId == "1")
                            {
                                // The first child node supplies the text. For a plain text value,
                                // that is the text node itself.
                                cChannel.Value = objPara.ChildNodes[0].InnerText;
                            }
                            else if (sId == "2")
                            {
                                // Any text other than exactly 0 counts as true, so 1 and 2 both
                                // give true.
                                cChannel.AutoDeclare = (objPara.ChildNodes[0].InnerText == "0" ? false : true);
                            }
                        }
                    }
                    // Stops after the first parameter-list; further ones in the same channel are
                    // not read.
                    break;
                }
            }
            // Fields without a matching parameter keep their defaults: null for Value and false
            // for AutoDeclare.
            return cChannel;
        }

        /// <summary>
        /// Reads index-in-parent and the text of the first value child of one parameter element.
        /// Missing parts stay empty strings, and an empty value later makes SetParameter leave the
        /// property untouched.
        /// </summary>
        private static CParameter ReadNode_Parameter(XmlNode tnMainNode)
        {
            
            var cParameter = new CParameter();

            string sParaIx = "";
            string sValue = "";

            #region Einlesen Parameter-Tag-Attribute

            foreach (XmlAttribute Attribute in tnMainNode.Attributes)
            {
                // Matched case-sensitively; other attributes of the parameter element are ignored.
                switch (Attribute.Name)
                {
                    case "index-in-parent":
                        sParaIx = Attribute.InnerText;
                        break;
                }

            }

            #endregion

            #region Einlesen Unterknoten

            foreach (XmlNode objNode in tnMainNode.ChildNodes)
            {
                // Only the first value child counts. Its InnerText joins all text below it.
                if (objNode.Name == "value")
                {
                    sValue = objNode.InnerText;
                    break;
                }
            }
            #endregion

            cParameter.Index = sParaIx;
            cParameter.Value = sValue;

            return cParameter;
        }


        private static void SetParameter(CParameter cParameter, TreeNode tnNewNode, string sModuleName)
        {
            ITreeNode cITreeNode = (ITreeNode)tnNewNode;

            // Find returns the first matching row. In the tables as filled, each module type has
            // at most one parameter row per index.
            var cNode = _lModuleList.Find(x => x.ClassName == sModuleName && x.ParameterIx == cParameter.Index);
            if (cNode != null)
            {
                if (cITreeNode != null)
                {
                    // Properties are matched by their XML save name, so the table's ParameterName
                    // must equal gtyXMLSave.sName exactly.
                    var cProp = cITreeNode.Properties.Find(x => x.gtyXMLSave.sName == cNode.ParameterName);

                    if (cProp != null)
                    {
                        // An empty value leaves the property as it was and does not call the
                        // change handler.
                        if (cParameter.Value != "")
                        {
                            // The raw file value is written first; the checks below may overwrite
                            // it.
                            cProp.gtyValue.sValue = cParameter.Value;
                            if (cProp.gsWForm.ToLower() == "combobox")
                            {
                                // EnumIndexIsValid is asked whether the text is a valid entry of
                                // the property's enum type. If it is not, sDefault replaces the
                                // raw value.
                                if (CGlobal.cPropertyModel.EnumIndexIsValid(cProp.gtyValue.sType, cParameter.Value) == false)
                                {
                                    cProp.gtyValue.sValue = cProp.gtyValue.sDefault;
                                }
                            }
                            //Checks
                            if (cProp.gtyValue.sType.ToUpper() == "IP".ToUpper())
                            {
                                //trifft Typ IP zu ?
                                if (Regex.IsMatch(cProp.gtyValue.sValue, @"^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$\b") == false)
                                {
                                    cProp.gtyValue.sValue = "0.0.0.0";
                                }
                            }
                            // The type test ignores case. The comparison of the value itself below
                            // is exact.
                            if (cProp.gtyValue.sType.ToLower() == "bool")
                            {
                                // bool.ToString gives True and False. Any other text, for example
                                // an already written True, is left unchanged.
                                if (cParameter.Value == "1") { cProp.gtyValue.sValue = true.ToString(); }
                                else if (cParameter.Value == "0") { cProp.gtyValue.sValue = false.ToString(); }
                            }
                            //ElreVia ist 1-basierend, wir haben 0-basierend
                            if (cNode.ParameterName == "ComPort" ||
                                cNode.ParameterName == "Baudrate" ||
                                cNode.ParameterName == "Symetry" ||
                                cNode.ParameterName == "AdrLinkLen" ||
                                cNode.ParameterName == "AdrHrkLen"
                                )
                            {
                                // Convert.ToInt32 throws on text that is not a whole number, which
                                // ends the whole import in the catch block of ParseXMLFile.
                                var iI = Convert.ToInt32(cParameter.Value);
                                // Example: a ComPort of 3 in the file is stored as 2, and a value
                                // of 1 becomes 0.
                                iI--;
                                cProp.gtyValue.sValue = iI.ToString();
                            }
                            // Called once, after all adjustments, with null sender and arguments,
                            // so the handler sees the final value.
                            cProp.Event_PropertyChanged(null, null);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Copies a channel's value into the first property of tnNewNode that is named by one of
        /// the rows for this module type and channel index. Several rows may share an index, for
        /// example IV and Quality at 2 on the counter objects. They are tried in table order, and
        /// the loop stops at the first property the node actually has. A VarAutoCreate property
        /// with the same gtyPosition.sHor as the matched property then receives the auto-declare
        /// flag as True or False.
        /// </summary>
        private static void SetChannel(CChannel cChannel, TreeNode tnNewNode, string sModuleName)
        {
            ITreeNode cITreeNode = (ITreeNode)tnNewNode;

            // FindAll rather than Find, because channel indices are not unique within a module
            // type.
            var lNodes = _lChannelList.FindAll(x => x.ClassName == sModuleName && x.ParameterIx == cChannel.ChannelIx);
            // No matching row means the channel is ignored without notice.
            if (lNodes.Count != 0)
            {
                if (cITreeNode != null)
                {
                    foreach (var cNode in lNodes)
                    {
                        // Matched by XML save name, like parameters.
                        var cProp = cITreeNode.Properties.Find(x => x.gtyXMLSave.sName == cNode.ParameterName);

                        if (cProp != null)
                        {
                            // Written without checks, so channel values get none of the enum, IP
                            // or bool adjustments that SetParameter applies.
                            cProp.gtyValue.sValue = cChannel.Value;
                            // The auto-declare flag lives in a separate property, paired with the
                            // channel property through equal gtyPosition.sHor values. If no such
                            // property exists, only the value is written.
                            var cPropAutoDeclare = cITreeNode.Properties.Find(x => x.gtyXMLSave.sName == "VarAutoCreate" && x.gtyPosition.sHor == cProp.gtyPosition.sHor);
                            if (cPropAutoDeclare != null)
                            {
                                // bool.ToString stores the flag as True or False.
                                cPropAutoDeclare.gtyValue.sValue = cChannel.AutoDeclare.ToString();
                            }
                            // Stops after the first row whose property exists, so a later row with
                            // the same index is used only when the earlier ones have no property
                            // on this node.
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Fills the parameter and channel lookup tables. Each call names a module type-name, the
        /// property name on the node, and the index-in-parent under which the file stores that
        /// value. Indices are written as strings because they are compared with attribute text. An
        /// index with no row in a group is ignored on import.
        /// </summary>
        private static void InitRootNodeList()
        {
            #region Configuration Komponente

            #region Parameter
            
            // Configuration module rows. Indices 4, 17 to 26, 29, 32 to 43, 47 and 49 have no row,
            // so parameters with those indices are not imported.
            SetNewModuleListEntry("IEC60870_Konfig", "AfzKurz", "1");
            SetNewModuleListEntry("IEC60870_Konfig", "AfzLang", "2");
            SetNewModuleListEntry("IEC60870_Konfig", "AfzDefault", "3");
            SetNewModuleListEntry("IEC60870_Konfig", "ClockSyncMode", "5");
            SetNewModuleListEntry("IEC60870_Konfig", "Task1Prio", "6");
            SetNewModuleListEntry("IEC60870_Konfig", "Task1Time", "7");
            SetNewModuleListEntry("IEC60870_Konfig", "Task2Prio", "8");
            SetNewModuleListEntry("IEC60870_Konfig", "Task2Time", "9");
            SetNewModuleListEntry("IEC60870_Konfig", "Task3Prio", "10");
            SetNewModuleListEntry("IEC60870_Konfig", "Task3Time", "11");
            SetNewModuleListEntry("IEC60870_Konfig", "Task4Prio", "12");
            SetNewModuleListEntry("IEC60870_Konfig", "Task4Time", "13");
            SetNewModuleListEntry("IEC60870_Konfig", "VarGenMode", "14");
            SetNewModuleListEntry("IEC60870_Konfig", "SPRACHE", "15");
            SetNewModuleListEntry("IEC60870_Konfig", "TARGETTYPE", "16");
            SetNewModuleListEntry("IEC60870_Konfig", "750-640InAdr", "27");
            SetNewModuleListEntry("IEC60870_Konfig", "750-640OutAdr", "28");
            SetNewModuleListEntry("IEC60870_Konfig", "NtpSvrAdr", "30");
            SetNewModuleListEntry("IEC60870_Konfig", "NtpRequResp", "31");
            SetNewModuleListEntry("IEC60870_Konfig", "ClockTimeZone", "44");
            SetNewModuleListEntry("IEC60870_Konfig", "ClockDlsMode", "45");
            SetNewModuleListEntry("IEC60870_Konfig", "ZwSpontanSenden", "46");
            SetNewModuleListEntry("IEC60870_Konfig", "SizeOfMsgBuffer", "48");
            SetNewModuleListEntry("IEC60870_Konfig", "TimeObjectsByGA", "50");

            #endregion

            #region Server101

            // Server101 rows run from 1 to 21 without gaps. ComPort, Baudrate, Symetry, AdrLinkLen
            // and AdrHrkLen among them are decreased by one in SetParameter.
            SetNewModuleListEntry("IEC60870_Server101", "TaskInfoObj", "1");
            SetNewModuleListEntry("IEC60870_Server101", "CountInfoObj", "2");
            SetNewModuleListEntry("IEC60870_Server101", "ComPort", "3");
            SetNewModuleListEntry("IEC60870_Server101", "Baudrate", "4");
            SetNewModuleListEntry("IEC60870_Server101", "Symetry", "5");
            SetNewModuleListEntry("IEC60870_Server101", "AdrLinkLen", "6");
            SetNewModuleListEntry("IEC60870_Server101", "LinkAdr1", "7");
            SetNewModuleListEntry("IEC60870_Server101", "LinkAdr2", "8");
            SetNewModuleListEntry("IEC60870_Server101", "AdrASDULen", "9");
            SetNewModuleListEntry("IEC60870_Server101", "ASDUAdr1", "10");
            SetNewModuleListEntry("IEC60870_Server101", "ASDUAdr2", "11");
            SetNewModuleListEntry("IEC60870_Server101", "AdrHrkLen", "12");
            SetNewModuleListEntry("IEC60870_Server101", "HrkAdr", "13");
            SetNewModuleListEntry("IEC60870_Server101", "FlowControl", "14");
            SetNewModuleListEntry("IEC60870_Server101", "ModemTimePreTime", "15");
            SetNewModuleListEntry("IEC60870_Server101", "ModemTimePostTime", "16");
            SetNewModuleListEntry("IEC60870_Server101", "ModemTimeBreak", "17");
            SetNewModuleListEntry("IEC60870_Server101", "UseModem", "18");
            SetNewModuleListEntry("IEC60870_Server101", "ModemCallNum1", "19");
            SetNewModuleListEntry("IEC60870_Server101", "ModemCallNum2", "20");
            SetNewModuleListEntry("IEC60870_Server101", "ModemCallNum3", "21");

            #endregion

            #region Server104

            // Server104 has four groups of three client rows, spaced four apart. Indices 10, 14
            // and 18 between the groups have no row.
            SetNewModuleListEntry("IEC60870_Server104", "TaskInfoObj", "1");
            SetNewModuleListEntry("IEC60870_Server104", "MaxClients", "2");
            SetNewModuleListEntry("IEC60870_Server104", "HrkAdr", "3");
            SetNewModuleListEntry("IEC60870_Server104", "ASDUAdr1", "4");
            SetNewModuleListEntry("IEC60870_Server104", "ASDUAdr2", "5");
            SetNewModuleListEntry("IEC60870_Server104", "TaskComm", "6");
            SetNewModuleListEntry("IEC60870_Server104", "Client1IP1", "7");
            SetNewModuleListEntry("IEC60870_Server104", "Client1IP2", "8");
            SetNewModuleListEntry("IEC60870_Server104", "Client1IP3", "9");
            SetNewModuleListEntry("IEC60870_Server104", "Client2IP1", "11");
            SetNewModuleListEntry("IEC60870_Server104", "Client2IP2", "12");
            SetNewModuleListEntry("IEC60870_Server104", "Client2IP3", "13");
            SetNewModuleListEntry("IEC60870_Server104", "Client3IP1", "15");
            SetNewModuleListEntry("IEC60870_Server104", "Client3IP2", "16");
            SetNewModuleListEntry("IEC60870_Server104", "Client3IP3", "17");
            SetNewModuleListEntry("IEC60870_Server104", "Client4IP1", "19");
            SetNewModuleListEntry("IEC60870_Server104", "Client4IP2", "20");
            SetNewModuleListEntry("IEC60870_Server104", "Client4IP3", "21");

            #endregion

            #region Client104

            // Client104 imports only these three parameters; higher indices are dropped.
            SetNewModuleListEntry("IEC60870_Client104", "TaskInfoObj", "1");
            SetNewModuleListEntry("IEC60870_Client104", "IntervalClockSync", "2");
            SetNewModuleListEntry("IEC60870_Client104", "IntervalCntCheck", "3");

            #endregion

            #region ClientConnection104

            // ClientConnection104 has no row for index 7, so that parameter is skipped.
            SetNewModuleListEntry("IEC60870_ClientConnection104", "ServerIP", "1");
            SetNewModuleListEntry("IEC60870_ClientConnection104", "HrkAdr", "2");
            SetNewModuleListEntry("IEC60870_ClientConnection104", "ASDUAdr1", "3");
            SetNewModuleListEntry("IEC60870_ClientConnection104", "ASDUAdr2", "4");
            SetNewModuleListEntry("IEC60870_ClientConnection104", "IntervalClockSync", "5");
            SetNewModuleListEntry("IEC60870_ClientConnection104", "IntervalCntCheck", "6");
            SetNewModuleListEntry("IEC60870_ClientConnection104", "CounterQueryMode", "8");

            // Connection channels are renumbered by document order in ReadNode_Module before this
            // lookup, so the first five channel elements of a connection fill these five rows
            // whatever their indices in the file.
            SetNewChannelListEntry("IEC60870_ClientConnection104", "LinkOk", "1");
            SetNewChannelListEntry("IEC60870_ClientConnection104", "LinkDisable", "2");
            SetNewChannelListEntry("IEC60870_ClientConnection104", "xC_IC", "3");
            SetNewChannelListEntry("IEC60870_ClientConnection104", "xC_CI", "4");
            SetNewChannelListEntry("IEC60870_ClientConnection104", "xC_CS", "5");
            #endregion

            #region Client101
            
            // Client101 includes the five names that SetParameter shifts down by one, at indices
            // 2, 3, 5, 7 and 9 here.
            SetNewModuleListEntry("IEC60870_Client101", "TaskInfoObj", "1");
            SetNewModuleListEntry("IEC60870_Client101", "ComPort", "2");
            SetNewModuleListEntry("IEC60870_Client101", "Baudrate", "3");
            SetNewModuleListEntry("IEC60870_Client101", "FlowControl", "4");
            SetNewModuleListEntry("IEC60870_Client101", "Symetry", "5");
            SetNewModuleListEntry("IEC60870_Client101", "CountInfoObj", "6");
            SetNewModuleListEntry("IEC60870_Client101", "AdrLinkLen", "7");
            SetNewModuleListEntry("IEC60870_Client101", "AdrASDULen", "8");
            SetNewModuleListEntry("IEC60870_Client101", "AdrHrkLen", "9");
            SetNewModuleListEntry("IEC60870_Client101", "IntervalClockSync", "10");
            SetNewModuleListEntry("IEC60870_Client101", "IntervalCntCheck", "11");
            SetNewModuleListEntry("IEC60870_Client101", "ModemTimePreTime", "12");
            SetNewModuleListEntry("IEC60870_Client101", "ModemTimePostTime", "13");
            SetNewModuleListEntry("IEC60870_Client101", "ModemTimeBreak", "14");

            #endregion

            #region ClientConnection101

            // ClientConnection101 has no row for index 9.
            SetNewModuleListEntry("IEC60870_ClientConnection101", "LinkAdr1", "1");
            SetNewModuleListEntry("IEC60870_ClientConnection101", "LinkAdr2", "2");
            SetNewModuleListEntry("IEC60870_ClientConnection101", "ASDUAdr1", "3");
            SetNewModuleListEntry("IEC60870_ClientConnection101", "ASDUAdr2", "4");
            SetNewModuleListEntry("IEC60870_ClientConnection101", "HrkAdr", "5");
            SetNewModuleListEntry("IEC60870_ClientConnection101", "CallInterval", "6");
            SetNewModuleListEntry("IEC60870_ClientConnection101", "IntervalClockSync", "7");
            SetNewModuleListEntry("IEC60870_ClientConnection101", "IntervalCntCheck", "8");
            SetNewModuleListEntry("IEC60870_ClientConnection101", "CounterQueryMode", "10");
            
            // Same renumbered channel rows as ClientConnection104.
            SetNewChannelListEntry("IEC60870_ClientConnection101", "LinkOk", "1");
            SetNewChannelListEntry("IEC60870_ClientConnection101", "LinkDisable", "2");
            SetNewChannelListEntry("IEC60870_ClientConnection101", "xC_IC", "3");
            SetNewChannelListEntry("IEC60870_ClientConnection101", "xC_CI", "4");
            SetNewChannelListEntry("IEC60870_ClientConnection101", "xC_CS", "5");
            #endregion

            #endregion

            #region Info-Objekte
            
            #region Monitoring Direction

            #region SPI

            // Information objects are keyed by the type-names listed in InitIobjCompareList. The
            // three types of this group, 01, 02 and 30, share identical rows.
            SetNewModuleListEntry("IEC60870ServerInfObj_01", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_01", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_01", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_01", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_01", "LinkFailure", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_01", "AlarmModem_SPI", "6");
            // Channel rows for this group are numbered 1 to 5.
            SetNewChannelListEntry("IEC60870ServerInfObj_01", "SPI", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_01", "BL", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_01", "SB", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_01", "NT", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_01", "IV", "5");

            // Same rows as type 01.
            SetNewModuleListEntry("IEC60870ServerInfObj_02", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_02", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_02", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_02", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_02", "LinkFailure", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_02", "AlarmModem_SPI", "6");
            SetNewChannelListEntry("IEC60870ServerInfObj_02", "SPI", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_02", "BL", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_02", "SB", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_02", "NT", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_02", "IV", "5");

            // Same rows as type 01.
            SetNewModuleListEntry("IEC60870ServerInfObj_30", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_30", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_30", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_30", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_30", "LinkFailure", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_30", "AlarmModem_SPI", "6");
            SetNewChannelListEntry("IEC60870ServerInfObj_30", "SPI", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_30", "BL", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_30", "SB", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_30", "NT", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_30", "IV", "5");

            #endregion

            #region DPI

            // This group has two value channels at 1 and 2, which moves the remaining channels to
            // 3 through 6.
            SetNewModuleListEntry("IEC60870ServerInfObj_03", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_03", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_03", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_03", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_03", "LinkFailure", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_03", "AlarmModem_DPI", "6");
            SetNewChannelListEntry("IEC60870ServerInfObj_03", "DPI1", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_03", "DPI2", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_03", "BL", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_03", "SB", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_03", "NT", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_03", "IV", "6");

            // Same rows as type 03.
            SetNewModuleListEntry("IEC60870ServerInfObj_04", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_04", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_04", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_04", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_04", "LinkFailure", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_04", "AlarmModem_DPI", "6");
            SetNewChannelListEntry("IEC60870ServerInfObj_04", "DPI1", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_04", "DPI2", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_04", "BL", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_04", "SB", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_04", "NT", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_04", "IV", "6");

            // Same rows as type 03.
            SetNewModuleListEntry("IEC60870ServerInfObj_31", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_31", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_31", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_31", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_31", "LinkFailure", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_31", "AlarmModem_DPI", "6");
            SetNewChannelListEntry("IEC60870ServerInfObj_31", "DPI1", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_31", "DPI2", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_31", "BL", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_31", "SB", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_31", "NT", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_31", "IV", "6");

            #endregion

            #region VTI 8Bit

            // Same parameter layout as the single-point group, with six channels.
            SetNewModuleListEntry("IEC60870ServerInfObj_05", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_05", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_05", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_05", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_05", "LinkFailure", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_05", "AlarmModem_VTI", "6");
            SetNewChannelListEntry("IEC60870ServerInfObj_05", "VTI", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_05", "OV", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_05", "BL", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_05", "SB", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_05", "NT", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_05", "IV", "6");

            // Same rows as type 05.
            SetNewModuleListEntry("IEC60870ServerInfObj_06", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_06", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_06", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_06", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_06", "LinkFailure", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_06", "AlarmModem_VTI", "6");
            SetNewChannelListEntry("IEC60870ServerInfObj_06", "VTI", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_06", "OV", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_06", "BL", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_06", "SB", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_06", "NT", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_06", "IV", "6");

            // Same rows as type 05.
            SetNewModuleListEntry("IEC60870ServerInfObj_32", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_32", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_32", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_32", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_32", "LinkFailure", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_32", "AlarmModem_VTI", "6");
            SetNewChannelListEntry("IEC60870ServerInfObj_32", "VTI", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_32", "OV", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_32", "BL", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_32", "SB", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_32", "NT", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_32", "IV", "6");

            #endregion

            #region BSI

            // Same shape as the group above, with BSI as channel 1.
            SetNewModuleListEntry("IEC60870ServerInfObj_07", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_07", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_07", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_07", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_07", "LinkFailure", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_07", "AlarmModem_BSI", "6");
            SetNewChannelListEntry("IEC60870ServerInfObj_07", "BSI", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_07", "OV", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_07", "BL", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_07", "SB", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_07", "NT", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_07", "IV", "6");

            // Same rows as type 07.
            SetNewModuleListEntry("IEC60870ServerInfObj_08", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_08", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_08", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_08", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_08", "LinkFailure", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_08", "AlarmModem_BSI", "6");
            SetNewChannelListEntry("IEC60870ServerInfObj_08", "BSI", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_08", "OV", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_08", "BL", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_08", "SB", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_08", "NT", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_08", "IV", "6");

            // Same rows as type 07.
            SetNewModuleListEntry("IEC60870ServerInfObj_33", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_33", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_33", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_33", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_33", "LinkFailure", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_33", "AlarmModem_BSI", "6");
            SetNewChannelListEntry("IEC60870ServerInfObj_33", "BSI", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_33", "OV", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_33", "BL", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_33", "SB", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_33", "NT", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_33", "IV", "6");

            #endregion

            #region NVA

            // Parameters 5 to 8 add offset, divisor and hysteresis. Indices 9 to 12 have no row,
            // and the alarm row sits at 13.
            SetNewModuleListEntry("IEC60870ServerInfObj_09", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_09", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_09", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_09", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_09", "NormierungOffset", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_09", "NormierungDivisor", "6");
            SetNewModuleListEntry("IEC60870ServerInfObj_09", "Hysterese", "7");
            SetNewModuleListEntry("IEC60870ServerInfObj_09", "LinkFailure", "8");
            SetNewModuleListEntry("IEC60870ServerInfObj_09", "AlarmModem_NVA", "13");
            SetNewChannelListEntry("IEC60870ServerInfObj_09", "NVA_INT", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_09", "OV", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_09", "BL", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_09", "SB", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_09", "NT", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_09", "IV", "6");

            // Same rows as type 09.
            SetNewModuleListEntry("IEC60870ServerInfObj_10", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_10", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_10", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_10", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_10", "NormierungOffset", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_10", "NormierungDivisor", "6");
            SetNewModuleListEntry("IEC60870ServerInfObj_10", "Hysterese", "7");
            SetNewModuleListEntry("IEC60870ServerInfObj_10", "LinkFailure", "8");
            SetNewModuleListEntry("IEC60870ServerInfObj_10", "AlarmModem_NVA", "13");
            SetNewChannelListEntry("IEC60870ServerInfObj_10", "NVA_INT", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_10", "OV", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_10", "BL", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_10", "SB", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_10", "NT", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_10", "IV", "6");

            // Same rows as type 09.
            SetNewModuleListEntry("IEC60870ServerInfObj_34", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_34", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_34", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_34", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_34", "NormierungOffset", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_34", "NormierungDivisor", "6");
            SetNewModuleListEntry("IEC60870ServerInfObj_34", "Hysterese", "7");
            SetNewModuleListEntry("IEC60870ServerInfObj_34", "LinkFailure", "8");
            SetNewModuleListEntry("IEC60870ServerInfObj_34", "AlarmModem_NVA", "13");
            SetNewChannelListEntry("IEC60870ServerInfObj_34", "NVA_INT", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_34", "OV", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_34", "BL", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_34", "SB", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_34", "NT", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_34", "IV", "6");

            #endregion

            #region SVA

            // Same layout as the group above, with scaling names at 5 and 6 and the alarm row
            // again at 13.
            SetNewModuleListEntry("IEC60870ServerInfObj_11", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_11", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_11", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_11", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_11", "SkalierungOffset", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_11", "SkalierungDivisor", "6");
            SetNewModuleListEntry("IEC60870ServerInfObj_11", "Hysterese", "7");
            SetNewModuleListEntry("IEC60870ServerInfObj_11", "LinkFailure", "8");
            SetNewModuleListEntry("IEC60870ServerInfObj_11", "AlarmModem_SVA", "13");
            SetNewChannelListEntry("IEC60870ServerInfObj_11", "SVA", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_11", "OV", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_11", "BL", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_11", "SB", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_11", "NT", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_11", "IV", "6");

            // Same rows as type 11.
            SetNewModuleListEntry("IEC60870ServerInfObj_12", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_12", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_12", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_12", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_12", "SkalierungOffset", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_12", "SkalierungDivisor", "6");
            SetNewModuleListEntry("IEC60870ServerInfObj_12", "Hysterese", "7");
            SetNewModuleListEntry("IEC60870ServerInfObj_12", "LinkFailure", "8");
            SetNewModuleListEntry("IEC60870ServerInfObj_12", "AlarmModem_SVA", "13");
            SetNewChannelListEntry("IEC60870ServerInfObj_12", "SVA", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_12", "OV", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_12", "BL", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_12", "SB", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_12", "NT", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_12", "IV", "6");

            // Same rows as type 11.
            SetNewModuleListEntry("IEC60870ServerInfObj_35", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_35", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_35", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_35", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_35", "SkalierungOffset", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_35", "SkalierungDivisor", "6");
            SetNewModuleListEntry("IEC60870ServerInfObj_35", "Hysterese", "7");
            SetNewModuleListEntry("IEC60870ServerInfObj_35", "LinkFailure", "8");
            SetNewModuleListEntry("IEC60870ServerInfObj_35", "AlarmModem_SVA", "13");
            SetNewChannelListEntry("IEC60870ServerInfObj_35", "SVA", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_35", "OV", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_35", "BL", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_35", "SB", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_35", "NT", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_35", "IV", "6");

            #endregion

            #region FVA

            // Same layout as the two groups above, but the alarm row sits at 9 instead of 13.
            SetNewModuleListEntry("IEC60870ServerInfObj_13", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_13", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_13", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_13", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_13", "RealOffset", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_13", "RealFaktor", "6");
            SetNewModuleListEntry("IEC60870ServerInfObj_13", "HystereseReal", "7");
            SetNewModuleListEntry("IEC60870ServerInfObj_13", "LinkFailure", "8"); 
            SetNewModuleListEntry("IEC60870ServerInfObj_13", "AlarmModem_FVA", "9");
            SetNewChannelListEntry("IEC60870ServerInfObj_13", "IEE754", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_13", "OV", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_13", "BL", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_13", "SB", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_13", "NT", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_13", "IV", "6");

            // Same rows as type 13.
            SetNewModuleListEntry("IEC60870ServerInfObj_14", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_14", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_14", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_14", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_14", "RealOffset", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_14", "RealFaktor", "6");
            SetNewModuleListEntry("IEC60870ServerInfObj_14", "HystereseReal", "7");
            SetNewModuleListEntry("IEC60870ServerInfObj_14", "LinkFailure", "8"); 
            SetNewModuleListEntry("IEC60870ServerInfObj_14", "AlarmModem_FVA", "9");
            SetNewChannelListEntry("IEC60870ServerInfObj_14", "IEE754", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_14", "OV", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_14", "BL", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_14", "SB", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_14", "NT", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_14", "IV", "6");

            // Same rows as type 13.
            SetNewModuleListEntry("IEC60870ServerInfObj_36", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_36", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_36", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_36", "RepeatTime", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_36", "RealOffset", "5");
            SetNewModuleListEntry("IEC60870ServerInfObj_36", "RealFaktor", "6");
            SetNewModuleListEntry("IEC60870ServerInfObj_36", "HystereseReal", "7");
            SetNewModuleListEntry("IEC60870ServerInfObj_36", "LinkFailure", "8"); 
            SetNewModuleListEntry("IEC60870ServerInfObj_36", "AlarmModem_FVA", "9");
            SetNewChannelListEntry("IEC60870ServerInfObj_36", "IEE754", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_36", "OV", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_36", "BL", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_36", "SB", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_36", "NT", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_36", "IV", "6");
            #endregion

            #region BCR


            // Counter objects have five parameter rows and no repeat or alarm row.
            SetNewModuleListEntry("IEC60870ServerInfObj_15", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_15", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_15", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_15", "CounterInterval", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_15", "LinkFailure", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_15", "BCR", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_15", "IV", "2");
            // Shares index 2 with IV. SetChannel tries IV first and uses Quality only when the
            // node has no IV property.
            SetNewChannelListEntry("IEC60870ServerInfObj_15", "Quality", "2");

            // Same rows as type 15, including the shared channel index 2.
            SetNewModuleListEntry("IEC60870ServerInfObj_16", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_16", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_16", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_16", "CounterInterval", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_16", "LinkFailure", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_16", "BCR", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_16", "IV", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_16", "Quality", "2");

            // Same rows as type 15.
            SetNewModuleListEntry("IEC60870ServerInfObj_37", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_37", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_37", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_37", "CounterInterval", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_37", "LinkFailure", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_37", "BCR", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_37", "IV", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_37", "Quality", "2");
            #endregion
            #endregion

            #region Control Direction

            #region SCS

            // Control-direction objects have no repeat, link-failure or alarm rows.
            SetNewModuleListEntry("IEC60870ServerInfObj_45", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_45", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_45", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_45", "ElapsedTime", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_45", "SCS", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_45", "Execute", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_45", "NewValue", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_45", "HrkAdrClient", "4");

            // The second type of each pair adds a Timestamp channel, which pushes HrkAdrClient one
            // index higher: 5 here instead of 4.
            SetNewModuleListEntry("IEC60870ServerInfObj_58", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_58", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_58", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_58", "ElapsedTime", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_58", "SCS", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_58", "Execute", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_58", "NewValue", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_58", "Timestamp", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_58", "HrkAdrClient", "5");

            #endregion

            #region DCS

            // Channel rows 1 and 2 are listed twice below, under two names each.
            SetNewModuleListEntry("IEC60870ServerInfObj_46", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_46", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_46", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_46", "ElapsedTime", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_46", "DCS0", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_46", "DCS1", "2");
            // DPI1 and DPI2 reuse indices 1 and 2 of DCS0 and DCS1. SetChannel tries DCS0 and DCS1
            // first and uses these rows only when the node lacks those properties.
            SetNewChannelListEntry("IEC60870ServerInfObj_46", "DPI1", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_46", "DPI2", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_46", "Execute", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_46", "NewValue", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_46", "HrkAdrClient", "5");

            // Same rows as type 46, plus Timestamp at 5.
            SetNewModuleListEntry("IEC60870ServerInfObj_59", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_59", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_59", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_59", "ElapsedTime", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_59", "DCS0", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_59", "DCS1", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_59", "DPI1", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_59", "DPI2", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_59", "Execute", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_59", "NewValue", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_59", "Timestamp", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_59", "HrkAdrClient", "6");

            #endregion

            #region RCS

            // Two command channels at 1 and 2, then Execute, NewValue and HrkAdrClient.
            SetNewModuleListEntry("IEC60870ServerInfObj_47", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_47", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_47", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_47", "ElapsedTime", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_47", "RCdec", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_47", "RCinc", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_47", "Execute", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_47", "NewValue", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_47", "HrkAdrClient", "5");

            // Same rows as type 47, plus Timestamp at 5.
            SetNewModuleListEntry("IEC60870ServerInfObj_60", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_60", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_60", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_60", "ElapsedTime", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_60", "RCdec", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_60", "RCinc", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_60", "Execute", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_60", "NewValue", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_60", "Timestamp", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_60", "HrkAdrClient", "6");

            #endregion

            #region NVA

            // Two parameter rows beyond the address parts, at 4 and 5.
            SetNewModuleListEntry("IEC60870ServerInfObj_48", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_48", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_48", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_48", "NormierungOffset", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_48", "NormierungDivisor", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_48", "NVA_INT", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_48", "Execute", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_48", "NewValue", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_48", "HrkAdrClient", "4");

            // Same rows as type 48, plus Timestamp at 4.
            SetNewModuleListEntry("IEC60870ServerInfObj_61", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_61", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_61", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_61", "NormierungOffset", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_61", "NormierungDivisor", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_61", "NVA_INT", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_61", "Execute", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_61", "NewValue", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_61", "Timestamp", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_61", "HrkAdrClient", "5");

            #endregion

            #region SVA

            // Same layout as type 48, with scaling names.
            SetNewModuleListEntry("IEC60870ServerInfObj_49", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_49", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_49", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_49", "SkalierungOffset", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_49", "SkalierungDivisor", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_49", "SVA", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_49", "Execute", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_49", "NewValue", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_49", "HrkAdrClient", "4");

            // Same rows as type 49, plus Timestamp at 4.
            SetNewModuleListEntry("IEC60870ServerInfObj_62", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_62", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_62", "InfoObjAdr3", "3");
            SetNewModuleListEntry("IEC60870ServerInfObj_62", "SkalierungOffset", "4");
            SetNewModuleListEntry("IEC60870ServerInfObj_62", "SkalierungDivisor", "5");
            SetNewChannelListEntry("IEC60870ServerInfObj_62", "SVA", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_62", "Execute", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_62", "NewValue", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_62", "Timestamp", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_62", "HrkAdrClient", "5");

            #endregion

            #region FVA

            // Only the three address parts are imported as parameters for this type.
            SetNewModuleListEntry("IEC60870ServerInfObj_50", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_50", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_50", "InfoObjAdr3", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_50", "IEE754", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_50", "Execute", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_50", "NewValue", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_50", "HrkAdrClient", "4");

            // Same rows as type 50, plus Timestamp at 4.
            SetNewModuleListEntry("IEC60870ServerInfObj_63", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_63", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_63", "InfoObjAdr3", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_63", "IEE754", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_63", "Execute", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_63", "NewValue", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_63", "Timestamp", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_63", "HrkAdrClient", "5");
            #endregion

            #region BSI

            // Only the three address parts are imported as parameters here as well.
            SetNewModuleListEntry("IEC60870ServerInfObj_51", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_51", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_51", "InfoObjAdr3", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_51", "BSI", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_51", "Execute", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_51", "NewValue", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_51", "HrkAdrClient", "4");

            // Same rows as type 51, plus Timestamp at 4.
            SetNewModuleListEntry("IEC60870ServerInfObj_64", "InfoObjAdr1", "1");
            SetNewModuleListEntry("IEC60870ServerInfObj_64", "InfoObjAdr2", "2");
            SetNewModuleListEntry("IEC60870ServerInfObj_64", "InfoObjAdr3", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_64", "BSI", "1");
            SetNewChannelListEntry("IEC60870ServerInfObj_64", "Execute", "2");
            SetNewChannelListEntry("IEC60870ServerInfObj_64", "NewValue", "3");
            SetNewChannelListEntry("IEC60870ServerInfObj_64", "Timestamp", "4");
            SetNewChannelListEntry("IEC60870ServerInfObj_64", "HrkAdrClient", "5");

            #endregion

            #endregion

            #endregion
        }
        /// <summary>
        /// Fills the table that turns an information-object type-name into the object name for the
        /// node constructors. Only types listed here are built by the default branch of
        /// ReadNode_Module. Any other type makes the importer skip the element together with
        /// everything below it.
        /// </summary>
        private static void InitIobjCompareList()
        {
            #region xml ObjectName must much a node from elrevia !!
            // The first argument is the name handed to the node constructors, and the second is
            // the type-name searched by GetObjectName. A type-name listed twice would resolve to
            // its first entry.
            _lIobjCompareList.Add(new CIObjNameCompare("IObj01M_SP_NA", "IEC60870ServerInfObj_01"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj02M_SP_TA", "IEC60870ServerInfObj_02"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj03M_DP_NA", "IEC60870ServerInfObj_03"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj04M_DP_TA", "IEC60870ServerInfObj_04"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj05M_ST_NA", "IEC60870ServerInfObj_05"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj06M_ST_TA", "IEC60870ServerInfObj_06"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj07M_BO_NA", "IEC60870ServerInfObj_07"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj08M_BO_TA", "IEC60870ServerInfObj_08"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj09M_ME_NA", "IEC60870ServerInfObj_09"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj10M_ME_TA", "IEC60870ServerInfObj_10"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj11M_ME_NB", "IEC60870ServerInfObj_11"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj12M_ME_TB", "IEC60870ServerInfObj_12"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj13M_ME_NC", "IEC60870ServerInfObj_13"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj14M_ME_TC", "IEC60870ServerInfObj_14"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj15M_IT_NA", "IEC60870ServerInfObj_15"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj16M_IT_TA", "IEC60870ServerInfObj_16"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj30M_SP_TB", "IEC60870ServerInfObj_30"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj31M_DP_TB", "IEC60870ServerInfObj_31"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj32M_ST_TB", "IEC60870ServerInfObj_32"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj33M_BO_TB", "IEC60870ServerInfObj_33"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj34M_ME_TD", "IEC60870ServerInfObj_34"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj35M_ME_TE", "IEC60870ServerInfObj_35"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj36M_ME_TF", "IEC60870ServerInfObj_36"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj37M_IT_TB", "IEC60870ServerInfObj_37"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj45C_SC_NA", "IEC60870ServerInfObj_45"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj46C_DC_NA", "IEC60870ServerInfObj_46"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj47C_RC_NA", "IEC60870ServerInfObj_47"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj48C_SE_NA", "IEC60870ServerInfObj_48"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj49C_SE_NB", "IEC60870ServerInfObj_49"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj50C_SE_NC", "IEC60870ServerInfObj_50"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj51C_BO_NA", "IEC60870ServerInfObj_51"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj58C_SC_TA", "IEC60870ServerInfObj_58"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj59C_DC_TA", "IEC60870ServerInfObj_59"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj60C_RC_TA", "IEC60870ServerInfObj_60"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj61C_SE_TA", "IEC60870ServerInfObj_61"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj62C_SE_TB", "IEC60870ServerInfObj_62"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj63C_SE_TC", "IEC60870ServerInfObj_63"));
            _lIobjCompareList.Add(new CIObjNameCompare("IObj64C_BO_TA", "IEC60870ServerInfObj_64"));

            // The 126 type has a name but no rows in the parameter or channel tables, so its nodes
            // are created but receive no imported values.
            _lIobjCompareList.Add(new CIObjNameCompare("IObj126_DR_TA", "IEC60870ServerInfObj_126"));

            // Same as above: the node is created, but no parameter or channel rows exist for this
            // type.
            _lIobjCompareList.Add(new CIObjNameCompare("IObjPrivateC", "IEC60870ServerInfObj_C"));

            #endregion
        }


        /// <summary>
        /// Appends one parameter row without checking for duplicates, so for a given type and index
        /// the first row added is the one SetParameter finds.
        /// </summary>
        private static void SetNewModuleListEntry(string sClassName, string sParameterName, string sParmeterIx)
        {
            CElreViaRootNode cElreViaRootNode = new CElreViaRootNode
            {
                ClassName = sClassName,
                ParameterIx = sParmeterIx,
                ParameterName = sParameterName
            };
            // Row order follows call order in InitRootNodeList, which is the order Find walks.
            _lModuleList.Add(cElreViaRootNode);
        }

        /// <summary>
        /// Same row shape as the parameter entries, but stored in the channel table. Duplicate
        /// indices are allowed there and are resolved by SetChannel in insertion order.
        /// </summary>
        private static void SetNewChannelListEntry(string sClassName, string sParameterName, string sParmeterIx)
        {
            CElreViaRootNode cElreViaRootNode = new CElreViaRootNode
            {
                ClassName = sClassName,
                ParameterIx = sParmeterIx,
                ParameterName = sParameterName
            };
            // Insertion order decides which of several rows sharing an index SetChannel tries
            // first.
            _lChannelList.Add(cElreViaRootNode);
        }

        /// <summary>
        /// Returns the object name for a module type-name, or an empty string when the type is not
        /// in the compare list. ReadNode_Module treats the empty result as a signal to skip the
        /// element. The lookup is an exact, case-sensitive match that stops at the first entry
        /// found.
        /// </summary>
        private static string GetObjectName(string sElreViaTreeName)
        {
            string sName = "";
            // Searches by the file's type-name, not by the object name.
            var cIObjNoameCompare = _lIobjCompareList.Find(x => x.NameElreViaNode == sElreViaTreeName);
            if (cIObjNoameCompare != null)
            {
                sName = cIObjNoameCompare.NameStandard;
            }
            return sName;
        }

        #endregion
    }
}
