/*
 * A TextBox subclass whose constructor only calls the base constructor.
 */
using System.Windows.Forms;

namespace _61850ConfiguratorV3
{
    class TextBoxAD : TextBox
    {
        public TextBoxAD()
            : base()
        {
        }
    }
}
