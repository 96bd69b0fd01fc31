/*
 * Builds an external interface file from the LonInterface model, writes it to disk, and then
 * answers queries against the built document. Generate takes the object list and catalog from the
 * model and builds, in order, the header, the message tags, one section per distinct network
 * variable or CP-as-NV, the CP template section and three value sections, then writes the file.
 * BuildNvSections fills NvIndexByCo, which BuildCpTemplateFile and GetNvIndex read, so NV sections
 * must exist before the template is built. The SD-string and binary accessors read xif and so need
 * Generate to have run first. GetTimerCpIndex and GetCpIndexInDescriptorTable compute positions
 * from the same CP lists that the value sections are built from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using who.LonMark.Xif;

using Galtarel.Gui.ResourceData;
using Galtarel.Gui.Properties;
using File = who.LonMark.Xif.File;
using NvtType = JalriRia.NvtType;

namespace Galtarel.Gui.Configuration.Xif
{
    /// <summary>
    /// Holds one generated file at a time: each Generate call replaces xif and refills NvIndexByCo,
    /// so the query methods always answer for the most recent build.
    /// </summary>
    class XifFile
    {
        /// <summary>
        /// Selects which CP set a value file covers and where it goes: read-write CPs go to
        /// ValueFile1, constant or device-specific CPs go to ValueFile2, and CPs implemented as NVs
        /// go to an NCI value section.
        /// </summary>
        public enum ValueFileType
        {
            CpReadWrite,
            CpReadOnly,
            NvVal
        }

        private File xif;
        private LonInterface LonInterface;
        private List<LonMarkObject> LonMarkObjects;
        private Catalog Catalog;

        /// <summary>
        /// Maps each NV or CP-as-NV to the first NV table index it occupies; array members take the
        /// consecutive indices after it. Cleared and refilled by BuildNvSections and read by the
        /// template section and GetNvIndex.
        /// </summary>
        private Dictionary<ConfigurableObject, Int32> NvIndexByCo = new Dictionary<ConfigurableObject, Int32>();

        public event EventHandler<WarningEventArgs> NewWarning;

        /// <summary>
        /// Compared against the Key of the CPs attached to an NV in GetTimerCpIndex to find its
        /// timer CPs.
        /// </summary>
        public const Int32 SCPTmaxSendTimeKey = 49;
        public const Int32 SCPTminSendTimeKey = 52;
        public const Int32 SCPTmaxRcvTimeKey = 48;


        public XifFile(LonInterface lon)
        {
            LonInterface = lon;
        }

        /// <summary>
        /// The event is raised only when a handler is attached, so warnings without subscribers are
        /// dropped.
        /// </summary>
        protected void OnNewWarning(Warning warning)
        {
            if (NewWarning != null)
                NewWarning(this, new WarningEventArgs(warning));
        }

        public void Generate()
        {
            LonMarkObjects = LonInterface.LonMarkObjects;
            Catalog = LonInterface.Catalog;

            // Runs before the header and sections are built, ahead of every later
            // GetScope6SanitizedIdentifier call that reads scope/key pairs.
            LonInterface.UpdateScope6Keys();


            xif = new File { FileName = String.Format("{0}.xif", LonInterface.XifName) };

            BuildXifHeader();

            BuildMessageTagSections();

            // Must come before BuildCpTemplateFile, which looks up base NV indices in NvIndexByCo
            // that this step fills.
            BuildNvSections();

            BuildCpTemplateFile();
            // Each value-file build returns without adding a section when its CP set is empty.
            BuildCpValueFile(ValueFileType.CpReadWrite);
            BuildCpValueFile(ValueFileType.CpReadOnly);
            BuildCpValueFile(ValueFileType.NvVal);

            // The file is written under XifSavePath using the same name set in FileName, which is
            // XifName plus the .xif extension.
            xif.Write(System.IO.Path.Combine(LonInterface.XifSavePath, xif.FileName));
        }

        #region messagetags section

        /// <summary>
        /// Adds the two message tags at indices 0 and 1; only the first is marked bindable. This
        /// count matches the NonEcsMessageTags value of 2 in the first field line.
        /// </summary>
        private void BuildMessageTagSections()
        {
            TagSection tagSection = new TagSection();

            tagSection.TagTextStartLine.Type.StringValue = "TAG";
            tagSection.TagTextStartLine.ProgrammaticName.StringValue = "tagOut";
            tagSection.TagTextStartLine.Index.RawValue = 0;
            tagSection.TagTextSecondLine.TagIsBindable.Value = true;

            xif.Sections.Add(tagSection);

            tagSection = new TagSection();
            tagSection.TagTextStartLine.Type.StringValue = "TAG";
            tagSection.TagTextStartLine.ProgrammaticName.StringValue = "tagFileXfer";
            tagSection.TagTextStartLine.Index.RawValue = 1;

            xif.Sections.Add(tagSection);
        }

        #endregion

        #region nv sections

        /// <summary>
        /// Each distinct object gets one section and a table index. The index then advances by the
        /// object's array size, so array members occupy consecutive slots.
        /// </summary>
        private void BuildNvSections()
        {

            NvIndexByCo.Clear();

            // for planung network variable numbers
            var maxMemberNumberByLmoIndex = new Dictionary<int, int>();
            // Seeds each LMO with the larger of 100 and its template's highest member number.
            // Template members 3 and 7 give 100, so the first planned number is 101; a member 150
            // gives 151.
            for (int i = 0; i < LonMarkObjects.Count - 1; i++)
            {
                maxMemberNumberByLmoIndex[i] = ResourceApiHelpers.GetTemplate(Catalog, LonMarkObjects[i]).NetworkVariables.Select(x => x.MemberNumber).Concat(new int[] { 100 }).Max();
            }
            // Each call bumps the LMO's counter and returns the new value, so every non-profile NV
            // in that LMO gets a distinct member number.
            Func<int, int> planMnv = (lmoIndex) => (maxMemberNumberByLmoIndex[lmoIndex] += 1);

            List<ConfigurableObject> nvs = LonInterface.GetAllNvList().ToList();
            // Deduplicated so each object gets exactly one section, since NvIndexByCo.Add would
            // throw on a repeated key. The full nvs list is kept for the base NV position lookup
            // below.
            List<ConfigurableObject> distinctNvs = nvs.Distinct().ToList();

            int i_nv = 0;
            Int32? arraySize = null;
            foreach (var nv in distinctNvs)
            {
                var netNv = nv as NetworkVariable;
                var cp = nv as ConfigurationProperty;

                // Gets the parent LMO and any base NV. When the object has no LMO of its own but
                // hangs on a base NV, the base NV's LMO is used instead.
                var lmoIndex = LonInterface.GetParentLmoIndex(nv, out NetworkVariable baseNv);
                if (lmoIndex < 0 && baseNv != null)
                    lmoIndex = LonInterface.GetParentLmoIndex(baseNv, out _);

                var actualLmoIndex = LonInterface.GetActualLmoIndex(lmoIndex);

                // The LMO element count takes precedence as the array size; it is null when there
                // is no parent LMO.
                arraySize = lmoIndex >= 0 ? LonMarkObjects[lmoIndex].ElementCount : (Int32?)null;

                var section = new NvSection();

                var nvTextStartLine = section.NvTextStartLine;
                nvTextStartLine.Type.StringValue = "VAR";
                nvTextStartLine.ProgrammaticName.StringValue = nv.Name;
                nvTextStartLine.Index.RawValue = i_nv;
                NvIndexByCo.Add(nv, nvTextStartLine.Index.RawValue);

                // Array size comes from, in order: the LMO count, then the base NV count, then the
                // object's own count, then 0. A scalar NV outside any LMO therefore gets 0.
                nvTextStartLine.ArraySize.RawValue = arraySize ?? (baseNv != null
                        ? baseNv.ElementCount ?? nv.ElementCount ?? 0
                        : nv.ElementCount ?? 0);

                var nvTextSecondLine = section.NvTextSecondLine;
                nvTextSecondLine.OnlyUpdatedOffline.Value = false;
                // CPs are always declared as inputs; NVs are inputs only for Direction.Input and
                // outputs otherwise.
                nvTextSecondLine.Direction.Value = cp != null ? NvDirection.Input : netNv.Direction == Direction.Input ? NvDirection.Input : NvDirection.Output;
                // Default service type, priority, polling and sync flags are set only for output
                // NVs; inputs keep the section defaults.
                if (netNv != null && netNv.Direction == Direction.Output)
                {
                    nvTextSecondLine.DefaultServiceType.Value = GetXifServiceType(netNv.ServiceType);
                    nvTextSecondLine.PriorityByDefault.Value = netNv.IsPriority;
                    nvTextSecondLine.PollsOrMustBePolled.Value = netNv.Modificator == Modificator.Polled;
                    nvTextSecondLine.IsSynchronized.Value = false;
                }
                nvTextSecondLine.ServiceTypeChangeable.Value = true;
                nvTextSecondLine.AuthenticationByDefault.Value = false;
                nvTextSecondLine.AuthenticationChangeable.Value = true;
                nvTextSecondLine.PriorityChangeable.Value = true;
                nvTextSecondLine.IsConfigurationClass.Value = cp != null;



                var lineSelfdoc = section.NvSelfDocumentationLine;
                var nvType = nv.GetNvtType(Catalog);
                // The type counts as standard when its programmatic name starts with SNVT or SCPT;
                // only then does an NV's own Key become the SnvtIndex.
                var isSnvt = nvType.ProgrammaticName.StartsWith("SNVT") || nvType.ProgrammaticName.StartsWith("SCPT");

                if (netNv != null)
                {
                    // Self-documentation fields are filled only for NVs inside an LMO; NVs without
                    // a parent keep the line's defaults.
                    if (lmoIndex != -1)
                    {
                        // index, count
                        lineSelfdoc.IsInteroperable = true;
                        lineSelfdoc.IsConfigurationProperty = false;
                        lineSelfdoc.IsStandardProfile = netNv.IsMandatory || netNv.IsOptional;
                        lineSelfdoc.FunctionalBlockIndex = actualLmoIndex;
                        // The block range spans the LMO array. For example, actual index 4 with
                        // array size 3 gives an end of 6; a non-array LMO gives -1.
                        lineSelfdoc.FunctionalBlockEndIndex = arraySize.HasValue ? actualLmoIndex + arraySize.Value - 1 : -1;
                        // Mandatory or optional profile members keep their own member number; any
                        // other NV draws a fresh number from planMnv for its LMO.
                        lineSelfdoc.MemberNumber = lineSelfdoc.IsStandardProfile ? netNv.MemberNumber : planMnv(lmoIndex);
                        lineSelfdoc.ArrayCount = nv.ElementCount ?? 0;
                    }
                }
                else if (cp != null)
                {
                    // index, count
                    lineSelfdoc.IsConfigurationProperty = true;
                    // Gives the scope and key recorded as FlagScope and Index in the CP
                    // documentation entry.
                    var cpIndex = LonInterface.GetScope6SanitizedIdentifier(cp);
                    // For a CP on a base NV, the range starts at the base NV's position in the
                    // non-deduplicated nvs list; otherwise it starts at the actual LMO index.
                    // AppliesTo chooses NV, functional block, or entire device in that priority.
                    lineSelfdoc.CpDocumentationEntry = new CpDocumentationEntry
                    {
                        IsForCpAsNetworkVariable = true,
                        AppliesTo = baseNv != null
                                                    ? CpDocumentationEntry.DocumentationType.NetworkVariable
                                                    : lmoIndex >= 0 ? CpDocumentationEntry.DocumentationType.FunctionalBlock : CpDocumentationEntry.DocumentationType.EntireDevice,
                        Dimension = cp.ElementCount ?? 0,
                        Flags = (CpDocumentationEntry.FlagValues)cp.Restrictions,
                        FlagScope = cpIndex.Scope,
                        Index = cpIndex.Key,
                        FirstRangeIndex = baseNv != null ? nvs.IndexOf(baseNv) : actualLmoIndex,
                        LastRangeIndex = -1
                    };

                    if (baseNv != null || cp != null)
                    {
                        // Array CPs get a closing range index. For example, first index 2 with
                        // array size 4 gives a last index of 5; scalars keep -1.
                        if (nvTextStartLine.ArraySize.RawValue > 0)
                            lineSelfdoc.CpDocumentationEntry.LastRangeIndex = lineSelfdoc.CpDocumentationEntry.FirstRangeIndex + nvTextStartLine.ArraySize.RawValue - 1;
                    }

                }

                // update selfdoc Value
                lineSelfdoc.UpdateValue();


                // Works out the type reference index and the characteristic lines that describe
                // the value's layout.
                var nvTypeInformationLine = section.NvTypeInformationLine;
                NetworkVariableType snvt = null;
                if (cp != null)
                    snvt = ResourceApiHelpers.GetTemplate(Catalog, cp);
                // NVs take no reference type here; CPs use their template's ReferenceType.
                var refType = netNv != null ? null : snvt.ReferenceType;
                NetworkVariable inheritedNv = null;
                // An inheritable CP without its own reference type takes the type of the NV it is
                // attached to. That NV is also kept to choose the root type below.
                if (refType == null && cp != null && snvt.IsInheritable)
                {
                    LonInterface.GetParentLmoIndex(cp, out inheritedNv);
                    refType = inheritedNv != null ? ResourceApiHelpers.GetTemplate(Catalog, inheritedNv) : null;
                }
                // NVs use their Key only for standard types; CPs use the reference type's index
                // only when its file scope is 0. Every other case writes 0.
                nvTypeInformationLine.SnvtIndex.RawValue = netNv != null
                                ? isSnvt ? netNv.Key : 0
                                : refType != null && refType.File.Scope == 0 ? refType.Index : 0;

                // The layout root is the NV's own template, else the inherited NV's template, else
                // the CP's template.
                NetworkVariableType root = null;
                if (netNv != null)
                {
                    root = ResourceApiHelpers.GetTemplate(Catalog, netNv);
                }
                else if (inheritedNv != null)
                {
                    root = ResourceApiHelpers.GetTemplate(Catalog, inheritedNv);
                }
                else
                {
                    root = ResourceApiHelpers.GetTemplate(Catalog, cp);
                }

                var lines = GetCharacteristicsLines(root).ToList();
                section.Lines.AddRange(lines.Cast<Line>());
                // The element count equals the number of characteristic lines just added, so the
                // two always agree.
                nvTypeInformationLine.ElementCount.RawValue = lines.Count;
                
                xif.Sections.Add(section);


                // Advances by the same precedence as the array size, but defaulting to 1. For
                // example, a scalar, then an array of 4, then a scalar get indices 0, 1 and 5.
                i_nv += arraySize ?? (baseNv != null
                        ? baseNv.ElementCount ?? nv.ElementCount ?? 1
                        : nv.ElementCount ?? 1);
            }
        }

        #endregion

        #region cp templatefile section

        /// <summary>
        /// Describes every CP in GetCpsList with its range and byte length. With no CPs no section
        /// is added, and GetCpTemplateFileBinary then returns its fixed fallback bytes.
        /// </summary>
        private void BuildCpTemplateFile()
        {
            // only configuration properties
            List<ConfigurationProperty> cps =
                LonInterface.GetCpsList().OfType<ConfigurationProperty>().ToList();

            if (cps.Count == 0)
                return;
            
            var section = new ConfigFileSection();
            section.ConfigFileType = ConfigFileType.TemplateFile;
            section.ConfigFileHeaderLine.FileName.StringValue = "TemplateFile";

            Int32 parentLmoArrayIndexCounter = 0;
            ConfigurationProperty prev = null;

            foreach( var cp in cps )
            {
                // Consecutive occurrences of the same CP share a counter, giving range offsets 0,
                // 1, 2 and so on; a different CP restarts it at 0.
                if (prev != cp)
                    parentLmoArrayIndexCounter = 0;

                var lmoIndex = LonInterface.GetParentLmoIndex(cp, out NetworkVariable baseNv);
                var cpIndex = LonInterface.GetScope6SanitizedIdentifier(cp);

                // The entry applies to a functional block when there is a parent LMO, otherwise to
                // an NV when there is a base NV, otherwise to the entire device.
                var line = new CpDocumentationEntry
                {
                    IsForCpAsNetworkVariable = false,
                    AppliesTo = lmoIndex == -1 ? (baseNv == null ? CpDocumentationEntry.DocumentationType.EntireDevice : CpDocumentationEntry.DocumentationType.NetworkVariable) : CpDocumentationEntry.DocumentationType.FunctionalBlock,
                    Dimension = cp.ElementCount ?? 0,
                    Flags = (CpDocumentationEntry.FlagValues)cp.Restrictions,
                    FlagScope = cpIndex.Scope,
                    Index = cpIndex.Key,
                    LastRangeIndex = -1,
                    Length = cp.ByteSize
                };

                if( lmoIndex < 0 )
                {
                    // NV-scoped CPs start at the base NV's table index plus the occurrence
                    // counter. Device-wide CPs, or base NVs missing from NvIndexByCo, start at 0.
                    line.FirstRangeIndex = baseNv != null && NvIndexByCo.TryGetValue(baseNv, out var id) ? id + parentLmoArrayIndexCounter : 0;
                }
                else
                {
                    // Block-scoped CPs start at the actual LMO index plus the occurrence counter.
                    // For example, actual index 3 on the third occurrence gives 5.
                    line.FirstRangeIndex = LonInterface.GetActualLmoIndex(lmoIndex) + parentLmoArrayIndexCounter;
                }

                prev = cp;
                parentLmoArrayIndexCounter++;

                section.DocumentationEntries.Add(line);
            }

            // Called once after all entries are collected, before the section is added to the
            // file.
            section.CreateDocumentationEntryLines();
            xif.Sections.Add(section);
        }

        #endregion

        #region cp valuefile

        /// <summary>
        /// Returns -1 for a null or unknown object; otherwise returns the base index plus the
        /// offset, so base 5 with arrayIndex 2 gives 7.
        /// </summary>
        public Int32 GetNvIndex(ConfigurableObject baseCo, int arrayIndex)
        {
            Int32 ret;
            if (baseCo == null || !NvIndexByCo.TryGetValue(baseCo, out ret))
                return -1;
            return ret + arrayIndex;
        }

        /// <summary>
        /// Read-only means Constant or DeviceSpecific is set, and read-write means neither is set.
        /// The two are complementary, so each CP from GetCpsList lands in exactly one of them;
        /// NvVal uses the separate CP-as-NV list.
        /// </summary>
        public IEnumerable<ConfigurationProperty> GetCpsForValueFile(ValueFileType type)
        {
            if (type == ValueFileType.NvVal)
                return LonInterface.GetCpsAsNvsList().OfType<ConfigurationProperty>();

            var cpList = LonInterface.GetCpsList().OfType<ConfigurationProperty>();
            
            if( type == ValueFileType.CpReadOnly)
            {
                return cpList.Where(cp => (cp.Restrictions & CpRestrictionFlags.Constant) == CpRestrictionFlags.Constant
                                            || (cp.Restrictions & CpRestrictionFlags.DeviceSpecific) == CpRestrictionFlags.DeviceSpecific);
            }

            return cpList.Where(cp => (cp.Restrictions & CpRestrictionFlags.Constant) != CpRestrictionFlags.Constant
                                            && (cp.Restrictions & CpRestrictionFlags.DeviceSpecific) != CpRestrictionFlags.DeviceSpecific);
        }

        /// <summary>
        /// Emits one content line per CP occurrence holding its default value bytes, in the same
        /// order GetCpIndexInDescriptorTable counts.
        /// </summary>
        private void BuildCpValueFile(ValueFileType type)
        {
            var items = GetCpsForValueFile(type).ToList();

            if (items.Count == 0)
                return;

            Section section;

            if (type == ValueFileType.NvVal)
                section = new NciValueSection();
            else
            {
                section = new ConfigFileSection
                              {
                                  ConfigFileType =
                                      type == ValueFileType.CpReadOnly
                                          ? ConfigFileType.ValueFile2
                                          : ConfigFileType.ValueFile1
                              };
            }

            // Config file sections are named after the enum member, for example CpReadWrite; the
            // NCI section has no header name.
            if (type != ValueFileType.NvVal)
                ((ConfigFileSection)section).ConfigFileHeaderLine.FileName.StringValue = type.ToString();

            Int32 parentLmoArrayIndexCounter = 0;
            ConfigurationProperty prev = null;

            foreach( var cp in items )
            {
                var lmoIndex = LonInterface.GetParentLmoIndex(cp, out NetworkVariable baseNv);
                var nvType = cp.GetNvtType(Catalog);

                // On the first occurrence of a CP, its default value lines are refreshed for the
                // full element count. The following repeats then read successive elements through
                // the counter.
                if (cp != prev)
                {
                    prev = cp;
                    parentLmoArrayIndexCounter = 0;
                    cp.UpdateDefaultValueLines(nvType, baseNv, LonInterface.GetCpElementCount(cp));
                }

                // The counter picks which element's default bytes go into this line, starting at 0
                // for each new CP.
                section.Lines.Add(new ConfigFileContentLine { BinaryValue = cp.GetDefaultValueAsByteArray(nvType, baseNv, parentLmoArrayIndexCounter) });
                parentLmoArrayIndexCounter++;
            }

            xif.Sections.Add(section);
        }

        #endregion

        #region xif header

        /// <summary>
        /// Fills the header lines from fixed parameters plus the model's program ID, functional
        /// blocks and comment. It warns when the self-documentation string grows too long.
        /// </summary>
        private void BuildXifHeader()
        {
            xif.Header.FileLine.ToolName = Utils.GetProductName();
            xif.Header.FileLine.Version = new System.Version(4, 402);
            xif.Header.CopyrightLine.Value = "Copyright (c) 2012 OBLERIO Kontakttechnik GmbH & Co. KG";

            xif.Header.ProgIdLine.ProgramId = LonInterface.ProgramId;

            BuildFirstFieldLine();
            BuildNeuronProcessorConfigurationLine();
            BuildChannelParameterLine();
            BuildTransceiverParameterLine();
            BuildTimingFieldLine();

            xif.Header.SelfDocumentationLine.Version = new Version(3, 4);
            xif.Header.SelfDocumentationLine.IsInteroperable = true;
            // The functional blocks are added before UpdateValue, so the generated SD string
            // includes them together with the comment text.
            LonMarkObjectsToXifObjects();
            xif.Header.SelfDocumentationLine.Text = LonInterface.SelfDocumentationComment;
            xif.Header.SelfDocumentationLine.UpdateValue();

            // A string longer than 1023 characters only raises a warning carrying the actual
            // length and the limit; the file is still written with it.
            if (xif.Header.SelfDocumentationLine.Value.Length > 1023)
                OnNewWarning(new SdStringTooLongWarning(Resources.SdStringTooLongWarning_Node, xif.Header.SelfDocumentationLine.Value.Length, 1023));
        }

        private void BuildFirstFieldLine()
        {
            // Counts the same distinct set BuildNvSections emits. The count is used for both the
            // static declarations and the maximum NV count.
            var nStaticNv = LonInterface.GetAllNvList().Distinct().Count(); // Anzahl der statischen nvs (sowohl cps als auch nvs)

            FirstFieldLine line = xif.Header.FirstFieldLine;

            // booleans: 0 = false (2), 1 = true

            line.NonEcsDomainCount.RawValue = 2;
            line.NonEcsAddressTableEntries.RawValue = 15;
            line.HandleIncomingApplicationMessages.Value = true;
            line.StaticNvDeclarations.RawValue = nStaticNv;
            line.NonEcsMessageTags.RawValue = 2;
            line.NetworkInputBuffers.Value = BufferCount._7;
            line.NetworkOutputBuffers.Value = BufferCount._7;
            line.PriorityNetworkOutputBuffers.Value = BufferCount._3;
            line.PriorityApplicationOutputBuffers.Value = BufferCount._3;
            line.ApplicationOutputBuffers.Value = BufferCount._7;
            line.ApplicationInputBuffers.Value = BufferCount._15;
            line.NetworkInputBufferSize.Value = BufferSize._82;
            line.NetworkOutputBufferSize.Value = BufferSize._82;
            line.ApplicationOutputBufferSize.Value = BufferSize._66;
            line.ApplicationInputBufferSize.Value = BufferSize._66;
            line.ApplicationType.Value = ApplicationType.NeuronHostedApplication;
            line.NvConfigurationTableSize.RawValue = 0;
            line.ReceiveTransactionBuffers.RawValue = 16;
            line.NvAliasTableEntries.RawValue = 127;
            line.AllowRelaxedBindingConstraints.Value = false;
            line.AllowStatisticsRelativeAddressReferences.RawValue = 1;
            line.MaxSimultaneousWriteMemoryBlockSize.RawValue = 128;
            line.MaximumNetworkVariables.RawValue = nStaticNv;
            line.MinimumProtocolVersionNumber.RawValue = 0;
            line.MaximumProtocolVersionNumber.RawValue = 0;
            line.BindingConstraintLevel.Value = BindingConstraintLevel.SameSelectorUse;
            line.EcsFlags0.RawValue = 0;
            line.EcsFlags1.RawValue = 0;

            // With the ECS fields zeroed, the totals simply copy the non-ECS domain, address table
            // and tag counts set above.
            line.Domains.RawValue = line.NonEcsDomainCount.RawValue;
            line.AddressTableEntries.RawValue = line.NonEcsAddressTableEntries.RawValue;
            line.MessageTags.RawValue = line.NonEcsMessageTags.RawValue;

            line.NetworkManagementVersion.Value = NetworkManagementVersionNumber.Is14OrHigher;
            line.NetworkManagementCapabilities.Value = NetworkManagementCapabilities.Is14OrHigher;
            line.SupportedDynamicFunctionBlocks.RawValue = 0;
        }

        /// <summary>
        /// Fixed processor parameters; only the firmware revision comes from the model.
        /// </summary>
        private void BuildNeuronProcessorConfigurationLine()
        {
            NeuronProcessorConfigurationLine line = xif.Header.NeuronProcessorConfigurationLine;

            line.ProtocolProcessorModel.Value = ProtocolProcessorModel.Neuron3150ChipOrFT3150SmartTransceiver;
            line.ProtocolProcessorClockRate.Value = ProtocolProcessorClockRate._10MHz;
            line.FirmwareRevision.RawValue = LonInterface.NeuronFirmwareVersion;
            line.ReceiveTransactionBlockSize.RawValue = 13;
            line.TransactionControlBlockSize.RawValue = 28;
            line.OnChipRamSize.RawValue = 1343;
            line.OffChipRamSize.RawValue = 10232;
            line.DomainTableEntrySize.RawValue = 15;
            line.AddressTableEntrySize.RawValue = 5;
            line.NvConfigurationTableEntrySize.RawValue = 3;
            line.UserCodeEepromOffset.RawValue = 1376;
            line.NvAliasTableEntrySize.RawValue = 4;
            line.BaseClockRateFactor.Value = BaseClockRateFactor._10000000;
            line.LnsCreditIndicator.Value = true;
        }

        /// <summary>
        /// Fixed channel parameters; nothing here depends on the model.
        /// </summary>
        private void BuildChannelParameterLine()
        {
            ChannelParameterLine line = xif.Header.ChannelParameterLine;

            line.UseStandardTransceiver.Value = true;
            line.StandardTransceiverId.Value = TransceiverId.TPFT10;
            line.TransceiverInterfaceType.Value = TransceiverInterfaceType.SpecialPurpose;
            line.TransceiverInterfaceRate.Value = TransceiverInterfaceRate._312500bps;
            line.PrioritySlots.RawValue = 4;
            line.MinimumClockRate.RawValue = 4;
            line.AveragePacketSize.RawValue = 15;
            line.OscillatorAccuracy.RawValue = 200;
            line.OscillatorWakeupTime.RawValue = 0;
        }

        /// <summary>
        /// Fixed transceiver values; nothing here depends on the model.
        /// </summary>
        private void BuildTransceiverParameterLine()
        {
            TransceiverParameterLine line = xif.Header.TransceiverParameterLine;

            line.ChannelBitRate.RawValue = 78125;
            line.GeneralPurposeData2.RawValue = 252;
        }

        /// <summary>
        /// Fixed timing values, independent of the model.
        /// </summary>
        private void BuildTimingFieldLine()
        {
            TimingFieldLine line = xif.Header.TimingFieldLine;

            line.ReceiveStartDelay.RawValue = 90;
            line.ReceiveEndDelay.RawValue = 0;
            line.IndeterminateTime.RawValue = 240;
            line.MinimumInterpacketTime.RawValue = 0;
            line.PreambleLength.RawValue = 0;
            line.TurnaroundTime.RawValue = 0;
            line.MissedPreambleTime.RawValue = 40;
            line.PacketQualificationTime.RawValue = 40;
            line.RawOverridesTiming.Value = true;
            line.RawDataBlockRate.RawValue = 5;
            line.RawData1.RawValue = 22;
            line.RawData2.RawValue = 9;
            line.RawData3.RawValue = 26;
            line.RawData4.RawValue = 43;
            line.RawData5.RawValue = 44;
        }

        /// <summary>
        /// Walks the flattened type list and maps each primitive kind to one or more characteristic
        /// lines. Kinds without a case, such as structs, add no line of their own. Arrays recurse
        /// into their element type.
        /// </summary>
        private IEnumerable<NvCharacteristicsLine> GetCharacteristicsLines(NetworkVariableType root)
        {
            foreach (NetworkVariableType type in ResourceApiHelpers.GetFlatTypeList(root, true))
            {
                switch (type.NvtType)
                {
                    case NvtType.NVT_TYPE_BITF:
                        // Bitfields carry their own offset, width and sign.
                        yield return CreateLine(NvDataType.Bitfield, type.BitOffset, type.Count, type.Signed, 0);
                        break;

                    case NvtType.NVT_TYPE_DOUBLE_FLOAT:
                        // Double floats and quads are described as Short lines with array sizes 8
                        // and 4.
                        yield return CreateLine(NvDataType.Short, 0, 0, false, 8);
                        break;

                    case NvtType.NVT_TYPE_ENUM:
                        yield return CreateLine(NvDataType.Short, 0, 0, true, 0);
                        break;

                    // A float expands to five lines: four bitfield lines followed by one Long
                    // line.
                    case NvtType.NVT_TYPE_FLOAT:
                        // sign, exponent and mantissa as bitfields
                        yield return CreateLine(NvDataType.Bitfield, 0, 1, false, 0);
                        yield return CreateLine(NvDataType.Bitfield, 1, 7, false, 0);
                        yield return CreateLine(NvDataType.Bitfield, 0, 1, false, 0);
                        yield return CreateLine(NvDataType.Bitfield, 1, 7, false, 0);
                        yield return CreateLine(NvDataType.Long, 0, 0, false, 0);
                        break;

                    case NvtType.NVT_TYPE_SIGNED_CHAR:
                    case NvtType.NVT_TYPE_UNSIGNED_CHAR:
                        yield return CreateLine(NvDataType.Character, 0, 0, type.Signed, 0);
                        break;

                    case NvtType.NVT_TYPE_SIGNED_LONG:
                    case NvtType.NVT_TYPE_UNSIGNED_LONG:
                        yield return CreateLine(NvDataType.Long, 0, 0, type.Signed, 0);
                        break;

                    case NvtType.NVT_TYPE_SIGNED_QUAD:
                    case NvtType.NVT_TYPE_UNSIGNED_QUAD:
                        yield return CreateLine(NvDataType.Short, 0, 0, type.Signed, 4);
                        break;

                    case NvtType.NVT_TYPE_SIGNED_SHORT:
                    case NvtType.NVT_TYPE_UNSIGNED_SHORT:
                        yield return CreateLine(NvDataType.Short, 0, 0, type.Signed, 0);
                        break;

                    case NvtType.NVT_TYPE_UNION:
                        yield return CreateLine(NvDataType.Union, 0, type.Size, false, 0);
                        break;

                    case NvtType.NVT_TYPE_ARRAY:
                        // Only the first child is examined, since every array element shares that
                        // type.
                        NetworkVariableType firstChild = type.Children[0];
                        if (firstChild.NvtType == NvtType.NVT_TYPE_STRUCT || firstChild.NvtType == NvtType.NVT_TYPE_UNION)
                        {
                            for (int j = 0; j < type.Count; j++)
                            {
                                // Each struct or union element is expanded once per array element.
                                // The first flat entry is skipped for structs but not for unions.
                                Int32 skip = firstChild.NvtType == NvtType.NVT_TYPE_UNION ? 0 : 1;
                                foreach (var item in ResourceApiHelpers.GetFlatTypeList(firstChild, true).Skip(skip).SelectMany(x => GetCharacteristicsLines(x)))
                                {
                                    yield return item;
                                }
                            }
                            continue;
                        }
                        var lines = GetCharacteristicsLines(firstChild).ToList();
                        // An element type that yields a single line collapses into that line with
                        // ArraySize set to the count. For example, an array of 10 shorts becomes
                        // one Short line with ArraySize 10.
                        if (lines.Count == 1)
                        {
                            NvCharacteristicsLine line2 = lines.First();
                            line2.ArraySize.RawValue = type.Count;
                            yield return line2;
                            continue;
                        }
                        // Multi-line elements are repeated count times, reusing the same line
                        // objects each time.
                        for (Int32 i = 0; i < type.Count; i++)
                        {
                            foreach (var line in lines)
                                yield return line;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Assigns each field's value inside the line's existing field objects through nested
        /// initializers.
        /// </summary>
        private NvCharacteristicsLine CreateLine(NvDataType type, Int32 bitfieldOffset, Int32 size, Boolean signed, Int32 arraySize)
        {
            return new NvCharacteristicsLine
            {
                DataType = { Value = type },
                BitfieldOffset = { RawValue = bitfieldOffset },
                Size = { RawValue = size },
                SignedFlag = { Value = signed },
                ArraySize = { RawValue = arraySize }
            };
        }

        /// <summary>
        /// Any service type other than repeated or unacknowledged, including values added later,
        /// maps to acknowledged.
        /// </summary>
        private who.LonMark.Xif.ServiceType GetXifServiceType(ServiceType st)
        {
            switch (st)
            {
                case ServiceType.Acknowledged:
                default:
                    return who.LonMark.Xif.ServiceType.Acknowledged;
                case ServiceType.UnacknowledgedRepeat:
                    return who.LonMark.Xif.ServiceType.Repeated;
                case ServiceType.Unacknowledged:
                    return who.LonMark.Xif.ServiceType.Unacknowledged;
            }
        }
        private void LonMarkObjectsToXifObjects()
        {
            // ignore functionblocks with key -1
            foreach (var item in LonMarkObjects.Where(x => x.Key != -1))
            {
                // Each remaining block is listed in LonMarkObjects order with its sanitized key; a
                // null element count is written as 0.
                var scoped = LonInterface.GetScope6SanitizedIdentifier(item);

                xif.Header.SelfDocumentationLine.FunctionalBlocks.Add(new DeviceSelfDocumentationLine.FunctionalBlock
                {
                    ArrayCount = item.ElementCount ?? 0,
                    Key = scoped.Key,
                    Name = item.Name
                });
            }
        }

        #endregion

        #region template field func

        public String GetNodeSdString()
        {
            return xif.Header.SelfDocumentationLine.Value;
        }

        /// <summary>
        /// Returns the self-documentation string of the section whose programmatic name matches
        /// exactly, or "*" when no section matches.
        /// </summary>
        public String GetNvSdString( String nvName )
        {
            String ret = "*";
            NvSection current = xif.NvSections.FirstOrDefault( x => x.NvTextStartLine.ProgrammaticName.StringValue == nvName);
            if (current != null)
                return current.NvSelfDocumentationLine.Value;
            return ret;
        }

        /// <summary>
        /// First-index queries look up max send time for outputs and max receive time for inputs.
        /// Other queries look up min send time for outputs only, so an input NV always gets 65535
        /// for them. 65535 also means no matching CP.
        /// </summary>
        public Int32 GetTimerCpIndex(Boolean askForFirstCpIndex, NetworkVariable nv)
        {
            Int32 index = 65535;

            if( askForFirstCpIndex )
            { 
                if (nv.Direction == Direction.Output)
                {
                    var cp = nv.ConfigurationProperties.FirstOrDefault(x => x.Key == SCPTmaxSendTimeKey);
                    if (cp != null)
                        index = GetCpIndexInDescriptorTable(cp);
                }
                else if (nv.Direction == Direction.Input)
                {
                    var cp = nv.ConfigurationProperties.FirstOrDefault(x => x.Key == SCPTmaxRcvTimeKey);
                    if (cp != null)
                        index = GetCpIndexInDescriptorTable(cp);
                }
            }
            else
            {
                if (nv.Direction == Direction.Output)
                {
                    var cp = nv.ConfigurationProperties.FirstOrDefault( x => x.Key == SCPTminSendTimeKey );
                    if (cp != null)
                        index = GetCpIndexInDescriptorTable(cp);
                }
            }
            
            return index;
        }

        /// <summary>
        /// Numbers CPs in read-write, then read-only, then CP-as-NV order. For example, 3
        /// read-write and 2 read-only CPs put the second CP-as-NV at 6; a CP in none of the lists
        /// gets 65535. The lists are rebuilt on every call.
        /// </summary>
        public Int32 GetCpIndexInDescriptorTable(ConfigurationProperty cp)
        {
            List<ConfigurationProperty> rwCps = GetCpsForValueFile(ValueFileType.CpReadWrite).ToList();
            List<ConfigurationProperty> roCps = GetCpsForValueFile(ValueFileType.CpReadOnly).ToList();
            List<ConfigurationProperty> nvCps = GetCpsForValueFile(ValueFileType.NvVal).ToList();

            Int32 index = rwCps.IndexOf(cp);

            if (index >= 0)
                return index;
            if ((index = roCps.IndexOf(cp)) >= 0)
                return index + rwCps.Count;
            if ((index = nvCps.IndexOf(cp)) >= 0)
                return index + rwCps.Count + roCps.Count;
            
            return 65535;
        }

        #endregion

        #region Configuartion Tool emulation functions

        /// <summary>
        /// Without a template section, a fixed fallback byte sequence is returned instead.
        /// </summary>
        public Byte[] GetCpTemplateFileBinary()
        {
            ConfigFileSection section = xif.ConfigFileSections.FirstOrDefault(s => s.ConfigFileType == ConfigFileType.TemplateFile);
            if (section == null)
                return new Byte[] { 0x31, 0x2E, 0x31, 0x3B };

            // Starts with the second section line's text, with surrounding quotes trimmed and
            // encoded as ASCII, then appends each documentation entry's bytes in insertion order.
            List<Byte> binary = new List<Byte>();

            // write header line
            binary.AddRange(Encoding.ASCII.GetBytes(section.Lines[1].ToString().Trim(new char[] { '"' })));

            foreach (CpDocumentationEntry entry in section.DocumentationEntries)
                binary.AddRange(entry.ToByteArray());

            return binary.ToArray();
        }

        /// <summary>
        /// Concatenates the binary values of all content lines in the matching section, or returns
        /// an empty array when that value file was not built.
        /// </summary>
        public Byte[] GetCpValueFileBinary(ValueFileType type)
        {
            Section section;
            if (type != ValueFileType.NvVal)
                section = xif.ConfigFileSections.FirstOrDefault(s => FileTypeEquals(type, s.ConfigFileType));
            else
                section = xif.NciValueSections.FirstOrDefault();

            if (section == null)
                return new Byte[0];

            return section.Lines.OfType<ConfigFileContentLine>().SelectMany(x => x.BinaryValue).ToArray();
        }

        /// <summary>
        /// NvVal never matches here; GetCpValueFileBinary handles it through the NCI value sections
        /// instead.
        /// </summary>
        private static Boolean FileTypeEquals(ValueFileType vft, ConfigFileType cft)
        {
            return (vft == ValueFileType.CpReadOnly && cft == ConfigFileType.ValueFile2)
                || (vft == ValueFileType.CpReadWrite && cft == ConfigFileType.ValueFile1);
        }
        #endregion
    }
}
