using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using log4net;
using System.Diagnostics;

namespace BACnetModel.ObjLogicFramework
{
    /**
     *  \brief storage for changes during a check of one or more values.
     *
     * Class uses to return a warning/error or request for a value change. Apps supply a list of these.
     *
     */
    public class CChanges
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CChanges));

        /// <summary>
        /// Values are fixed integers; MESSAGE_ONLY is 4 and NOT_INITIALIZED is 0, set by Init
        /// before each constructor chooses the real type.
        /// </summary>
        public enum E_CHANGE_TYPES
        {
            MESSAGE_ONLY=4, 
            ADD_ELEMENT=3, 
            REMOVE_ELEMENT=2, 
            VALUE_CHANGE=1, 
            NOT_INITIALIZED=0
        };
        
        public enum E_ERROR_LEVEL { FATAL_ERROR = 1, WARNING = 0 };

        /**
            * \brief error message locator, maps to the message out of WriteProperty.cpp
            */
        public enum E_MESSAGE
        {
            /// <summary>
            /// Order matches the message numbers in WriteProperty.cpp, so do not reorder or
            /// renumber.
            /// </summary>
            INVALID_REFERENCE = 0, 
            
            /** \brief locator for errors on a list type object. if references are duplicate or out of range. */
            INVALID_REFERENCE_LIST = 1, 
            INVALID_TYPE = 2,
            INVALID_INST_NR = 3,
            INVALID_LIFE_SAFETY_MEMBER_LIST = 4, 
            MESSAGE=5,
            COV_INCREMENT = 6
        };

        #region protected member
            /**
             * \brief variable for indicating the type of check needed.
             */
            protected E_CHANGE_TYPES m_type;

            /**
             * \brief variable for indicating the severity of error.
             */
            protected E_ERROR_LEVEL m_errorLvl;
            
            /**
            * \brief value holding the value to be set to property. Only used for VALUE_CHANGE changes.
            */
            protected CBacVal m_sourceVal;

            /**
             * \brief value holding the value of the property that should be changed. Only used for VALUE_CHANGE changes.
             */
            protected CBacVal m_destVal;

            /**
             * \brief Is the number of element to be removed from the collection or added to the collection (ADD_ELEMENT or REMOVE_ELEMENT). bzw. 
             */
            protected UInt32 m_numElements;

            /**
             * \brief text message that holds the change or failures that occured during check.
             */
            protected string m_message;

            /**
             * \brief locator id for log messages.
             * 
             * values maps to the message out of WriteProperty.cpp by the order in the enum.
             */
            protected E_MESSAGE m_messageId;

            /**
             * \brief locator id for log messages.
             * 
             * indicates lines that need to be printed.
             */
            protected List<UInt16> m_messageIndex;

            /**
             * \brief bacnet property defining the message.
             */
            protected CBacProp m_msgProp;
        #endregion

            /**
            * \brief constructor for a pure message.
            **/
            public CChanges(E_MESSAGE msg, CBacProp prop, List<UInt16> index)
            {
                // Does not call Init and leaves m_message null, so Message returns null for this
                // kind of change.
                log.Warn("[CObjLogicFramework.cpp] CChanges::CChanges(E_MESSAGE msg,CBacProp ,List<UInt16> ");
                m_messageId = msg;
                m_messageIndex = index;
                m_type = E_CHANGE_TYPES.MESSAGE_ONLY;
                m_msgProp = prop;
            }

            /**
            * \brief constructor for a pure message.
            **/
            public CChanges(string message)
            {
                log.Warn("[CObjLogicFramework.cpp] CChanges::CChanges(System::String ");
                Init();
                Debug.Assert(message != null, "Given message is invalid");
                m_type = E_CHANGE_TYPES.MESSAGE_ONLY;
                m_messageId = E_MESSAGE.MESSAGE;
                m_message = message;
            }

            /**
             * \brief constructor for remove/add collection type objects.
             * 
             * \see E_CHANGE_TYPES REMOVE_ELEMENT, ADD_ELEMENT
             */
            public CChanges(CBacVal dest, [MarshalAs(UnmanagedType.U1)] Boolean add, UInt32 count)
            {
                log.Warn("[CObjLogicFramework.cpp] CChanges::CChanges(CBacVal ,bool add,unsigned int count");
                Init();
                Debug.Assert(dest != null, "Missing CBacVal in CChanges constructor");

                // add selects ADD_ELEMENT, otherwise REMOVE_ELEMENT; count is stored as given,
                // including zero.
                if (add)
                {
                    m_type = E_CHANGE_TYPES.ADD_ELEMENT;
                }
                else
                {
                    m_type = E_CHANGE_TYPES.REMOVE_ELEMENT;
                }

                m_numElements = count;
                m_destVal = dest;
            }

            /**
             * \brief Constructor for adding or removing a single element to/from collection type objects.
             * 
             * \see E_CHANGE_TYPES REMOVE_ELEMENT, ADD_ELEMENT
             */
            public CChanges(CBacVal dest, [MarshalAs(UnmanagedType.U1)] Boolean add)
            {
                log.Warn("[CObjLogicFramework.cpp] CChanges::CChanges(CBacVal ,bool add");
                Init();
                Debug.Assert(dest != null, "Missing CBacVal in CChanges constructor");

                if (add)
                {
                    m_type = E_CHANGE_TYPES.ADD_ELEMENT;
                }
                else
                {
                    m_type = E_CHANGE_TYPES.REMOVE_ELEMENT;
                }

                m_numElements = 1;
                m_destVal = dest;
            }

            /**
             * \brief constructor for change or check.
             * 
             * \param source the value that the property should be set to.
             * 
             * \param dest the value that the property currently has.
             * 
             * \see E_CHANGE_TYPES VALUE_CHANGE
             */
            public CChanges(CBacVal source, CBacVal dest)
            {
                log.Warn("[CObjLogicFramework.cpp] CChanges::CChanges(BACnetModel::CBacVal ,BACnetModel::CBacVal ");
                Init();
                Debug.Assert(source != null, "Missing CBacVal in CChanges constructor");
                Debug.Assert(dest != null, "Missing CBacVal in CChanges constructor");

                m_type = E_CHANGE_TYPES.VALUE_CHANGE;
                m_sourceVal = source;
                m_destVal = dest;
            }

        #region properties
            /**
             * \brief retrieves the message of this change.
             */
            public String Message
            {
                get
                {
                    // Text depends on the change type; a destination value whose parents cannot be
                    // fetched gives a fixed error text instead.
                    CBacObj o = null;
                    CBacProp p =null;

                    // Every type but MESSAGE_ONLY needs a destination value.
                    Debug.Assert( m_destVal != null || 
                                  m_type == E_CHANGE_TYPES.MESSAGE_ONLY );

                    CBacVal val = m_destVal;
                    
                    if(val!=null)
                    {
                        if(val.FetchParents(ref o, ref p) == false)
                        {
                            return "Cannot fetch parents, check value.";
                        }
                    }

                    switch (m_type)
                    {
                        case E_CHANGE_TYPES.VALUE_CHANGE:
                            {
                                return "Changing value for property " + p + " from " + m_destVal + " to " + m_sourceVal + ".";
                            }
                        case E_CHANGE_TYPES.REMOVE_ELEMENT:
                            {
                                string msg = "Removing ";
                                // Singular wording only for exactly one element, e.g. 3 gives "3
                                // elements ".
                                if (m_numElements == 1)
                                {
                                    msg += "1 element ";
                                }
                                else
                                {
                                    msg += m_numElements + " elements ";
                                }

                                msg += "from collection " + m_destVal + ".";

                                return msg;
                            }
                        case E_CHANGE_TYPES.ADD_ELEMENT:
                            {
                                string msg = "Adding ";
                                if (m_numElements == 1)
                                {
                                    msg += "1 element ";
                                }
                                else
                                {
                                    msg += m_numElements + " elements ";
                                }

                                msg += "to collection " + m_destVal + ".";

                                return msg;
                            }
                        case E_CHANGE_TYPES.MESSAGE_ONLY:
                            {
                               return m_message;
                            }
                        default:
                            {
                                break;
                            }
                    }

                    // Reached for NOT_INITIALIZED and any unhandled type.
                    return "Not yet implemented";
                }
            }

            /**
             * \brief Request value for holding the value that the property should be set to.
             * \return the value for the property. Can be 0.
             */
            public CBacVal SourceValue
            {
                get
                {
                    return m_sourceVal;
                }
                internal set
                {
                    m_sourceVal = value;
                }
            }

            /**
             * \brief Request value for holding the value that the property currently has.
             * \return the value for the property. Can be 0.
             */
            public CBacVal DestinationValue
            {
                get
                {
                    return m_destVal;
                }
                internal set
                {
                    m_destVal = value;
                }
            }

            /**
             * \brief Returns the change type of the given prop.
             * \see CWCOblerioBacNetObj::Write()
             */
            public E_CHANGE_TYPES ChangeType
            {
                get
                {
                    return m_type;
                }
            }

            /**
             * \brief Returns the error level of this change.
             */
            public E_ERROR_LEVEL ErrorLevel
            {
                get
                {
                    return m_errorLvl;
                }
                set
                {
                    m_errorLvl = value;
                }
            }

            /**
             * \brief Request the number of elements that should be removed/added from collection..
             **/
            public UInt32 NumberOfElements
            {
                get
                {
                    return m_numElements;
                }
            }

            /**
             * \brief Used for logging messages. Returns an error message origin indicator.
             * 
             * This method is used for logging and debugging messages. The E_MESSAGE is related to the message numbers out of WriteProperty.cpp.
             * \see E_MESSAGE, BACnetModel::CWCOblerioBacNetObj::Write()
             */
            public E_MESSAGE MessageID
            {
                 get
                 {
                    return m_messageId;
                 }
            }

            /**
             * \brief Used for logging messages. indicates successfull (nr) and erroneous (not nr) lines out of CSV-file.
             * 
             * This method is used for logging and debugging messages. 
             * \see BACnetModel::CWCOblerioBacNetObj::Write()
             */
             public List<UInt16> MessageIndex
            {
                get
                {
                    return m_messageIndex;
                }
            }

            public CBacProp MessageProp
            {
                get
                {
                    return m_msgProp;
                }
            }
        #endregion
             
            /// <summary>
            /// For non-message types this reads m_msgProp and its parent, which only the message
            /// constructor sets, so for other changes they are left out of the text.
            /// </summary>
            public override string ToString()
            {
                CBacObj o = null;
                CBacProp p = m_msgProp;
                if(p!=null)
                {
                    o = p.Parent;
                }
               

                if (m_type != E_CHANGE_TYPES.MESSAGE_ONLY)
                {
                    return m_type.ToString() + " " + o + " " + m_msgProp;
                }
                return Message;
            }

            /**
            * \brief Initialize the values.
            */
            protected void Init()
            {
                log.Warn("[CObjLogicFramework.cpp] CChanges::Init( ");
                m_type = E_CHANGE_TYPES.NOT_INITIALIZED;
            }
    }
}
