/*
 * Defines a space-separated row of twelve transceiver columns, each tagged with minimum version
 * 3.0: two bit rates, a preamble-control flag, a wakeup-pin direction, an override flag and seven
 * general-purpose data values. Fields are appended to the inherited list in column order and
 * filled by position in FieldLine.Parse, so each property reads a fixed index that must move with
 * any reordering.
 */
using System;
using System.Collections.Generic;

namespace who.LonMark.Xif
{
    public class TransceiverParameterLine : FieldLine
    {
        public TransceiverParameterLine()
        {
            // The only bounds here are those EnumField derives from the WakeupPinDirection values
            // and BooleanField's 0 to 1.
            Fields.AddRange(new Field[] {
                                   new Field("Channel bit rate") {MinimumVersion = new Version(3,0)},
                                   new Field("Special purpose mode alternate channel bit rate") {MinimumVersion = new Version(3,0)},
                                   new BooleanField("Special purpose mode transceiver controls the preamble") {MinimumVersion = new Version(3,0)},
                                   new EnumField<WakeupPinDirection>("Special purpose mode wakeup pin direction") {MinimumVersion = new Version(3,0)},
                                   new BooleanField("Device can override general purpose data used for special purpose mode") {MinimumVersion = new Version(3,0)},
                                   new Field("General purpose data used for special purpose mode 1") {MinimumVersion = new Version(3,0)},
                                   new Field("General purpose data used for special purpose mode 2") {MinimumVersion = new Version(3,0)},
                                   new Field("General purpose data used for special purpose mode 3") {MinimumVersion = new Version(3,0)},
                                   new Field("General purpose data used for special purpose mode 4") {MinimumVersion = new Version(3,0)},
                                   new Field("General purpose data used for special purpose mode 5") {MinimumVersion = new Version(3,0)},
                                   new Field("General purpose data used for special purpose mode 6") {MinimumVersion = new Version(3,0)},
                                   new Field("General purpose data used for special purpose mode 7") {MinimumVersion = new Version(3,0)},
                               }); 
        }

        /// <summary>
        /// Indexes 0 and 1 are the two bit rates, with no explicit bounds.
        /// </summary>
        public Field ChannelBitRate { get { return Fields[0]; } }
        public Field AlternateChannelBitRate { get { return Fields[1]; } }
        /// <summary>
        /// Indexes 2 to 4 are cast with as and yield null if the slot holds another field type.
        /// </summary>
        public BooleanField TransceiverControlsPreamble { get { return Fields[2] as BooleanField; } }
        public EnumField<WakeupPinDirection> WakeupPinDirection { get { return Fields[3] as EnumField<WakeupPinDirection>; } }
        public BooleanField CanOverrideGeneralData { get { return Fields[4] as BooleanField; } }
        /// <summary>
        /// GeneralPurposeDataN reads Fields[N+4], so data 1 is index 5 and data 7 is index 11.
        /// </summary>
        public Field GeneralPurposeData1 { get { return Fields[5]; } }
        public Field GeneralPurposeData2 { get { return Fields[6]; } }
        public Field GeneralPurposeData3 { get { return Fields[7]; } }
        public Field GeneralPurposeData4 { get { return Fields[8]; } }
        public Field GeneralPurposeData5 { get { return Fields[9]; } }
        public Field GeneralPurposeData6 { get { return Fields[10]; } }
        public Field GeneralPurposeData7 { get { return Fields[11]; } }
    }
}
