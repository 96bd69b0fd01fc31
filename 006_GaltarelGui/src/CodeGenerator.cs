using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Galtarel.Gui.ResourceData;
using System.Windows.Forms;
using Galtarel.Gui.Properties;
using NvtType = JalriRia.NvtType;

namespace Galtarel.Gui
{
    internal class CodeGenerator
    {
        #region private vars

        private List<GsObject> pending = new List<GsObject>();

        private Dictionary<NetworkVariableType, List<ConvertInfo>> _convertInfos = 
            new Dictionary<NetworkVariableType, List<ConvertInfo>>();

        private Dictionary<string, string> _templateFiles = 
            new Dictionary<string, string>();

        #endregion
        #region public properties

        public LonInterface Lon { get; private set; }
        public GsCommunicator Com { get; private set; }
        #endregion
        #region ctor
        public CodeGenerator(GsCommunicator com, LonInterface lon)
        {
            Lon = lon;
            Com = com;
        }
        #endregion
        #region methods

        public void Generate(byte[] interfaceBlock)
        {
            pending.Clear();
            Com.ExecuteCommand("query off ok", "");
            Com.ExecuteCommand("replace yesall", "");

            LoadLibraries();

            GenerateEnums();
            GenerateNvts();
            GenerateGlobalVariables(interfaceBlock);
            GenerateMainPrg();
            GenerateMaster();

            GenerateApplicationMessageBlocks();

            GenerateLonMarkObjects();
            GenerateAdditionalFunctions();
            GenerateTypeConversions();

            Com.ImportObject(pending.ToArray());

            Com.ExecuteCommand("query on", "");
            Com.ExecuteCommand("replace query", "");
        }

        public void LoadLibraries()
        {
            Com.ExecuteCommand(string.Format("library add {0}", _lonLibName), "");
            Com.ExecuteCommand(string.Format("library add {0}", _mbxLibName), "");
        }

        private void GenerateAdditionalFunctions()
        {
            WriteTypeObject(new GsPouObject()
            {
                Path = string.Format("/LON/Module_{0}/Internal", Lon.ModuleNumber),
                InterfaceText = string.Format(GetTemplateFile("DoCpUpdate.Interface"),
                    Lon.ModuleNumber),
                BodyText = string.Format(GetTemplateFile("DoCpUpdate.Body"),
                    Lon.ModuleNumber)
            });

            WriteTypeObject(new GsPouObject()
            {
                Path = string.Format("/LON/Module_{0}/Internal", Lon.ModuleNumber),
                InterfaceText = string.Format(GetTemplateFile("DoNvoUpdate.Interface"),
                    Lon.ModuleNumber),
                BodyText = string.Format(GetTemplateFile("DoNvoUpdate.Body"),
                    Lon.ModuleNumber)
            });

            WriteTypeObject(new GsPouObject()
            {
                Path = string.Format("/LON/Module_{0}/Internal", Lon.ModuleNumber),
                InterfaceText = string.Format(GetTemplateFile("SendCpValueRequest.Interface"),
                    Lon.ModuleNumber),
                BodyText = string.Format(GetTemplateFile("SendCpValueRequest.Body"),
                    Lon.ModuleNumber)
            });

            WriteTypeObject(new GsPouObject()
            {
                Path = string.Format("/LON/Module_{0}/Internal", Lon.ModuleNumber),
                InterfaceText = string.Format(GetTemplateFile("SendNviValueRequest.Interface"),
                    Lon.ModuleNumber),
                BodyText = string.Format(GetTemplateFile("SendNviValueRequest.Body"),
                    Lon.ModuleNumber)
            });
        }
        private void GenerateApplicationMessageBlocks()
        {
            WriteTypeObject(new GsPouObject()
            {
                Path = string.Format("/LON/Module_{0}/ApplicationMessage", Lon.ModuleNumber),
                InterfaceText = string.Format(GetTemplateFile("ApplicationMsgSend.Interface"),
                    Lon.ModuleNumber),
                BodyText = string.Format(GetTemplateFile("ApplicationMsgSend.Body"),
                    Lon.ModuleNumber)
            });

            WriteTypeObject(new GsPouObject()
            {
                Path = string.Format("/LON/Module_{0}/ApplicationMessage", Lon.ModuleNumber),
                InterfaceText = string.Format(GetTemplateFile("ApplicationMsgSendRsp.Interface"),
                    Lon.ModuleNumber),
                BodyText = string.Format(GetTemplateFile("ApplicationMsgSendRsp.Body"),
                    Lon.ModuleNumber)
            });
        }

        private void GenerateMainPrg()
        {
            // Check if program already exists...
            string prgName = string.Format("Module_{0}_PRG", Lon.ModuleNumber);
            var objectList = Com.ReadObjectList(GsObjectType.Pou);
            var lmoInstances = GenerateMainPrgInstances();
            if(objectList.Contains(prgName))
            {
                string body = Com.ReadObject(prgName, GsObjectType.Pou);
                int startIndex = body.IndexOf(_startString);
                int endIndex = body.IndexOf(_endString);
                if(startIndex < 0 || endIndex < 0 || startIndex + _startString.Length > endIndex)
                {
                    // Old program does not have automatic added code
                    string newName = string.Empty;
                    int counter = 0;
                    do
                    {
                        counter++;
                        newName = string.Format("{0}_{1}", prgName, counter);
                    } while (counter <= 0xfffe && objectList.Contains(newName));
                    MessageBox.Show(string.Format(Resources.CodeGenerator_Mbox_MergeFailText, prgName, newName), 
                        Resources.CodeGenerator_Mbox_MergeFailCaption, 
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    WriteMainPrg(newName, lmoInstances);
                    return;
                }
                string head = body.Substring(0, startIndex + _startString.Length);
                string footer = body.Substring(endIndex);

                // We can try to merge. Write main program and create local variables.
                GsPouObject pou = new GsPouObject { Name = prgName };
                string instance = string.Format(_masterInstance, Lon.ModuleNumber);
                string code = string.Format("{0}{1}{0}{2}{0}{3}{0}{4}{0}\t", 
                    Environment.NewLine, 
                    instance, 
                    lmoInstances,
                    string.Format(_inAdr, Lon.InputAddress ?? ""),
                    string.Format(_outAdr, Lon.OutputAddress ?? ""));
                Com.WriteObjectDirect(pou, string.Format("{0}{1}{2}", head, code, footer));
            }
            else
            {
                WriteMainPrg(prgName, lmoInstances);
            }
        }

        private void WriteMainPrg(string prgName, string lmoInstances)
        {
            WriteTypeObject(new GsPouObject
            {
                Path = string.Format("/LON/Module_{0}", Lon.ModuleNumber),
                InterfaceText = string.Format(GetTemplateFile("MainPrgIpc.Interface"),
                    prgName,
                    lmoInstances,
                    _startString,
                    _endString,
                    string.Format(_masterInstance, Lon.ModuleNumber),
                    string.Format(_inAdr, Lon.InputAddress ?? ""),
                    string.Format(_outAdr, Lon.OutputAddress ?? "")),
                BodyText = string.Format(GetTemplateFile("MainPrgIpc.Body"),
                    Lon.ModuleNumber)
            });

        }
        private string GenerateMainPrgInstances()
        {
            StringBuilder sb = new StringBuilder();

            foreach (var lmo in Lon.LonMarkObjects)
            {
                int elementCount = lmo.ElementCount ?? 0;
                sb.AppendLine(GetInstanceLine(lmo, elementCount));
            }

            return sb.ToString();
        }
        private string GetInstanceLine(LonMarkObject lmo, int count)
        {
            return string.Format("\t{0} : {1}{2};", 
                lmo.Name.Replace(" ", ""), 
                count > 0 ? string.Format("ARRAY[0..{0}] OF ", count - 1) : "", 
                GetModuleProgramName(lmo, -1));
        }

        private void GenerateMaster()
        {
            StringBuilder bodyBuilderNvs = new StringBuilder();
            StringBuilder bodyBuilderCps = new StringBuilder();
            StringBuilder lmoResetSbNviUpdates = new StringBuilder();

            foreach(var lmo in Lon.LonMarkObjects)
            {
                int elementCount = lmo.ElementCount ?? 0;
                for (int i = elementCount == 0 ? -1 : 0; i < elementCount; i++)
                {
                    foreach (bool isNvSide in new[] { true, false })
                    {
                        var nvCpList = (isNvSide 
                            ? lmo.GetAllNvs().Where(co => co is ConfigurationProperty || (co as NetworkVariable).Direction == Direction.Input)
                            : lmo.GetConfigurationProperties()).ToList();

                        if (nvCpList.Count <= 0)
                            continue;

                        List<int> indices = nvCpList.SelectMany(x => GetNvIndices(x, i)).ToList();
                        string caseValue = GetCaseStringForFieldIndex(indices);

                        (isNvSide ? bodyBuilderNvs : bodyBuilderCps).AppendLine("\t\t\t{0}: {1}.DataReceived();", 
                            caseValue,
                            GetModuleInstanceName(lmo, i));
                    }
                    lmoResetSbNviUpdates.AppendLine(string.Format("{0}.ResetNviUpdate();", 
                        GetModuleInstanceName(lmo, i)));
                }
            }

            WriteTypeObject(GetMasterPou(true, bodyBuilderNvs.ToString(), bodyBuilderCps.ToString(), lmoResetSbNviUpdates.ToString()));
        }

        private GsPouObject GetMasterPou(bool isIpc, string nvCaseBody, string cpCaseBody, string lmoNviReset)
        {
            GsPouObject newMasterPrg = new GsPouObject
            {
                Path = string.Format("/LON/Module_{0}/Master", Lon.ModuleNumber),
                InterfaceText = string.Format(GetTemplateFile(
                        isIpc ? "LonMasterIpc.Interface" : "LonMaster.Interface"),
                    Lon.ModuleNumber),
                BodyText = string.Format(GetTemplateFile(
                        isIpc ? "LonMasterIpc.Body" : "LonMaster.Body"),
                    Lon.ModuleNumber, nvCaseBody, cpCaseBody),
                TextAfterFooter = string.Format(GetTemplateFile("LonMaster.SetParameter"), 
                    Lon.ModuleNumber) + string.Format(GetTemplateFile("LonMaster.ApplMsgReceived"), Lon.ModuleNumber)
            };
            newMasterPrg.TextAfterFooter += string.Format(GetTemplateFile("LonMaster.DomainDataRcvd"), Lon.ModuleNumber);
            newMasterPrg.TextAfterFooter += string.Format(GetTemplateFile("LonMaster.NeuronStateRcvd"), Lon.ModuleNumber);
            newMasterPrg.TextAfterFooter += string.Format(GetTemplateFile("LonMaster.RequestNeuronState"), Lon.ModuleNumber);
            newMasterPrg.TextAfterFooter += string.Format(GetTemplateFile("LonMaster.ResetNviUpdate"), lmoNviReset);

            return newMasterPrg;
        }

        private string GetModuleInstanceName(LonMarkObject lmo, int elementIndex)
        {
            return string.Format("Module_{0}_PRG.{1}{2}", 
                Lon.ModuleNumber, 
                lmo.Name.Replace(" ", ""), 
                elementIndex != -1 ? string.Format("[{0}]", elementIndex) : "");
        }

        private string GetCaseStringForFieldIndex(List<int> indexList)
        {
            indexList.Sort();
            StringBuilder sb = new StringBuilder();

            bool before = false;
            for (int i = 0; i < indexList.Count; i++)
            {
                if(i + 1 < indexList.Count && indexList[i + 1] == indexList[i] + 1)
                {
                    if(!before)
                    {
                        before = true;
                        sb.AppendFormat("{0}..", indexList[i]);
                    }
                }
                else
                {
                    before = false;
                    sb.AppendFormat("{0}{1}", 
                        indexList[i],
                        i == indexList.Count - 1 ? "" : ", ");
                }
            }

            return sb.ToString();
        }

        private void GenerateLonMarkObjects()
        {
            foreach(var lmo in Lon.LonMarkObjects)
            {
                int i = -1;
                var wrapper = new LmoGroupData(this, lmo);
                GsPouObject pou = new GsPouObject()
                {
                    Path = string.Format("/LON/Module_{0}/NV_Interface", Lon.ModuleNumber),
                    InterfaceText = GenerateLmoInterface(lmo, i, wrapper),
                    BodyText = GenerateLmoBodyText(lmo, i, wrapper),
                    TextAfterFooter =
                        GenerateLmoBodyDataReceived(lmo, i, wrapper) +
                        GenerateLmoBodyCheckUpdateFlags(lmo, i, wrapper) +
                        GenerateLmoBodySetUpdateFlags(lmo, i, wrapper) +
                        GenerateLmoBodySendValueRequest(lmo, i, wrapper) +
                        GenerateLmoBodyCachePointers(lmo, wrapper) +
                        GenerateLmoBodyResetNviUpdate(lmo, i, wrapper)                            
                };
                WriteTypeObject(pou);
            }
        }

        private string GenerateLmoBodyResetNviUpdate(LonMarkObject lmo, int elementIndex, LmoGroupData gd)
        {
            StringBuilder body = new StringBuilder();

            body.AppendLine("ACTION ResetNviUpdate:");

            var nvGroupedList = gd.InputGroups.SelectMany(x => x).ToList();

            IEnumerable<ConfigurableObject> scalarNvCpObjects = 
                lmo.GetAllNvs().Where(co => co is ConfigurationProperty || (co as NetworkVariable).Direction == Direction.Input);

            foreach (var co in scalarNvCpObjects.Where(co => !IsArrayMember(co)))
            {
                // Only process objects that do not belong into a type/element group
                if (nvGroupedList.Contains(co))
                    continue;
                
                body.AppendLine("{0}.bStatusInformation := {0}.bStatusInformation AND 16#F8;", co.Name);
            }

            foreach (var arrCo in scalarNvCpObjects.Where(co => IsArrayMember(co)))
            {
                int arrayLength = GetMemberArrayCount(arrCo);
                body.AppendLine("FOR z := 0 TO {0} DO", arrayLength - 1);
                body.AppendLine("\t{0}[z].bStatusInformation := {0}[z].bStatusInformation AND 16#F8;", arrCo.Name);
                body.AppendLine("END_FOR");
            }

            foreach (var typeGroup in gd.InputGroups)
            {
                body.AppendLine("FOR z := 0 TO {0} DO", typeGroup.Count() - 1);
                NetworkVariableType nvt = typeGroup.First().GetNvtType(Lon.Catalog);
                string nvtName = nvt.GetGeneratedName().Substring(3);

                body.AppendLine("\tpaNvi{0}[z]^.bStatusInformation := paNvi{0}[z]^.bStatusInformation AND 16#F8;", nvtName);
                body.AppendLine("END_FOR");
            }

            body.AppendLine(";");
            body.AppendLine("END_ACTION");
            return body.ToString();
        }
        private string GenerateLmoBodyText(LonMarkObject lmo, int elementIndex, LmoGroupData gd)
        {
            StringBuilder body = new StringBuilder();

            IEnumerable<ConfigurableObject> scalarNvCpObjects = 
                lmo.GetAllNvs().Where(co => (co is NetworkVariable) && 
                    (co as NetworkVariable).Direction == Direction.Output).Concat(lmo.GetConfigurationProperties());

            var nvGroupedList = gd.OutputGroups.SelectMany(x => x).ToList();
            var cpGroupedList = gd.CpGroups.SelectMany(x => x).ToList();

            foreach (var co in scalarNvCpObjects.Where(co => !IsArrayMember(co)))
            {
                // Only process objects that do not belong into a type/element group
                if (nvGroupedList.Contains(co) || cpGroupedList.Contains(co))
                    continue;
                
                NetworkVariable parentNv = null;
                var cp = co as ConfigurationProperty;
                if (cp != null)
                {
                    Lon.GetParentLmoIndex(cp, out parentNv);
                }
                
                int indexInParent = 0;

                int byteSize = co is ConfigurationProperty ? (co as ConfigurationProperty).ByteSize : (co as NetworkVariable).ByteSize;
                
                string functionName = string.Format("Fu{0}ToRaw", co.GetNvtType(Lon.Catalog).GetGeneratedNameWithoutPrefix());
                
                string arrayIndex = (co.ElementCount == null && (parentNv == null || parentNv.ElementCount == null))
                    ? ""
                    : string.Format("[{0}]", indexInParent);
                
                var indices = GetRelativeNvIndices(lmo, co).FirstOrDefault();
                if (co is ConfigurationProperty && !(co as ConfigurationProperty).ImplementAsNv)
                {
                    body.AppendFormat(GetTemplateFile("LonMarkObject.Body.Cp"),
                        Lon.ModuleNumber, string.Format("{0}^{1}", co.Name, arrayIndex), indices, byteSize, functionName, string.Format("{0}Last{1}", co.Name, arrayIndex), co.Name);
                }
                else
                {
                    body.AppendFormat(GetTemplateFile("LonMarkObject.Body.Nv"),
                        Lon.ModuleNumber, string.Format("{0}{1}", co.Name, arrayIndex), indices, byteSize, functionName, string.Format("{0}Last{1}", co.Name, arrayIndex));
                }
            }

            foreach (var typeGroup in gd.OutputGroups)
            {
                NetworkVariableType nvt = typeGroup.First().GetNvtType(Lon.Catalog);
                string nvtName = nvt.GetGeneratedName().Substring(3);
                body.AppendFormat(GetTemplateFile("LonMarkObject.Body.NvTypeField"),
                            Lon.ModuleNumber,
                            nvtName,
                            nvt.Size,
                            typeGroup.Count() - 1
                            );
            }

            foreach (var co in scalarNvCpObjects.Where(co => IsArrayMember(co)))
            {
                bool isNvSide = co is NetworkVariable;
                int byteSize = co is ConfigurationProperty ? (co as ConfigurationProperty).ByteSize : (co as NetworkVariable).ByteSize;
                string functionName = string.Format("Fu{0}ToRaw", co.GetNvtType(Lon.Catalog).GetGeneratedNameWithoutPrefix());
                body.AppendFormat(GetTemplateFile("LonMarkObject.Body." + ( isNvSide ? "NvArray" : "CpArray")),
                    Lon.ModuleNumber,
                    co.Name,
                    GetMemberArrayCount(co) - 1,
                    functionName,
                    GetRelativeNvIndices(lmo, co).Min(),
                    byteSize);
            }

            foreach (var typeGroup in gd.CpGroups)
            {
                NetworkVariableType nvt = typeGroup.First().GetNvtType(Lon.Catalog);
                string nvtName = nvt.GetGeneratedName().Substring(3);
                body.AppendFormat(GetTemplateFile("LonMarkObject.Body.CpTypeField"),
                            Lon.ModuleNumber,
                            nvtName,
                            nvt.Size,
                            typeGroup.Count() - 1
                            );
            }

            return string.Format(GetTemplateFile("LonMarkObject.Body"),
                Lon.ModuleNumber,
                body.ToString());
        }

        private string GenerateLmoBodyDataReceived(LonMarkObject lmo, int elementIndex, LmoGroupData gd)
        {
            StringBuilder bodyNv = new StringBuilder();
            StringBuilder bodyCp = new StringBuilder();

            IEnumerable<ConfigurableObject> scalarNvCpObjects = lmo.GetAllNvs()
                .Where(co => co is ConfigurationProperty || (co as NetworkVariable).Direction == Direction.Input)
                .Concat(lmo.GetConfigurationProperties());

            var nvGroupedList = gd.InputGroups.SelectMany(x => x).ToList();
            var cpGroupedList = gd.CpGroups.SelectMany(x => x).ToList();

            foreach (var co in scalarNvCpObjects.Where(co => !IsArrayMember(co)))
            {
                // Only process objects that do not belong into a type/element group
                if (nvGroupedList.Contains(co) || cpGroupedList.Contains(co))
                    continue;

                NetworkVariable parentNv = null;
                var cp = co as ConfigurationProperty;
                if (cp != null)
                {
                    Lon.GetParentLmoIndex(cp, out parentNv);
                }

                int indexInParent = 0;

                int byteSize = co is ConfigurationProperty ? (co as ConfigurationProperty).ByteSize : (co as NetworkVariable).ByteSize;

                string functionName = string.Format("FuRawTo{0}", co.GetNvtType(Lon.Catalog).GetGeneratedNameWithoutPrefix());

                bool isNvSide = (co is NetworkVariable) || (co as ConfigurationProperty).ImplementAsNv;

                string coName = (co.ElementCount == null && (parentNv == null || parentNv.ElementCount == null))
                    ? co.Name + (isNvSide ? "" : "^")
                    : string.Format("{0}{2}[{1}]", co.Name, indexInParent, isNvSide ? "" : "^");

                int nvIdx = GetRelativeNvIndices(lmo, co).FirstOrDefault();

                (isNvSide ? bodyNv : bodyCp).AppendFormat(GetTemplateFile("LonMarkObject.DataReceived." + (isNvSide ? "Nv" : "Cp")),
                    Lon.ModuleNumber, nvIdx, byteSize, coName, functionName, co.Name, coName.Replace("^", "Last"));
            }

            foreach (var typeGroup in gd.InputGroups)
            {
                NetworkVariableType nvt = typeGroup.First().GetNvtType(Lon.Catalog);
                string nvtName = nvt.GetGeneratedName().Substring(3);
                bodyNv.AppendFormat(GetTemplateFile("LonMarkObject.DataReceived.NvTypeField"),
                            Lon.ModuleNumber,
                            GetCaseStringForFieldIndex(typeGroup.SelectMany(x => GetRelativeNvIndices(lmo, x)).ToList()),
                            nvt.Size,
                            nvtName,
                            typeGroup.Count() - 1
                            );
            }
            
            foreach (var typeGroup in gd.CpGroups)
            {
                NetworkVariableType nvt = typeGroup.First().GetNvtType(Lon.Catalog);
                string nvtName = nvt.GetGeneratedName().Substring(3);
                bodyCp.AppendFormat(GetTemplateFile("LonMarkObject.DataReceived.CpTypeField"),
                            Lon.ModuleNumber,
                            GetCaseStringForFieldIndex(typeGroup.SelectMany(x => GetRelativeNvIndices(lmo, x)).ToList()),
                            nvt.Size,
                            nvtName,
                            typeGroup.Count() - 1
                            );
            }

            foreach (var co in scalarNvCpObjects.Where(co => IsArrayMember(co)))
            {
                bool isNvSide = co is NetworkVariable || (co as ConfigurationProperty).ImplementAsNv;
                int byteSize = co is ConfigurationProperty ? (co as ConfigurationProperty).ByteSize : (co as NetworkVariable).ByteSize;
                string functionName = string.Format("FuRawTo{0}", co.GetNvtType(Lon.Catalog).GetGeneratedNameWithoutPrefix());
                if (isNvSide)
                {
                    bodyNv.AppendFormat(GetTemplateFile("LonMarkObject.DataReceived.NvArray"),
                        Lon.ModuleNumber,
                        byteSize,
                        co.Name,
                        GetRelativeNvIndices(lmo, co).Min(),
                        GetRelativeNvIndices(lmo, co).Max(),
                        functionName);
                }
                else
                {
                    bodyCp.AppendFormat(GetTemplateFile("LonMarkObject.DataReceived.CpArray"), 
                        Lon.ModuleNumber, 
                        byteSize, 
                        co.Name,
                        GetRelativeNvIndices(lmo, co).Min(),
                        GetRelativeNvIndices(lmo, co).Max(),
                        functionName);
                }
            }

            return string.Format(GetTemplateFile("LonMarkObject.DataReceived"), Lon.ModuleNumber, bodyNv, bodyCp);
        }

        private string GenerateLmoBodyCheckUpdateFlags(LonMarkObject lmo, int elementIndex, LmoGroupData gd)
        {
            StringBuilder body = new StringBuilder();

            body.AppendLine("ACTION CheckUpdateFlags:");
            
            body.Append("xDataInUpdated := ");

            var nvGroupedList = gd.InputGroups.SelectMany(x => x).ToList();

            IEnumerable<ConfigurableObject> scalarNvCpObjects =
                lmo.GetAllNvs().Where(co => co is ConfigurationProperty || (co as NetworkVariable).Direction == Direction.Input);

            foreach (var co in scalarNvCpObjects.Where(co => !IsArrayMember(co)))
            {
                if (nvGroupedList.Contains(co))
                    continue;

                int i = 0;
                foreach (int index in GetNvIndices(co, elementIndex))
                {
                    string coName = co.ElementCount == null ? co.Name : (co.Name + "[" + i + "]");
                    body.Append("(NOT {0}.bInternalUseOnly.0) AND ", coName);
                    i++;
                }
            }
                        
            body.AppendLine("TRUE;");

            foreach (var typeGroup in gd.InputGroups)
            {
                body.AppendLine("FOR z := 0 TO {0} DO", typeGroup.Count() - 1);
                NetworkVariableType nvt = typeGroup.First().GetNvtType(Lon.Catalog);
                string nvtName = nvt.GetGeneratedName().Substring(3);

                body.AppendLine("\txDataInUpdated := xDataInUpdated AND (NOT paNvi{0}[z]^.bInternalUseOnly.0);", nvtName);
                body.AppendLine("END_FOR");
            }

            foreach(var arrCo in scalarNvCpObjects.Where(co => IsArrayMember(co)))
            {
                int arrayLength = GetMemberArrayCount(arrCo);
                body.AppendLine("FOR z := 0 TO {0} DO", arrayLength - 1);
                body.AppendLine("\txDataInUpdated := xDataInUpdated AND (NOT {0}[z].bInternalUseOnly.0);", arrCo.Name);
                body.AppendLine("END_FOR");
            }

            {
                var cpGroupedList = gd.CpGroups.SelectMany(x => x).ToList();
                foreach (var cp in lmo.GetConfigurationProperties().Where(cp => !IsArrayMember(cp)))
                {
                    if (cpGroupedList.Contains(cp))
                        continue;

                    body.AppendLine("IF ({0} <> 0) THEN", cp.Name);
                    NetworkVariable parentNv = null;
                    Lon.GetParentLmoIndex(cp, out parentNv);

                    for (int i = cp.ElementCount ?? (parentNv == null ? 1 : (parentNv.ElementCount ?? 1)), j = 0; j < i; j++)
                    {
                        string coName = string.Format("{0}^{1}",
                        cp.Name,
                        (cp.ElementCount == null && (parentNv == null || parentNv.ElementCount == null)) ? "" : "[" + j + "]");
                        // xDataInUpdated := xDataInUpdated AND (NOT abCp4^.bInternalUseOnly.0);
                        body.AppendLine("xDataInUpdated := xDataInUpdated AND (NOT {0}.bInternalUseOnly.0);", coName);
                    }
                    body.AppendLine("END_IF");
                }
                foreach (var typeGroup in gd.CpGroups)
                {
                    body.AppendLine("FOR z := 0 TO {0} DO", typeGroup.Count() - 1);
                    NetworkVariableType nvt = typeGroup.First().GetNvtType(Lon.Catalog);
                    string nvtName = nvt.GetGeneratedName().Substring(3);

                    body.AppendLine("\tIF (paCp{0}[z] <> 0) THEN", nvtName);
                    body.AppendLine("\t\txDataInUpdated := xDataInUpdated AND (NOT paCp{0}[z]^.bInternalUseOnly.0);", nvtName);
                    body.AppendLine("\tEND_IF");
                    body.AppendLine("END_FOR");
                }

                foreach (var cp in lmo.GetConfigurationProperties().Where(cp => IsArrayMember(cp)))
                {
                    int arrayLength = GetMemberArrayCount(cp);
                    body.AppendLine("IF ({0} <> 0) THEN", cp.Name);
                    body.AppendLine("\tFOR z := 0 TO {0} DO", arrayLength - 1);
                    body.AppendLine("\t\txDataInUpdated := xDataInUpdated AND (NOT {0}^[z].bInternalUseOnly.0);", cp.Name);
                    body.AppendLine("\tEND_FOR");
                    body.AppendLine("END_IF");
                }

            }

            body.AppendLine("END_ACTION");
            return body.ToString();
        }

        private void AddCacheDeclarations(StringBuilder action, IGrouping<NetworkVariableType, ConfigurableObject> group, string format)
        {
            int i = 0;
            foreach (var o in group)
            {
                var nvt = group.First().GetNvtType(Lon.Catalog);
                var nvtName = nvt.GetGeneratedName().Substring(3);
                action.AppendLine(format, nvtName, i, o.Name);
                i++;
            }
        }
        private string GenerateLmoBodyCachePointers(LonMarkObject lmo, LmoGroupData gd)
        {
            StringBuilder body = new StringBuilder();

            body.AppendLine("ACTION CachePointers:");

            foreach (var ing in gd.InputGroups)
            {
                AddCacheDeclarations(body, ing, "paNvi{0}[{1}] := ADR({2});");
            }
            foreach (var ong in gd.OutputGroups)
            {
                AddCacheDeclarations(body, ong, "paNvo{0}[{1}] := ADR({2});");
            }
            foreach (var cpg in gd.CpGroups)
            {
                AddCacheDeclarations(body, cpg, "paCp{0}[{1}] := {2};");
            }

            body.AppendLine(";");
            body.AppendLine("END_ACTION");
            return body.ToString();
        }
        private string GenerateLmoBodySetUpdateFlags(LonMarkObject lmo, int elementIndex, LmoGroupData gd)
        {
            StringBuilder body = new StringBuilder();
            var nvGroupedList = gd.InputGroups.SelectMany(x => x).ToList();
            var nvtGroupedList = gd.OutputGroups.SelectMany(x => x).ToList();
            var cpGroupedList = gd.CpGroups.SelectMany(x => x).ToList();
            body.AppendLine("ACTION SetUpdateFlags:");

            foreach (var co in lmo.GetAllNvs().Where(co => !IsArrayMember(co)))
            {
                if (nvGroupedList.Contains(co) || nvtGroupedList.Contains(co))
                    continue;

                string coName = (co is NetworkVariable && (co as NetworkVariable).Direction == Direction.Output)
                    ? (co.Name + "Last")
                    : co.Name;

                body.AppendLine("{0}.bInternaluseOnly.{1} := TRUE;", coName, (co is ConfigurationProperty || (co as NetworkVariable).Direction == Direction.Input ? "0" : "1"));
                if (co is NetworkVariable && (co as NetworkVariable).Direction == Direction.Output)
                {
                    body.AppendLine("{0}.bInternaluseOnly.7 := {1};", coName, (co as NetworkVariable).IsPriority ? "TRUE" : "FALSE");
                }
            }

            foreach (var cp in lmo.GetConfigurationProperties().Where(cp => !IsArrayMember(cp)))
            {
                if (cpGroupedList.Contains(cp))
                    continue;

                body.AppendLine("IF ({0} <> 0) THEN", cp.Name);
                NetworkVariable parentNv = null;
                Lon.GetParentLmoIndex(cp, out parentNv);

                for (int i = cp.ElementCount ?? (parentNv == null ? 1 : (parentNv.ElementCount ?? 1)), j = 0; j < i; j++)
                {
                    string coName = string.Format("{0}^{1}",
                    cp.Name,
                    (cp.ElementCount == null && (parentNv == null || parentNv.ElementCount == null)) ? "" : "[" + j + "]");
                    body.AppendLine("{0}.bInternaluseOnly.0 := TRUE;", coName);
                }
                body.AppendLine("END_IF");
            }

            foreach (var typeGroup in gd.InputGroups)
            {
                body.AppendLine("FOR z := 0 TO {0} DO", typeGroup.Count() - 1);
                NetworkVariableType nvt = typeGroup.First().GetNvtType(Lon.Catalog);
                string nvtName = nvt.GetGeneratedName().Substring(3);

                body.AppendLine("\tpaNvi{0}[z]^.bInternaluseOnly.0 := TRUE;", nvtName);
                body.AppendLine("END_FOR;");
            }

            foreach (var typeGroup in gd.OutputGroups)
            {
                NetworkVariableType nvt = typeGroup.First().GetNvtType(Lon.Catalog);
                string nvtName = nvt.GetGeneratedName().Substring(3);

                body.AppendLine("FOR z := 0 TO {0} DO", typeGroup.Count() - 1);
                body.AppendLine("\taNvo{0}Last[z].bInternaluseOnly.1 := TRUE;", nvtName);
                body.AppendLine("\taNvo{0}Last[z].bInternaluseOnly.7 := (SHR(aNvo{0}Priority[z / 8], z MOD 8) AND 1) <> 0;", nvtName);
                body.AppendLine("END_FOR;");
            }

            foreach (var arrCo in lmo.GetAllNvs().Where(co => IsArrayMember(co)))
            {
                bool isNvSide = (arrCo is ConfigurationProperty || (arrCo as NetworkVariable).Direction == Direction.Input);
                body.AppendLine("FOR z := 0 TO {0} DO", GetMemberArrayCount(arrCo) - 1);
                body.AppendLine("\t{0}{2}[z].bInternaluseOnly.{1} := TRUE;", arrCo.Name, (isNvSide ? "0" : "1"), (isNvSide ? "" : "Last"));
                if (arrCo is NetworkVariable && (arrCo as NetworkVariable).Direction == Direction.Output)
                {
                    body.AppendLine("\t{0}Last[z].bInternaluseOnly.7 := {1};", arrCo.Name, (arrCo as NetworkVariable).IsPriority ? "TRUE" : "FALSE");
                }
                body.AppendLine("END_FOR");
            }

            foreach (var typeGroup in gd.CpGroups)
            {
                NetworkVariableType nvt = typeGroup.First().GetNvtType(Lon.Catalog);
                string nvtName = nvt.GetGeneratedName().Substring(3);

                body.AppendLine("FOR z := 0 TO {0} DO", typeGroup.Count() - 1);
                body.AppendLine("\tIF (paCp{0}[z] <> 0) THEN", nvtName);
                body.AppendLine("\t\tpaCp{0}[z]^.bInternaluseOnly.0 := TRUE;", nvtName);
                body.AppendLine("\tEND_IF;");
                body.AppendLine("END_FOR;");
            }

            foreach (var cp in lmo.GetConfigurationProperties().Where(cp => IsArrayMember(cp)))
            {
                body.AppendLine("IF ({0} <> 0) THEN", cp.Name); 
                body.AppendLine("\tFOR z := 0 TO {0} DO", GetMemberArrayCount(cp) - 1);
                body.AppendLine("\t\t{0}^[z].bInternaluseOnly.0 := TRUE;", cp.Name);
                body.AppendLine("\tEND_FOR");
                body.AppendLine("END_IF");
            }

            body.AppendLine(";");
            body.AppendLine("END_ACTION");
            return body.ToString();
        }

        private object GenerateLmoBodySendValueRequest(LonMarkObject lmo, int elementIndex, LmoGroupData gd)
        {
            StringBuilder body = new StringBuilder();
            body.AppendLine("ACTION SendValueRequest:");

            IEnumerable<ConfigurableObject> scalarNvCpObjects = 
                lmo.GetAllNvs().Where(co => co is ConfigurationProperty || (co as NetworkVariable).Direction == Direction.Input)
                .Concat(lmo.GetConfigurationProperties());

            var nvGroupedList = gd.InputGroups.SelectMany(x => x).ToList();
            var cpGroupedList = gd.CpGroups.SelectMany(x => x).ToList();

            foreach (var co in scalarNvCpObjects.Where(co => !IsArrayMember(co)))
            {
                // Only process objects that do not belong into a type/element group
                if (nvGroupedList.Contains(co) || cpGroupedList.Contains(co))
                    continue;

                NetworkVariable parentNv = null;
                var cp = co as ConfigurationProperty;
                if (cp != null)
                {
                    Lon.GetParentLmoIndex(cp, out parentNv);
                }

                int indexInParent = 0;

                bool isNvSide = (co is NetworkVariable) || (co as ConfigurationProperty).ImplementAsNv;

                string coName = (co.ElementCount == null && (parentNv == null || parentNv.ElementCount == null))
                    ? co.Name + (isNvSide ? "" : "^")
                    : string.Format("{0}{2}[{1}]", co.Name, indexInParent, isNvSide ? "" : "^");

                int nvIdx = GetRelativeNvIndices(lmo, co).FirstOrDefault();

                body.AppendLine(GetTemplateFile("LonMarkObject.SendValueRequest." + (isNvSide ? "Nv" : "Cp")),
                    Lon.ModuleNumber, coName, nvIdx, co.Name);
            }

            foreach (var typeGroup in gd.InputGroups)
            {
                NetworkVariableType nvt = typeGroup.First().GetNvtType(Lon.Catalog);
                string nvtName = nvt.GetGeneratedName().Substring(3);
                body.AppendLine("FOR z := 0 TO {0} DO", typeGroup.Count() - 1);
                body.AppendLine("\tIF (FuSendNviValueReq_Module_{0}(ADR(paNvi{1}[z]^.bInternalUseOnly), bNvStartIndex + bObjectIndex + (aNvi{1}Index[z] * bLmoCount)) = FALSE) THEN", 
                    Lon.ModuleNumber,
                    nvtName);
                body.AppendLine("\t\tRETURN;");
                body.AppendLine("\tEND_IF;");
                body.AppendLine("END_FOR;");
            }

            foreach (var co in scalarNvCpObjects.Where(co => IsArrayMember(co)))
            {
                bool isNvSide = (co is NetworkVariable) || (co as ConfigurationProperty).ImplementAsNv;
                int count = GetMemberArrayCount(co);
                if(isNvSide)
                {
                    body.AppendLine(GetTemplateFile("LonMarkObject.SendValueRequest.NvArray"), 
                        Lon.ModuleNumber, co.Name, count - 1, GetRelativeNvIndices(lmo, co).Min());
                }
                else
                {
                    body.AppendLine(GetTemplateFile("LonMarkObject.SendValueRequest.CpArray"),
                        Lon.ModuleNumber, co.Name, count - 1, GetRelativeNvIndices(lmo, co).Min());
                }
            }

            foreach (var typeGroup in gd.CpGroups)
            {
                NetworkVariableType nvt = typeGroup.First().GetNvtType(Lon.Catalog);
                string nvtName = nvt.GetGeneratedName().Substring(3);
                body.AppendLine("FOR z := 0 TO {0} DO", typeGroup.Count() - 1);
                body.AppendLine("\tIF (FuSendCpValueReq_Module_{0}(paCp{1}[z], ADR(paCp{1}[z]^.bInternalUseOnly), wCpStartIndex + bObjectIndex + (aCp{1}Index[z] * bLmoCount)) = FALSE) THEN",
                    Lon.ModuleNumber,
                    nvtName);
                body.AppendLine("\t\tRETURN;");
                body.AppendLine("\tEND_IF;");
                body.AppendLine("END_FOR;");
            }

            body.AppendLine(";");
            body.AppendLine("END_ACTION");
            return body.ToString();
        }

        private IEnumerable<int> GetNvIndices(ConfigurableObject co, int elementIndex)
        {
            int count = co.ElementCount ?? 1;
            NetworkVariable parentNv = null;
            var cp = co as ConfigurationProperty;
            if (cp != null)
            {
                Lon.GetParentLmoIndex(cp, out parentNv);
                if (parentNv != null)
                {
                    count = parentNv.ElementCount ?? count;
                }
            }

            for (int i = 0; i < count; i++)
            {
                int index = cp == null || cp.ImplementAsNv 
                    ? Lon.XifFile.GetNvIndex(co, i) 
                    : Lon.XifFile.GetCpIndexInDescriptorTable(cp);
                index += elementIndex < 0 ? 0 : elementIndex;
                if (parentNv != null && cp != null && !cp.ImplementAsNv)
                {
                    index += i;
                }
                yield return index;
            }
        }

        private IEnumerable<int> GetRelativeNvIndices(LonMarkObject lmo, ConfigurableObject co)
        {
            int count = co.ElementCount ?? 1;
            NetworkVariable parentNv = null;
            var cp = co as ConfigurationProperty;
            if (cp != null)
            {
                Lon.GetParentLmoIndex(cp, out parentNv);
                if (parentNv != null)
                {
                    count = parentNv.ElementCount ?? count;
                }
            }

            for (int i = 0; i < count; i++)
            {
                int index = cp == null || cp.ImplementAsNv
                    ? Lon.XifFile.GetNvIndex(co, i) - Math.Max(0, Lon.XifFile.GetNvIndex(lmo.NetworkVariables.FirstOrDefault(), 0))
                    : Lon.XifFile.GetCpIndexInDescriptorTable(cp) - Math.Max(0, Lon.XifFile.GetCpIndexInDescriptorTable(lmo.GetConfigurationProperties().OfType<ConfigurationProperty>().FirstOrDefault()));
                index /= lmo.ElementCount ?? 1;
                if (parentNv != null && cp != null && !cp.ImplementAsNv)
                {
                    index += i;
                }
                yield return index;
            }
        }


        private bool IsArrayMember(ConfigurableObject co)
        {
            if (co is NetworkVariable)
                return (co.ElementCount != null);

            if(co is ConfigurationProperty)
            {
                NetworkVariable parentNv;
                Lon.GetParentLmoIndex(co, out parentNv);
                if (parentNv != null)
                    return parentNv.ElementCount != null;
            }
            return false;
        }
        private int GetMemberArrayCount(ConfigurableObject co)
        {
            int count = co.ElementCount ?? 1;
            NetworkVariable parentNv = null;
            var cp = co as ConfigurationProperty;
            if (cp != null)
            {
                Lon.GetParentLmoIndex(cp, out parentNv);
                if (parentNv != null)
                {
                    count = parentNv.ElementCount ?? count;
                }
            }

            return count;
        }

        private string GetModuleProgramName(LonMarkObject lmo, int elementIndex)
        {
            return string.Format("Module_{0}_{1}{2}", 
                Lon.ModuleNumber, 
                lmo.Name.Replace(" ", ""), 
                elementIndex != -1 ? string.Format("_a{0}", elementIndex) : "");
        }

        private string GenerateLmoInterface(LonMarkObject lmo, int elementIndex, LmoGroupData gd)
        {
            StringBuilder mainFbPart = new StringBuilder();
            StringBuilder nvInput = new StringBuilder();
            StringBuilder pouCache = new StringBuilder();

            foreach (var nvOut in lmo.NetworkVariables.Where(x => x.Direction == Direction.Output))
            {
                int count = nvOut.ElementCount ?? 0;
                mainFbPart.AppendLine("\t{0} : {2}{1};",
                    nvOut.Name,
                    nvOut.GetNvtType(Lon.Catalog).GetGeneratedName(),
                    count == 0 ? "" : string.Format("ARRAY[0..{0}] OF ", count - 1));
                if(!gd.IsInGroup(nvOut))
                {
                    pouCache.AppendLine("\t{0}Last: {2}{1};",
                        nvOut.Name,
                        nvOut.GetNvtType(Lon.Catalog).GetGeneratedName(),
                        count == 0 ? "" : string.Format("ARRAY[0..{0}] OF ", count - 1));
                }
            }

            foreach (ConfigurableObject cp in lmo.GetConfigurationProperties())
            {
                NetworkVariable parentNv;
                Lon.GetParentLmoIndex(cp, out parentNv);

                int count = parentNv == null 
                    ? cp.ElementCount ?? 0 
                    : parentNv.ElementCount ?? (cp.ElementCount ?? 0);
                mainFbPart.AppendLine("\t{0} : POINTER TO {2}{1};",
                    cp.Name,
                    cp.GetNvtType(Lon.Catalog).GetGeneratedName(),
                    count == 0 ? "" : string.Format("ARRAY[0..{0}] OF ", count - 1));
                if(!gd.IsInGroup(cp))
                {
                    pouCache.AppendLine("\t{0}Last: {2}{1};",
                        cp.Name,
                        cp.GetNvtType(Lon.Catalog).GetGeneratedName(),
                        count == 0 ? "" : string.Format("ARRAY[0..{0}] OF ", count - 1));
                }
            }

            foreach (var nvIn in lmo.NetworkVariables.Where(x => x.Direction == Direction.Input))
            {
                int count = nvIn.ElementCount ?? 0;
                nvInput.AppendLine("\t{0} : {2}{1};",
                    nvIn.Name,
                    nvIn.GetNvtType(Lon.Catalog).GetGeneratedName(),
                    count == 0 ? "" : string.Format("ARRAY[0..{0}] OF ", count - 1));
            }
            foreach (var cp in lmo.ConfigurationProperties.Concat(lmo.NetworkVariables.SelectMany(x => x.ConfigurationProperties)).Where(x => x.ImplementAsNv))
            {
                NetworkVariable parentNv;
                Lon.GetParentLmoIndex(cp, out parentNv);

                int count = parentNv == null
                    ? cp.ElementCount ?? 0
                    : parentNv.ElementCount ?? (cp.ElementCount ?? 0);
                nvInput.AppendLine("\t{0} : {2}{1};",
                    cp.Name,
                    cp.GetNvtType(Lon.Catalog).GetGeneratedName(),
                    count == 0 ? "" : string.Format("ARRAY[0..{0}] OF ", count - 1));
            }

            foreach (var typeGroup in gd.InputGroups)
            {
                AddGroupDeclarations(lmo, pouCache, typeGroup,
                    "\tpaNvi{0} : ARRAY[0..{1}] OF POINTER TO typ{0};",
                    "\taNvi{0}Index : ARRAY[0..{1}] OF BYTE := ", null);
            }
            foreach (var typeGroup in gd.OutputGroups)
            {
                AddGroupDeclarations(lmo, pouCache, typeGroup,
                    "\tpaNvo{0} : ARRAY[0..{1}] OF POINTER TO typ{0};",
                    "\taNvo{0}Index : ARRAY[0..{1}] OF BYTE := ", "\taNvo{0}Last : ARRAY[0..{1}] OF typ{0};");
                AddGroupPriorityDeclarations(elementIndex, pouCache, typeGroup,
                    "\taNvo{0}Priority : ARRAY[0..{1}] OF BYTE := {2};");
            }
            foreach (var typeGroup in gd.CpGroups)
            {
                AddGroupDeclarations(lmo, pouCache, typeGroup,
                    "\tpaCp{0} : ARRAY[0..{1}] OF POINTER TO typ{0};",
                    "\taCp{0}Index : ARRAY[0..{1}] OF WORD := ", "\taCp{0}Last : ARRAY[0..{1}] OF typ{0};");
            }

            int nvStart = Math.Max(0, Lon.XifFile.GetNvIndex(lmo.NetworkVariables.FirstOrDefault(), 0));
            int cpStart = Math.Max(0, Lon.XifFile.GetCpIndexInDescriptorTable(lmo.GetConfigurationProperties().OfType<ConfigurationProperty>().FirstOrDefault()));

            return string.Format(GetTemplateFile("LonMarkObject.Interface"),
                GetModuleProgramName(lmo, -1),
                mainFbPart,
                nvInput,
                pouCache,
                nvStart,
                cpStart,
                lmo.ElementCount ?? 1);
        }

        private void AddGroupPriorityDeclarations(int elementIndex, StringBuilder cache, IGrouping<NetworkVariableType, ConfigurableObject> group, string formatPriority)
        {
            NetworkVariable fao = group.FirstOrDefault() as NetworkVariable;
            if (fao == null || fao.Direction != Direction.Output)
                return;

            int nvCount = group.Count<ConfigurableObject>();
            NetworkVariableType nvt = fao.GetNvtType(Lon.Catalog);
            string nvtName = nvt.GetGeneratedName().Substring(3);

            StringBuilder prio = new StringBuilder();
            prio.Append("16#");
            byte bt = 0;
            int i = 0;
            int j;
            foreach (var co in group.Cast<NetworkVariable>())
            {
                j = i % 8;
                bt |= (byte)((co.IsPriority ? 1 : 0) << j);
                if (i % 8 == 7 || i == nvCount - 1)
                {
                    prio.AppendFormat("{0:X2}", bt);
                    bt = 0;
                    if (i < nvCount - 1)
                        prio.Append(", 16#");
                }
                i++;
            }

            cache.AppendLine(formatPriority, nvtName, ((nvCount - 1) / 8), prio.ToString());
        }
        private void AddGroupDeclarations(LonMarkObject lmo, StringBuilder cache, IGrouping<NetworkVariableType, ConfigurableObject> group, string formatPointers, string formatIndices, string formatCache)
        {
            NetworkVariableType nvt = group.First().GetNvtType(Lon.Catalog);
            int nvCount = group.Count<ConfigurableObject>();
            string nvtName = nvt.GetGeneratedName().Substring(3);
            cache.AppendLine(formatPointers, nvtName, nvCount - 1);
            cache.Append(formatIndices, nvtName, nvCount - 1);
            foreach (int index in group.SelectMany(co => GetRelativeNvIndices(lmo, co)))
            {
                cache.Append("{0},", index);
            }
            cache.Remove(cache.Length - 1, 1);
            cache.AppendLine(";");
            if (formatCache != null)
            {
                cache.AppendLine(formatCache, nvtName, nvCount - 1);
            }
        }

        private void GenerateTypeConversions()
        {
            var nvts = Lon.GetUsedResources().OfType<NetworkVariableType>()
                .Where(x => x.Enumeration == null || x.Parent == null).Distinct(new NvtComparer());

            foreach (var nvt in nvts)
            {
                string name = nvt.Parent == null
                    ? nvt.GetGeneratedName()
                    : nvt.GetGeneratedNameChain();
                string plainName = name.StartsWith("typ") ? name.Substring(3) : name;

                string path = nvt.Parent != null 
                    ? string.Format("/LON/Shared/Internal/{0}", nvt.GetRootNamePascal()) 
                    : "/LON/Shared/Internal";

                GsPouObject rawToType = new GsPouObject
                {
                    Path = path,
                    InterfaceText = GenerateConversionHeader(nvt, true, name, plainName),
                    BodyText = GenerateConversionBodyText(true, 0, nvt, true, name, plainName, "")
                };
                GsPouObject typeToRaw = new GsPouObject
                {
                    Path = path,
                    InterfaceText = GenerateConversionHeader(nvt, false, name, plainName),
                    BodyText = GenerateConversionBodyText(true, 0, nvt, false, name, plainName, "")
                };
                WriteTypeObject(rawToType);
                WriteTypeObject(typeToRaw);

                if(TemplateExists(string.Format("Scale.{0}.Decode.Interface", plainName)))
                {
                    path = "/LON/Shared/Type scaling functions";
                    WriteTypeObject(new GsPouObject
                    {
                        Path = path,
                        InterfaceText = GetTemplateFile(string.Format("Scale.{0}.Decode.Interface", plainName)),
                        BodyText = GetTemplateFile(string.Format("Scale.{0}.Decode.Body", plainName)),
                    });
                    WriteTypeObject(new GsPouObject
                    {
                        Path = path,
                        InterfaceText = GetTemplateFile(string.Format("Scale.{0}.Encode.Interface", plainName)),
                        BodyText = GetTemplateFile(string.Format("Scale.{0}.Encode.Body", plainName)),
                    });
                }

            }
        }
        private string GenerateConversionHeader(NetworkVariableType nvt, bool rawTo, string nameWithPrefix, string nameWithoutPrefix)
        {
            List<ConvertInfo> cil;
            if (!_convertInfos.TryGetValue(nvt, out cil))
                return "ERROR GENERATING CODE!";

            StringBuilder sb = new StringBuilder();
            if(rawTo)
            {
                sb.AppendLine("FUNCTION FuRawTo{0} : BOOL", nameWithoutPrefix);
            }
            else
            {
                sb.AppendLine("FUNCTION Fu{0}ToRaw : BOOL", nameWithoutPrefix);
            }
            sb.AppendLine("(******************************************)");
            sb.AppendLine("(* Automatic generated code, do not edit! *)");
            sb.AppendLine("(******************************************)");
            sb.AppendLine("VAR_INPUT");
            if (rawTo)
            {
                sb.AppendLine("\tRawDataIn : POINTER TO ARRAY[0..{0}] OF BYTE;", nvt.Size - 1);
                sb.AppendLine("\tDataOut : POINTER TO {0};", nameWithPrefix);
            }
            else
            {
                sb.AppendLine("\tNvDataIn :  POINTER TO {0};", nameWithPrefix);
                sb.AppendLine("\tDataOut : POINTER TO ARRAY[0..{0}] OF BYTE;", nvt.Size - 1);
            }
            sb.AppendLine("END_VAR");
            sb.AppendLine("VAR");
            sb.AppendLine("END_VAR");

            return sb.ToString();
        }
        private string GenerateSwapCode(NetworkVariableType m_nvt, string fuName, bool rawTo, 
            ConvertInfo ci, int offset, int elementSize, 
            string memberChain, string memberChainAppendix)
        {
            string byteFunctionForByte = rawTo ? "DataOut^.{0} := RawDataIn^[{1}];" : "DataOut^[{1}] := {2}_TO_BYTE({3}NvDataIn^.{0}{4});";
            string byteFunctionForType = rawTo ? "DataOut^.{0} := RawDataIn^[{1}];" : "DataOut^[{1}] := NvDataIn^.{0};";
            string byteFunctionForArrayInd = rawTo ? "DataOut^.{0}[{2}] := RawDataIn^[{1}];" : "DataOut^[{1}] := NvDataIn^.{0}[{2}];";
            string realFunction = rawTo ? "FuConvertReal(ADR(DataOut^.{0}), ADR(RawDataIn^[{1}]), TRUE);" : "FuConvertReal(ADR(NvDataIn^.{0}), ADR(DataOut^[{1}]), FALSE);";

            StringBuilder sb = new StringBuilder();
            if (ci.Swap && elementSize != 1)
            {
                if (rawTo)
                {
                    StringBuilder line = 
                        new StringBuilder(string.Format("DataOut^.{0} :=", 
                        memberChain + ci.Member + memberChainAppendix));
                    for (int i = 0; i < elementSize; i++)
                    {
                        var shift = (elementSize - 1 - i);
                        if (i > 0) line.Append(" +");
                        line.Append(" RawDataIn^[{0}]{1}",
                            ci.Offset + i + offset,
                            shift > 0
                                ? " * " + (1 << (shift * 8))
                                : ""
                            );
                    }
                    line.Append(";");
                    sb.AppendLine(line.ToString());
                }
                else
                {
                    for (int i = 0; i < elementSize; i++)
                    {
                        int shift = ((elementSize - i - 1) * 8);
                        string cast = "";
                        // Check target type, to avoid overflow execption at the target (e.g. BYTE* <- UDINT)
                        var bctType = ci.ApplyingType ?? m_nvt;
                        if (bctType != null)
                        {
                            if(bctType.NvtType == NvtType.NVT_TYPE_ARRAY)
                            {
                                bctType = bctType.Children[0];
                            }
                            PrimitiveTypesByNvtTypes.TryGetValue(bctType.NvtType, out cast);
                        }

                        sb.AppendLine(byteFunctionForByte,
                            memberChain + ci.Member + memberChainAppendix,
                            ci.Offset + i + offset,
                            cast,
                            shift > 0
                                ? "SHR("
                                : "",
                            shift > 0
                                ? (", " + shift + ")")
                                : ""
                            );
                    }
                }
            }
            else if (ci.Action == ConvertAction.Real)
            {
                sb.AppendLine(realFunction, memberChain + ci.Member + memberChainAppendix, ci.Offset + offset);
            }
            else
            {
                for (int i = offset; i < offset + elementSize; i++)
                {
                    // for unswapped types
                    if (elementSize == 1)
                    {
                        sb.AppendLine(byteFunctionForType, memberChain + ci.Member + memberChainAppendix, ci.Offset + i);
                    }
                    // For swapped types
                    else if (ci.Swap)
                    {
                        sb.AppendLine("MOEP");
                    }
                    // For arrays
                    else
                    {
                        if (i == offset + elementSize - 1)
                        {
                            sb.AppendLine(byteFunctionForArrayInd, memberChain + ci.Member + memberChainAppendix, ci.Offset + i, i - offset);
                        }
                        else
                        {
                            sb.AppendLine(byteFunctionForArrayInd, memberChain + ci.Member + memberChainAppendix, ci.Offset + i, i - offset);
                        }
                    }
                }
            }
            return sb.ToString();
        }
        private string GenerateConversionBodyText(bool generateDecoration, int baseOffset, NetworkVariableType m_nvt, bool rawTo, string nameWithPrefix, string nameWithoutPrefix, string memberChain)
        {
            StringBuilder sb = new StringBuilder();
            List<ConvertInfo> cil;

            int debugArrayOffset = 0;

            if (!_convertInfos.TryGetValue(m_nvt, out cil))
            {
                // Unfortunately this is needed for debug because arrays are spearated and correct swap is needed
                if (!(m_nvt.IsArray && m_nvt.Children.Count > 0 && _convertInfos.TryGetValue(m_nvt.Children[0], out cil)))
                    return "ERROR GENERATING CODE!";

                if (cil.Count > 0)
                    debugArrayOffset += cil[0].Size;
            }

            string funcName = string.Format(rawTo ? "FuRawTo{0}" : "Fu{0}ToRaw", nameWithoutPrefix);

            int offset = baseOffset;
            foreach (ConvertInfo ci in cil)
            {
                if(ci.Action == ConvertAction.Defer)
                {
                    var extOffSet = ci.ApplyingType.ReferenceType != null ? offset : baseOffset;
                    if(ci.ArrayCount != null)
                    {
                        int el = ci.Size / (int)ci.ArrayCount;
                        for(int i = 0;i<ci.ArrayCount;i++)
                        {
                            sb.AppendLine(GenerateConversionBodyText(false, extOffSet + i * el - debugArrayOffset, ci.ApplyingType, rawTo, nameWithPrefix, nameWithoutPrefix, string.Format("{0}{1}[{2}].", memberChain, GetGeneratedMemberName(ci.ApplyingType), i)));
                        }
                    }
                    else
                    {
                        sb.AppendLine(GenerateConversionBodyText(false, extOffSet - debugArrayOffset, ci.ApplyingType, rawTo, nameWithPrefix,nameWithoutPrefix, string.Format("{0}{1}.", memberChain, GetGeneratedMemberName(ci.ApplyingType))));
                    }
                }
                else
                {
                    if (ci.ArrayCount != null)
                    {
                        int el = ci.Size / (int)ci.ArrayCount;
                        for (int i = 0; i < ci.ArrayCount; i++)
                        {
                            string ace = ci.ApplyingType != null && ci.ApplyingType.IsArray && ci.ApplyingType.Children.Count > 0
                                ? string.Format("[{0}]", i)
                                : "";
                            sb.AppendLine(GenerateSwapCode(m_nvt,
                                funcName,
                                rawTo,
                                ci,
                                baseOffset + i * el - debugArrayOffset,
                                el,
                                memberChain,
                                ace));
                        }
                    }
                    else
                    {
                        sb.AppendLine(GenerateSwapCode(m_nvt,
                            funcName,
                            rawTo,
                            ci,
                            baseOffset - debugArrayOffset,
                            ci.Size,
                            memberChain,
                            ""));
                    }
                }
                offset += ci.Size;
            }
            if (generateDecoration)
            {
                sb.AppendLine(string.Format("{0} := TRUE;", funcName));
            }

            return sb.ToString();
        }

        private void GenerateGlobalVariables(byte[] interfaceBlock)
        {
            WriteTypeObject(new GsGvlObject()
            {
                Name = string.Format("InterfaceBlock_Module_{0}", Lon.ModuleNumber),
                Path = string.Format("/LON/Module_{0}", Lon.ModuleNumber),
                InterfaceText = GenerateInterfaceBlock(interfaceBlock),
            });

            WriteTypeObject(new GsGvlObject()
            {
                Name = string.Format("Runtime_Module_{0}", Lon.ModuleNumber),
                Path = string.Format("/LON/Module_{0}", Lon.ModuleNumber),
                InterfaceText = string.Format(GetTemplateFile("Constants.Module"),
                    Lon.ModuleNumber)
            });
        }

        private string GenerateInterfaceBlock(byte[] interfaceBlock)
        {
            StringBuilder sb = new StringBuilder();
            string line = string.Empty;

            int i;
            for (i = 0; i < 16; i++)
            {
                line += string.Format("16#{0:X2}{1}", interfaceBlock[interfaceBlock.Length  - 18 + i], i < 15 ? "," : "");
            }

            interfaceBlock = Compression.Compress(interfaceBlock);

            int newLength = interfaceBlock.Length;
            if (newLength % 4 > 0)
            {
                byte[] bs = new byte[newLength + (4 - (newLength % 4))];
                interfaceBlock.CopyTo(bs, 0);
                interfaceBlock = bs;
            }

            sb.AppendLine("VAR_GLOBAL CONSTANT");
            sb.AppendLine("(******************************************)");
            sb.AppendLine("(* Automatic generated code, do not edit! *)");
            sb.AppendLine("(******************************************)");
            sb.AppendLine("\tabSignature_Module_{0} : ARRAY[0..15] OF BYTE := {1};",
                Lon.ModuleNumber, line);

            sb.AppendLine("\twConfigSize_Module_{0} : WORD := {1};",
                Lon.ModuleNumber, newLength);

            sb.AppendLine("\tabInterface_Module_{0} : ARRAY[0..{1}] OF DWORD :=",
                Lon.ModuleNumber, (interfaceBlock.Length / 4) - 1);

            line = string.Empty;
            const int lineLength = 32;
            for (int j = 0; j < interfaceBlock.Length; j += 4)
            {
                if (j % lineLength == 0)
                {
                    line = "\t\t";
                }

                line = line + string.Format("16#{0:X2}{1:X2}{2:X2}{3:X2}{4}",
                    interfaceBlock[j + 3], interfaceBlock[j + 2], interfaceBlock[j + 1], interfaceBlock[j], (j == interfaceBlock.Length - 4 ? ";" : ", "));
                if (j % lineLength == lineLength - 4 || j == interfaceBlock.Length - 4)
                {
                    sb.AppendLine(line);
                }
            }
            sb.AppendLine("END_VAR");

            return sb.ToString();
        }


        private void WriteTypeObject(GsObject dut)
        {
            pending.Add(dut);
        }

        protected void GenerateEnums()
        {
            IEnumerable<NetworkVariableType> distinctEnums = 
                Lon.GetAllNvList()
                    .SelectMany(x => x.GetNvtType(Lon.Catalog).GetContainedTypes())
                    .Where(x => x.Enumeration != null)
                    .Distinct(new EnumerationComparer());

            foreach (NetworkVariableType drop in distinctEnums)
            {
                GsDutObject newObj = new GsDutObject
                {
                    Name = drop.Enumeration.GetGeneratedName(), 
                    Path = "/LON/Enumerations", 
                    InterfaceText = GenerateEnumInterface(drop.Enumeration)
                };
                WriteTypeObject(newObj);
            }
        }

        private string GenerateEnumInterface(Enumeration e)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("TYPE {0} :", e.GetGeneratedName()));
            sb.AppendLine("(");

            var list = e.Values;
            int i = 0;
            foreach (var v in list)
            {
                sb.AppendLine("\t{0} := {1}{2}", v.ProgrammaticName, v.RawValue,
                              i < list.Count - 1 ? "," : "");
                i++;
            }
            sb.AppendLine(");");
            sb.AppendLine("END_TYPE");

            return sb.ToString();
        }

        private void AddConversionInfo(NetworkVariableType type, ConvertInfo ci)
        {
            List<ConvertInfo> cil;
            if(!_convertInfos.TryGetValue(type, out cil))
            {
                _convertInfos.Add(type, cil = new List<ConvertInfo>());
            }
            cil.Add(ci);
        }
        protected void GenerateNvts()
        {
            _convertInfos.Clear();

            IEnumerable<NetworkVariableType> distinctNvt = 
                Lon.GetUsedResources().OfType<NetworkVariableType>()
                .Where(x => x.Enumeration == null || x.Parent == null).Distinct(new NvtComparer());
            
            foreach(NetworkVariableType drop in distinctNvt)
            {
                GsDutObject newObj = new GsDutObject
                {
                    Name = drop.GetGeneratedName(),
                    Path = "/LON/NetworkVariables",
                    InterfaceText = GenerateNvtInterface(drop, drop.GetGeneratedName(), true)
                };
                WriteTypeObject(newObj);
            }
        }

        protected void GenerateSubThings(NetworkVariableType nvt, params NetworkVariableType[] parents)
        {
            GsDutObject newDut = new GsDutObject
            {
                Name = nvt.GetGeneratedNameChain(),
                Path = "/LON/NetworkVariables/" + nvt.GetDirectory(),
                InterfaceText = GenerateNvtInterface(nvt, nvt.GetGeneratedNameChain())
            };
            WriteTypeObject(newDut);
        }

        private ConvertAction GetConvertAction(NetworkVariableType member, out int? arrayCount)
        {
            ConvertAction relevantAction = ConvertAction.None;
            arrayCount = null;
            if (member.NvtType == NvtType.NVT_TYPE_FLOAT)
            {
                relevantAction = ConvertAction.Real;
            }
            else if (member.NvtType == NvtType.NVT_TYPE_STRUCT)
            {
                relevantAction = ConvertAction.Defer;
            }
            else if (member.NvtType == NvtType.NVT_TYPE_UNION)
            {
                relevantAction = ConvertAction.None;
            }
            else
            {
                if (member.Size > 1)
                {
                    if (member.NvtType == NvtType.NVT_TYPE_ARRAY)
                    {
                        if (member.Children[0].Size == 1)
                        {
                            relevantAction = ConvertAction.None;
                        }
                        else
                        {
                            arrayCount = member.Count;
                            int? dummy;
                            return GetConvertAction(member.Children[0], out dummy);
                        }
                    }
                    else
                    {
                        relevantAction = ConvertAction.Swap;
                    }
                }
                else
                {
                    relevantAction = ConvertAction.None;
                }
            }
            return relevantAction;
        }

        string GenerateNvtInterface(NetworkVariableType nvt, string name)
        {
            return GenerateNvtInterface(nvt, name, false);
        }

        string GenerateNvtInterface(NetworkVariableType nvt, string name, bool generateStatusByte)
        {
            StringBuilder sb = new StringBuilder();

            oldByteOffset = -1; // invalidate offset info for bit fields due to new member structure

            sb.AppendLine(string.Format("TYPE {0} : ", name));
            sb.AppendLine("STRUCT");
            if (nvt.Children.Count > 0)
            {
                if(nvt.NvtType == NvtType.NVT_TYPE_UNION) // We need to treat union as a upper block
                {
                    sb.AppendLine("\t{0} : {1};", GetGeneratedMemberName(nvt), GetNvtTypeDeclaration(nvt, null));
                    AddConversionInfo(nvt, new ConvertInfo { 
                        Size = nvt.Size, 
                        Action = ConvertAction.None, 
                        Member = GetGeneratedMemberName(nvt) });
                }
                else
                {
                    foreach (NetworkVariableType member in nvt.Children)
                    {
                        if(member.NvtType != NvtType.NVT_TYPE_BITF)
                        {
                            sb.AppendLine("\t{0} : {1};", 
                                 GetGeneratedMemberName(member),
                                 GetNvtTypeDeclaration(member, nvt));

                            int? arrayCount;
                            var relevantAction = GetConvertAction(member, out arrayCount);

                            AddConversionInfo(nvt, new ConvertInfo
                            {
                                Offset = member.Offset,
                                Size = member.Size,
                                Action = relevantAction,
                                DeferTo = relevantAction == ConvertAction.Defer ? member.GetGeneratedNameChain() : null,
                                Member = GetGeneratedMemberName(member),
                                ArrayCount = arrayCount,
                                ApplyingType = member
                            });
                        }
                        else if(oldByteOffset != member.Offset)
                        {
                            // Now we have a collection of bitfields to be set completely in one byte
                            // So a separate byte holds the collection for encoding
                            // And decoding is done in the first iteration.

                            oldByteOffset = member.Offset;

                            var bitFieldName = string.Format("bBitfieldByteOffset{0}", member.Offset);
                            sb.AppendLine("\t{0} : {1} (* bit field *);", 
                                bitFieldName,
                                "BYTE");

                            AddConversionInfo(nvt, new ConvertInfo
                            {
                                Offset = member.Offset,
                                Size = 1,
                                Member = bitFieldName
                            });
                        }
                    }
                }
            }
            else
            {
                sb.AppendLine("\t{0} : {1};", GetGeneratedMemberName(nvt), GetNvtTypeDeclaration(nvt, null));
                AddConversionInfo(nvt, new ConvertInfo { Offset = nvt.Offset, Size = nvt.Size, Action = nvt.Size > 1 ? (nvt.NvtType == NvtType.NVT_TYPE_FLOAT ? ConvertAction.Real : ConvertAction.Swap) : ConvertAction.None, Member = GetGeneratedMemberName(nvt) });
            }
            if(generateStatusByte)
            {
                sb.AppendLine("\tbStatusInformation : BYTE; (* bit allocation of bStatusInformation:");
                sb.AppendLine("\tbit 0: NVI update counter LSB");
                sb.AppendLine("\tbit 1: NVI update counter");
                sb.AppendLine("\tbit 2: NVI update counter");
                sb.AppendLine("\tbit 3: NVI update counter MSB");
                sb.AppendLine("\tbit 4: timeout for NVI occurs (MaxRcvTime expired)");
                sb.AppendLine("\tbit 5: reserved");
                sb.AppendLine("\tbit 6: reserved");
                sb.AppendLine("\tbit 7: force NVO update *)");
                sb.AppendLine("\tbInternalUseOnly : BYTE; (* Do not use this byte in your application! *)");
            }
            sb.AppendLine("END_STRUCT");
            sb.AppendLine("END_TYPE");

            return sb.ToString();
        }

        private string GetNvtMemberDeclaration(NetworkVariableType nvt, NetworkVariableType parent)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("\t{0} : {1};", nvt.ProgrammaticName, GetNvtTypeDeclaration(nvt, parent));
            return sb.ToString();
        }

        private string GetNvtTypeDeclaration(NetworkVariableType nvt, NetworkVariableType parent)
        {
            switch (nvt.NvtType)
            {
                case NvtType.NVT_TYPE_ENUM:
                    return string.Format("{0} (* enum type {1} *)", 
                        GetNvtTypeDeclarationInternal(nvt, parent, true), 
                        (nvt.Enumeration ?? nvt.ReferenceType.Enumeration).Tag);
                case NvtType.NVT_TYPE_STRUCT:
                    GenerateSubThings(nvt);
                    return nvt.GetGeneratedNameChain();
                case NvtType.NVT_TYPE_UNION:
                    return string.Format("{0} (* union declaration *)", 
                        GetNvtTypeDeclarationInternal(nvt, parent, true));
                default:
                    return GetNvtTypeDeclarationInternal(nvt, parent, false);
                case NvtType.NVT_TYPE_BITF:
                    return "MISSING_TYPE";
            }
        }

        public string GetGeneratedMemberName(NetworkVariableType nvt)
        {
            return string.Format("{0}{1}", GetHungarianPrefix(nvt), nvt.ProgrammaticName.UnderscoresToPascal());
        }

        public string GetHungarianPrefix(NetworkVariableType nvt)
        {
            string declaration = GetNvtTypeDeclarationInternal(nvt, nvt.Parent, true);
            string prefix;
            if (HungarianPrefixesByType.TryGetValue(declaration, out prefix))
            {
                return prefix;
            }
            if(declaration.StartsWith("ARRAY["))
            {
                string itemType = declaration.Substring(declaration.LastIndexOf(' ') + 1);
                if(HungarianPrefixesByType.TryGetValue(itemType, out prefix))
                {
                    return "a" + prefix;
                }
                return "atyp";
            }
            return "typ";
        }

        private string GetNvtTypeDeclarationInternal(NetworkVariableType nvt, NetworkVariableType parent, bool nameOnly)
        {
            string pst;
            if (PrimitiveTypesByNvtTypes.TryGetValue(nvt.NvtType, out pst))
            {
                return pst;
            }

            switch(nvt.NvtType)
            {
                case NvtType.NVT_TYPE_ARRAY:
                    return string.Format("ARRAY[0..{0}] OF {1}", nvt.Count - 1, GetNvtTypeDeclarationInternal(nvt.Children[0], nvt, nameOnly));
                case NvtType.NVT_TYPE_ENUM:
                    return "BYTE";
                case NvtType.NVT_TYPE_STRUCT:
                    if(!nameOnly)
                    {
                        GenerateSubThings(nvt);
                    }
                    return nvt.GetGeneratedNameChain();
                case NvtType.NVT_TYPE_UNION:
                    return string.Format("ARRAY[0..{0}] OF BYTE", nvt.Size - 1);
                default:
                    return "MISSING_BUNNY";
            }
        }

        string GetTemplateFile(string name)
        {
            string result;
            if (!_templateFiles.TryGetValue(name, out result))
            {
                using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("Galtarel.Gui.Templates." + name + ".txt"))
                    _templateFiles.Add(name, result = new StreamReader(s).ReadToEnd());
            }
            return result;
        }
        bool TemplateExists(string name)
        {
            return _templateFiles.ContainsKey(name)
                || Assembly.GetExecutingAssembly().GetManifestResourceNames().Contains("Galtarel.Gui.Templates." + name + ".txt");
        }

        private static readonly Dictionary<NvtType, string> PrimitiveTypesByNvtTypes = new Dictionary<NvtType, string> {
            { NvtType.NVT_TYPE_DOUBLE_FLOAT, "ARRAY[0..7] OF BYTE" },
            { NvtType.NVT_TYPE_FLOAT, "REAL" },
            { NvtType.NVT_TYPE_UNSIGNED_SHORT, "BYTE" },
            { NvtType.NVT_TYPE_SIGNED_SHORT, "SINT" },
            { NvtType.NVT_TYPE_UNSIGNED_LONG, "WORD" },
            { NvtType.NVT_TYPE_SIGNED_LONG, "INT" },
            { NvtType.NVT_TYPE_UNSIGNED_QUAD, "UDINT" },
            { NvtType.NVT_TYPE_SIGNED_QUAD, "DINT" },
            { NvtType.NVT_TYPE_UNSIGNED_CHAR, "BYTE" },
            { NvtType.NVT_TYPE_SIGNED_CHAR, "SINT" },
        };
        static Dictionary<string, string> HungarianPrefixesByType = new Dictionary<string, string> {
            { "BOOL", "x" },
            { "BYTE", "b" },
            { "WORD", "w" },
            { "DWORD", "dw" },
            { "LWORD", "lw" },
            { "SINT", "si" },
            { "USINT", "usi" },
            { "INT", "i" },
            { "UINT", "ui" },
            { "DINT", "di" },
            { "UDINT", "udi" },
            { "LINT", "li" },
            { "ULINT", "uli" },
            { "REAL", "r" },
            { "LREAL", "lr" },
            { "STRING", "s" },
            { "ARRAY", "a" },
        };
        #endregion

        #region CtorNested types
        private class ConvertInfo
        {
            public int Size;
            public int Offset;
            public ConvertAction Action;
            public string DeferTo;
            public NetworkVariableType ApplyingType;
            public string Member;
            public int? ArrayCount;

            public bool Swap { get { return Action == ConvertAction.Swap; } }

            public int GetShift(int offset)
            {
                if(Swap)
                {
                    return (Size - offset - 1) * 8;
                }
                return offset * 8;
            }

            public ConvertInfo() { }
        }

        private enum ConvertAction
        {
            None = 0,
            Swap = 1,
            Defer = 2,
            Real = 3,
        }

        private class LmoGroupData
        {
            public LmoGroupData(CodeGenerator cg, LonMarkObject lmo)
            {
                CodeGenerator = cg;
                Lmo = lmo;
            }

            public LonMarkObject Lmo { get; private set; }
            public CodeGenerator CodeGenerator { get; private set; }

            public IEnumerable<IGrouping<NetworkVariableType, ConfigurableObject>> InputGroups
            {
                get
                {
                    return GetMemberGroups(Lmo.GetAllNvs().Where(co => co is ConfigurationProperty || (co as NetworkVariable).Direction == Direction.Input));
                }
            }
            public IEnumerable<IGrouping<NetworkVariableType, ConfigurableObject>> OutputGroups
            {
                get
                {
                    return GetMemberGroups(Lmo.GetAllNvs().OfType<NetworkVariable>().Where(nv => nv.Direction == Direction.Output).Cast<ConfigurableObject>());
                }
            }
            public IEnumerable<IGrouping<NetworkVariableType, ConfigurableObject>> CpGroups
            {
                get
                {
                    return GetMemberGroups(Lmo.GetConfigurationProperties());
                }
            }

            public IEnumerable<IGrouping<NetworkVariableType, ConfigurableObject>> GetAllGroups()
            {
                return InputGroups.Concat(OutputGroups).Concat(CpGroups);
            }

            private IEnumerable<IGrouping<NetworkVariableType, TSubType>> GetMemberGroups<TSubType>(IEnumerable<TSubType> members)
            where TSubType : ConfigurableObject
            {
                return members.Where(co => CodeGenerator.GetMemberArrayCount(co) <= 1)
                .GroupBy(co => co.GetNvtType(CodeGenerator.Lon.Catalog)).Where(g => g.Count() >= 2);
            }

            public bool IsInGroup(ConfigurableObject co)
            {
                if (InputGroups.SelectMany(x => x).Contains(co))
                    return true;
                if (OutputGroups.SelectMany(x => x).Contains(co))
                    return true;
                if (CpGroups.SelectMany(x => x).Contains(co))
                    return true;
                return false;
            }

        }
        #endregion

        const string _lonLibName = "LON_01.lib";
        const string _mbxLibName = "OblerioLibMBX_01.lib";

        const string _startString = "(* Automatic added code, do not change! *)";
        const string _endString = "(***** End of automatic added code. *****)";

        const string _masterInstance = "\tLonMaster : Module_{0}_LonMaster;";

        const string _inAdr = "\tInData_LON AT {0} : ARRAY[0..23] OF BYTE;";
        const string _outAdr = "\tOutData_LON AT {0} : ARRAY[0..23] OF BYTE;";

        private int oldByteOffset;
    }
}
