/*
 * Defines the fixed sequence of thirteen lines that makes up an XIF file header, from the file
 * line through the device self-documentation line and a closing blank line. Section.Read reads
 * these lines in list order, so the list order must match the order in the file. The properties
 * fetch lines by fixed index and skip the blank and asterisk lines at positions 3, 10 and 12, so
 * inserting or removing a line would shift every property that follows it.
 */
namespace who.LonMark.Xif
{
    public class HeaderSection : Section
    {
        public HeaderSection()
        {
            Lines.AddRange(new Line[]
            {
                new FileLine(),
                new CopyrightLine(),
                new OptionalCopyrightLine(),
                new BlankLine(),
                new ProgIdLine(), // Programmer's ID
                new FirstFieldLine(),
                new NeuronProcessorConfigurationLine(),
                new ChannelParameterLine(),
                new TransceiverParameterLine(),
                new TimingFieldLine(),
                new AsteriskLine(),
                new DeviceSelfDocumentationLine(),
                new BlankLine(),
            });
        }

        public FileLine FileLine { get { return Lines[0] as FileLine; } }
        public CopyrightLine CopyrightLine { get { return Lines[1] as CopyrightLine; } }
        public OptionalCopyrightLine OptionalCopyrightLine { get { return Lines[2] as OptionalCopyrightLine; } }
        public ProgIdLine ProgIdLine { get { return Lines[4] as ProgIdLine; } }
        public FirstFieldLine FirstFieldLine { get { return Lines[5] as FirstFieldLine; } }
        public NeuronProcessorConfigurationLine NeuronProcessorConfigurationLine { get { return Lines[6] as NeuronProcessorConfigurationLine; } }
        public ChannelParameterLine ChannelParameterLine { get { return Lines[7] as ChannelParameterLine; } }
        public TransceiverParameterLine TransceiverParameterLine { get { return Lines[8] as TransceiverParameterLine; } }
        public TimingFieldLine TimingFieldLine { get { return Lines[9] as TimingFieldLine; } }
        /// <summary>
        /// The property name differs from its type. It returns the device self-documentation line
        /// at position 11, just after the asterisk line.
        /// </summary>
        public DeviceSelfDocumentationLine SelfDocumentationLine { get { return Lines[11] as DeviceSelfDocumentationLine; } }

        /// <summary>
        /// The name is constant, unlike other sections, which take their names from their own
        /// lines.
        /// </summary>
        public override string Name { get { return "File header"; } }
    }
}
