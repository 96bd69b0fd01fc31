/*
 * Holds a data attribute in the IEC 61850 model tree and supports persistence, property editing
 * and tree display. Every public property declared here that carries CGlobal.Save is written by
 * SaveMyProperties as a PropertyInternal element with Name and Val. ReadMyProperties reads one
 * such element per call back into the matching property through reflection, and the trigger option
 * and enum type get special handling. GetMyProperties loads the editable property list from a
 * template and then sets up the trigger-option and init-value editors from the stored fields.
 * SetText_Server and SetText_Client build the tree label, adding the variables bound to this
 * attribute and to its descendants. Clone copies the base state and then every declared public
 * property by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using _61850ConfiguratorV3.IEC61850.SCL;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.IEC61850.Class
{
    class CDataAttribute : CBaseClass, ICloneable
    {
		/// <summary>
		/// ValKind, Address, ArrayMax and SubAttributesRef have no Save attribute, so
		/// SaveMyProperties never writes them. Clone still copies them.
		/// </summary>
		public ENUM_VALKIND ValKind { get; set; }

        [CGlobal.Save]
        public int ArrayCount { get; set; }

        /// <summary>
        /// Index of this attribute, -1 ist not defined
        /// </summary>
        [CGlobal.Save]
        public int ArrayIx { get; set; }

        [CGlobal.Save]
        public string StructType { get; set; }

        [CGlobal.Save]
        public string BasicType { get; set; }

        [CGlobal.Save]
        public bool ConditionalType { get; set; }

        [CGlobal.Save]
        public string Option { get; set; }

        [CGlobal.Save]
        public string InitValue { get; set; }

        [CGlobal.Save]
        public bool IsCDC { get; set; }

        public string Address { get; set; }

        [CGlobal.Save]
        public CTriggerOption TriggerOption { get; set; }

        [CGlobal.Save]
        public string FC { get; set; }

        [CGlobal.Save]
        public CEnumType EnumType { get; set; }

        [CGlobal.Save]
        public CGlobal.ENUM_ATTRIBUTE_TYPE AttributeType { get; set; }

        /// <summary>
        /// Saved only when it is non-zero or ArrayName is non-empty, so a plain attribute writes no
        /// ArrayMin element.
        /// </summary>
        [CGlobal.Save]
        public int ArrayMin { get; set; }

        public int ArrayMax { get; set; }

        [CGlobal.Save]
        public string ArrayName { get; set; }

        public List<CDataAttribute> SubAttributesRef { get; set; }

        //Arraystuff, Invisibles
        [CGlobal.Save]
        public int Position { get; set; }

        [CGlobal.Save]
        public CGlobal.ENUM_61850_ATTR_ACCESS Access { get; set; }

        [CGlobal.Save]
        public string PropertyTemplateName { get; set; }

        [CGlobal.Save]
        public string PropertyTemplateNameSubnodes { get; set; }

        #region Constructor
        /// <summary>
        /// ArrayIx and Position start at -1, which means "not set". SetText_* show an index only
        /// when ArrayIx is not -1. TriggerOption and SubAttributesRef are created here so that
        /// reading and saving can use them without a null check.
        /// </summary>
        public CDataAttribute()
            : base()
        {
            ArrayIx = -1;
			Position = -1;
            ValKind = _61850ConfiguratorV3.IEC61850.SCL.ENUM_VALKIND.Set;

            TriggerOption = new CTriggerOption();

            SubAttributesRef = new List<CDataAttribute>();
            ArrayName = "";

            ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_DA.gif");
            if (IsCDC)
            {
                ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_DADO.gif");
            }
        }


        #endregion

        #region IBaseFunctions Members
        /// <summary>
        /// Replaces Properties with the template picked by this type, the target and
        /// PropertyTemplateName. It then adjusts the trigger-option and init-value entries and
        /// registers auto-declaration for the target.
        /// </summary>
        public void GetMyProperties(CGlobal.ENUM_61850_TARGET eTarget)
        {
            CPropertyModel.CobjectDescription _currobjectDescription = CPropertyModel.GetMyProperties(GetType(), eTarget, PropertyTemplateName);

            Properties = _currobjectDescription.Properties;

            foreach (CProperty cProp in Properties)
            {
                // Each template property is tied to this attribute as its owner and reports
                // changes back through Event_PropertyChanged.
                cProp.iOwner = this;
                cProp.PropertyChangedEvent += new CProperty.SenderHandler(Event_PropertyChanged);
                CheckPropertyForInvisible(cProp);

                // Only one trigger is shown, with Dchg first, then Qchg, then Dupd. If none of the
                // three is set, the template's value stays as it is.
                if (cProp.Name == "Server_Attribute_TriggerOption")
                {
                    if (TriggerOption.Dchg == true)
                    {
                        cProp.Value.Value = CPropertyModel.GetEnumIndex("Dchg", "ENUM_TriggerOption").ToString();
                    }
                    else if (TriggerOption.Qchg == true)
                    {
                        cProp.Value.Value = CPropertyModel.GetEnumIndex("Qchg", "ENUM_TriggerOption").ToString();
                    }
                    else if (TriggerOption.Dupd == true)
                    {
                        cProp.Value.Value = CPropertyModel.GetEnumIndex("Dupd", "ENUM_TriggerOption").ToString();
                    }
                }
                else if (cProp.Name == "Server_Attribute_Initvalue")
                {
                    // A basic type that maps to a model enum is edited with a combo box. Any other
                    // non-empty basic type falls through to the type-specific editors below.
                    cProp.Value.ReferencedEnum = C61850Model.GetEnum(BasicType);

                    if (cProp.Value.ReferencedEnum != null)
                    {
                        //Enum for basictypes
                        cProp.ComponentType = typeof(ComboBox);
                        // Starts from the first enum entry and uses InitValue only if it is
                        // numeric and matches an existing ID. For example, with IDs 0, 1 and 2,
                        // InitValue "5" gives "0".
                        int iValue = cProp.Value.ReferencedEnum.Entries[0].ID;
                        if (CGlobal.IsNumeric(InitValue) == true)
                        {
                            iValue = Convert.ToInt32(InitValue);
                            if (cProp.Value.ReferencedEnum.Entries.Exists(x => x.ID == iValue) == false)
                            {
                                iValue = cProp.Value.ReferencedEnum.Entries[0].ID; //if the init value is no entry, take first entry
                            }
                        }
                        cProp.Value.Value = iValue.ToString();
                        cProp.Position.Length = 1;

                        // Enum Item with the greatest column width defines the width of the combobox
                        Font fntArial = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

                        // The combo box grows in steps of 130 pixels for each description wider
                        // than 112 pixels, using the largest result. For example, a width of 300
                        // gives ceil(300/130) = 3, so Length becomes 3, while widths up to 112
                        // leave it at 1.
                        foreach (CPropertyModel.CEnumItem item in cProp.Value.ReferencedEnum.Entries)
                        {
                            float iwidth = TextRenderer.MeasureText(item.Description, fntArial).Width;
                            if (iwidth > 112f)
                            {
                                cProp.Position.Length = Math.Max(cProp.Position.Length, 
							                       Convert.ToInt32(Math.Ceiling(iwidth / 130f)));
                            }
                        }
                    }
                    else
                    {
                        //Text Box for basictypes
                        if (string.IsNullOrEmpty(BasicType) == false)
                        {
                            // Integer-like types, QUALITY and CHECK get a numeric editor that
                            // starts at InitValue. BOOLEAN always starts at the first ENUM_BOOLEAN
                            // entry and ignores InitValue. VISSTRING255 takes InitValue as text.
                            // Any other type only has its Type set.
                            cProp.Value.Type = BasicType;
                            switch (cProp.Value.Type.ToUpper())
                            {
                                case "INT8":
                                case "INT16":
                                case "INT24":
                                case "INT32":
                                case "INT64":
                                case "INT128":

                                case "INT8U":
                                case "INT16U":
                                case "INT24U":
                                case "INT32U":
                                case "QUALITY":
                                case "CHECK":
                                    cProp.ComponentType = typeof(NumericUpDown);
                                    cProp.Value.Value = InitValue;
                                    break;
                                case "BOOLEAN":
                                    cProp.Value.ReferencedEnum = CPropertyModel.GetEnum("ENUM_BOOLEAN");
                                    cProp.ComponentType = typeof(ComboBox);
                                    cProp.Value.Value = cProp.Value.ReferencedEnum.Entries[0].ID.ToString();
                                   break;

                                case "VISSTRING255":
                                    cProp.Value.Value = InitValue;
                                    break;
                            }
                            // Applies the default value range for the basic type to every non-enum
                            // basic type, including types that no switch case matched.
                            CGlobal.Set61850TypeDefaultRange(cProp);
                        }
                    }
                }
            }
            Register_AutoDeclareAll(eTarget);
        }

        /// <summary>
        /// For the server target only, points Server_FunctionBlockName at this attribute's instance
        /// path under its logical device's block in the device manager program. It has no effect
        /// when the template has no such property.
        /// </summary>
        public void SetFBName(C61850Project cProject, CGlobal.ENUM_61850_TARGET eTarget)
        {
            IBaseElement ieLogicalDevice;

            if (eTarget == CGlobal.ENUM_61850_TARGET.Server)
            {
                CProperty cPropFunctionBlockName = Properties.Find(x => x.Name == "Server_FunctionBlockName");

                if (cPropFunctionBlockName != null)
                {
                    ieLogicalDevice = cProject.GetParentByType(ID, typeof(CLogicalDevice));
                    // For example, a logical device named LD0 gives
                    // "prgIEC61850_DeviceManager.fbLD0." followed by the instance path the project
                    // computes for this attribute.
                    cPropFunctionBlockName.Value.Value = "prgIEC61850_DeviceManager.fb" + ieLogicalDevice.Name + "." + cProject.GetFBPathWithInstanceNum(ID, ieLogicalDevice.ID);
                }
            }
        }
        #endregion

        /// <summary>
        /// Handles one PropertyInternal element per call. It takes the Name and Val attributes,
        /// finds the property with that name on this type, and converts Val to that property's
        /// type.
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
                if (pi.PropertyType == typeof(CTriggerOption))
                {
                    // Val holds Dchg, Dupd, IntPeriod, Qchg and GI in that order, for example
                    // "True|False|False|True|False". With fewer than four parts nothing is
                    // changed, and with exactly four parts GI keeps its current value.
                    string[] sArr = sVal.ToString().Split('|');
                    if (sArr.Length >= 4)
                    {
                        TriggerOption.Dchg = sArr[0] == "True";
                        TriggerOption.Dupd = sArr[1] == "True"; 
                        TriggerOption.IntPeriod = sArr[2] == "True"; 
                        TriggerOption.Qchg = sArr[3] == "True"; 
                        if (sArr.Length >= 5) //old xmls not containg GI trigger
                        {
                            TriggerOption.GI = sArr[4] == "True";
                        }
                    }
                }
                else if (pi.PropertyType == typeof(CEnumType))
                {
                    //reference will be set after all DATypes are read
                }
                else 
                {
                    // Enum values are stored by name, matching the ToString output written by
                    // SaveMyProperties.
                    if (typeof(Enum).IsAssignableFrom(pi.PropertyType))
                    {
                        pi.SetValue(this, Convert.ChangeType(Enum.Parse(pi.PropertyType, sVal.ToString()), pi.PropertyType), null);
                    }
                    else
                    {
                        // Other values are converted from the stored text, for example "3" to int
                        // and "True" to bool.
                        pi.SetValue(this, Convert.ChangeType(sVal, pi.PropertyType), null);
                    }
                }
            }

            if (IsCDC)
            {
                ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_DADO.gif");
            }

            // Resolves data-type references for the server edition after every property element is
            // read, not just once per attribute.
            C61850Model.GetDATypeReferences(this, CGlobal.sServerEdition);
        }

        /// <summary>
        /// Writes only properties declared on this class, not inherited ones, that carry the Save
        /// attribute and are not null. Empty strings are left out.
        /// </summary>
        public override void SaveMyProperties(XmlWriter xmlWriter)
        {
            foreach (PropertyInfo pi in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {

                if ((pi.GetValue(this, null) != null) 
                    && (pi.GetCustomAttributes(typeof(CGlobal.SaveAttribute), true).Count() > 0))
                {
                    if (pi.PropertyType == typeof(String))
                    {
                        if (string.IsNullOrEmpty(pi.GetValue(this, null).ToString()) == true)
                        {
                            continue;
                        }
                    }
                    else if (pi.Name == "ArrayMin")
                    {
                        //do not save ArrayMin if it is 0 and ArrayName is empty. So old XMLs are upward-compatible
                        if ((ArrayMin == 0) && (string.IsNullOrEmpty(ArrayName) == true))
                        {
                            continue;
                        }
                    }

                    xmlWriter.WriteStartElement("PropertyInternal");
                    xmlWriter.WriteAttributeString("Name", pi.Name);

                    // Uses the same five-part pipe format that ReadMyProperties splits.
                    // bool.ToString produces "True" or "False", which is exactly the text the
                    // reader compares against.
                    if (pi.PropertyType == typeof(CTriggerOption))
                    {
                        xmlWriter.WriteAttributeString("Val", 
                            TriggerOption.Dchg + "|" + TriggerOption.Dupd + "|" 
                                                + TriggerOption.IntPeriod + "|" 
                                                + TriggerOption.Qchg + "|"
                                                + TriggerOption.GI
                            );
                    }
                    else if (pi.PropertyType == typeof(CEnumType))
                    {
                        // Only the enum type's name is stored. ReadMyProperties skips this
                        // element, so the reference has to be resolved from the name afterwards.
                        xmlWriter.WriteAttributeString("Val", EnumType.Name);
                    }
                    else
                    {
                        xmlWriter.WriteAttributeString("Val", pi.GetValue(this, null).ToString());
                    }

                    xmlWriter.WriteEndElement();
                }
            }
        }        
#region Overrides
        /// <summary>
        /// Builds the server tree label. A CDC node shows "(BasicType) Name". Any other node shows
        /// "(FC | BasicType) Name", an array index if one is set, and its own bound server
        /// variable. Variables bound to descendants are added as a second bracketed list.
        /// </summary>
        public void SetText_Server(C61850Project cProject)
        {
            if (IsCDC)
            {
                this.ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_DADO.gif");
                this.Text = "(" + this.BasicType + ") " + this.Name;

            }
            else
            {
                string sArrayIx = string.Empty;
                if ((this.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx) && (ArrayIx != -1))
                {
                    sArrayIx =  " [" + ArrayIx + "]";
                }
                // For example, FC "MX", BasicType "FLOAT32", Name "mag" and ArrayIx 2 give "(MX |
                // FLOAT32) mag [2]".
                this.Text = "(" + FC + " | " + BasicType + ") " + Name + sArrayIx;

                if (Properties.Exists(x => x.Name == "Server_ObjectVariable")
                        && (string.IsNullOrEmpty(GetPropertyValueByName("Server_ObjectVariable")) == false))
                {
                    Text += "     [" + GetPropertyValueByName("Server_ObjectVariable") + "]";
                }
            }

            if (cProject.HaveSubElements((IBaseElement)this) == true)
            {
                string sSubVars = string.Empty;

                List<IBaseElement> lSubElements = cProject.GetAllChildNodes((IBaseElement)this);

                foreach (IBaseElement cBaseElement in lSubElements)
                {
                    if (cBaseElement.Properties.Exists(x => x.Name == "Server_ObjectVariable")
                        && (string.IsNullOrEmpty(cBaseElement.GetPropertyValueByName("Server_ObjectVariable")) == false))
                    {
                        // Joins the non-empty Server_ObjectVariable values of all descendants with
                        // ", ", adding no separator before the first one.
                        sSubVars += (string.IsNullOrEmpty(sSubVars) == true ? string.Empty : ", ")  + cBaseElement.GetPropertyValueByName("Server_ObjectVariable");
                    }
                }
                if (string.IsNullOrEmpty(sSubVars) == false)
                {
                    Text += "     [" + sSubVars + "]";
                }
            }
        }


        /// <summary>
        /// Builds the client tree label. Unlike the server label, the attribute's own variables and
        /// its descendants' variables go into one bracketed list, and a CDC node adds only the
        /// descendants' variables.
        /// </summary>
        public void SetText_Client(C61850Project cProject)
        {
            List<string> lShowNames = new List<string>();

            if(IsCDC)
            {
                this.ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_DADO.gif");
                this.Text = this.Name;
            }
            else
            {
                string sArrayIx = string.Empty;
                if ((this.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx) && (ArrayIx != -1))
                {
                    sArrayIx = " [" + ArrayIx + "]";
                }
                this.Text = "(" + FC + " | " + BasicType + ") " + Name + sArrayIx;

                // Reads, writes and object bindings are all collected, so one attribute can add
                // several names to the list.
                foreach (CProperty cProp in Properties.FindAll(x => x.Name == "ObjectVariable" 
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

            if (cProject.HaveSubElements(ID) == true)
            {
                List<IBaseElement> lAllSubNodes = cProject.GetAllChildNodes(ID);

                foreach (IBaseElement ieNode in lAllSubNodes)
                {
                    foreach (CProperty cProp in ieNode.Properties.FindAll(x => x.Name == "ObjectVariable"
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
            }

            if (lShowNames.Count > 0)
            {
                // Nothing is appended when neither this attribute nor any descendant has a bound
                // variable.
                Text += "     [" + string.Join(", ", lShowNames.ToArray())+ "]";
            }
        }
#endregion        

#region ICloneable Members
        /// <summary>
        /// Copies the base state, then every public property declared here through reflection.
        /// Reference-typed values such as TriggerOption, EnumType and SubAttributesRef end up
        /// shared between the original and the clone, not duplicated.
        /// </summary>
        public object Clone()
        {
            CDataAttribute datrClone = new CDataAttribute();

            Clone(datrClone);

            foreach (PropertyInfo pi in this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                PropertyInfo piClone = datrClone.GetType().GetProperty(pi.Name);

                if (piClone.GetType() != typeof(Guid))
                {
                    piClone.SetValue(datrClone, pi.GetValue(this, null), null);
                }
            }

            return datrClone;
        }
#endregion

    }
}
