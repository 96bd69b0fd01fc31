/*
 * Builds a lookup from each object type reported by the native BACnet definitions to a CBacInfoObj
 * that wraps that type's native definition, and answers object-type and property queries from it.
 * The constructor fills the table once, and nothing shown changes it afterwards. Lookups for a
 * type missing from the table return null instead of throwing. Dispose() takes the tracing path of
 * Dispose(bool), and only the other path frees the native default buffer.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BACnetModel
{
    public class CBacInfo : IDisposable
    {
        public static ILog log = LogManager.GetLogger(typeof(CBacInfo));
        protected Dictionary<E_OBJS, CBacInfoObj> m_infoObjs;

        private unsafe void* dflt_buffer;

        /// <summary>
        /// Loads the definitions of every object type the BACnet stack defines.
        /// </summary>
        public unsafe CBacInfo()
        {
            m_infoObjs = new Dictionary<E_OBJS, CBacInfoObj>();
            foreach (int type in NwabacModule.bacdef_get_obj_types())
            {
                // Assigning through the indexer means a type reported twice keeps only its last
                // definition, where Add would throw.
                m_infoObjs[(E_OBJS)type] = new CBacInfoObj(NwabacModule.bacdef_get_obj((BACSTAC_OBJECT_TYPE)type));
            }
        }

        /// <summary>
        /// The object types with definitions.
        /// </summary>
        public List<E_OBJS> SupportedObjects()
        {
            return new List<E_OBJS>(m_infoObjs.Keys);
        }

        private unsafe void FreeDefaultBuffer()
        {
            Module1.free(dflt_buffer);
        }

        private void TraceDestruction()
        {
            log.Warn("[CBacInfo.cpp] CBacInfo::~CBacInfo(void ");
        }

        public virtual CBacInfoObj GetObjInfo(E_OBJS objType)
        {
            bool found = true;
            CBacInfoObj infoObj = null;
            if (this.m_infoObjs.TryGetValue(objType, out infoObj) == found)
            {
                return infoObj;
            }
            return null;
        }

        public virtual CBacInfoProp GetProperty(E_OBJS objType, E_PROPS propId)
        {
            CBacInfoObj infoObj = this.GetObjInfo(objType);

            if (infoObj == null)
            {
                return null;
            }
            // Finding the property within the type is left to CBacInfoObj's indexer.
            return infoObj[propId];
        }

        public static uint GetNumberOfGroups()
        {
            log.Warn("[CBacInfo.cpp] CBacInfo::GetNumberOfGroups( ");

            return 30u;
        }

        /// <summary>
        /// With b true, only a trace is written. Only the false path calls FreeDefaultBuffer.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
        {
            if (b)
            {
                log.Warn("[CBacInfo.cpp] CBacInfo::~CBacInfo(void ");
            }
            else
            {
                FreeDefaultBuffer();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
