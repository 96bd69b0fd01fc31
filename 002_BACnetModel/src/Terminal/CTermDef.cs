using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace BACnetModel.Terminal
{
    /// <summary>
    /// One kind of IO terminal (clamp), a line of terminal.csv: its article number and the number
    /// of channels of each IO type.
    /// </summary>
    public class CTermDef
    {
        /// <summary>The IO types of a terminal channel; the order is the column order of terminal.csv.</summary>
        public enum E_TERM_IO_TYPE
        {
            AI = 0,
            AO = 1,
            BI = 2,
            BO = 3
        }

        private string m_articleNumber;
        private string m_description;
        private uint[] m_ioCount = new uint[4];

        public CTermDef(string articleNumber, string description, uint ai, uint ao, uint bi, uint bo)
        {
            m_articleNumber = articleNumber;
            m_description = description;
            m_ioCount[(int)E_TERM_IO_TYPE.AI] = ai;
            m_ioCount[(int)E_TERM_IO_TYPE.AO] = ao;
            m_ioCount[(int)E_TERM_IO_TYPE.BI] = bi;
            m_ioCount[(int)E_TERM_IO_TYPE.BO] = bo;
        }

        public string ArticleNumber { get { return m_articleNumber; } }
        public string Description { get { return m_description; } }

        public uint GetIOCount(E_TERM_IO_TYPE type)
        {
            return m_ioCount[(int)type];
        }

        /// <summary>The IO type of a BACnet object type, or null when it has none.</summary>
        public static E_TERM_IO_TYPE? IOTypeOf(E_OBJS objType)
        {
            switch (objType)
            {
                case E_OBJS.ANALOG_INPUT: return E_TERM_IO_TYPE.AI;
                case E_OBJS.ANALOG_OUTPUT: return E_TERM_IO_TYPE.AO;
                case E_OBJS.BINARY_INPUT: return E_TERM_IO_TYPE.BI;
                case E_OBJS.BINARY_OUTPUT: return E_TERM_IO_TYPE.BO;
                default: return null;
            }
        }
    }

    /// <summary>The terminal definitions read from terminal.csv, by article number.</summary>
    public class CTermDefDB : IEnumerable<CTermDef>
    {
        private Dictionary<string, CTermDef> m_defs = new Dictionary<string, CTermDef>();

        public void Add(CTermDef def)
        {
            m_defs[def.ArticleNumber] = def;
        }

        /// <summary>The definition of an article number, or null.</summary>
        public CTermDef Find(string articleNumber)
        {
            CTermDef def;
            return m_defs.TryGetValue(articleNumber, out def) ? def : null;
        }

        public int Count { get { return m_defs.Count; } }

        public IEnumerator<CTermDef> GetEnumerator() { return m_defs.Values.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// Reads terminal.csv: one terminal a line, "article number,description,AI,AO,BI,BO"; empty
    /// lines and lines starting with '#' are skipped.
    /// </summary>
    public static class CTermDefParser
    {
        public static CTermDefDB Parse(string fileName)
        {
            if (!File.Exists(fileName))
            {
                CTermUtil.ThrowError("TermFileNotFound", fileName);
            }
            CTermDefDB db = new CTermDefDB();
            int lineNr = 0;
            foreach (string rawLine in File.ReadAllLines(fileName))
            {
                lineNr++;
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] cols = line.Split(CTermConstraint.CSVColSepChar);
                if (cols.Length < CTermConstraint.MinCSVCols + 1)
                {
                    CTermUtil.ThrowError("TermCsvColumns", fileName, lineNr);
                }
                uint[] counts = new uint[CTermConstraint.NumIOTypes];
                for (int i = 0; i < counts.Length; i++)
                {
                    if (!uint.TryParse(cols[i + 2].Trim(), out counts[i]) || counts[i] > CTermConstraint.MaxIONum)
                    {
                        CTermUtil.ThrowError("TermCsvNumber", fileName, lineNr, cols[i + 2]);
                    }
                }
                db.Add(new CTermDef(cols[0].Trim(), cols[1].Trim(), counts[0], counts[1], counts[2], counts[3]));
            }
            return db;
        }
    }

    /// <summary>One IO channel of a terminal of the device, with the EDE row linked to it, if any.</summary>
    public class CTermIOInfo
    {
        private CTermDef.E_TERM_IO_TYPE m_ioType;
        private uint m_termPos;
        private uint m_ioNum;
        private uint m_hwInstNum;
        private string m_vsa;
        private uint m_lineNumber;

        public CTermIOInfo(CTermDef.E_TERM_IO_TYPE ioType, uint termPos, uint ioNum)
        {
            m_ioType = ioType;
            m_termPos = termPos;
            m_ioNum = ioNum;
        }

        public CTermDef.E_TERM_IO_TYPE IOType { get { return m_ioType; } }
        public uint TerminalPosition { get { return m_termPos; } }
        public uint IONumber { get { return m_ioNum; } }

        /// <summary>Hardware instance number: the channel's number among all channels of its IO type.</summary>
        public uint HWInstNum
        {
            get { return m_hwInstNum; }
            internal set { m_hwInstNum = value; }
        }

        /// <summary>The vendor specific address of the linked EDE row; null when none is linked.</summary>
        public string VendorSpecificAddress { get { return m_vsa; } }

        public uint LineNumber { get { return m_lineNumber; } }

        internal void Link(string vsa, uint lineNumber)
        {
            m_vsa = vsa;
            m_lineNumber = lineNumber;
        }
    }

    /// <summary>
    /// The IO channels of one device, built from the vendor specific addresses of its EDE rows
    /// ("article_position_ionumber", e.g. "750-430_1_0"). Each terminal an address names brings all
    /// its channels; enumeration goes by terminal position, then IO type, then IO number, and the
    /// hardware instance numbers of each IO type follow on without gaps in that order.
    /// </summary>
    public class CTermIOSet : IEnumerable<CTermIOInfo>
    {
        private CTermDefDB m_db;
        private string m_edeFileName;
        private SortedDictionary<uint, CTermDef> m_terminals = new SortedDictionary<uint, CTermDef>();
        private List<CTermIOInfo> m_infos = new List<CTermIOInfo>();

        public CTermIOSet(CTermDefDB db, string edeFileName)
        {
            m_db = db;
            m_edeFileName = edeFileName;
        }

        /// <summary>Links the channel a vendor specific address names to an EDE row of the given object type.</summary>
        public void Add(E_OBJS? objType, string vsa, uint lineNumber)
        {
            string[] fields = vsa.Split(CTermConstraint.VSASepAry);
            if (fields.Length < CTermConstraint.MinVSAFields)
            {
                CTermUtil.ThrowError("TermVsaFields", vsa, lineNumber, m_edeFileName);
            }
            string article = string.Join(CTermConstraint.VSASepChar.ToString(), fields, 0, fields.Length - 2);
            uint pos, ioNum;
            CTermDef def = m_db.Find(article);
            if (def == null)
            {
                CTermUtil.ThrowError("TermUnknownArticle", article, lineNumber, m_edeFileName);
            }
            if (!uint.TryParse(fields[fields.Length - 2], out pos) || pos < CTermConstraint.MinTermPos || pos > CTermConstraint.MaxTermPos)
            {
                CTermUtil.ThrowError("TermPosition", vsa, lineNumber, m_edeFileName);
            }
            CTermDef.E_TERM_IO_TYPE? ioType = objType.HasValue ? CTermDef.IOTypeOf(objType.Value) : null;
            if (!ioType.HasValue)
            {
                CTermUtil.ThrowError("TermIOType", vsa, lineNumber, m_edeFileName);
            }
            if (!uint.TryParse(fields[fields.Length - 1], out ioNum) || ioNum < CTermConstraint.MinIONum || ioNum >= def.GetIOCount(ioType.Value))
            {
                CTermUtil.ThrowError("TermIONumber", vsa, lineNumber, m_edeFileName);
            }
            CTermDef placed;
            if (m_terminals.TryGetValue(pos, out placed))
            {
                if (placed != def)
                {
                    CTermUtil.ThrowError("TermPositionUsed", vsa, lineNumber, m_edeFileName);
                }
            }
            else
            {
                m_terminals.Add(pos, def);
                Rebuild();
            }
            foreach (CTermIOInfo info in m_infos)
            {
                if (info.TerminalPosition == pos && info.IOType == ioType.Value && info.IONumber == ioNum)
                {
                    if (info.VendorSpecificAddress != null)
                    {
                        CTermUtil.ThrowError("TermIOTwice", vsa, lineNumber, m_edeFileName);
                    }
                    info.Link(vsa, lineNumber);
                }
            }
        }

        /// <summary>Lays out the channels of all terminals anew, keeping the links made so far.</summary>
        private void Rebuild()
        {
            List<CTermIOInfo> old = m_infos;
            m_infos = new List<CTermIOInfo>();
            uint[] next = new uint[CTermConstraint.NumIOTypes];
            foreach (KeyValuePair<uint, CTermDef> term in m_terminals)
            {
                foreach (CTermDef.E_TERM_IO_TYPE type in Enum.GetValues(typeof(CTermDef.E_TERM_IO_TYPE)))
                {
                    for (uint n = 0; n < term.Value.GetIOCount(type); n++)
                    {
                        CTermIOInfo info = new CTermIOInfo(type, term.Key, n);
                        info.HWInstNum = next[(int)type]++;
                        CTermIOInfo was = old.Find(i => i.TerminalPosition == term.Key && i.IOType == type && i.IONumber == n);
                        if (was != null && was.VendorSpecificAddress != null)
                        {
                            info.Link(was.VendorSpecificAddress, was.LineNumber);
                        }
                        m_infos.Add(info);
                    }
                }
            }
        }

        public IEnumerator<CTermIOInfo> GetEnumerator() { return m_infos.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
