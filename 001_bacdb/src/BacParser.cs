using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using BACnetModel;
using BACnetModel.SymXml;
using bacdb.Helper;

namespace bacdb
{
    /// <summary>
    /// Import and export of override files and symbol files (PLC SymXml) of configuration devices,
    /// in the form of event handlers (sender, args).
    /// </summary>
    public static class BacParser
    {
        private static readonly log4net.ILog _log_auto = log4net.LogManager.GetLogger(typeof(BacParser));

        /// <summary>
        /// A file to import into a configuration device.
        /// </summary>
        public class ImportFileEventArgs : EventArgs
        {
            private readonly string m_fileName;
            private readonly CConfigBacDev m_device;

            public ImportFileEventArgs(string fileName, CConfigBacDev device)
            {
                m_fileName = fileName;
                m_device = device;
            }

            public string FileName { get { return m_fileName; } }
            public CConfigBacDev Device { get { return m_device; } }
        }

        /// <summary>
        /// Elements to export; the handler leaves the document in XmlDoc and writes it to FileName
        /// when one is given.
        /// </summary>
        public class ExportFileEventArgs : EventArgs
        {
            private readonly string m_fileName;
            private readonly List<IBacElement> m_elements;
            private readonly bool m_removePrefix;
            private readonly bool m_useOldUtcTime;

            public ExportFileEventArgs(string fileName, List<IBacElement> elements, bool bRemovePrefix, bool bUseOldUtcTime)
            {
                m_fileName = fileName;
                m_elements = elements;
                m_removePrefix = bRemovePrefix;
                m_useOldUtcTime = bUseOldUtcTime;
            }

            public string FileName { get { return m_fileName; } }
            public List<IBacElement> Elements { get { return m_elements; } }
            public bool RemovePrefix { get { return m_removePrefix; } }
            /// <summary>
            /// Keeps the creation time the device has (e.g. from the imported override file) instead
            /// of stamping the time of the export.
            /// </summary>
            public bool UseOldUtcTime { get { return m_useOldUtcTime; } }
            public XmlDocument XmlDoc { get; set; }
        }

        /// <summary>
        /// Merges the override file e.FileName into the configuration device e.Device.
        /// </summary>
        /// <exception cref="OblerioAppException">if the file is no valid override file</exception>
        public static void ImportOverrideFile(object sender, ImportFileEventArgs e)
        {
            _log_auto.Info("public static void ImportOverrideFile(object sender, ImportFileEventArgs e)");
            if (e == null || e.Device == null || e.FileName == null)
                throw new OblerioMissingValueException("file name and device cannot be null");
            OverrideParser parser = new OverrideParser();
            string message = null;
            parser.OnParseCompleteHandler += delegate(object s, OverrideParser.ParseCompleteEventArgs args) { message = args.Message; };
            CConfigBacDev ovdev = parser.ParseFileSync(e.FileName);
            if (ovdev == null)
                throw new OblerioAppException(Properties.Resources.OverrideFileNotValid + ": " + message);
            BacDev.MergeOverrideFile(e.Device, ovdev, false);
            e.Device.OverrideSource = e.FileName;
        }

        /// <summary>
        /// Builds the override file of the first configuration device of e.Elements into e.XmlDoc.
        /// </summary>
        public static void ExportOverrideFile(object sender, ExportFileEventArgs e)
        {
            _log_auto.Info("public static void ExportOverrideFile(object sender, ExportFileEventArgs e)");
            CConfigBacDev dev = FirstConfigDev(e);
            if (!e.UseOldUtcTime)
            {
                DateTime now = DateTime.UtcNow;
                dev.CreationDateTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, DateTimeKind.Utc);
                dev.CreationUtcDateTime = dev.CreationDateTime;
            }
            XmlDocument doc = BacDev.UpdateOverrideInformation(dev, e.RemovePrefix);
            Finish(doc, e);
        }

        /// <summary>
        /// Builds the symbol file (ElreViaSymbolTable) of the first configuration device of e.Elements
        /// into e.XmlDoc; null if the device has no symbol file.
        /// </summary>
        public static void ExportSymXmlFile(object sender, ExportFileEventArgs e)
        {
            _log_auto.Info("public static void ExportSymXmlFile(object sender, ExportFileEventArgs e)");
            CConfigBacDev dev = FirstConfigDev(e);
            if (dev.SymXmlInfo == null)
            {
                e.XmlDoc = null;
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(dev.SymXmlInfo.GetElreViaNode(doc));
            Finish(doc, e);
        }

        /// <summary>
        /// Loads a symbol file from the stream and adds its objects and variables to the device.
        /// </summary>
        public static void ImportSymXmlFile(CConfigBacDev dev, Stream stream, string source, bool bRemovePrefix)
        {
            _log_auto.Info("public static void ImportSymXmlFile(CConfigBacDev dev, Stream stream, string source, bool bRemovePrefix)");
            if (dev == null || stream == null)
                throw new OblerioMissingValueException("device and stream cannot be null");
            CSymXmlParser parser = new CSymXmlParser(bRemovePrefix);
            parser.LoadSymbolFile(stream);
            CConfigBacDev symDev = parser.CreateDevice();
            if (symDev == null)
                throw new OblerioAppException(Properties.Resources.DeviceNotParsed + source);
            BacDev.AddSymXml(dev, symDev, bRemovePrefix);
        }

        private static CConfigBacDev FirstConfigDev(ExportFileEventArgs e)
        {
            if (e != null && e.Elements != null)
            {
                foreach (IBacElement iel in e.Elements)
                {
                    if (iel is CConfigBacDev)
                        return (CConfigBacDev)iel;
                }
            }
            throw new OblerioMissingValueException("no configuration device to export");
        }

        /// <summary>
        /// Puts the XML declaration in front (the parsers take the node after the first as root),
        /// hands the document on and writes it to the file if one is named.
        /// </summary>
        private static void Finish(XmlDocument doc, ExportFileEventArgs e)
        {
            if (!(doc.FirstChild is XmlDeclaration))
                doc.InsertBefore(doc.CreateXmlDeclaration("1.0", "utf-8", null), doc.FirstChild);
            e.XmlDoc = doc;
            if (e.FileName != null)
                doc.Save(e.FileName);
        }
    }
}
