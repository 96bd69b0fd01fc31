/*
 * Status holder shared by jobs; the browse loop in CMMS acts on IDLE, SENT, RECEIVED and ABORT.
 */
namespace _61850ConfiguratorV3.Browsing.Engine.Service
{
    internal class CServiceBase
    {
        public ENUM_STATUS Status { get; set; }

        public enum ENUM_STATUS
        {
            IDLE,
            SENT,
            WAIT,
            RECEIVED,
            ERROR,
            ABORT
        }
    }
}
