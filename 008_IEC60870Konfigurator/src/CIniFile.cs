/*
 * Keeps tree-view display options, two splitter positions and the main window size in static
 * properties, and persists them as XML in IEC60870Konfigurator.ini under CGlobal.sDLLTempPath.
 * WriteIni writes the current values under one root element. ReadIni walks that root's child
 * elements and copies the values it recognises back into the properties. Values keep their type
 * defaults (false, 0, empty size) until ReadIni finds them or a caller sets them.
 */
using System;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Xml.Linq;

namespace IEC60870_Konfigurator
{
    internal static class CIniFile
    {
        private static bool xTreeViewDezimalAdr;
        public static bool TreeViewDezimalAdr
        {
            get { return xTreeViewDezimalAdr; }
            set { xTreeViewDezimalAdr = value; }
        }

        private static bool xTreeViewByteAdr;
        public static bool TreeViewByteAdr
        {
            get { return xTreeViewByteAdr; }
            set { xTreeViewByteAdr = value; }
        }

        private static bool xTreeViewComment;
        public static bool TreeViewComment
        {
            get { return xTreeViewComment; }
            set { xTreeViewComment = value; }
        }

        private static int iTreeViewLeftSplitterPos;
        public static int TreeViewLeftSplitterPos
        {
            get { return iTreeViewLeftSplitterPos; }
            set { iTreeViewLeftSplitterPos = value; }
        }

        private static int iTreeViewRightSplitterPos;
        public static int TreeViewRightSplitterPos
        {
            get { return iTreeViewRightSplitterPos; }
            set { iTreeViewRightSplitterPos = value; }
        }

        private static Size ifrmMainsize;
        public static Size MainFormSize
        {
            get { return ifrmMainsize; }
            set { ifrmMainsize = value; }
        }

        public static void ReadIni()
        {
            // A missing file is not an error: the method returns and every setting keeps its
            // current value.
            if (!File.Exists(CGlobal.sDLLTempPath + "\\IEC60870Konfigurator.ini"))
                return;

            XmlReader reader = null;
            string stest;
            try
            {
                reader = XmlReader.Create(CGlobal.sDLLTempPath + "\\IEC60870Konfigurator.ini");
                XmlDocument doc = new XmlDocument();
                doc.Load(reader);

                // The top-level nodes are the XML declaration and the root element. Only the root
                // has child elements, so the inner loop visits the settings, and the root's own
                // name is never checked.
                foreach (XmlNode node in doc.ChildNodes)
                {
                    foreach (XmlNode childnode in node.ChildNodes)
                    {
                        // Names are matched case-sensitively and unrecognised elements are
                        // skipped, so extra or missing entries leave the other settings untouched.
                        switch (childnode.Name) 
                        {
                            case "TreeViewDezimalAdr":
                                // bool.ToString writes "True" or "False", so the text is
                                // upper-cased before comparing; any other text, including an empty
                                // element, yields false.
                                stest = childnode.InnerText.ToUpper();
                                if (stest == "TRUE")
                                    TreeViewDezimalAdr = true;
                                else
                                    TreeViewDezimalAdr = false;
                                break;
                            case "TreeViewByteAdr":
                                stest = childnode.InnerText.ToUpper();
                                if (stest == "TRUE")
                                    TreeViewByteAdr = true;
                                else
                                    TreeViewByteAdr = false;
                                break;
                            case "TreeViewComment":
                                stest = childnode.InnerText.ToUpper();
                                if (stest == "TRUE")
                                    TreeViewComment = true;
                                else
                                    TreeViewComment = false;
                                break;
                            case "TreeViewRightSplitterPos":
                                // Convert.ToInt32 throws on non-numeric text, and the empty catch
                                // then ends reading. Settings read before that element are already
                                // applied; later ones keep their earlier values.
                                TreeViewRightSplitterPos = Convert.ToInt32(childnode.InnerText);
                                break;
                            case "TreeViewLeftSplitterPos":
                                TreeViewLeftSplitterPos = Convert.ToInt32(childnode.InnerText);
                                break;
                            case "MainFormSize":
                                Int32 xx;
                                Int32 yy;
                                yy = 0; xx = 0;
                                // Attribute names are compared case-insensitively, and a missing
                                // attribute leaves that dimension 0; e.g. <MainFormSize
                                // Width="800"/> gives Size(800, 0).
                                foreach (XmlAttribute xmlattr in childnode.Attributes)
                                {
                                    if (xmlattr.Name.ToUpper() == "HEIGHT")
                                        yy = Convert.ToInt32(xmlattr.InnerText);
                                    else if (xmlattr.Name.ToUpper() == "WIDTH")
                                        xx = Convert.ToInt32(xmlattr.InnerText);
                                }
                                MainFormSize = new Size(xx, yy);
                                break;
                        }
                    }
                }
            }
            catch
            { }
            finally
            {
                // Runs on success and after a parse failure, so the file handle is released either
                // way.
                if (reader != null)
                    reader.Close();
            }
        }

        public static void WriteIni()
        {
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                // ASCII suffices because every written value is a boolean or an integer string.
                settings.Encoding = Encoding.ASCII;
                settings.Indent = true;
                // Creating the writer on a path creates the file or overwrites an existing one, so
                // the whole settings set is rewritten each time.
                System.Xml.XmlWriter writer = XmlWriter.Create(CGlobal.sDLLTempPath + "\\IEC60870Konfigurator.ini", settings);
                writer.WriteStartDocument();
                writer.WriteStartElement("IEC60870IniData");
                writer.WriteElementString("TreeViewDezimalAdr", TreeViewDezimalAdr.ToString());
                writer.WriteElementString("TreeViewByteAdr", TreeViewByteAdr.ToString());
                writer.WriteElementString("TreeViewComment", TreeViewComment.ToString());
                writer.WriteElementString("TreeViewRightSplitterPos", TreeViewRightSplitterPos.ToString());
                writer.WriteElementString("TreeViewLeftSplitterPos", TreeViewLeftSplitterPos.ToString());
                // ReadIni looks values up by element name, so their order is free. The two
                // WriteEndElement calls close MainFormSize first, then the root.
                writer.WriteStartElement("MainFormSize");
                writer.WriteStartAttribute("Height");
                writer.WriteValue(MainFormSize.Height);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("Width");
                writer.WriteValue(MainFormSize.Width);
                writer.WriteEndAttribute();
                writer.WriteEndElement();
                writer.WriteEndElement();
                // Close flushes the buffered output. Exceptions are swallowed by the empty catch,
                // so callers get no indication whether the file was written.
                writer.Close();
            }
            catch { }
        }
    }
}
