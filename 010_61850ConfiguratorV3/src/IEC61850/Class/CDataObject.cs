/*
 * Data object node in the IEC 61850 model tree, with XML persistence, tree labels and cloning.
 * SaveMyProperties writes each non-null public property declared here that carries the Save
 * attribute as a PropertyInternal element, with no special cases. ReadMyProperties restores one
 * element per call by converting its text to the property type. SetText_Server and SetText_Client
 * build the label from GetName plus the variables bound below the object, and the client label
 * also includes variables bound to the object itself. Clone copies each field explicitly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.IEC61850.Class
{
    class CDataObject : CBaseClass, ICloneable
    {
        #region Properties
        [CGlobal.Save]
        public string Type { get; set; }

        [CGlobal.Save]
        public string Transient { get; set; }

        [CGlobal.Save]
        public string CDC { get; set; }

        [CGlobal.Save]
        public bool StructureObject { get; set; }

        [CGlobal.Save]
        public string Option { get; set; }

        [CGlobal.Save]
        public int Instance { get; set; }

        [CGlobal.Save]
        public int Position { get; set; }

        [CGlobal.Save]
        public string EnumName { get; set; }

        /// <summary>
        /// Has no Save attribute, so it is not persisted. Clone passes on the same reference.
        /// </summary>
        public C61850Model.C61850Model_CDC CDCRef { get; set; }

        #endregion
        #region Constructor
        public CDataObject()
            : base()
        {
            ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_DO.gif");
        }
        #endregion

        #region IBaseFunctions Members
        /// <summary>
        /// Handles one PropertyInternal element per call and converts Val from text to the named
        /// property's type. For example, "2" for Instance becomes the int 2, and "True" for
        /// StructureObject becomes true.
        /// </summary>
        public override void ReadMyProperties(XmlNode tnNode, CGlobal.ENUM_61850_TARGET eTarget)
        {
            string sName = "";
            object sVal = null;

            foreach (XmlAttribute xmlPropAttr in tnNode.Attributes)
            {
                if (xmlPropAttr.Name == "Name")
                {
                    sName = xmlPropAttr.InnerText;
                }
                else if (xmlPropAttr.Name == "Val")
                {
                    sVal = xmlPropAttr.InnerText;
                }
            }

            PropertyInfo pi = GetType().GetProperty(sName);
            if (pi != null)
            {
                pi.SetValue(this, Convert.ChangeType(sVal, pi.PropertyType), null);
            }

            // A structure object switches to the DA/DO icon. This check runs after every property
            // element, so the icon changes as soon as StructureObject has been read as true.
            if (StructureObject)
            {
                ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_DADO.gif");
            }
        }

        /// <summary>
        /// Unlike CDataAttribute, empty strings are written too, so an empty Option is saved with
        /// Val "".
        /// </summary>
        public override void SaveMyProperties(XmlWriter xmlWriter)
        {
           foreach (PropertyInfo pi in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
           {
               if ((pi.GetValue(this, null) != null) 
                    && (pi.GetCustomAttributes(typeof(CGlobal.SaveAttribute), true).Count() > 0))
               {
                   xmlWriter.WriteStartElement("PropertyInternal");
                   xmlWriter.WriteAttributeString("Name", pi.Name);
                   xmlWriter.WriteAttributeString("Val", pi.GetValue(this, null).ToString());
                   xmlWriter.WriteEndElement();
               }
            }
        }
        #endregion

        /// <summary>
        /// Server labels list only the descendants' non-empty Server_ObjectVariable values, joined
        /// with ", ". The object's own properties are not included.
        /// </summary>
        public void SetText_Server(C61850Project cProject)
        {
            this.Text = GetName();
            string sSubVars = string.Empty;

            List<IBaseElement> lSubElements = cProject.GetAllChildNodes(ID);

            foreach (IBaseElement cBaseElement in lSubElements)
            {
                if (cBaseElement.Properties.Exists(x => x.Name == "Server_ObjectVariable")
                    && (string.IsNullOrEmpty(cBaseElement.GetPropertyValueByName("Server_ObjectVariable")) == false))
                {
                    sSubVars += (string.IsNullOrEmpty(sSubVars) == true ? string.Empty : ", ") + cBaseElement.GetPropertyValueByName("Server_ObjectVariable");
                }
            }
            if (string.IsNullOrEmpty(sSubVars) == false)
            {
                Text += "     [" + sSubVars + "]";
            }
        }

        public void SetText_Client(C61850Project cProject)
        {
            this.Text = GetName();
            List<string> lShowNames = new List<string>();

            List<IBaseElement> lSubElements = cProject.GetAllChildNodes(ID);
            // The object is added to its own child list so that variables bound directly to it
            // also appear in the client label.
            lSubElements.Add(this); //also add itself to find all associated properties

            foreach (IBaseElement cBaseElement in lSubElements)
            {
                foreach (CProperty cProp in cBaseElement.Properties.FindAll(x => x.Name == "ObjectVariable"
                                                                             || x.Name == "ObjectVariableWrite"
                                                                             || x.Name == "ReadVariable"
                                                                             || x.Name == "WriteVariable"))
                {
                    if (string.IsNullOrEmpty(cProp.Value.Value) == false)
                    {
                        lShowNames.Add(cProp.Value.Value);
                    }
                }
            }

            if (lShowNames.Count > 0)
            {
                Text += "     [" + string.Join(", ", lShowNames.ToArray()) + "]";
            }
        }

        /// <summary>
        /// An instance of 0 means no suffix. For example, Name "Ind" with Instance 3 gives "Ind3",
        /// and with Instance 0 gives "Ind".
        /// </summary>
        public string GetName()
        {
            return Name + (Instance == 0 ? string.Empty : Instance.ToString());
        }

        #region ICloneable Members
        /// <summary>
        /// Every field declared here is copied explicitly after the base-class copy. CDCRef is
        /// shared with the original, not duplicated.
        /// </summary>
        public object Clone()
        {
            CDataObject doClone = new CDataObject();

            Clone(doClone);

            doClone.Type = Type;
            doClone.Transient = Transient;
            doClone.CDC = CDC;
            doClone.StructureObject = StructureObject;
            doClone.Option = Option;
            doClone.CDCRef = CDCRef;
            doClone.Instance = Instance;
            doClone.Position = Position;
            doClone.EnumName = EnumName;
            
            return doClone;
        }
        #endregion

       
       
    }
}
