namespace Evvebex.BACnet.BamCli
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// provides an opened output stream for a device file
    /// </summary>
    public partial class CFObjOStream : CBasicFObjStream
    {
        /// <summary>
        /// Owned native output stream; stays null if allocation or construction failed.
        /// </summary>
        private unsafe Evvebex.BACnet.Bam.FCli.COStream* rawOStream;
        private unsafe Evvebex.BACnet.Bam.CIArchive*  rawIArchive;

        private unsafe Evvebex.BACnet.Bam.FCli.CAcc* rawAcc;

        /// <summary>
        /// opens an output stream for the file
        /// </summary>
        public unsafe CFObjOStream(CFIOClient fioclient, CDevAddrBinding binding, VInstNum fileInst) : base(fioclient, binding, fileInst)
        {
            // Becomes true only when the native stream setup has finished without throwing.
            bool bOk = false;
            try
            {
                // The native object is placement-constructed into a raw block of 140 bytes, which
                // must match the native class size.
                Evvebex.BACnet.Bam.FCli.COStream* pRawOStream =
                    (Evvebex.BACnet.Bam.FCli.COStream*) BamNative.@new(140);
                try
                {
                    if(pRawOStream != null)
                        rawOStream = BamNative.COStream_Construct(pRawOStream, fioclient.RawClient);
                    else
                        rawOStream = null;
                }
                finally
                {
                    // Frees the raw block when allocation returned null or construction threw,
                    // because no field holds it yet.
                    if (rawOStream == null) // new or assignment failed
                        BamNative.delete(pRawOStream);
                }
                bOk = true;
            }
            finally
            {
                // Releases the base part on failure, since the caller never gets an instance to
                // dispose.
                if (!bOk)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// aborts the write process of the output stream
        /// </summary>
        public unsafe void Abort()
        {
            // The output stream is cast to its native base type, which declares Abort; it uses
            // RawStream, so a derived override decides which stream is aborted.
            BamNative.CStream_Abort((Evvebex.BACnet.Bam.FCli.CStream*)RawStream);
        }
  
        /// <summary>
        /// returns the native C/C++ output stream object.
        /// </summary>
        protected virtual unsafe Evvebex.BACnet.Bam.FCli.COStream* RawStream { get { return rawOStream; } }

        /// <summary>
        /// clears the member variable rawAcc.
        /// </summary>
        internal override unsafe void ClearRawAcc()
        {
            // Only drops the pointer; ownership of the accessor lies elsewhere.
            rawAcc = null;    
        }

        /// <summary>
        /// frees all resources if b == true
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
        {
            // Explicit disposal releases managed and then base resources; the finalizer path
            // releases only unmanaged ones.
            if(b)
            {
                try
                {
                    DisposeManaged();
                }
                finally
                {
                    // The base is always disposed, even when DisposeManaged throws.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    DisposeUnmanaged();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    };
}
