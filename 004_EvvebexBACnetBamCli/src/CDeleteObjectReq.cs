/*
 * Holds the object type and instance number that name the object this request targets. The
 * parameterless Send forwards to Send(CompletionHandler) with the stored onCompletion handler.
 */
namespace Evvebex.BACnet.BamCli
{
    public partial class CDeleteObjectReq : CBACnetReq
    {
        public override bool Send()
        {
            return Send(onCompletion);
        }

        private BACnetModel.E_OBJS m_ObjectType;
        private ushort m_InstanceNumber;

        public BACnetModel.E_OBJS ObjectType { get { return m_ObjectType; } set { m_ObjectType = value; } }

        public ushort InstanceNumber { get { return m_InstanceNumber; } set { m_InstanceNumber = value; } }
    }
}
