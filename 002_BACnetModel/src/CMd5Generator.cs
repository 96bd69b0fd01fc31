/*
 * Declares a class with no members beyond static and instance constructors, both with empty
 * bodies.
 */
using System.Windows.Forms;
using System.Security.Cryptography;

namespace BACnetModel
{
    public class CMd5Generator
    {
        #region Constructors
        static CMd5Generator()
        {

        }

        public CMd5Generator()
        {

        }
        #endregion
    }
}
