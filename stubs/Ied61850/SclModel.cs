// Stand-in for an IEC 61850 server (IED): its server model, read from an SCL (.icd/.cid) file as IEC 61850-6
// describes it and laid out as IEC 61850-8-1 maps it onto MMS (logical device = domain, logical node = named
// variable with one component per functional constraint, data set = named variable list, report and GOOSE
// control blocks under BR/RP/GO). Written from the standards, not from any product.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Ied61850
{
    /// <summary>An MMS variable or component: a structure (BType null), an array (Count > 0) or a basic value.</summary>
    class MmsVar
    {
        public string Name;
        public string BType;
        public List<MmsVar> Kids = new List<MmsVar>();
        public int Count;
        public MmsVar Elem;
        public string Value;
        public List<string> EnumNames;

        public MmsVar(string name, string bType = null, string value = null) { Name = name; BType = bType; Value = value; }

        public MmsVar Find(IEnumerable<string> path)
        {
            MmsVar v = this;
            foreach (string p in path)
            {
                v = v.Kids.FirstOrDefault(k => k.Name == p);
                if (v == null) return null;
            }
            return v;
        }

        public void AddNames(string prefix, List<string> names)
        {
            names.Add(prefix);
            foreach (var k in Kids) k.AddNames(prefix + "$" + k.Name, names);
        }
    }

    class Domain
    {
        public string Name;
        public List<MmsVar> Vars = new List<MmsVar>();
        public SortedDictionary<string, List<string[]>> DataSets = new SortedDictionary<string, List<string[]>>(StringComparer.Ordinal);

        public List<string> VariableNames()
        {
            var names = new List<string>();
            foreach (var v in Vars) v.AddNames(v.Name, names);
            names.Sort(StringComparer.Ordinal);
            return names;
        }

        public MmsVar Find(string item)
        {
            var parts = item.Split('$');
            var v = Vars.FirstOrDefault(x => x.Name == parts[0]);
            return v == null ? null : v.Find(parts.Skip(1));
        }
    }

    class SclModel
    {
        /// <summary>Order of the functional constraints inside a logical node variable.</summary>
        static readonly string[] FcOrder = { "ST", "MX", "CO", "SP", "SV", "CF", "DC", "SG", "SE", "SR", "OR", "BL", "EX", "BR", "RP", "GO", "GS", "MS", "US", "LG" };

        public List<Domain> Domains = new List<Domain>();
        XElement _templates, _scl;
        bool _ed2;

        static IEnumerable<XElement> Els(XElement e, string name) { return e == null ? Enumerable.Empty<XElement>() : e.Elements().Where(x => x.Name.LocalName == name); }
        static XElement El(XElement e, string name) { return Els(e, name).FirstOrDefault(); }
        static string A(XElement e, string name, string def = "") { var a = e == null ? null : e.Attribute(name); return a == null ? def : a.Value; }
        XElement Template(string kind, string id) { return Els(_templates, kind).FirstOrDefault(x => A(x, "id") == id); }

        public static SclModel Load(string file, string iedName = null)
        {
            var m = new SclModel();
            m._scl = XDocument.Load(file).Root;
            m._templates = El(m._scl, "DataTypeTemplates");
            m._ed2 = string.CompareOrdinal(A(m._scl, "version", "2003"), "2007") >= 0;
            var ied = Els(m._scl, "IED").First(x => iedName == null || A(x, "name") == iedName);
            foreach (var ap in Els(ied, "AccessPoint"))
                foreach (var ld in Els(El(ap, "Server"), "LDevice"))
                    m.Domains.Add(m.LoadDomain(A(ied, "name"), A(ap, "name"), ld));
            return m;
        }

        Domain LoadDomain(string iedName, string apName, XElement ld)
        {
            var d = new Domain { Name = A(ld, "ldName", iedName + A(ld, "inst")) };
            foreach (var ln in ld.Elements().Where(x => x.Name.LocalName == "LN0" || x.Name.LocalName == "LN"))
            {
                string lnName = A(ln, "prefix") + A(ln, "lnClass") + A(ln, "inst");
                var lnVar = new MmsVar(lnName);
                var lnType = Template("LNodeType", A(ln, "lnType"));
                foreach (string fc in FcOrder)
                {
                    var fcVar = new MmsVar(fc);
                    foreach (var dobj in Els(lnType, "DO"))
                    {
                        var doi = Els(ln, "DOI").FirstOrDefault(x => A(x, "name") == A(dobj, "name"));
                        var v = DataObject(A(dobj, "name"), A(dobj, "type"), fc, doi);
                        if (v != null) fcVar.Kids.Add(v);
                    }
                    if (fc == "BR" || fc == "RP")
                        foreach (var rc in Els(ln, "ReportControl").Where(x => (A(x, "buffered") == "true") == (fc == "BR")))
                            fcVar.Kids.AddRange(ReportControls(rc, fc == "BR", d.Name, lnName));
                    // Only GOOSE control blocks are built here. GSSE blocks, which IEC 61850-8-1
                    // places under GS, are left out.
                    if (fc == "GO")
                        foreach (var gc in Els(ln, "GSEControl").Where(x => A(x, "type", "GOOSE") == "GOOSE"))
                            fcVar.Kids.Add(GooseControl(gc, iedName, apName, A(ld, "inst"), d.Name, lnName));
                    // LogControl, SettingControl and SampledValueControl elements get no control
                    // block here, while IEC 61850-8-1 places them under LG, SP and MS or US.
                    if (fcVar.Kids.Count > 0) lnVar.Kids.Add(fcVar);
                }
                d.Vars.Add(lnVar);
                foreach (var ds in Els(ln, "DataSet"))
                    d.DataSets[lnName + "$" + A(ds, "name")] = Els(ds, "FCDA").Select(f => new[] {
                        A(ld, "ldName", "") != "" && A(f, "ldInst") == A(ld, "inst") ? d.Name : iedName + A(f, "ldInst"),
                        A(f, "prefix") + A(f, "lnClass") + A(f, "lnInst") + "$" + A(f, "fc") + "$" + A(f, "doName").Replace('.', '$')
                            + (A(f, "daName") == "" ? "" : "$" + A(f, "daName").Replace('.', '$')) }).ToList();
            }
            return d;
        }

        /// <summary>The part of a data object (with its sub data objects) that has attributes of this FC; null when none.</summary>
        MmsVar DataObject(string name, string typeId, string fc, XElement inst)
        {
            var v = new MmsVar(name);
            foreach (var c in Template("DOType", typeId).Elements())
            {
                var ci = inst == null ? null : inst.Elements().FirstOrDefault(x => A(x, "name") == A(c, "name"));
                if (c.Name.LocalName == "SDO")
                {
                    var s = DataObject(A(c, "name"), A(c, "type"), fc, ci);
                    if (s != null) v.Kids.Add(s);
                }
                else if (c.Name.LocalName == "DA" && A(c, "fc") == fc)
                    v.Kids.Add(Attribute(c, ci));
            }
            return v.Kids.Count > 0 ? v : null;
        }

        /// <summary>A DA or BDA, with the value of its DAI (instance) or else of its Val (template).</summary>
        MmsVar Attribute(XElement da, XElement inst)
        {
            int count;
            int.TryParse(A(da, "count", "0"), out count);
            string bType = A(da, "bType");
            MmsVar v;
            if (bType == "Struct")
            {
                v = new MmsVar(A(da, "name"));
                foreach (var bda in Els(Template("DAType", A(da, "type")), "BDA"))
                    v.Kids.Add(Attribute(bda, inst == null ? null : inst.Elements().FirstOrDefault(x => A(x, "name") == A(bda, "name"))));
            }
            else
            {
                var val = El(inst, "Val") ?? El(da, "Val");
                v = new MmsVar(A(da, "name"), bType, val == null ? null : val.Value.Trim());
                if (bType == "Enum")
                    v.EnumNames = Els(Template("EnumType", A(da, "type")), "EnumVal").Select(e => A(e, "ord") + "=" + e.Value.Trim()).ToList();
            }
            if (count <= 0) return v;
            var arr = new MmsVar(v.Name) { Count = count, Elem = v };
            v.Name = "";
            return arr;
        }

        static string Bits(XElement e, params string[] names)
        {
            return string.Concat(names.Select(n => n != null && A(e, n) == "true" ? "1" : "0"));
        }

        /// <summary>Report control blocks: one per instance (name01, name02, ...) when indexed, as IEC 61850-8-1 lays them out.</summary>
        IEnumerable<MmsVar> ReportControls(XElement rc, bool buffered, string domain, string lnName)
        {
            int max;
            if (!int.TryParse(A(El(rc, "RptEnabled"), "max", "1"), out max)) max = 1;
            bool indexed = A(rc, "indexed", "true") == "true";
            var names = indexed ? Enumerable.Range(1, max).Select(i => A(rc, "name") + i.ToString("00")) : new[] { A(rc, "name") };
            var trg = El(rc, "TrgOps");
            var opt = El(rc, "OptFields");
            foreach (string name in names)
            {
                var v = new MmsVar(name);
                string fc = buffered ? "BR" : "RP";
                v.Kids.Add(new MmsVar("RptID", "VisString129", A(rc, "rptID", domain + "/" + lnName + "$" + fc + "$" + name)));
                v.Kids.Add(new MmsVar("RptEna", "BOOLEAN", "false"));
                if (!buffered) v.Kids.Add(new MmsVar("Resv", "BOOLEAN", "false"));
                v.Kids.Add(new MmsVar("DatSet", "VisString129", A(rc, "datSet") == "" ? "" : domain + "/" + lnName + "$" + A(rc, "datSet")));
                v.Kids.Add(new MmsVar("ConfRev", "INT32U", A(rc, "confRev", "0")));
                v.Kids.Add(new MmsVar("OptFlds", "OptFlds", Bits(opt, null, "seqNum", "timeStamp", "reasonCode", "dataSet", "dataRef", "bufOvfl", "entryID", "configRef", "segmentation")));
                v.Kids.Add(new MmsVar("BufTm", "INT32U", A(rc, "bufTime", "0")));
                v.Kids.Add(new MmsVar("SqNum", buffered ? "INT16U" : "INT8U", "0"));
                v.Kids.Add(new MmsVar("TrgOps", "TrgOps", Bits(trg, null, "dchg", "qchg", "dupd", "period", "gi")));
                v.Kids.Add(new MmsVar("IntgPd", "INT32U", A(rc, "intgPd", "0")));
                v.Kids.Add(new MmsVar("GI", "BOOLEAN", "false"));
                if (buffered)
                {
                    v.Kids.Add(new MmsVar("PurgeBuf", "BOOLEAN", "false"));
                    v.Kids.Add(new MmsVar("EntryID", "EntryID", ""));
                    v.Kids.Add(new MmsVar("TimeOfEntry", "EntryTime", ""));
                    if (_ed2) v.Kids.Add(new MmsVar("ResvTms", "INT16", "0"));
                }
                if (_ed2) v.Kids.Add(new MmsVar("Owner", "Octet64", ""));
                yield return v;
            }
        }

        /// <summary>GOOSE control block with its destination address from the Communication section.</summary>
        MmsVar GooseControl(XElement gc, string iedName, string apName, string ldInst, string domain, string lnName)
        {
            var gse = Els(_scl.Descendants().FirstOrDefault(x => x.Name.LocalName == "Communication"), "SubNetwork")
                .SelectMany(s => Els(s, "ConnectedAP")).Where(c => A(c, "iedName") == iedName && A(c, "apName") == apName)
                .SelectMany(c => Els(c, "GSE")).FirstOrDefault(g => A(g, "ldInst") == ldInst && A(g, "cbName") == A(gc, "name"));
            var addr = Els(El(gse, "Address"), "P").ToDictionary(p => A(p, "type"), p => p.Value.Trim());
            Func<string, string, string> P = (k, def) => addr.ContainsKey(k) ? addr[k] : def;
            var v = new MmsVar(A(gc, "name"));
            v.Kids.Add(new MmsVar("GoEna", "BOOLEAN", "false"));
            v.Kids.Add(new MmsVar("GoID", "VisString129", A(gc, "appID", domain + "/" + lnName + "$GO$" + A(gc, "name"))));
            v.Kids.Add(new MmsVar("DatSet", "VisString129", A(gc, "datSet") == "" ? "" : domain + "/" + lnName + "$" + A(gc, "datSet")));
            v.Kids.Add(new MmsVar("ConfRev", "INT32U", A(gc, "confRev", "0")));
            v.Kids.Add(new MmsVar("NdsCom", "BOOLEAN", "false"));
            var dst = new MmsVar("DstAddress");
            dst.Kids.Add(new MmsVar("Addr", "Octet6", P("MAC-Address", "01-0C-CD-01-00-00")));
            dst.Kids.Add(new MmsVar("PRIORITY", "INT8U", P("VLAN-PRIORITY", "4")));
            dst.Kids.Add(new MmsVar("VID", "INT16U", int.Parse(P("VLAN-ID", "0"), NumberStyles.HexNumber).ToString()));
            dst.Kids.Add(new MmsVar("APPID", "INT16U", int.Parse(P("APPID", "0"), NumberStyles.HexNumber).ToString()));
            v.Kids.Add(dst);
            v.Kids.Add(new MmsVar("MinTime", "INT32U", gse == null || El(gse, "MinTime") == null ? "0" : El(gse, "MinTime").Value.Trim()));
            v.Kids.Add(new MmsVar("MaxTime", "INT32U", gse == null || El(gse, "MaxTime") == null ? "0" : El(gse, "MaxTime").Value.Trim()));
            v.Kids.Add(new MmsVar("FixedOffs", "BOOLEAN", "false"));
            return v;
        }
    }
}
