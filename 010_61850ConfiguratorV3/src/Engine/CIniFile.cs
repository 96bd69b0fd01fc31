/*
 * Keeps a few application settings in static fields: a list of IP strings, a selected server
 * index, and a browsing authentication string and flag. Save writes them as child elements under
 * one root element in an XML file in the global temp directory. Read loads that file back into the
 * same fields, so element names must match between the two methods. If the file is absent, Read
 * changes nothing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;

namespace _61850ConfiguratorV3.Engine
{
    public static class CIniFile
    {
        #region Public Variables
        public static List<string> ListOfIPs = new List<string>();
        public static int SelectedServerIndex = 0;
		public static string Browsing_AuthString = string.Empty;
        public static bool Browsing_AuthEna = false;
		#endregion

        #region Private Definitions
        private const string C_XML_START_ELEMENT = "IEC61850Workbench";
        #endregion

        public static void Save()
        {
            // Any exception from building or saving the XML is caught and discarded, so callers
            // get no sign that saving failed.
            try
            {
                XmlDocument oDoc = new XmlDocument();
                oDoc.PreserveWhitespace = true;
                XmlWriterSettings oXMLSettings = new XmlWriterSettings();
                oXMLSettings.Encoding = Encoding.Default;
                oXMLSettings.Indent = true;
                StringBuilder oStringBuilder = new StringBuilder();
                // The XML is first written to a string in memory, then parsed into oDoc, which
                // writes the file.
                XmlWriter oWriter = XmlWriter.Create(oStringBuilder, oXMLSettings);
                oWriter.WriteStartDocument();
                oWriter.WriteStartElement(C_XML_START_ELEMENT);

                // Holds the local time of the save; Read never looks at it.
                oWriter.WriteAttributeString("Generated", DateTime.Now.ToString());
                
				// Writes one IP element per list entry, in list order.
				foreach (string sIP in ListOfIPs)
                {
					oWriter.WriteElementString("IP", sIP);		
				}
				
                oWriter.WriteElementString("SelectedServerIndex", SelectedServerIndex.ToString());
                oWriter.WriteElementString("Browsing_AuthString", Browsing_AuthString);
                oWriter.WriteElementString("Browsing_AuthEna", Browsing_AuthEna.ToString());
                oWriter.WriteEndElement();
                oWriter.Close();
                oDoc.LoadXml(oStringBuilder.ToString());
                oDoc.Save(CGlobal.sTempDirectory + @"\IEC61850Workbench.xml");
            }
            catch (Exception e)
            { }
        }

        public static void Read()
        {
		    string sFilenameRead = CGlobal.sTempDirectory + @"\IEC61850Workbench.xml";
		    XmlDocument xDoc = new XmlDocument();
            // With a null resolver, Load fetches no external resources.
            xDoc.XmlResolver = null;

            if (File.Exists(sFilenameRead))
            {
                xDoc.Load(sFilenameRead);
      			// Only a top-level node with the root element name is read, and child elements
      			// with other names are skipped.
      			foreach (XmlNode node in xDoc.ChildNodes)
      			{
                    if (node.Name == C_XML_START_ELEMENT)
                    {
                        foreach (XmlNode node1 in node.ChildNodes)
                        {
                            if (node1.Name == "IP")
                            {
                                // Entries are added to whatever the list already holds, so calling
                                // Read twice repeats them.
                                ListOfIPs.Add(node1.InnerText);
                            }
                            else if (node1.Name == "SelectedServerIndex")
                            {
                                // Text that is not a number throws here, and Read has no try
                                // block, so the exception reaches the caller.
                                SelectedServerIndex = Convert.ToInt32(node1.InnerText);
                            }
                            else if (node1.Name == "Browsing_AuthString")
                            {
                                Browsing_AuthString = node1.InnerText;
                            }
                            else if (node1.Name == "Browsing_AuthEna")
                            {
                                // Accepts "True" or "False" in any letter case, which matches what
                                // bool.ToString wrote in Save.
                                Browsing_AuthEna = Convert.ToBoolean(node1.InnerText);
                            }
                        }
                    }
                }
            }
        }        
    }
}
