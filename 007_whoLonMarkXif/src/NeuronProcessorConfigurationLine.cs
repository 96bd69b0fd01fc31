/*
 * Defines a space-separated row of fourteen columns describing the processor model, clock rate,
 * firmware revision, memory sizes and table entry sizes. The constructor appends them in column
 * order to the inherited Fields list, and FieldLine.Parse fills them by position. Each property
 * reads a fixed index, so reordering entries means updating the indexes too. The first two columns
 * carry no MinimumVersion; the rest are tagged from 3.0 up to 4.4.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace who.LonMark.Xif
{
    public class NeuronProcessorConfigurationLine : FieldLine
    {
        public NeuronProcessorConfigurationLine()
        {
            // The clock-rate enum's lower bound starts at 1 and drops below only if that enum
            // declares a smaller value; the model enum's bound starts at 0.
            Fields.AddRange(new Field[] {
                                   new EnumField<ProtocolProcessorModel>("Protocol processor model"),
                                   new EnumField<ProtocolProcessorClockRate>("Protocol processor clock rate", 1),
                                   new Field("System firmware major revision number") {MinimumVersion = new Version(3,0)},
                                   new Field("Receive transaction block size") {MinimumVersion = new Version(3,0)},
                                   new Field("Transaction control block size") {MinimumVersion = new Version(3,0)},
                                   new Field("Number of bytes of on-chip RAM") {MinimumVersion = new Version(3,0)},
                                   new Field("Number of bytes of off-chip RAM") {MinimumVersion = new Version(3,0)},
                                   new Field("Domain table entry size") {MinimumVersion = new Version(3,0)},
                                   new Field("Address table entry size") {MinimumVersion = new Version(3,0)},
                                   new Field("Network variable configuration table entry size") {MinimumVersion = new Version(3,0)},
                                   new Field("Number of bytes from the beginning of the domain area up to the first byte of user code in EEPROM") {MinimumVersion = new Version(3,0)},
                                   new Field("Network variable alias table entry size") {MinimumVersion = new Version(3,1)},
                                   new EnumField<BaseClockRateFactor>("Base clock rate factor") {MinimumVersion = new Version(4,4)},
                                   new BooleanField("LNS Credit Indicator") {MinimumVersion = new Version(4,4)},
                               });
        }

        /// <summary>
        /// Enum and boolean properties cast with as and give null if the slot holds another field
        /// type.
        /// </summary>
        public EnumField<ProtocolProcessorModel> ProtocolProcessorModel { get { return Fields[0] as EnumField<ProtocolProcessorModel>; } }

        public EnumField<ProtocolProcessorClockRate> ProtocolProcessorClockRate { get { return Fields[1] as EnumField<ProtocolProcessorClockRate>; } }

        /// <summary>
        /// Indexes 2 to 10 are plain numeric fields tagged 3.0, with no explicit bounds.
        /// </summary>
        public Field FirmwareRevision { get { return Fields[2]; } }
        public Field ReceiveTransactionBlockSize { get { return Fields[3]; } }
        public Field TransactionControlBlockSize { get { return Fields[4]; } }
        public Field OnChipRamSize { get { return Fields[5]; } }
        public Field OffChipRamSize { get { return Fields[6]; } }
        public Field DomainTableEntrySize { get { return Fields[7]; } }
        public Field AddressTableEntrySize { get { return Fields[8]; } }
        public Field NvConfigurationTableEntrySize { get { return Fields[9]; } }
        public Field UserCodeEepromOffset { get { return Fields[10]; } }
        /// <summary>
        /// Index 11 is the only column tagged 3.1.
        /// </summary>
        public Field NvAliasTableEntrySize { get { return Fields[11]; } }
        /// <summary>
        /// Indexes 12 and 13 are tagged 4.4; since minor parts compare as numbers, 4.4 sorts after
        /// 4.3.
        /// </summary>
        public EnumField<BaseClockRateFactor> BaseClockRateFactor { get { return Fields[12] as EnumField<BaseClockRateFactor>; } }
        public BooleanField LnsCreditIndicator { get { return Fields[13] as BooleanField; } }
    }
}
