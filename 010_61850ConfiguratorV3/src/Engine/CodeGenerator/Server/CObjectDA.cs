/*
 * Turns one data attribute, or a synthetic report or GOOSE control-block field, into a
 * code-generation record. The record holds a data-point path, a size expression, the MMS type, the
 * functional constraint, the trigger option and the generated type names. Five constructors cover
 * plain attributes, structure or array start/stop markers, report control block fields, GOOSE
 * structure markers and GOOSE values. Paths come from GetDatapointName and GetDatapointName_,
 * which walk up the IServerObject parent chain to the logical node. GetDataPointSize reads the
 * current DataPointName and MMSType, so each constructor sets both before asking for a size.
 */
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace _61850ConfiguratorV3.Engine.CodeGenerator.Server
{
    /// <summary>
    /// Datapoint Funktionsblocknamen DA-Instanzen
    /// </summary>
    internal class CObjectDA : CServerObject
    {
        /// <summary>
        /// Datapoint Funktionsblocknamen DA-Instanzen
        /// </summary>
        public CObjectDA(IBaseElement iEle, IServerObject iParent, int iStructureLevel) : base(iEle, iParent)
        {
            // cDA is null when iEle is not a CDataAttribute, and the lines below dereference it,
            // so this constructor expects only data attributes.
            CDataAttribute cDA = iEle as CDataAttribute;

            // InstanceName gets the name after CGlobal.CheckELREVIAKeyWords, while Name keeps the
            // raw attribute name.
            this.InstanceName = CGlobal.CheckELREVIAKeyWords(cDA.Name);
            this.Name = cDA.Name;
            this.ArrayIx = cDA.ArrayIx.ToString();
            // Parent path plus this attribute's segment: parent path "LN1.DO1" and attribute
            // "stVal" give "LN1.DO1.stVal". It is set before the size below because
            // GetDataPointSize embeds it in SIZEOF(...).
            this.DataPointName = this.GetDatapointName(iParent) + "." + CGlobal.CheckELREVIAKeyWords(iEle.Name);
            // Alternate path built by GetDatapointName_, which uses 1-based indices and "Name_"
            // segments under data objects; the raw name is appended here without the keyword
            // check.
            this.DataPointName_ = this.GetDatapointName_(iParent, iEle) + "." + iEle.Name;
            // MMSType must be known before GetDataPointSize, because bitstring types replace the
            // size with a fixed count.
            this.MMSType = CGlobal.GetMMSTypeServer(cDA.BasicType);
            this.DataPointSize = this.GetDataPointSize(cDA.BasicType, cDA);

            // Top-level attributes (structure level 0) get a trailing underscore on the alternate
            // path.
            if (iStructureLevel == 0)
            {
                this.DataPointName_ += "_";
            }

            this.FC = "IEC61850_MMS_FC_" + cDA.FC;
            this.Writeable = cDA.Access == CGlobal.ENUM_61850_ATTR_ACCESS.ReadWrite;
            this.StructureLevel = iStructureLevel;
            // Default value, overwritten below only for non-CDC attributes that carry a trigger
            // option property.
            this.TrgOpt = "IEC61850_TRGOPT_NONE";
            this.Type = ENUM_Type.Attribute;

            // Kept in a local because the array branch below checks it again to decide whether to
            // keep the user's name.
            CProperty cVarName = cDA.Properties.Find(x => x.Name == "Server_ObjectVariable");

            // A present, non-empty and visible Server_ObjectVariable replaces the generated
            // instance name and path; the size computed above already used this variable.
            if (cVarName != null && !string.IsNullOrEmpty(cVarName.Value.Value) && cVarName.IsVisible)
            {
                this.InstanceName = cVarName.Value.Value;
                this.DataPointName = cVarName.Value.Value;
                this.UserVariable = true;
                string sVar = string.Empty;

                // Values containing %IX, %MX or %QX (compared in upper case), or a BOOLEAN
                // attribute whose variable is auto-declared with AutoDeclareValue false, go
                // through CGlobal.GetVariableString_ProcessBinIO. The returned string then becomes
                // the name, the instance and the size.
                if (cVarName.Value.Value.ToUpper().Contains("%IX") || cVarName.Value.Value.ToUpper().Contains("%MX") || cVarName.Value.Value.ToUpper().Contains("%QX") ||
                    (cVarName.Value.Varname && cVarName.IsVisible && cVarName.Value.AutoDeclare && !cVarName.Value.AutoDeclareValue && cDA.BasicType.ToUpper() == "BOOLEAN"))
                {
                    CGlobal.GetVariableString_ProcessBinIO(CGlobal.ENUM_BINARY_IO.None, out sVar, cVarName.Value.Value);
                    this.DataPointSize = "SIZEOF(" + sVar + ")";
                    this.InstanceName = sVar;
                    this.DataPointName = sVar;
                }
            }

            // Only non-CDC attributes get a function block name, init value, trigger option and,
            // for leaves, a data point type; for CDC attributes these are left unset here.
            if (!cDA.IsCDC)
            {
                this.FunctionBlockName = CGlobal.GetDatapointTypeWithEnum(cDA.BasicType);

                // Matches whichever of the two property names comes first in the list, so an array
                // count can end up as InitValue.
                CProperty cPropInit = cDA.Properties.Find(x => x.Name == "Server_Attribute_Initvalue" || x.Name == "Server_Attribute_ArrayCount");

                if (cPropInit != null)
                {
                    this.InitValue = cPropInit.Value.Value;
                }

                CProperty cPropTriOpt = cDA.GetPropertyByName("Server_Attribute_TriggerOption");

                if (cPropTriOpt != null)
                {
                    // The stored value is an index into ENUM_TriggerOption; its enum name is
                    // uppercased and prefixed. Convert.ToInt32 throws FormatException if the value
                    // is not an integer.
                    this.TrgOpt = "IEC61850_TRGOPT_" + CPropertyModel.GetEnumNameByIx("ENUM_TriggerOption", Convert.ToInt32(cPropTriOpt.Value.Value)).ToUpper();
                }

                // Only elements with no sub-elements in the server project are marked as attribute
                // data points; elements with children keep DataPointType unset.
                if (!CGlobal.cServerProject.HaveSubElements(iEle.ID))
                {
                    this.DataPointType = "e61850_DATAPOINT_ATTRIBUTE";
                }
            }

            // Array elements: when the parent attribute is an array, this element has an index and
            // is a leaf, the dotted path is replaced by an indexed one.
            if (iParent.Element is CDataAttribute)
            {
                CDataAttribute cParentDA = iParent.Element as CDataAttribute;

                if (cParentDA.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.Array && cDA.ArrayIx != -1 && !CGlobal.cServerProject.HaveSubElements(cDA.ID))
                {
                    int iArrayIx = cDA.ArrayIx;

                    IBaseElement iDOParent = CGlobal.cServerProject.GetParentByType(cDA.ID, typeof(CDataObject));

                    // Collects the CDataAttribute siblings of the parent array (same IDParent) and
                    // drops those without ArrayName. It then picks the one whose '|'-separated
                    // ArrayName lists this element's name exactly; ArrayCheck repeats the same
                    // lookup.
                    List<CDataAttribute> lstDA = CGlobal.cServerProject.FindAll(x => x.IDParent == cParentDA.IDParent && x.GetType() == typeof(CDataAttribute)).Cast<CDataAttribute>().ToList<CDataAttribute>();
                    lstDA.RemoveAll(x => string.IsNullOrEmpty(x.ArrayName));
                    CDataAttribute cArrayDA = lstDA.Find(x => x.ArrayName.Split('|').Contains(cDA.Name));

                    if (cArrayDA != null)
                    {
                        // Shifts ArrayIx by that sibling's ArrayMin: ArrayIx 2 with ArrayMin 1
                        // gives index 3. Without a match the raw ArrayIx is used.
                        iArrayIx += cArrayDA.ArrayMin;
                    }

                    // The indexed path is used only when no visible user variable has already
                    // replaced DataPointName.
                    if (cVarName == null || string.IsNullOrEmpty(cVarName.Value.Value) || !cVarName.IsVisible)
                    {
                        this.DataPointName = this.GetDatapointName(iParent) + "[" + iArrayIx.ToString() + "]";
                    }

                    // Within this branch the alternate path is indexed unconditionally, even when
                    // a user variable is set.
                    this.DataPointName_ = this.GetDatapointName_(iParent, iEle) + "[" + iArrayIx.ToString() + "]";

                    // Recomputed because DataPointName may have just changed and the size
                    // expression embeds it.
                    this.DataPointSize = this.GetDataPointSize(cDA.BasicType, cDA);
                }
            }
        }

        /// <summary>
        /// Builds a STRUCT_START or STRUCT_STOP marker around the members of a structured element,
        /// with size "0" and structure MMS type. DataPointName is set here only through ArrayCheck.
        /// </summary>
        public CObjectDA(IBaseElement iEle, IServerObject iParent, int iStructureLevel, ENUM_Type eType) : base(iEle, iParent)
        {
            CDataAttribute cDA = iEle as CDataAttribute;

            this.InstanceName = CGlobal.CheckELREVIAKeyWords(iEle.Name);
            this.Name = iEle.Name;
            this.ArrayIx = "-1";
            this.DataPointSize = "0";
            this.MMSType = "IEC61850_MMS_TYPE_STRUCTURE";
            this.TrgOpt = "IEC61850_TRGOPT_NONE";
            // Initial guess for any element type; it is replaced by the access mode when the
            // element is a data attribute.
            this.Writeable = iEle.Properties.Exists(x => x.Name == "Attribute_ControlVar");
            this.StructureLevel = iStructureLevel;
            this.Type = eType;
            this.DataPointType = eType == ENUM_Type.Struct_Start ? "e61850_DATAPOINT_STRUCT_START" : "e61850_DATAPOINT_STRUCT_STOP";

            // cDA is dereferenced only inside this check, since it is null for other element
            // types.
            if (iEle is CDataAttribute)
            {
                this.Writeable = cDA.Access == CGlobal.ENUM_61850_ATTR_ACCESS.ReadWrite;
                this.DataPointName_ = GetDatapointName_(iParent, iEle) + "." + CGlobal.CheckELREVIAKeyWords(iEle.Name);
                this.ArrayIx = cDA.ArrayIx.ToString();

                if (!cDA.IsCDC)
                {
                    this.FC = "IEC61850_MMS_FC_" + cDA.FC;

                    // Types known to C61850Model get a generated block named "fbIEC61850_AT_" plus
                    // the type; others use CGlobal.GetDatapointTypeWithEnum.
                    if (C61850Model.Exists(cDA.BasicType))
                    {
                        this.FunctionBlockName = "fbIEC61850_AT_" + cDA.BasicType;
                    }
                    else
                    {
                        this.FunctionBlockName = CGlobal.GetDatapointTypeWithEnum(cDA.BasicType);
                    }
                }
                else
                {
                    // CDC attributes have no functional constraint and extend the parent's block
                    // name: parent "fbDev_LN1" and element "x" give "fbDev_LN1_x".
                    this.FC = "IEC61850_MMS_FC_NONE";
                    this.FunctionBlockName = iParent.FunctionBlockName + "_" + iEle.Name;
                }

                // An array attribute with ArrayIx -1 is the array itself rather than one element;
                // ArrayCheck turns this marker into an ARRAY_START/STOP one.
                if (cDA.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.Array && cDA.ArrayIx == -1)
                {
                    this.ArrayCheck(cDA, iParent, eType);
                }
            }
        }

        /// <summary>
        /// ReportControlBlock Attributes
        /// </summary>
        public CObjectDA(IBaseElement iEle, IServerObject iParent, string sName, string sBaseType, string sTriggerOpt, int iReportCnt, bool xBuffered) : base(iEle, iParent)
        {
            // Report control block field, always at structure level 0 with no array index. When
            // buffered it gets FC BR and a path into aBRCBList, otherwise FC RP and aURCBList,
            // indexed by iReportCnt: buffered, count 2, name "RptEna" gives "aBRCBList[2].RptEna".
            this.Name = sName;
            this.StructureLevel = 0;
            this.ArrayIx = "-1";

            this.MMSType = CGlobal.GetMMSTypeServer(sBaseType);

            if (xBuffered)
            {
                this.FC = "IEC61850_MMS_FC_BR";
                this.DataPointName = "aBRCBList[" + iReportCnt.ToString() + "]." + sName;
            }
            else
            {
                this.FC = "IEC61850_MMS_FC_RP";
                this.DataPointName = "aURCBList[" + iReportCnt.ToString() + "]." + sName;
            }

            // Computed after DataPointName and MMSType; no element is passed, so no user variable
            // is looked up.
            this.DataPointSize = GetDataPointSize(sBaseType);
            this.DataPointType = "e61850_DATAPOINT_ATTRIBUTE";
            this.TrgOpt = sTriggerOpt;
            this.Writeable = true;
        }

        /// <summary>
        /// GOOSE Structurelevel 
        /// </summary>
        public CObjectDA(IBaseElement iEle, IServerObject iParent, string sName, int iStructureLevel, ENUM_Type eType, int iGooseCnt) : base(iEle, iParent)
        {
            // GOOSE structure marker: FC GO and path "aGOCBList[iGooseCnt]." plus the name, with
            // size "0".
            this.InstanceName = CGlobal.CheckELREVIAKeyWords(sName);
            this.Name = sName;
            this.ArrayIx = "-1";
            this.DataPointSize = "0";
            this.MMSType = "IEC61850_MMS_TYPE_STRUCTURE";
            this.TrgOpt = "IEC61850_TRGOPT_NONE";
            this.StructureLevel = iStructureLevel;
            this.Type = eType;

            this.DataPointType = eType == ENUM_Type.Struct_Start ? "e61850_DATAPOINT_STRUCT_START" : "e61850_DATAPOINT_STRUCT_STOP";
            this.FC = "IEC61850_MMS_FC_GO";
            this.DataPointName = "aGOCBList[" + iGooseCnt.ToString() + "]." + sName;
        }

        /// <summary>
        /// GOOSE values
        /// </summary>
        public CObjectDA(IBaseElement iEle, IServerObject iParent, string sName, int iStructureLevel, string sBaseType, string sTriggerOpt, int iGooseCnt) : base(iEle, iParent)
        {
            // GOOSE value field: like a report field, but with FC GO, a caller-given structure
            // level and a path into aGOCBList.
            this.Name = sName;
            this.StructureLevel = iStructureLevel;
            this.ArrayIx = "-1";
            this.MMSType = CGlobal.GetMMSTypeServer(sBaseType);
            this.FC = "IEC61850_MMS_FC_GO";
            this.DataPointName = "aGOCBList[" + iGooseCnt.ToString() + "]." + sName;
            this.DataPointSize = this.GetDataPointSize(sBaseType);
            this.DataPointType = "e61850_DATAPOINT_ATTRIBUTE";
            this.TrgOpt = sTriggerOpt;
            this.Writeable = true;
        }

        /// <summary>
        /// Configures an array start/stop marker, either from a sibling attribute whose ArrayName
        /// lists this array or from a counter variable named after the array.
        /// </summary>
        private void ArrayCheck(CDataAttribute cDataAttribute, IServerObject iParent, ENUM_Type eType)
        {
            List<CDataAttribute> lstDA = CGlobal.cServerProject.FindAll(x => x.IDParent == cDataAttribute.IDParent && x.GetType() == typeof(CDataAttribute)).Cast<CDataAttribute>().ToList<CDataAttribute>();
            lstDA.RemoveAll(x => string.IsNullOrEmpty(x.ArrayName));

            CDataAttribute cArayDA = lstDA.Find(x => x.ArrayName.Split('|').Contains(cDataAttribute.Name));

            if (cArayDA != null)
            {
                // Path is the parent path plus the sibling's name, unless the sibling has a
                // non-empty Server_ObjectVariable; visibility is not checked here.
                this.DataPointName = this.GetDatapointName(iParent) + "." + cArayDA.Name;

                CProperty cVarName = cArayDA.Properties.Find(x => x.Name == "Server_ObjectVariable");

                if (cVarName != null && !string.IsNullOrEmpty(cVarName.Value.Value))
                {
                    this.DataPointName = cVarName.Value.Value;
                }

                this.DataPointSize = this.GetDataPointSize(cArayDA.BasicType, cArayDA);
                // Bounds are the sibling's ArrayMin and its Server_Attribute_ArrayCount value: 0
                // and "7" give "ARRAY[0..7] OF ".
                this.PrefixFunctionBlockName = "ARRAY[" + cArayDA.ArrayMin + ".." + cArayDA.GetPropertyValueByName("Server_Attribute_ArrayCount") + "] OF ";
            }
            else
            {
                // Without a listing sibling, the name plus "Cnt" becomes the path, the size and
                // ArrayCountName, and the bounds come from the element's own ArrayMin and
                // InitValue.
                this.DataPointName = this.GetDatapointName(iParent) + "." + cDataAttribute.Name + "Cnt";
                this.DataPointSize = "SIZEOF(" + this.DataPointName + ")";
                this.PrefixFunctionBlockName = "ARRAY[" + cDataAttribute.ArrayMin + ".." + cDataAttribute.InitValue + "] OF ";
                this.ArrayCountName = cDataAttribute.Name + "Cnt";
            }

            // The block name is replaced only when CGlobal.Check61850Type accepts the basic type;
            // otherwise the name chosen by the constructor stays.
            if (CGlobal.Check61850Type(cDataAttribute.BasicType))
            {
                this.FunctionBlockName = CGlobal.GetDatapointTypeWithEnum(cDataAttribute.BasicType);
            }

            // The STRUCT_ type picked by the constructor is swapped for the ARRAY_ counterpart of
            // the same eType.
            this.ArrayIx = "0";
            this.DataPointType = eType == ENUM_Type.Struct_Start ? "e61850_DATAPOINT_ARRAY_START" : "e61850_DATAPOINT_ARRAY_STOP";
        }

        /// <summary>
        /// Recursively builds the dotted path of iParent up to its logical node. Trace: DO "DO1"
        /// under LN "LN1" gives ".DO1", prefixed by the LN call, which returns "LN1", so the result
        /// is "LN1.DO1". A null parent yields an empty string.
        /// </summary>
        private string GetDatapointName(IServerObject iParent)
        {
            bool xUseParentIx = false;
            string sRet = string.Empty;

            if (iParent != null)
            {
                sRet = "." + iParent.InstanceName;

                if (iParent.Element is CDataAttribute)
                {
                    CDataAttribute cDA = iParent.Element as CDataAttribute;

                    // An indexed parent is written as "[ArrayIx + ArrayMin]" with no dot, but only
                    // when its own parent is not an indexed data attribute: ArrayIx 2 and ArrayMin
                    // 1 give "[3]".
                    if (cDA.ArrayIx != -1)
                    {
                        if (iParent.Parent.Element is CDataAttribute)
                        {
                            if (((CDataAttribute)iParent.Parent.Element).ArrayIx == -1)
                            {
                                xUseParentIx = true;
                            }
                        }
                        else
                        {
                            xUseParentIx = true;
                        }
                    }

                    if (xUseParentIx)
                    {
                        sRet = "[" + (cDA.ArrayIx + cDA.ArrayMin).ToString() + "]";
                    }
                }

                // Recursion stops at the logical node, whose InstanceName becomes the path root
                // without a leading dot.
                if (iParent.Element.GetType() != typeof(CLogicalNode))
                {
                    sRet = GetDatapointName(iParent.Parent) + sRet;
                }
                else
                {
                    sRet = iParent.InstanceName;
                }
            }

            return sRet;
        }

        /// <summary>
        /// Same walk as GetDatapointName, but indices are ArrayIx + 1 and a parent directly under a
        /// CObjectDO contributes "." + Name + "_"; iEle is only passed along.
        /// </summary>
        private string GetDatapointName_(IServerObject iParent, IBaseElement iEle)
        {
            bool xUseParentIx = false;
            string sRet = string.Empty;

            if (iParent != null)
            {
                sRet = "." + iParent.InstanceName;

                // Exact type check on the server object: attribute "q" under a data object yields
                // ".q_".
                if (iParent.Parent != null && iParent.Parent.GetType() == typeof(CObjectDO))
                {
                    sRet = "." + iParent.Name + "_";
                }

                if (iParent.Element is CDataAttribute)
                {
                    CDataAttribute cDA = iParent.Element as CDataAttribute;

                    if (cDA.ArrayIx != -1)
                    {
                        if (iParent.Parent.Element is CDataAttribute)
                        {
                            if (((CDataAttribute)iParent.Parent.Element).ArrayIx == -1)
                            {
                                xUseParentIx = true;
                            }
                        }
                        else
                        {
                            xUseParentIx = true;
                        }
                    }

                    if (xUseParentIx)
                    {
                        // 1-based regardless of ArrayMin: ArrayIx 0 gives "[1]".
                        sRet = "[" + (cDA.ArrayIx + 1).ToString() + "]";
                    }
                }

                if (iParent.Element.GetType() != typeof(CLogicalNode))
                {
                    sRet = GetDatapointName_(iParent.Parent, iEle) + sRet;
                }
                else
                {
                    sRet = iParent.InstanceName;
                }
            }

            return sRet;
        }

        /// <summary>
        /// Size expression: SIZEOF of the current DataPointName by default, "1" for enum types,
        /// otherwise SIZEOF of a visible non-empty Server_ObjectVariable of iEle. Callers must set
        /// DataPointName and MMSType first.
        /// </summary>
        private string GetDataPointSize(string sBasicType, IBaseElement iEle = null)
        {
            string sRet = "SIZEOF(" + this.DataPointName + ")";

            if (C61850Model.ExitsEnum(sBasicType))
            {
                sRet = "1";
            }
            else if (iEle != null)
            {
                CProperty cVarName = iEle.Properties.Find(x => x.Name == "Server_ObjectVariable");

                if (cVarName != null && !string.IsNullOrEmpty(cVarName.Value.Value) && cVarName.IsVisible)
                {
                    sRet = "SIZEOF(" + cVarName.Value.Value + ")";
                }

            }

            // Bitstring MMS types replace whatever was chosen above with a fixed count looked up
            // by upper-cased basic type; unlisted types fall through to "13".
            if (this.MMSType == "IEC61850_MMS_TYPE_BITSTRING" || this.MMSType == "IEC61850_MMS_TYPE_BITSTRING_CE")
            {
                switch (sBasicType.ToUpper())
                {
                    case "CHECK":
                        {
                            sRet = "2"; //misc/checkconditions
                            break;
                        }
                    case "DBPOS":
                    case "TCMD":
                    case "SPACSSPVENUM": //User types
                    case "CHAPERRSSPVENUM":
                    case "STVALASSENUM":
                    case "SPTACS":
                    case "CHRPERRS":
                    case "PERRS":
                        {
                            sRet = "2";
                            break;
                        }

                    case "RSPERCTEENUM":
                    case "RSPERTMSENUM":
                        {
                            sRet = "3"; //misc/testingcapabilities
                            break;
                        }
                    case "QUALITY":
                        {
                            sRet = "13"; //baseline/quality
                            break;
                        }
                    case "OPTFLDS":
                        {
                            sRet = "10"; //RCB/report-control-block
                            break;
                        }
                    case "TRGOPS":
                        {
                            sRet = "6"; //RCB/report-control-block
                            break;
                        }
                    default:
                        {
                            sRet = "13";
                            break;
                        }
                }
            }

            return sRet;
        }

        /// <summary>
        /// Set when a visible Server_ObjectVariable replaced the generated names in the attribute
        /// constructor.
        /// </summary>
        public bool UserVariable { get; set; }

        public string DataPointName { get; set; }
        /// <summary>
        /// Alternate path from GetDatapointName_, with 1-based indices and "_" segments.
        /// </summary>
        public string DataPointName_ { get; set; }
        public string DataPointNameLast { get; set; }
        public string DataPointNameTimeStamp { get; set; }
        public string DataPointSize { get; set; }
        public string InitValue { get; set; }

        /// <summary>
        /// Kept as text; "-1" marks a non-array entry, and ArrayCheck sets "0" on array markers.
        /// </summary>
        public string ArrayIx { get; set; }
        public string MMSType { get; set; }
        public string FC { get; set; }
        public string TrgOpt { get; set; }
        public bool Writeable { get; set; }
        public int StructureLevel { get; set; }
        /// <summary>
        /// Struct_Start and Struct_Stop mark the entries that open and close a structure's members;
        /// Attribute marks a single value entry.
        /// </summary>
        public enum ENUM_Type
        {
            Struct_Start,
            Struct_Stop,
            Attribute
        }

        /// <summary>
        /// Holds an "e61850_DATAPOINT_..." name; the attribute constructor leaves it unset for CDC
        /// or non-leaf attributes.
        /// </summary>
        public string DataPointType { get; set; }
        /// <summary>
        /// Set only by ArrayCheck, as an "ARRAY[lo..hi] OF " text to place before the function
        /// block name.
        /// </summary>
        public string PrefixFunctionBlockName { get; set; }

        /// <summary>
        /// Set only when ArrayCheck finds no sibling listing the array.
        /// </summary>
        public string ArrayCountName { get; set; }
        /// <summary>
        /// Attribute is starting an structure or array
        /// </summary>
        public ENUM_Type Type { get; set; }

        public int Index { get; set; }
    }
}
