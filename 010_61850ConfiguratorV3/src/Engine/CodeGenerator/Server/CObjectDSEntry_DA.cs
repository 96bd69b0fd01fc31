/*
 * Builds the generated-code naming for one data attribute that is a data set entry: a dotted data
 * point name walked up from the attribute to its logical node, an underscore-marked variant, and a
 * size expression. A visible Server_ObjectVariable property replaces the generated name, and
 * binary I/O addresses are rewritten through CGlobal. Otherwise a data point whose logical device
 * differs from the one the entry names is qualified with a device manager prefix. A second
 * constructor fills only Name and FC from a CDataSetEntry element.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.IEC61850.Class;

namespace _61850ConfiguratorV3.Engine.CodeGenerator.Server
{
    class CObjectDSEntry_DA : CObjectDA
    {
        public CObjectDSEntry_DA(IBaseElement iEle, IServerObject iParent, int iStructureLevel, CDataSetEntry cDSEntry)
            : base(iEle, iParent, iStructureLevel)
        {
            this.DataPointName = GetDatapointName(iEle);
            this.DataPointName_ = GetDatapointName_(iEle, "_");
            // DataPointName must already be set here, because the default size wraps it in
            // SIZEOF(...).
            this.DataPointSize = GetDataPointSize(((CDataAttribute)iEle).BasicType, (CDataAttribute)iEle);

            //2018-04-12 : Check if using user define variable
            CProperty cPro = iEle.Properties.Find(x => x.Name == "Server_ObjectVariable");
            // The override applies only when the property exists, is visible and is non-empty;
            // GetDataPointSize has already built the size from the same value.
            if (cPro != null && !string.IsNullOrEmpty(cPro.Value.Value) && cPro.IsVisible)
            {
                this.InstanceName = cPro.Value.Value;

                this.DataPointName = cPro.Value.Value;
                this.UserVariable = true;

                string sVarString = string.Empty;
                // Values containing %IX, %MX or %QX in any letter case, or visible auto-declared
                // BOOLEAN variables with AutoDeclareValue false, go through
                // GetVariableString_ProcessBinIO, and the name, instance name and size all follow
                // the rewritten string.
                if (cPro.Value.Value.ToUpper().Contains("%IX") || cPro.Value.Value.ToUpper().Contains("%MX") || cPro.Value.Value.ToUpper().Contains("%QX")
                    || (cPro.Value.Varname && cPro.IsVisible && cPro.Value.AutoDeclare && cPro.Value.AutoDeclareValue == false && ((CDataAttribute)iEle).BasicType.ToUpper() == "BOOLEAN"))
                {
                    CGlobal.GetVariableString_ProcessBinIO(CGlobal.ENUM_BINARY_IO.None, out sVarString, cPro.Value.Value);

                    this.DataPointSize = "SIZEOF(" + sVarString + ")";

                    this.InstanceName = sVarString;
                    this.DataPointName = sVarString;
                }
            }

            //2018-04-03: Check if create user datapoint in another logical device
            if (!UserVariable)
            {
                // The owning logical device is looked up from the data set entry, not from this
                // attribute, and its name is compared with the instance the entry names.
                IBaseElement eleLd = CGlobal.cServerProject.GetParentByType(cDSEntry.ID, typeof(CLogicalDevice));
                if (eleLd.Name != cDSEntry.LogicalDeviceInstance)
                {
                    if (this.DataPointSize.StartsWith("SIZEOF("))
                    {
                        // Index 7 is just past "SIZEOF(", so "SIZEOF(GGIO1.Ind1.stVal)" with
                        // instance LD1 becomes
                        // "SIZEOF(prgIEC61850_DeviceManager.fbLD1.GGIO1.Ind1.stVal)". Literal
                        // bitstring sizes do not start with SIZEOF and stay unchanged.
                        this.DataPointSize = this.DataPointSize.Insert(7, "prgIEC61850_DeviceManager.fb" + cDSEntry.LogicalDeviceInstance + ".");
                    }

                    this.DataPointName = "prgIEC61850_DeviceManager.fb" + cDSEntry.LogicalDeviceInstance + "." + this.DataPointName;
                }
            }
        }

        public CObjectDSEntry_DA(IBaseElement iEle, IServerObject iParent, int iStructureLevel, ENUM_Type eType)
            : base(iEle, iParent, iStructureLevel, eType)
        {
            // Name prefers the referenced element's name over DOName when a reference is set. FC
            // gets the MMS prefix, e.g. "ST" becomes "IEC61850_MMS_FC_ST".
            if (iEle is CDataSetEntry)
            {
                this.Name = ((CDataSetEntry)iEle).DOName;
                if (((CDataSetEntry)iEle).ReferenceElement != null)
                    this.Name = ((CDataSetEntry)iEle).ReferenceElement.Name;

                this.FC = "IEC61850_MMS_FC_" + ((CDataSetEntry)iEle).FC;
            }
        }

        #region Function

        /// <summary>
        /// Recurses upward until a logical node, which yields prefix, name and instance (only the
        /// name for LLN0). Data objects append their instance when above zero, other elements use
        /// their keyword-checked name, and a functional constraint level is skipped when stepping
        /// to the parent. For example, stVal under FC ST under data object Ind instance 1 under
        /// node GGIO instance 1 with an empty prefix gives "GGIO1.Ind1.stVal".
        /// </summary>
        private string GetDatapointName(IBaseElement iEle)
        {
            string sDataPoint = string.Empty;
            if (iEle != null)
            {
                if (iEle is CLogicalNode)
                {
                    CLogicalNode cLD = iEle as CLogicalNode;

                    if (!cLD.IsLLN0)
                        sDataPoint = cLD.GetPropertyValueByName("LogicalNodePrefix");

                    sDataPoint += cLD.Name;

                    if (!cLD.IsLLN0)
                        sDataPoint += cLD.GetPropertyValueByName("LogicalNodeInstance");
                }
                else if (iEle is CDataObject)
                {
                    CDataObject cDO = iEle as CDataObject;
                    sDataPoint = CGlobal.CheckELREVIAKeyWords(cDO.Name);
                    if (cDO.Instance > 0)
                        sDataPoint += cDO.Instance.ToString();
                }
                else
                    sDataPoint = CGlobal.CheckELREVIAKeyWords(iEle.Name);

                if (iEle.GetType() != typeof(CLogicalNode))
                {
                    IBaseElement eleParent = CGlobal.cServerProject.GetParent(iEle.IDParent);
                    if (eleParent is CFunctionConstraint)
                        eleParent = CGlobal.cServerProject.GetParent(eleParent.IDParent);
                    sDataPoint = GetDatapointName(eleParent) + "." + sDataPoint;
                }
            }

            return sDataPoint;
        }

        /// <summary>
        /// Same walk as GetDatapointName, but a segment whose parent is a data object gets sSplit
        /// appended, so the stVal example becomes "GGIO1.Ind1.stVal_".
        /// </summary>
        private string GetDatapointName_(IBaseElement iEle, string sSplit)
        {
            string sDataPoint = string.Empty;
            if (iEle != null)
            {
                if (iEle is CLogicalNode)
                {
                    CLogicalNode cLD = iEle as CLogicalNode;

                    if (!cLD.IsLLN0)
                        sDataPoint = cLD.GetPropertyValueByName("LogicalNodePrefix");

                    sDataPoint += cLD.Name;

                    if (!cLD.IsLLN0)
                        sDataPoint += cLD.GetPropertyValueByName("LogicalNodeInstance");
                }
                else if (iEle is CDataObject)
                {
                    CDataObject cDO = iEle as CDataObject;
                    sDataPoint = CGlobal.CheckELREVIAKeyWords(cDO.Name);
                    if (cDO.Instance > 0)
                        sDataPoint += cDO.Instance.ToString();
                }
                else
                    sDataPoint = CGlobal.CheckELREVIAKeyWords(iEle.Name);

                if (iEle.GetType() != typeof(CLogicalNode))
                {
                    IBaseElement eleParent = CGlobal.cServerProject.GetParent(iEle.IDParent);
                    if (eleParent is CFunctionConstraint)
                        eleParent = CGlobal.cServerProject.GetParent(eleParent.IDParent);
                    sDataPoint = GetDatapointName_(eleParent, sSplit) + "." + sDataPoint + ((eleParent is CDataObject) ? sSplit : string.Empty);
                }
            }

            return sDataPoint;
        }

        /// <summary>
        /// By default the result is SIZEOF of the data point name, or of the user variable when
        /// that property is visible and set. For the two bitstring MMS types the basic type instead
        /// selects a literal count, and unlisted types fall back to "13". MMSType is read as it
        /// stands when this is called.
        /// </summary>
        private string GetDataPointSize(string sBasicType, IBaseElement iEle = null)
        {
            string data = "SIZEOF(" + this.DataPointName + ")";

            if (iEle != null)
            {
                CProperty cPro = iEle.Properties.Find(x => x.Name == "Server_ObjectVariable");
                if (cPro != null && !string.IsNullOrEmpty(cPro.Value.Value) && cPro.IsVisible)
                {
                    data = "SIZEOF(" + cPro.Value.Value + ")";
                }
            }

            if (this.MMSType == "IEC61850_MMS_TYPE_BITSTRING" || this.MMSType == "IEC61850_MMS_TYPE_BITSTRING_CE")
            {
                switch (sBasicType.ToUpper())
                {
                    case "CHECK":
                        data = "2";
                        break;
                    case "DBPOS":
                    case "TCMD":
                    case "SPACSSPVENUM":
                    case "CHAPERRSSPVENUM":
                    case "STVALASSENUM":
                    case "SPTACS":
                    case "CHRPERRS":
                    case "PERRS":
                        data = "2";
                        break;
                    case "RSPERCTEENUM":
                    case "RSPERTMSENUM":
                        data = "3";
                        break;
                    case "QUALITY":
                        data = "13";
                        break;
                    case "OPTFLDS":
                        data = "10";
                        break;
                    case "TRGOPS":
                        data = "6";
                        break;
                    default:
                        data = "13";
                        break;
                }
            }

            return data;
        }

        #endregion
    }
}
