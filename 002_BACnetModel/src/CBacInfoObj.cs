using System;
using System.Collections.Generic;
using System.Windows.Forms;
using log4net;
namespace BACnetModel
{
    /// <summary>
    /// Description of CBacInfoObj.
    /// </summary>
    public class CBacInfoObj
    {
        /// <summary>
        /// Flags which choose the exact modus for a special group retrieval from a bacdef model
        /// using the bacdef api functions.
        /// </summary>
        public enum E_GROUP
        {
            /// <summary>
            /// Flags which choose the exact modus for a special group retrieval from a bacdef model
            /// using the bacdef api functions.
            /// </summary>
            ALT_GROUP = 2,
            /// <summary>
            /// Flags which choose the exact modus for a special group retrieval from a bacdef model
            /// using the bacdef api functions.
            /// </summary>
            SUB_GROUP = 1,
            /// <summary>
            /// Flags which choose the exact modus for a special group retrieval from a bacdef model
            /// using the bacdef api functions.
            /// </summary>
            MAIN_GROUP = 0
        }

        /// <summary>
        /// Flags for the special object properties
        /// </summary>
        [Flags]
        public enum E_OBJECT_FLAGS
        {
            /// <summary>
            /// Flags for the special object properties
            /// </summary>
            SUPPORTS_COV_PERIOD = 0x00000001,
            /// <summary>
            /// Flags for the special object properties
            /// </summary>
            NONE = 0x00000000
        }

        /// <summary>
        /// Static initializations for the logger
        /// </summary>
        public static ILog log = LogManager.GetLogger(typeof(CBacInfoObj));

        /// <summary>
        /// The bacnet object type
        /// </summary>
        protected E_OBJS m_obj_type;

        /// <summary>
        /// Object flags for special behaviour
        /// </summary>
        protected E_OBJECT_FLAGS m_flags;

        /// <summary>
        /// List of the property descriptions in this object definition
        /// </summary>
        protected Dictionary<E_PROPS, CBacInfoProp> m_std_prop_descr = null;

        /// <summary>
        /// List of all mandatory properties of this object
        /// </summary>
        protected List<int> m_std_man_props = null;

        /// <summary>
        /// List of all optional properties of this object
        /// </summary>
        protected List<int> m_std_opt_props = null;

        /// <summary>
        /// Hidden constructor. This must be overloaded by inherited classes.
        /// </summary>
        protected CBacInfoObj()
        {
        }

        /// <summary>
        /// Creates a new information object by taking the descriptions from the global bacnet def file.
        /// <param name="obj">Ptr to the underlying data structure from where the new object
        /// shell be constructed.</param>
        /// </summary>
        public unsafe CBacInfoObj(bacdef_obj_s* obj)
        {
            // Construction from a null pointer leaves every list and the description table null;
            // GetMandatoryProps, GetSupportedProps and ToString then throw, while the indexer
            // still returns null.
            log.Warn("[CBacInfo.cpp] CBacInfoObj::CBacInfoObj(bacdef_obj_t * obj");
            if (obj != null)
            {
                // Conversion stops early when the mandatory list is missing or empty, so the
                // object may end up with only its type set.
                this.ConvertFromBacDef(obj);
            }
        }

        /// <summary>
        /// Return a list of all mandatory properties for this object
        /// </summary>
        /// <returns>List of all mandatory properties</returns>
        public virtual List<CBacInfoProp> GetMandatoryProps()
        {
            uint val = 0;
            uint last = (uint)this.m_std_man_props.Count;
            List<CBacInfoProp> prop = new List<CBacInfoProp>((int)last);

            for (val = 0; val < last; val++)
            {
                // The indexer returns null for an id without a description, so the result can
                // contain null entries in the same order as ManProps.
                prop.Add(this[(E_PROPS)this.m_std_man_props[(int)val]]);
            }
            return prop;
        }

        /// <summary>
        /// Return a list of all supported properties for this oject
        /// </summary>
        /// <returns>List of all supported properties</returns>
        public virtual List<CBacInfoProp> GetSupportedProps()
        {
            uint val = 0;
            uint last = (uint)this.m_std_opt_props.Count;
            List<CBacInfoProp> prop = new List<CBacInfoProp>((int)last);

            for (val = 0; val < last; val++)
            {
                // Despite the name, only the optional property list is walked here, so mandatory
                // properties are not included.
                prop.Add(this[(E_PROPS)this.m_std_opt_props[(int)val]]);
            }
            return prop;
        }

        /// <summary>
        /// Get group 
        /// </summary>
        /// <param name="groupId">ID of the main group</param>
        /// <returns>All members of the main group</returns>
        public List<CBacInfoProp> GetGroupMembers(uint groupId)
        {
            return GetMembers(groupId, E_GROUP.MAIN_GROUP);
        }

        /// <summary>
        /// Get group
        /// </summary>
        /// <param name="propId">Property whose main group is retrieved</param>
        /// <returns>All members of the main group</returns>
        public List<CBacInfoProp> GetGroupMembers(E_PROPS propId)
        {
            CBacInfoProp prop = this[propId];
            // The property must have a description; an unknown id yields null here and the member
            // access throws.
            return GetMembers(prop.GroupIdx, E_GROUP.MAIN_GROUP);
        }

        /// <summary>
        /// Get sub group
        /// </summary>
        /// <param name="groupId">ID of the sub group</param>
        /// <returns>All members of the sub group</returns>
        public List<CBacInfoProp> GetSubGroupMembers(uint groupId)
        {
            return GetMembers(groupId, E_GROUP.SUB_GROUP);
        }

        /// <summary>
        /// Get sub group
        /// </summary>
        /// <param name="propId">Property whose sub group is retrieved</param>
        /// <returns>All members of the sub group</returns>
        public List<CBacInfoProp> GetSubGroupMembers(E_PROPS propId)
        {
            CBacInfoProp prop = this[propId];
            return GetMembers(prop.SubgroupIdx, E_GROUP.SUB_GROUP);
        }

        /// <summary>
        /// Get alternatives group
        /// </summary>
        /// <param name="groupId">ID of the alternatives group</param>
        /// <returns>All members of the alternatives group</returns>
        public List<CBacInfoProp> GetAltsGroupMembers(uint groupId)
        {
            return GetMembers(groupId, E_GROUP.ALT_GROUP);
        }

        /// <summary>
        /// Get alternatives group
        /// </summary>
        /// <param name="propId">Property whose alternatives group is retrieved</param>
        /// <returns>All members of the alternatives group</returns>
        public List<CBacInfoProp> GetAltsGroupMembers(E_PROPS propId)
        {
            CBacInfoProp prop = this[propId];
            return GetMembers(prop.AltsIdx, E_GROUP.ALT_GROUP);
        }

        /// <summary>
        /// Writes the complete internal data to one string.
        /// </summary>
        /// <returns>Text describing the object definition</returns>
        public override string ToString()
        {
            string res = "Objectdefinition for Type <" + this.m_obj_type.ToString() + ">.\nMandatory properties:";

            foreach (int i in m_std_man_props)
            {
                // A listed id without a description makes this[] return null and ToString on it
                // throws.
                res += "\n\t" + this[(E_PROPS)i].ToString();
            }

            res += "\nOptional Properties:";

            foreach (int i in m_std_opt_props)
            {
                res += "\n\t" + this[(E_PROPS)i].ToString();
            }

            return res;
        }

        /// <summary>
        /// Return specific property with polymorphism.
        /// </summary>
        /// <param name="id">ID of the property</param>
        /// <returns>Property info or NULL if not available</returns>
        [System.Runtime.CompilerServices.IndexerName("PropertyByID")]
        public virtual CBacInfoProp this[E_PROPS id]
        {
            get
            {
                CBacInfoProp prop = null;
                if (m_std_prop_descr != null)
                {
                    // TryGetValue sets prop to null when the id is absent, so a missing entry and
                    // a missing table both give null.
                    m_std_prop_descr.TryGetValue(id, out prop);
                }
                return prop;
            }
        }

        /// <summary>
        /// Get the member ObjType
        /// </summary>
        public E_OBJS ObjType
        {
            get
            {
                return this.m_obj_type;
            }
        }

        /// <summary>
        /// List of all mandatory properties of this object
        /// </summary>
        public virtual List<int> ManProps
        {
            get
            {
                return m_std_man_props;
            }
        }

        /// <summary>
        /// List all optional properties of this object
        /// </summary>
        public List<int> OptProps
        {
            get
            {
                return m_std_opt_props;
            }
        }


        /// <summary>
        /// Internal helper function for the initialization
        /// </summary>
        /// <param name="obj">A pointer from where this data was created</param>
        protected unsafe void ConvertFromBacDef(bacdef_obj_s* obj)
        {
            BACSTAC_PROPERTY_ID* prp;
            bacdescr_prop_s* p;
            int counter;
            int num;
            log.Warn("[CBacInfo.cpp] CBacInfoObj::ConvertFromBacDef(bacdef_obj_t * obj");
            // The type is set before any check so that ToString and ObjType report it even when
            // the property lists are absent.
            this.m_obj_type = (E_OBJS)obj->objType;
            prp = obj->man;
            // Both property lists are arrays of ints ended by -1; a null pointer or a list whose
            // first entry is -1 counts as missing, so every later step is skipped.
            if (prp != null && *(int*)prp != -1)
            {
                this.m_std_man_props = new List<int>(10);
                num = *(int*)prp;
                // This is always true after the outer check; the do-while needs at least one entry
                // before the terminator.
                if (num != -1)
                {
                    do
                    {
                        this.m_std_man_props.Add(num);
                        // Pointer arithmetic moves by one element; a list without the -1
                        // terminator would read past its end.
                        prp += 1;
                        num = *(int*)prp;
                    } while (num != -1);
                }
                prp = obj->opt;
                // Mandatory properties present but optional ones missing or empty is treated as an
                // error and throws below.
                if (prp != null && *(int*)prp != -1)
                {
                    this.m_std_opt_props = new List<int>(20);
                    counter = *(int*)prp;
                    if (counter != -1)
                    {
                        do
                        {
                            this.m_std_opt_props.Add(counter);
                            prp += 1;
                            counter = *(int*)prp;
                        } while (counter != -1);
                    }
                    // The description table is built only when both lists exist, so a missing
                    // table means the indexer returns null for every id.
                    this.m_std_prop_descr = new Dictionary<E_PROPS, CBacInfoProp>();
                    p = obj->props;
                    // propCnt bounds this walk, unlike the -1 terminated lists, so props is not
                    // terminated.
                    for (uint i = 0; i < obj->propCnt; i++)
                    {
                        try
                        {
                            // A duplicate propId makes Add throw ArgumentException; the first
                            // entry is kept, a message is shown, and loading goes on.
                            m_std_prop_descr.Add((E_PROPS)p->propId, new CBacInfoProp(p, this));
                        }
                        catch (ArgumentException ae)
                        {
                            CComm.Msg(this, ae.Message + " [Property " + ((E_PROPS)p->propId).ToString() + "]");
                        }
                        // The pointer must move even after a failed add, otherwise the remaining
                        // entries would be misaligned.
                        p += 1;
                    }
                    return;
                }
                throw new CBacInfoException("optional properties are missing for object " + ((E_OBJS)obj->objType).ToString());
            }
            // A missing mandatory list is only written to the console, not thrown, so the caller
            // gets an object with null lists.
            Console.WriteLine("CBacInfoObj::ConvertFromBacDef: mandatory " + "properties are missing for object " + ((E_OBJS)obj->objType).ToString());
        }

        /// <summary>
        /// Helper function to get the infos of all members from the given group.
        /// </summary>
        /// <param name="Id">ID of the group</param>
        /// <param name="group">Distinguishes the special groups from each other</param>
        /// <returns>A list containing all group member definitions</returns>
        unsafe private List<CBacInfoProp> GetMembers(uint Id, E_GROUP group)
        {
            BACSTAC_PROPERTY_ID* prp;
            int counter;
            CBacInfoProp prop;
            List<CBacInfoProp> members = new List<CBacInfoProp>();
            // Group id 0 is refused before any lookup, so 0 never names a group. The message
            // always shows 0.
            if (Id == 0)
            {
                uint id = 0;
                throw new BacInfoException("Invalid group number " + id.ToString());
            }
            switch (group)
            {
                case E_GROUP.MAIN_GROUP:
                    prp = Module1.bacdef_get_grp_by_id((bacdef_grp_id_e)Id);
                    if (prp == null)
                    {
                        throw new BacInfoException("Invalid index " + Id.ToString());
                    }
                    break;

                case E_GROUP.SUB_GROUP:
                    prp = Module1.bacdef_get_subgrp_by_id((bacdef_subgrp_id_e)Id);
                    if (prp == null)
                    {
                        throw new BacInfoException("Invalid index " + Id.ToString());
                    }
                    break;

                case E_GROUP.ALT_GROUP:
                    prp = Module1.bacdef_get_alts_by_id((bacdef_alts_id_e)Id);
                    if (prp == null)
                    {
                        throw new BacInfoException("Invalid index " + Id.ToString());
                    }
                    break;

                default:
                    throw new OblerioAppException("Invalid group");
            }
            // The group list returned by the native lookup is also ended by -1; an empty group
            // gives an empty list.
            counter = *(int*)prp;
            if (counter != -1)
            {
                do
                {
                    // Group members without a description in this object are skipped, so the
                    // result can be shorter than the native group.
                    prop = this[(E_PROPS)counter];
                    if (prop != null)
                    {
                        members.Add(prop);
                    }
                    prp += 1;
                    counter = *(int*)prp;
                } while (counter != -1);
            }
            return members;
        }
    }
}
