// Stand-in for an IEC 61850 server (IED): BER (ISO/IEC 8825-1) reading and writing for the stand-in's
// transport, session, presentation, ACSE and MMS layers. Written from the standards, not from any product.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Ied61850
{
    /// <summary>One BER element: class/constructed bits and tag number of the first octet, and its contents.</summary>
    class Tlv
    {
        public int Cls;          // 0 universal, 1 application, 2 context, 3 private
        public bool Cons;
        public int Tag;
        public byte[] Val;

        public List<Tlv> Kids { get { return Ber.ReadAll(Val, 0, Val.Length); } }
        public Tlv Kid(int cls, int tag) { return Kids.FirstOrDefault(k => k.Cls == cls && k.Tag == tag); }
        public string Text { get { return Encoding.ASCII.GetString(Val); } }
        public long Int { get { long v = Val.Length > 0 && (Val[0] & 0x80) != 0 ? -1 : 0; foreach (byte b in Val) v = (v << 8) | b; return v; } }
    }

    static class Ber
    {
        public static Tlv Read(byte[] b, ref int pos)
        {
            var t = new Tlv();
            byte first = b[pos++];
            t.Cls = first >> 6;
            t.Cons = (first & 0x20) != 0;
            t.Tag = first & 0x1f;
            if (t.Tag == 0x1f)
            {
                t.Tag = 0;
                byte x;
                do { x = b[pos++]; t.Tag = (t.Tag << 7) | (x & 0x7f); } while ((x & 0x80) != 0);
            }
            int len = b[pos++];
            if ((len & 0x80) != 0)
            {
                int n = len & 0x7f;
                len = 0;
                for (int i = 0; i < n; i++) len = (len << 8) | b[pos++];
            }
            t.Val = new byte[len];
            Array.Copy(b, pos, t.Val, 0, len);
            pos += len;
            return t;
        }

        public static List<Tlv> ReadAll(byte[] b, int start, int end)
        {
            var list = new List<Tlv>();
            int pos = start;
            while (pos < end) list.Add(Read(b, ref pos));
            return list;
        }

        public static byte[] Len(int n)
        {
            if (n < 0x80) return new[] { (byte)n };
            if (n < 0x100) return new byte[] { 0x81, (byte)n };
            if (n < 0x10000) return new byte[] { 0x82, (byte)(n >> 8), (byte)n };
            return new byte[] { 0x83, (byte)(n >> 16), (byte)(n >> 8), (byte)n };
        }

        /// <summary>Element with a one-octet identifier (tag numbers below 31) around the joined parts.</summary>
        public static byte[] Enc(int id, params byte[][] parts)
        {
            var content = parts.SelectMany(p => p).ToArray();
            return new[] { (byte)id }.Concat(Len(content.Length)).Concat(content).ToArray();
        }

        public static byte[] Str(int id, string s) { return Enc(id, Encoding.ASCII.GetBytes(s ?? "")); }

        /// <summary>Contents of an INTEGER in the fewest octets (two's complement).</summary>
        public static byte[] IntBytes(long v)
        {
            var l = new List<byte>();
            do { l.Insert(0, (byte)v); v >>= 8; }
            while (!((v == 0 && (l[0] & 0x80) == 0) || (v == -1 && (l[0] & 0x80) != 0)));
            return l.ToArray();
        }

        /// <summary>Contents of a non-negative INTEGER (Unsigned8..32 of MMS).</summary>
        public static byte[] UIntBytes(ulong v)
        {
            var l = new List<byte>();
            do { l.Insert(0, (byte)v); v >>= 8; } while (v != 0);
            if ((l[0] & 0x80) != 0) l.Insert(0, 0);
            return l.ToArray();
        }

        public static byte[] Int(int id, long v) { return Enc(id, IntBytes(v)); }
    }
}
