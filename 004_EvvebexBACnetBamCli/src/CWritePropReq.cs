/*
 * Names the property a write targets, either through a model property or through an explicit
 * ObjectId and PropertyId pair. It also holds the value to write, an optional index, a priority
 * and a maximum APDU length. The parameterless Send forwards to Send(CompletionHandler) with the
 * stored onCompletion handler.
 */
namespace Evvebex.BACnet.BamCli
{
    public partial class CWritePropReq : CBACnetReq
    {
        private BACnetModel.CBacProp prop;

        private VObjectId objId;
        private BACnetModel.E_PROPS propId;
        private BACnetModel.CBacVal value;
        private VIndex idx;
        private VPriority prio;

        private uint nMaxApdu;

        public override bool Send()
        {
            return Send(onCompletion);
        }

        public BACnetModel.CBacProp Property
        {
            get
            {
                return prop;
            }
            set
            {
                // Without a property or its parent object, prop is cleared and the instance number
                // becomes the uint.MaxValue marker; the object type and propId keep their previous
                // values.
                if (value == null || value.Parent == null)
                {
                    prop = null;
                    objId.instNum.num = uint.MaxValue;
                    return;
                }

                prop = value;

                BACnetModel.CBacObj obj = value.Parent; uint ino = obj.InstNr;
                VInstNum instance;

                // Instance numbers above 4194303, the largest 22-bit value, are replaced by
                // uint.MaxValue; for example 5000000 becomes 4294967295, and 4194303 stays as it
                // is.
                instance.num = ino; if (ino > 4194303u) instance.num = uint.MaxValue;

                VObjectId tObjId;
                tObjId.type = obj.Type;
                tObjId.instNum = instance;
                objId = tObjId;
                // Only the object and property ids are taken from the model property; the value,
                // index and priority must still be set on their own.
                propId = value.Id;
            }
        }

        /// <summary>
        /// Setting an id directly drops prop, so Property returns null once the ids no longer match
        /// a model property.
        /// </summary>
        public VObjectId ObjectId { get { return objId; } set { prop = null; objId = value; } }
        public BACnetModel.E_PROPS PropertyId { get { return propId; } set { prop = null; propId = value; } }
        public BACnetModel.CBacVal Value { get { return value; } set { this.value = value; } }
        public VIndex Index { get { return idx; } set { idx = value; } }
        public VPriority Priority { get { return prio; } set { prio = value; } }
        public uint MaxApduLengtDevice { get { return nMaxApdu; } set { nMaxApdu = value; } }
    }
}
