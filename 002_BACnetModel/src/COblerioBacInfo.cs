/*
 * Builds a table of per-object-type info from native configuration data, and releases a native
 * buffer when disposed. The constructor walks the object types reported by the native module and
 * wraps each non-null configuration in a COblerioBacInfoObj keyed by type.
 */
using log4net;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BACnetModel
{
    public class COblerioBacInfo: CBacInfo
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(COblerioBacInfo));

        #region c++ private

        private unsafe void * m_pBuffer;
        
        #endregion

        #region c++ public

        /// <summary>
        /// Loads the Oblerio configuration of every object type: the definitions with the
        /// configurable, required and access flags of each property.
        /// </summary>
        public unsafe COblerioBacInfo()
        {
            // Clearing first leaves the table holding only object types for which the native
            // module returns a configuration.
            m_infoObjs.Clear();
            foreach (int type in NwabacModule.bacdef_get_obj_types())
            {
                CSDATA_stObjCfg* cfg = NwabacModule.csdata_get_obj_cfg(type);
                if (cfg != null)
                {
                    m_infoObjs[(E_OBJS)type] = new COblerioBacInfoObj(cfg);
                }
            }
        }

        /// <summary>
        /// b is true for explicit disposal and false for the finalizer path. Both branches release
        /// the native buffer, and the finally blocks make the base class dispose even when that
        /// release throws.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
        {
            if (b)
            {
                try
                {
                    DisposeManaged();
                }
                finally
                {
                    base.Dispose(true);
                }

            }
            else
            {
                try
                {
                    ReleaseBuffer();
                }
                finally
                {
                    base.Dispose(false);
                }

            }
        }

        #endregion

        private void DisposeManaged()
        {
            log.Warn("[COblerioBacInfo.cpp] COblerioBacInfo::~COblerioBacInfo(void ");
            // Releases the native buffer as part of explicit disposal.
            ReleaseBuffer();
        }

        private unsafe void ReleaseBuffer()
        {
            NwabacModule.delete(m_pBuffer);
        }
    }
}
