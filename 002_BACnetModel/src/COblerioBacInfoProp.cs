/*
 * Extends the standard property description with a per-property flag word taken from a
 * configuration record, and uses it to override optionality, read-only state and the flags written
 * onto converted property values. The second constructor copies each standard field from an
 * existing description, including its value reference, and then takes the flag word from the
 * configuration. The getters each test one bit of that word. ToBacProp builds the value through
 * the base class and then passes it through UpdatePropertyFlags, so these overrides reach only
 * values produced by these overloads.
 */
using System;
using System.Xml.Schema;
using System.Diagnostics;
using System.Runtime.InteropServices;
using log4net;
namespace BACnetModel
{
    public class COblerioBacInfoProp : CBacInfoProp
    {
        #region oblerio specific flags

        /// <summary>
        /// Each member is one bit: bit 0 DFLT_READ_WRITE up to bit 7 EXISTS_NEVER, while
        /// KEEP_DFLT_ACCESS is zero and means no bit is set. The getters below test bits by shift
        /// count: 2 is DFLT_FORBIDDEN, 3 is DFLT_MEANINGLESS, 6 is EXISTS_ALWAYS and 7 is
        /// EXISTS_NEVER.
        /// </summary>
        [Flags]
        public enum E_OBLERIO_FLAGS
        {
            EXISTS_NEVER = 0x00000080,
            EXISTS_ALWAYS = 0x00000040,
            DC_READ_ONLY = 0x00000020,
            DC_MAP_REQUIRED = 0x00000010,
            DFLT_MEANINGLESS = 0x00000008,
            DFLT_FORBIDDEN = 0x00000004,
            DFLT_READ_ONLY = 0x00000002,
            DFLT_READ_WRITE = 0x00000001,
            KEEP_DFLT_ACCESS = 0x00000000
        }
        #endregion

        #region oblerio specific members

        /// <summary>
        /// Additional oblerio specific flags
        /// </summary>
        private E_OBLERIO_FLAGS m_oblerioFlags;

        /// <summary>
        /// Static initialization for the logger.
        /// </summary>
        private static ILog log = LogManager.GetLogger(typeof(COblerioBacInfoProp));
        #endregion

        #region constructors/destructor
        /// <summary>
        /// Creates a new Info object which keeps the default access.
        /// </summary>
        public COblerioBacInfoProp()
        {
            // Set to true only after the assignment completes, so the finally block disposes the
            // base only when the try body did not reach its end.
            bool flag = false;
            try
            {
                this.m_oblerioFlags = E_OBLERIO_FLAGS.KEEP_DFLT_ACCESS;

                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Creates the configured description of a property from its standard description and
        /// the Oblerio flags of the configuration; the default value is shared with info.
        /// </summary>
        public unsafe COblerioBacInfoProp(CSDATA_stPropCfg* propCfg, CBacInfoProp info, COblerioBacInfoObj obj)
        {
            this.m_propertyID = info.PropertyID;
            this.m_type = info.Type;
            this.m_value_size = info.ValueSize;
            this.m_num_elements = info.NumElements;
            this.m_flags = info.Flags;
            this.m_info = info.Info;
            this.m_group_idx = info.GroupIdx;
            this.m_subgroup_idx = info.SubgroupIdx;
            this.m_alts_idx = info.AltsIdx;
            this.m_contents = info.Value;
            this.m_objReference = obj;
            this.m_oblerioFlags = (E_OBLERIO_FLAGS)propCfg->flags;
        }
        #endregion

        #region oblerio specific members
        /// <summary>
        /// Additional oblerio specific flags
        /// </summary>
        public E_OBLERIO_FLAGS OblerioFlags
        {
            get
            {
                return this.m_oblerioFlags;
            }
        }

        /// <summary>
        /// Means that this property may be changed.<br></br>
        /// More exactly: The flag DFLT_FORBIDDEN is not set with this property.
        /// </summary>
        public bool IsConfigurable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Inverts bit 2, DFLT_FORBIDDEN. For flags 0x05, shifting by 2 gives 1 and
                // inverting gives 0, so the result is false; for 0x01 the shift gives 0, so the
                // result is true.
                return (~((int)m_oblerioFlags >> 2) & 1) != 0;
            }
        }

        /// <summary>
        /// Reads bit 7, the same bit as ExistsNever, so the two properties always return the same
        /// value.
        /// </summary>
        public bool IsHidden
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (((int)m_oblerioFlags >> 7) & 1) != 0;
            }
        }

        /// <summary>
        /// Reads bit 6, the same bit as ExistsAlways, so the two properties always agree.
        /// </summary>
        public bool IsAlwaysVisible
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (((int)m_oblerioFlags >> 6) & 1) != 0;
            }
        }

        public bool IsDefaultMeaningLess
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (((int)m_oblerioFlags >> 3) & 1) != 0;
            }
        }

        public bool ExistsAlways
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (((int)m_oblerioFlags >> 6) & 1) != 0;
            }
        }

        public bool ExistsNever
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (((int)m_oblerioFlags >> 7) & 1) != 0;
            }
        }

        public override bool IsOptional
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool flag;
                // EXISTS_ALWAYS turns a standard-optional property into a non-optional one.
                // EXISTS_NEVER plays no part here.
                if (((m_flags & E_PROPERTY_FLAGS.PROP_OPTIONAL) != 0) && ((m_oblerioFlags & E_OBLERIO_FLAGS.EXISTS_ALWAYS) == 0))
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
                return flag;
            }
        }

        /// <summary>
        /// Get the info if this property ist required for the device<br></br>
        /// Means the property ist mandatory, has no custom contents and its default
        /// is not forbidden.
        /// </summary>
        public unsafe bool IsRequired
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool flag;
                // Required means there is no value, the default is not forbidden, and the
                // overridden IsOptional above returns false.
                if (((this.m_contents == null) && ((this.m_oblerioFlags & E_OBLERIO_FLAGS.DFLT_FORBIDDEN) == 0)) && (!this.IsOptional))
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
                return flag;
            }
        }

        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                log.Warn("[COblerioBacInfo.cpp] COblerioBacInfoProp::IsReadOnly::get( ");
                // The flags are consulted only when the base allows the access mode to change.
                // DFLT_READ_ONLY is checked first, so it wins if both access bits are set; with
                // neither bit set, the base answer is returned.
                if (this.IsAccessModeChangeable)
                {
                    E_OBLERIO_FLAGS flags = this.m_oblerioFlags;
                    if ((flags & E_OBLERIO_FLAGS.DFLT_READ_ONLY) != 0)
                    {
                        return true;
                    }
                    if ((flags & E_OBLERIO_FLAGS.DFLT_READ_WRITE) != 0)
                    {
                        return false;
                    }
                }
                return base.IsReadOnly;
            }
        }
        #endregion

        #region functions
        /// <summary>
        /// Supplemental explicit overload for convenience
        /// </summary>
        /// <param name="instNr">Instance number of the object</param>
        /// <returns>The property with updated flags or null</returns>
        public override CConfigBacProp ToBacProp(uint instNr)
        {
            // A null from the base is passed straight through, so no flags are applied to it.
            CConfigBacProp propval = base.ToBacProp(instNr);
            if (propval == null)
            {
                return null;
            }
            this.UpdatePropertyFlags(propval);
            return propval;
        }

        /// <summary>
        /// Supplemental overload for convenience
        /// </summary>
        /// <returns>The property with updated flags or null</returns>
        public override CConfigBacProp ToBacProp()
        {
            // Routes through the instance-number overload with uint.MaxValue, so the flag update
            // also applies to values from this overload.
            return this.ToBacProp(uint.MaxValue);
        }

        /// <summary>
        /// Updates the CBacProp-Object with oblerio specific flags.
        /// </summary>
        /// <param name="prop">Pointer to the input value which shall be updated</param>
        protected unsafe void UpdatePropertyFlags(CConfigBacProp prop)
        {
            log.Warn("[COblerioBacInfo.cpp] COblerioBacInfoProp::UpdatePropertyFlags(BACnetModel::CConfigBacProp ");
            byte num2;
            bool flag;
            bool flag2;
            // num is 1 for a non-null prop and 0 for null. The assertion reports null in debug
            // builds; otherwise the check below simply leaves the call without effect.
            if (prop == null)
            {
                num2 = 0;
            }
            else
            {
                num2 = 1;
            }
            byte num = num2;
            Debug.Assert(num != 0, "Given property is null");
            if (prop != null)
            {
                // Repeats the IsConfigurable bit test: configurable unless DFLT_FORBIDDEN is set.
                flag2 = (~((int)this.m_oblerioFlags >> 2) & 1) != 0;
                prop.IsConfigureable = flag2;
                // Repeats the IsRequired rule inline, including the call to the overridden
                // IsOptional.
                if (((this.m_contents == null) && ((this.m_oblerioFlags & E_OBLERIO_FLAGS.DFLT_FORBIDDEN) == 0)) && (!this.IsOptional))
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
                prop.IsRequired = flag;
                // When the configuration marks the default as meaningless, the converted value is
                // marked invalid rather than carrying the standard default.
                if ((this.m_oblerioFlags & E_OBLERIO_FLAGS.DFLT_MEANINGLESS) != 0)
                {
                    prop.Value.MarkInvalid();
                }
                // A value can be reset only when this description holds contents and the property
                // is not the object identifier.
                if ((this.m_contents != null) && (this.m_propertyID != E_PROPS.PROP_OBJECT_IDENTIFIER))
                {
                    prop.IsResetable = true;
                }
                else
                {
                    prop.IsResetable = false;
                }
            }
        }
        #endregion
    }
}
