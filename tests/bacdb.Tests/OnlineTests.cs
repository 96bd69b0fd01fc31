/*
 * Runs the service layer and its online tasks against a simulated BACnet network built in-process.
 * The constructor resets the simulated network, adds device 1001 with a password, an analog value
 * and two file objects filled from the test data, registers an invoker that posts callbacks to a
 * control's thread, and starts the services. Each test discovers the device with ScanPlant and
 * then runs scans, uploads, downloads, resets, monitoring, file reads, aborts or backup, polling
 * with WaitFor. WaitFor pumps Windows messages, so callbacks posted with BeginInvoke run on the
 * test thread. Dispose shuts the services down, waits until they are offline and clears the
 * simulation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BACnetModel;
using Evvebex.BACnet.Bam;
using Evvebex.BACnet.BamCli;
using bacdb.BacTasks;
using bacdb.Interfaces;
using Xunit;

namespace bacdb.Tests
{
    /// <summary>001's services and online jobs over 004 against a simulated device (stubs/BacStack/Bam).</summary>
    public class OnlineTests : IDisposable
    {
        /// <summary>
        /// The same address string is used to create the simulated device and to address every
        /// request to it.
        /// </summary>
        static readonly string Addr = new CAddressBacVal("0:127.0.0.1.186.192").ToString();
        readonly CSimDevice sim;
        // stands for the host's window: results of the services are handed to its thread
        readonly System.Windows.Forms.Control ui = new System.Windows.Forms.Control();

        public OnlineTests()
        {
            CSimNet.Clear();
            // The password "secret" is what the reset and backup requests send; the wrong-password
            // case sends "guess".
            sim = CSimNet.Add(new CSimDevice(1001, Addr, "Plant", 7) { Password = "secret" });
            CSimObject temp = sim.AddObject((uint)E_OBJS.ANALOG_VALUE, 1, "Temp");
            // Out-of-service starts as false; the monitoring test later flips it to true on the
            // device side.
            sim.SetValue(temp, (uint)E_PROPS.PROP_OUT_OF_SERVICE, new CBoolBacVal(false).WrappedPropContents);
            sim.AddObject((uint)E_OBJS.FILE, 3, "OVERRIDE.XML");
            sim.AddObject((uint)E_OBJS.FILE, 4, "SYMBOLS.XML");
            // File object 3 holds the override data and file object 4 holds the symbol data;
            // uploads read these bytes and downloads overwrite them.
            sim.Files[3] = File.ReadAllBytes(Path.Combine("Data", "plant_override.xml"));
            sim.Files[4] = File.ReadAllBytes(Path.Combine("Data", "plant.symxml"));
            // the host registers its UI-thread invoker
            IntPtr handle = ui.Handle;
            // BeginInvoke needs the control's window handle, which reading Handle on the previous
            // line creates; posted callbacks run only when this thread pumps messages.
            CInvokable.RegisterInvoker((ivk, list) => ui.BeginInvoke((Action)(() => CInvokable.InvokerCallback(ivk, list))));
            BacDB.ClearNet();
            BacDB.SetWhoIsTimeout(300);
            BacDB.InitServices();
        }

        public void Dispose()
        {
            // ShutDown runs only when the services are online, because a test may already have
            // shut them down.
            if (BacDB.Online)
                BacDB.ShutDown();
            WaitFor(() => BacDB.State == BacDB.ServiceState.Offline);
            ui.Dispose();
            CSimNet.Clear();
        }

        /// <summary>
        /// The compiler fills in the caller's line number so a timeout message names the waiting
        /// line; the limit is 10 seconds, and each 10 ms round pumps messages to run queued
        /// callbacks.
        /// </summary>
        static void WaitFor(Func<bool> cond, [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!cond())
            {
                Assert.True(DateTime.Now < end, "timed out waiting at line " + line);
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        static CBacDev ScanPlant()
        {
            bool done = false;
            // The scan reports progress as text; the message starting "The scan added" marks the
            // end of the network scan.
            BacScanner.StringDelegate seen = m => { if (m.StartsWith("The scan added")) done = true; };
            BacScanner.Instance.ScanMessageEvent += seen;
            BacScanner.ScanNetwork();
            WaitFor(() => done);
            BacScanner.Instance.ScanMessageEvent -= seen;
            // The handler is removed before returning so later scans do not keep setting a stale
            // flag.
            return BacDB.BacNet.ScanPool[1001];
        }

        [Fact]
        public void ServicesScanAndUploadConfiguration()
        {
            Assert.True(BacDB.Online);
            Assert.True(BacScanner.Online);
            CBacDev dev = ScanPlant();
            Assert.Equal("Plant", dev.Name);

            // deep scan through the task: objects, then their properties
            var messages = new List<string>();
            BacScanner.Instance.ScanMessageEvent += messages.Add;
            BacScanTask scan = new BacScanTask(dev, null);
            scan.Start();
            WaitFor(() => scan.IsFinished);
            BacScanner.Instance.ScanMessageEvent -= messages.Add;
            Assert.True(dev.DevGuiInfo.IsDeepScanned);
            CBacObj temp = dev.GetObjectByName("Temp");
            Assert.True(temp.IsScanned);
            Assert.False(((CBoolBacVal)temp.PropertyById(E_PROPS.PROP_OUT_OF_SERVICE).Value).Get());
            Assert.Contains(messages, m => m.StartsWith("Object scanning for Plant"));

            // upload: symbol file (file object 4) and override file (file object 3) into a config device
            CConfigBacDev cdev = BacDev.GenerateConfigDevice(dev, true, false);
            Assert.Null(cdev.GetObjectByName("PLC.Temp"));
            BacTask upload = null;
            // The callback can receive several tasks; only the UploadConfigurationTask is kept,
            // and WaitFor waits until it is both handed over and done.
            BacLoader.UploadConfiguration(cdev, new CAddressBacVal(Addr), t => { if (t is UploadConfigurationTask) upload = t; }, false);
            WaitFor(() => upload != null && upload.IsDone());
            Assert.True(upload.IsFinished, upload.Message);
            Assert.NotNull(cdev.GetObjectByName("PLC.Temp"));
            Assert.NotNull(cdev.GetObjectByName("Extra"));
            // The override source ends with the name of file object 3, so the override file is
            // located through that file object.
            Assert.EndsWith("/etc/OVERRIDE.XML", cdev.OverrideSource);
            // the merged device keeps the scanned file objects 3 and 4 for the next upload
            Assert.NotNull(cdev.GetObject(new CObjIdentifierBacVal(E_OBJS.FILE, 3)));
            Assert.NotNull(cdev.GetObject(new CObjIdentifierBacVal(E_OBJS.FILE, 4)));

            BacDB.ShutDown();
            WaitFor(() => BacDB.State == BacDB.ServiceState.Offline);
            Assert.False(BacScanner.Online);
            // After a shutdown the scanner is offline too; the toggle returns true and brings the
            // services back online, which Dispose then shuts down again.
            Assert.True(BacDB.ToggleOnlineOfflineMode());
            Assert.True(BacDB.Online);
        }

        [Fact]
        public void DownloadConfigurationWithReset()
        {
            CBacDev dev = ScanPlant();
            CConfigBacDev cdev = new CConfigBacDev("", false);
            using (FileStream fs = File.OpenRead(Path.Combine("Data", "plant.symxml")))
                BacParser.ImportSymXmlFile(cdev, fs, "plant.symxml", false);
            // Emptying both files first proves that the bytes checked afterwards were written by
            // this download.
            sim.Files[3] = new byte[0];
            sim.Files[4] = new byte[0];
            // This overload returns the task without starting it; true together with the password
            // asks for a device reset, which ReinitCount 1 confirms afterwards.
            BacTask task = BacLoader.DownloadConfiguration(cdev, new CAddressBacVal(Addr), 1001, true, new CStringBacVal("secret"), null, dev, false);
            task.Start();
            WaitFor(() => task.IsDone());
            Assert.True(task.IsFinished, task.Message);
            Assert.Equal(1, sim.ReinitCount);
            // The downloaded override file parses back into a device that contains PLC.Temp, and
            // the symbol file contains the ElreViaSymbolTable root name.
            CConfigBacDev written = new Helper.OverrideParser().ParseFileSync(new MemoryStream(sim.Files[3]));
            Assert.NotNull(written.GetObjectByName("PLC.Temp"));
            Assert.Contains("ElreViaSymbolTable", System.Text.Encoding.UTF8.GetString(sim.Files[4]));
            // the overload without a reset starts the download itself
            sim.Files[3] = new byte[0];
            BacTask plain = null;
            BacLoader.DownloadConfiguration(cdev, new CAddressBacVal(Addr), 1001, t => plain = t, dev, false);
            WaitFor(() => plain != null && plain.IsDone());
            Assert.True(plain.IsFinished, plain.Message);
            Assert.NotEmpty(sim.Files[3]);

            // a wrong password ends the reset in an error
            ResetDeviceTask reset = new ResetDeviceTask(new CAddressBacVal(Addr), new CStringBacVal("guess"), null);
            reset.Start();
            WaitFor(() => reset.IsDone());
            Assert.True(reset.IsError);
            Assert.Equal("security, password-failure", reset.Message);
        }

        [Fact]
        public void MonitorValuesAndOnlineState()
        {
            CBacDev dev = ScanPlant();
            // If the plant scan did not list Temp, AddTemp scans the device first; ?? calls it
            // only in that case.
            BacScanner.ScanObject(dev.GetObjectByName("Temp") ?? AddTemp(dev));
            CBacObj temp = dev.GetObjectByName("Temp");
            WaitFor(() => temp.IsScanned);
            CBacProp oos = temp.PropertyById(E_PROPS.PROP_OUT_OF_SERVICE);
            var seen = new List<CBacVal>();
            // ValueUpdatedEvent is static, so the handler is removed in finally to keep it out of
            // later tests.
            BacProp.ValueUpdatedEvent += seen.Add;
            try
            {
                BacMon.SetMonitor(oos, true, false, true);
                BacMon.SetMonitor(dev, true, false, true);
                Assert.True(BacMon.HasMonitor(oos));
                BacMon.DeActivatePropertiesMonitor(true);
                BacMon.DeActivateDeviceMonitor(true);
                // The value is changed on the simulated device only; the wait then requires the
                // monitored value to become true, and the update event to have delivered the
                // property's value.
                sim.SetValue(sim.Find((uint)E_OBJS.ANALOG_VALUE, 1), (uint)E_PROPS.PROP_OUT_OF_SERVICE, new CBoolBacVal(true).WrappedPropContents);
                // a scanned device's value goes to the monitored value
                WaitFor(() => oos.MonitoredValue is CBoolBacVal && ((CBoolBacVal)oos.MonitoredValue).Get());
                Assert.Contains(oos.Value, seen);
                // Taking the simulated device offline must make dev.IsOnline false, and bringing
                // it back must restore it.
                sim.Online = false;
                WaitFor(() => !dev.IsOnline);
                sim.Online = true;
                WaitFor(() => dev.IsOnline);
                // After ClearAllMonitors the property reports no monitor.
                BacMon.ClearAllMonitors();
                Assert.False(BacMon.HasMonitor(oos));
            }
            finally { BacProp.ValueUpdatedEvent -= seen.Add; }
        }

        static CBacObj AddTemp(CBacDev dev)
        {
            // The wait needs both Temp to exist and the device scan to have ended before the
            // object is returned.
            BacScanner.ScanDevice(dev, false);
            WaitFor(() => dev.GetObjectByName("Temp") != null && !BacScanner.IsScanActive(dev));
            return dev.GetObjectByName("Temp");
        }

        [Fact]
        public void AddScannedDeviceToDatabase()
        {
            CBacDev dev = ScanPlant();
            AddToDatabaseTask add = new AddToDatabaseTask(BacTools.GenList(dev), null, false);
            add.Start();
            WaitFor(() => add.IsDone());
            Assert.True(add.IsFinished, add.Message);
            // Start completes the task, and Execute afterwards is what puts the device into
            // DatabasePool as a CGenericBacDev with its objects.
            add.Execute();
            Assert.True(BacPool.IsInDatabase(dev));
            Assert.IsType<CGenericBacDev>(BacDB.BacNet.DatabasePool[1001]);
            Assert.NotNull(BacDB.BacNet.DatabasePool[1001].GetObjectByName("Temp"));
            // adding the now deep-scanned device again skips its scan and finishes at once
            AddToDatabaseTask again = new AddToDatabaseTask(BacTools.GenList(dev), null, false);
            again.Start();
            // No WaitFor is used: for a deep-scanned device Start must already have finished when
            // it returns.
            Assert.True(again.IsFinished);
        }
    
        [Fact]
        public void FileTasksInABatchAndAbort()
        {
            CBacDev dev = ScanPlant();
            // AddTemp scans the device's objects so that the file object OVERRIDE.XML can be found
            // by name.
            AddTemp(dev);
            CBacObj f3 = dev.GetObjectByName("OVERRIDE.XML");
            var s3 = new MemoryStream(); var s4 = new MemoryStream(); var progress = new List<int>();
            BacReadFileTask read3 = new BacReadFileTask(f3, s3, null);
            // Progress is recorded only when it is valid; the last value recorded must be 100.
            read3.ProcessUpdated += (o, e) => { if (read3.IsValidProgress) progress.Add(read3.Progress); };
            BatchTask batch = new BatchTask("read", null);
            batch.AddTask(read3);
            // This read is built from f3 with instance 4, and its stream matching file 4 shows
            // that the number selects the file object to read.
            batch.AddTask(new BacReadFileTask(f3, 4, s4, null));
            batch.Start();
            WaitFor(() => batch.IsDone());
            Assert.True(batch.IsFinished);
            Assert.Equal(sim.Files[3], s3.ToArray());
            Assert.Equal(sim.Files[4], s4.ToArray());
            Assert.Equal(100, progress.Last());

            // A 50 ms response delay keeps the read running when Abort is called, and an aborted
            // read ends as an error.
            sim.ResponseDelayMs = 50;
            BacReadFileTask slow = new BacReadFileTask(f3, new MemoryStream(), null);
            slow.Start();
            slow.Abort();
            WaitFor(() => slow.IsDone());
            Assert.True(slow.IsError);
        }

        [Fact]
        public void AbortScanOfADevice()
        {
            CBacDev dev = ScanPlant();
            // A 100 ms delay keeps the deep scan active long enough for IsScanActive to be true;
            // after the abort the device is neither deep-scanned nor scanning.
            sim.ResponseDelayMs = 100;
            BacScanner.ScanDevice(dev, true);
            Assert.True(BacScanner.IsScanActive(dev));
            BacScanner.AbortScan(dev);
            WaitFor(() => !BacScanner.IsScanActive(dev));
            Assert.False(dev.DevGuiInfo.IsDeepScanned);
            Assert.False(dev.DevGuiInfo.IsDeepScanActive);
        }

        [Fact]
        public void BackupRestoreHolder()
        {
            CBRClient client = BacBR.Init();
            Assert.True(BacBR.IsInit);
            // A second Init throws while the client is open; after Close, a second Close throws
            // too.
            Assert.Throws<OblerioAppException>(() => BacBR.Init());
            var saved = new MemoryStream(); bool done = false; Evvebex.BACnet.BamCli.CProgress end = null;
            // The progress callback marks completion; the result is read from the completion
            // progress only.
            var backup = new CBackup(client) { Progress = (p, c, pr) => { if (pr.IsCompletion) { end = pr; done = true; } } };
            // The call binds instance 1001 to the address and reads file object 3 into saved; true
            // means the read was started, and its end arrives through Progress.
            Assert.True(backup.ReadWithAdressbindíng(new CDevAddrBinding(new VInstNum(1001), new CAddressBacVal(Addr)),
                new CStringBacVal("secret"), 10, new VObjectId(E_OBJS.FILE, new VInstNum(3)), saved));
            WaitFor(() => done);
            Assert.True(end.Result.IsOk);
            Assert.Equal(sim.Files[3], saved.ToArray());
            // The backup is disposed before the client is closed.
            backup.Dispose();
            BacBR.Close();
            Assert.Throws<OblerioAppException>(() => BacBR.Close());
        }
}
}
