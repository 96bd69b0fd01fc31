// Stand-in for an IEC 61850 server (IED), the peer of 010's browser (Browsing/): a TCP server on 127.0.0.1
// that speaks RFC 1006 (TPKT) / ISO 8073 class 0, the ISO 8327 session kernel, ISO 8823 presentation,
// ACSE (ISO 8650) and MMS (ISO 9506: Initiate, GetNameList, GetVariableAccessAttributes,
// GetNamedVariableListAttributes, Read, Conclude) and answers from the model of an SCL file.
// Written from the standards, not from any product.
// Start: mono Ied61850.exe <file.icd> [port] [pid]   (port 102 by default, as the browser connects there;
// with a pid, the stand-in ends when that process has ended, e.g. a test run that was killed)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Ied61850
{
    /// <summary>
    /// Accepts loopback TCP connections and serves each on its own background thread, unwrapping
    /// the TPKT, transport, session and presentation layers down to MMS and answering from the
    /// loaded SCL model. Unlike a real IED, it offers no write, control or report services, accepts
    /// every association without checking it and rejects any other confirmed service.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Ied61850 <file.icd> [port] [pid]");
                return 2;
            }
            var model = SclModel.Load(args[0]);
            int port = args.Length > 1 ? int.Parse(args[1]) : 102;
            // Listening on the loopback address only, the server can't be reached from another
            // host, unlike a real IED on its network.
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            if (args.Length > 2)
            {
                int owner = int.Parse(args[2]);
                new Thread(() =>
                {
                    // polls /proc: Mono waits only for its own children and keeps seeing a process it once looked up
                    while (Directory.Exists("/proc/" + owner))
                        Thread.Sleep(500);
                    Environment.Exit(0);
                }) { IsBackground = true }.Start();
            }
            Console.WriteLine("Ied61850: " + string.Join(", ", model.Domains.Select(d => d.Name)) + " on 127.0.0.1:" + port);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                var t = new Thread(() => new Connection(client, model).Run()) { IsBackground = true };
                t.Start();
            }
        }
    }

    class Connection
    {
        readonly TcpClient _client;
        readonly Stream _stream;
        readonly SclModel _model;
        int _tpduSize = 128;              // ISO 8073 default until the CR proposes another
        int _maxPdu = 65000;              // MMS PDU size, agreed in Initiate
        int _mmsContext = 3;              // presentation context of MMS, taken from the AARQ
        readonly List<byte> _spdu = new List<byte>();

        public Connection(TcpClient client, SclModel model)
        {
            _client = client;
            _stream = client.GetStream();
            _model = model;
        }

        byte[] ReadExact(int n)
        {
            var b = new byte[n];
            int got = 0;
            while (got < n)
            {
                int r = _stream.Read(b, got, n - got);
                if (r <= 0) return null;
                got += r;
            }
            return b;
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    var hdr = ReadExact(4);
                    if (hdr == null || hdr[0] != 3) break;
                    var tpdu = ReadExact(((hdr[2] << 8) | hdr[3]) - 4);
                    if (tpdu == null) break;
                    int li = tpdu[0];
                    int code = tpdu[1] & 0xf0;
                    if (code == 0xe0) ConnectRequest(tpdu, li);
                    else if (code == 0xf0)
                    {
                        _spdu.AddRange(tpdu.Skip(li + 1));
                        if ((tpdu[2] & 0x80) != 0)
                        {
                            var spdu = _spdu.ToArray();
                            _spdu.Clear();
                            if (!Session(spdu)) break;
                        }
                    }
                    else break;   // DR or anything else ends the connection
                }
            }
            catch (IOException) { }
            catch (Exception e) { Console.Error.WriteLine("Ied61850: " + e.Message); }
            _client.Close();
        }

        // ISO 8073: CR -> CC, agreeing the TPDU size and echoing the TSAPs
        void ConnectRequest(byte[] tpdu, int li)
        {
            var param = new List<byte>();
            for (int i = 7; i + 1 <= li; i += 2 + tpdu[i + 1])
            {
                if (tpdu[i] == 0xc0) _tpduSize = 1 << tpdu[i + 2];
                if (tpdu[i] == 0xc0 || tpdu[i] == 0xc1 || tpdu[i] == 0xc2) param.AddRange(tpdu.Skip(i).Take(2 + tpdu[i + 1]));
            }
            var cc = new List<byte> { 0, 0xd0, tpdu[4], tpdu[5], 0x00, 0x01, 0x00 };
            cc.AddRange(param);
            cc[0] = (byte)(cc.Count - 1);
            Write(new byte[] { 3, 0, (byte)((cc.Count + 4) >> 8), (byte)(cc.Count + 4) }.Concat(cc).ToArray());
        }

        void Write(byte[] b)
        {
            _stream.Write(b, 0, b.Length);
            _stream.Flush();
        }

        /// <summary>Sends an SPDU in DT TPDUs no larger than the agreed size, in one write.</summary>
        void SendSpdu(byte[] spdu)
        {
            var all = new List<byte>();
            int max = _tpduSize - 3;
            for (int pos = 0; pos < spdu.Length || pos == 0; pos += max)
            {
                int n = Math.Min(max, spdu.Length - pos);
                bool last = pos + n >= spdu.Length;
                all.AddRange(new byte[] { 3, 0, (byte)((n + 7) >> 8), (byte)(n + 7), 2, 0xf0, (byte)(last ? 0x80 : 0) });
                all.AddRange(spdu.Skip(pos).Take(n));
                if (last) break;
            }
            Write(all.ToArray());
        }

        static byte[] SessionLen(int n) { return n < 255 ? new[] { (byte)n } : new byte[] { 0xff, (byte)(n >> 8), (byte)n }; }

        // ISO 8327: CN carries the presentation CP, GT+DT carry data; FN and AB end the connection
        bool Session(byte[] s)
        {
            int pos = 1;
            int len = s[pos++];
            if (len == 0xff) { len = (s[pos] << 8) | s[pos + 1]; pos += 2; }
            switch (s[0])
            {
                case 0x0d:   // CN
                    {
                        int end = pos + len;
                        byte[] user = null;
                        while (pos < end)
                        {
                            int pi = s[pos++];
                            int plen = s[pos++];
                            if (plen == 0xff) { plen = (s[pos] << 8) | s[pos + 1]; pos += 2; }
                            if (pi == 0xc1) user = s.Skip(pos).Take(plen).ToArray();
                            pos += plen;
                        }
                        var accept = PresentationConnect(user);
                        var ac = new List<byte> { 0x05, 0x06, 0x13, 0x01, 0x00, 0x16, 0x01, 0x02, 0xc1 };
                        ac.AddRange(SessionLen(accept.Length));
                        ac.AddRange(accept);
                        SendSpdu(new byte[] { 0x0e }.Concat(SessionLen(ac.Count)).Concat(ac).ToArray());
                        return true;
                    }
                case 0x01:   // GT, then DT
                    {
                        pos += len;
                        if (s[pos] != 0x01) return false;
                        int dlen = s[pos + 1];
                        pos += 2 + (dlen == 0xff ? 2 : 0);
                        int p = pos;
                        var ppdu = Ber.Read(s, ref p);
                        var pdv = ppdu.Kids[0].Kids;
                        var mms = pdv.First(k => k.Cls == 2 && k.Tag == 0).Kids[0];
                        byte[] answer = Mms(mms);
                        if (answer == null) return true;
                        SendSpdu(new byte[] { 0x01, 0x00, 0x01, 0x00 }.Concat(UserData(answer)).ToArray());
                        return true;
                    }
                case 0x09:   // FN -> DN
                    SendSpdu(new byte[] { 0x0a, 0x00 });
                    return false;
                default:
                    return false;
            }
        }

        byte[] UserData(byte[] mms)
        {
            return Ber.Enc(0x61, Ber.Enc(0x30, Ber.Int(0x02, _mmsContext), Ber.Enc(0xa0, mms)));
        }

        // ISO 8823 CP -> CPA with ACSE AARQ -> AARE around the MMS Initiate
        byte[] PresentationConnect(byte[] cp)
        {
            int p = 0;
            var normal = Ber.Read(cp, ref p).Kid(2, 2);
            var results = new List<byte[]>();
            var defs = normal.Kid(2, 4);
            // Every proposed presentation context is accepted with the same transfer syntax,
            // without looking at its abstract syntax, where a real server accepts only the
            // syntaxes it supports.
            if (defs != null)
                foreach (var d in defs.Kids)
                    results.Add(Ber.Enc(0x30, Ber.Int(0x80, 0), Ber.Enc(0x81, new byte[] { 0x51, 0x01 })));
            var userData = normal.Kid(1, 1).Kids[0];
            var aarq = userData.Kid(2, 0).Kids[0];
            var external = aarq.Kid(2, 30).Kids[0];
            var indirect = external.Kid(0, 2);
            if (indirect != null) _mmsContext = (int)indirect.Int;
            byte[] initiate = Mms(external.Kid(2, 0).Kids[0]);

            // The association is always accepted whatever the AARQ names or authenticates, where a
            // real server may refuse it.
            byte[] aare = Ber.Enc(0x61,
                Ber.Enc(0xa1, Ber.Enc(0x06, new byte[] { 0x28, 0xca, 0x22, 0x02, 0x03 })),
                Ber.Enc(0xa2, Ber.Int(0x02, 0)),
                Ber.Enc(0xa3, Ber.Enc(0xa1, Ber.Int(0x02, 0))),
                Ber.Enc(0xbe, Ber.Enc(0x28, Ber.Int(0x02, _mmsContext), Ber.Enc(0xa0, initiate))));
            return Ber.Enc(0x31,
                Ber.Enc(0xa0, Ber.Int(0x80, 1)),
                Ber.Enc(0xa2,
                    Ber.Enc(0x83, new byte[] { 0, 0, 0, 1 }),
                    Ber.Enc(0xa5, results.ToArray()),
                    Ber.Enc(0x61, Ber.Enc(0x30, Ber.Int(0x02, (int)userData.Kids[0].Int), Ber.Enc(0xa0, aare)))));
        }

        // ---------------------------------------------------------------- MMS
        byte[] Mms(Tlv pdu)
        {
            if (pdu.Cls != 2) return null;
            switch (pdu.Tag)
            {
                case 8: return Initiate(pdu);
                case 11: return Ber.Enc(0x8c);    // conclude-RequestPDU -> conclude-ResponsePDU
                case 0:
                    {
                        var kids = pdu.Kids;
                        byte[] id = kids[0].Val;
                        var service = kids[1];
                        byte[] answer = null;
                        try
                        {
                            switch (service.Tag)
                            {
                                case 1: answer = GetNameList(service); break;
                                case 4: answer = Read(service); break;
                                case 6: answer = GetVariableAccessAttributes(service); break;
                                case 12: answer = GetNamedVariableListAttributes(service); break;
                            }
                        }
                        catch (KeyNotFoundException)
                        {
                            // serviceError: definition / object-undefined
                            return Ber.Enc(0xa2, Ber.Enc(0x80, id), Ber.Enc(0xa2, Ber.Enc(0xa0, Ber.Int(0x82, 1))));
                        }
                        if (answer == null)   // reject: confirmed-requestPDU / unrecognized-service
                            return Ber.Enc(0xa4, Ber.Enc(0x80, id), Ber.Int(0x81, 1));
                        return Ber.Enc(0xa1, Ber.Enc(0x02, id), answer);
                    }
            }
            return null;
        }

        byte[] Initiate(Tlv req)
        {
            var local = req.Kid(2, 0);
            if (local != null) _maxPdu = (int)Math.Min(local.Int, _maxPdu);
            var services = new byte[11];
            // Only these five services are advertised, so a client sees none of the write or
            // reporting services that an IED usually offers.
            foreach (int bit in new[] { 1, 4, 6, 12, 83 })      // getNameList, read, getVariableAccessAttributes, getNamedVariableListAttributes, conclude
                services[bit / 8] |= (byte)(0x80 >> (bit % 8));
            return Ber.Enc(0xa9,
                Ber.Enc(0x80, Ber.UIntBytes((ulong)_maxPdu)),
                Ber.Int(0x81, Math.Min(10, req.Kid(2, 1) == null ? 1 : req.Kid(2, 1).Int)),
                Ber.Int(0x82, Math.Min(10, req.Kid(2, 2) == null ? 1 : req.Kid(2, 2).Int)),
                Ber.Int(0x83, Math.Min(10, req.Kid(2, 3) == null ? 10 : req.Kid(2, 3).Int)),
                Ber.Enc(0xa4,
                    Ber.Int(0x80, 1),
                    Ber.Enc(0x81, new byte[] { 0x05, 0xf1, 0x00 }),       // str1 str2 vnam valt vlis
                    Ber.Enc(0x82, new byte[] { 0x03 }.Concat(services).ToArray())));
        }

        Domain FindDomain(string name)
        {
            var d = _model.Domains.FirstOrDefault(x => x.Name == name);
            if (d == null) throw new KeyNotFoundException(name);
            return d;
        }

        /// <summary>ObjectName: domain-specific [1] { domainId, itemId }.</summary>
        static string[] ObjectName(Tlv name)
        {
            if (name.Cls != 2 || name.Tag != 1) throw new KeyNotFoundException();
            var k = name.Kids;
            return new[] { k[0].Text, k[1].Text };
        }

        byte[] GetNameList(Tlv req)
        {
            long objectClass = req.Kid(2, 0).Kids[0].Int;
            var scope = req.Kid(2, 1).Kids[0];
            var after = req.Kid(2, 2);
            List<string> names;
            if (scope.Tag == 0 && objectClass == 9) names = _model.Domains.Select(d => d.Name).ToList();
            else if (scope.Tag == 1 && objectClass == 0) names = FindDomain(scope.Text).VariableNames();
            else if (scope.Tag == 1 && objectClass == 2) names = FindDomain(scope.Text).DataSets.Keys.ToList();
            else names = new List<string>();
            if (after != null) names = names.Where(n => string.CompareOrdinal(n, after.Text) > 0).ToList();

            var list = new List<byte[]>();
            int size = 0;
            foreach (string n in names)
            {
                var enc = Ber.Str(0x1a, n);
                if (size + enc.Length > _maxPdu - 64) break;
                size += enc.Length;
                list.Add(enc);
            }
            bool more = list.Count < names.Count;
            return Ber.Enc(0xa1, Ber.Enc(0xa0, list.ToArray()), Ber.Enc(0x81, new byte[] { (byte)(more ? 0xff : 0) }));
        }

        MmsVar FindVar(string[] name)
        {
            var v = FindDomain(name[0]).Find(name[1]);
            if (v == null) throw new KeyNotFoundException(name[1]);
            return v;
        }

        byte[] GetVariableAccessAttributes(Tlv req)
        {
            var v = FindVar(ObjectName(req.Kid(2, 0).Kids[0]));
            return Ber.Enc(0xa6, Ber.Enc(0x80, new byte[] { 0 }), Ber.Enc(0xa2, MmsTypes.TypeDescription(v)));
        }

        byte[] Read(Tlv req)
        {
            var results = new List<byte[]>();
            foreach (var entry in req.Kid(2, 1).Kid(2, 0).Kids)
            {
                MmsVar v = null;
                try { v = FindVar(ObjectName(entry.Kid(2, 0).Kids[0])); }
                catch (KeyNotFoundException) { }
                results.Add(v == null ? Ber.Int(0x80, 10) : MmsTypes.Data(v));   // failure: object-non-existent
            }
            return Ber.Enc(0xa4, Ber.Enc(0xa1, results.ToArray()));
        }

        byte[] GetNamedVariableListAttributes(Tlv req)
        {
            var name = ObjectName(req.Kids[0]);
            var ds = FindDomain(name[0]).DataSets[name[1]];
            return Ber.Enc(0xac, Ber.Enc(0x80, new byte[] { 0 }),
                Ber.Enc(0xa1, ds.Select(e => Ber.Enc(0x30, Ber.Enc(0xa0, Ber.Enc(0xa1, Ber.Str(0x1a, e[0]), Ber.Str(0x1a, e[1]))))).ToArray()));
        }
    }
}
