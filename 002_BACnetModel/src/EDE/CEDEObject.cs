/*
 * Turns one object row of an EDE file, already split into column strings, into typed fields, and
 * lets rows be sorted against each other. FillObject reads five mandatory columns (key, device
 * instance, name, type, instance) and up to eleven optional ones. It parses numbers and yes/no
 * flags through the static Parse helpers and wraps any FormatException in an ObjectParseException
 * that names the failing column and the row's line number. HasHighLimit, HasLowLimit,
 * HasObjectInst and IsValidUnitCode record whether an optional value was really given, since the
 * value fields themselves fall back to 0 or a default. The internal setters let code in the same
 * assembly adjust a row, and SetCreatedObject links it to a CBacObj.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using log4net;
using System.Reflection;

namespace BACnetModel.EDE
{
    /// \class CEDEObject 
    /// CEDEObject is a class that stores BACnet object data from EDE objects.
    /// The class can hold all possible BACnet attributes. An object of this
    /// class is created for each line in the EDE file.
    public class CEDEObject: System.IComparable
    {
        #region Construction
        /// <summary>
        /// Sets the line number before FillObject so that a parse error reports the right line;
        /// Init runs first so every optional field has its default even when the row is short.
        /// </summary>
        public CEDEObject( String[] separatedValues, UInt32 lineNumber )
        {
            Init();
            m_lineNumber = lineNumber;
            FillObject( separatedValues );
        }
        public CEDEObject( String[] separatedValues )
        {
            m_lineNumber = 0;
            Init();
            FillObject( separatedValues );
        }
        /// <summary>
        /// Leaves the row empty for the internal setters to fill; FillObject can still be called
        /// later.
        /// </summary>
        public CEDEObject()
        {
            m_lineNumber = 0;
            Init();
        }
        public void FillObject( String[] separatedValues )
        {
            // Holds the index of the column being parsed, so that when an exception leaves the try
            // block the handler knows which cell failed.
            UInt32 column = 0;
            System.FormatException exceptParse = null;
            log.Warn( "[CEdeParser.cpp] CEDEObject::FillObject(cli::array<System::String^,1> " );
            int length = separatedValues.Length;
            #pragma warning disable 168
            int arraySize = length;
            #pragma warning restore 168
            column = 0;
            // Fewer than five columns is rejected with ArgumentException before any field is
            // touched; exactly five columns gives a row with only the mandatory fields.
            if ( arraySize < 5 )
            {
                String header = null;
                header = "CEDEObject::FillObject: Array has " + "fewer columns than mandatory columns.";
                throw new ArgumentException( header );
            }
            try
            {
                m_keyname = separatedValues[0];
                column = 1;
                m_devObjInst = CEDEObject.ParseUnsigned32( separatedValues[1] );
                column = 2;
                m_objectName = separatedValues[2];
                column = 3;
                // Parsed as a 16-bit unsigned number and cast to E_OBJS; an empty cell gives type
                // 0.
                m_objectType = (E_OBJS)(int)CEDEObject.ParseUnsigned( separatedValues[3] );
                column = 4;
                // An empty instance cell leaves m_objectInst unchanged (0 on a new object) with
                // HasObjectInst false, so callers must check the flag to tell a missing instance
                // from instance 0.
                if ( !(String.IsNullOrEmpty(separatedValues[4])) )
                {
                    m_objectInst = CEDEObject.ParseUnsigned32( separatedValues[4] );
                    m_hasObjectInst = true;
                }
                else
                {
                    m_hasObjectInst = false;
                }
                // Reset here so that calling FillObject again on the same object does not keep
                // limits from an earlier row.
                m_hasHighLimit = false;
                m_hasLowLimit = false;
                column = 5;
                // Each optional column is read only if the row is long enough; a missing trailing
                // column leaves the field at its Init value: an empty string or false, or null for
                // the minimum and maximum present values, which Init does not set.
                if ( arraySize > 5 )
                {
                    m_description = separatedValues[5];
                    column = 6;
                }
                if ( arraySize > 6 )
                {
                    // Present value, minimum and maximum are kept as raw text; nothing here parses
                    // them.
                    m_presentValueDefault = separatedValues[6];
                    column = 7;
                }
                if ( arraySize > 7 )
                {
                    m_minPresentValue = separatedValues[7];
                    column = 8;
                }
                if ( arraySize > 8 )
                {
                    m_maxPresentValue = separatedValues[8];
                    column = 9;
                }
                if ( arraySize > 9 )
                {
                    // Example: "Y" or "yes" give true; "N", "1" or an empty cell give false, as
                    // ParseBoolean decides by the first letter only.
                    m_commandable = CEDEObject.ParseBoolean( separatedValues[9] );
                    column = 10;
                }
                if ( arraySize > 10 )
                {
                    m_supportsCOV = CEDEObject.ParseBoolean( separatedValues[10] );
                    column = 11;
                }
                // An empty limit cell is skipped, so HasHighLimit stays false instead of recording
                // a limit of 0.
                if ( arraySize > 11 && !(String.IsNullOrEmpty(separatedValues[11])) )
                {
                    m_highLimit = CEDEObject.ParseDouble( separatedValues[11] );
                    m_hasHighLimit = true;
                    column = 12;
                }
                if ( arraySize > 12 && !(String.IsNullOrEmpty(separatedValues[12])) )
                {
                    m_lowLimit = CEDEObject.ParseDouble( separatedValues[12] );
                    m_hasLowLimit = true;
                    column = 13;
                }
                if ( arraySize > 13 )
                {
                    m_stateTextReference = separatedValues[13];
                    column = 14;
                }
                if ( arraySize > 14 && !(String.IsNullOrEmpty(separatedValues[14])) )
                {
                    // A unit code is marked valid only when the cell is non-empty; otherwise the
                    // Init default of 95 stays, with IsValidUnitCode false.
                    m_UnitCode = CEDEObject.ParseUnsigned( separatedValues[14] );
                    m_IsValidUnitCode = true;
                    column = 15;
                }
                if ( arraySize > 15 )
                {
                    m_vendorSpecificAddress = separatedValues[15];
                }
            }
            catch ( System.FormatException e )
            {
                exceptParse = e;
                UInt32 lineNumber = m_lineNumber;
                UInt32 failedColumn = column;
                #pragma warning disable 168
                uint columnArg = failedColumn;
                #pragma warning restore 168
                UInt32 lineArg = lineNumber;
                ObjectParseException ex = new ObjectParseException( columnArg, lineArg, exceptParse );
                throw ex;
            }
        }
        /// <summary>
        /// Links the row to the CBacObj built from it; CreatedObject stays null until this is
        /// called.
        /// </summary>
        public void SetCreatedObject( CBacObj obj )
        {
            m_createdObj = obj;
        }
        #endregion

        #region Properties
        public String KeyName
        {
            get
            {
                return m_keyname;
            }
            internal set
            {
                m_keyname = value;
            }
        }
        public UInt32 DeviceInstNr
        {
            get
            {
                return m_devObjInst;
            }
            internal set
            {
                m_devObjInst = value;
            }
        }
        public String ObjectName
        {
            get
            {
                return m_objectName;
            }
            internal set
            {
                m_objectName = value;
            }
        }
        public E_OBJS ObjectType
        {
            get
            {
                return m_objectType;
            }
            internal set
            {
                m_objectType = value;
            }
        }
        public UInt32 ObjectInstance
        {
            get
            {
                return m_objectInst;
            }
            internal set
            {
                // Setting an instance also sets HasObjectInst, as the limit and unit-code setters
                // do for their own flags.
                m_objectInst = value;
                m_hasObjectInst = true;
            }
        }
        public String Description
        {
            get
            {
                return m_description;
            }
            internal set
            {
                m_description = value;
            }
        }
        public String PresentValueDefault
        {
            get
            {
                return m_presentValueDefault;
            }
            internal set
            {
                m_presentValueDefault = value;
            }
        }
        public String MinPresentValue
        {
            get
            {
                return m_minPresentValue;
            }
            internal set
            {
                m_minPresentValue = value;
            }
        }
        public String MaxPresentValue
        {
            get
            {
                return m_maxPresentValue;
            }
            internal set
            {
                m_maxPresentValue = value;
            }
        }
        public bool Commandable
        {
            // The U1 marshalling attributes make this bool cross to unmanaged code as a single
            // byte.
            [return: MarshalAsAttribute(UnmanagedType.U1)]
            get
            {
                return m_commandable;
            }
            [param: MarshalAsAttribute(UnmanagedType.U1)]
            internal set
            {
                m_commandable = value;
            }
        }
        public bool SupportsCOV
        {
            [return: MarshalAsAttribute(UnmanagedType.U1)]
            get
            {
                return m_supportsCOV;
            }
            [param: MarshalAsAttribute(UnmanagedType.U1)]
            internal set
            {
                m_supportsCOV = value;
            }
        }
        public double HighLimit
        {
            get
            {
                return m_highLimit;
            }
            internal set
            {
                m_highLimit = value;
                m_hasHighLimit = true;
            }
        }
        public double LowLimit
        {
            get
            {
                return m_lowLimit;
            }
            internal set
            {
                m_lowLimit = value;
                m_hasLowLimit = true;
            }
        }
        public String StateTextReference
        {
            get
            {
                return m_stateTextReference;
            }
            internal set
            {
                m_stateTextReference = value;
            }
        }
        public UInt16 UnitCode
        {
            get
            {
                return m_UnitCode;
            }
            internal set
            {
                m_UnitCode = value;
                m_IsValidUnitCode = true;
            }
        }
        /// <summary>
        /// No setter: this flag is set only by FillObject or the UnitCode setter.
        /// </summary>
        public bool IsValidUnitCode
        {
            [return: MarshalAsAttribute(UnmanagedType.U1)]
            get
            {
                return m_IsValidUnitCode;
            }
        }
        public String VendorSpecificAddress
        {
            get
            {
                return m_vendorSpecificAddress;
            }
            internal set
            {
                m_vendorSpecificAddress = value;
            }
        }
        public bool HasHighLimit
        {
            [return: MarshalAsAttribute(UnmanagedType.U1)]
            get
            {
                return m_hasHighLimit;
            }
        }
        public bool HasLowLimit
        {
            [return: MarshalAsAttribute(UnmanagedType.U1)]
            get
            {
                return m_hasLowLimit;
            }
        }
        public bool HasObjectInst
        {
            [return: MarshalAsAttribute(UnmanagedType.U1)]
            get
            {
                return m_hasObjectInst;
            }
        }
        /// <summary>
        /// The line in the EDE file this row came from, 0 when unknown; here it is used only for
        /// ObjectParseException.
        /// </summary>
        public UInt32 LineNumber
        {
            get
            {
                return m_lineNumber;
            }
            internal set
            {
                m_lineNumber = value;
            }
        }
        public CBacObj CreatedObject
        {
            get
            {
                return m_createdObj;
            }
        }
        #endregion

        #region Methods
        /// \fn CompareTo
        /// This is the implementation of the interface IComparable. The
        /// objects are sorted first by their device instance number, then
        /// by their object type, then by their object instance number. If
        /// the object to be compared with does not have the same type, an
        /// ArgumentException is thrown.
        public virtual int CompareTo( System.Object obj )
        {
            log.Warn( "[CEdeParser.cpp] CEDEObject::CompareTo(System::Object " );
            // Requires the exact type CEDEObject, so an instance of a derived class is rejected as
            // well.
            if ( obj.GetType() != typeof( CEDEObject ) )
            {
                String header = null;
                header = "Cannot compare " + obj.GetType().ToString() + " with CEDEObject";
                throw new ArgumentException( header );
            }
            CEDEObject comp = (CEDEObject)obj;
            if ( m_devObjInst < comp.m_devObjInst )
            {
                return -1;
            }
            if ( m_devObjInst > comp.m_devObjInst )
            {
                return 1;
            }
            E_OBJS ot1;
            E_OBJS ot2;
            ot1 = m_objectType;
            ot2 = comp.m_objectType;
            if ( (int)(ot1) < (int)(ot2) )
            {
                return -1;
            }
            if ( (int)(ot1) > (int)(ot2) )
            {
                return 1;
            }
            // Instances are compared even when HasObjectInst is false. Example: two rows on device
            // 5 with type 0 and instances 3 and 7 compare as -1; a new row with no instance on the
            // same device and type holds 0, so it sorts equal to instance 0 and before instance 1.
            UInt32 oinst1 = m_objectInst;
            UInt32 oinst2 = comp.m_objectInst;
            if ( oinst1 < oinst2 )
            {
                return -1;
            }
            if ( oinst1 > oinst2 )
            {
                return 1;
            }
            return 0;
        }
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static bool ParseBoolean( String str )
        {
            log.Warn( "[CEdeParser.cpp] CEDEObject::ParseBoolean(System::String " );
            if ( String.IsNullOrEmpty( str ) )
            {
                return false;
            }
            else
            {
                // Only the first character decides: "yes", "Y" and "yellow" give true, anything
                // else false.
                char firstLetter = str[0];
                return char.ToLower( firstLetter ) == 'y';
            }
        }
        public static double ParseDouble( String str )
        {
            log.Warn( "[CEdeParser.cpp] CEDEObject::ParseDouble(System::String " );
            // An empty or null string gives 0.0 with no flag, so FillObject checks for empty cells
            // itself to keep the limit flags false.
            if ( String.IsNullOrEmpty( str ) )
            {
                return (double)0.0;
            }
            else if ( str.Contains( "," ) )
            {
                return double.Parse( str, CEDEObject.m_cultureGerman );
            }
            else
            {
                return double.Parse( str, CEDEObject.m_cultureAmerica );
            }
        }
        public static UInt16 ParseUnsigned( String str )
        {
            log.Warn( "[CEdeParser.cpp] CEDEObject::ParseUnsigned(System::String " );
            // Returns a 16-bit value; empty or null gives 0, text that is not a plain number
            // throws FormatException, and a value above 65535 throws OverflowException.
            if ( String.IsNullOrEmpty( str ) )
            {
                return 0;
            }
            else
            {
                return ushort.Parse( str );
            }
        }
        public static UInt32 ParseUnsigned32( String str )
        {
            // Same rules as ParseUnsigned but for the full 32-bit range up to 4294967295.
            log.Warn( "[CEdeParser.cpp] CEDEObject::ParseUnsigned32(System::String " );
            if ( String.IsNullOrEmpty( str ) )
            {
                return 0;
            }
            else
            {
                return uint.Parse( str );
            }
        }
        #endregion
        
        #region Implementation
        protected void Init()
        {
            log.Warn( "[CEdeParser.cpp] CEDEObject::Init( " );
            // Resets the text fields to empty strings and all the has-flags to false; the numeric
            // fields, the minimum and maximum present values, the boolean options and the created
            // object are left untouched.
            String empty = "";
            m_keyname = empty;
            m_objectName = empty;
            m_description = empty;
            m_presentValueDefault = empty;
            m_stateTextReference = empty;
            m_vendorSpecificAddress = empty;
            m_IsValidUnitCode = false;
            m_UnitCode = 95;
            m_hasHighLimit = false;
            m_hasLowLimit = false;
            m_hasObjectInst = false;
        }
        #endregion
        
        #region Data
        /// <summary>
        /// Shared culture objects for ParseDouble: de-AT reads a comma as the decimal separator,
        /// en-us a point.
        /// </summary>
        protected static CultureInfo m_cultureGerman = new CultureInfo( "de-AT" );
        protected static CultureInfo m_cultureAmerica = new CultureInfo( "en-us" );
        protected String m_keyname;
        protected UInt32 m_devObjInst;
        protected String m_objectName;
        protected E_OBJS m_objectType;
        protected UInt32 m_objectInst;
        protected String m_description;
        protected String m_presentValueDefault;
        protected String m_minPresentValue;
        protected String m_maxPresentValue;
        protected bool m_commandable;
        protected bool m_supportsCOV;
        protected double m_highLimit;
        protected double m_lowLimit;
        protected String m_stateTextReference;
        protected UInt16 m_UnitCode;
        protected bool m_IsValidUnitCode;
        protected String m_vendorSpecificAddress;
        protected UInt32 m_lineNumber;
        protected bool m_hasHighLimit;
        protected bool m_hasLowLimit;
        protected bool m_hasObjectInst;
        protected CBacObj m_createdObj;
        protected static ILog log = LogManager.GetLogger( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType );
        #endregion

    }

}
