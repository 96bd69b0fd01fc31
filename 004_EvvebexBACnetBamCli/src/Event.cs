/*
 * Managed scan events built from native event structures. The base holds the overall progress
 * value, obtained through the native CEvent conversion. The progress event adds device counts and
 * the bounds of the configured range and of the current sub-range. The validation event adds done
 * and total counts and the device just validated, converted through the scanner.
 */
using System;
using System.Text;
using BACnetModel;
using Evvebex.BACnet.Bam.Scan;

namespace Evvebex.BACnet.BamCli
{
    public class CEvent
    {
        /// <summary>
        /// Progress value taken from the native event when the managed event is constructed.
        /// </summary>
        double totalProgress;
        public double TotalProgress { get { return totalProgress; } }

        public CEvent(double totalProgress)
        {
            this.totalProgress = totalProgress;
        }
    }

    public class CEventProgress : CEvent
    {
        uint numTotalDevsFound;
        uint numDevsInSubRg;
        VInstNum low;
        VInstNum high;
        VInstNum currLow;
        VInstNum currHigh;

        /// <summary>
        /// All fields are read from the native event once, here; the getters only return the stored
        /// values.
        /// </summary>
        unsafe internal CEventProgress(Evvebex.BACnet.Bam.Scan.CEventProgress* ev)
            : base(Evvebex.BACnet.Bam.Scan.CEvent.Convert((Evvebex.BACnet.Bam.Scan.CEvent*)ev))
        {
            numTotalDevsFound = ev->numTotalDevsFound;
            numDevsInSubRg = ev->numDevsInSubRg;
            low = new VInstNum(&ev->low);
            high = new VInstNum(&ev->high);
            currLow = new VInstNum(&ev->currLow);
            currHigh = new VInstNum(&ev->currHigh);
        }

        public uint NumTotalDevsFound { get { return numTotalDevsFound; } }
        public uint NumDevsInSubRg { get { return numDevsInSubRg; } }
        /// <summary>
        /// A new pair is built on each call, and COrderedPair puts the smaller bound first, so low
        /// 50 with high 10 reads as (10, 50).
        /// </summary>
        public COrderedPair<VInstNum> CfgRange { get { return new COrderedPair<VInstNum>(low, high); } }
        public COrderedPair<VInstNum> SubRange { get { return new COrderedPair<VInstNum>(currLow, currHigh); } }
    }

    public class CEventValidation : CEvent
    {
        unsafe internal CEventValidation(Evvebex.BACnet.Bam.Scan.CEventValidation* ev)
            : base(Evvebex.BACnet.Bam.Scan.CEvent.Convert((Evvebex.BACnet.Bam.Scan.CEvent*)ev))
        {
            this.numDevsDone = ev->GetNumDevsDone;
            this.numTotalDevs = ev->GetNumTotalDevs;
            CDevice* rawDev = ev->GetDevice;
            // The device is converted to a CBacDev once, here, so Device returns the same managed
            // object each time.
            this.device = CScanner.ConvertRawDev(rawDev);
        }

        private CBacDev device;
        private uint numDevsDone;
        private uint numTotalDevs;

        public CBacDev Device { get { return device; } }
        public uint NumDevsDone { get { return numDevsDone; } }
        public uint NumTotalDevs { get { return numTotalDevs; } }
    }
}
