/*
 * Represents a value section: an "NVVAL" header line followed by content lines. It reads them the
 * same way as configuration-file sections, taking every following non-blank line until a blank
 * line or the end of input. Writing uses the base Section.Write, so unlike ConfigFileSection no
 * blank line is added after it.
 */
namespace who.LonMark.Xif
{
    public class NciValueSection : Section
    {
        public const string Start = "NVVAL";

        public override string Name { get { return "Value"; } }

        public NciValueSection()
        {
            Lines.Add(new NciValueHeaderLine());
        }

        public override void Read(System.Collections.Generic.IList<string> lines, ref int index)
        {
            base.Read(lines, ref index);
            while (index < lines.Count && lines[index].Trim().Length > 0)
            {
                ConfigFileContentLine line = new ConfigFileContentLine() { RawValue = lines[index] };
                line.Parse(lines[index]);
                Lines.Add(line);
                index++;
            }
        }
    }
}
