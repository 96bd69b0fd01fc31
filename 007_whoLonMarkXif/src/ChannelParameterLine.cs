/*
 * Describes one space-separated row of ten channel settings, each tagged with a minimum version of
 * 3.0. The constructor fills the inherited Fields list in a fixed order, and FieldLine.Parse
 * assigns tokens to fields by position, so the typed properties below read fixed indexes.
 * Properties for boolean and enum columns cast with as and return null if the slot holds another
 * field type.
 */
using System;
using System.Collections.Generic;

namespace who.LonMark.Xif
{
    public class ChannelParameterLine : FieldLine
    {
        public ChannelParameterLine()
        {
            // Order here is the column order; inserting or moving an entry shifts every index the
            // properties below use. The third entry is built with bounds 1 and 1.
            Fields.AddRange(new Field[] {
                                   new BooleanField("Standard transceiver type is used") {MinimumVersion = new Version(3,0)},
                                   new EnumField<TransceiverId>("Standard transceiver type ID") {MinimumVersion = new Version(3,0) },
                                   new Field("Reserved", 1, 1) {MinimumVersion = new Version(3,0)},
                                   new EnumField<TransceiverInterfaceType>("Transceiver interface type") {MinimumVersion = new Version(3,0)},
                                   new EnumField<TransceiverInterfaceRate>("Transceiver interface rate") {MinimumVersion = new Version(3,0)},
                                   new Field("Number of priority slots", 0, 127) {MinimumVersion = new Version(3,0)},
                                   new Field("Minimum clock rate") {MinimumVersion = new Version(3,0)},
                                   new Field("Average packet size") {MinimumVersion = new Version(3,0)},
                                   new Field("Protocol processor oscillator accuracy") {MinimumVersion = new Version(3,0)},
                                   new Field("Protocol processor oscillator wakeup time") {MinimumVersion = new Version(3,0)},
                               });
        }

        /// <summary>
        /// Index 2, the reserved entry, has no property.
        /// </summary>
        public BooleanField UseStandardTransceiver { get { return Fields[0] as BooleanField; } }
        public EnumField<TransceiverId> StandardTransceiverId { get { return Fields[1] as EnumField<TransceiverId>; } }
        public EnumField<TransceiverInterfaceType> TransceiverInterfaceType { get { return Fields[3] as EnumField<TransceiverInterfaceType>; } } 
        public EnumField<TransceiverInterfaceRate> TransceiverInterfaceRate { get { return Fields[4] as EnumField<TransceiverInterfaceRate>; } }
        /// <summary>
        /// Indexes 5 to 9 are plain Field entries; only the priority-slot count has explicit
        /// bounds, 0 to 127.
        /// </summary>
        public Field PrioritySlots { get { return Fields[5]; } }
        public Field MinimumClockRate { get { return Fields[6]; } }
        public Field AveragePacketSize { get { return Fields[7]; } }
        public Field OscillatorAccuracy { get { return Fields[8]; } }
        public Field OscillatorWakeupTime { get { return Fields[9]; } }
    }
}
