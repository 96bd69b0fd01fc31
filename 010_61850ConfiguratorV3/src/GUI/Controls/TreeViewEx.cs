/*
 * A tree view that keeps one window message away from the standard handling and swallows any
 * exception thrown while processing messages.
 */
using System;
using System.Windows.Forms;


namespace _61850ConfiguratorV3.GUI.Controls
{
    class TreeViewEx : TreeView
    {

        protected override void WndProc(ref Message m)
        {
            try
            {
                // Messages with this identifier get a zero result and never reach the base
                // TreeView handling.
                if (m.Msg == 0x203)
                    m.Result = IntPtr.Zero;
                else
                    base.WndProc(ref m);
            }
            catch (Exception e)
            {
                // Do not handle error
            }
        }

    }
}
