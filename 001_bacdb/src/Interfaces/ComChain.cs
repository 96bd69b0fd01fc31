/*
 * Abstract command whose availability and execution are delegated to its own Invoker. Subclasses
 * reach that invoker through Ivk; CanExecute, Execute and ExecuteIf all forward to it.
 */
using bacdb.GuiElements;
using System.Windows.Forms;
using bacdb.Properties;
using BACnetModel;


namespace bacdb.Interfaces
{
    public abstract class ComChain : Command
    {
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(ComChain));

        /// <summary>
        /// Each command chain owns one invoker for its whole lifetime, because the field is
        /// readonly.
        /// </summary>
        private readonly Invoker m_ivk = new Invoker();
        
        protected Invoker Ivk { get { return m_ivk; } }


        public override bool CanExecute
        {
            get
            {
                return m_ivk.CanExecute;
            }
        }


        public override void Execute()
        {
            log.Info("public override void Execute()");
            m_ivk.ExeCommands();
        }

        public override bool ExecuteIf()
        {
            log.Info("public override bool ExecuteIf()");
            // The conditional run reports the invoker's own result back to the caller.
            return m_ivk.ExeCommandsIf();
        }
    }
}
