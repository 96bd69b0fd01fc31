/*
 * Holds one set of state texts read from an EDE state-text row: a reference id, which object rows
 * use to name the set, followed in order by the non-empty texts. FillStateText takes the split
 * row, with column 0 as the id. InactiveText and ActiveText give the first and second stored text,
 * the indexer gives any position, and IsEqual compares two sets text by text. Sets sort by
 * reference id through CompareTo.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics;

using System.Reflection;
using System.Runtime.InteropServices;


namespace BACnetModel.EDE
{
    /// \class CEDEStateText 
    /// Stores a set of strings for a specific reference which is
    /// used in EDE objects.
    public class CEDEStateText: System.IComparable
    {
        #region Construction
        /// <summary>
        /// Sets only the id; m_texts stays null, so Texts returns null while the indexer,
        /// InactiveText and ActiveText return "".
        /// </summary>
        public CEDEStateText( String refID )
        {
            m_refId = refID;
        }
        public CEDEStateText( String[] data )
        {
            log.Warn( "[CEdeParser.cpp] CEDEStateText::Init( " );
            m_texts = new List<string>();
            FillStateText( data );
        }
        public CEDEStateText()
        {
            log.Warn( "[CEdeParser.cpp] CEDEStateText::Init( " );
            m_texts = new List<string>();
        }
        public void FillStateText( String[] data )
        {
            log.Warn( "[CEdeParser.cpp] CEDEStateText::FillStateText(cli::array<System::String^,1> " );
            int length = data.Length;
            #pragma warning disable 168
            int arraySize = length;
            #pragma warning restore 168
            // A row with just an id and no text columns is rejected with ArgumentException.
            if ( arraySize < 2 )
            {
                String header = null;
                header = "CEDEStateText::FillStateText: A " + "minimum of 2 columns is required";
                throw new ArgumentException( header );
            }
            m_refId = data[0];
            // A fresh list is made on each call, so refilling does not keep texts from an earlier
            // row.
            m_texts = new List<string>();
            UInt32 i = 1;
            if ( 1 < arraySize )
            {
                do
                {
                    // Empty cells are dropped, so later texts move up: the row "ref","Off","","On"
                    // stores ["Off","On"], making ActiveText "On" rather than the empty third
                    // column.
                    if ( !(String.IsNullOrEmpty( data[(int)(i)] )) )
                    {
                        List<String> texts = m_texts;
                        texts.Add( data[(int)(i)] );
                    }
                    ++i;
                }
                while ( i < arraySize );
            }
        }
        #endregion

        #region Properties
        public String RefId
        {
            get
            {
                return m_refId;
            }
        }
        public List<String> Texts
        {
            get
            {
                // Returns the stored list itself, so changes made by the caller change this set.
                return m_texts;
            }
        }
        [System.Runtime.CompilerServices.IndexerName( "StateText" )]
        public String this[ System.UInt32 i ]
        {
            get
            {
                List<String> texts = m_texts;
                String text;
                if ( texts != null )
                {
                    // A position past the stored texts throws ArgumentOutOfRangeException; only a
                    // null list gives "".
                    text = texts[ (int)i ];
                }
                else
                {
                    text = "";
                }
                return text;
            }
        }
        public String InactiveText
        {
            get
            {
                String text;
                List<String> texts2 = m_texts;
                // The first stored text, or "" when none is stored.
                if ( texts2 != null && texts2.Count  > 0 )
                {
                    text = m_texts[0];
                }
                else
                {
                    text = "";
                }
                return text;
            }
        }
        public String ActiveText
        {
            get
            {
                String text;
                List<String> texts2 = m_texts;
                // The second stored text, or "" when fewer than two are stored, so a set with a
                // single text has an empty ActiveText.
                if ( texts2 != null && texts2.Count > 1 )
                {
                    text = m_texts[1];
                }
                else
                {
                    text = "";
                }
                return text;
            }
        }
        #endregion

        #region Methods
        /// \fn CompareTo
        /// This is the implementation of the interface IComparable. The
        /// objects are sorted by their reference ID. If the object to be
        /// compared with does not have the same type, an ArgumentException
        /// is thrown.
        public virtual int CompareTo( System.Object obj )
        {
            log.Warn( "[CEdeParser.cpp] CEDEStateText::CompareTo(System::Object " );
            // Requires the exact type CEDEStateText, so an instance of a derived class is rejected
            // as well.
            if ( obj.GetType() != typeof( CEDEStateText ) )
            {
                String header = null;
                header = "CEDEStateText::CompareTo: can only " + "compare with objects of type CEDEStateText.";
                throw new ArgumentException( header );
            }
            CEDEStateText temp = (CEDEStateText)obj;
            #pragma warning disable 168
            // Uses String.CompareTo, a culture-sensitive comparison of the ids; the texts play no
            // part in the order.
            int result = m_refId.CompareTo( temp.m_refId );
            #pragma warning restore 168
            return result;
        }
        /// \fn IsEqual
        /// Returns true if and only if the two objects have exactly the
        /// same texts. The order is important.
        [return: MarshalAsAttribute( UnmanagedType.U1 )]
        public bool IsEqual( CEDEStateText text )
        {
            log.Warn( "[CEdeParser.cpp] CEDEStateText::IsEqual(CEDEStateText " );
            byte notNull;
            if ( text == null )
            {
                notNull = 0;
            }
            else
            {
                notNull = 1;
            }
            byte notNullFlag = notNull;
            #pragma warning disable 168
            bool okay = notNullFlag != 0;
            #pragma warning restore 168
            // The null check runs only in debug builds, where Debug.Assert is compiled in.
            System.Diagnostics.Debug.Assert( okay );
            // Reference ids are not compared, so sets with different ids but the same texts count
            // as equal. Example: ["Off","On"] against ["Off","On"] is true, against ["On","Off"]
            // false, and against ["Off"] false by count alone.
            if ( m_texts.Count != text.m_texts.Count )
            {
                return false;
            }
            UInt32 i = 0;
            if ( 0 < m_texts.Count  )
            {
                do
                {
                    // String inequality is ordinal and case-sensitive, so "on" and "On" differ.
                    if ( m_texts[(int)(i)] != text.m_texts[(int)(i)] )
                    {
                        return false;
                    }
                    ++i;
                }
                while ( i < (uint)m_texts.Count );
            }
            return true;
        }
        public void SetRefId( String Id )
        {
            m_refId = Id;
        }
        #endregion
        
        #region Properties
        public static String DummyReference
        {
            get
            {
                // The same fixed reference name for all instances.
                return DUMMY_REFERENCE;
            }
        }
        #endregion
        
        #region Implementation
        protected void Init()
        {
            // Not called by the constructors shown; it empties the texts but keeps the id.
            log.Warn( "[CEdeParser.cpp] CEDEStateText::Init( " );
            m_texts = new List<string>();
        }
        #endregion
        
        #region Constants
        private static String DUMMY_REFERENCE = "dummy";
        #endregion
        #region Data
        protected String m_refId;
        protected List<string> m_texts;
        private static ILog log = LogManager.GetLogger( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType );
        #endregion

    }

}
