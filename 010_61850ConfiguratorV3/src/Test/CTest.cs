/*
 * Base-class element for the client target, loading its properties in the constructor.
 */
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.IEC61850.Class.Basic.Enum;

namespace _61850ConfiguratorV3.Test
{
    class CTest: CBaseClass
    {

        public CTest():base()
        {
            GetMyProperties(CGlobal.ENUM_61850_TARGET.Client);
        }




    }
}
