/*
 * Declares types nested in the PropertyBox control: a change-notification delegate with an extra
 * property argument, and a struct pairing a control with a flag.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

namespace IEC61850Konfigurator
{
    public partial class PropertyBox : UserControl
    {
        /// <summary>
        /// Extends the standard sender and EventArgs signature with a third argument, the
        /// CiecClassProperty passed to handlers.
        /// </summary>
        public delegate void PropertyChangedEventHandler(System.Object sender, System.EventArgs e, CiecClassProperty cRaiseProperty);
        private struct stcControl
        {
            public Control cRef;
            public Boolean xUse;
        }
    }
}
