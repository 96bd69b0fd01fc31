/*
 * Wraps the native configuration of one object type by pairing each standard property descriptor
 * with its configured flags, then derives the property lists the rest of the model reads. The
 * constructor converts the definition first, then walks the native property array alongside the
 * descriptor table. The indexer, ManProps, SupportedProps and GetMandatoryProps filter those
 * wrapped properties by their optional, visible and existence flags.
 */
using System;
using System.Collections.Generic;
using log4net;
using System.Diagnostics;

namespace BACnetModel
{
    public class COblerioBacInfoObj: CBacInfoObj
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(COblerioBacInfoObj));

        #region members
        
        private Int32                   m_NumMetaProps;
        private unsafe bacdescr_prop_s* m_MetaPropDescr;

        /// <summary>
        /// Configured properties keyed by property id; filled once in the constructor and read only
        /// through the indexer.
        /// </summary>
        private Dictionary<E_PROPS,COblerioBacInfoProp> m_propCfg;
       
        #endregion

        /// <summary>
        /// objCfg must be non-null with a valid type; an unknown object type throws
        /// OblerioAppException before any property is read.
        /// </summary>
        public unsafe COblerioBacInfoObj(CSDATA_stObjCfg* objCfg)
        {
            log.Warn("[COblerioBacInfo.cpp] COblerioBacInfoObj::COblerioBacInfoObj(CSDATA_tObjCfg * objCfg");
            Debug.Assert(objCfg != null);
            Debug.Assert(objCfg->type != -1);

            Int32  i;
            E_PROPS id;
            CSDATA_stPropCfg* propCfg;
        
            bacdef_obj_s* bacdefObj = NwabacModule.bacdef_get_obj((BACSTAC_OBJECT_TYPE)objCfg->type);

            if (bacdefObj == null)
            {
                throw new OblerioAppException("Unknown object Type");
            }
            // Runs before propCount is read, so the loop below is sized by the descriptor table as
            // it stands after this conversion.
            ConvertFromBacDef(bacdefObj);

            m_MetaPropDescr = (bacdescr_prop_s *) objCfg->metaPropDescr;
            m_NumMetaProps  = objCfg->numMetaProps;
                    
            Int32 propCount = m_std_prop_descr.Count;
            m_propCfg       = new Dictionary<E_PROPS, COblerioBacInfoProp>();

            if(0 < propCount)
            {
                unsafe
                {
                    propCfg = (CSDATA_stPropCfg*)objCfg->propCfg;
                    // The native array is walked with one pointer increment per entry, so it must
                    // hold at least propCount entries. Ids may come in any order since each is
                    // looked up by id, but Add throws ArgumentException if an id repeats.
                    for(i=0; i<propCount; i++, propCfg++)
                    {
                        id                = (E_PROPS)propCfg->id;
                        CBacInfoProp info = m_std_prop_descr[id];
                        COblerioBacInfoProp prop  = new COblerioBacInfoProp(propCfg,info, this);
                        
                        m_propCfg.Add(id, prop);
                    }
                }
            }
        }

        #region properties
        public List<Int32> SupportedProps
        {
            get
            {
                bool isOpt = true;

                List<Int32> supported_props = new List<int>(this.m_std_opt_props.Capacity);
                foreach (Int32 index in m_std_opt_props)
                {
                    COblerioBacInfoProp prop_index = (COblerioBacInfoProp)this[(E_PROPS)index];
                    if (prop_index.IsOptional == isOpt && prop_index.ExistsNever == false)
                    {
                        supported_props.Add(index);
                    }
                }

                foreach (Int32 index in this.ManProps)
                {
                    COblerioBacInfoProp prop_index = (COblerioBacInfoProp)this[(E_PROPS)index];
                    // Optional ids still marked optional are taken first, then ManProps entries
                    // with a non-zero AltsIdx; both skip never-existing ones. An always-visible
                    // optional property passing both tests is added twice.
                    if (prop_index.AltsIdx != 0 && prop_index.ExistsNever == false)
                    {
                        supported_props.Add(index);
                    }
                }
                return supported_props;
            
            }
        }
      
        public override CBacInfoProp this[E_PROPS id]
        {
            get
            {
                COblerioBacInfoProp tmp = null;

                // Returns null for an id with no configured entry. The casts and dereferences in
                // the members below expect every standard mandatory and optional id to have one.
                if (m_propCfg.TryGetValue(id, out tmp))
                {
                    return tmp;
                }
                
                return null;
                
            }

        }

        public override List<Int32> ManProps
        {
            get
            {
                bool always_visible = true;

                // Copies the base list, so appending the always-visible optional ids leaves
                // m_std_man_props unchanged.
                List<Int32> ret = new List<Int32>(m_std_man_props);
                foreach(Int32 prop in m_std_opt_props)
                {
                    if (((COblerioBacInfoProp)this[(E_PROPS)prop]).IsAlwaysVisible == always_visible)
                    {
                        ret.Add(prop);
                    }
                }

                return ret;
            }
        }
        #endregion

        public override  List<CBacInfoProp> GetMandatoryProps()
        {
            bool isAlways = true;

            UInt32 numPropsMan = (uint)m_std_man_props.Count;
            List<CBacInfoProp> result = new List<CBacInfoProp>((Int32)numPropsMan);

            for (UInt32 n = 0; n < numPropsMan; n++)
            {
                COblerioBacInfoProp prop = (COblerioBacInfoProp)this[(E_PROPS)m_std_man_props[(Int32)n]];
                // Mandatory properties are kept unless they are never-existing, and optional ones
                // are appended only when always-existing. For mandatory A,B with B never-existing,
                // and optional C,D with only C always-existing, the result is A, C.
                if (!prop.ExistsNever)
                {
                    result.Add(prop);
                }
            }

            UInt32 numPropsOpt = (uint) this.m_std_opt_props.Count;

            for(UInt32 n=0; n<numPropsOpt; n++)
            {
                COblerioBacInfoProp prop = (COblerioBacInfoProp)this[(E_PROPS)m_std_opt_props[(Int32)n]];
                if (prop.ExistsAlways == isAlways)
                {
                    result.Add(prop);
                }
            }

            return result;
        }
    }
}
