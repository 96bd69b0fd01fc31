/*
 * Holds the settings of a request that adds an object to a device: object type, name, instance
 * number, an auto-assign flag and a property list. The parameterless Send forwards to
 * Send(CompletionHandler), passing whatever handler is already stored in onCompletion.
 */
using System.Collections.Generic;

namespace Evvebex.BACnet.BamCli
{
    public partial class CAddObjectReq : CBACnetReq
    {
        public override bool Send()
        {
            return Send(onCompletion);
        }

        private BACnetModel.E_OBJS m_ObjectType;
        private BACnetModel.CStringBacVal m_ObjectName;
        private ushort m_InstanceNumber;
        private bool m_AutoAssign;
        private List<BACnetModel.CBacInfoProp> m_propInfoList;

        public BACnetModel.E_OBJS ObjectType { get { return m_ObjectType; } set { m_ObjectType = value; } }
        public BACnetModel.CStringBacVal ObjectName { get { return m_ObjectName; } set { m_ObjectName = value; } }
        public ushort InstanceNumber { get { return m_InstanceNumber; } set { m_InstanceNumber = value; } }
        public bool AutoAssign { get { return m_AutoAssign; } set { m_AutoAssign = value; } }

        /// <summary>
        /// Only the list reference is stored, so changes the caller later makes to that same list
        /// are seen through this request.
        /// </summary>
        public void SetPropInfoList(List<BACnetModel.CBacInfoProp> _PropInfoList)
        {
            m_propInfoList = _PropInfoList;
        }
    }
}
