/*
 * Builds a BACnet device from a symbol XML file, merges an override file into that same device,
 * and writes the device back out as an override XML file. Main checks the arguments, loads or
 * creates the device, imports the override into it, and then exports it inside the finally block.
 * SaveXML writes the XmlDocument produced by that export. The optional fourth argument only
 * changes the timestamp mode of the export.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;

using BACnetModel;
using BACnetModel.SymXml;
using bacdb.Helper;

namespace BacNetObjectMerger
{
    class Program
    {
        static int Main(string[] args)
        {
            /*
            args:
            0-SYM_XML
            1-ORI_Override.xml
            2-OUT_Override.xml
            3-ExportType (optional)
            */
            int nResult = 0;
            string strInputSym = "";
            string strInputOverride = "";
            string strOutOverride = "";
            string strExportType = "";
            // Main accepts only three or four arguments and returns -1 otherwise, before it prints
            // anything or touches a file. With exactly three arguments the export type stays
            // empty.
            if (args.Length >= 3)
            {
                strInputSym = args[0];
                strInputOverride = args[1];
                strOutOverride = args[2];
                if (args.Length == 4)
                {
                    strExportType = args[3];
                }
                if (args.Length > 4)
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }

            System.Console.WriteLine("BACNetObjectMerger->SYM_XML:" + strInputSym);
            System.Console.WriteLine("BACNetObjectMerger->Override.xml Input:" + strInputOverride);
            System.Console.WriteLine("BACNetObjectMerger->Override.xml Output:" + strOutOverride);
            System.Console.WriteLine("ExportTimeStamp:" + strExportType);
            
            CSymXmlParser symxmlParser = new CSymXmlParser(); 

            //--- bacDB specifice
            new bacdb.Helper.OverrideParser();
            //---
            
            CConfigBacDev loadedDevice = null;
            try
            {
                // The symbol file is read first so that the override import later merges into the
                // device built from it.
                if (File.Exists(strInputSym))
                {
                    symxmlParser.LoadSymbolFile(strInputSym);
                    loadedDevice = symxmlParser.CreateDevice();
                    System.Console.WriteLine("BACNetObjectMerger->file exists:" + strInputSym);
                }

                if (File.Exists(strInputOverride) == true)
                {
                    // If the symbol file is missing, the override is imported into a new empty
                    // device so that its content can still be exported.
                    if (loadedDevice == null) loadedDevice = new CConfigBacDev("", false);
                    System.Console.WriteLine("BACNetObjectMerger->file exists:" + strInputOverride);
                    //import
                    bacdb.BacParser.ImportFileEventArgs ie = new bacdb.BacParser.ImportFileEventArgs(
                        strInputOverride, loadedDevice);
                    bacdb.BacParser.ImportOverrideFile(null, ie);
                }

            }
            catch (Exception ex_all)
            {
                // The message is printed and the partly loaded device is dropped, so a failed
                // import writes nothing and returns -1.
                System.Console.WriteLine("BACNetObjectMerger: " + ex_all.Message.ToString());
                loadedDevice = null;
            }
            finally
            {
                // Runs even after a caught exception, which has already dropped the device. When
                // neither input file existed or an exception was caught, nothing is written and
                // -1 returned.
                if (loadedDevice != null)
                {
                    // Export or save failures happen here, outside the try, so the catch above
                    // does not handle them and they leave Main.
                    bool bOldTimeStmp = false;
                    List<IBacElement> elements = new List<IBacElement>();
                    elements.Add(loadedDevice);

                    // Equals is an ordinal, case-sensitive comparison. Any other value, including
                    // an empty one, keeps the default timestamp mode.
                    if (strExportType.Equals("UseOldUtcTime")) bOldTimeStmp = true;

                    bacdb.BacParser.ExportFileEventArgs e = new bacdb.BacParser.ExportFileEventArgs(
                        null, elements, false, bOldTimeStmp);
                    bacdb.BacParser.ExportOverrideFile(null, e);
                    // The export call fills e.XmlDoc, so it must run before this save.
                    SaveXML(e.XmlDoc, strOutOverride);
                }
                else
                {
                    nResult = -1;
                }
            }
            return nResult;
        }


        static void SaveXML(XmlDocument doc, string strOutputFile)
        {
            XmlWriterSettings settings = new XmlWriterSettings();

            // CheckCharacters makes the writer throw on characters that XML does not allow. The
            // second UTF8Encoding argument makes encoding throw on invalid surrogates rather than
            // replace them.
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.ConformanceLevel = ConformanceLevel.Document;
            settings.Indent = true;
            settings.Encoding = new UTF8Encoding(false, true); // exclude preambule upon saving
            XmlWriter writer = XmlWriter.Create(strOutputFile, settings);

            doc.WriteTo(writer);

            // Closing flushes the buffered output, and because CloseOutput is set it also closes
            // the file that XmlWriter.Create opened.
            writer.Close();
        }

    }
}
