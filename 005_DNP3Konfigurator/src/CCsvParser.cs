/*
 * Moves data point configuration between the shared DNP3 project and semicolon-separated text
 * files. Export writes either one file for a selected group node or one file for each child of an
 * application-layer node. Each file holds a header line, a blank line, a line naming the element
 * class, a column label line, and one row for each element of that class in the whole project.
 * Import reads such a file, reports the header fields to the status box and finds the first line
 * that names a known element class. It can delete existing elements of that class, skips the label
 * line and hands every remaining line to the matching Read_ method, which builds elements and adds
 * them under the project's group of that type. Each Save_ method and its Read_ method rely on the
 * same column order, and errors in either direction are shown in a message box and returned as
 * false.
 */
using DNP3Konfigurator.Data.Configuration;
using DNP3Konfigurator.Data.DNP3;
using DNP3Konfigurator.Data.DNP3.Basic;
using DNP3Konfigurator.Data.DNP3.DataObject;
using DNP3Konfigurator.Data.DNP3.Group;
using DNP3Konfigurator.UserInterface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DNP3Konfigurator {
    /// <summary>
    /// Has no fields, so every call works only on its arguments and on the shared
    /// Cglobal.DNP3Project. Writing and reading a type use the same column positions, so a column
    /// added in a Save_ method has to be added at the same index in the matching Read_ method.
    /// </summary>
    class CcsvParser : ICSVObject {

        /// <summary>
        /// Returns true when the file or files were written. A null node, a single node that is not
        /// a non-empty group, or any exception shows a message box and returns false. For a single
        /// group, sPath is the target file; for an application-layer node it only supplies the
        /// folder, base name and extension used to build one file name per child.
        /// </summary>
        public bool Export(TreeNode tnSelNode, string sPath) {
            bool xResult;
            // File name suffixes, picked by the position of each child under the application-layer
            // node, not by the child's type: the first child gets _BI, the second _BO, the third
            // _Cnt, the fourth _AI and the fifth _AO.
            string[] arrName = {
                "_BI",
                "_BO",
                "_Cnt",
                "_AI",
                "_AO",
            };
            // Index into arrName. It advances once for every child, whether or not that child's
            // group has any entries.
            uint iType;
            // Used only to split sPath into folder, name and extension for the per-child file
            // names.
            FileInfo fiPath = new FileInfo(sPath);
            StreamWriter swFile;

            try {
                // A null selection goes straight to the error message in the else branch, and
                // nothing is written.
                if (tnSelNode != null) {             // Export one file per task
                    // The type test is exact, so a subclass of CApplLayer would take the
                    // single-group branch instead.
                    if (tnSelNode.Tag.GetType() == typeof(CApplLayer)) {
                        iType = 0;
                        // Children are visited in tree order, and that order is what ties each
                        // child to its arrName suffix.
                        foreach (TreeNode tn in tnSelNode.Nodes) {
                            // For a path cfg\plant.csv, the name minus its last four characters is
                            // plant, so the first child is written to cfg\plant_BI.csv. Removing
                            // exactly four characters takes off a three-letter extension and its
                            // dot; the extension is then appended again from fiPath.Extension.
                            swFile = new StreamWriter(fiPath.Directory + "\\" + fiPath.Name.Remove(fiPath.Name.Length - 4) + arrName[iType++] + fiPath.Extension);
                            // Header line whose two semicolon-separated fields Import reports to
                            // the status box. A blank line follows before the type section.
                            swFile.WriteLine("2017-10-30;1.9.5");
                            swFile.WriteLine("");
                            // A child whose type matches none of the five groups, or whose group
                            // has no child nodes, still gets a file that holds only the header and
                            // the blank line.
                            if (tn.Tag.GetType() == typeof(CGrpBinaryInput)) {
                                if (tn.Nodes.Count > 0) {
                                    // Nodes.Count only decides whether a section is written. The
                                    // rows come from every CBinaryInput in the project, not from
                                    // this node's children, and the same holds for the other four
                                    // types.
                                    Save_BinaryInput(swFile);
                                }
                            } else if (tn.Tag.GetType() == typeof(CGrpBinaryOutput)) {
                                if (tn.Nodes.Count > 0) {
                                    Save_BinaryOutput(swFile);
                                }
                            } else if (tn.Tag.GetType() == typeof(CGrpAnalogInput)) {
                                if (tn.Nodes.Count > 0) {
                                    Save_AnalogInput(swFile);
                                }
                            } else if (tn.Tag.GetType() == typeof(CGrpAnalogOutput)) {
                                if (tn.Nodes.Count > 0) {
                                    Save_AnalogOutput(swFile);
                                }
                            } else if (tn.Tag.GetType() == typeof(CGrpCounter)) {
                                if (tn.Nodes.Count > 0) {
                                    Save_Counter(swFile);
                                }
                            }
                            // Each writer is flushed and closed before the next child's file is
                            // opened. If an exception is thrown partway through the loop, the
                            // files already finished stay on disk.
                            swFile.Flush();
                            swFile.Close();
                        }
                        xResult = true;
                    } else {
                        // A single group node is exported to sPath itself, which creates or
                        // overwrites that file.
                        swFile = new StreamWriter(sPath);
                        swFile.WriteLine("2017-10-30;1.9.5");
                        swFile.WriteLine("");
                        // The type test and the non-empty test are combined here. An empty group
                        // therefore falls through to the error branch, unlike the per-child loop
                        // above, which writes a header-only file.
                        if (tnSelNode.Tag.GetType() == typeof(CGrpBinaryInput) && tnSelNode.Nodes.Count > 0) {
                            Save_BinaryInput(swFile);
                        } else if (tnSelNode.Tag.GetType() == typeof(CGrpBinaryOutput) && tnSelNode.Nodes.Count > 0) {
                            Save_BinaryOutput(swFile);
                        } else if (tnSelNode.Tag.GetType() == typeof(CGrpAnalogInput) && tnSelNode.Nodes.Count > 0) {
                            Save_AnalogInput(swFile);
                        } else if (tnSelNode.Tag.GetType() == typeof(CGrpAnalogOutput) && tnSelNode.Nodes.Count > 0) {
                            Save_AnalogOutput(swFile);
                        } else if (tnSelNode.Tag.GetType() == typeof(CGrpCounter) && tnSelNode.Nodes.Count > 0) {
                            Save_Counter(swFile);
                        } else {
                            // By this point the file has already been created and holds the two
                            // header lines. It is closed and left in place before the error is
                            // shown.
                            swFile.Close();
                            MessageBox.Show(ClanguageModel.GetText("sMsg_CSV_ExportNotOk"),
                                ClanguageModel.GetText("sMsg_Error"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
                            return false;
                        }
                        swFile.Flush();
                        swFile.Close();
                        xResult = true;
                    }
                } else {
                    MessageBox.Show(ClanguageModel.GetText("sMsg_CSV_ExportNotOk"),
                        ClanguageModel.GetText("sMsg_Error"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                    xResult = false;
                }
            } catch (Exception ex) {
                // Any exception from creating the file, writing it or a Save_ method, such as one
                // from an empty element list, ends the whole export here. The message uses the XML
                // export error text, with ###1 replaced by the exception message.
                MessageBox.Show(ClanguageModel.GetText("sMsg_XML_ExportNotOk").Replace("###1", ex.Message),
                    ClanguageModel.GetText("sMsg_Error"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                xResult = false;
            }

            return xResult;
        }

        #region Export CSV
        /// <summary>
        /// Writes the binary input section: the type line, a label line with 33 columns, and one
        /// data row for each CBinaryInput in the project. The columns are the event column followed
        /// by four columns for each of bits 0 to 7, in the order AutoDec, Var, DatapointName,
        /// DatapointDescription; Read_BinaryInput expects exactly this order.
        /// </summary>
        private void Save_BinaryInput(StreamWriter swFile) {
            // Labels are taken from the first element, so this list must not be empty. Export only
            // calls this after checking that the group node has children; an empty list raises an
            // exception that Export catches.
            List<IBaseConfElement> lBinaryInput = Cglobal.DNP3Project.GetElementsByType(typeof(CBinaryInput));

            // The first field is the class name, which Import compares with typeof(...).Name to
            // pick the reader, so renaming the class stops older files from being recognised. The
            // third field is the comment text, with ###1 replaced by the class name.
            swFile.WriteLine(typeof(CBinaryInput).Name + ";Binary Input;" + ClanguageModel.GetText("sMsg_CSV_Comment").Replace("###1", typeof(CBinaryInput).Name));
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_Event_Label").Description.Text + ";");

            // Each bit's label joins the description of that bit's AutoDec property and the
            // description of a generic label property, separated by a space.
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit0").Description.Text + " " + lBinaryInput[0].GetPropertyByName("BinaryInput_BitAdr_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit0").Description.Text + " " + lBinaryInput[0].GetPropertyByName("Variable_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit0").Description.Text + " " + lBinaryInput[0].GetPropertyByName("DatapointName_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit0").Description.Text + " " + lBinaryInput[0].GetPropertyByName("DatapointDescription_Label").Description.Text + ";");

            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit1").Description.Text + " " + lBinaryInput[0].GetPropertyByName("BinaryInput_BitAdr_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit1").Description.Text + " " + lBinaryInput[0].GetPropertyByName("Variable_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit1").Description.Text + " " + lBinaryInput[0].GetPropertyByName("DatapointName_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit1").Description.Text + " " + lBinaryInput[0].GetPropertyByName("DatapointDescription_Label").Description.Text + ";");

            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit2").Description.Text + " " + lBinaryInput[0].GetPropertyByName("BinaryInput_BitAdr_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit2").Description.Text + " " + lBinaryInput[0].GetPropertyByName("Variable_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit2").Description.Text + " " + lBinaryInput[0].GetPropertyByName("DatapointName_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit2").Description.Text + " " + lBinaryInput[0].GetPropertyByName("DatapointDescription_Label").Description.Text + ";");

            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit3").Description.Text + " " + lBinaryInput[0].GetPropertyByName("BinaryInput_BitAdr_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit3").Description.Text + " " + lBinaryInput[0].GetPropertyByName("Variable_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit3").Description.Text + " " + lBinaryInput[0].GetPropertyByName("DatapointName_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit3").Description.Text + " " + lBinaryInput[0].GetPropertyByName("DatapointDescription_Label").Description.Text + ";");

            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit4").Description.Text + " " + lBinaryInput[0].GetPropertyByName("BinaryInput_BitAdr_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit4").Description.Text + " " + lBinaryInput[0].GetPropertyByName("Variable_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit4").Description.Text + " " + lBinaryInput[0].GetPropertyByName("DatapointName_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit4").Description.Text + " " + lBinaryInput[0].GetPropertyByName("DatapointDescription_Label").Description.Text + ";");

            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit5").Description.Text + " " + lBinaryInput[0].GetPropertyByName("BinaryInput_BitAdr_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit5").Description.Text + " " + lBinaryInput[0].GetPropertyByName("Variable_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit5").Description.Text + " " + lBinaryInput[0].GetPropertyByName("DatapointName_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit5").Description.Text + " " + lBinaryInput[0].GetPropertyByName("DatapointDescription_Label").Description.Text + ";");

            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit6").Description.Text + " " + lBinaryInput[0].GetPropertyByName("BinaryInput_BitAdr_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit6").Description.Text + " " + lBinaryInput[0].GetPropertyByName("Variable_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit6").Description.Text + " " + lBinaryInput[0].GetPropertyByName("DatapointName_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit6").Description.Text + " " + lBinaryInput[0].GetPropertyByName("DatapointDescription_Label").Description.Text + ";");

            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit7").Description.Text + " " + lBinaryInput[0].GetPropertyByName("BinaryInput_BitAdr_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit7").Description.Text + " " + lBinaryInput[0].GetPropertyByName("Variable_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit7").Description.Text + " " + lBinaryInput[0].GetPropertyByName("DatapointName_Label").Description.Text + ";");
            swFile.Write(lBinaryInput[0].GetPropertyByName("BinaryInput_AutoDec_Bit7").Description.Text + " " + lBinaryInput[0].GetPropertyByName("DatapointDescription_Label").Description.Text + ";");
            // Every label and value is written with a trailing semicolon, so each line ends in
            // ;\r\n. Splitting such a line on ';' yields one extra empty field: 34 items for this
            // section, which still passes the Count >= 33 check in Read_BinaryInput.
            swFile.Write("\r\n");

            // One row for each element, in the order GetElementsByType returns them. The value
            // order matches the label line above.
            foreach (IBaseConfElement iBinaryInput in lBinaryInput) {
                // Values are written unquoted, exactly as GetPropertyValueByName returns them.
                swFile.Write(iBinaryInput.GetPropertyValueByName("BinaryInput_Event") + ";");

                swFile.Write(iBinaryInput.GetPropertyValueByName("BinaryInput_AutoDec_Bit0") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("BinaryInput_Var_Bit0") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("DatapointName_Bit0") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("DatapointDescription_Bit0") + ";");

                swFile.Write(iBinaryInput.GetPropertyValueByName("BinaryInput_AutoDec_Bit1") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("BinaryInput_Var_Bit1") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("DatapointName_Bit1") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("DatapointDescription_Bit1") + ";");

                swFile.Write(iBinaryInput.GetPropertyValueByName("BinaryInput_AutoDec_Bit2") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("BinaryInput_Var_Bit2") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("DatapointName_Bit2") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("DatapointDescription_Bit2") + ";");

                swFile.Write(iBinaryInput.GetPropertyValueByName("BinaryInput_AutoDec_Bit3") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("BinaryInput_Var_Bit3") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("DatapointName_Bit3") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("DatapointDescription_Bit3") + ";");

                swFile.Write(iBinaryInput.GetPropertyValueByName("BinaryInput_AutoDec_Bit4") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("BinaryInput_Var_Bit4") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("DatapointName_Bit4") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("DatapointDescription_Bit4") + ";");

                swFile.Write(iBinaryInput.GetPropertyValueByName("BinaryInput_AutoDec_Bit5") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("BinaryInput_Var_Bit5") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("DatapointName_Bit5") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("DatapointDescription_Bit5") + ";");

                swFile.Write(iBinaryInput.GetPropertyValueByName("BinaryInput_AutoDec_Bit6") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("BinaryInput_Var_Bit6") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("DatapointName_Bit6") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("DatapointDescription_Bit6") + ";");

                swFile.Write(iBinaryInput.GetPropertyValueByName("BinaryInput_AutoDec_Bit7") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("BinaryInput_Var_Bit7") + ";");
                swFile.Write(iBinaryInput.GetPropertyValueByName("DatapointName_Bit7") + ";");
                // The last value ends the row with ;\r\n instead of a plain semicolon.
                swFile.Write(iBinaryInput.GetPropertyValueByName("DatapointDescription_Bit7") + ";\r\n");
            }
        }

        /// <summary>
        /// Writes four columns for each binary output: name, description, AutoDeclare and Var, the
        /// order in which Read_BinaryOutput reads them. The labels for the last two columns are the
        /// descriptions of the AutoDeclare and Var properties themselves, not of separate label
        /// properties.
        /// </summary>
        private void Save_BinaryOutput(StreamWriter swFile) {
            List<IBaseConfElement> lBinaryOutput = Cglobal.DNP3Project.GetElementsByType(typeof(CBinaryOutput));

            swFile.WriteLine(typeof(CBinaryOutput).Name + ";Binary Output;" + ClanguageModel.GetText("sMsg_CSV_Comment").Replace("###1", typeof(CBinaryOutput).Name));
            swFile.Write(lBinaryOutput[0].GetPropertyByName("DatapointName_Label").Description.Text + ";");
            swFile.Write(lBinaryOutput[0].GetPropertyByName("DatapointDescription_Label").Description.Text + ";");
            swFile.Write(lBinaryOutput[0].GetPropertyByName("BinaryOutput_AutoDeclare").Description.Text + ";");
            swFile.Write(lBinaryOutput[0].GetPropertyByName("BinaryOutput_Var").Description.Text + ";\r\n");

            // On import each row splits into five items: four values plus the empty field after
            // the final semicolon.
            foreach (IBaseConfElement iBinaryOutput in lBinaryOutput) {
                swFile.Write(iBinaryOutput.GetPropertyValueByName("DatapointName") + ";");
                swFile.Write(iBinaryOutput.GetPropertyValueByName("DatapointDescription") + ";");
                swFile.Write(iBinaryOutput.GetPropertyValueByName("BinaryOutput_AutoDeclare") + ";");
                swFile.Write(iBinaryOutput.GetPropertyValueByName("BinaryOutput_Var") + ";\r\n");
            }
        }

        /// <summary>
        /// Writes six columns: name, description, event, AutoDeclare, Var and VarType.
        /// Read_AnalogInput reads positions 0 to 5 in this order.
        /// </summary>
        private void Save_AnalogInput(StreamWriter swFile) {
            List<IBaseConfElement> lAnalogInput = Cglobal.DNP3Project.GetElementsByType(typeof(CAnalogInput));

            // Import matches this first field against typeof(CAnalogInput).Name.
            swFile.WriteLine(typeof(CAnalogInput).Name + ";Analog Input;" + ClanguageModel.GetText("sMsg_CSV_Comment").Replace("###1", typeof(CAnalogInput).Name));
            swFile.Write(lAnalogInput[0].GetPropertyByName("DatapointName_Label").Description.Text + ";");
            swFile.Write(lAnalogInput[0].GetPropertyByName("DatapointDescription_Label").Description.Text + ";");
            swFile.Write(lAnalogInput[0].GetPropertyByName("AnalogInput_Event_Label").Description.Text + ";");
            swFile.Write(lAnalogInput[0].GetPropertyByName("AnalogInput_AutoDeclare").Description.Text + ";");
            swFile.Write(lAnalogInput[0].GetPropertyByName("AnalogInput_Var").Description.Text + ";");
            swFile.Write(lAnalogInput[0].GetPropertyByName("AnalogInput_VarType").Description.Text + ";\r\n");

            // On import each row yields seven items, which passes the Count >= 6 check.
            foreach (IBaseConfElement iAnalogInput in lAnalogInput) {
                swFile.Write(iAnalogInput.GetPropertyValueByName("DatapointName") + ";");
                swFile.Write(iAnalogInput.GetPropertyValueByName("DatapointDescription") + ";");
                swFile.Write(iAnalogInput.GetPropertyValueByName("AnalogInput_Event") + ";");
                swFile.Write(iAnalogInput.GetPropertyValueByName("AnalogInput_AutoDeclare") + ";");
                swFile.Write(iAnalogInput.GetPropertyValueByName("AnalogInput_Var") + ";");
                swFile.Write(iAnalogInput.GetPropertyValueByName("AnalogInput_VarType") + ";\r\n");
            }
        }

        /// <summary>
        /// Writes five columns with no event column: name, description, AutoDeclare, Var and
        /// VarType. These match positions 0 to 4 in Read_AnalogOutput.
        /// </summary>
        private void Save_AnalogOutput(StreamWriter swFile) {
            List<IBaseConfElement> lAnalogOutput = Cglobal.DNP3Project.GetElementsByType(typeof(CAnalogOutput));

            swFile.WriteLine(typeof(CAnalogOutput).Name + ";Analog Output;" + ClanguageModel.GetText("sMsg_CSV_Comment").Replace("###1", typeof(CAnalogOutput).Name));
            swFile.Write(lAnalogOutput[0].GetPropertyByName("DatapointName_Label").Description.Text + ";");
            swFile.Write(lAnalogOutput[0].GetPropertyByName("DatapointDescription_Label").Description.Text + ";");
            swFile.Write(lAnalogOutput[0].GetPropertyByName("AnalogOutput_AutoDeclare").Description.Text + ";");
            swFile.Write(lAnalogOutput[0].GetPropertyByName("AnalogOutput_Var").Description.Text + ";");
            swFile.Write(lAnalogOutput[0].GetPropertyByName("AnalogOutput_VarType").Description.Text + ";\r\n");

            // On import each row yields six items, which passes the Count >= 5 check.
            foreach (IBaseConfElement iAnalogOutput in lAnalogOutput) {
                swFile.Write(iAnalogOutput.GetPropertyValueByName("DatapointName") + ";");
                swFile.Write(iAnalogOutput.GetPropertyValueByName("DatapointDescription") + ";");
                swFile.Write(iAnalogOutput.GetPropertyValueByName("AnalogOutput_AutoDeclare") + ";");
                swFile.Write(iAnalogOutput.GetPropertyValueByName("AnalogOutput_Var") + ";");
                swFile.Write(iAnalogOutput.GetPropertyValueByName("AnalogOutput_VarType") + ";\r\n");
            }
        }

        /// <summary>
        /// Writes eight columns: name, description, event, frozen, AutoDeclare, Var, VarType and
        /// Retain, the positions 0 to 7 used by Read_Counter. The event label comes from
        /// CounterEvent_Label, while the frozen label uses the CounterFrozen property's own
        /// description.
        /// </summary>
        private void Save_Counter(StreamWriter swFile) {
            List<IBaseConfElement> lCounter = Cglobal.DNP3Project.GetElementsByType(typeof(CCounter));

            swFile.WriteLine(typeof(CCounter).Name + ";Counter;" + ClanguageModel.GetText("sMsg_CSV_Comment").Replace("###1", typeof(CCounter).Name));
            swFile.Write(lCounter[0].GetPropertyByName("DatapointName_Label").Description.Text + ";");
            swFile.Write(lCounter[0].GetPropertyByName("DatapointDescription_Label").Description.Text + ";");
            swFile.Write(lCounter[0].GetPropertyByName("CounterEvent_Label").Description.Text + ";");
            swFile.Write(lCounter[0].GetPropertyByName("CounterFrozen").Description.Text + ";");
            swFile.Write(lCounter[0].GetPropertyByName("Counter_Counter_AutoDeclare").Description.Text + ";");
            swFile.Write(lCounter[0].GetPropertyByName("Counter_Counter_Var").Description.Text + ";");
            swFile.Write(lCounter[0].GetPropertyByName("Counter_Counter_VarType").Description.Text + ";");
            swFile.Write(lCounter[0].GetPropertyByName("Counter_Counter_Retain").Description.Text + ";\r\n");

            // On import each row yields nine items, which passes the Count >= 8 check.
            foreach (IBaseConfElement iCounter in lCounter) {
                swFile.Write(iCounter.GetPropertyValueByName("DatapointName") + ";");
                swFile.Write(iCounter.GetPropertyValueByName("DatapointDescription") + ";");
                swFile.Write(iCounter.GetPropertyValueByName("CounterEvent") + ";");
                swFile.Write(iCounter.GetPropertyValueByName("CounterFrozen") + ";");
                swFile.Write(iCounter.GetPropertyValueByName("Counter_Counter_AutoDeclare") + ";");
                swFile.Write(iCounter.GetPropertyValueByName("Counter_Counter_Var") + ";");
                swFile.Write(iCounter.GetPropertyValueByName("Counter_Counter_VarType") + ";");
                swFile.Write(iCounter.GetPropertyValueByName("Counter_Counter_Retain") + ";\r\n");
            }
        }
        #endregion

        #region Import CSV
        /// <summary>
        /// Reads one exported section back into the project. It also returns true when no known
        /// type line is found. Any exception, such as a missing file, a header with fewer than two
        /// fields or running out of lines, shows a message box and returns false. With xOverwrite
        /// set, all existing elements of the found type are deleted before rows are added;
        /// otherwise the rows are appended.
        /// </summary>
        public bool Import(string sPath, bool xOverwrite) {
            try {
                StreamReader swFile = new StreamReader(sPath);
                // The whole file is read into memory and split into lines of fields before the
                // reader is closed.
                Queue<List<string>> lListOfItems = GetListOfItems(swFile.ReadToEnd());

                swFile.Close();

                // The first line is the header written by Export, and its first two fields go to
                // the status box as info messages. A header with only one field makes lItem[1]
                // throw, which aborts the import.
                List<string> lItem = lListOfItems.Dequeue();
                uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, ClanguageModel.GetText("sMsg_XML_ImportInfoDate"), lItem[0], "", "");
                uiStatusBox.SetNewStatusMsg(uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, ClanguageModel.GetText("sMsg_XML_ImportInfoVersion"), lItem[1], "", "");

                // Lines are taken until one whose first field is a known element class name. Other
                // lines, such as the blank line after the header, split into a single empty field
                // and are skipped. Only the first matching section is imported, because every
                // branch ends with break.
                do {
                    lItem = lListOfItems.Dequeue();

                    if (lItem[0] == typeof(CBinaryInput).Name) {
                        if (xOverwrite) {
                            // Deletion runs before any row of the file is read.
                            Cglobal.DNP3Project.DeleteElementsByType(typeof(CBinaryInput));
                        }
                        // Discards the column label line that follows the type line. The labels
                        // are never checked, so columns are matched purely by position.
                        lListOfItems.Dequeue();
                        // Every line still in the queue is handed over as a row, including the
                        // empty last line left by a trailing line break; the reader drops lines
                        // with too few fields.
                        Read_BinaryInput(lListOfItems.ToList());
                        break;
                    } else if (lItem[0] == typeof(CBinaryOutput).Name) {
                        if (xOverwrite) {
                            Cglobal.DNP3Project.DeleteElementsByType(typeof(CBinaryOutput));
                        }
                        lListOfItems.Dequeue();
                        Read_BinaryOutput(lListOfItems.ToList());
                        break;
                    } else if (lItem[0] == typeof(CAnalogInput).Name) {
                        if (xOverwrite) {
                            Cglobal.DNP3Project.DeleteElementsByType(typeof(CAnalogInput));
                        }
                        lListOfItems.Dequeue();
                        Read_AnalogInput(lListOfItems.ToList());
                        break;
                    } else if (lItem[0] == typeof(CAnalogOutput).Name) {
                        if (xOverwrite) {
                            Cglobal.DNP3Project.DeleteElementsByType(typeof(CAnalogOutput));
                        }
                        lListOfItems.Dequeue();
                        Read_AnalogOutput(lListOfItems.ToList());
                        break;
                    } else if (lItem[0] == typeof(CCounter).Name) {
                        if (xOverwrite) {
                            Cglobal.DNP3Project.DeleteElementsByType(typeof(CCounter));
                        }
                        lListOfItems.Dequeue();
                        Read_Counter(lListOfItems.ToList());
                        break;
                    }
                } while (lListOfItems.Count > 0);
            } catch (Exception ex) {
                // The message uses the XML import error text, with ###1 replaced by the exception
                // message.
                MessageBox.Show(ClanguageModel.GetText("sMsg_XML_ImportNotOk").Replace("###1", ex.Message),
                                ClanguageModel.GetText("sMsg_Error"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }
        #region Liest die einzelnen Items vom CVS-File in eine Sammlung
        /// <summary>
        /// Liest die einzelnen Items vom CVS-File in eine Sammlung
        /// </summary>
        /// <param name="sProject"> Projektdaten</param>
        /// <returns>Werte vom Projekt in Sammlung</returns>
        private Queue<List<string>> GetListOfItems(string sProject) {
            // Splits text without any quoting. Carriage returns are removed first, so both \r\n
            // and \n line ends work, and each line then becomes one list of fields. For example,
            // A;B;\r\n becomes A;B;\n, then the lines A;B; and an empty line, giving the entries
            // [A, B, empty] and [empty].
            Queue<List<string>> qCsvFile = new Queue<List<string>>();

            sProject = sProject.Replace("\r", "");
            List<string> lLine = sProject.Split('\n').ToList();
            foreach (string sLine in lLine) {
                List<string> lItem = sLine.Split(';').ToList();
                // Empty lines are kept as single-field entries, so positions in the queue match
                // lines in the file.
                qCsvFile.Enqueue(lItem);
            }

            return qCsvFile;
        }
        #endregion

        /// <summary>
        /// Builds one CBinaryInput from each row with at least 33 fields and adds it under the
        /// first binary input group found in the project. Field 0 is the event. Bit n then uses
        /// fields 4n+1 to 4n+4 in the order AutoDec, Var, name, description; for example, bit 2
        /// reads fields 9 to 12.
        /// </summary>
        private void Read_BinaryInput(List<List<string>> lListOfItems) {
            // Find returns null when the project has no binary input group. In that case every row
            // is skipped and nothing is added.
            IBaseConfElement cGrpBinaryInput = Cglobal.DNP3Project.Find(x => x.GetType() == typeof(CGrpBinaryInput));

            foreach (List<string> lLine in lListOfItems) {
                // Shorter lines, such as the trailing empty line, are ignored without any message.
                // Fields after index 32, such as the empty one after the final semicolon, are not
                // read.
                if (lLine.Count >= 33) {
                    CBinaryInput cBinaryInput = new CBinaryInput();

                    // This check sits inside the loop, so with no group a new element is still
                    // created for each qualifying row and then dropped.
                    if (cGrpBinaryInput != null) {
                        // Values are passed on as the raw strings from the file.
                        cBinaryInput.SetPropertyValueByName("BinaryInput_Event", lLine[0]);

                        cBinaryInput.SetPropertyValueByName("BinaryInput_AutoDec_Bit0", lLine[1]);
                        cBinaryInput.SetPropertyValueByName("BinaryInput_Var_Bit0", lLine[2]);
                        cBinaryInput.SetPropertyValueByName("DatapointName_Bit0", lLine[3]);
                        cBinaryInput.SetPropertyValueByName("DatapointDescription_Bit0", lLine[4]);

                        cBinaryInput.SetPropertyValueByName("BinaryInput_AutoDec_Bit1", lLine[5]);
                        cBinaryInput.SetPropertyValueByName("BinaryInput_Var_Bit1", lLine[6]);
                        cBinaryInput.SetPropertyValueByName("DatapointName_Bit1", lLine[7]);
                        cBinaryInput.SetPropertyValueByName("DatapointDescription_Bit1", lLine[8]);

                        cBinaryInput.SetPropertyValueByName("BinaryInput_AutoDec_Bit2", lLine[9]);
                        cBinaryInput.SetPropertyValueByName("BinaryInput_Var_Bit2", lLine[10]);
                        cBinaryInput.SetPropertyValueByName("DatapointName_Bit2", lLine[11]);
                        cBinaryInput.SetPropertyValueByName("DatapointDescription_Bit2", lLine[12]);

                        cBinaryInput.SetPropertyValueByName("BinaryInput_AutoDec_Bit3", lLine[13]);
                        cBinaryInput.SetPropertyValueByName("BinaryInput_Var_Bit3", lLine[14]);
                        cBinaryInput.SetPropertyValueByName("DatapointName_Bit3", lLine[15]);
                        cBinaryInput.SetPropertyValueByName("DatapointDescription_Bit3", lLine[16]);

                        cBinaryInput.SetPropertyValueByName("BinaryInput_AutoDec_Bit4", lLine[17]);
                        cBinaryInput.SetPropertyValueByName("BinaryInput_Var_Bit4", lLine[18]);
                        cBinaryInput.SetPropertyValueByName("DatapointName_Bit4", lLine[19]);
                        cBinaryInput.SetPropertyValueByName("DatapointDescription_Bit4", lLine[20]);

                        cBinaryInput.SetPropertyValueByName("BinaryInput_AutoDec_Bit5", lLine[21]);
                        cBinaryInput.SetPropertyValueByName("BinaryInput_Var_Bit5", lLine[22]);
                        cBinaryInput.SetPropertyValueByName("DatapointName_Bit5", lLine[23]);
                        cBinaryInput.SetPropertyValueByName("DatapointDescription_Bit5", lLine[24]);

                        cBinaryInput.SetPropertyValueByName("BinaryInput_AutoDec_Bit6", lLine[25]);
                        cBinaryInput.SetPropertyValueByName("BinaryInput_Var_Bit6", lLine[26]);
                        cBinaryInput.SetPropertyValueByName("DatapointName_Bit6", lLine[27]);
                        cBinaryInput.SetPropertyValueByName("DatapointDescription_Bit6", lLine[28]);

                        cBinaryInput.SetPropertyValueByName("BinaryInput_AutoDec_Bit7", lLine[29]);
                        cBinaryInput.SetPropertyValueByName("BinaryInput_Var_Bit7", lLine[30]);
                        cBinaryInput.SetPropertyValueByName("DatapointName_Bit7", lLine[31]);
                        cBinaryInput.SetPropertyValueByName("DatapointDescription_Bit7", lLine[32]);

                        // The element is added under the group's ID only after all 33 fields are
                        // set.
                        Cglobal.DNP3Project.AddConfElement(cGrpBinaryInput.ID, cBinaryInput);
                    }
                }
            }
        }

        /// <summary>
        /// Rows need at least four fields: name, description, AutoDeclare and Var at positions 0 to
        /// 3, matching Save_BinaryOutput. If the project has no binary output group, nothing is
        /// added.
        /// </summary>
        private void Read_BinaryOutput(List<List<string>> lListOfItems) {
            IBaseConfElement cGrpBinaryOutput = Cglobal.DNP3Project.Find(x => x.GetType() == typeof(CGrpBinaryOutput));

            foreach (List<string> lLine in lListOfItems) {
                if (lLine.Count >= 4) {
                    CBinaryOutput cBinaryOutput = new CBinaryOutput();

                    if (cGrpBinaryOutput != null) {
                        cBinaryOutput.SetPropertyValueByName("DatapointName", lLine[0]);
                        cBinaryOutput.SetPropertyValueByName("DatapointDescription", lLine[1]);
                        cBinaryOutput.SetPropertyValueByName("BinaryOutput_AutoDeclare", lLine[2]);
                        cBinaryOutput.SetPropertyValueByName("BinaryOutput_Var", lLine[3]);

                        Cglobal.DNP3Project.AddConfElement(cGrpBinaryOutput.ID, cBinaryOutput);
                    }
                }
            }
        }

        /// <summary>
        /// Rows need at least six fields, read at positions 0 to 5 in the order name, description,
        /// event, AutoDeclare, Var, VarType written by Save_AnalogInput. Rows go under the first
        /// analog input group found.
        /// </summary>
        private void Read_AnalogInput(List<List<string>> lListOfItems) {
            IBaseConfElement cGrpAnalogInput = Cglobal.DNP3Project.Find(x => x.GetType() == typeof(CGrpAnalogInput));

            foreach (List<string> lLine in lListOfItems) {
                if (lLine.Count >= 6) {
                    CAnalogInput cAnalogInput = new CAnalogInput();

                    if (cGrpAnalogInput != null) {
                        cAnalogInput.SetPropertyValueByName("DatapointName", lLine[0]);
                        cAnalogInput.SetPropertyValueByName("DatapointDescription", lLine[1]);
                        cAnalogInput.SetPropertyValueByName("AnalogInput_Event", lLine[2]);
                        cAnalogInput.SetPropertyValueByName("AnalogInput_AutoDeclare", lLine[3]);
                        cAnalogInput.SetPropertyValueByName("AnalogInput_Var", lLine[4]);
                        cAnalogInput.SetPropertyValueByName("AnalogInput_VarType", lLine[5]);

                        Cglobal.DNP3Project.AddConfElement(cGrpAnalogInput.ID, cAnalogInput);
                    }
                }
            }
        }

        /// <summary>
        /// Rows need at least five fields, read at positions 0 to 4: name, description,
        /// AutoDeclare, Var and VarType as written by Save_AnalogOutput. Rows go under the first
        /// analog output group found.
        /// </summary>
        private void Read_AnalogOutput(List<List<string>> lListOfItems) {
            IBaseConfElement cGrpAnalogOutput = Cglobal.DNP3Project.Find(x => x.GetType() == typeof(CGrpAnalogOutput));

            foreach (List<string> lLine in lListOfItems) {
                if (lLine.Count >= 5) {
                    CAnalogOutput cAnalogOutput = new CAnalogOutput();

                    if (cGrpAnalogOutput != null) {
                        cAnalogOutput.SetPropertyValueByName("DatapointName", lLine[0]);
                        cAnalogOutput.SetPropertyValueByName("DatapointDescription", lLine[1]);
                        cAnalogOutput.SetPropertyValueByName("AnalogOutput_AutoDeclare", lLine[2]);
                        cAnalogOutput.SetPropertyValueByName("AnalogOutput_Var", lLine[3]);
                        cAnalogOutput.SetPropertyValueByName("AnalogOutput_VarType", lLine[4]);

                        Cglobal.DNP3Project.AddConfElement(cGrpAnalogOutput.ID, cAnalogOutput);
                    }
                }
            }
        }

        /// <summary>
        /// Rows need at least eight fields, read at positions 0 to 7: name, description, event,
        /// frozen, AutoDeclare, Var, VarType and Retain as written by Save_Counter. Rows go under
        /// the first counter group found.
        /// </summary>
        private void Read_Counter(List<List<string>> lListOfItems) {
            IBaseConfElement cGrpCounter = Cglobal.DNP3Project.Find(x => x.GetType() == typeof(CGrpCounter));

            foreach (List<string> lLine in lListOfItems) {
                if (lLine.Count >= 8) {
                    CCounter cCounter = new CCounter();

                    if (cGrpCounter != null) {
                        cCounter.SetPropertyValueByName("DatapointName", lLine[0]);
                        cCounter.SetPropertyValueByName("DatapointDescription", lLine[1]);
                        cCounter.SetPropertyValueByName("CounterEvent", lLine[2]);
                        cCounter.SetPropertyValueByName("CounterFrozen", lLine[3]);
                        cCounter.SetPropertyValueByName("Counter_Counter_AutoDeclare", lLine[4]);
                        cCounter.SetPropertyValueByName("Counter_Counter_Var", lLine[5]);
                        cCounter.SetPropertyValueByName("Counter_Counter_VarType", lLine[6]);
                        cCounter.SetPropertyValueByName("Counter_Counter_Retain", lLine[7]);

                        Cglobal.DNP3Project.AddConfElement(cGrpCounter.ID, cCounter);
                    }
                }
            }
        }
        #endregion
    }
}
