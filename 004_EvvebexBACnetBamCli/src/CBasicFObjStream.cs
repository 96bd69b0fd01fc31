using BACnetModel;
using Evvebex.BACnet.Bam;
using log4net;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;

namespace Evvebex.BACnet.BamCli
{
    /// <summary>
    /// Basic File object stream to a file object of a peer device.
    /// </summary>
    public abstract class CBasicFObjStream : IDisposable {
        private CFIOClient fioClient;
        private CDevAddrBinding binding;
        private VInstNum fileInst;

        /// <summary>
        /// Progress callback. It passes the stream itself, so one handler can serve several
        /// streams.
        /// </summary>
        public delegate void DProgress(CBasicFObjStream inst, CProgress progress);

        #region Properties
        //-------------------------------------------------------------------------
        abstract internal void DeleteRawArchive();
        abstract internal void ClearRawAcc();

        /// <summary>
        /// File IO client of this stream
        /// </summary>
        public CFIOClient FIOClient { get { return fioClient; } }

        /// <summary>
        /// Peer device address binding
        /// </summary>
        public CDevAddrBinding DevAddrBinding { get { return binding; } }

        /// <summary>
        /// File object instance number this stream is accessing.
        /// </summary>
        public VInstNum FileInstNum { get { return fileInst; } }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// create a basic file io stream instance to a target device.
        /// </summary>
        protected CBasicFObjStream(CFIOClient fioClient, CDevAddrBinding binding, VInstNum fileInst) 
        { 
            // References are stored as given without null checks. The stream does not create the
            // client or the binding.
            this.fioClient = fioClient; 
            this.binding = binding; 
            this.fileInst = fileInst; 
        }
        #endregion Constructors

        #region Dispose
        //-------------------------------------------------------------------------
        /// <summary>
        /// Release resources held by the stream.
        /// b is true when called from Dispose().
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool b) {
        }

        /// <summary>
        /// Release all resources held by this object.
        /// </summary>
        public void Dispose() {
            // Dispatches to the subclass override; the base implementation releases nothing.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion Dispose
    }
}
