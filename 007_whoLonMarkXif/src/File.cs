/*
 * Loads and writes a whole XIF file as an ordered list of sections, the first of which is the
 * header. Load reads every line into memory and lets the header read from the start, comments
 * included. It then removes comment lines and scans what remains, creating a section for each
 * known keyword and letting that section read its own lines. Blank lines and unknown keywords are
 * skipped one line at a time. Write emits the sections in list order, and the typed properties
 * filter the list lazily by runtime type.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace who.LonMark.Xif
{
    public class File
    {
        public File()
        {
            // Header reads Sections[0], so the header section must stay first.
            Sections = new List<Section>() { new HeaderSection() }; // All XIF files must start with a file header section.
        }

        public string FileName { get { return Header.FileLine.FileName; } set { Header.FileLine.FileName = value; } }

        /// <summary>
        /// A comment is any line whose first non-blank character is "#".
        /// </summary>
        private static Predicate<string> isCommentLine = s => s.Trim().StartsWith("#");

        public static File Load(StreamReader stream)
        {
            File file = new File();
            // Read the entire file into a list of strings:
            List<string> lines = new List<string>();
            string line;
            while ((line = stream.ReadLine()) != null)
            {
                lines.Add(line);
            }

            // Read in file header:
            int index = 0;
            // At this point Sections holds only the header, so this reads just the header lines,
            // with comment lines still in place.
            foreach (Section section in file.Sections)
            {
                section.Read(lines, ref index);
            }

            // Remove all comments (lines that start with #)
            int commentsBeforeIndex = lines.GetRange(0, Math.Min(index, lines.Count)).FindAll(isCommentLine).Count;
            lines.RemoveAll(isCommentLine);
            index -= commentsBeforeIndex;
            while (index < lines.Count)
            {
                if (!IsContentLine(lines[index]))
                {
                    index++;
                    continue;
                }
                // The keyword is the text before the first space, or the whole line, as in the
                // "NVVAL" line that starts a value section.
                int space = lines[index].IndexOf(' ');
                if (space < 0)
                {
                    space = lines[index].Length;
                }
                Section section = null;
                // The "NVVAL" keyword creates value sections when loading.
                switch (lines[index].Substring(0, space))
                {
                    case NvSection.Start:
                        section = new NvSection();
                        break;
                    case TagSection.Start:
                        section = new TagSection();
                        break;
                    case ConfigFileSection.Start:
                        section = new ConfigFileSection();
                        break;
                    case NciValueSection.Start:
                        section = new NciValueSection();
                        break;
                }
                // Each section's Read must move index forward, because this loop only advances
                // through Read or the skip below.
                if (section != null)
                {
                    section.Read(lines, ref index);
                    file.Sections.Add(section);
                }
                else
                {
                    // A line with an unknown keyword is skipped on its own, and scanning resumes
                    // with the next line.
                    index++;
                }
            }
            return file;
        }

        private static bool IsContentLine(string line)
        {
            return !line.StartsWith("#") && line.Trim().Length > 0;
        }

        public static File Load(string fileName)
        {
            // The reader is disposed when loading finishes, even if parsing throws.
            using (StreamReader reader = System.IO.File.OpenText(fileName))
            {
                return Load(reader);
            }
        }

        public void Write(string fileName)
        {
            // CreateText creates the file or overwrites an existing one.
            using (StreamWriter stream = System.IO.File.CreateText(fileName))
            {
                Write(stream);
            }
        }

        private void Write(StreamWriter stream)
        {
            foreach (Section section in Sections)
            {
                section.Write(stream);
            }
        }

        public List<Section> Sections { get; set; }

        /// <summary>
        /// Sections are yielded in file order and the list is re-examined on each enumeration;
        /// TagSections, ConfigFileSections and NciValueSections below work the same way.
        /// </summary>
        public IEnumerable<NvSection> NvSections
        {
            get
            {
                foreach (Section section in Sections)
                {
                    if (section is NvSection)
                    {
                        yield return section as NvSection;
                    }
                }
            }
        }

        public IEnumerable<TagSection> TagSections
        {
            get
            {
                foreach (Section section in Sections)
                {
                    if (section is TagSection)
                    {
                        yield return section as TagSection;
                    }
                }
            }
        }

        public IEnumerable<ConfigFileSection> ConfigFileSections
        {
            get
            {
                foreach (Section section in Sections)
                {
                    if (section is ConfigFileSection)
                    {
                        yield return section as ConfigFileSection;
                    }
                }
            }
        }

        public IEnumerable<NciValueSection> NciValueSections
        {
            get
            {
                foreach (Section section in Sections)
                {
                    if (section is NciValueSection)
                    {
                        yield return section as NciValueSection;
                    }
                }
            }
        }

        /// <summary>
        /// Gives null if Sections[0] has been replaced with something other than a HeaderSection,
        /// since the Sections list is publicly settable.
        /// </summary>
        public HeaderSection Header { get { return Sections[0] as HeaderSection; } }

    }
}
