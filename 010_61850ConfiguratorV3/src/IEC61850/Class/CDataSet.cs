/*
 * Models an IEC 61850 data set node and the entries inside it for a configuration tree. SetNew
 * builds a CDataSetEntry from a chosen project element. It walks up the project to fill the LD,
 * LN, FC, DO and DA address fields, builds the display name, and adds editable
 * signal-preprocessing property groups for matching BOOLEAN, FLOAT32 and INT32 attributes.
 * InternalPropCnt and InternalPropExt store how many groups exist and of which types, so
 * ReadMyProperties can rebuild the client or server properties when loading from XML. GetDSObject
 * resolves a stored address back to an element in a project.
 */
using System.Linq;
using System.Xml;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.IEC61850.Class
{
    /// <summary>
    /// Data set container node that has no state of its own and only reacts when its DataSetName
    /// property is renamed.
    /// </summary>
    class CDataSet : CBaseClass, System.ICloneable
    {
        #region CONSTRUCTOR

        public CDataSet()
        {
            ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_DS.gif");
            PropertyChangedEvent += Event_PropertyChanged;
        }
        #endregion CONSTRUCTOR
        #region EVENTS

        /// <summary>
        /// Keeps the tree in step with DataSetName: Name, Text and the linked tree node's text all
        /// take the new value, and the node's tooltip is refreshed. Changes are ignored while
        /// ReferenceNode is null, so Name is not updated before a tree node is attached.
        /// </summary>
        private void Event_PropertyChanged(object sender, System.EventArgs e, CProperty cRaiseProperty)
        {
            if ((cRaiseProperty.Name == "DataSetName") && (ReferenceNode != null))
            {
                Name     = GetPropertyValueByName("DataSetName");
                Text     = Name;
                ReferenceNode.Text = Name;
                CGlobal.SetToolTipText_Server(ReferenceNode);
            }
        }
        #endregion EVENTS
        #region CLONE

        /// <summary>
        /// Base Clone copies the CBaseClass state into the new instance; CDataSet declares no
        /// fields of its own that would need copying.
        /// </summary>
        public object Clone()
        {
            CDataSet cDataSet = new CDataSet();
            Clone(cDataSet);
            return cDataSet;
        }
        #endregion CLONE
        #region I/O

        /// <summary>
        /// CDataSet writes and reads no extra XML beyond what the base class handles.
        /// </summary>
        public override void SaveMyProperties(XmlWriter xmlWriter)
        {
        }

        public override void ReadMyProperties(XmlNode tnNode, CGlobal.ENUM_61850_TARGET eTarget)
        {
        }
        #endregion I/O
    }

    /// <summary>
    /// One member of a data set, addressed by logical device, logical node prefix, class and
    /// instance, functional constraint, and data object and attribute names. These strings are what
    /// gets saved, while ReferenceElement is kept in memory only.
    /// </summary>
    class CDataSetEntry : CBaseClass, System.ICloneable
    {
        #region PROPERTIES
        public string LogicalDeviceInstance { get; set; }
        public string LogicalNodePrefix { get; set; }
        public string LogicalNodeClass { get; set; }
        public string LogicalNodeInstance { get; set; }
        public string DOName { get; set; }
        public string DAName { get; set; }
        public string FC { get; set; }

        /// <summary>
        /// Running total added per preprocessing group: 12 for BOOLEAN and 7 for FLOAT32 or INT32.
        /// On a client load, InternalPropCnt / 4 gives the number of ObjectVariable sets created.
        /// </summary>
        public int InternalPropCnt { get; set; }
        /// <summary>
        /// Pipe-separated basic types of the groups in creation order, e.g. "BOOLEAN|FLOAT32". On a
        /// server load the list is replayed to recreate the same groups.
        /// </summary>
        public string InternalPropExt { get; set; }
        /// <summary>
        /// Live link to the chosen project element. Both save and load skip it, so reading XML does
        /// not restore it here, and GetDSObject is the way back to the element.
        /// </summary>
        public IBaseElement ReferenceElement { get; set; }
        #endregion PROPERTIES
        #region CONSTRUCTOR

        public CDataSetEntry()
        {
            ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_DS.gif");
        }

        /// <summary>
        /// Initialises the entry from iRefNode, which must lie below a logical device, logical
        /// node, data object and functional constraint in cProject, since each looked-up parent is
        /// dereferenced. DAName and DOName are set before GetAdditionalLNInfo because that method
        /// may fold the attribute into the data object name.
        /// </summary>
        public void SetNew(IBaseElement iRefNode, C61850Project cProject)
        {
            ReferenceElement = iRefNode;

            var logicalDevice = cProject.GetParentByType(ReferenceElement.ID, typeof(CLogicalDevice)) as CLogicalDevice;
            var logicalNode   = cProject.GetParentByType(ReferenceElement.ID, typeof(CLogicalNode))   as CLogicalNode;
            var dataObject    = cProject.GetParentByType(ReferenceElement.ID, typeof(CDataObject))    as CDataObject;
            var fC            = cProject.GetParentByType(ReferenceElement.ID, typeof(CFunctionConstraint)) as CFunctionConstraint;

            // Only a data attribute reference gets a DAName; for a data object reference DAName
            // stays empty and SetName leaves it out.
            if (ReferenceElement.GetType() == typeof(CDataAttribute)) DAName = GetAttributeName(ReferenceElement, cProject);
            DOName = dataObject.GetName();
            LogicalDeviceInstance = logicalDevice.Name;
            LogicalNodeClass      = logicalNode.Name;
            // Ordinary nodes take prefix and instance from their own properties. LLN0, or a node
            // without properties, falls back to parsing its name, which also overwrites
            // LogicalNodeClass.
            if (!logicalNode.IsLLN0 && (logicalNode.Properties.Count > 0))
            {
                LogicalNodePrefix   = logicalNode.GetPropertyValueByName("LogicalNodePrefix");
                LogicalNodeInstance = logicalNode.GetPropertyValueByName("LogicalNodeInstance");
            }
            else
            {
                GetAdditionalLNInfo(logicalNode);
            }
            FC = fC.Name;
            SetName();

            GetMyProperties(iRefNode, cProject);
        }

        /// <summary>
        /// Builds the server-side preprocessing editor for iRefNode. The attributes
        /// GetElementsByTypeT returns, plus iRefNode itself if it is an attribute, are narrowed to
        /// ST or MX attributes named stVal, f or i of type BOOLEAN, FLOAT32 or INT32. Each
        /// attribute that remains adds one property group.
        /// </summary>
        public void GetMyProperties(IBaseElement iRefNode, C61850Project cProject)
        {
            var dataAttributes = cProject.GetElementsByTypeT<CDataAttribute>(typeof(CDataAttribute), iRefNode);
            if (iRefNode is CDataAttribute)
            {
                dataAttributes.Add((CDataAttribute) iRefNode);
            }

            // All three filters must pass: an MX attribute named f of type FLOAT32 stays, while an
            // ST attribute named q is dropped by the name filter.
            dataAttributes.RemoveAll(x => (x.FC != "ST") && (x.FC != "MX"));
            dataAttributes.RemoveAll(x => (x.Name != "stVal") && (x.Name != "f") && (x.Name != "i"));
            dataAttributes.RemoveAll(
                x => (x.BasicType != "BOOLEAN") && (x.BasicType != "FLOAT32") && (x.BasicType != "INT32"));

            // Shared across all groups so each one is placed after the previous;
            // ServerPreProcess_GetProperties advances it by 4 for BOOLEAN and by 3 for the other
            // types.
            var iHorOffset = 0;
            foreach (var dataAttribute in dataAttributes)
            {
                if (dataAttribute.BasicType == "BOOLEAN")
                {
                    ServerPreProcess_GetProperties(dataAttribute.BasicType, ref iHorOffset);
                    // When iRefNode has children, the name field gets the path from iRefNode to
                    // the attribute via GetFBPath; otherwise the bare attribute name is used.
                    if (cProject.HaveSubElements(iRefNode.ID))
                    {
                        // SetLastPropertyValue targets the newest property with this name, i.e.
                        // the group just added, because earlier BOOLEAN groups carry the same
                        // property name.
                        SetLastPropertyValue(
                            "Server_SignalPreprocessBool_Name",
                            cProject.GetFBPath(dataAttribute.ID, iRefNode.ID));
                    }
                    else
                    {
                        SetLastPropertyValue("Server_SignalPreprocessBool_Name", dataAttribute.Name);
                    }
                    // Bookkeeping saved to XML so loading can rebuild the groups. The separator
                    // only goes between entries: BOOLEAN then INT32 gives "BOOLEAN|INT32" and a
                    // count of 19.
                    InternalPropCnt += 12;
                    InternalPropExt += (string.IsNullOrEmpty(InternalPropExt) ? string.Empty : "|") +
                                       dataAttribute.BasicType;
                }
                else if (dataAttribute.BasicType == "FLOAT32")
                {
                    ServerPreProcess_GetProperties(dataAttribute.BasicType, ref iHorOffset);
                    if (cProject.HaveSubElements(iRefNode.ID))
                    {
                        SetLastPropertyValue(
                            "Server_SignalPreprocessFloat_Name",
                            cProject.GetFBPath(dataAttribute.ID, iRefNode.ID));
                    }
                    else
                    {
                        SetLastPropertyValue("Server_SignalPreprocessFloat_Name", dataAttribute.Name);
                    }

                    InternalPropCnt += 7;
                    InternalPropExt += (string.IsNullOrEmpty(InternalPropExt) ? string.Empty : "|") +
                                       dataAttribute.BasicType;
                }
                else if (dataAttribute.BasicType == "INT32")
                {
                    ServerPreProcess_GetProperties(dataAttribute.BasicType, ref iHorOffset);
                    if (cProject.HaveSubElements(iRefNode.ID))
                    {
                        SetLastPropertyValue(
                            "Server_SignalPreprocessINT_Name",
                            cProject.GetFBPath(dataAttribute.ID, iRefNode.ID));
                    }
                    else
                    {
                        SetLastPropertyValue("Server_SignalPreprocessINT_Name", dataAttribute.Name);
                    }

                    InternalPropCnt += 7;
                    InternalPropExt += (string.IsNullOrEmpty(InternalPropExt) ? string.Empty : "|") +
                                       dataAttribute.BasicType;
                }
            }
            // Wiring runs after all groups exist, so the visible and disable conditions can find
            // their target properties in the full list.
            RegisterPropertyEvents();
        }

        /// <summary>
        /// Builds the reference text from the address fields. For example, LD "LD0", no prefix,
        /// class "XCBR", instance "1", FC "ST", DO "Pos" and DA "stVal" give
        /// "LD0/XCBR1.ST.Pos.stVal". An empty DO or DA part is left out together with its dot.
        /// </summary>
        public void SetName()
        {
            Name =  LogicalDeviceInstance + "/" +
                    LogicalNodePrefix + LogicalNodeClass + LogicalNodeInstance + "." +
                    FC +
                    (string.IsNullOrEmpty(DOName) ? string.Empty : "." + DOName) +
                    (string.IsNullOrEmpty(DAName) ? string.Empty : "."  + DAName);
            Text = Name;
        }

        /// <summary>
        /// Derives prefix, class and instance from the logical node's name alone, with the instance
        /// being the trailing digit run. Each model class whose name appears in the node name sets
        /// the prefix to the text before it and the class to itself. The loop keeps going, so the
        /// last matching class in the model list wins.
        /// </summary>
        private void GetAdditionalLNInfo(CLogicalNode cLogicalNode)
        {
            var bFound = false;
            LogicalNodeInstance = GetInstanceNo(cLogicalNode.Name);
            foreach (var logicalNode in _61850ConfiguratorV3.Engine.C61850Model.GetLogicalNodes())
            {
                if (!cLogicalNode.Name.Contains(logicalNode.Name)) continue;
                LogicalNodePrefix = cLogicalNode.Name.Substring(0, cLogicalNode.Name.IndexOf(logicalNode.Name));
                LogicalNodeClass  = logicalNode.Name;

                bFound = true;

                // When the model marks the referenced attribute of this data object as a CDC one,
                // the attribute moves into DOName: DOName "A" with DAName "B" becomes "A.B" with
                // an empty DAName. Later iterations then skip this block.
                if (string.IsNullOrEmpty(DAName)) continue;
                var dataObjs = _61850ConfiguratorV3.Engine.C61850Model.GetAllDataObjectsOfLN(logicalNode);
                if (!dataObjs.Exists(x => x.Name == DOName)) continue;
                var dataObj = dataObjs.Find(x => x.Name == DOName);
                if (!dataObj.CDCRef.DataAttributes.Exists(x => x.Name == DAName)) continue;
                if (!dataObj.CDCRef.DataAttributes.Find(x => x.Name == DAName).IsCDC) continue;
                DOName += "." + DAName;
                DAName  = string.Empty;
            }

            // Fallback when no model class matches: trailing digits are stripped, the last four
            // characters of the rest become the class and the remainder the prefix. For example,
            // "ABCXYZW12" gives prefix "ABC" and class "XYZW". The stripped name needs at least
            // four characters, or Substring throws.
            if (bFound) return;
            var sTmp = string.Empty;
            for (var i = (cLogicalNode.Name.Length - 1); i > 1; i--)
            {
                if (!char.IsDigit(cLogicalNode.Name[i]))
                {
                    sTmp += cLogicalNode.Name.Substring(0, i) + cLogicalNode.Name[i];
                    break;
                }
            }

            LogicalNodePrefix = sTmp.Substring(0, sTmp.Length - 4);
            LogicalNodeClass  = sTmp.Substring(sTmp.Length - 4, 4);
        }

        /// <summary>
        /// Returns the run of digits at the end of sName, because any non-digit clears what was
        /// collected so far; "XCBR12" gives "12" and "A1B" gives an empty string.
        /// </summary>
        private string GetInstanceNo(string sName)
        {
            var sOut = string.Empty;
            if (sName != "LLN0") // No instance number at LLN0
            {
                for (var sIndex = 0; sIndex < sName.Length; sIndex++)
                {
                    if (char.IsDigit(sName[sIndex]))
                    {
                        sOut += sName[sIndex];
                    }
                    else
                    {
                        sOut = string.Empty;
                    }
                }
            }

            return sOut;
        }

        /// <summary>
        /// Recursively prefixes the names of enclosing data attributes, stopping at the first
        /// parent that is not a CDataAttribute. For example, attribute "i" under attribute "mag"
        /// under a data object gives "mag.i".
        /// </summary>
        private string GetAttributeName(IBaseElement iReferenceElement, C61850Project cProject)
        {
            var sDAName = iReferenceElement.Name;
            var parentOfReference = cProject.GetParent(iReferenceElement.IDParent);
            if (parentOfReference.GetType() == typeof(CDataAttribute))
            {
                sDAName = GetAttributeName(parentOfReference, cProject) + "." + iReferenceElement.Name;
            }
            return sDAName;
        }
        #endregion CONSTRUCTOR
        #region I/O

        /// <summary>
        /// Handles one saved PropertyInternal node: Name selects a property of this class by
        /// reflection, and Val is converted to that property's type, so "19" becomes an int for
        /// InternalPropCnt. If Name matches no property, nothing is set.
        /// </summary>
        public override void ReadMyProperties(XmlNode tnNode, CGlobal.ENUM_61850_TARGET eTarget)
        {
            var sPropName = "";
            string sPropVal = null;

            foreach (XmlAttribute attribute in tnNode.Attributes)
            {
                if (attribute.Name == "Name")
                {
                    sPropName = attribute.InnerText;
                }
                else if (attribute.Name == "Val")
                {
                    sPropVal = attribute.InnerText;
                }
            }

            var cPropertyInfo = GetType().GetProperty(sPropName);
            if ((cPropertyInfo != null) && (cPropertyInfo.PropertyType != typeof(IBaseElement)))
            {
                cPropertyInfo.SetValue(this, System.Convert.ChangeType(sPropVal, cPropertyInfo.PropertyType), null);
            }

            // The rebuilds run only when the node just read is the count or the type list, so they
            // happen once per load and use the value set just above.
            if ((sPropName == "InternalPropCnt") && eTarget == CGlobal.ENUM_61850_TARGET.Client)
            {                
                // The client side adds InternalPropCnt / 4 sets of four ObjectVariable fields at
                // positions i + 2. A count of 12 gives positions 2, 3 and 4, and integer division
                // makes a count of 7 give one set.
                for (var i = 0; i < (InternalPropCnt / 4); i++)
                {
                    Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(typeof(CDataAttribute), "ObjectVariable_Label", 1, i+2, 1));
                    Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(typeof(CDataAttribute), "ObjectVariable", 1, i + 2, 2));
                    Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(typeof(CDataAttribute), "ObjectVariablePath", 1, i + 2, 3));
                    Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(typeof(CDataAttribute), "ObjectVariableType", 1, i + 2, 4));
                }

                // Hooks every property, not only the newly added ones, to this entry and its
                // change handler.
                foreach (var cProperty in Properties)
                {
                    cProperty.iOwner = this;
                    cProperty.PropertyChangedEvent += Event_PropertyChanged;
                }
            }
            else if ((sPropName == "InternalPropExt") && eTarget == CGlobal.ENUM_61850_TARGET.Server)
            {
                // The server side replays the stored type list, so the groups return in their
                // original order with the same offsets. SaveMyProperties skips null values, so
                // this branch runs only when a list was saved.
                var sExt = InternalPropExt.Split('|');
                var iHorOffset = 0;
                foreach (var sType in sExt)
                {
                    ServerPreProcess_GetProperties(sType, ref iHorOffset);
                }
                RegisterPropertyEvents();
            }
        }

        /// <summary>
        /// Appends one property group for sType: a separator, a name field and type-specific
        /// choice, help and timing or hysteresis fields, each placed with iHorOffset added. BOOLEAN
        /// adds twelve properties and moves iHorOffset on by 4, while FLOAT32 and INT32 add eight
        /// and move it by 3. Any other type adds nothing.
        /// </summary>
        private void ServerPreProcess_GetProperties(string sType, ref int iHorOffset)
        {
            if (sType == "BOOLEAN")
            {
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessBool_Separator", 4, 1 + iHorOffset, 1));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessBool_Name_Label", 1, 2 + iHorOffset, 1));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessBool_Name", 2, 2 + iHorOffset, 2));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessBool_Choice_Label", 1, 3 + iHorOffset, 1));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessBool_Choice", 2, 3 + iHorOffset, 2));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessBool_Help", 1, 3 + iHorOffset, 4));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessBool_Delay_Label", 1, 4 + iHorOffset, 1));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessBool_Delay", 1, 4 + iHorOffset, 2));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessBool_OnTime_Label", 1, 4 + iHorOffset, 1));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessBool_OnTime", 1, 4 + iHorOffset, 2));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessBool_OffTime_Label", 1, 4 + iHorOffset, 3));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessBool_OffTime", 1, 4 + iHorOffset, 4));
                iHorOffset += 4;
            }
            else if (sType == "FLOAT32")
            {
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessFloat_Separator", 4, 1 + iHorOffset, 1));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessFloat_Name_Label", 1, 2 + iHorOffset, 1));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessFloat_Name", 2, 2 + iHorOffset, 2));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessFloat_Choice_Label", 1, 3 + iHorOffset, 1));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessFloat_Choice", 1, 3 + iHorOffset, 2));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessFloat_Hysteresis_Label", 1, 3 + iHorOffset, 3));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessFloat_Hysteresis", 1, 3 + iHorOffset, 4));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessHysteresis_Help", 1, 3 + iHorOffset, 5));
                iHorOffset += 3;
            }
            else if (sType == "INT32")
            {
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessINT_Separator", 4, 1 + iHorOffset, 1));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessINT_Name_Label", 1, 2 + iHorOffset, 1));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessINT_Name", 2, 2 + iHorOffset, 2));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessINT_Choice_Label", 1, 3 + iHorOffset, 1));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessINT_Choice", 1, 3 + iHorOffset, 2));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessINT_Hysteresis_Label", 1, 3 + iHorOffset, 3));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessINT_Hysteresis", 1, 3 + iHorOffset, 4));
                Properties.Add(_61850ConfiguratorV3.Engine.CPropertyModel.GetProperty(GetType(), "Server_SignalPreprocessHysteresis_Help", 1, 3 + iHorOffset, 5));
                iHorOffset += 3;
            }
        }

        /// <summary>
        /// Writes one PropertyInternal element with Name and Val for each public property declared
        /// directly on this runtime type, skipping null values and the IBaseElement link. Values
        /// are stored through ToString and read back by ReadMyProperties.
        /// </summary>
        public override void SaveMyProperties(XmlWriter xmlWriter)
        {
            foreach (var cPropertyInfo in GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly))
            {
                if (cPropertyInfo.GetValue(this, null) == null) continue;
                if (cPropertyInfo.PropertyType == typeof(IBaseElement)) continue;

                xmlWriter.WriteStartElement("PropertyInternal");
                xmlWriter.WriteAttributeString("Name", cPropertyInfo.Name);
                xmlWriter.WriteAttributeString("Val", cPropertyInfo.GetValue(this, null).ToString());
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Resolves the stored address back to a project element, stepping from logical device down
        /// to data object or attribute. It returns null as soon as any step finds nothing, and
        /// returns the data object itself when DAName is empty.
        /// </summary>
        public IBaseElement GetDSObject(C61850Project cProject)
        {
            var  guidParent = System.Guid.Empty;
            // Logical devices are searched under the root if the root is a CServer; otherwise
            // guidParent stays Guid.Empty and they are searched among the top-level elements.
            var  cParent    = cProject.Find(x => x.IDParent == System.Guid.Empty);
            if ((cParent.GetType() == typeof(CServer))) guidParent = cParent.ID;
            var  iDevice    = cProject.Find(x => (x.IDParent == guidParent) && (x.Name == LogicalDeviceInstance));
            if  (iDevice    == null) return null;
            // The logical node is matched on its Text, not its Name, against the joined prefix,
            // class and instance.
            var  iLogicalNode = cProject.Find(x => (x.IDParent == iDevice.ID) && (x.Text == (LogicalNodePrefix + LogicalNodeClass + LogicalNodeInstance)));
            if  (iLogicalNode == null) return null;
            var  iFunctionConstraint = cProject.Find(x => (x.IDParent == iLogicalNode.ID) && (x.Name == FC));
            if  (iFunctionConstraint == null) return null;
            var  iDataObject    = GetDSElement(iFunctionConstraint.ID, DOName, cProject);
            if  (iDataObject    == null) return null;
            if  (string.IsNullOrEmpty(DAName)) return iDataObject;
            var  iDataAttribute = GetDSElement(iDataObject.ID,         DAName, cProject);
            if  (iDataAttribute == null) return null;
            return iDataAttribute;
        }

        /// <summary>
        /// Finds the element that sPath names under guidParent. A single segment matches the first
        /// child whose Name, data-object GetName() or Text equals it. A dotted path such as "mag.i"
        /// is walked down one child level per segment by Name, returning null at the first missing
        /// level.
        /// </summary>
        private IBaseElement GetDSElement(System.Guid guidParent, string sPath, C61850Project cProject)
        {
            IBaseElement iBaseElement = null;
            var      sPaths      = sPath.Split('.');
            if (sPaths.Length == 1)
            {
                // DO level
                var cElements  = cProject.FindAll(x => x.IDParent == guidParent);
                var sComp      = string.Empty;
                foreach (var cElement in cElements)
                {
                    sComp = cElement.Name;
                    if (cElement is CDataObject) sComp = ((CDataObject) cElement).GetName();
                    if ((sComp != sPath) && (cElement.Text != sPath)) continue;
                    iBaseElement = cElement;
                    break;
                }
            }
            else
            {
                // DA level
                foreach (var sItem in sPaths)
                {
                    var sItem1 = sItem;
                    iBaseElement = cProject.Find(x => (x.IDParent == guidParent) && (x.Name == sItem1));
                    if (iBaseElement != null) guidParent = iBaseElement.ID;
                    else return null;
                }
            }
            return iBaseElement;
        }
        #endregion I/O
        #region GENERAL
        /// <summary>
        /// Binds every property to this entry, subscribes its change handler and applies its
        /// initial invisibility. Each visible or disable condition is then linked to the named
        /// property whose position is the same as the dependent's or one before it, and the
        /// dependent is added to that property's RefInvisibleProperties. Position matters as well
        /// as name because groups of the same type repeat the same property names.
        /// </summary>
        public void RegisterPropertyEvents()
        {
            foreach (var cProp in Properties)
            {
                cProp.iOwner = this;
                cProp.PropertyChangedEvent += Event_PropertyChanged;
                CheckPropertyForInvisible(cProp);
            }

            foreach (var cPair in from cProp in Properties from cVisProp in cProp.VisibleCondition
                                  let cPropRef = Properties.Find(x => (x.Name == cVisProp.InvisibleObjectName) && ((x.Position.Horizontal == cProp.Position.Horizontal) || ((x.Position.Horizontal+1) == cProp.Position.Horizontal))) where cPropRef != null select new { cProp, cPropRef })
            {
                cPair.cPropRef.RefInvisibleProperties.Add(cPair.cProp);
            }

            foreach (var cPair in from cProp in Properties from cVisProp in cProp.DisableCondition
                                  let cPropRef = Properties.Find(x => (x.Name == cVisProp.DisableObjectName) && ((x.Position.Horizontal == cProp.Position.Horizontal) || ((x.Position.Horizontal+1) == cProp.Position.Horizontal))) where cPropRef != null select new { cProp, cPropRef })
            {
                cPair.cPropRef.RefInvisibleProperties.Add(cPair.cProp);
            }
        }

        /// <summary>
        /// Scans from the end so the most recently added property with this name gets the value; if
        /// no property has this name, nothing happens.
        /// </summary>
        private void SetLastPropertyValue(string sPropertyName, string sValue)
        {
            for (var i = (Properties.Count - 1); i >= 0; i--)
            {
                if (Properties[i].Name != sPropertyName) continue;
                Properties[i].Value.Value = sValue;
                return;
            }
        }
        #endregion GENERAL
        #region CLONE

        /// <summary>
        /// Copies the address fields, counter and type list after the base state. ReferenceElement
        /// is assigned directly, so the copy refers to the same project element.
        /// </summary>
        public object Clone()
        {
            var cDataSetEntry = new CDataSetEntry();
            Clone(cDataSetEntry);
            cDataSetEntry.LogicalDeviceInstance = LogicalDeviceInstance;
            cDataSetEntry.LogicalNodePrefix     = LogicalNodePrefix;
            cDataSetEntry.LogicalNodeClass      = LogicalNodeClass;
            cDataSetEntry.LogicalNodeInstance   = LogicalNodeInstance;
            cDataSetEntry.DOName                = DOName;
            cDataSetEntry.DAName                = DAName;
            cDataSetEntry.FC                    = FC;
            cDataSetEntry.ReferenceElement      = ReferenceElement;
            cDataSetEntry.InternalPropCnt       = InternalPropCnt;
            cDataSetEntry.InternalPropExt       = InternalPropExt;
            return cDataSetEntry;
        }
        #endregion CLONE
        #region IUPDATE
        /// <summary>
        /// Refreshes the client tree label: Name is rebuilt, then any non-empty ObjectVariable
        /// values are appended in brackets, e.g. "LD0/XCBR1.ST.Pos     [a, b]". With no such
        /// values, Text is just Name.
        /// </summary>
        public void SetText_Client(C61850Project c61850Project)
        {
            // 1. Update Name
            SetName();

            var sRes = new System.Collections.Generic.List<string>();
            foreach (var cProp in Properties.FindAll(x => x.Name == "ObjectVariable").Where(cProp => !string.IsNullOrEmpty(cProp.Value.Value)))
            {
                sRes.Add(cProp.Value.Value);
            }

            // 2. Add additional information
            if (sRes.Count > 0)
                Text = Text + "     [" + string.Join(", ", sRes.ToArray()) + "]";
        }
        #endregion IUPDATE
    }
}
