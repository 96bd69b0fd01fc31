/*
 * Holds the descriptive header fields of an EDE file as plain strings: project name,
 * reference-file version, timestamp, author, version and resources. Each field is a simple get/set
 * pair with no checks or parsing, so any text, including null, can be stored. The document keeps
 * one header next to its object rows and state texts.
 */
using log4net;
using System;
using System.Reflection;

namespace BACnetModel.EDE
{
    /// \class CEDEHeader; A class containing all necessary
    /// information about the server project.
    public class CEDEHeader
    {
        #region Construction
        public CEDEHeader()
        {
            log.Warn( "[CEdeParser.cpp] CEDEHeader::CEDEHeader( " );
            // All six fields start as the same empty string, so an unset header field reads back
            // "" rather than null.
            String tempStr = "";
            m_projectName = tempStr;
            m_versionRefFile = tempStr;
            m_timestamp = tempStr;
            m_author = tempStr;
            m_version = tempStr;
            m_resources = tempStr;
        }
        #endregion


        #region Properties
        public string ProjectName
        {
            get
            {
                return m_projectName;
            }
            set
            {
                m_projectName = value;
            }
        }
        public string VersionRefFile
        {
            get
            {
                return m_versionRefFile;
            }
            set
            {
                m_versionRefFile = value;
            }
        }
        /// <summary>
        /// Kept as text exactly as given; no date format is parsed or checked here.
        /// </summary>
        public string TimeStamp
        {
            get
            {
                return m_timestamp;
            }
            set
            {
                m_timestamp = value;
            }
        }
        public string Author
        {
            get
            {
                return m_author;
            }
            set
            {
                m_author = value;
            }
        }
        public string Version
        {
            get
            {
                return m_version;
            }
            set
            {
                m_version = value;
            }
        }
        public string Resources
        {
            get
            {
                return m_resources;
            }
            set
            {
                m_resources = value;
            }
        }
        #endregion

        #region Data
        protected String m_projectName;
        protected String m_versionRefFile;
        protected String m_timestamp;
        protected String m_author;
        protected String m_version;
        protected String m_resources;
        /// <summary>
        /// Shared by every header instance; the logger is named after this class.
        /// </summary>
        public static ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
    }

}
