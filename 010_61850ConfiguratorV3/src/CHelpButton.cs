/*
 * A Button subclass whose constructor only calls the base constructor.
 */
using System.Windows.Forms;

namespace _61850ConfiguratorV3
{
    class CHelpButton : Button
    {
        public CHelpButton()
            : base()
        {
        }
    }
}
