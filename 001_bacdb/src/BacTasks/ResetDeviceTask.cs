/*
 * Task that sends a BACnet reinitialize-device request to a given address, with an optional
 * password. It finishes or fails from the request's completion callback.
 */
using bacdb.Interfaces;
using System.Threading;
using StringDictionary = System.Collections.Generic.Dictionary<string, string>;
using BACnetModel;
using Evvebex.BACnet.BamCli;
using log4net;

namespace bacdb.BacTasks
{
    public class ResetDeviceTask : BacTask
    {
        private static log4net.ILog _log_auto = log4net.LogManager.GetLogger(typeof(ResetDeviceTask));
        private readonly CAddressBacVal m_adr;
        private readonly CStringBacVal m_pw;

        public ResetDeviceTask(CAddressBacVal adr, CStringBacVal pw, StatusUpdateDelegate stdel)
            : base(stdel)
        {
            _log_auto.Info(": base(stdel)");
            // The address is required; the password may be null and is assigned to the request
            // unchanged.
            if (adr == null)
                throw new OblerioMissingValueException("Cannot reset: address missing.");
            m_adr = adr;
            m_pw = pw;
        }

        public override void Start()
        {
            _log_auto.Info("public override void Start()");
            base.Start();

            CReinitDevReq req = new CReinitDevReq(m_adr);
            req.Password = m_pw;
            // Blocks the calling thread for one second after base.Start and before the request is
            // sent.
            Thread.Sleep( 1000 );
            // The task's final state is set only in ResetCompletionHandler, not here.
            req.Send(this.ResetCompletionHandler);


        }

        private void ResetCompletionHandler(CBACnetReq req)
        {
            _log_auto.Info("private void ResetCompletionHandler(CBACnetReq req)");
            // Any non-OK failure becomes ERROR with its failure string; a null or OK failure
            // counts as success.
            if (req.Failure != null && !req.Failure.IsOk)
            {
                Message = BacTools.GetFailureString(req.Failure);
                State = E_STATES.ERROR;
                return;
            }

            State = E_STATES.FINISHED;

        }
    }
}
