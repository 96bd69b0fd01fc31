/*
 * Runs BACnet client jobs against simulated devices on an in-process network: scans, abort,
 * monitoring, file-object transfer, reinitialize, property and object requests, DCC, time sync,
 * and backup with restore. The constructor clears the static network and adds two devices, the
 * first with a password, an analog value whose out-of-service flag is true, and two files. It also
 * creates a client with a 500 ms timeout, and Dispose releases the client and clears the network.
 * Tests run serially because they all share that static network.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BACnetModel;
using Evvebex.BACnet.Bam;
using Evvebex.BACnet.BamCli;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Evvebex.BACnet.BamCli.Tests
{
    /// <summary>The jobs of 004 against simulated devices (stubs/BacStack/Bam).</summary>
    public class BamCliTests : IDisposable
    {
        /// <summary>
        /// Network 0, IP 127.0.0.x and the port bytes 186.192 are run through CAddressBacVal to get
        /// the address in its canonical text form.
        /// </summary>
        static string Addr(byte last) { return new CAddressBacVal("0:127.0.0." + last + ".186.192").ToString(); }

        readonly CSimDevice dev1, dev2;
        readonly BamClient bam;

        public BamCliTests()
        {
            CSimNet.Clear();
            // Device 1001 requires the password that the reinitialize and backup/restore tests
            // send.
            dev1 = CSimNet.Add(new CSimDevice(1001, Addr(1), "Plant", 7) { Password = "secret" });
            CSimObject ai = dev1.AddObject((uint)E_OBJS.ANALOG_VALUE, 1, "Temp");
            dev1.SetValue(ai, (uint)E_PROPS.PROP_OUT_OF_SERVICE, new CBoolBacVal(true).WrappedPropContents);
            // File 3 holds 300 bytes: 0 to 255, then 0 to 43 again because the byte cast wraps.
            // File 4 starts empty.
            dev1.Files[3] = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
            dev1.Files[4] = new byte[0];
            dev2 = CSimNet.Add(new CSimDevice(2002, Addr(2), "Boiler", 7));
            // One client is shared by every test in the instance and is disposed in Dispose.
            bam = new BamClient(500);
        }

        public void Dispose() { bam.Dispose(); CSimNet.Clear(); }

        /// <summary>
        /// Fails the test after 5 seconds instead of blocking forever on a lost callback.
        /// </summary>
        static void Wait(ManualResetEventSlim ev) { Assert.True(ev.Wait(5000), "no completion"); }

        [Fact]
        public void Services_StartStop_WhoIsTimeout()
        {
            dev2.ResponseDelayMs = 800; // answers after the 500 ms Who-Is timeout of the services
            // Device 2002's reply arrives after the timeout, so only 1001 is found.
            List<CBacDev> found = ScanNet(new CScanner(bam));
            Assert.Equal(new uint[] { 1001 }, found.Select(d => d.InstNr).ToArray());
            bam.Dispose();
            Assert.False(new CReinitDevReq(new CAddressBacVal(dev1.Address)).Send()); // services stopped
            // A client with a 1000 ms timeout outlasts the 800 ms delay, so both devices are
            // found.
            using (BamClient slow = new BamClient(1000))
                Assert.Equal(2, ScanNet(new CScanner(slow)).Count);
        }

        /// <summary>
        /// Send must report OK straight away, and the real outcome arrives later in the callback.
        /// The status starts as UNKNOWN_ERROR so that a callback which never set it fails the
        /// status assertion.
        /// </summary>
        List<CBacDev> ScanNet(CScanner scanner)
        {
            var done = new ManualResetEventSlim(); List<CBacDev> list = null; CRequest.E_STATUS st = CRequest.E_STATUS.UNKNOWN_ERROR;
            var req = new CScanNetReq(scanner, new CScanCfg(), (r, l, s) => { list = l; st = s; done.Set(); });
            Assert.Equal(CRequest.E_STATUS.OK, req.Send());
            Wait(done);
            Assert.Equal(CRequest.E_STATUS.OK, st);
            return list;
        }

        [Fact]
        public void Scan_NetworkDeviceObject()
        {
            var scanner = new CScanner(bam);
            int validated = 0;
            scanner.OnValidation += (r, ev) => Interlocked.Increment(ref validated);
            CBacDev plant = ScanNet(scanner).Single(d => d.InstNr == 1001);
            Assert.Equal("Plant", plant.Name);
            // Counts the validation events raised during the network scan; two are expected with
            // two devices on the net.
            Assert.Equal(2, validated);

            var done = new ManualResetEventSlim(); List<CBacObj> objs = null;
            Assert.Equal(CRequest.E_STATUS.OK, new CScanDevReq(scanner, plant, (r, l, s) => { objs = l; done.Set(); }).Send());
            Wait(done);
            CBacObj temp = objs.Single(o => o.Type == E_OBJS.ANALOG_VALUE);
            Assert.Equal(1u, temp.InstNr);
            // The scanned object is attached to the scanned device before its properties are
            // scanned.
            plant.Add(temp);

            // The name is changed on the simulator after the device scan. The object scan still
            // returns the new name, so it reads the property live rather than reusing what was
            // found earlier.
            dev1.SetValue(dev1.Find((uint)E_OBJS.ANALOG_VALUE, 1), (uint)E_PROPS.PROP_OBJECT_NAME, new CStringBacVal("Supply temp").WrappedPropContents);
            done.Reset(); List<CBacProp> props = null;
            Assert.Equal(CRequest.E_STATUS.OK, new CScanObjReq(scanner, temp, (r, l, s) => { props = l; done.Set(); }).Send());
            Wait(done);
            CBacProp oos = props.Single(p => p.Id == E_PROPS.PROP_OUT_OF_SERVICE);
            Assert.True(((CBoolBacVal)oos.Value).Get());
            Assert.Equal("Supply temp", props.Single(p => p.Id == E_PROPS.PROP_OBJECT_NAME).Value.ToString());
        }

        [Fact]
        public void Scan_AbortAll()
        {
            var scanner = new CScanner(bam);
            // A 100 ms reply delay keeps the device scan running long enough for the abort to
            // reach it.
            dev1.ResponseDelayMs = 100;
            var done = new ManualResetEventSlim(); CRequest.E_STATUS scanStatus = CRequest.E_STATUS.OK;
            // The device is built by hand from instance, name, the value 7 and its address instead
            // of coming from a network scan.
            CBacDev plant = new CBacDev(1001, "Plant", new CUnsignedBacVal(7), new CDevInfo(new CAddressBacVal(dev1.Address)));
            Assert.Equal(CRequest.E_STATUS.OK, new CScanDevReq(scanner, plant, (r, l, s) => { scanStatus = s; done.Set(); }).Send());
            var aborted = new ManualResetEventSlim();
            Assert.Equal(CRequest.E_STATUS.OK, new CAbortAllReq(scanner, (r, s) => aborted.Set()).Send());
            Wait(done); Wait(aborted);
            // Both callbacks must fire, and the interrupted device scan must finish with ABORT.
            Assert.Equal(CRequest.E_STATUS.ABORT, scanStatus);
        }

        [Fact]
        public void Monitor_ValueAndOnlineChanges()
        {
            CBacDev plant = new CBacDev(1001, "Plant");
            CBacObj temp = new CBacObj(E_OBJS.ANALOG_VALUE, 1, "Temp");
            plant.Add(temp);
            CBacProp pv = new CBacProp(E_PROPS.PROP_OUT_OF_SERVICE);
            temp.Add(pv);
            var values = new List<bool>(); var states = new List<CMonMsg.E_STATE>(); var infoOnline = new List<bool>();
            CMonitor mon = null;
            // mon is declared first so the dispatch lambda can capture it and forward batches of
            // messages back into ProcessMsgs.
            mon = new CMonitor(bam, m => mon.ProcessMsgs(m),
                (d, m) => { if (m.Type == CMonMsg.E_TYPE.STATUS) { states.Add(m.CurrState); infoOnline.Add(m.DevInfo.IsOnline); } },
                (p, m) => { if (m.Type == CMonMsg.E_TYPE.VALUE) values.Add(((CBoolBacVal)m.Value).Get()); });
            Assert.True(mon.Add(pv, false));
            Assert.True(mon.Add(plant));
            mon.Start();
            Assert.True(mon.IsMonitored(pv));
            // Writing false gives the second value, and taking the device offline gives the
            // offline state. MarkOnline then reports the device online again as the third state.
            dev1.SetValue(dev1.Find((uint)E_OBJS.ANALOG_VALUE, 1), (uint)E_PROPS.PROP_OUT_OF_SERVICE, new CBoolBacVal(false).WrappedPropContents);
            dev1.Online = false;
            mon.MarkOnline(plant); // told by the caller, e.g. after a reinitialize
            mon.Stop();
            // The device comes back online after Stop, and the state list shows no fourth entry.
            dev1.Online = true; // not seen while stopped
            Assert.Equal(new[] { true, false }, values.ToArray());
            Assert.Equal(new[] { CMonMsg.E_STATE.MON_ONLINE, CMonMsg.E_STATE.MON_OFFLINE, CMonMsg.E_STATE.MON_ONLINE }, states.ToArray());
            Assert.Equal(new[] { true, false, true }, infoOnline.ToArray());
            // Clear removes every monitor, leaving none active, before the monitor is disposed.
            mon.Clear();
            Assert.False(mon.HasMonitor(pv));
            Assert.Equal(0, mon.NumActiveMonitors);
            mon.Dispose();
        }

        /// <summary>
        /// Every non-completion report goes into steps, and the completion report is returned once
        /// the wait for it ends.
        /// </summary>
        CProgress Transfer(Func<CBasicFObjStream.DProgress, CBasicFObjStream> start, List<CProgress> steps)
        {
            var done = new ManualResetEventSlim(); CProgress last = null;
            start((s, p) => { if (p.IsCompletion) { last = p; done.Set(); } else steps.Add(p); });
            Wait(done);
            return last;
        }

        [Fact]
        public void FileObjects_ReadWrite_ProgressAndAbort()
        {
            var client = new CFIOClient(bam);
            var binding = new CDevAddrBinding(new VInstNum(1001), new CAddressBacVal(dev1.Address));
            var read = new MemoryStream(); var steps = new List<CProgress>();
            CProgress end = Transfer(dg => { var s = new CFObjIStream(client, binding, new VInstNum(3)); Assert.True(s.ReadObj(read, dg)); return s; }, steps);
            Assert.True(end.Result.IsOk);
            Assert.Equal(dev1.Files[3], read.ToArray());
            // These percentages fit 64-byte reads of a 300-byte file with truncation: 64/300 gives
            // 21, 128 gives 42, 192 gives 64, 256 gives 85 and 300 gives 100.
            Assert.Equal(new uint[] { 21, 42, 64, 85, 100 }, steps.Select(p => p.Percentage).ToArray());
            Assert.All(steps, p => Assert.Equal(CProgress.E_TYPE.N_OF_M_ELEMENTS, p.Type));

            steps.Clear();
            end = Transfer(dg => { var s = new CFObjOStream(client, binding, new VInstNum(4)); Assert.True(s.WriteObj(new MemoryStream(new byte[] { 1, 2, 3 }), dg)); return s; }, steps);
            Assert.True(end.Result.IsOk);
            Assert.Equal(new byte[] { 1, 2, 3 }, dev1.Files[4]);

            // A 50 ms delay per reply lets Abort run while the read is still in progress, so the
            // completion carries an ABORT result.
            dev1.ResponseDelayMs = 50;
            CFObjIStream slow = null;
            end = Transfer(dg => { slow = new CFObjIStream(client, binding, new VInstNum(3)); slow.ReadObj(new MemoryStream(), dg); slow.Abort(); return slow; }, steps);
            Assert.False(end.Result.IsOk);
            Assert.Equal(CBamResult.E_CODE.ABORT, ((CBamResult)end.Result).Code);
            slow.Dispose();
            client.Dispose();
        }

        /// <summary>
        /// Send takes a completion callback. After the wait, Failure holds either a result whose
        /// IsOk is true or a typed error.
        /// </summary>
        IFailure Run(CBACnetReq req)
        {
            var done = new ManualResetEventSlim();
            Assert.True(req.Send(r => done.Set()));
            Wait(done);
            return req.Failure;
        }

        [Fact]
        public void Reinitialize_RightAndWrongPassword()
        {
            var req = new CReinitDevReq(new CAddressBacVal(dev1.Address)) { Password = new CStringBacVal("secret"), State = CReinitDevReq.E_STATE.WARMSTART };
            Assert.True(Run(req).IsOk);
            // With the right password the device counts one reinitialize and stores the warm-start
            // state.
            Assert.Equal(1, dev1.ReinitCount);
            Assert.Equal((uint)CReinitDevReq.E_STATE.WARMSTART, dev1.LastReinitState);

            // A wrong password fails with the security class and the password-failure code, and
            // the reinitialize count stays at 1.
            req.Password = new CStringBacVal("guess");
            var err = Assert.IsType<CErrorType>(Run(req));
            Assert.Equal(CErrorType.E_ERROR_CLASS.SECURITY, err.Class);
            Assert.Equal(CErrorType.E_ERROR_CODE.PASSWORD_FAILURE, err.Code);
            Assert.Equal("security, password-failure", err.ToString());
            Assert.Equal(1, dev1.ReinitCount);
        }

        [Fact]
        public void Requests_ReadWriteProperty()
        {
            var addr = new CAddressBacVal(dev1.Address);
            var id = new VObjectId(E_OBJS.ANALOG_VALUE, new VInstNum(1));
            var write = new CWritePropReq { Address = addr, ObjectId = id, PropertyId = E_PROPS.PROP_OUT_OF_SERVICE, Value = new CBoolBacVal(false) };
            Assert.True(Run(write).IsOk);
            // Index AllElements reads the whole property value.
            var read = new CReadPropReq { Address = addr, ObjectId = id, PropertyId = E_PROPS.PROP_OUT_OF_SERVICE, Index = VIndex.AllElements };
            Assert.True(Run(read).IsOk);
            Assert.False(((CBoolBacVal)read.Value).Get());

            // The simulated object has no description, so the device answers UNKNOWN_PROPERTY.
            read.PropertyId = E_PROPS.PROP_DESCRIPTION;
            var err = Assert.IsType<CErrorType>(Run(read));
            Assert.Equal(CErrorType.E_ERROR_CODE.UNKNOWN_PROPERTY, err.Code);
            dev1.Online = false;
            // An offline device never answers, so the read ends with a transaction timeout status
            // rather than an error type.
            Assert.Equal(CTSMStatus.E_CODE.TIMEOUT, Assert.IsType<CTSMStatus>(Run(read)).Code);
        }

        [Fact]
        public void Requests_ObjectsDccTimeSyncLifeSafety()
        {
            var addr = new CAddressBacVal(dev2.Address);
            // With AutoAssign the device picks the instance number, and the request object then
            // holds it for the later lookups.
            var add = new CAddObjectReq { Address = addr, ObjectType = E_OBJS.LIFE_SAFETY_POINT, AutoAssign = true, ObjectName = new CStringBacVal("Smoke") };
            Assert.True(Run(add).IsOk);
            Assert.NotNull(dev2.Find((uint)E_OBJS.LIFE_SAFETY_POINT, add.InstanceNumber));

            var lso = new CLifeSafetyOpReq { Address = addr, ProcessId = 1, Source = new CStringBacVal("test"), Operation = CLifeSafetyOpReq.E_OP.RESET_ALARM,
                ObjectId = new VObjectId(E_OBJS.LIFE_SAFETY_POINT, new VInstNum(add.InstanceNumber)) };
            Assert.True(Run(lso).IsOk);
            Assert.Equal((uint)CLifeSafetyOpReq.E_OP.RESET_ALARM, dev2.LastLifeSafetyOp);

            var del = new CDeleteObjectReq { Address = addr, ObjectType = E_OBJS.LIFE_SAFETY_POINT, InstanceNumber = add.InstanceNumber };
            Assert.True(Run(del).IsOk);
            Assert.Null(dev2.Find((uint)E_OBJS.LIFE_SAFETY_POINT, add.InstanceNumber));
            // A second delete of the same object fails with UNKNOWN_OBJECT.
            Assert.Equal(CErrorType.E_ERROR_CODE.UNKNOWN_OBJECT, Assert.IsType<CErrorType>(Run(del)).Code);

            var dcc = new CDCCReq { Address = addr, Value = CDCCReq.E_VALUE.DISABLE, DurationInMinutes = 5 };
            Assert.True(Run(dcc).IsOk);
            Assert.Equal(5u, dev2.DccDuration);

            var time = new DateTime(2026, 12, 13, 10, 20, 30);
            var sync = new CTimeSyncReq { Address = addr, DateTime = time, UTC = true };
            Assert.True(Run(sync).IsOk);
            Assert.Equal(time, dev2.LastTimeSync.Value);
            // BACnet numbers weekdays from Monday as 1, so a Sunday is 7.
            Assert.Equal((byte)7, CTimeSyncReq.ConvertToBacVal(time).Date.DayOfWeek.Value); // a Sunday
        }

        [Fact]
        public void BackupAndRestore()
        {
            var client = new CBRClient(bam);
            var binding = new CDevAddrBinding(new VInstNum(1001), new CAddressBacVal(dev1.Address));
            var done = new ManualResetEventSlim(); var types = new List<CProgress.E_TYPE>(); CProgress end = null;
            CBRProc.DProgress dg = (p, c, pr) => { types.Add(pr.Type); if (pr.IsCompletion) { end = pr; done.Set(); } };
            var saved = new MemoryStream();
            var backup = new CBackup(client) { Progress = dg };
            // Backup reads file 3 with the correct password and the value 10 into saved. Progress
            // must begin with the start-backup step and include the end-backup step.
            Assert.True(backup.ReadWithAdressbindíng(binding, new CStringBacVal("secret"), 10, new VObjectId(E_OBJS.FILE, new VInstNum(3)), saved));
            Wait(done);
            Assert.True(end.Result.IsOk);
            Assert.Equal(dev1.Files[3], saved.ToArray());
            Assert.Equal(CProgress.E_TYPE.SENDING_START_BACKUP, types.First());
            Assert.Contains(CProgress.E_TYPE.SENDING_END_BACKUP, types);

            // File 3 is emptied so the restore can be seen writing the 300 saved bytes back.
            dev1.Files[3] = new byte[0];
            done.Reset(); types.Clear();
            var restore = new CRestore(client) { Progress = dg };
            // The stream is rewound because it sits at its end after the backup wrote into it.
            saved.Position = 0;
            Assert.True(restore.WriteWithAdressbindíng(binding, new CStringBacVal("secret"), 10, new VObjectId(E_OBJS.FILE, new VInstNum(3)), saved));
            Wait(done);
            Assert.True(end.Result.IsOk);
            Assert.Equal(300, dev1.Files[3].Length);
            Assert.Equal(CProgress.E_TYPE.SENDING_START_RESTORE, types.First());

            done.Reset();
            // With the wrong password the call is still accepted, and the password failure arrives
            // as the completion result.
            Assert.True(restore.WriteWithAdressbindíng(binding, new CStringBacVal("guess"), 10, new VObjectId(E_OBJS.FILE, new VInstNum(3)), new MemoryStream()));
            Wait(done);
            Assert.Equal(CErrorType.E_ERROR_CODE.PASSWORD_FAILURE, Assert.IsType<CErrorType>(end.Result).Code);
            backup.Dispose(); restore.Dispose(); client.Dispose();
        }
    }
}
