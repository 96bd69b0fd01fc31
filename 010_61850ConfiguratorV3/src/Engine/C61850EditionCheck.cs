/*
 * Returns a number chosen by the server edition in CGlobal.eServerEdition: 7 for E1, and 12 for E2
 * or any other value.
 */
using _61850ConfiguratorV3.GUI;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.SCL.Client;
using _61850ConfiguratorV3.IEC61850.SCL.Server;

namespace _61850ConfiguratorV3.Engine
{
    public static class C61850EditionCheck
    {
        public static int Get_LNNaming()
        {
            if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E1)
            {
                return 7;
            }
            if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
            {
                return 12;
            }
            return 12;
        }
    }
}
