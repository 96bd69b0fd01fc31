/*
 * Holds what was read from an EDE file: one header, the object rows as a list, and the state-text
 * sets in a dictionary keyed by their reference id. Callers either hand all three to the first
 * constructor, or start empty and feed rows through the two Add overloads. Object rows name a
 * state-text set by reference, which the string indexer resolves, and Objects hands the rows back
 * sorted by device, type and instance.
 */
using System;
using log4net;
using System.Reflection;
using System.Collections.Generic;

namespace BACnetModel.EDE
{
    /// \class CEDEDocument 
    /// Stores all objects and state texts from an EDE file.
    /// The header information is stored in a \ref CEDEHeader object.
    public class CEDEDocument
    {
        #region Construction
        /// <summary>
        /// Stores the given list and dictionary themselves, so later Add calls and sorting act on
        /// the caller's collections.
        /// </summary>
        public CEDEDocument( CEDEHeader head, System.Collections.Generic.List<CEDEObject> objList, System.Collections.Generic.Dictionary<string, CEDEStateText> states )
        {
            m_header = head;
            m_objects = objList;
            m_stateTexts = states;
        }
        public CEDEDocument( CEDEHeader head )
        {
            log.Warn( "[CEdeParser.cpp] CEDEDocument::Init( " );
            m_objects = new List<CEDEObject>();
            m_stateTexts = new Dictionary<string, CEDEStateText>();
            m_header = head;
        }
        /// <summary>
        /// Leaves the header null until Header is set.
        /// </summary>
        public CEDEDocument()
        {
            log.Warn( "[CEdeParser.cpp] CEDEDocument::Init( " );
            m_objects = new List<CEDEObject>();
            m_stateTexts = new Dictionary<string, CEDEStateText>();
        }
        #endregion

        #region Public Methods
        /// \fn operator []
        /// Returns the state text stored under the given reference, or null.
        [System.Runtime.CompilerServices.IndexerName( "StateText" )]
        public CEDEStateText this[ System.String key ]
        {
            // Returns null both for an unknown key and for a stored null value; a null key makes
            // the dictionary throw ArgumentNullException.
            get
            {
                CEDEStateText ret = null;
                if ( m_stateTexts.TryGetValue( key, out ret ) )
                {
                    return ret;
                }
                return null;
            }
        }
        public List<CEDEStateText> StateTextList
        {
            get
            {
                // Builds a new list on each call, in the dictionary's enumeration order, so
                // changing it does not touch the stored state texts.
                List<CEDEStateText> returnmList = new List<CEDEStateText>( m_stateTexts.Values.Count );
                foreach ( KeyValuePair<string, CEDEStateText> kvp in m_stateTexts )
                {
                    returnmList.Add( kvp.Value );
                }
                return returnmList;
            }
        }
        public List<CEDEObject> Objects
        {
            get
            {
                // Sorts the stored list in place through CEDEObject.CompareTo on every read and
                // returns that same list, so callers see and can change the document's own rows;
                // rows with equal keys may swap places because List.Sort is not stable.
                m_objects.Sort();
                return m_objects;
            }
        }
        public void Add( CEDEStateText text )
        {
            // Keyed by RefId: a second set with the same RefId makes Dictionary.Add throw
            // ArgumentException, and a null RefId throws ArgumentNullException.
            m_stateTexts.Add( text.RefId, text );
        }
        public void Add( CEDEObject obj )
        {
            m_objects.Add( obj );
        }
        #endregion

        #region Properties
        internal CEDEHeader Header
        {
            get
            {
                return m_header;
            }
            set
            {
                m_header = value;
            }
        }
        protected void Init()
        {
            // Replaces both collections with empty ones but keeps the header.
            log.Warn( "[CEdeParser.cpp] CEDEDocument::Init( " );
            m_objects = new List<CEDEObject>();
            m_stateTexts = new Dictionary<string, CEDEStateText>();
        }
        #endregion

        #region Data
        protected CEDEHeader m_header;
        protected List<CEDEObject> m_objects;
        protected Dictionary<string, CEDEStateText> m_stateTexts;
        protected static ILog log = LogManager.GetLogger( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType );
        #endregion
    }

}
