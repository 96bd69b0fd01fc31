/*
 * Groups up to three views of one device, the scanned one, the configuration and the database
 * entry, so that the pools can link them to each other. Only code in this assembly can fill the
 * slots, and every assignment tells each device still linked that its links changed.
 */
namespace BACnetModel
{
    public class CDevSpace
    {
        private CBacDev m_scan;
        private CBacDev m_database;
        private CConfigBacDev m_config;

        public CBacDev Scan
        {
            get
            {
                return m_scan;
            }
            
            internal set
            {
                m_scan = value;
                FireChangeEvent();
            }
        }

        public CConfigBacDev Config
        {
            get
            {
                return m_config;
            }

            internal set
            {
                m_config = value;
                FireChangeEvent();
            }
        }

        public CBacDev Database
        {
            get
            {
                return m_database;
            }
            internal set
            {
                m_database = value;
                FireChangeEvent();
            }
        }

        public CDevSpace()
        {
            m_scan = null;
            m_database = null;
            m_config = null;
        }

        /// <summary>
        /// Runs after the slot is written, so a newly set device is notified too and a cleared one
        /// is not; for example, setting Database to null notifies only Scan and Config, where these
        /// are set.
        /// </summary>
        private void FireChangeEvent()
        {
            if (m_scan != null)
                m_scan.FireChangeEvent(CBacDev.E_MODIFICATION.DEVLINKS);
            if (m_config != null)
                m_config.FireChangeEvent(CBacDev.E_MODIFICATION.DEVLINKS);
            if (m_database != null)
                m_database.FireChangeEvent(CBacDev.E_MODIFICATION.DEVLINKS);
        }
    }
}
