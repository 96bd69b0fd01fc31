using System;
using System.Collections.Generic;
using log4net;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BACnetModel.ObjLogicFramework
{
    /**
     * \brief Checks values on a range.
     *  
     * Fixed ranges and dynamic ranges can be applied to a property.<br> 
     * Checking a value against a fixed range (E.g. between 1 and 10) results in checking the value (> 1 && &lt; 10).<br>
     * Dynamic range will either check value against CBacVal Objects either existing or not.<br>
     * Rules allows the setting of specific values if the range is 0 - NA.<br>
     * Rules don't allow the writing of values if the range check fails after completion of writing.
     * 
     * 
     * \see CRules
     * \ingroup group_ObjLogicFramework
     */
    public class CRangeCheck : ICheck
    {
        /// <summary>
        /// NA values mark an open bound: a bound equal to its type's NA value is not checked.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(CRangeCheck));

        #region const fields definitions
        /**
         * defines NA value for signed int.
         */
        public static Int16 NA_INT = 0x7fff;

        /**
         * defines NA value for unsigned int.
         */
        public static UInt16 NA_UNSIGNED = 0xffff;
       
        /**
         * defines NA value for double.
         */
        public static double NA_DOUBLE = Double.MaxValue;
        #endregion

        #region members
        /**
         * \brief type of value to be checked. Supported: Int32, UInt32, Double.
         */
        protected Type m_valueType;

        /**
         * \brief lower bound of range.
         */
        protected Object m_lower;

        /**
         * \brief upper bound of range.
         */
        protected Object m_upper;
        #endregion

        #region c++ private
        /**
         * \brief indicates if range has fixed values.
         */
        private Boolean m_fixedRange;
        #endregion

        /**
         * \brief range check with dynamic range. Use this constructor if ranges depend on properties of an object.
         * 
         * \param valueType see CRangeCheck.m_valueType
         * \param lower id of the ruled property that defines the lower bound of range.
         * \param upper id of the ruled property that defines the upper bound of range.
         */
        public CRangeCheck(Type valueType, E_PROPS lower, E_PROPS upper)
        {
            // Bounds are stored as property ids; they are read from the parent object each time a
            // check runs.
            log.Warn("[CObjLogicFramework.cpp] CRangeCheck::CRangeCheck(Type ,E_PROPS lower,E_PROPS upper");
            m_valueType = valueType;
            m_lower = lower;
            m_upper = upper;
            m_fixedRange = false;
        }

        /**
         * \brief Range check with a fixed range. Use only with defined values NA_INT, NA_UNSIGNED, NA_DOUBLE.
         * 
         * Do not use with objects of type CBacVal or any other derived class.
         * \see RangeCheck::NA_INT
         * \see RangeCheck::NA_UNSIGNED
         * \see RangeCheck::NA_DOUBLE
         * \see CRangeCheck.m_valueType
         */
        public CRangeCheck(Type valueType, Object lower, Object upper)
        {
            log.Warn("[CObjLogicFramework.cpp] CRangeCheck::CRangeCheck(System::Type ,System::Object ,System::Object ");
            Debug.Assert(valueType != null, "Type has to be either Int, Uint or Double.");

            // Only int, uint and double are accepted; any other type falls back to a fixed double
            // range with both bounds NA.
            if (valueType == typeof(int))
            {
                Debug.Assert(lower.GetType() == typeof(int));
                Debug.Assert(upper.GetType() == typeof(int));
            }
            else if (valueType == typeof(uint))
            {
                Debug.Assert(lower.GetType() == typeof(uint));
                Debug.Assert(upper.GetType() == typeof(uint));
            }
            else if (valueType == typeof(double))
            {
                Debug.Assert(lower.GetType() == typeof(double));
                Debug.Assert(upper.GetType() == typeof(double));
            }
            else
            {
                Debug.Print(
                    "valueType is non of the implemented Types. Using Double " +
                    "and defaults for ranges"
                    );
                m_valueType = typeof(double);
                m_lower = NA_DOUBLE;
                m_upper = NA_DOUBLE;
                m_fixedRange = true;
                return;
            }

            m_valueType = valueType;
            m_lower = lower;
            m_upper = upper;
            m_fixedRange = true;
        }

        #region public member methods

        /**
         * \brief return true, if given value is allowed.
         * 
         * checkValue returns false if the value with the expected type versus the allowed values:\n        
         * ======================================================================\n
         * if Fixed Range is set:\n
         * val to be checked is ALWAYS of type CBacVal Class or of a derived class.\n
         * m_valueType for the CRangeCheck is always a BuildIn Datatype (Int, Unsigned Int, Double).\n
         *
         * 
         * The TypeOf check in this function has the effect that if a FixedRange is ment to be double,\n
         *  but the Value to be checked by CRangeCheck is an Int, the CRangeCheck will fail.\n
         * If the ValueType is an Unsigned Int and the Value to be checked is Unsigned Int,\n
         *  the Check returns true, if the upper and the lower boundaries aren't exceeded.\n
         * If the ValueType is a Double and the Value to be checked is a double,\n
         *  the Check returns true, if the upper and the lower boundaries aren't exceeded.\n
         * If the ValueType is an SignedInt and the Value to be checked is an SignedInt,\n
         *  the Check returns true, if the upper and the lower boundaries aren't exceeded.\n
         *
         * ======================================================================\n
         * if  Fixed Range is not set:\n
         * Comparison is done with the value of the referenced Properties (e.g. AAV_MIN_PRES_VAL)\n
         * m_valueType for the CRangeCheck is always a BuildIn Datatype (Int, Unsigned Int, Double).\n
         * val to be checked is ALWAYS of type CBacVal Class or of a derived class.\n
         *
         * In checkProps there is a TypeOf check too, that performs according to \n
         * the matrix supplied with Fixed Range is set
         */
        [return:MarshalAs(UnmanagedType.U1)]
        public virtual Boolean CheckValue(CBacVal val, CBacProp prop)
        {
            // Dynamic ranges are checked against the parent's property values; fixed ranges need a
            // matching value class.
            log.Warn("[CObjLogicFramework.cpp] CRangeCheck::CheckValue(CBacVal ,CBacProp ");
            if (m_fixedRange == false)
            {
                return checkProps(val, prop);
            }

            // only fixed values allowed from now on.

            Type ty = val.GetType();


            // Maps the value class to the primitive type that must equal m_valueType, e.g. a
            // signed value against a double range fails.
            Type t;
            if ( ty == typeof(CUnsignedBacVal) || ty.IsSubclassOf(typeof(CUnsignedBacVal)))
            {
                t = typeof(UInt32);
            }
            else if (ty == typeof(CSignedBacVal) || ty.IsSubclassOf(typeof(CSignedBacVal)))
            {
                t = typeof(Int32);
            }
            else if (ty == typeof(CRealBacVal) || ty == typeof(CDoubleBacVal) ||
                ty.IsSubclassOf(typeof(CRealBacVal)) || ty.IsSubclassOf(typeof(CDoubleBacVal)))
            {
                t = typeof(Double);
            }
            else
            {
                CComm.Msg("Cannot check range for type " + val);
                return false;
            }

            if (t != m_valueType)
            {
                CComm.Msg(this, "Value's type doesn't match the rules allowed type");
                return false;
            }

            if (m_valueType == typeof(UInt32))
            {
                return checkUInt(((CUnsignedBacVal) val).Get());
            }
            else if (m_valueType == typeof(Int32))
            {
                return checkInt(((CSignedBacVal) val).Get());
            }
            else if (val is CRealBacVal)
            {
                return checkDouble(((CRealBacVal) val).Get());
            }
            else
            {
                return checkDouble(((CDoubleBacVal) val).Get());
            }
        }

        /**
         * \brief calculates the best value if the rules don't allow the given value.
         * 
         * Method\n
         *  if Fixed Range is set:\n
         * val to be checked is ALWAYS of type CBacVal Class or of a derived class.\n
         * m_valueType for the CRangeCheck is always a BuildIn Datatype (Int, Unsigned Int, Double).\n
         *
         * 
         * The TypeOf check in this function has the effect that if a FixedRange is ment to be double,\n
         *  but the Value to be checked by CRangeCheck is an Int, the CRangeCheck will fail.\n
         * If the ValueType is an Unsigned Int and the Value to be checked is Unsigned Int,\n
         *  the Check returns true, if the upper and the lower boundaries aren't exceeded.\n
         * If the ValueType is a Double and the Value to be checked is a double,\n
         *  the Check returns true, if the upper and the lower boundaries aren't exceeded.\n
         * If the ValueType is an SignedInt and the Value to be checked is an SignedInt,\n
         *  the Check returns true, if the upper and the lower boundaries aren't exceeded.\n
         *
         *  if  Fixed Range is not set:\n
         * Comparison is done with the value of the referenced Properties (e.g. AAV_MIN_PRES_VAL)\n
         * m_valueType for the CRangeCheck is always a BuildIn Datatype (Int, Unsigned Int, Double).\n
         * val to be checked is ALWAYS of type CBacVal Class or of a derived class.\n
         *
         * In checkProps there is a TypeOf check too, that performs according to \n
         * the matrix supplied with Fixed Range is set
         * \return value that is nearest to the given value that is allowed. Can be 0 if changes result in a valid value.
         */
        public virtual Object GetBestValue(CBacVal val, CBacProp prop)
        {
            // Returns null when the value is already allowed, or a bound otherwise.
            if (m_fixedRange)
            {
                return GetBestValueFixed(val);
            }
            else
            {
                return GetBestValueProperties(val, prop);
            }
        }
        #endregion

        /**
         * \brief Returns the changes required to bring the value into the allowed range.
         * \see CRangeCheck::GetBestValue
         */
        public virtual List<CChanges> RequiredChanges(CBacVal val, CBacProp prop)
        {
            // Empty when no better value exists; otherwise one VALUE_CHANGE from the current
            // property value to the best value.
            List<CChanges> changes = new List<CChanges>();

            Debug.Assert(val != null);

            Object bestVal = GetBestValue(val, prop);
            if (bestVal == null)
            {
                return changes;
            }

            Type t = val.GetType();
            // The new value has the same runtime class as val, so it needs a public parameterless
            // constructor.
            CBacVal dest = (CBacVal) Activator.CreateInstance(val.GetType());
            dest.Set(bestVal);

            CChanges change = new CChanges(dest, prop.Value);

            changes.Add(change);
            return changes;
        }

        #region protected methods
        // Returns best value if val cannot be written because it's not in limits. null if val is valid.
        // val may not be null.
        /**
         * \see GetBestValueProperties
         */
        protected Object GetBestValueFixed(CBacVal val)
        {
            Type t = val.GetType();

            // A value of the wrong class returns null, which callers read as "no change needed".
            if (m_valueType == typeof(UInt32))
            {
                if (t != typeof(CUnsignedBacVal) && !t.IsSubclassOf(typeof(CUnsignedBacVal)))
                {
                    return null;
                }

                UInt32 v = ((CUnsignedBacVal)val).Get();
                
                // Example: lower 1, upper 10, value 0 returns 1; value 12 returns 10; value 5
                // returns null.
                if ((uint) m_lower != NA_UNSIGNED)
                {

                    if (v < (uint) m_lower)
                    {
                        return m_lower;
                    }
                }
                if ((uint)m_upper != NA_UNSIGNED)
                {
                    if (v > (uint) m_upper)
                    {
                        return m_upper;
                    }
                }
            }
            else if (m_valueType == typeof(int))
            {
                if (t != typeof(CSignedBacVal) && !t.IsSubclassOf(typeof(CSignedBacVal)))
                {
                    return null;
                }

                Int32 v = ((CSignedBacVal)val).Get();
                
                if ((int) m_lower != NA_INT)
                {
                    if (v < (int) m_lower)
                    {
                        return m_lower;
                    }
                }
                if ((int) m_upper != NA_INT)
                {
                    if (v > (int) m_upper)
                    {
                        return m_upper;
                    }
                }
            }
            else if (m_valueType == typeof(double))
            {
                if (t == typeof(CRealBacVal) || t.IsSubclassOf(typeof(CRealBacVal)))
                {
                    Double v = ((CRealBacVal)val).Get();
                    
                    if ((double) m_lower != NA_DOUBLE)
                    {
                        if (v < (double) m_lower)
                        {
                            return m_lower;
                        }
                    }

                    if ((double)m_upper != NA_DOUBLE)
                    {
                        if (v > (double) m_upper)
                        {
                            return m_upper;
                        }
                    }
                }
                else if (t == typeof(CDoubleBacVal) || t.IsSubclassOf(typeof(CDoubleBacVal)))
                {
                    Double v = ((CDoubleBacVal)val).Get();

                    if ((double)m_lower != NA_DOUBLE)
                    {
                        if (v < (double) m_lower)
                        {
                            return m_lower;
                        }
                    }

                    if ((double)m_upper != NA_DOUBLE)
                    {
                        if (v > (double) m_upper)
                        {
                            return m_upper;
                        }
                    }
                }
                else
                {
                    return null;
                }


            }
            else
            {
                // Only reached when a double-range fallback is not used and m_valueType is
                // something else.
                throw new ArgumentException("Instance holds unsupported ValueType");
            }

            return null;
        }

        /**
         * \see GetBestValueFixed
         */
        protected Object GetBestValueProperties(CBacVal val, CBacProp prop)
        {
            Debug.Assert(val != null);

            CBacObj parent = prop.Parent;
            CBacVal lowerVal = null;
            CBacVal upperVal = null;


            // A null property or missing bound property leaves that side unbounded.
            if (m_lower != null && m_lower.GetType() == typeof(E_PROPS))
            {
                CBacProp lower = parent[(E_PROPS)m_lower];

                if (lower != null)
                {
                    lowerVal = lower.Value;
                }
            }

            if (m_upper != null && m_upper.GetType() == typeof(E_PROPS))
            {
                CBacProp upper = parent[(E_PROPS)m_upper];

                if (upper != null)
                {
                    upperVal = upper.Value;
                }
            }

            // Only UInt16, Int16 and Double range types are handled here; others throw.
            if (m_valueType == typeof(UInt16))
            {
                UInt32 v = ((CUnsignedBacVal)val).Get();

                if ( lowerVal!=null &&  v < ((CUnsignedBacVal)lowerVal).Get() )
                {
                    return lowerVal;
                }

                if (upperVal!=null && v > ((CUnsignedBacVal)upperVal).Get() )
                {
                    return upperVal;
                }

                // Returns the value itself rather than null when it is in range, so
                // RequiredChanges still records a change.
                return v;
            }
            else if (m_valueType == typeof(Int16))
            {
                Int32 v = ((CSignedBacVal)val).Get();

                if (lowerVal != null && v < ((CSignedBacVal)lowerVal).Get())
                {
                    return lowerVal;
                }

                if( upperVal!=null && v > ((CSignedBacVal)upperVal).Get() )
                {
                    return upperVal;
                }

                return v;
            }
            else if (m_valueType == typeof(Double))
            {
				Double v;

                Debug.Assert( val.GetType() == typeof(CRealBacVal) || 
                               val.GetType() == typeof(CDoubleBacVal) ||
                               val.GetType().IsSubclassOf(typeof(CRealBacVal)) || 
                               val.GetType().IsSubclassOf(typeof(CDoubleBacVal)) ,
                    "value of unknown type");

                // Zero defaults are never compared, because each comparison first checks the
                // matching bound value for null.
                Double l_lower = 0, l_upper = 0;

                Type t = val.GetType();

                if (t == typeof(CRealBacVal) || t.IsSubclassOf(typeof(CRealBacVal)))
                {
					v = ((CRealBacVal)val).Get();

                    if(lowerVal != null)
					    l_lower = ((CRealBacVal)lowerVal).Get();
                    if(upperVal != null)
					    l_upper = ((CRealBacVal)upperVal).Get();
                }
                else if (t == typeof(CDoubleBacVal) || t.IsSubclassOf(typeof(CDoubleBacVal)))
                {
                    v = ((CDoubleBacVal)val).Get();
                    
                    if(lowerVal != null)
					    l_lower = ((CDoubleBacVal)lowerVal).Get();
                    if(upperVal != null)
					    l_upper = ((CDoubleBacVal)upperVal).Get();
                }
                else
                {
                    return null;
                }

                if ( lowerVal!=null && v < l_lower)
                {
                    return lowerVal;
                }

                if (upperVal != null && v > l_upper)
                {
                    return upperVal;
                }

				return v;
            }
            
            throw new ArgumentException("Instance holds unsupported ValueType");
        }
        #endregion

        // Returns true if val specified is ok in given range. val has to be a integer type.

        [return: MarshalAs(UnmanagedType.U1)]
        private Boolean checkInt(Int32 val)
        {
            log.Warn("[CObjLogicFramework.cpp] CRangeCheck::checkInt((int) val)");
            #region internal methods
            if (((Int32) m_lower) != NA_INT)
            {
                if (val < (Int32)m_lower)
                {
                    return false;
                }
            }

            if (((Int32)m_upper) != NA_INT)
            {
                if (val > (Int32)m_upper)
                {
                    return false;
                }
            }
            #endregion

            return true;
        }

        // Returns true if val specified is ok in given range. val has to be a unsigned integer type.

        [return: MarshalAs(UnmanagedType.U1)]
        private Boolean checkUInt(UInt32 val)
        {
            log.Warn("[CObjLogicFramework.cpp] CRangeCheck::checkUInt(unsigned int val");

            if (((UInt32) m_lower) != NA_UNSIGNED)
            {
                if (val < (UInt32) m_lower)
                {
                    return false;
                }
            }

            if (((UInt32) m_upper) != NA_UNSIGNED)
            {
                if (val > (UInt32) m_upper)
                {
                    return false;
                }
            }

            return true;
        }

        // Returns true if val specified is ok in given range. val has to be a floating point type.

        [return: MarshalAs(UnmanagedType.U1)]
        private Boolean checkDouble(Double val)
        {
            log.Warn("[CObjLogicFramework.cpp] CRangeCheck::checkDouble((double)val");

            if (((Double)m_lower) != NA_DOUBLE)
            {
                if (val < (Double) m_lower)
                {
                    return false;
                }
            }

            if (((Double)m_upper) != NA_DOUBLE)
            {
                if (val > (Double)m_upper)
                {
                    return false;
                }
            }

            return true;
        }

        // Returns true if val specified is ok in given range. Values for range are fetched through properties.

        [return: MarshalAs(UnmanagedType.U1)]
        private Boolean checkProps(CBacVal val, CBacProp prop)
        {
            log.Warn("[CObjLogicFramework.cpp] CRangeCheck::checkProps(BACnetModel::CBacVal ,BACnetModel::CBacProp ");

            // for range checking take lower or upper value and compare val to it.

            CBacObj parent = prop.Parent;
            CBacVal lowerVal = null;
            CBacVal upperVal = null;


            // Unlike GetBestValueProperties, the bounds are cast to E_PROPS without a type or null
            // check.
            CBacProp lower = parent[(E_PROPS) m_lower];
            CBacProp upper = parent[(E_PROPS) m_upper];

            if (lower != null)
            {
                lowerVal = lower.Value;
            }

            if (upper != null)
            {
                upperVal = upper.Value;
            }


            #region getting values
            // UInt16 selects the unsigned classes and Int16 the signed ones; a non-real,
            // non-double value of another range type passes.
            if (m_valueType == typeof(UInt16))
            {
                if (lowerVal != null && ((CUnsignedBacVal)lowerVal).Get() > ((CUnsignedBacVal)val).Get())
                {
                    return false;
                }
                if (upperVal != null && ((CUnsignedBacVal)upperVal).Get() < ((CUnsignedBacVal)val).Get())
                {
                    return false;
                }
            }
            else if (m_valueType == typeof(Int16))
            {
                if (lowerVal != null && ((CSignedBacVal)lowerVal).Get() > ((CSignedBacVal)val).Get())
                {
                    return false;
                }

                if (upperVal != null && ((CSignedBacVal)upperVal).Get() < ((CSignedBacVal)val).Get())
                {
                    return false;
                }
            }else if(val is CRealBacVal)
			{
                if (lowerVal != null && ((CRealBacVal)lowerVal).Get() > ((CRealBacVal)val).Get())
                {
                    return false;
                }
                if (upperVal != null && ((CRealBacVal)upperVal).Get() < ((CRealBacVal)val).Get())
                {
                    return false;
                }

			}else if(val is CDoubleBacVal)
			{

                if (lowerVal != null && ((CDoubleBacVal)lowerVal).Get() > ((CDoubleBacVal)val).Get())
                {
                    return false;
                }

                if (upperVal != null && ((CDoubleBacVal)upperVal).Get() < ((CDoubleBacVal)val).Get())
                {
                    return false;
                }
			}
            #endregion
            return true;
        }
    }
}
