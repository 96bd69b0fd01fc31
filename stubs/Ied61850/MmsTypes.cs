// Stand-in for an IEC 61850 server (IED): MMS TypeDescription and Data (ISO 9506-2) of the model's variables,
// with the basic types mapped as IEC 61850-8-1 maps them. Written from the standards, not from any product.
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Ied61850
{
    /// <summary>
    /// Encodes the MMS TypeDescription and Data of model variables, recursing through arrays (Count
    /// above zero) and structures (BType null) down to basic types; values are only the fixed text
    /// of the model, not the live process values a real IED reports.
    /// </summary>
    static class MmsTypes
    {
        static int Size(string bType, string prefix)
        {
            int n;
            return int.TryParse(bType.Substring(prefix.Length).TrimEnd('U'), out n) ? n : 0;
        }

        public static byte[] TypeDescription(MmsVar v)
        {
            if (v.Count > 0)
                return Ber.Enc(0xa1, Ber.Enc(0x81, Ber.UIntBytes((ulong)v.Count)), Ber.Enc(0xa2, TypeDescription(v.Elem)));
            if (v.BType == null)
                return Ber.Enc(0xa2, Ber.Enc(0xa1, v.Kids.Select(k => Ber.Enc(0x30, Ber.Str(0x80, k.Name), Ber.Enc(0xa1, TypeDescription(k)))).ToArray()));
            string t = v.BType;
            switch (t)
            {
                case "BOOLEAN": return Ber.Enc(0x83);
                case "FLOAT32": return Ber.Enc(0xa7, Ber.Int(0x02, 32), Ber.Int(0x02, 8));
                case "FLOAT64": return Ber.Enc(0xa7, Ber.Int(0x02, 64), Ber.Int(0x02, 11));
                case "Enum": return Ber.Int(0x85, 8);
                case "Dbpos": case "Tcmd": return Ber.Int(0x84, 2);
                case "Check": return Ber.Int(0x84, -2);
                case "Quality": return Ber.Int(0x84, 13);
                case "OptFlds": return Ber.Int(0x84, 10);
                case "TrgOps": return Ber.Int(0x84, 6);
                case "Timestamp": return Ber.Enc(0x91);
                case "EntryTime": return Ber.Enc(0x8c, new byte[] { 0xff });
                case "EntryID": return Ber.Int(0x89, 8);
                case "Octet6": return Ber.Int(0x89, 6);
                case "Octet64": return Ber.Int(0x89, -64);
                case "Unicode255": return Ber.Int(0x90, -255);
                case "ObjRef": return Ber.Int(0x8a, -129);
            }
            if (t.StartsWith("INT") && t.EndsWith("U")) return Ber.Int(0x86, Size(t, "INT"));
            if (t.StartsWith("INT")) return Ber.Int(0x85, Size(t, "INT"));
            if (t.StartsWith("VisString")) return Ber.Int(0x8a, -Size(t, "VisString"));
            return Ber.Int(0x8a, -255);
        }

        static byte[] BitString(string bits, int size)
        {
            bits = (bits ?? "").PadRight(size, '0');
            var b = new byte[1 + (size + 7) / 8];
            b[0] = (byte)(b.Length * 8 - 8 - size);
            for (int i = 0; i < size; i++)
                if (bits[i] == '1') b[1 + i / 8] |= (byte)(0x80 >> (i % 8));
            return Ber.Enc(0x84, b);
        }

        static long Number(string s)
        {
            double d;
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (long)d : 0;
        }

        static byte[] Octets(string s, int size)
        {
            var b = (s ?? "").Split(new[] { '-', ':', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => byte.Parse(x, NumberStyles.HexNumber)).ToArray();
            return size > 0 ? b.Concat(new byte[size]).Take(size).ToArray() : b;
        }

        public static byte[] Data(MmsVar v)
        {
            // Every array element gets the same encoded value built from the one Elem, whereas a
            // real server reports each element's own value.
            if (v.Count > 0)
                return Ber.Enc(0xa1, Enumerable.Repeat(Data(v.Elem), v.Count).ToArray());
            if (v.BType == null)
                return Ber.Enc(0xa2, v.Kids.Select(Data).ToArray());
            string t = v.BType, s = v.Value ?? "";
            switch (t)
            {
                case "BOOLEAN": return Ber.Enc(0x83, new byte[] { (byte)(s == "true" || s == "1" ? 0xff : 0) });
                case "FLOAT32":
                    {
                        float f; float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
                        return Ber.Enc(0x87, new byte[] { 8 }, Enumerable.Reverse(BitConverter.GetBytes(f)).ToArray());
                    }
                case "FLOAT64":
                    {
                        double f; double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
                        return Ber.Enc(0x87, new byte[] { 11 }, Enumerable.Reverse(BitConverter.GetBytes(f)).ToArray());
                    }
                case "Enum":
                    {
                        var e = (v.EnumNames ?? Enumerable.Empty<string>().ToList()).FirstOrDefault(x => x.Substring(x.IndexOf('=') + 1) == s);
                        return Ber.Int(0x85, e != null ? Number(e.Substring(0, e.IndexOf('='))) : Number(s));
                    }
                case "Dbpos": case "Tcmd":
                    return BitString(s == "on" || s == "higher" ? "10" : s == "off" || s == "lower" ? "01" : s == "bad" || s == "reserved" ? "11" : s.Length == 2 ? s : "00", 2);
                case "Check": return BitString(s, 2);
                case "Quality": return BitString(s, 13);
                case "OptFlds": return BitString(s, 10);
                case "TrgOps": return BitString(s, 6);
                // Time values are always all-zero octets here, whereas a real server sends the
                // time of the last change or of the entry.
                case "Timestamp": return Ber.Enc(0x91, new byte[8]);
                case "EntryTime": return Ber.Enc(0x8c, new byte[6]);
                case "EntryID": return Ber.Enc(0x89, Octets(s, 8));
                case "Octet6": return Ber.Enc(0x89, Octets(s, 6));
                case "Octet64": return Ber.Enc(0x89, Octets(s, 0));
                case "Unicode255": return Ber.Enc(0x90, Encoding.UTF8.GetBytes(s));
            }
            if (t.StartsWith("INT") && t.EndsWith("U")) return Ber.Enc(0x86, Ber.UIntBytes((ulong)Math.Max(0, Number(s))));
            if (t.StartsWith("INT")) return Ber.Int(0x85, Number(s));
            return Ber.Str(0x8a, s);
        }
    }
}
