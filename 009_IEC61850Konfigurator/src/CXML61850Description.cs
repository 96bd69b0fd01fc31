/*
 * Holds an in-memory catalogue of IEC 61850 logical nodes, common data classes, structure classes,
 * enums, basic types and functional constraints in static lists, fills it from XML and writes it
 * back out. ReadXMLFile replaces every list, parses the embedded device description through
 * ReadNewXMLFile, then merges an optional custom description file through ReadCDC, ReadLogicalNode
 * and ReadEnum. As a last step it links each data object to its class by name and edition. Lookups
 * such as GetLogicalNode and GetCDC filter the shared lists by the edition and norm held in
 * CGlobal. SaveXMLFile writes the lists grouped by edition and leaves out entries that also exist
 * in a template node or in the StandartAttributes class, because the readers copy those back in on
 * load.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Xml;

namespace IEC61850Konfigurator
{
    public static class CXML61850Description
    {
        /// <summary>
        /// Stored as its integer value in the ValueAccess element of the XML, so these numbers are
        /// part of the file format.
        /// </summary>
        public enum ENUM_VALUE_ACCESS
        {
            NO=0,
            ONLY_INIT=2,
            ACCESSTYPE=3
        } ;

        /// <summary>
        /// Describes a logical node. The constructor defaults stay in place for any element the XML
        /// omits, and Edition and Norm also decide which template node is found.
        /// </summary>
        public class CdesLogicalNode
        {
            public string Name { get; set; }
            public string Edition { get; set; }
            public string Norm { get; set; }
            public string Group { get; set; }
            public string FullName { get; set; }
            public bool Enable { get; set; }
            public string Option { get; set; }
            public string TemplateCDC { get; set; }
            /// <summary>
            /// May hold data object instances shared with a template node, so changing one of them
            /// affects every node that took it from that template.
            /// </summary>
            public List<CdesDataObject> DataObjects { get; set; }

            public CdesLogicalNode()
            {
                DataObjects = new List<CdesDataObject>();
                Edition = "E2";
                Norm = "IEC61850-7-420";
                Option = "O";
                TemplateCDC = "StandartTemplate";
            }
        }

        /// <summary>
        /// A data object of a logical node. The XML holds only CDCName, and CDC is resolved from it
        /// at the end of ReadXMLFile.
        /// </summary>
        public class CdesDataObject
        {
            public string Name { get; set; }
            public string Description { get; set; }
            public string CDCName { get; set; }
            public CdesCommonDataClass CDC { get; set; }
            public string Option { get; set; }
            /// <summary>
            /// Position within the node, numbered from 1 by the readers and continuing after
            /// entries taken from a template.
            /// </summary>
            public int Index { get; set; }
            public bool IsInstantiatable { get; set; }
            public CdesDataObject()
            {
                Name = "";
                CDCName = "";
                Option = "";
                CDC = null;
                Index = 0;
            }
        }

        /// <summary>
        /// Used both for common data classes and for structure classes, which are kept in separate
        /// lists.
        /// </summary>
        public class CdesCommonDataClass
        {
            public string Name { get; set; }
            public string Edition { get; set; }
            public string Norm { get; set; }
            /// <summary>
            /// Names only. The matching attribute objects, when they are found in the
            /// StandartAttributes class, are added to Attributes.
            /// </summary>
            public List<CdesStandartAttribut> StandartAttributes { get; set; }
            public List<CdesDataAttribute> Attributes { get; set; }

            public CdesCommonDataClass()
            {
                StandartAttributes = new List<CdesStandartAttribut>();
                Attributes = new List<CdesDataAttribute>();
                Edition = "E2";
                Norm = "IEC61850-7-4";
            }
        }

        public class CdesDataAttribute
        {
            public string Name { get; set; }
            public string AttributeType { get; set; }//Basic AttributTyp or Struct Attribute (CDC)
            public string AttributeAltType { get; set; }//for example: INT16 INT16U : Type=INT16 and AltType=INT16U
            public string FC { get; set; }
            public string TriggerOption { get; set; }
            public string ValueRange { get; set; }
            public string Option { get; set; }
            public ENUM_VALUE_ACCESS ValueAccess { get; set; } // NO,Only INIT,ChangeType
            public string AccessTypInit { get; set; }
            public string AccessTypInfo { get; set; } // RW RO e.g. * Config Check Manual Dynamic
            public string InitValue { get; set; }
            /// <summary>
            /// Zero-based position within a run of consecutive attributes that share the same FC,
            /// as counted by the readers.
            /// </summary>
            public int Index { get; set; }
            public CdesDataAttribute()
            {
                ValueAccess = ENUM_VALUE_ACCESS.ACCESSTYPE;
                AccessTypInfo = "RW";
            }
        }

        /// <summary>
        /// Wraps one attribute name from a StandartAttributes list.
        /// </summary>
        public class CdesStandartAttribut
        {
            public string Attribute{ get; set;}
            public CdesStandartAttribut(string sAttribute)
            {
                Attribute = sAttribute;
            }
            public CdesStandartAttribut()
            { 
            }
        }

        public class CdesEnum
        {
            public string Name{ get; set;}
            public List<CdesEnumEntry> EnumList { get; set; }
            public CdesEnum()
            {
                EnumList = new List<CdesEnumEntry>();
            }
        }
        public class CdesEnumEntry
        {
            /// <summary>
            /// Read from the ord attribute and written back as ord.
            /// </summary>
            public int ID{ get; set;}
            public string Value{ get; set;}
        }

        public class CdesFunctionalConstraint
        {
            /// <summary>
            /// The constraint code. SaveXMLFile uses it as an XML element name, so it must be a
            /// valid XML name.
            /// </summary>
            public string FC { get; set; }
            public string Description { get; set; }
            public string Edition { get; set; }
         
        }

        /// <summary>
        /// Shared state of the whole program. ReadXMLFile replaces these lists, the Get methods
        /// search them and SaveXMLFile writes them.
        /// </summary>
        public static List<CdesLogicalNode> LogicalNodeList = new List<CdesLogicalNode>();
        public static List<CdesCommonDataClass> CommonDataClassList = new List<CdesCommonDataClass>();
        public static List<CdesCommonDataClass> CDCStructList = new List<CdesCommonDataClass>();
        public static List<CdesEnum> EnumList = new List<CdesEnum>();
        /// <summary>
        /// Holds XML element names read from the BasicTypes section.
        /// </summary>
        public static List<string> BasicTypList = new List<string>();
        public static List<CdesFunctionalConstraint> FCList = new List<CdesFunctionalConstraint>();

        public static bool SaveXMLFile(string sPath)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = System.Text.Encoding.UTF8;
            settings.Indent = true;
            // Each per-edition section is written once for each of these two editions, so entries
            // with any other Edition value are not saved.
            string[] sEditionList = { "E1", "E2" };
            // Settings give UTF-8, indented output. XmlWriter.Create overwrites an existing file
            // at sPath.
            XmlWriter xmlWriter = XmlWriter.Create(sPath, settings);
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("IEC61850");
            // ReadXMLFile only parses a description whose Version text starts with V2, which this
            // value meets.
            xmlWriter.WriteElementString("Version", "V2.0.0");
         
            //Write LogicalNodes
            foreach (string sEdition in sEditionList)
            {
                    xmlWriter.WriteStartElement("LogicalNodes");
                    xmlWriter.WriteStartAttribute("Edition");
                    xmlWriter.WriteValue(sEdition);
                    xmlWriter.WriteEndAttribute();
                    List<CdesLogicalNode> cLNs;
                    // Nodes are written in list order, filtered to the edition of the current
                    // section.
                    cLNs = LogicalNodeList.FindAll(x => x.Edition == sEdition);
                    if (cLNs != null)
                    {
                        foreach (CdesLogicalNode cLN in cLNs)
                        {
                            xmlWriter.WriteStartElement("LogicalNode");
                            xmlWriter.WriteStartAttribute("Name");
                            xmlWriter.WriteValue(cLN.Name);
                            xmlWriter.WriteStartAttribute("Norm");
                            xmlWriter.WriteValue(cLN.Norm);
                            xmlWriter.WriteEndAttribute();
                            xmlWriter.WriteElementString("FullName", cLN.FullName);
                            xmlWriter.WriteElementString("DataGroup", cLN.Group);
                            // Enable is stored as 1 or 0, which matches the Convert.ToInt16 and
                            // then Convert.ToBoolean parse on load.
                            xmlWriter.WriteElementString("Enable", Convert.ToInt16(cLN.Enable).ToString());
                            xmlWriter.WriteElementString("Option", cLN.Option);
                            xmlWriter.WriteElementString("Edition", cLN.Edition);
                            xmlWriter.WriteElementString("Norm", cLN.Norm);
                            // Edition and Norm are written before Template because the readers
                            // resolve the template using whatever Edition and Norm the node holds
                            // when they meet the Template element.
                            xmlWriter.WriteElementString("Template", cLN.TemplateCDC);
                            foreach (CdesDataObject cDO in cLN.DataObjects)
                            {       
                                // Data objects whose name also appears in the template node are
                                // skipped. Reading copies them back from the template, so the file
                                // carries only the node's own additions.
                                if(CheckTemplateToWrite(cLN, cDO) == true)
                                {
                                    xmlWriter.WriteStartElement("DataObject");
                                    xmlWriter.WriteStartAttribute("Name");
                                    xmlWriter.WriteValue(cDO.Name);
                                    xmlWriter.WriteEndAttribute();
                                    xmlWriter.WriteElementString("Name", cDO.Name);
                                    // The CDC name goes into an element called Attribute, which
                                    // GetDOFromXML reads back into CDCName.
                                    xmlWriter.WriteElementString("Attribute", cDO.CDCName);
                                    xmlWriter.WriteElementString("Option", cDO.Option);
                                    xmlWriter.WriteEndElement();
                                }
                            }
                            xmlWriter.WriteEndElement();
                    
                        }
                    }
                    xmlWriter.WriteEndElement();
                }
       
            //Write CDC

                    
                foreach (string sEdition in sEditionList)
                {
                        xmlWriter.WriteStartElement("CommonDataClasses");
                        xmlWriter.WriteStartAttribute("Edition");
                        xmlWriter.WriteValue(sEdition);
                        xmlWriter.WriteEndAttribute();
                        List<CdesCommonDataClass> cCDCs;
                        cCDCs = CommonDataClassList.FindAll(x => x.Edition == sEdition);
                        if (cCDCs != null)
                        {
                            foreach (CdesCommonDataClass cCDC in cCDCs)
                            {
                                xmlWriter.WriteStartElement("CDC");
                                xmlWriter.WriteStartAttribute("Name");
                                xmlWriter.WriteValue(cCDC.Name);
                                xmlWriter.WriteStartAttribute("Norm");
                                xmlWriter.WriteValue(cCDC.Norm);
                                xmlWriter.WriteEndAttribute();
                                xmlWriter.WriteElementString("Edition", cCDC.Edition);
                                xmlWriter.WriteElementString("Norm", cCDC.Norm);

                                

                                // The constructor always creates this list, so the
                                // StandartAttributes element is written, possibly empty, unless
                                // the property has been set to null.
                                if (cCDC.StandartAttributes != null)
                                {
                                    xmlWriter.WriteStartElement("StandartAttributes");
                                    foreach (CdesStandartAttribut cStAttr in cCDC.StandartAttributes)
                                    {
                                        xmlWriter.WriteElementString("DataAttribute", cStAttr.Attribute);
                                    }
                                    xmlWriter.WriteEndElement();
                                }

                                // Attributes whose name also exists in the StandartAttributes
                                // class of the same edition and norm are skipped. Reading rebuilds
                                // them from the names listed above.
                                foreach (CdesDataAttribute cDA in cCDC.Attributes)
                                {
                                    if (CheckTemplateToWrite(cCDC, cDA) == true)
                                    {
                                        xmlWriter.WriteStartElement("Attribute");
                                        xmlWriter.WriteStartAttribute("Name");
                                        xmlWriter.WriteValue(cDA.Name);
                                        xmlWriter.WriteEndAttribute();
                                        xmlWriter.WriteElementString("Name", cDA.Name);
                                        xmlWriter.WriteElementString("Type", cDA.AttributeType);
                                        xmlWriter.WriteElementString("AltType", cDA.AttributeAltType);
                                        xmlWriter.WriteElementString("FC", cDA.FC);
                                        xmlWriter.WriteElementString("TrpOpt", cDA.TriggerOption);
                                        xmlWriter.WriteElementString("ValueRange", cDA.ValueRange);
                                        xmlWriter.WriteElementString("Option", cDA.Option);
                                        // ValueAccess is written as its number, for example 3 for
                                        // ACCESSTYPE, and GetDAFromXML casts it back.
                                        xmlWriter.WriteElementString("ValueAccess", Convert.ToInt32(cDA.ValueAccess).ToString());
                                        xmlWriter.WriteElementString("AccessTypInfo", cDA.AccessTypInfo);
                                        xmlWriter.WriteElementString("AccessTypInit", cDA.AccessTypInit);
                                        xmlWriter.WriteElementString("InitValue", cDA.InitValue);
                                        xmlWriter.WriteEndElement();
                                    }
                                }
                                xmlWriter.WriteEndElement();
                            }
                        }
                        xmlWriter.WriteEndElement();
                }

                // Structure classes are written in the same shape as common data classes, again
                // once per edition.
                foreach (string sEdition in sEditionList)
                {
                    xmlWriter.WriteStartElement("CommonDataClassStructs");
                    xmlWriter.WriteStartAttribute("Edition");
                    xmlWriter.WriteValue(sEdition);
                    xmlWriter.WriteEndAttribute();
                        List<CdesCommonDataClass> cCDCs;
                    cCDCs = CDCStructList.FindAll(x => x.Edition == sEdition);
                    if (cCDCs != null)
                    {
                        foreach (CdesCommonDataClass cCDC in cCDCs)
                        {
                            xmlWriter.WriteStartElement("CDC");
                            xmlWriter.WriteStartAttribute("Name");
                            xmlWriter.WriteValue(cCDC.Name);
                            xmlWriter.WriteStartAttribute("Norm");
                            xmlWriter.WriteValue(cCDC.Norm);
                            xmlWriter.WriteEndAttribute();
                            xmlWriter.WriteElementString("Edition", cCDC.Edition);
                            xmlWriter.WriteElementString("Norm", cCDC.Norm);
                            if (cCDC.StandartAttributes != null)
                            {
                                xmlWriter.WriteStartElement("StandartAttributes");
                                foreach (CdesStandartAttribut cStAttr in cCDC.StandartAttributes)
                                {
                                    xmlWriter.WriteElementString("DataAttribute", cStAttr.Attribute);
                                }
                                xmlWriter.WriteEndElement();
                            }
                            // Structure classes get no template filtering, so every attribute is
                            // written.
                            foreach (CdesDataAttribute cDA in cCDC.Attributes)
                            {
                                xmlWriter.WriteStartElement("Attribute");
                                xmlWriter.WriteStartAttribute("Name");
                                xmlWriter.WriteValue(cDA.Name);
                                xmlWriter.WriteEndAttribute();
                                xmlWriter.WriteElementString("Name", cDA.Name);
                                xmlWriter.WriteElementString("Type", cDA.AttributeType);
                                xmlWriter.WriteElementString("AltType", cDA.AttributeAltType);
                                xmlWriter.WriteElementString("FC", cDA.FC);
                                xmlWriter.WriteElementString("TrpOpt", cDA.TriggerOption);
                                xmlWriter.WriteElementString("ValueRange", cDA.ValueRange);
                                xmlWriter.WriteElementString("Option", cDA.Option);
                                xmlWriter.WriteElementString("ValueAccess", Convert.ToInt32(cDA.ValueAccess).ToString());
                                xmlWriter.WriteElementString("AccessTypInfo", cDA.AccessTypInfo);
                                xmlWriter.WriteElementString("AccessTypInit", cDA.AccessTypInit);
                                xmlWriter.WriteElementString("InitValue", cDA.InitValue);
                                xmlWriter.WriteEndElement();
                            }
                            xmlWriter.WriteEndElement();

                        }
                    }
                    xmlWriter.WriteEndElement();
            }

            // Enums, like basic types below, are not split by edition. EnumType carries the name
            // in id, and each EnumVal carries its number in ord with the text as content.
            xmlWriter.WriteStartElement("Enums");
            foreach (CdesEnum cEnum in EnumList)
            {
                xmlWriter.WriteStartElement("EnumType");
                xmlWriter.WriteStartAttribute("id");
                xmlWriter.WriteValue(cEnum.Name);
                xmlWriter.WriteEndAttribute();
                foreach (CdesEnumEntry cEnumEntry in cEnum.EnumList)
                {
                    xmlWriter.WriteStartElement("EnumVal");
                    xmlWriter.WriteStartAttribute("ord");
                    xmlWriter.WriteValue(cEnumEntry.ID);
                    xmlWriter.WriteEndAttribute();
                    xmlWriter.WriteValue(cEnumEntry.Value);
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("BasicTypes");
            foreach(string sBtyp in BasicTypList)
            {
                // Each basic type becomes an empty element named after the type, so the string
                // must be a valid XML name. Reading takes the element name back.
                xmlWriter.WriteElementString(sBtyp, "");
            }
            xmlWriter.WriteEndElement();

            foreach (string sEdition in sEditionList)
            {
                xmlWriter.WriteStartElement("FunctionalConstraints");
                xmlWriter.WriteStartAttribute("Edition");
                xmlWriter.WriteValue(sEdition);
                xmlWriter.WriteEndAttribute();
                
                List<CdesFunctionalConstraint> cFCs;
                cFCs = FCList.FindAll(x => x.Edition == sEdition);
                foreach (CdesFunctionalConstraint cFC in cFCs)
                {
                    // The constraint code is the element name and the description is its text,
                    // mirroring the parse in ReadNewXMLFile.
                    xmlWriter.WriteElementString(cFC.FC, cFC.Description);
                }
                xmlWriter.WriteEndElement();

            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndDocument();
            // Close flushes the buffered output to sPath and releases the file.
            xmlWriter.Close();
          
            // The result is always true. Failures show up only as exceptions thrown by XmlWriter.
            return true;
        }

        /// <summary>
        /// Returns false when the node's template (the node named in TemplateCDC with the same
        /// Edition and Norm) has a data object of the same name, so SaveXMLFile leaves that object
        /// out. With no matching template every data object is written. Example: a template with A
        /// and B and a node with A, B and C: only C is written.
        /// </summary>
        static bool CheckTemplateToWrite(CdesLogicalNode cLN, CdesDataObject cDO)
        {
            bool bWriteDOInLN = true;
            CdesLogicalNode TmpLNode;
            CdesDataObject TempDO;
            //Nur Nicht Template DOs schreiben, da die Template werte aus der CustomDeviceDesc 
            //erstellt wird
            TmpLNode = LogicalNodeList.Find(x => (x.Name == cLN.TemplateCDC && x.Edition == cLN.Edition && x.Norm == cLN.Norm));
            if (TmpLNode != null)
            {
                TempDO = TmpLNode.DataObjects.Find(x => x.Name == cDO.Name);
                if (TempDO != null)
                {
                    bWriteDOInLN = false;
                }
            }

            return bWriteDOInLN;
        }
        /// <summary>
        /// The same test for attributes, with the class named StandartAttributes of the same
        /// edition and norm acting as the template. An attribute is written only if that class has
        /// no attribute of the same name.
        /// </summary>
        static bool CheckTemplateToWrite(CdesCommonDataClass cCDC, CdesDataAttribute cDA)
        {
            bool bWriteDOInLN = true;
            CdesCommonDataClass TmpCDC;
            CdesDataAttribute TmpDA;
            //Nur Nicht Template DOs schreiben, da die Template werte aus der CustomDeviceDesc 
            //erstellt wird
            if (cCDC.Name == "StandartAttributes")
            {
                // Without this early return, the StandartAttributes class would be found as its
                // own template and every one of its attributes would be left out of the file.
                return true;
            }

            TmpCDC = CommonDataClassList.Find(x => (x.Name == "StandartAttributes" && x.Edition == cCDC.Edition && x.Norm == cCDC.Norm));
            if (TmpCDC != null)
            {
                TmpDA = TmpCDC.Attributes.Find(x => x.Name == cDA.Name);
                if (TmpDA != null)
                {
                    bWriteDOInLN = false;
                }
            }      
            return bWriteDOInLN;
        }


        /// <summary>
        /// Rebuilds all static lists from scratch, and the order of steps matters. The base
        /// description is read first so that templates and classes exist, the custom file second so
        /// it can merge into them, and linking comes last so it sees both. Always returns true.
        /// </summary>
        public static bool ReadXMLFile()
        {
            Assembly _assembly = Assembly.GetExecutingAssembly();
            // The resource name is the default namespace plus the file name. If no such resource
            // is embedded, GetManifestResourceStream returns null.
            System.IO.Stream textStreamReader = _assembly.GetManifestResourceStream("IEC61850Konfigurator." + "IEC61850DeviceDesc.xml");

            // New list instances replace the old ones, so any code that kept a reference to a
            // previous list keeps seeing its old contents.
            CommonDataClassList = new List<CdesCommonDataClass>();
            LogicalNodeList = new List<CdesLogicalNode>();
            CDCStructList = new List<CdesCommonDataClass>();
            EnumList = new List<CdesEnum>();
            BasicTypList = new List<string>();
            FCList = new List<CdesFunctionalConstraint>();

            XmlDocument xDoc = new XmlDocument();
            // Errors in the embedded description are not caught here, unlike errors in the custom
            // file below.
            xDoc.Load(textStreamReader);
     
            foreach (XmlNode tnMainNode in xDoc.ChildNodes)
            {
                if (tnMainNode.Name == "IEC61850")
                {
                    foreach (XmlNode tnVersion in tnMainNode.ChildNodes)
                    {
                        if (tnVersion.Name == "Version")
                        {
                            CGlobal.gsXMLDevDescVersion = tnVersion.InnerText;

                            // Only a Version whose text starts with V2 triggers parsing. The whole
                            // IEC61850 element is handed over, so sections before and after
                            // Version are all read. A text shorter than two characters makes
                            // Substring throw.
                            if (tnVersion.InnerText.Substring(0, 2) == "V2")
                            {
                                ReadNewXMLFile(tnMainNode);
                            }
                        }
                    }
                }
            }
         
           //Hier werden die IEC61850CustomDeviceDesc.xml eingelesen
            if (System.IO.File.Exists(CGlobal.gsCurrentDirectory + "IEC61850CustomDeviceDesc.xml"))
            {
                // The custom file is optional and is looked up as gsCurrentDirectory followed
                // directly by the file name, so that directory string needs its trailing
                // separator. Any exception while loading or merging is swallowed, and whatever was
                // merged before the failure is kept.
                try
                {
                    XmlDocument xDocCustom = new XmlDocument();
                    // With no resolver, external DTDs and entities referenced by the custom file
                    // are not fetched.
                    xDocCustom.XmlResolver = null;
                    xDocCustom.Load(CGlobal.gsCurrentDirectory + "IEC61850CustomDeviceDesc.xml");
                    foreach (XmlNode tnMainNode in xDocCustom.ChildNodes)
                    {
                        if (tnMainNode.Name == "IEC61850DevDesc")
                        {
                            foreach (XmlNode tnNode in tnMainNode.ChildNodes)
                            {
                                    // Only the CDCs, LogicalNodes and Enums sections are merged.
                                    // Any other child of IEC61850DevDesc is ignored.
                                    switch (tnNode.Name)
                                    {
                                        case "CDCs":
                                            ReadCDC(tnNode);
                                            break;

                                        case "LogicalNodes":
                                            ReadLogicalNode(tnNode);
                                            break;

                                        case "Enums":
                                            ReadEnum(tnNode);
                                            break;

                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                // Resolves each data object's CDC by CDCName within its node's edition, and no
                // match leaves CDC null. Data objects copied from a template are the same
                // instances in several nodes, so they all end up with the CDC assigned last in
                // list order.
                foreach (CdesLogicalNode cLN in LogicalNodeList)
                {
                    foreach (CdesDataObject cDO in cLN.DataObjects)
                    {
                        CdesDataObject tDO = cDO;
                        tDO.CDC = 
                        CommonDataClassList.Find(x => (x.Name == cDO.CDCName && x.Edition == cLN.Edition));
                    }

                }

                return true;
        }
        /// <summary>
        /// Prefers a node in the current edition and norm. Failing that, it retries with the norm
        /// IEC61400 in the same edition, and it returns null if neither exists.
        /// </summary>
        public static CdesLogicalNode GetLogicalNode(string sName)
        {
            CdesLogicalNode cLN = null;
            cLN = LogicalNodeList.Find(x => (x.Name == sName && x.Edition == CGlobal.gsCurrentEdition && x.Norm == CGlobal.gsCurrentNorm));
            if (cLN == null)
            {
                cLN = LogicalNodeList.Find(x => (x.Name == sName && x.Edition == CGlobal.gsCurrentEdition && x.Norm == "IEC61400"));
                
            }
            return cLN;
        }

        /// <summary>
        /// Matches on name and current edition only, ignoring norm. The first match in list order
        /// wins.
        /// </summary>
        public static CdesCommonDataClass GetCDC(string sName)
        {
            return CommonDataClassList.Find(x => (x.Name == sName && x.Edition == CGlobal.gsCurrentEdition));
        }
        /// <summary>
        /// Same rule as GetCDC, but searched in the structure class list.
        /// </summary>
        public static CdesCommonDataClass GetCDCStruct(string sName)
        {
            return CDCStructList.Find(x => (x.Name == sName && x.Edition == CGlobal.gsCurrentEdition));
        }

        /// <summary>
        /// Looks up by constraint code and current edition, and returns null when that edition has
        /// no such entry.
        /// </summary>
        public static CdesFunctionalConstraint GetFCDescription(string sName)
        {
            return FCList.Find(x => (x.FC == sName && x.Edition == CGlobal.gsCurrentEdition));
        }

        /// <summary>
        /// Enums carry no edition and the first enum with the name wins. A custom enum that
        /// ReadEnum appends under an existing name is therefore never returned here.
        /// </summary>
        public static CdesEnum GetEnum(string sName)
        {
            return EnumList.Find(x => (x.Name == sName));
        }
     
        /// <summary>
        /// Parses the sections of the V2 main element into the freshly emptied lists. Sections and
        /// entries are handled in document order, which matters: a template node must come before
        /// the nodes that name it, and the StandartAttributes class must come before the classes
        /// that list its attributes.
        /// </summary>
        static private void ReadNewXMLFile(XmlNode tnMainNode)
        {
            // j and sFC number attributes within a run of equal functional constraints. They are
            // shared by every CDC and structure class in the document and are not reset between
            // classes.
            int j, iIndex;
            string sFC = "";
            j = 0;

            foreach (XmlNode tnNodeEbene2 in tnMainNode.ChildNodes)
            {
                if (tnNodeEbene2.Name == "LogicalNodes")
                {
                    foreach (XmlNode tnLNode in tnNodeEbene2.ChildNodes)
                    {
                        if (tnLNode.Name == "LogicalNode")
                        {
                            CdesLogicalNode cNewNode = new CdesLogicalNode();
                            // The first XML attribute is taken as the name whatever that attribute
                            // is called. SaveXMLFile writes Name first.
                            cNewNode.Name = tnLNode.Attributes[0].InnerText;
                            iIndex = 0;
                            foreach (XmlNode tnNodeEbene3 in tnLNode.ChildNodes)
                            {
                                if (tnNodeEbene3.Name == "FullName")
                                {
                                    cNewNode.FullName = tnNodeEbene3.InnerText;
                                }
                                else if (tnNodeEbene3.Name == "DataGroup")
                                {
                                    cNewNode.Group = tnNodeEbene3.InnerText;
                                }
                                else if (tnNodeEbene3.Name == "Enable")
                                {
                                    cNewNode.Enable = Convert.ToBoolean(Convert.ToInt16(tnNodeEbene3.InnerText));
                                }
                                else if (tnNodeEbene3.Name == "Option")
                                {
                                    cNewNode.Option = tnNodeEbene3.InnerText;
                                }
                                else if (tnNodeEbene3.Name == "Template")
                                {
                                    // The template is looked up with the Edition and Norm the node
                                    // has at this point. These are the constructor defaults, E2
                                    // and IEC61850-7-420, unless Edition and Norm elements came
                                    // earlier.
                                    cNewNode.TemplateCDC = tnNodeEbene3.InnerText;
                                    if (cNewNode.TemplateCDC != "")
                                    {
                                        CdesLogicalNode TempLN;
                                        TempLN = LogicalNodeList.Find(x => (x.Name == cNewNode.TemplateCDC && x.Edition == cNewNode.Edition && x.Norm == cNewNode.Norm));
                                        if (TempLN != null)
                                        {
                                            foreach (CdesDataObject cDO in TempLN.DataObjects)
                                            {
                                                // The template's data object instances are shared,
                                                // not copied, and they keep their own Index. iIndex
                                                // continues from the last one. Example: template
                                                // indices 1, 2 and 3 leave iIndex at 3, so the
                                                // node's next DataObject gets 4.
                                                cNewNode.DataObjects.Add(cDO);
                                                iIndex = cDO.Index;
                                            }
                                        }
                                    }

                                }
                                else if (tnNodeEbene3.Name == "Edition")
                                {
                                    cNewNode.Edition = tnNodeEbene3.InnerText;
                                }
                                else if (tnNodeEbene3.Name == "Norm")
                                {
                                    cNewNode.Norm = tnNodeEbene3.InnerText;
                                }
                                else if (tnNodeEbene3.Name == "DataObject")
                                {
                                    // Without a template, indices start at 1.
                                    iIndex++;
                                    CdesDataObject cDO = new CdesDataObject();
                                    cDO = GetDOFromXML(tnNodeEbene3);
                                    cDO.Index = iIndex;
                                    cNewNode.DataObjects.Add(cDO);
                                }
                            }
                            // Every LogicalNode element is appended, so duplicate names across
                            // editions or norms become separate entries that are told apart by
                            // Edition and Norm.
                            LogicalNodeList.Add(cNewNode);

                        }
                    }
                }
                else if (tnNodeEbene2.Name == "CommonDataClasses")
                {

                    foreach (XmlNode tnNode in tnNodeEbene2.ChildNodes)
                    {
                        if (tnNode.Name == "CDC")
                        {
                            CdesCommonDataClass cNewNode = new CdesCommonDataClass();
                            // The name comes from the first XML attribute, as for logical nodes.
                            cNewNode.Name = tnNode.Attributes[0].InnerText;
                            foreach (XmlNode tnNodeEbene3 in tnNode.ChildNodes)
                            {
                                if (tnNodeEbene3.Name == "Edition")
                                {
                                    cNewNode.Edition = tnNodeEbene3.InnerText;
                                }
                                else if (tnNodeEbene3.Name == "Norm")
                                {
                                    cNewNode.Norm = tnNodeEbene3.InnerText;
                                }
                                else if (tnNodeEbene3.Name == "StandartAttributes")
                                {
                                    foreach (XmlNode tnStrAtt in tnNodeEbene3.ChildNodes)
                                    {
                                        cNewNode.StandartAttributes.Add(new CdesStandartAttribut(tnStrAtt.InnerText));
                                    }
                                    // This element's name is always StandartAttributes, so the
                                    // lookup finds the class of that name in the same edition
                                    // parsed earlier. The listed attributes it owns are added by
                                    // reference, and names it lacks stay only in
                                    // StandartAttributes.
                                    CdesCommonDataClass cCDC = CommonDataClassList.Find(x => (x.Edition == cNewNode.Edition && x.Name == tnNodeEbene3.Name));
                                    if (cCDC != null)
                                    {
                                        foreach (CdesStandartAttribut cStAttribute in cNewNode.StandartAttributes)
                                        {
                                            CdesDataAttribute cDA = cCDC.Attributes.Find(x => x.Name == cStAttribute.Attribute);
                                            if (cDA != null)
                                            {
                                                cNewNode.Attributes.Add(cDA);
                                            }
                                        }
                                    }
                                 
                                }
                                else if (tnNodeEbene3.Name == "Attribute")
                                {
                                    CdesDataAttribute cDA = GetDAFromXML(tnNodeEbene3);
                                    // A new FC restarts the count at 0 and the same FC increments
                                    // it. Example: FCs ST, ST, MX, ST give indices 0, 1, 0, 0. The
                                    // running state carries over from the previous class.
                                    if (sFC != cDA.FC)
                                    {
                                        sFC = cDA.FC;
                                        j = 0;
                                    }
                                    else
                                    {
                                        j++;
                                    }
                                    cDA.Index = j;
                                    cNewNode.Attributes.Add(cDA);
                                }
                            }

                            // Classes are appended without any duplicate check.
                            CommonDataClassList.Add(cNewNode);
                        }
                    }
                }
                else if (tnNodeEbene2.Name == "CommonDataClassStructs")
                {

                    // Every child of this section becomes a structure class whatever its element
                    // name. Its name is the first XML attribute or, lacking one, the element name.
                    foreach (XmlNode tnNode in tnNodeEbene2.ChildNodes)
                    {

                        CdesCommonDataClass cNewNode = new CdesCommonDataClass();
                        if (tnNode.Attributes.Count > 0)
                        {
                            cNewNode.Name = tnNode.Attributes[0].InnerText;
                        }
                        else
                        {
                            cNewNode.Name = tnNode.Name;
                        }
                        foreach (XmlNode tnNodeEbene3 in tnNode.ChildNodes)
                        {
                            if (tnNodeEbene3.Name == "Edition")
                            {
                                cNewNode.Edition = tnNodeEbene3.InnerText;
                            }
                            else if (tnNodeEbene3.Name == "Norm")
                            {
                                cNewNode.Norm = tnNodeEbene3.InnerText;
                            }
                            else if (tnNodeEbene3.Name == "StandartAttributes")
                            {
                                foreach (XmlNode tnStrAtt in tnNodeEbene3.ChildNodes)
                                {
                                    cNewNode.StandartAttributes.Add(new CdesStandartAttribut(tnStrAtt.InnerText));
                                }
                            }
                            else if (tnNodeEbene3.Name == "Attribute")
                            {
                                // Numbered with the same shared FC-run counter as the CDC
                                // attributes.
                                CdesDataAttribute cDA = GetDAFromXML(tnNodeEbene3);
                                if (sFC != cDA.FC)
                                {
                                    sFC = cDA.FC;
                                    j = 0;
                                }
                                else
                                {
                                    j++;
                                }
                                cDA.Index = j;
                                cNewNode.Attributes.Add(cDA);
                            }
                        }

                        // Struct attributes are not taken from the StandartAttributes class. The
                        // listed standard names are stored as names only.
                        CDCStructList.Add(cNewNode);
                    }
                }
                else if (tnNodeEbene2.Name == "Enums")
                {
                    foreach (XmlNode tnEnum in tnNodeEbene2.ChildNodes)
                    {
                        // Children without any XML attribute are skipped. The first attribute
                        // gives the enum name, and each child becomes an entry via GetEnumEntry.
                        if (tnEnum.Attributes.Count > 0)
                        {
                            CdesEnum cEnum = new CdesEnum();
                            cEnum.Name = tnEnum.Attributes[0].InnerText;
                            foreach (XmlNode tnEnumVal in tnEnum.ChildNodes)
                            {
                                CdesEnumEntry cEnumEntry = GetEnumEntry(tnEnumVal);
                                cEnum.EnumList.Add(cEnumEntry);

                            }
                            EnumList.Add(cEnum);
                        }
                    }
                }
                else if (tnNodeEbene2.Name == "BasicTypes")
                {
                    foreach (XmlNode tnBTypes in tnNodeEbene2.ChildNodes)
                    {
                        // Each child's element name is stored as a basic type name, and its
                        // content is ignored.
                        BasicTypList.Add(tnBTypes.Name);
                    }

                }
                else if (tnNodeEbene2.Name == "FunctionalConstraints")
                {
                    string sEdition = "";
                    // The section's first XML attribute is taken as the edition of all its
                    // entries. Without one, the entries get an empty edition.
                    if (tnNodeEbene2.Attributes.Count > 0)
                    {
                        sEdition = tnNodeEbene2.Attributes[0].InnerText;
                    }
                    foreach (XmlNode tnFC in tnNodeEbene2.ChildNodes)
                    {
                        CdesFunctionalConstraint cFC = new CdesFunctionalConstraint();
                        // The element name is the constraint code and its text is the description.
                        cFC.FC = tnFC.Name;
                        cFC.Description = tnFC.InnerText;
                        cFC.Edition = sEdition;


                        FCList.Add(cFC);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a data object from its Name, Attribute (the CDC name), Option and
        /// IsInstantiatable children and ignores any other child. Description is then fetched for
        /// the name through CXMLPrgDescription.GetAbbDescription. Index and CDC are left to the
        /// caller and to the final linking in ReadXMLFile.
        /// </summary>
        static private CdesDataObject GetDOFromXML(XmlNode tnMainNode)
        {
            CdesDataObject cDO = new CdesDataObject();
            foreach (XmlNode tnEbene2 in tnMainNode.ChildNodes)
            {
                if (tnEbene2.Name == "Name")
                {
                    cDO.Name = tnEbene2.InnerText;
                }
                else if (tnEbene2.Name == "Attribute")
                {
                    cDO.CDCName = tnEbene2.InnerText;
                }
                else if (tnEbene2.Name == "Option")
                {
                    cDO.Option = tnEbene2.InnerText;
                }
                else if (tnEbene2.Name == "IsInstantiatable")
                {
                    // Convert.ToBoolean on a string accepts only True or False in any letter case.
                    // Text such as 1 throws FormatException.
                    cDO.IsInstantiatable = Convert.ToBoolean(tnEbene2.InnerText);
                }
            }

            //Read Descritpion
            cDO.Description = CXMLPrgDescription.GetAbbDescription(cDO.Name);

            return cDO;
        }
        /// <summary>
        /// Fills a data attribute from its child elements. Fields without an element keep the
        /// constructor defaults (ValueAccess ACCESSTYPE, AccessTypInfo RW) or stay null.
        /// </summary>
        static private CdesDataAttribute GetDAFromXML(XmlNode tnMainNode)
        {
            CdesDataAttribute cNewNode = new CdesDataAttribute();
            foreach (XmlNode tnNodeEbene2 in tnMainNode.ChildNodes)
            {
                if (tnNodeEbene2.Name == "Name")
                {
                    cNewNode.Name = tnNodeEbene2.InnerText;
                }
                else if (tnNodeEbene2.Name == "Type")
                {
                    cNewNode.AttributeType = tnNodeEbene2.InnerText;
                }
                else if (tnNodeEbene2.Name == "FC")
                {
                    cNewNode.FC = tnNodeEbene2.InnerText;
                }
                else if (tnNodeEbene2.Name == "TrpOpt")
                {
                    cNewNode.TriggerOption = tnNodeEbene2.InnerText;
                }
                else if (tnNodeEbene2.Name == "ValueRange")
                {
                    cNewNode.ValueRange = tnNodeEbene2.InnerText;
                }
                else if (tnNodeEbene2.Name == "Option")
                {
                    cNewNode.Option = tnNodeEbene2.InnerText;
                }
                else if (tnNodeEbene2.Name == "ValueAccess")
                {
                    // The number is cast straight to the enum, so 0, 2 and 3 map to NO, ONLY_INIT
                    // and ACCESSTYPE. Non-numeric text throws.
                    cNewNode.ValueAccess = (ENUM_VALUE_ACCESS)(Convert.ToInt32(tnNodeEbene2.InnerText));
                }
                else if (tnNodeEbene2.Name == "Writeable")
                {
                    // Writeable and AccessTypInfo both fill AccessTypInfo. If both are present,
                    // the later one in the document wins.
                    cNewNode.AccessTypInfo = tnNodeEbene2.InnerText;
                }
                else if (tnNodeEbene2.Name == "AccessTypInfo")
                {
                    cNewNode.AccessTypInfo = tnNodeEbene2.InnerText;
                }
                else if (tnNodeEbene2.Name == "AccessTypInit")
                {
                    cNewNode.AccessTypInit = tnNodeEbene2.InnerText;
                }
                else if (tnNodeEbene2.Name == "InitValue")
                {
                    cNewNode.InitValue = tnNodeEbene2.InnerText;
                }
                else if (tnNodeEbene2.Name == "AltType")
                {
                    // AltType is the only place AttributeAltType gets a value.
                    cNewNode.AttributeAltType = tnNodeEbene2.InnerText;
                }
            }

            return cNewNode;
        }

        /// <summary>
        /// Takes the first XML attribute as the ordinal and the element text as the value. With no
        /// attribute the entry keeps ID 0 and a null Value, and the caller still adds it.
        /// </summary>
        static CdesEnumEntry GetEnumEntry(XmlNode tnMainNode)
        {
            CdesEnumEntry cEnumEntry = new CdesEnumEntry();
            // A non-numeric first attribute makes Convert.ToInt32 throw, which ReadXMLFile does
            // not catch for the embedded file.
            if (tnMainNode.Attributes.Count > 0)
            {
                cEnumEntry.ID = Convert.ToInt32(tnMainNode.Attributes[0].InnerText);
                cEnumEntry.Value = tnMainNode.InnerText;
            }
            return cEnumEntry;
        }

        /// <summary>
        /// Merges a CDCs section of the custom file. An existing class with the same name in any
        /// edition is updated in place and gets the new attributes appended; otherwise a new class
        /// is created and added. The FC counter is local to this call but shared across its
        /// classes.
        /// </summary>
        static void ReadCDC(XmlNode tnMainNode)
        {
            string sFC = string.Empty;
            int j = 0;
           
            foreach (XmlNode tnNodeEbene2 in tnMainNode.ChildNodes)
            {
                if (tnNodeEbene2.Name == "CDC")
                {
                    // Matching is by name alone, so the first class of that name is the one
                    // extended, whatever its edition. Edition and Norm elements below may then
                    // overwrite its own values.
                    CdesCommonDataClass cNewNode = CommonDataClassList.Find(x => x.Name == tnNodeEbene2.Attributes[0].InnerText);
                    if (cNewNode == null)
                    {
                        cNewNode = new CdesCommonDataClass();
                        cNewNode.Name = tnNodeEbene2.Attributes[0].InnerText;

                    }

                    foreach (XmlNode tnNodeEbene3 in tnNodeEbene2.ChildNodes)
                    {
                        if (tnNodeEbene3.Name == "Edition")
                        {
                            // Changing Edition here also changes which StandartAttributes class a
                            // later StandartAttributes element in this CDC finds.
                            cNewNode.Edition = tnNodeEbene3.InnerText;
                        }
                        else if (tnNodeEbene3.Name == "Norm")
                        {
                            cNewNode.Norm = tnNodeEbene3.InnerText;
                        }
                        else if (tnNodeEbene3.Name == "StandartAttributes")
                        {
                            foreach (XmlNode tnStrAtt in tnNodeEbene3.ChildNodes)
                            {
                                cNewNode.StandartAttributes.Add(new CdesStandartAttribut(tnStrAtt.InnerText));
                            }

                            // Works as in ReadNewXMLFile: attributes named in the list are taken
                            // by reference from the StandartAttributes class of the node's current
                            // edition.
                            CdesCommonDataClass cCDC = CommonDataClassList.Find(x => (x.Edition == cNewNode.Edition && x.Name == tnNodeEbene3.Name));
                            if (cCDC != null)
                            {
                                foreach (CdesStandartAttribut cStAttribute in cNewNode.StandartAttributes)
                                {
                                    CdesDataAttribute cDA = cCDC.Attributes.Find(x => x.Name == cStAttribute.Attribute);
                                    if (cDA != null)
                                    {
                                        cNewNode.Attributes.Add(cDA);
                                    }
                                }
                            }
                        }
                        else if (tnNodeEbene3.Name == "Attribute")
                        {
                            CdesDataAttribute cDA = GetDAFromXML(tnNodeEbene3);
                            // Appended attributes are numbered from this call's own counter, not
                            // from the class's existing attributes.
                            if (sFC != cDA.FC)
                            {
                                sFC = cDA.FC;
                                j = 0;
                            }
                            else
                            {
                                j++;
                            }
                            cDA.Index = j;
                            cNewNode.Attributes.Add(cDA);
                        }
                    }

                    // Contains compares references, so only classes created above are added, and a
                    // class found in the list is never added a second time.
                    if (CommonDataClassList.Contains(cNewNode) == false)
                    {
                        CommonDataClassList.Add(cNewNode);
                    }
                }
            }
        }

 

        /// <summary>
        /// Merges a LogicalNodes section of the custom file into LogicalNodeList. It extends a node
        /// with the same name or adds a new one.
        /// </summary>
        static void ReadLogicalNode(XmlNode tnMainNode)
        {
            int iIndex;
            foreach (XmlNode tnNodeEbene2 in tnMainNode.ChildNodes)
            {
                if (tnNodeEbene2.Name == "LogicalNode")
                {
                    // Matching is by name only, so the first node of that name is the one
                    // extended, whatever its edition and norm.
                    CdesLogicalNode cNewNode = LogicalNodeList.Find(x => x.Name == tnNodeEbene2.Attributes[0].InnerText);
                    if (cNewNode == null)
                    {
                        cNewNode = new CdesLogicalNode();
                        cNewNode.Name = tnNodeEbene2.Attributes[0].InnerText;
                    }

                    // New data objects are numbered after the node's existing count. Example: a
                    // node holding 5 data objects gives the objects listed here 6, 7 and so on,
                    // unless a Template element sets the count to the template's last index.
                    iIndex = cNewNode.DataObjects.Count;
                    foreach (XmlNode tnNodeEbene3 in tnNodeEbene2.ChildNodes)
                    {
                        if (tnNodeEbene3.Name == "FullName")
                        {
                            cNewNode.FullName = tnNodeEbene3.InnerText;
                        }
                        else if (tnNodeEbene3.Name == "DataGroup")
                        {
                            cNewNode.Group = tnNodeEbene3.InnerText;
                        }
                        else if (tnNodeEbene3.Name == "Enable")
                        {
                            cNewNode.Enable = Convert.ToBoolean(Convert.ToInt16(tnNodeEbene3.InnerText));
                        }
                        else if (tnNodeEbene3.Name == "Option")
                        {
                            cNewNode.Option = tnNodeEbene3.InnerText;
                        }
                        else if (tnNodeEbene3.Name == "Template")
                        {
                            cNewNode.TemplateCDC = tnNodeEbene3.InnerText;
                            if (cNewNode.TemplateCDC != "")
                            {
                                CdesLogicalNode TempLN;
                                // Uses the node's Edition and Norm as they stand at this point,
                                // which may come from the existing node or from elements read
                                // earlier. Template data objects are appended by reference, and
                                // iIndex follows the last template index.
                                TempLN = LogicalNodeList.Find(x => (x.Name == cNewNode.TemplateCDC && x.Edition == cNewNode.Edition && x.Norm == cNewNode.Norm));
                                if (TempLN != null)
                                {
                                    foreach (CdesDataObject cDO in TempLN.DataObjects)
                                    {
                                        cNewNode.DataObjects.Add(cDO);
                                        iIndex = cDO.Index;
                                    }
                                }
                            }
                        }
                        else if (tnNodeEbene3.Name == "Edition")
                        {
                            cNewNode.Edition = tnNodeEbene3.InnerText;
                        }
                        else if (tnNodeEbene3.Name == "Norm")
                        {
                            cNewNode.Norm = tnNodeEbene3.InnerText;
                        }
                        else if (tnNodeEbene3.Name == "DataObject")
                        {
                            iIndex++;
                            CdesDataObject cDO = new CdesDataObject();
                            cDO = GetDOFromXML(tnNodeEbene3);
                            cDO.Index = iIndex;
                            cNewNode.DataObjects.Add(cDO);
                        }
                    }
                    // Contains is a reference check, so existing nodes are not added twice.
                    if (LogicalNodeList.Contains(cNewNode) == false)
                    {
                        LogicalNodeList.Add(cNewNode);
                    }
                }
            }
                                
        }
        /// <summary>
        /// Turns every child of the custom Enums section into a new enum appended to EnumList, even
        /// when the name already exists. The id attribute, in any letter case, gives the name, and
        /// each grandchild becomes an entry whose ord attribute gives its number.
        /// </summary>
        static private void ReadEnum(XmlNode tnMainNode)
        {
            foreach (XmlNode tnEbene2 in tnMainNode.ChildNodes)
            {
                CdesEnum cEnum = new CdesEnum();
                // The instance is added first and filled afterwards. Without an id attribute its
                // Name stays null.
                EnumList.Add(cEnum);
                foreach (XmlAttribute at in tnEbene2.Attributes)
                {
                    if (at.Name.ToLower() == "id")
                    {
                        cEnum.Name = at.InnerText;
                    }
                }
                foreach (XmlNode tnEbene3 in tnEbene2.ChildNodes)
                {
                    CdesEnumEntry t = new CdesEnumEntry();
                    // The entry is added before its fields are set. A missing ord leaves ID at 0.
                    cEnum.EnumList.Add(t);
                    foreach (XmlAttribute enumVal in tnEbene3.Attributes)
                    {
                        if (enumVal.Name.ToLower() == "ord")
                        {
                            // A non-numeric ord throws, and ReadXMLFile's catch swallows the
                            // exception, which ends the custom merge at that point.
                            t.ID = Convert.ToInt32(enumVal.InnerText);
                        }
                    }
                    // The element's whole text becomes the entry's value.
                    t.Value = tnEbene3.InnerText;

                }
            }
        }
    }
}
