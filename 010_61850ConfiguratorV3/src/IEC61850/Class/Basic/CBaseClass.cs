/*
 * Base class for every element of the IEC 61850 project tree. It holds the element's name, text,
 * check state, parent link and a list of CProperty objects, and works out which properties are
 * visible or read-only from conditions stored on other properties. Property sets come from
 * CPropertyModel by element type, target and an optional set name. Loading wires each property's
 * change event back to its owner, which re-evaluates dependent properties and forwards the change.
 * SaveMeToXml and ReadMeFromXml write and rebuild elements and their subtrees as XML. On the
 * client side, checking a node switches the property sets of the node and its subtree and rewrites
 * function block names under a path rooted at the owning CServer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using _61850ConfiguratorV3.Engine;
using System.Reflection;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.IEC61850.Class.Basic
{
    internal abstract class CBaseClass : IBaseElement
    {
        /// <summary>
        /// Besides sender and args, the handler gets the CProperty that changed, so a listener
        /// knows which property raised the event.
        /// </summary>
        public delegate void SenderHandler(object sender, EventArgs e, CProperty cRaiseProperty);
        /// <summary>
        /// Raised by Event_PropertyChanged after dependent properties have been re-evaluated.
        /// ReadMeFromXml also raises it, with null sender and args, for each property restored from
        /// XML.
        /// </summary>
        public event SenderHandler PropertyChangedEvent;

        private List<IBaseElement> _Subnodes = new List<IBaseElement>();
        private IBaseElement _Parent;
        /// <summary>
        /// Stays Guid.Empty until ID is first read; the ID getter then creates the value.
        /// </summary>
        private Guid _ID = Guid.Empty;
        /// <summary>
        /// Guid.Empty marks the project root: Register_AutoDeclareAll takes the first project
        /// element whose IDParent is Guid.Empty as the element that owns the AutoDeclareAll switch.
        /// </summary>
        private Guid _IDParent = Guid.Empty;
        private int _ImageIndex;
        /// <summary>
        /// Index of the named property set. GetMyProperties(eTarget, sName) stores it through
        /// CGlobal.PropTypeToIndex, SaveMeToXml writes it, and ReadMeFromXml maps it back with
        /// CGlobal.IndexToPropType when reading client projects.
        /// </summary>
        private int _PropType = 0;
        private bool _Checked;
        private List<CProperty> _lProperties = new List<CProperty>();

        private string _sNodeName = "";
        private string _sNodeDesc = "";

        /// <summary>
        /// Called by SaveMeToXml after the element's own attributes and before its Property child
        /// elements, so whatever it writes lands inside the element.
        /// </summary>
        public abstract void SaveMyProperties(XmlWriter xmlWriter);
        /// <summary>
        /// Called by ReadMeFromXml for each PropertyClass or PropertyInternal child element.
        /// </summary>
        public abstract void ReadMyProperties(XmlNode tnNode,CGlobal.ENUM_61850_TARGET eTarget);
        
        
        private TreeNode _ReferenceNode
        {
            get;
            set;
        }
        /// <summary>
        /// ReadMeFromXml first fills this from the Name attribute; a Text attribute or a Text child
        /// element then overwrites it.
        /// </summary>
        private String _Text
        {
            get;
            set;
        }

        public List<IBaseElement> Subnodes
        {
            get { return _Subnodes; }
            set { _Subnodes = value; }

        }

        public IBaseElement Parent
        {
            get { return _Parent; }
            set { _Parent = value; }

        }

        public Int32 ImageIndex
        {
            get { return _ImageIndex; }
            set { _ImageIndex = value; }
        }

        public Int32 PropType
        {
            get { return _PropType; }
            set { _PropType = value; }
        }


        public Guid IDParent
        {
            get { return _IDParent; }
            set { _IDParent = value; }
        }

        /// <summary>
        /// The ID is created on first read and has no setter. Clone therefore does not carry it
        /// over, and a copy gets its own new ID the first time it is asked.
        /// </summary>
        public Guid ID
        {
            get
            {
                if (_ID == Guid.Empty)
                    _ID = Guid.NewGuid();
                return _ID;
            }
        }

        public String Name
        {
            get { return _sNodeName; }
            set { _sNodeName = value; }
        }

        public String Description
        {
            get { return _sNodeDesc; }
            set { _sNodeDesc = value; }
        }

        /// <summary>
        /// Assigning replaces the list reference. GetMyProperties swaps in the model's list this
        /// way, so code still holding the old list no longer sees this element's properties.
        /// </summary>
        public List<CProperty> Properties
        {
            get { return _lProperties; }
            set { _lProperties = value; }
        }

        public String Text
        {
            get { return _Text; }
            set { _Text = value; }
        }

        public Boolean Checked
        {
            get { return _Checked; }
            set { _Checked = value; }
        }

        public TreeNode ReferenceNode
        {
            get { return _ReferenceNode; }
            set { _ReferenceNode = value; }
        }

        /// <summary>
        /// Updates the first property with that name, or appends a new hidden property when none
        /// exists. Either way its dependents are re-evaluated. With several properties of the same
        /// name, such as data set entry variables at different horizontal positions, only the first
        /// found is changed. A property added here has no owner set and no change handler.
        /// </summary>
        public void SetProperty(String sName, String sValue)
        {
            CProperty cProperty = this.Properties.Find(x => x.Name == sName);
            
            if (cProperty != null)
            {
                cProperty.Value.Value = sValue;
            }
            else
            {
                cProperty = new CProperty();
                cProperty.Name = sName;
                cProperty.Value.Value = sValue;
                cProperty.IsVisible = false;
                this.Properties.Add(cProperty);
            }
            CheckPropertyForInvisible(cProperty);
        }
        /// <summary>
        /// Same as SetProperty, but a missing name is ignored and nothing is added.
        /// </summary>
        public void SetPropertyIfExits(String sName, String sValue)
        {
            CProperty cProperty = this.Properties.Find(x => x.Name == sName);

            if (cProperty != null)
            {
                cProperty.Value.Value = sValue;
                CheckPropertyForInvisible(cProperty);
            }
        }

        /// <summary>
        /// Throws away the current property list and takes the model's description for this runtime
        /// type and target. Values set earlier are lost. Each new property gets this element as
        /// owner and Event_PropertyChanged as handler, and its dependents are evaluated before the
        /// AutoDeclareAll switch is applied.
        /// </summary>
        public void GetMyProperties(CGlobal.ENUM_61850_TARGET eTarget)
        {
            Properties.Clear();
            CPropertyModel.CobjectDescription lProp = CPropertyModel.GetMyProperties(this.GetType(),eTarget);
            this.Properties = lProp.Properties;
            foreach (CProperty cProp in this.Properties)
            {
                cProp.iOwner = this;
                cProp.PropertyChangedEvent += Event_PropertyChanged;
                CheckPropertyForInvisible(cProp);
            }
            Register_AutoDeclareAll(eTarget);
        }

        /// <summary>
        /// Loads the named property set, such as "Selected" or "ParentSelected". PropType is
        /// updated to match so the set can be restored when the element is read back from XML.
        /// </summary>
        public void GetMyProperties(CGlobal.ENUM_61850_TARGET eTarget,String sName)
        {
            Properties.Clear();
            CPropertyModel.CobjectDescription lProp = CPropertyModel.GetMyProperties(this.GetType(), eTarget, sName);
            this.Properties = lProp.Properties;
            foreach (CProperty cProp in this.Properties)
            {
                cProp.iOwner = this;
                cProp.PropertyChangedEvent += Event_PropertyChanged;
                CheckPropertyForInvisible(cProp);
            }
            this.PropType = CGlobal.PropTypeToIndex(sName);
            Register_AutoDeclareAll(eTarget);
        }
        /// <summary>
        /// Finds the project root of the client or server project for the given target; any other
        /// target does nothing. If the root has an AutoDeclareAll property, this element follows
        /// its changes.
        /// </summary>
        public void Register_AutoDeclareAll(CGlobal.ENUM_61850_TARGET eTarget)
        {
            IBaseElement iEle = null;
            if (eTarget == CGlobal.ENUM_61850_TARGET.Client)
                iEle = CGlobal.cClientProject.Where(x => x.IDParent == Guid.Empty).FirstOrDefault();
            else if (eTarget == CGlobal.ENUM_61850_TARGET.Server)
                iEle = CGlobal.cServerProject.Where(x => x.IDParent == Guid.Empty).FirstOrDefault();

            if (iEle != null)
            {
                CProperty cProp = iEle.GetPropertyByName("AutoDeclareAll");
                if(cProp != null)
                    cProp.PropertyChangedEvent += Event_AutoDeclareChanged;
                // Called once directly so existing properties take the current switch value right
                // away, when the project has that switch.
                if (cProp != null)
                    Event_AutoDeclareChanged(null,null,cProp);
            }
        }
        /// <summary>
        /// Applies the AutoDeclareAll switch to every property marked AutoDeclare. A root value of
        /// "1" sets AutoDeclareValue to true; any other value, such as "0" or an empty string, sets
        /// it to false. Dependents of each changed property are then re-evaluated.
        /// </summary>
        private void Event_AutoDeclareChanged(object sender,EventArgs e,CProperty cRaiseProperty)
        {
            List<CProperty> lProp = Properties.FindAll(x => x.Value.AutoDeclare);
            foreach (CProperty cProp in lProp)
            {
                cProp.Value.AutoDeclareValue = cRaiseProperty.Value.Value == "1";
                CheckPropertyForInvisible(cProp);
            }
        }
        /// <summary>
        /// Recomputes visibility and read-only state of every property listed in
        /// cRaiseProperty.RefInvisibleProperties. RegisterPropertyEvents builds those reverse
        /// links. When the list is empty, nothing happens.
        /// </summary>
        public void CheckPropertyForInvisible(CProperty cRaiseProperty)
        {
            if (cRaiseProperty.RefInvisibleProperties.Count > 0)
            {
                Boolean xReadOnly, xInvisible;
                foreach (CProperty cProp in cRaiseProperty.RefInvisibleProperties)
                {
                    xInvisible = false;
                    // With one or more disable conditions the start value is false, so only a
                    // matching condition or the node check state can make the property read-only.
                    xReadOnly = cProp.DisableCondition.Count <= 0 && cProp.Readonly;//Solange eine Bedingung vorhanden ist kann diese den ReadOnly nicht von false auf true setzen.
                    // A dependent is hidden when a visible condition that names the raising
                    // property lists that property's current value, or the name of the current
                    // target. For example, condition {"0"} on property X hides the dependent while
                    // X is "0". Conditions that name other properties are not looked at in this
                    // pass, so the result depends only on the raising property.
                    foreach (CProperty.CPropVisible cVisProp in cProp.VisibleCondition)
                    {
                        if (cVisProp.InvisibleObjectName == cRaiseProperty.Name)
                        {
                            foreach (String sCond in cVisProp.InvisibleCondition)
                            {
                                if (sCond == cRaiseProperty.Value.Value)
                                {
                                    xInvisible = true;
                                    break;
                                }
                                if (CGlobal.eCurrentTarget.ToString() == sCond)
                                {
                                    xInvisible = true;
                                    break;
                                }
                            }
                        }
                    }
                    // Disable conditions are checked against the named property's own current
                    // value on this element, whichever property raised the change. A match sets
                    // read-only. A condition named "NodeChecked" that matches no property instead
                    // sets read-only to the element's unchecked state, even if an earlier
                    // condition had set it.
                    foreach (CProperty.CPropDisable cVisProp in cProp.DisableCondition)
                    {
                        CProperty cTmp = this.GetPropertyByName(cVisProp.DisableObjectName);
                        if (cTmp != null)
                        {
                            if (cVisProp.DisableObjectName == cTmp.Name)
                            {
                                foreach (String sCond in cVisProp.DisableCondition)
                                {
                                    // When the raising property uses a TextBoxAD component, the
                                    // compared value is the named property's AutoDeclareValue
                                    // turned into "1" or "0" through Convert.ToByte, so true
                                    // becomes "1". Otherwise the named property's Value is
                                    // compared.
                                    String sValue = cRaiseProperty.ComponentType == typeof(TextBoxAD) ? Convert.ToByte(cTmp.Value.AutoDeclareValue).ToString() : cTmp.Value.Value;
                                    if (sCond == sValue)
                                    {
                                        xReadOnly = true;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (cVisProp.DisableObjectName == "NodeChecked")
                        {
                            xReadOnly = !this.Checked;
                        }
                    }
                    // The results are written only to this dependent. Its own dependents are not
                    // re-evaluated here.
                    cProp.IsVisible = !xInvisible;
                    cProp.Readonly = xReadOnly;
                }
            }
        }

        /// <summary>
        /// Handler attached to each owned property. Dependents are updated before the element's
        /// event is raised, so listeners already see the new visibility and read-only state.
        /// </summary>
        public void Event_PropertyChanged(object sender, EventArgs e,CProperty cRaiseProperty)
        {
            CheckPropertyForInvisible(cRaiseProperty);
            if (PropertyChangedEvent != null)
                PropertyChangedEvent(sender, e,cRaiseProperty);
        }

        /// <summary>
        /// Wires owner and handler for every property and evaluates its dependents. It then builds
        /// reverse links: each property P whose visible or disable condition names a property Q is
        /// added to Q.RefInvisibleProperties, so a later change of Q re-evaluates P. Links use
        /// Find, so only the first property with the given name gets them. The first loop runs
        /// before these links are added, so it sees only links that already exist.
        /// </summary>
        public void RegisterPropertyEvents()
        {
            foreach(CProperty cProp in this.Properties)
            {
                cProp.iOwner = this;
                cProp.PropertyChangedEvent += Event_PropertyChanged;
                CheckPropertyForInvisible(cProp);
            }
            foreach(CProperty cPro in this.Properties)
            {
                foreach (CProperty.CPropVisible cVisProp in cPro.VisibleCondition)
                {
                    CProperty property = this.Properties.Find(x => x.Name == cVisProp.InvisibleObjectName);
                    if (property != null)
                    {
                        property.RefInvisibleProperties.Add(cPro);
                    }
                }
            }
            foreach (CProperty cPro in this.Properties)
            {
                foreach (CProperty.CPropDisable cVisProp in cPro.DisableCondition)
                {
                    CProperty property = this.Properties.Find(x => x.Name == cVisProp.DisableObjectName);
                    if (property != null)
                    {
                        property.RefInvisibleProperties.Add(cPro);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the property's description text, or an empty string when the name is unknown.
        /// </summary>
        public String GetPropertyText(String sName)
        {
            CProperty cProperty = this.Properties.Find(x => x.Name == sName);
            return cProperty != null ? cProperty.Description.Text : String.Empty;
        }

        /// <summary>
        /// Returns an empty string both for an unknown name and for an empty value, so callers
        /// cannot tell these apart.
        /// </summary>
        public String GetPropertyValueByName(String sName)
        {
            CProperty cProperty = this.Properties.Find(x => x.Name == sName);
            return cProperty != null ? cProperty.Value.Value : String.Empty;
        }

        /// <summary>
        /// Unlike the two lookups above, this returns null for an unknown name.
        /// </summary>
        public CProperty GetPropertyByName(String sName)
        {
            return _lProperties.Find(x => x.Name == sName);
        }

        #region "XML"
        /// <summary>
        /// Writes one element named after the runtime type, with Name, Text, Checked and PropType
        /// attributes. A non-recursive save adds a Path attribute with the project path joined by
        /// "|", so a single element can be placed again. It then writes the subclass's own data,
        /// one Property element per stored property, and, when recursive, each child element inside
        /// this one. SetStatus is only called for logical nodes and data objects.
        /// </summary>
        public void SaveMeToXml(C61850Project cProject, XmlWriter xmlWriter, Boolean xRekursiv, Action<String> SetStatus)
        {
            if (SetStatus != null)
            {
                if (this is CLogicalNode || this is CDataObject)
                    SetStatus.Invoke("Save object: " + this.Text);
            }
            xmlWriter.WriteStartElement(this.GetType().Name);
            xmlWriter.WriteStartAttribute("Name");
            xmlWriter.WriteValue(_sNodeName);
            xmlWriter.WriteStartAttribute("Text");
            xmlWriter.WriteValue(_Text);
            xmlWriter.WriteStartAttribute("Checked");
            // WriteValue with a Boolean produces "true" or "false", which is exactly what
            // ReadMeFromXml compares against.
            xmlWriter.WriteValue(_Checked);
            xmlWriter.WriteStartAttribute("PropType");
            xmlWriter.WriteValue(_PropType);
            if (!xRekursiv)
            {
                xmlWriter.WriteStartAttribute("Path");
                xmlWriter.WriteValue(cProject.GetPath(this.ID, "|", false, null));
            }
            xmlWriter.WriteEndAttribute();

            SaveMyProperties(xmlWriter);
            foreach (CProperty cProp in _lProperties)
            {
                // Label properties and properties without a Class are not saved; on reading they
                // keep the model's values.
                if (cProp.ComponentType != typeof(Label) && !String.IsNullOrEmpty(cProp.Class))
                {
                    xmlWriter.WriteStartElement("Property");
                    xmlWriter.WriteAttributeString("Name", cProp.Name);
                    xmlWriter.WriteAttributeString("Val", cProp.Value.Value);
                    if (cProp.Value.AutoDeclare)
                        xmlWriter.WriteAttributeString("AutoDecl", cProp.Value.AutoDeclareValue.ToString());
                    // PosHor is written only when several properties share the name, so the reader
                    // can tell them apart. For example, two "ObjectVariable" properties at
                    // horizontal positions 2 and 3 get PosHor "2" and "3".
                    if (_lProperties.Count(x => x.Name == cProp.Name) > 1)
                        xmlWriter.WriteAttributeString("PosHor", cProp.Position.Horizontal.ToString());
                    xmlWriter.WriteEndElement();
                }
            }
            
            if (xRekursiv)
            {
                // Children are the project elements whose IDParent is this ID, saved in the
                // project's list order.
                List<IBaseElement> lIBase = cProject.Where(x => x.IDParent == this.ID).ToList();
                foreach (IBaseElement iElement in lIBase)
                {
                    iElement.SaveMeToXml(cProject, xmlWriter, xRekursiv, SetStatus);
                }
            }
            xmlWriter.WriteEndElement();
        }
        /// <summary>
        /// Restores an element from its XML node. The order matters. Attributes come first. For
        /// client projects, the property set named by PropType is then loaded, so saved values land
        /// on matching properties, and the node check state is applied. Child nodes are then read:
        /// Text, Property values, subclass data, and nested elements that become new child
        /// elements.
        /// </summary>
        public void ReadMeFromXml(C61850Project cProject,XmlNode tnMainNode, Guid guidParent,CGlobal.ENUM_61850_TARGET eTarget, Action<String> SetStatus)
        {
            Boolean xAttributeRead = false;
            if (tnMainNode.Attributes.Count > 0)
            {
                foreach (XmlAttribute attr in tnMainNode.Attributes)
                {
                    // Name sets both name and text. A Text attribute therefore wins only when it
                    // comes after Name: Name="LLN0" Text="Meas" gives text "Meas", while the
                    // reverse order gives "LLN0". A Path attribute is ignored here.
                    if (attr.Name == "Name")
                    {
                        _sNodeName = attr.InnerText;
                        _Text = attr.InnerText;
                    }
                    else if (attr.Name == "Text")
                    {
                        _Text = attr.InnerText;
                    }
                    else if (attr.Name == "PropType")
                    {
                        // Convert.ToInt32 throws a FormatException when the attribute is not a
                        // number.
                        _PropType = Convert.ToInt32(attr.InnerText);
                    }
                    else if (attr.Name == "Checked")
                    {
                        _Checked = attr.InnerText == "true";
                    }
                }
            }

            if (SetStatus != null)
            {
                if (this is CLogicalNode || this is CDataObject)
                    SetStatus.Invoke("Read object: " + this.Text);
            }
            if (eTarget == CGlobal.ENUM_61850_TARGET.Client)
            {
                GetMyProperties(eTarget, CGlobal.IndexToPropType(_PropType));
                
                Boolean xParentChecked = CGlobal.cClientProject.ParentChecked(this.IDParent);
                CheckNode(this._Checked, xParentChecked);
            }

            foreach (XmlNode tnNodeEbene1 in tnMainNode.ChildNodes)
            {
                if (tnNodeEbene1.Name == "Text")
                {
                    this.Text = tnNodeEbene1.InnerText;
                }
                else if (tnNodeEbene1.Name == "Property")
                {
                    // On the server side, a data attribute's property list is loaded at the first
                    // Property child, and only once, so values read after it are not wiped.
                    if (eTarget == CGlobal.ENUM_61850_TARGET.Server && this is CDataAttribute && !xAttributeRead)
                    {
                        ((CDataAttribute)this).GetMyProperties(eTarget);
                        xAttributeRead = true;
                    }
                    String sKey = "";
                    String sValue = "";
                    Boolean xAutoDecl = false;
                    Int32 iPosHor = 0;
                    foreach (XmlAttribute attr in tnNodeEbene1.Attributes)
                    {
                        if (attr.Name == "Name")
                            sKey = attr.InnerText;
                        else if (attr.Name == "Val")
                            sValue = attr.InnerText;
                        else if (attr.Name == "AutoDecl")
                            xAutoDecl = attr.InnerText.ToLower() == "true";
                        else if (attr.Name == "PosHor")
                            iPosHor = Convert.ToInt32(attr.InnerText);
                    }
                    // Looks up the property by name and, when PosHor is given, by horizontal
                    // position as well. If nothing matches, the value is dropped, except for
                    // ReportBuffersize on the server side, which goes to the server element
                    // instead.
                    CProperty cProp = _lProperties.Find(x => x.Name == sKey);
                    if (iPosHor > 0)
                        cProp = _lProperties.Find(x => x.Name == sKey && x.Position.Horizontal == iPosHor);
                    if (cProp != null)
                    {
                        // For BOOL properties, "true" in any case becomes "1" and "false" becomes
                        // "0"; other text is kept as it is.
                        if(!String.IsNullOrEmpty(cProp.Value.Type) && cProp.Value.Type.ToUpper() == "BOOL")
                        {
                            sValue = sValue.ToUpper() == "TRUE" ? "1" : sValue;
                            sValue = sValue.ToUpper() == "FALSE" ? "0" : sValue;
                        }
                        cProp.Value.Value = sValue;
                        if (cProp.Value.AutoDeclare)
                            cProp.Value.AutoDeclareValue = xAutoDecl;
                        // Listeners are told about the restored value before its dependents are
                        // re-evaluated.
                        if (PropertyChangedEvent != null)
                            PropertyChangedEvent(null,null,cProp); 
                        CheckPropertyForInvisible(cProp);
                    }
                    else if (sKey == "ReportBuffersize" && eTarget == CGlobal.ENUM_61850_TARGET.Server)
                    {
                        // This assumes GetServer returns an element; its Properties are used
                        // without a null check.
                        cProp = CGlobal.cServerProject.GetServer().Properties.Find(x => x.Name == sKey);
                        if (cProp != null)
                        {
                            cProp.Value.Value = sValue;
                        }
                    }
                }
                else if (tnNodeEbene1.Name == "PropertyClass" || tnNodeEbene1.Name == "PropertyInternal")
                {
                    ReadMyProperties(tnNodeEbene1,eTarget);
                }
                else
                {
                    //Check if this is a description for an objectmodel class
                    List<Type> lSearch = new List<Type>();
                    // An element name that is not one of the known child names is looked up among
                    // the types of two namespaces. A match is created with its parameterless
                    // constructor, given its default properties, added under guidParent and then
                    // read recursively with its own ID as parent. Names without a matching type
                    // are ignored. When cProject is null, the new element is neither added nor
                    // read. The assembly's types are scanned again for each such child.
                    lSearch = Assembly.GetExecutingAssembly().GetTypes().ToList().Where(t => t.Namespace == "_61850ConfiguratorV3.IEC61850.Class").ToList();
                    lSearch.AddRange(Assembly.GetExecutingAssembly().GetTypes().ToList().Where(t => t.Namespace == "_61850ConfiguratorV3.Subscriber.Class").ToList());
                    Type tFindType = lSearch.Find(x => x.Name == tnNodeEbene1.Name);
                    if (tFindType != null)
                    {
                        IBaseElement iEle = (IBaseElement)Activator.CreateInstance(tFindType);
                        iEle.GetMyProperties(eTarget);
                        if (cProject != null)
                        {
                            cProject.AddElement(guidParent, iEle);
                            iEle.ReadMeFromXml(cProject,tnNodeEbene1, iEle.ID, eTarget, SetStatus);
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Applied while reading client XML. Element types other than data attribute, data object,
        /// functional constraint and data set get every property with a "NodeChecked" disable
        /// condition enabled or made read-only according to the check state.
        /// </summary>
        private void CheckNode(Boolean xChecked, Boolean xParentChecked)
        {
            if (this.GetType() != typeof(CDataAttribute) && this.GetType() != typeof(CDataObject) && this.GetType() != typeof(CFunctionConstraint) && this.GetType() != typeof(CDataSet))
            {
                List<CProperty> lProp = this.Properties.FindAll(x => x.DisableCondition.Exists(y => y.DisableObjectName == "NodeChecked"));
                foreach (CProperty cProp in lProp)
                {
                    if (cProp.Control != null)
                        cProp.Control.Enabled = xChecked;
                    cProp.Readonly = !xChecked;
                }
            }
            #region Variablen ausfüllen
            IBaseElement iServer = CGlobal.cClientProject.GetParentByType(this.ID, typeof(CServer));
            // The variable root is "prgIEC61850C_" followed by the server's ServerELREVIAName and
            // a dot; for a server named S1 it becomes "prgIEC61850C_S1." plus this node's path
            // joined with "_". This assumes a CServer ancestor exists.
            String sMainPath = "prgIEC61850C_" + iServer.GetPropertyValueByName("ServerELREVIAName") + ".";
            // GetPath joins this node's path below the CServer with "_".
            sMainPath += CGlobal.cClientProject.GetPath(this.ID, "_", false, typeof(CServer));
            // The effective check state is true when either this node or its parent is checked.
            // Unchecked descendants then get their property sets, and function block names are
            // rewritten for the subtree.
            this.SetAttributeProperties(this.ID, xChecked ? true : xParentChecked);
            this.SetFBName(this, sMainPath, this.ID, xChecked ? true : xParentChecked);
            #endregion
        }
        /// <summary>
        /// Runs when a node's check state changes. Data attributes, data objects, functional
        /// constraints and data sets pick a property set. A leaf with a checked parent gets
        /// "Selected" when it is checked itself and "ParentSelected" otherwise. A checked node with
        /// children gets "StructSelected". Anything else gets "Selected" or "Unselected" from its
        /// own state. For example, parent checked, node unchecked, no children gives
        /// "ParentSelected". Other types toggle their "NodeChecked"-dependent properties instead.
        /// </summary>
        public void Event_NodeChecked(Boolean xChecked, Boolean xParentChecked)
        {
            if (this.GetType() == typeof(CDataAttribute) || this.GetType() == typeof(CDataObject) || this.GetType() == typeof(CFunctionConstraint) || this.GetType() == typeof(CDataSet) || this.GetType() == typeof(CDynDataSet))
            {
                if (xParentChecked && xChecked != false && !CGlobal.cClientProject.HaveSubElements(this.ID))
                {
                    GetMyProperties(CGlobal.ENUM_61850_TARGET.Client, "Selected");
                }
                else if (xParentChecked && !CGlobal.cClientProject.HaveSubElements(this.ID))
                {
                    GetMyProperties(CGlobal.ENUM_61850_TARGET.Client, "ParentSelected");
                }
                else if (xChecked && CGlobal.cClientProject.HaveSubElements(this.ID))
                {
                    GetMyProperties(CGlobal.ENUM_61850_TARGET.Client, "StructSelected");
                }
                else
                {
                    GetMyProperties(CGlobal.ENUM_61850_TARGET.Client, xChecked ? "Selected" : "Unselected");
                }
            }
            else
            {
                List<CProperty> lProp = this.Properties.FindAll(x => x.DisableCondition.Exists(y => y.DisableObjectName == "NodeChecked"));
                foreach (CProperty cProp in lProp)
                {
                    if (cProp.Control != null)
                        cProp.Control.Enabled = xChecked;
                    cProp.Readonly = !xChecked;
                }
            }
            #region Variablen ausfüllen
            IBaseElement iServer = CGlobal.cClientProject.GetParentByType(this.ID, typeof(CServer));
            String sMainPath = "prgIEC61850C_" + iServer.GetPropertyValueByName("ServerELREVIAName") + ".";
            // Unlike CheckNode, this uses GetParentPath for the part after the server.
            sMainPath += CGlobal.cClientProject.GetParentPath(this.ID, typeof(CServer));
            this.SetAttributeProperties(this.ID, xChecked ? true : xParentChecked);
            this.SetFBName(this, sMainPath, this.ID, xChecked ? true : xParentChecked);
            // For a checked data set, every child node is treated as a CDataSetEntry. The cast
            // throws for any other type. Each entry gets its "Selected" set, its own name as
            // DataSetEntry value, and a group of four variable properties for each leaf data
            // attribute under its reference element.
            if (this is CDataSet)
            {
                foreach (CDataSetEntry cSetEntry in CGlobal.cClientProject.GetAllChildNodes(this.ID))
                {
                    if (xChecked)
                    {
                        cSetEntry.GetMyProperties(CGlobal.ENUM_61850_TARGET.Client, "Selected");
                        cSetEntry.SetProperty("DataSetEntry",cSetEntry.Name);
                        cSetEntry.InternalPropCnt = 0;
                        // Groups start at horizontal position 2 and move up by one. Each group
                        // adds four properties, so two leaf attributes give positions 2 and 3,
                        // eight added properties and InternalPropCnt 8. Because names repeat
                        // between groups, SaveMeToXml writes PosHor for them.
                        Int32 iHorPos = 2;
                        List<CDataAttribute> lDataAttributeElements = CGlobal.cClientProject.GetElementsByTypeT<CDataAttribute>(typeof(CDataAttribute), cSetEntry.ReferenceElement);
                        if (cSetEntry.ReferenceElement is CDataAttribute)
                            lDataAttributeElements.Add((CDataAttribute)cSetEntry.ReferenceElement);
                        // Only leaf attributes are kept. A reference that is itself a data
                        // attribute is included, so it yields its own group.
                        lDataAttributeElements.RemoveAll(x => CGlobal.cClientProject.HaveSubElements(x.ID));
                        foreach (CDataAttribute cDs in lDataAttributeElements)
                        {
                            cSetEntry.Properties.Add(CPropertyModel.GetProperty(typeof(CDataAttribute), "ObjectVariable_Label", 1, iHorPos, 1));
                            cSetEntry.Properties.Add(CPropertyModel.GetProperty(typeof(CDataAttribute), "ObjectVariable", 1, iHorPos, 2));
                            CProperty cVariablePath = CPropertyModel.GetProperty(typeof(CDataAttribute), "ObjectVariablePath", 1, iHorPos, 3);
                            // The reference element itself is shown by its name. Deeper attributes
                            // get their path relative to the reference element, for example
                            // "mag.f".
                            if (cDs == cSetEntry.ReferenceElement)
                                cVariablePath.Value.Value = cSetEntry.ReferenceElement.Name;
                            else
                                cVariablePath.Value.Value = this.GetPath(cDs.ID, cSetEntry.ReferenceElement.ID, CGlobal.cClientProject);
                            cSetEntry.Properties.Add(cVariablePath);
                            CProperty cVariableType = CPropertyModel.GetProperty(typeof(CDataAttribute), "ObjectVariableType", 1, iHorPos, 4);
                            cVariableType.Value.Value = cDs.BasicType;
                            cSetEntry.Properties.Add(cVariableType);
                            iHorPos++;
                            cSetEntry.InternalPropCnt += 4;
                        }
                        // The entry owns these properties, but changes go to this data set's
                        // Event_PropertyChanged, so they are raised through the data set's
                        // PropertyChangedEvent.
                        foreach (CProperty cProp in cSetEntry.Properties)
                        {
                            cProp.iOwner = cSetEntry;
                            cProp.PropertyChangedEvent += Event_PropertyChanged;
                        }
                    }
                    else
                    {
                        // Unchecking only resets the counter; the entry's property list is left as
                        // it is.
                        cSetEntry.InternalPropCnt = 0;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Builds an element's path upward until the stop ID IDParent, which contributes nothing. A
        /// logical node's name is prefix + name + instance, and a data object's name comes from
        /// GetName. The separator is "/" after a logical device and "." elsewhere, and it is left
        /// out when either side is empty. Trace: for attribute "f" under "mag" under stop "A",
        /// "mag" has an empty parent path and gives "mag", so "f" gives "mag.f". A logical node
        /// "MMXU" with instance "1" under "LD0" gives "LD0/MMXU1".
        /// </summary>
        private String GetPath(Guid ID,Guid IDParent,C61850Project cProject)
        {
            String sName = "";
            String sSep = ".";
            IBaseElement iElem = cProject.Find(x => x.ID == ID);
            if (iElem != null && iElem.ID != IDParent)
            {
                sName = iElem.Name;
                if (iElem.GetType() == typeof(CLogicalNode))
                {
                    if (iElem.Properties.Exists(x => x.Name == "LogicalNodePrefix"))
                    {
                        sName = (String.IsNullOrEmpty(iElem.GetPropertyValueByName("LogicalNodePrefix")) ? String.Empty : iElem.GetPropertyValueByName("LogicalNodePrefix")) + sName;
                    }
                    if (iElem.Properties.Exists(x => x.Name == "LogicalNodeInstance"))
                    {
                        sName += String.IsNullOrEmpty(iElem.GetPropertyValueByName("LogicalNodeInstance")) ? String.Empty : iElem.GetPropertyValueByName("LogicalNodeInstance");
                    }
                }
                else if (iElem.GetType() == typeof(CDataObject))
                {
                    sName = ((CDataObject)iElem).GetName();
                }
                IBaseElement iElemParent = cProject.Find(x => x.ID == iElem.IDParent);
                if (iElemParent != null)
                {
                    String sParentPath = GetPath(iElemParent.ID, IDParent, cProject);
                    if (iElemParent.GetType() == typeof(CLogicalDevice))
                    {
                        sSep = "/";
                    }
                    sName = sParentPath
                          + (String.IsNullOrEmpty(sParentPath) || String.IsNullOrEmpty(sName) ? String.Empty : sSep)
                          + sName;
                }
            }
            return sName;
        }

        
        /// <summary>
        /// Sets FunctionBlockName or ObjectBlockName for iElem and its direct children, then
        /// recurses into each child. The value is sMainPath plus GetFBPath's result, joined by "."
        /// unless that result is empty or starts with '['. For example, "prgIEC61850C_S1.LD0" with
        /// "[1]" gives "prgIEC61850C_S1.LD0[1]", and with "Pos" gives "prgIEC61850C_S1.LD0.Pos". A
        /// bound control is updated too.
        /// </summary>
        private void SetFBName(IBaseElement iElem, String sMainPath, Guid ParentID, Boolean xChecked)
        {
            List<IBaseElement> lSubNodes = CGlobal.cClientProject.FindAll(x => x.IDParent == iElem.ID);
            lSubNodes.Add(iElem);
            foreach (IBaseElement iElement in lSubNodes)
            {
                CProperty cProp = iElement.Properties.Find(x => x.Name == "FunctionBlockName" || x.Name == "ObjectBlockName");
                String sPath;
                if (cProp != null)
                {
                    sPath = CGlobal.cClientProject.GetFBPath(iElement.ID, ParentID);
                    Boolean xStartsWithBracket = false;
                    if (!String.IsNullOrEmpty(sPath))
                        xStartsWithBracket = sPath.First() == '[';
                    cProp.Value.Value = sMainPath + (String.IsNullOrEmpty(sPath) || xStartsWithBracket ? String.Empty : ".") + sPath;
                }
                if (cProp != null && cProp.Control != null)
                    cProp.Control.Text = cProp.Value.Value;
                // An element with ObjectVariableType or ObjectVariableWriteType is assumed to be a
                // CDataAttribute that has an ObjectVariable property. The variable's 61850 type
                // and the type property are both taken from its BasicType.
                List<CProperty> lPropTypes = iElement.Properties.FindAll(x => x.Name == "ObjectVariableType" || x.Name == "ObjectVariableWriteType");
                if (lPropTypes.Count > 0)
                {
                    foreach (CProperty cPropType in lPropTypes)
                    {
                        iElement.Properties.Find(x => x.Name == "ObjectVariable").Value.Type = CGlobal.Get61850Type(((CDataAttribute)iElement).BasicType);
                        cPropType.Value.Value = ((CDataAttribute)iElement).BasicType;
                    }
                }

                if (iElement != iElem)
                    SetFBName(iElement, sMainPath,ParentID,xChecked);
            }
        }
        /// <summary>
        /// Chooses a property set for each unchecked descendant; checked descendants keep theirs. A
        /// descendant whose parent is reported checked gets "ParentSelected" as a leaf and
        /// "Unselected" when it has children. Otherwise, with xChecked true, nodes with children
        /// get "StructSelected" and leaves get "Selected". With xChecked false, they get
        /// "Unselected".
        /// </summary>
        private void SetAttributeProperties(Guid ParentID,Boolean xChecked)
        {
            List<IBaseElement> lSubNodes = CGlobal.cClientProject.GetAllChildNodes(ParentID);
            foreach (IBaseElement iElement in lSubNodes)
            {
                if (!iElement.Checked)
                {
                    Boolean xParentChecked = CGlobal.cClientProject.ParentChecked(iElement.IDParent);
                    if (xParentChecked && !CGlobal.cClientProject.HaveSubElements(iElement.ID))
                        ((CBaseClass)iElement).GetMyProperties(CGlobal.ENUM_61850_TARGET.Client, "ParentSelected");
                    else if (xParentChecked && CGlobal.cClientProject.HaveSubElements(iElement.ID))
                        ((CBaseClass)iElement).GetMyProperties(CGlobal.ENUM_61850_TARGET.Client, "Unselected");
                    else if(xChecked && CGlobal.cClientProject.HaveSubElements(iElement.ID))
                        ((CBaseClass)iElement).GetMyProperties(CGlobal.ENUM_61850_TARGET.Client, "StructSelected");
                    else
                        ((CBaseClass)iElement).GetMyProperties(CGlobal.ENUM_61850_TARGET.Client, xChecked ? "Selected" : "Unselected");
                }
            }
        }

        /// <summary>
        /// Copies the ObjectVariable_Label, ObjectVariable and AutoDeclare properties of the client
        /// data attribute model onto iEle, all at horizontal position 1. No owner or change handler
        /// is set on them.
        /// </summary>
        private void AddAttribute_Variable(IBaseElement iEle)
        {
            CPropertyModel.CobjectDescription lProp = CPropertyModel.GetMyProperties(typeof(CDataAttribute), CGlobal.ENUM_61850_TARGET.Client);
            if (lProp != null)
            {
                List<CProperty> lVarProp = lProp.Properties.FindAll(x => x.Name == "ObjectVariable_Label" || x.Name == "ObjectVariable" || x.Name == "AutoDeclare");
                foreach (CProperty cProp in lVarProp)
                {
                    cProp.Position.Horizontal = 1;
                }
                iEle.Properties.AddRange(lVarProp);
            }
        }

        /// <summary>
        /// Copies this element's fields into the instance the caller supplies and appends a clone
        /// of each property to its existing list. Each cloned property is wired to the copy's
        /// handler. ID, PropType, Subnodes and Parent are not copied, and both elements share the
        /// same ReferenceNode.
        /// </summary>
        public CBaseClass Clone(CBaseClass cNew)
        {
            cNew.ImageIndex = this.ImageIndex;
            cNew.IDParent = this.IDParent;
            cNew.Name = this.Name;
            cNew.Description = this.Description;
            cNew.Text = this.Text;
            cNew.Checked = this.Checked;
            cNew.ReferenceNode = this.ReferenceNode;
            foreach (CProperty cProp in this.Properties)
            {
                CProperty cNewProp = cProp.Clone() as CProperty;
                cNew.Properties.Add(cNewProp);
                cNewProp.PropertyChangedEvent += cNew.Event_PropertyChanged;
            }
            return cNew;
        }
    }
}
