/*
 * Defines a space-separated row of fifteen timing columns, each tagged with a minimum version of
 * 3.0. The constructor appends them to the inherited Fields list in column order, and
 * FieldLine.Parse assigns tokens by position, so each property's fixed index depends on that
 * order. Eight delay and timing values come first, then a boolean raw-data override flag, a raw
 * data block rate and five raw values bounded 0 to 255.
 */
using System;
using System.Collections.Generic;

namespace who.LonMark.Xif
{
    public class TimingFieldLine : FieldLine
    {
        public TimingFieldLine()
        {
            // Entries 10 to 14 are the only ones given explicit bounds, 0 to 255, the range of one
            // byte each.
            Fields.AddRange(new Field[] {
                                   new Field("Receive start delay") {MinimumVersion = new Version(3,0)},
                                   new Field("Receive end delay") {MinimumVersion = new Version(3,0)},
                                   new Field("Indeterminate time") {MinimumVersion = new Version(3,0)},
                                   new Field("Minimum interpacket time") {MinimumVersion = new Version(3,0)},
                                   new Field("Preamble length") {MinimumVersion = new Version(3,0)},
                                   new Field("Turnaround time (microseconds)") {MinimumVersion = new Version(3,0)},
                                   new Field("Missed preamble time") {MinimumVersion = new Version(3,0)},
                                   new Field("Packet qualification time") {MinimumVersion = new Version(3,0)},
                                   new BooleanField("Raw data overrides timing values") {MinimumVersion = new Version(3,0)},
                                   new Field("Raw data block rate") {MinimumVersion = new Version(3,0)},
                                   new Field("Raw data for communication parameters 1", 0, 255) {MinimumVersion = new Version(3,0)},
                                   new Field("Raw data for communication parameters 2", 0, 255) {MinimumVersion = new Version(3,0)},
                                   new Field("Raw data for communication parameters 3", 0, 255) {MinimumVersion = new Version(3,0)},
                                   new Field("Raw data for communication parameters 4", 0, 255) {MinimumVersion = new Version(3,0)},
                                   new Field("Raw data for communication parameters 5", 0, 255) {MinimumVersion = new Version(3,0)},
                               });
        }

        /// <summary>
        /// Indexes 0 to 7 are plain fields with no explicit bounds.
        /// </summary>
        public Field ReceiveStartDelay { get { return Fields[0]; } }
        public Field ReceiveEndDelay { get { return Fields[1]; } }
        public Field IndeterminateTime { get { return Fields[2]; } }
        public Field MinimumInterpacketTime { get { return Fields[3]; } }
        public Field PreambleLength { get { return Fields[4]; } }
        public Field TurnaroundTime { get { return Fields[5]; } }
        public Field MissedPreambleTime { get { return Fields[6]; } }
        public Field PacketQualificationTime { get { return Fields[7]; } }
        /// <summary>
        /// Index 8 is cast with as and yields null if that slot ever holds a non-boolean field.
        /// </summary>
        public BooleanField RawOverridesTiming { get { return Fields[8] as BooleanField; } }
        public Field RawDataBlockRate { get { return Fields[9]; } }
        /// <summary>
        /// RawData1 to RawData5 map to indexes 10 to 14 in order, so RawDataN reads Fields[N+9].
        /// </summary>
        public Field RawData1 { get { return Fields[10]; } }
        public Field RawData2 { get { return Fields[11]; } }
        public Field RawData3 { get { return Fields[12]; } }
        public Field RawData4 { get { return Fields[13]; } }
        public Field RawData5 { get { return Fields[14]; } }
    }
}
