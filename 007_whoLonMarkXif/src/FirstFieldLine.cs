/*
 * Defines the layout of a space-separated row of 43 numeric columns describing a device's domains,
 * tables, buffers and network-management settings. The constructor appends the fields in column
 * order to the inherited Fields list, tagging later columns with a MinimumVersion, and
 * FieldLine.Parse fills them by position. Each property returns the field at a fixed index, cast
 * with as where it is a BooleanField or EnumField, so the list order and the indexes must change
 * together. Reserved columns at indexes 28 to 31, 35 to 38 and 41 have no property.
 */
using System;
using System.Collections.Generic;

namespace who.LonMark.Xif
{
    public class FirstFieldLine : FieldLine
    {
        public FirstFieldLine()
            : base()
        {
            // Indexes 0 to 14 carry no MinimumVersion and the rest do, from 2.0 up. Version
            // compares the minor part as a number, so 4.400 and 4.401 sort after 4.3. The
            // domain-count entry starts at raw value 2 with Minimum 1 and uses the single-name
            // Field constructor otherwise.
            Fields.AddRange(new Field[] {
                                   new Field("Number of non-ECS domains") { RawValue = 2, Minimum = 1 },
                                   new Field("Number of non-ECS address table entries", 0, 15),
                                   new BooleanField("Handles incoming application messages"),
                                   new Field("Number of static network variable declarations", 0, 4096),
                                   new Field("Number of non-ECS message tags", 0, 15),
                                   new EnumField<BufferCount>("Number of network input buffers"),
                                   new EnumField<BufferCount>("Number of network output buffers"),
                                   new EnumField<BufferCount>("Number of priority network output buffers"),
                                   new EnumField<BufferCount>("Number of priority application output buffers"),
                                   new EnumField<BufferCount>("Number of application output buffers"),
                                   new EnumField<BufferCount>("Number of application input buffers"),
                                   new EnumField<BufferSize>("Network input buffer size"),
                                   new EnumField<BufferSize>("Network output buffer size"),
                                   new EnumField<BufferSize>("Application output buffer size"),
                                   new EnumField<BufferSize>("Application input buffer size"),
                                   new EnumField<ApplicationType>("Application type") {MinimumVersion = new Version(2,0)},
                                   new Field("Size of the network variable configuration table") {MinimumVersion = new Version(2,0)},
                                   new Field("Number of receive transaction buffers") {MinimumVersion = new Version(2,0)},
                                   new Field("Number of network variable alias table entries", 0, 8192) {MinimumVersion = new Version(3,1)},
                                   new BooleanField("Relaxed binding constraints allowed") {MinimumVersion = new Version(3,1)},
                                   new Field("Statistics-relative address references are allowed", 1, 1) {MinimumVersion = new Version(3,1)},
                                   new Field("Maximum size memory block that may be written at a time") {MinimumVersion = new Version(3,1)},
                                   new Field("Maximum number of supported network variables", 0, 4096) {MinimumVersion = new Version(3,2)},
                                   new Field("Minimum network management protocol version number", 0, 0) {MinimumVersion = new Version(4,2)},
                                   new Field("Maximum network management protocol version number", 0, 1) {MinimumVersion = new Version(4,2)},
                                   new EnumField<BindingConstraintLevel>("Binding constraint level", 1) {MinimumVersion = new Version(4,2)},
                                   new EnumField<EcsFlag0>("ECS flag 0") {MinimumVersion = new Version(4,2)},
                                   new EnumField<EcsFlag1>("ECS flag 1") {MinimumVersion = new Version(4,401)},
                                   new Field("Reserved", 0 ,0) {MinimumVersion = new Version(4,2)},
                                   new Field("Reserved", 0 ,0) {MinimumVersion = new Version(4,2)},
                                   new Field("Reserved", 0 ,0) {MinimumVersion = new Version(4,2)},
                                   new Field("Reserved", 0 ,0) {MinimumVersion = new Version(4,2)},
                                   new Field("Number of domains") {MinimumVersion = new Version(4,2)},
                                   new Field("Number of address table entries", 0, 15) {MinimumVersion = new Version(4,2)},
                                   new Field("Number of message tags") {MinimumVersion = new Version(4,2)},
                                   new Field("Reserved", 0, 0) {MinimumVersion = new Version(4,2)},
                                   new Field("Reserved", 0, 0) {MinimumVersion = new Version(4,2)},
                                   new Field("Reserved", 0, 0) {MinimumVersion = new Version(4,2)},
                                   new Field("Reserved", 0, 0) {MinimumVersion = new Version(4,2)},
                                   new EnumField<NetworkManagementVersionNumber>("Network management version number", 1) {MinimumVersion = new Version(4,3)},
                                   new EnumField<NetworkManagementCapabilities>("Network management capabilities") {MinimumVersion = new Version(4,3)},
                                   new Field("Reserved", 0, 0) {MinimumVersion = new Version(4,400)},
                                   new Field("Number of supported dynamic functional blocks") {MinimumVersion = new Version(4,401)},
                               });
        }

        /// <summary>
        /// Index 0, initialised to raw value 2.
        /// </summary>
        public Field NonEcsDomainCount
        {
            get { return Fields[0]; }
        }

        /// <summary>
        /// Index 1, bounded 0 to 15, the same range as AddressTableEntries at index 33.
        /// </summary>
        public Field NonEcsAddressTableEntries
        {
            get { return Fields[1]; }
        }

        /// <summary>
        /// Index 2; null if that slot stops holding a BooleanField.
        /// </summary>
        public BooleanField HandleIncomingApplicationMessages
        {
            get { return Fields[2] as BooleanField; }
        }

        /// <summary>
        /// Index 3, bounded 0 to 4096.
        /// </summary>
        public Field StaticNvDeclarations
        {
            get { return Fields[3]; }
        }

        /// <summary>
        /// Index 4, bounded 0 to 15.
        /// </summary>
        public Field NonEcsMessageTags
        {
            get { return Fields[4]; }
        }

        /// <summary>
        /// Indexes 5 to 10 are the six BufferCount columns, in the same order as these six
        /// properties.
        /// </summary>
        public EnumField<BufferCount> NetworkInputBuffers
        {
            get { return Fields[5] as EnumField<BufferCount>; }
        }

        public EnumField<BufferCount> NetworkOutputBuffers
        {
            get { return Fields[6] as EnumField<BufferCount>; }
        }

        public EnumField<BufferCount> PriorityNetworkOutputBuffers
        {
            get { return Fields[7] as EnumField<BufferCount>; }
        }

        public EnumField<BufferCount> PriorityApplicationOutputBuffers
        {
            get { return Fields[8] as EnumField<BufferCount>; }
        }

        public EnumField<BufferCount> ApplicationOutputBuffers
        {
            get { return Fields[9] as EnumField<BufferCount>; }
        }

        public EnumField<BufferCount> ApplicationInputBuffers
        {
            get { return Fields[10] as EnumField<BufferCount>; }
        }

        /// <summary>
        /// Indexes 11 to 14 are the four BufferSize columns; their bounds come from the BufferSize
        /// values.
        /// </summary>
        public EnumField<BufferSize> NetworkInputBufferSize
        {
            get { return Fields[11] as EnumField<BufferSize>; }
        }

        public EnumField<BufferSize> NetworkOutputBufferSize
        {
            get { return Fields[12] as EnumField<BufferSize>; }
        }

        public EnumField<BufferSize> ApplicationOutputBufferSize
        {
            get { return Fields[13] as EnumField<BufferSize>; }
        }

        public EnumField<BufferSize> ApplicationInputBufferSize
        {
            get { return Fields[14] as EnumField<BufferSize>; }
        }

        /// <summary>
        /// Index 15, first of the three columns tagged 2.0.
        /// </summary>
        public EnumField<ApplicationType> ApplicationType
        {
            get { return Fields[15] as EnumField<ApplicationType>; }
        }

        public Field NvConfigurationTableSize
        {
            get { return Fields[16]; }
        }

        public Field ReceiveTransactionBuffers
        {
            get { return Fields[17]; }
        }

        /// <summary>
        /// Index 18, bounded 0 to 8192 and tagged 3.1 like indexes 19 to 21.
        /// </summary>
        public Field NvAliasTableEntries
        {
            get { return Fields[18]; }
        }

        public BooleanField AllowRelaxedBindingConstraints
        {
            get { return Fields[19] as BooleanField; }
        }

        /// <summary>
        /// Index 20 is a plain Field bounded 1 to 1, not a BooleanField.
        /// </summary>
        public Field AllowStatisticsRelativeAddressReferences
        {
            get { return Fields[20]; }
        }

        public Field MaxSimultaneousWriteMemoryBlockSize
        {
            get { return Fields[21]; }
        }

        /// <summary>
        /// Index 22, the only column tagged 3.2, bounded 0 to 4096.
        /// </summary>
        public Field MaximumNetworkVariables
        {
            get { return Fields[22]; }
        }

        /// <summary>
        /// Index 23 is bounded 0 to 0 and index 24 below it 0 to 1.
        /// </summary>
        public Field MinimumProtocolVersionNumber
        {
            get { return Fields[23]; }
        }

        public Field MaximumProtocolVersionNumber
        {
            get { return Fields[24]; }
        }

        /// <summary>
        /// Index 25; the floor of 1 passed to EnumField makes the lower bound 1 unless
        /// BindingConstraintLevel declares a smaller value.
        /// </summary>
        public EnumField<BindingConstraintLevel> BindingConstraintLevel
        {
            get { return Fields[25] as EnumField<BindingConstraintLevel>; }
        }

        public EnumField<EcsFlag0> EcsFlags0
        {
            get { return Fields[26] as EnumField<EcsFlag0>; }
        }

        /// <summary>
        /// Index 27 is tagged 4.401, higher than the 4.2 columns on both sides of it.
        /// </summary>
        public EnumField<EcsFlag1> EcsFlags1
        {
            get { return Fields[27] as EnumField<EcsFlag1>; }
        }

        /// <summary>
        /// Index 32 follows the reserved columns 28 to 31.
        /// </summary>
        public Field Domains
        {
            get { return Fields[32]; }
        }

        public Field AddressTableEntries
        {
            get { return Fields[33]; }
        }

        public Field MessageTags
        {
            get { return Fields[34]; }
        }

        /// <summary>
        /// Index 39 follows reserved columns 35 to 38; like index 25, its lower bound starts at 1.
        /// </summary>
        public EnumField<NetworkManagementVersionNumber> NetworkManagementVersion
        {
            get { return Fields[39] as EnumField<NetworkManagementVersionNumber>; }
        }

        public EnumField<NetworkManagementCapabilities> NetworkManagementCapabilities
        {
            get { return Fields[40] as EnumField<NetworkManagementCapabilities>; }
        }

        /// <summary>
        /// Index 42 follows reserved index 41 and is the last column.
        /// </summary>
        public Field SupportedDynamicFunctionBlocks
        {
            get { return Fields[42]; }
        }

    }
}
