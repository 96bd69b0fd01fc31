/*
 * Models one data attribute of a configured device as a WinForms tree node and builds its subtree
 * from the type descriptions in CXML61850Description. SetNewAttribute splits the type string and
 * sets the label from the display options. It then either expands the node into child nodes
 * (common data class, structure or array) or keeps a filtered list of editable properties; a null
 * lProperties marks a node without its own properties, handled through its children. The other
 * methods walk the same tree recursively: collecting variable entries, refreshing labels with
 * variable names, cloning, and moving data to and from the project XML and the SCL Private
 * sections. Loading from project XML rebuilds the properties from the type, access and value
 * access, so these must be read before the property elements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace IEC61850Konfigurator
{
    /// <summary>
    /// Icon index 4 marks an attribute with a functional constraint and 5 one without; the fields
    /// below are filled by SetNewAttribute or LoadDataFromXML, not by the constructor.
    /// </summary>
    public class CdataAttribute : TreeNode
    {
        /// <summary>
        /// When true and sAltType is not empty, SetNewAttribute uses sAltType instead of the base
        /// type as sType; array and structure children inherit the flag.
        /// </summary>
        public bool xAltTypeEnable;
        public string sName;
        public string sFC = ""; /* AttributFunktionsgruppe MX, ST, CF, DC, SG, SP, SV, etc... */
        public string sType = "";
        public string sAltType = "";
        /// <summary>
        /// Parts of the type string after the first '|', e.g. "INT32|ARRAY|3" gives {"ARRAY", "3"};
        /// AttrIsArray and the array expansion read entries 0 and 1.
        /// </summary>
        public string[] aTypeAttributes;
        public string sOption = "";
        /// <summary>
        /// Only the part before the first '|' of the trigger option string given to SetNewAttribute
        /// is kept here.
        /// </summary>
        public string sTrgOpt = "";
        public string sSCLInstanz = "";
        /// <summary>
        /// True when SetNewAttribute received a non-empty first trigger option.
        /// </summary>
        public bool xHasDefaultTrgOpt;
        /// <summary>
        /// Zero on a node without a common data class means it gets no properties; 2 and 4 pick
        /// fixed property subsets in SetProperties, and 2 also keeps the node and anything below it
        /// out of SetCode_PozessVar.
        /// </summary>
        public int nValueAccess;
        /// <summary>
        /// SetProperties looks up each character in the properties' condition strings; a "W"
        /// anywhere makes SetCode_PozessVar mark the entry writeable.
        /// </summary>
        public string sAccess = "";
        /// <summary>
        /// Starts as the full list for this class and is then replaced by a filtered list or set to
        /// null; the save, read and code methods branch on null and go to the child nodes instead.
        /// </summary>
        public List<CiecClassProperty> lProperties = new List<CiecClassProperty>();
        /// <summary>
        /// Initial value given to SetNewAttribute and copied into the sMonitoringInitValue
        /// property; array and structure children receive the same value.
        /// </summary>
        public string sIntValue = "";
        /// <summary>
        /// Each new node starts with icon 4 and the property list CGlobal keeps for this class
        /// name; SetNewAttribute or LoadDataFromXML must follow to fill the fields.
        /// </summary>
        public CdataAttribute()
        {
            this.ImageIndex = 4;
            this.SelectedImageIndex = 4;
            this.lProperties = CGlobal.GetMyProperties(this.GetType().Name);
        }

        /// <summary>
        /// Builds the subtree by recursion: every child is a new CdataAttribute initialised through
        /// this same method. sTypes is the base type, optionally followed by '|'-separated type
        /// attributes; sFC and sTrgOpt may carry several '|'-separated values, of which only the
        /// first is kept.
        /// </summary>
        public void SetNewAttribute(string sName, string sFC, string sTypes, string sAltType, string sOption, int nValueAccess, string sTrgOpt, string sAccess, bool xAltTypeEnable, string sIntValue)
        {
            String sFCString, sTypeString, trgString;
            string sAttr = " | ";
            string[] sListedFc;
            String[] sMandatoryFC;
            String[] saSTRG;

            // E.g. "INT32|ARRAY|3" splits into three parts: "INT32" stays at position 0 as the
            // base type and {"ARRAY", "3"} goes to aTypeAttributes; a type without '|' gives an
            // empty array.
            sMandatoryFC = sTypes.Split('|');
            aTypeAttributes = new string[sMandatoryFC.Length - 1];
            for (int i = 1; i < sMandatoryFC.Length; i++)
                aTypeAttributes[i - 1] = sMandatoryFC[i];

            // The alternative type replaces the base type only when enabled and not empty;
            // sAltType itself is stored either way.
            if (xAltTypeEnable && sAltType != "") sMandatoryFC[0] = sAltType;

            this.sName = sName;
            this.sType = sMandatoryFC[0];
            this.sAltType = sAltType;
            this.sFC = sFC;
            this.sOption = sOption;
            this.nValueAccess = nValueAccess;
            this.sTrgOpt = sTrgOpt;
            // E.g. "dchg|qchg" stores "dchg"; an empty string stays empty and makes
            // xHasDefaultTrgOpt false below.
            saSTRG = sTrgOpt.Split('|');
            this.sTrgOpt = saSTRG[0];

            this.sAccess = sAccess;

            this.xHasDefaultTrgOpt = this.sTrgOpt != "";

            this.xAltTypeEnable = xAltTypeEnable;

            this.sIntValue = sIntValue;
            // The initial value goes into the existing property before SetProperties filters the
            // list further down.
            if (sIntValue != "")
            {
                CiecClassProperty cp;
                cp = lProperties.Find(x => x.gtyXMLSave.sName == "sMonitoringInitValue");
                if (cp != null)
                {
                    cp.gtyValue.sValue = sIntValue;
                }
            }

            // Icon 5 marks an attribute without a functional constraint.
            if (this.sFC == "")
            {
                this.ImageIndex = 5;
                this.SelectedImageIndex = 5;
            }

            // Each part appears in the label only when its display option is checked and its value
            // is not empty.
            sFCString = CGlobal.gframeOptions.chbxfrmOptions_LShowFC.Checked ? this.sFC : "";
            sTypeString = CGlobal.gframeOptions.chbxfrmOptions_ShowTypeAttribute.Checked ? this.sType : "";
            trgString = CGlobal.gframeOptions.chbxfrmOptions_ShowTrgOptAttribute.Checked ? this.sTrgOpt : "";

            // The eight branches cover every mix of shown and hidden parts: shown parts go in
            // parentheses joined by " | ", then two spaces and the name. With FC "ST", type
            // "BOOLEAN" and no trigger option the label is "(ST | BOOLEAN)  stVal"; with nothing
            // shown it is the bare name. GetZusatzText repeats this logic.
            if (sFCString.Length > 0 && sTypeString.Length > 0 && trgString.Length > 0)
                this.Text = "(" + sFCString + sAttr + sTypeString + sAttr + trgString + ")  " + this.sName;
            else if (sFCString.Length > 0 && sTypeString.Length > 0 && trgString.Length == 0)
                this.Text = "(" + sFCString + sAttr + sTypeString + ")  " + this.sName;
            else if (sFCString.Length > 0 && sTypeString.Length == 0 && trgString.Length > 0)
                this.Text = "(" + sFCString + sAttr + trgString + ")  " + this.sName;
            else if (sFCString.Length == 0 && sTypeString.Length > 0 && trgString.Length > 0)
                this.Text = "(" + sTypeString + sAttr + trgString + ")  " + this.sName;
            else if (sFCString.Length > 0 && sTypeString.Length == 0 && trgString.Length == 0)
                this.Text = "(" + sFCString + ")  " + this.sName;
            else if (sFCString.Length == 0 && sTypeString.Length > 0 && trgString.Length == 0)
                this.Text = "(" + sTypeString + ")  " + this.sName;
            else if (sFCString.Length == 0 && sTypeString.Length == 0 && trgString.Length > 0)
                this.Text = "(" + trgString + ")  " + this.sName;
            else
                this.Text = this.sName;

            // Looked up after any alternative type was applied; a non-null result means the type
            // is a structure whose attributes can become child nodes below.
            CXML61850Description.CdesCommonDataClass mdatacdc;
            mdatacdc = CXML61850Description.GetCDCStruct(sType);

            // The label above still shows the whole FC string, e.g. "ST|MX", while the stored sFC
            // and all array and structure children built below use only "ST".
            int mfcpos = sFC.IndexOf("|");
            if (mfcpos != -1)
            {
                sListedFc = sFC.Split('|');
                this.sFC = sListedFc[0];
            }

            // A common data class takes precedence over value access: such a node is expanded even
            // when nValueAccess is 0.
            CXML61850Description.CdesCommonDataClass cdccdc;
            cdccdc = CXML61850Description.GetCDC(sType);

            if (this.nValueAccess != 0 || cdccdc != null)
            {
                if (cdccdc != null)
                {
                    /* Common data class */
                    SetSubAttribute();
                }
                else
                {
                    int ix;
                    CdataAttribute cd;

                    // Array handling needs at least two type attributes, the marker and the size;
                    // a type with fewer falls through to the leaf or structure branch below.
                    if (aTypeAttributes.Length > 1)
                    {
                        // Two or more type attributes that do not start with "ARRAY" leave the
                        // node a leaf with filtered properties.
                        if (AttrIsArray())
                        {

                            // If the size text cannot be converted, the size stays 1 and two
                            // elements are built.
                            ix = 1;
                            try
                            {
                                ix = Convert.ToInt32(aTypeAttributes[1]);
                            }
                            catch
                            {

                            }
                            // Elements are numbered 0 to ix inclusive, so "ARRAY|3" yields four
                            // children named name[0] to name[3]. Each child receives only the base
                            // type, so its aTypeAttributes is empty and it is not expanded as an
                            // array again. Arrays of structure types, or a size of 0 or less, get
                            // no children here.
                            if (mdatacdc == null && ix > 0)
                            {
                                for (int i = 0; i <= ix; i++)
                                {
                                    cd = new CdataAttribute();
                                    cd.SetNewAttribute(this.sName + "[" + i.ToString() + "]", this.sFC, sType, this.sAltType, this.sOption, this.nValueAccess,
                                                                    this.sTrgOpt, this.sAccess, this.xAltTypeEnable, this.sIntValue);
                                    this.Nodes.Add(cd);
                                }
                            }
                            // The array node itself holds no values: value access 0 and null
                            // properties send later walks into the element nodes.
                            this.nValueAccess = 0;
                            this.lProperties = null;
                        }
                        else
                        {
                            SetProperties(sType);
                        }
                    }
                    else
                    {
                        // A plain type, or AnalogueValue even though it has a structure
                        // description, stays a leaf; any other structure is expanded into one
                        // child per structure attribute.
                        if (mdatacdc == null || this.sType == "AnalogueValue")
                        {
                            SetProperties(sType);
                        }
                        else
                        {
                            CdataAttribute cda;
                            foreach (CXML61850Description.CdesDataAttribute da in mdatacdc.Attributes)
                            {
                                cda = new CdataAttribute();
                                // Structure children take name, type, alternative type, option and
                                // value access from the description but inherit FC, trigger
                                // option, access, alternative type flag and initial value from
                                // this node.
                                cda.SetNewAttribute(da.Name, this.sFC, da.AttributeType, da.AttributeAltType, da.Option, (int)da.ValueAccess,
                                                    this.sTrgOpt, this.sAccess, this.xAltTypeEnable, this.sIntValue);
                                this.Nodes.Add(cda);
                            }
                            // nValueAccess keeps its value here, unlike in the array and common
                            // data class branches.
                            this.lProperties = null;
                        }

                    }


                }
            }
            else
            {
                // Neither value access nor a common data class: the node keeps no properties and
                // gets no children.
                this.lProperties = null;
            }

        }

        /// <summary>
        /// Turns the full property list into the one shown for a leaf. It sets the tooltip of the
        /// initial value property to the enum entries or the type name, then keeps clones of only
        /// the properties that nValueAccess or sAccess select. Called from SetNewAttribute and
        /// LoadDataFromXML after sType, sAccess and nValueAccess are set.
        /// </summary>
        private void SetProperties(string sAttType)
        {
            String[] sProperty;
            // Only the part before any '|' is used for the enum lookup.
            sProperty = sAttType.Split('|');
            CXML61850Description.CdesEnum myEnum;

            myEnum = CXML61850Description.GetEnum(sProperty[0].ToString());
            string sTooltip = "";

            // For an enum with entries (1, "on") and (2, "off") the tooltip reads
            // "ENUM:\n1=on\n2=off\n"; other types just show their name.
            if (myEnum != null)
            {
                sTooltip = "ENUM:\n";
                foreach (CXML61850Description.CdesEnumEntry myEntry in myEnum.EnumList)
                {
                    sTooltip += myEntry.ID + "=" + myEntry.Value + "\n";
                }
            }
            else
            {
                sTooltip = sProperty[0];
            }

            for (int i = 0; i < lProperties.Count; i++)
            {
                CiecClassProperty cp;
                cp = lProperties[i];
                if (cp.gtyXMLSave.sName == "sMonitoringInitValue")
                {
                    CiecClassProperty.stcDescription stcDesc = new CiecClassProperty.stcDescription();
                    // The description for the current language is taken out, changed and stored
                    // again under the same key so the collection holds the new tooltip.
                    stcDesc = cp.gslDescription[CGlobal.gsLanguage];
                    stcDesc.sTooltip = sTooltip;
                    cp.gslDescription.Remove(CGlobal.gsLanguage);
                    cp.gslDescription.Add(CGlobal.gsLanguage, stcDesc);
                }
            }

            // With nValueAccess 2 or 4 only three property names can pass. Otherwise a property
            // passes when its condition string contains a character of sAccess, and it is added
            // once for each such character. An empty sAccess leaves the list empty.
            List<CiecClassProperty> lPropRemove = new List<CiecClassProperty>();
            foreach (CiecClassProperty cp in lProperties)
            {
                if (nValueAccess == 2)
                {
                    if (cp.gtyXMLSave.sName == "sMonitoringInitValue" || cp.gtyXMLSave.sName == "sMonitoringVar_Label" || cp.gtyXMLSave.sName == "sTriggerOption_Label")
                    {
                        lPropRemove.Add((CiecClassProperty)cp.Clone());
                    }
                }
                else if (nValueAccess == 4)
                {
                    if (cp.gtyXMLSave.sName == "sMonitoringInitValue" || cp.gtyXMLSave.sName == "sArrayVar_Label" || cp.gtyXMLSave.sName == "sTriggerOption_Label")
                    {
                        lPropRemove.Add((CiecClassProperty)cp.Clone());
                    }
                }
                else
                {
                    foreach (char cAcc in this.sAccess)
                    {
                        if (cp.gtyCondition.sCondition.IndexOf(cAcc) != -1)
                        {
                            lPropRemove.Add((CiecClassProperty)cp.Clone());
                        }
                    }
                }
            }
            this.lProperties = lPropRemove;
        }


        /// <summary>
        /// Expands a common data class node. First it collects the distinct FCs of the mandatory
        /// ("M") attributes in first-seen order; then for each such FC it adds every attribute of
        /// the class with that FC, optional ones included. An attribute whose FC no mandatory
        /// attribute shares gets no node: mandatory A(ST), B(MX), C(ST) with optional D(ST), E(CF)
        /// give children A, C, D, B.
        /// </summary>
        private void SetSubAttribute()
        {
            CXML61850Description.CdesCommonDataClass cd;
            cd = CXML61850Description.GetCDC(this.sType);
            System.Collections.ArrayList aFCList = new System.Collections.ArrayList();
            bool bNewFC;

            #region DA-Liste:   M-Feld
            foreach (CXML61850Description.CdesDataAttribute da in cd.Attributes)
            {
                if (da.Option == "M")
                {
                    bNewFC = true;
                    foreach (string s in aFCList)
                    {
                        if (s == da.FC)
                        {
                            bNewFC = false;
                            break;
                        }
                    }
                    if (bNewFC)
                    {
                        aFCList.Add(da.FC);
                    }
                }
            }
            #endregion

            #region DA-Liste: neuer Daten-Attribut-Baum
            
            CdataAttribute cda;
            foreach (string s in aFCList)
            {
                foreach (CXML61850Description.CdesDataAttribute da in cd.Attributes)
                {
                    if (da.FC == s)
                    {
                        cda = new CdataAttribute();
                        // This text is replaced when SetNewAttribute rebuilds the label from the
                        // display options.
                        cda.Text = "(" + da.FC + ")" + da.Name;

                        // Children of a common data class take FC, trigger option, access and
                        // initial value from the class description rather than from this node;
                        // only the alternative type flag is inherited.
                        cda.SetNewAttribute(da.Name, da.FC, da.AttributeType, da.AttributeAltType, da.Option, (int)da.ValueAccess, da.TriggerOption,
                                            da.AccessTypInfo, xAltTypeEnable, da.InitValue);
                        Nodes.Add(cda);
                    }
                }
            }
            #endregion

            // The class node itself keeps no values; null properties and value access 0 route
            // later walks to its children.
            this.lProperties = null;
            this.nValueAccess = 0;
        }

        /// <summary>
        /// Appends to lAttrValue one entry for each leaf below this node that has at least one
        /// non-empty Textbox property, named with its full dotted path. sMainName is the prefix
        /// built so far; entries are added in tree order to the caller's list.
        /// </summary>
        public void SetCode_PozessVar(string sMainName, List<CGlobal.stcAttributeValue> lAttrValue)
        {
           
            CGlobal.stcAttributeValue astcAttrVal = new CGlobal.stcAttributeValue();
            astcAttrVal.sAttributName = "";
            astcAttrVal.sMonInitValue = "";
            astcAttrVal.sMonVarName = "";
            astcAttrVal.sCtlVarName = "";
            astcAttrVal.sVarType = "";
            astcAttrVal.sVarAltType = "";
            // Writeable when the access string contains "W" anywhere.
            astcAttrVal.xWriteable = (this.sAccess.IndexOf("W") == -1) ? false : true;

            // Nodes with value access 2 produce no entry, and nothing below them is visited.
            if (this.nValueAccess == 2)
            {
                return;
            }

            if (lProperties != null)
            {
                foreach (CiecClassProperty cp in lProperties)
                {
                    if (cp.gsWForm == "Textbox")
                    {
                        if (cp.gtyValue.sValue != "")
                        {
                            astcAttrVal.sAttributName = this.sName;
                            // The suffix depends only on the bare name and type: "max" becomes
                            // "max_", an attribute "d" of type "VisString255" becomes "d_REF",
                            // while "orIdent" keeps its name.
                            if (sName == "min" || sName == "max" || sName == "persistent")
                            {
                                astcAttrVal.sAttributName += "_";
                            }
                            else if ((sType.IndexOf("String") != -1 || sType.IndexOf("Octet") != -1) && sName != "orIdent")
                            {
                                astcAttrVal.sAttributName += "_REF";
                            }

                            // Only these three property names fill fields; any other non-empty
                            // Textbox property still sets the name and so still causes an entry.
                            switch (cp.gtyXMLSave.sName)
                            {
                                case "sMonitoringVar":
                                    astcAttrVal.sMonVarName = cp.gtyValue.sValue;
                                    break;
                                case "sMonitoringInitValue":
                                    // String and octet values are wrapped in single quotes, e.g.
                                    // abc becomes 'abc'.
                                    if ((sType.IndexOf("String") != -1 || sType.IndexOf("Octet") != -1))
                                    {
                                        astcAttrVal.sMonInitValue = "'" + cp.gtyValue.sValue + "'";
                                    }
                                    else
                                    {
                                        astcAttrVal.sMonInitValue = cp.gtyValue.sValue;
                                    }
                                    break;
                                case "sControlVar":
                                    astcAttrVal.sCtlVarName = cp.gtyValue.sValue;
                                    break;

                            }
                        }
                    }
                    else if (cp.gsWForm == "Checkbox")
                    {
                        // Checkbox values must convert with Convert.ToBoolean; a checked
                        // auto-declare copies the type and alternative type into the entry.
                        // Checkboxes alone create no entry, because only a non-empty Textbox sets
                        // the name.
                        if (cp.gtyXMLSave.sName == "sMonitoringAutoDeclare")
                        {
                            if (Convert.ToBoolean(cp.gtyValue.sValue))
                            {
                                astcAttrVal.xMonCreateVar = true;
                                astcAttrVal.sVarType = this.sType;
                                astcAttrVal.sVarAltType = this.sAltType;

                            }
                        }
                        else if (cp.gtyXMLSave.sName == "sControlAutoDeclare" && Convert.ToBoolean(cp.gtyValue.sValue))
                        {
                            astcAttrVal.xCtlCreateVar = true;
                            astcAttrVal.sVarType = this.sType;
                            astcAttrVal.sVarAltType = this.sAltType;
                        }
                    }
                }
            }
            else
            {
                // Array elements already carry their index in their own name, so they get the
                // unchanged prefix; other children get the prefix plus this node's name and a dot.
                // Prefix "X." with a structure "mag" holding "f" yields "X.mag.f"; an array "val"
                // yields "X.val[0]".
                if (this.Nodes.Count > 0)
                {
                    CdataAttribute cd;
                    foreach (TreeNode tn in this.Nodes)
                    {
                        if (tn.GetType().Name == "CdataAttribute")
                        {
                            cd = (CdataAttribute)tn;
                            if (AttrIsArray())
                            {
                                cd.SetCode_PozessVar(sMainName, lAttrValue);
                            }
                            else
                            {
                                cd.SetCode_PozessVar(sMainName + this.sName + ".", lAttrValue);
                            }
                        }
                    }
                }
            }
            // A node without properties never sets a name, so only leaves add themselves; the
            // prefix is added last so the suffix rules above see only the bare name.
            if (astcAttrVal.sAttributName.Length > 0)
            {
                astcAttrVal.sAttributName = sMainName + astcAttrVal.sAttributName;
                lAttrValue.Add(astcAttrVal);
            }
        }

        /// <summary>
        /// Maps a fixed set of string and octet type names to identifiers; any other type gives an
        /// empty string.
        /// </summary>
        private string GetStringName()
        {
            string strName = "";

            switch (sType)
            {
                case "VisString32":
                    strName = "gaVisSTRING32";
                    break;
                case "VisString64":
                    strName = "gaVisSTRING64";
                    break;
                case "VisString129":
                    strName = "gaVisSTRING129";
                    break;
                case "VisString255":
                    strName = "gaVisSTRING255";
                    break;
                case "Octet64":
                    strName = "gaOCTED64";
                    break;
                case "Octet255":
                    strName = "gaOCTED255";
                    break;
                case "Unicode255":
                    strName = "gaUCSTRING255";
                    break;
            }

            return strName;
        }
       
        /// <summary>
        /// Rebuilds this node's label as SetNewAttribute does and, recursively, appends the
        /// variable names found below it in braces. The return value passes those names up: values
        /// of one leaf are joined by ',', the parts of different nodes by ';', and a non-empty
        /// result ends with ';'. A common data class node shows its children's names in its own
        /// label but returns an empty string.
        /// </summary>
        public string GetZusatzText()
        {
            String sFCString, sTypeString, trgString;
            string sAttr = " | ";
            string sFinal = "";

            sFCString = CGlobal.gframeOptions.chbxfrmOptions_LShowFC.Checked ? this.sFC : "";
            sTypeString = CGlobal.gframeOptions.chbxfrmOptions_ShowTypeAttribute.Checked ? this.sType : "";
            trgString = CGlobal.gframeOptions.chbxfrmOptions_ShowTrgOptAttribute.Checked ? this.sTrgOpt : "";

            if (sFCString.Length > 0 && sTypeString.Length > 0 && trgString.Length > 0)
                this.Text = "(" + sFCString + sAttr + sTypeString + sAttr + trgString + ")  " + this.sName;
            else if (sFCString.Length > 0 && sTypeString.Length > 0 && trgString.Length == 0)
                this.Text = "(" + sFCString + sAttr + sTypeString + ")  " + this.sName;
            else if (sFCString.Length > 0 && sTypeString.Length == 0 && trgString.Length > 0)
                this.Text = "(" + sFCString + sAttr + trgString + ")  " + this.sName;
            else if (sFCString.Length == 0 && sTypeString.Length > 0 && trgString.Length > 0)
                this.Text = "(" + sTypeString + sAttr + trgString + ")  " + this.sName;
            else if (sFCString.Length > 0 && sTypeString.Length == 0 && trgString.Length == 0)
                this.Text = "(" + sFCString + ")  " + this.sName;
            else if (sFCString.Length == 0 && sTypeString.Length > 0 && trgString.Length == 0)
                this.Text = "(" + sTypeString + ")  " + this.sName;
            else if (sFCString.Length == 0 && sTypeString.Length == 0 && trgString.Length > 0)
                this.Text = "(" + trgString + ")  " + this.sName;
            else
                this.Text = this.sName;


            CXML61850Description.CdesCommonDataClass myCdc;
            myCdc = CXML61850Description.GetCDC(this.sType);

            int ci;

            if (myCdc != null)
            {
                string strOut;
                CdataAttribute myCda;
                strOut = "";
                foreach (TreeNode tn in Nodes)
                {
                    if (tn.GetType().Name == "CdataAttribute")
                    {
                        myCda = (CdataAttribute)tn;
                        strOut += myCda.GetZusatzText();
                    }
                }
                ci = 0;
                // Every non-empty child result ends with ';', so the last character is cut before
                // the braces are added.
                if (strOut.Length > 0)
                {
                    string sSemWsp;
                    sSemWsp = "";
                    // Pads the label to about 20 characters: one space for each ci from 0 to 19
                    // above the text length, so a 12-character label gets 7 spaces and one of 19
                    // or more gets none.
                    for (ci = 0; ci != 20; ci++)
                    {
                        if (Text.Length < ci)
                        {
                            sSemWsp += " ";
                        }
                    }
                    strOut = strOut.Remove(strOut.Length - 1);
                    string s = Text;
                    Text = s + sSemWsp + "{" + strOut + "}";

                }
            }
            else
            {
                // A node with children that is not a common data class, such as an array or
                // structure, passes its children's text up; the last ';' is cut here and added
                // back after the label is set.
                if (Nodes.Count > 0)
                {
                    foreach (TreeNode tn in Nodes)
                    {
                        CdataAttribute myCda;
                        myCda = (CdataAttribute)tn;
                        sFinal += myCda.GetZusatzText();
                    }
                    if (sFinal.Length > 0)
                    {
                        sFinal = sFinal.Remove(sFinal.Length - 1);
                    }
                }
                else
                {
                    // A leaf lists the values of its VARNAME properties, e.g. values "a" and "b"
                    // give "a,b".
                    if (lProperties != null)
                    {
                        foreach (CiecClassProperty cProperty in lProperties)
                        {
                            if (cProperty.gtyValue.sType == "VARNAME")
                            {
                                if (sFinal.Length > 0)
                                {
                                    sFinal += ",";
                                }
                                sFinal += cProperty.gtyValue.sValue;
                            }

                        }
                    }
                }

                // Here padding starts from one space and counts against the name, not the label: a
                // 5-character name gets 1 + 14 = 15 spaces. A leaf with "a,b" ends its label with
                // "{a,b}" and returns "a,b;".
                if (sFinal.Length > 0)
                {
                    string sSemWsp;
                    sSemWsp = " ";
                    for (ci = 0; ci != 20; ci++)
                    {
                        if (sName.Length < ci)
                        {
                            sSemWsp += " ";
                        }
                    }
                    string s = Text;
                    Text = s + sSemWsp + "{" + sFinal + "}";
                    sFinal += ";";
                }
            }


            return sFinal;
        }
        /// <summary>
        /// True only when the first type attribute is exactly "ARRAY"; "ARRAYIX", an empty array or
        /// null gives false.
        /// </summary>
        private bool AttrIsArray()
        {
            return (aTypeAttributes != null && aTypeAttributes.Length > 0 && aTypeAttributes[0] == "ARRAY");

        }
        /// <summary>
        /// Copies this node with TreeNode.Clone, copies the attribute fields, then rebuilds the
        /// children with CloneMe so each child clone carries its fields too. aTypeAttributes is the
        /// same array object, and the clone's property list holds the same property objects as the
        /// original, so a value changed in one shows in the other.
        /// </summary>
        public Object CloneMe()
        {
            CdataAttribute cClone = new CdataAttribute();
            cClone = (CdataAttribute)this.Clone();

            cClone.sName = this.sName;
            cClone.sFC = this.sFC;
            cClone.sType = this.sType;
            cClone.sAltType = this.sAltType;
            cClone.aTypeAttributes = this.aTypeAttributes;
            cClone.sOption = this.sOption;
            cClone.sTrgOpt = this.sTrgOpt;
            cClone.xHasDefaultTrgOpt = this.xHasDefaultTrgOpt;
            cClone.nValueAccess = this.nValueAccess;
            cClone.sAccess = this.sAccess;
            if (lProperties != null)
            {
                cClone.lProperties.Clear();
                foreach (CiecClassProperty cp in lProperties)
                {
                    cClone.lProperties.Add(cp);
                }
            }
            // Only CdataAttribute children are copied into the clone; other node types are left
            // out.
            cClone.Nodes.Clear();
            foreach (TreeNode tn in this.Nodes)
            {
                if (tn.GetType().Name == "CdataAttribute")
                {
                    CdataAttribute cChild;
                    cChild = (CdataAttribute)tn;
                    CdataAttribute cChildClone;
                    cChildClone = (CdataAttribute)cChild.CloneMe();
                    cClone.Nodes.Add(cChildClone);
                }
            }

            return cClone;
        }
        /// <summary>
        /// Writes one "DataAttributes" element holding the fields, the properties that have a save
        /// name, and the nested elements of all child nodes, in the form LoadDataFromXML reads. The
        /// access and type elements come before AttributeValAccess and the property elements after
        /// it, an order LoadDataFromXML depends on.
        /// </summary>
        public void SaveDataToXML(XmlWriter DeviceDataWriter)
        {
            string sOutput = "";
            DeviceDataWriter.WriteStartElement("DataAttributes");
            DeviceDataWriter.WriteElementString("AttributeText", this.Text);
            DeviceDataWriter.WriteElementString("AttributeName", this.sName);
            DeviceDataWriter.WriteElementString("AttributeFC", this.sFC);
            DeviceDataWriter.WriteElementString("AttributeWriteable", this.sAccess);
            DeviceDataWriter.WriteElementString("AttributeType", sType);
            DeviceDataWriter.WriteElementString("AttributeEnableAltType", this.xAltTypeEnable.ToString());
            DeviceDataWriter.WriteElementString("AttributeAltType", this.sAltType);

            DeviceDataWriter.WriteElementString("AttributeOption", this.sOption);
            DeviceDataWriter.WriteElementString("AttributeValAccess", this.nValueAccess.ToString());

            DeviceDataWriter.WriteElementString("AttributeTrgOpt", this.sTrgOpt);
            DeviceDataWriter.WriteElementString("AttributeHasDefaultTrgOpt", this.xHasDefaultTrgOpt.ToString());
            // Type attributes are joined with '|', e.g. {"ARRAY", "3"} becomes "ARRAY|3" and an
            // empty array gives an empty element.
            foreach (string s in this.aTypeAttributes)
            {
                sOutput += s + "|";
            }
            if (sOutput.Length > 0)
            {
                sOutput = sOutput.Remove(sOutput.Length - 1);
            }
            DeviceDataWriter.WriteElementString("TypeAttributes", sOutput);

            if (lProperties != null)
            {
                foreach (CiecClassProperty cp in lProperties)
                {
                    // Each property becomes an element named after its save name, so the loader's
                    // default case can match it by element name.
                    if (cp.gtyXMLSave.sName != null && cp.gtyXMLSave.sName != "")
                    {
                        DeviceDataWriter.WriteElementString(cp.gtyXMLSave.sName, cp.gtyValue.sValue);
                    }
                }
            }
            CdataAttribute cda;
            foreach (TreeNode tn in this.Nodes)
            {
                cda = (CdataAttribute)tn;
                cda.SaveDataToXML(DeviceDataWriter);
            }
            DeviceDataWriter.WriteEndElement();
        }
        /// <summary>
        /// Rebuilds a node from a "DataAttributes" element written by SaveDataToXML, handling the
        /// child elements in document order. Nested DataAttributes elements become child nodes
        /// loaded by recursion; any element name not listed is treated as a property value.
        /// </summary>
        public void LoadDataFromXML(XmlNode MainNode)
        {
            // Stays empty when no TypeAttributes element, or only an empty one, is found.
            this.aTypeAttributes = new string[0];
            foreach (XmlNode tNode in MainNode.ChildNodes)
            {

                switch (tNode.Name)
                {
                    case "DataAttributes":
                        CdataAttribute cda;
                        cda = new CdataAttribute();
                        cda.LoadDataFromXML(tNode);
                        this.Nodes.Add(cda);
                        break;
                    case "AttributeName":
                        this.sName = tNode.InnerText;
                        break;
                    case "AttributeTrgOpt":
                        this.sTrgOpt = tNode.InnerText;
                        break;
                    case "AttributeHasDefaultTrgOpt":
                        this.xHasDefaultTrgOpt = Convert.ToBoolean(tNode.InnerText);
                        break;
                    case "AttributeText":
                        this.Text = tNode.InnerText;
                        break;
                    case "AttributeFC":
                        this.sFC = tNode.InnerText;
                        break;
                    case "AttributeType":
                        this.sType = tNode.InnerText;
                        break;
                    case "AttributeAltType":
                        this.sAltType = tNode.InnerText;
                        break;
                    case "AttributeEnableAltType":
                        this.xAltTypeEnable = Convert.ToBoolean(tNode.InnerText);
                        break;
                    case "AttributeOption":
                        this.sOption = tNode.InnerText;
                        break;
                    case "TypeAttributes":
                        // Text without '|' becomes a one-element array, e.g. "ARRAY" gives
                        // {"ARRAY"}.
                        if (tNode.InnerText.IndexOf("|") != -1)
                        {
                            this.aTypeAttributes = tNode.InnerText.Split('|');
                        }
                        else
                        {
                            if (tNode.InnerText.Length > 0)
                            {
                                this.aTypeAttributes = new string[] { tNode.InnerText };
                            }
                        }
                        break;
                    case "AttributeWriteable":
                        this.sAccess = tNode.InnerText;
                        break;
                    case "AttributeValAccess":
                        // Uses sType and sAccess, so their elements must already have been read. A
                        // non-zero value access on a plain type or AnalogueValue gives a leaf with
                        // filtered properties; every other node loses its properties, as expanded
                        // nodes do in SetNewAttribute.
                        this.nValueAccess = Convert.ToInt32(tNode.InnerText);
                        CXML61850Description.CdesCommonDataClass mydatacdc;
                        mydatacdc = CXML61850Description.GetCDCStruct(sType);
                        if (this.nValueAccess != 0 && (mydatacdc == null || sType == "AnalogueValue"))
                        {
                            SetProperties(sType);
                        }
                        else
                        {
                            this.lProperties = null;
                        }
                        break;
                    default:
                        // A property element fills the first property with the same save name; it
                        // is ignored when the node has no properties, and it must come after
                        // AttributeValAccess to land in the filtered list.
                        if (lProperties != null)
                        {
                            foreach (CiecClassProperty cProperty in lProperties)
                            {
                                if (tNode.Name == cProperty.gtyXMLSave.sName)
                                {
                                    cProperty.gtyValue.sValue = tNode.InnerText;
                                    break;
                                }
                            }
                        }
                        break;
                }
            }
            if (sFC == "")
            {
                this.ImageIndex = 5;
                this.SelectedImageIndex = 5;
            }

            // This method never reads sIntValue, so on a fresh node whose first type attribute is
            // "ARRAYIX" an empty sMonitoringInitValue is set to "1".
            if (aTypeAttributes.Length > 0 && aTypeAttributes[0] == "ARRAYIX" && sIntValue == "")
            {
                CiecClassProperty cp;
                cp = lProperties.Find(x => x.gtyXMLSave.sName == "sMonitoringInitValue");
                if (cp != null && cp.gtyValue.sValue == "")
                {
                    cp.gtyValue.sValue = "1";
                }
                sIntValue = "1";
            }

        }
        /// <summary>
        /// Writes a "Private" element named after the attribute. A leaf lists each property as a
        /// "Property" element with Name and Value attributes, in that order; a leaf with an empty
        /// list writes nothing; a node without properties nests its children's Private elements.
        /// XmlWriter closes an open attribute when the next attribute or element starts.
        /// </summary>
        public void SavePropertiesToScl(XmlWriter DeviceDataWriter)
        {
            if (lProperties != null)
            {
                if (lProperties.Count > 0)
                {
                    DeviceDataWriter.WriteStartElement("Private");
                    DeviceDataWriter.WriteStartAttribute("name");
                    DeviceDataWriter.WriteValue(this.sName);
                    foreach (CiecClassProperty cp in lProperties)
                    {
                        DeviceDataWriter.WriteStartElement("Property");
                        DeviceDataWriter.WriteStartAttribute("Name");
                        DeviceDataWriter.WriteValue(cp.gtyXMLSave.sName);
                        DeviceDataWriter.WriteStartAttribute("Value");
                        DeviceDataWriter.WriteValue(cp.gtyValue.sValue);
                        DeviceDataWriter.WriteEndElement();
                    }
                    DeviceDataWriter.WriteEndElement();
                }
            }
            else
            {
                DeviceDataWriter.WriteStartElement("Private");
                DeviceDataWriter.WriteStartAttribute("name");
                DeviceDataWriter.WriteValue(this.sName);
                foreach (CdataAttribute cda in this.Nodes)
                {
                    cda.SavePropertiesToScl(DeviceDataWriter);
                }

                DeviceDataWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Reads back what SavePropertiesToScl wrote, starting from the element that contains the
        /// Private element. Properties are matched by position: the first attribute must be the
        /// name and the second the value, as SavePropertiesToScl writes them. Nested Private
        /// elements go to the child of the same name, only when this node has no properties.
        /// </summary>
        public void ReadPropertiesFromScl(XmlNode MainNode)
        {
            foreach (XmlNode xDAINode in MainNode.ChildNodes)
            {
                if (xDAINode.Name == "Private")
                {
                    foreach (XmlNode tNode in xDAINode.ChildNodes)
                    {
                        if (tNode.Name == "Property")
                        {
                            if (lProperties != null && tNode.Attributes.Count >= 2)
                            {
                                foreach (CiecClassProperty cp in lProperties)
                                {
                                    if (tNode.Attributes[0].InnerText == cp.gtyXMLSave.sName)
                                    {
                                        cp.gtyValue.sValue = tNode.Attributes[1].InnerText;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (tNode.Name == "Private" && lProperties == null && tNode.Attributes.Count > 0)
                        {
                            foreach (CdataAttribute cda in this.Nodes)
                            {
                                if (tNode.Attributes[0].Value == cda.sName)
                                {
                                    cda.ReadSubPropertiesFromScl(tNode);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same matching as ReadPropertiesFromScl, but MainNode is already this attribute's Private
        /// element, so deeper levels are read by recursion into this method.
        /// </summary>
        public void ReadSubPropertiesFromScl(XmlNode MainNode)
        {
            foreach (XmlNode tNode in MainNode.ChildNodes)
            {
                if (tNode.Name == "Property")
                {
                    if (lProperties != null && tNode.Attributes.Count >= 2)
                    {
                        foreach (CiecClassProperty cp in lProperties)
                        {
                            if (tNode.Attributes[0].InnerText == cp.gtyXMLSave.sName)
                            {
                                cp.gtyValue.sValue = tNode.Attributes[1].InnerText;
                                break;
                            }
                        }
                    }
                }
                else if (tNode.Name == "Private" && lProperties == null && tNode.Attributes.Count > 0)
                {
                    foreach (CdataAttribute cda in this.Nodes)
                    {
                        if (tNode.Attributes[0].Value == cda.sName)
                        {
                            // This passes the nested tNode to the child.
                            cda.ReadSubPropertiesFromScl(tNode);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads an initial value from an SCL element. A DAI element sets the sMonitoringInitValue
        /// property of a leaf, and nodes without properties ignore it; an SDI element is walked and
        /// each child element goes to the child node named by its "name" attribute, so nested DAI
        /// and SDI levels follow the tree.
        /// </summary>
        public void ReadDataFormSCL(XmlNode MainNode)
        {
            
            if (MainNode.Name == "DAI")
            {       
                if(lProperties != null)
                {
                    CXML61850Description.CdesEnum myEnum;
                    foreach (CiecClassProperty cp in lProperties)
                    {
                        if(cp.gtyXMLSave.sName=="sMonitoringInitValue")
                        {
                            // For enum types the text is compared case-insensitively with the
                            // entry values and the matching entry's ID is stored, e.g. "ON" with
                            // entry (1, "on") stores "1"; without a match the old value stays.
                            // Other types store the text unchanged.
                            myEnum = CXML61850Description.GetEnum(sType);
                            if (myEnum != null)
                            {
                                foreach (CXML61850Description.CdesEnumEntry myEntry in myEnum.EnumList)
                                {
                                    if (myEntry.Value.ToLower() == MainNode.InnerText.ToLower())
                                    {
                                        cp.gtyValue.sValue = myEntry.ID.ToString();
                                    }
                                }
                            }
                            else
                            {
                                cp.gtyValue.sValue = MainNode.InnerText;
                            }
                        }
                    }
                }
            }
            else if(MainNode.Name == "SDI")
            {
                XmlNode xNameNode;
                CdataAttribute cdaRead;
                foreach(XmlNode xNode in MainNode)
                {
                    // Child elements whose name matches no child node are skipped.
                    xNameNode = xNode.Attributes.GetNamedItem("name");
                    cdaRead = GetDataAttribute(xNameNode.InnerText);
                    if(cdaRead!=null)
                    {
                        cdaRead.ReadDataFormSCL(xNode);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first child node with this name, or null when there is none.
        /// </summary>
        private CdataAttribute GetDataAttribute(string sName)
        {
            foreach (CdataAttribute cda in Nodes)
            {
                if (cda.sName == sName)
                {
                    return cda;
                }
            }
            return null;
        }


    }


}
