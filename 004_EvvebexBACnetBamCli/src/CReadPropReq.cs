/*
 * Names the property a read targets, either through a model property or through an explicit
 * ObjectId and PropertyId pair, plus an optional index. Value has no public setter; the internal
 * value field holds the result.
 */
namespace Evvebex.BACnet.BamCli
{
    public partial class CReadPropReq : CBACnetReq
    {
        internal BACnetModel.CBacVal value;

        private BACnetModel.CBacProp prop;

        private VObjectId objId;
        private BACnetModel.E_PROPS propId;
        private VIndex idx;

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
                // Without a property or its parent object there is nothing to derive from, so the
                // instance number becomes the uint.MaxValue marker while the type and propId keep
                // their old values.
                if (value == null || value.Parent == null)
                {
                    prop = null;
                    objId.instNum.num = uint.MaxValue;
                    return;
                }

                prop = value;

                BACnetModel.CBacObj obj = value.Parent; uint ino = obj.InstNr;
                VInstNum instance;

                // Instance numbers above 4194303, the largest 22-bit value, become uint.MaxValue,
                // the same marker the null case uses; for example 4194304 turns into 4294967295.
                instance.num = ino; if (ino > 4194303u) instance.num = uint.MaxValue;

                VObjectId tObjId;
                tObjId.type = obj.Type;
                tObjId.instNum = instance;
                objId = tObjId;
                propId = value.Id;
            }
        }

        /// <summary>
        /// Setting an id directly drops prop, so Property returns null once the ids no longer come
        /// from a model property.
        /// </summary>
        public VObjectId ObjectId { get { return objId; } set { prop = null; objId = value; } }
        public BACnetModel.E_PROPS PropertyId { get { return propId; } set { prop = null; propId = value; } }
        public VIndex Index { get { return idx; } set { idx = value; } }
        public BACnetModel.CBacVal Value { get { return value; } }
    }
}
