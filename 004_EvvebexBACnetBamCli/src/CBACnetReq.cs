namespace Evvebex.BACnet.BamCli
{
    /// <summary>
    /// Abstract class for executing different BACnet requests (e.g. bacWriteProp, bacReadProp, ...)
    /// </summary>
    public abstract class CBACnetReq
    {
        /// <summary>
        /// Called once when a request that Send accepted has completed, whether it succeeded or
        /// failed.
        /// </summary>
        public delegate void CompletionHandler(CBACnetReq req);

        /// <summary>
        /// Sends this request towards a device. This function does not block.
        /// If the function returns true, the corresponding failure object is set in
        /// "failure" and "onCmpl" is called when the request has completed (successfully
        /// or not). Use "failure" to query details about the completion.
        /// If the function returns false, "failure" is "null" and "onCmpl" is never called.
        /// </summary>
        /// <param name="onCmpl">Optional completion handler to set "OnCompleted". May be null.</param>
        /// <returns>True if the request is being iniated. "failure" is set in this case</returns>
        abstract public bool Send(CompletionHandler onCmpl);

        /// <summary>
        /// Sends this request towards a device. This function does not block.
        /// If the function returns true, the corresponding failure object is set in
        /// "failure" and "OnCompleted" is called when the request has completed (successfully
        /// or not). Use "failure" to query details about the completion.
        /// If the function returns false, "failure" is "null" and "OnCompleted" is never called.
        /// </summary>
        /// <returns>True if the request is being iniated. "failure" is set in this case</returns>
        abstract public bool Send();

        /// <summary>
        /// Stays null until Send returns true. After that it describes how the request completed.
        /// </summary>
        internal IFailure failure;
        /// <summary>
        /// Remains null when no handler was supplied, in which case no callback is made.
        /// </summary>
        internal CompletionHandler onCompletion;
        protected BACnetModel.CAddressBacVal destAddr;

        #region CONSTRUCTION
        public CBACnetReq(BACnetModel.CAddressBacVal destAddr)
        {
            failure = null;
            onCompletion = null;
            this.destAddr = destAddr;
        }
        /// <summary>
        /// With this constructor the destination must be set through Address before sending.
        /// </summary>
        public CBACnetReq()
        {
            failure = null;
            onCompletion = null;
            destAddr = null;
        }
        #endregion

        #region PROPERTIES
        public BACnetModel.CAddressBacVal Address { get { return destAddr; } set { destAddr = value; } }

        public IFailure Failure { get { return failure; } }
        #endregion

        #region SENDING
        internal unsafe delegate bool DStart(Evvebex.BACnet.Bam.BamInstance* bam, string addr, Evvebex.BACnet.Bam.ResultHandler done);

        /// <summary>
        /// Hands the request to the started BAM; the result arrives in OnRawResult.
        /// </summary>
        internal unsafe bool Start(CompletionHandler onCmpl, DStart start)
        {
            Evvebex.BACnet.Bam.BamInstance* bam = Evvebex.BACnet.Bam.BamInstance.Current;
            if (bam == null) { return false; }
            onCompletion = onCmpl;
            failure = new CBamResult(CBamResult.E_CODE.DELAYED);
            if (start(bam, BamNative.Addr(destAddr), OnRawResult)) { return true; }
            failure = null;
            return false;
        }

        internal virtual unsafe void OnRawResult(Evvebex.BACnet.Bam.CResult* res)
        {
            failure = BamNative.ToFailure(res);
            if (onCompletion != null) { onCompletion(this); }
        }
        #endregion
    }
}
