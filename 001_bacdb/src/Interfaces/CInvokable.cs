/*
 * Holds one process-wide invoker delegate through which tasks are run. RegisterInvoker must be
 * called before InvokeFunction, which passes the task and its arguments straight to that delegate.
 * InvokerCallback then hands the arguments back to the task's own InvokerCallback.
 */
using BACnetModel;


namespace bacdb.Interfaces
{
    public static class CInvokable
    {
        public delegate void InvokerDelegate(IInvokable task, object[] list);


        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CInvokable));

        /// <summary>
        /// Null until RegisterInvoker is called; each later registration replaces the earlier
        /// delegate.
        /// </summary>
        private static CInvokable.InvokerDelegate m_ivk = null;


        public static void RegisterInvoker(CInvokable.InvokerDelegate ivk)
        {
            log.Info("public static void RegisterInvoker(InvokerDelegate ivk)");
            m_ivk = ivk;
        }


        public static void InvokerCallback(IInvokable ivk, object[] list)
        {
            log.Info("public static void InvokerCallback(IInvokable ivk, object[] list)");
            
            // Both a missing task and an empty argument array are rejected before the task is
            // called back.
            if (ivk == null || list.Length == 0)
            {
                throw new OblerioMissingValueException("InvokerCallback Error: task null or parameter list empty.");
            }
            ivk.InvokerCallback(list);
        }


        public static void InvokeFunction(IInvokable ivk, params object[] list)
        {
            log.Info("public static void InvokeFunction(IInvokable ivk, params object[] list)");
            // If no invoker has been registered, m_ivk is null and this call throws
            // NullReferenceException.
            m_ivk(ivk, list);
        }
    }
}
