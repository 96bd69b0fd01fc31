/*
 * Writes the Structured Text source of one IEC 61850 logical-node function block to a
 * StreamWriter, building it from a tree of data objects and attributes. Create_LogicalNode is the
 * entry point. It resets the per-node lists, then writes the declaration, the cyclic body and the
 * actions _RegisterDataSet, GetDirectory, GetValues, GetDefinition, Report and SetValues in that
 * fixed order. At the end it appends the collected process-variable entries to the caller's list.
 * Most actions are IF/ELSIF chains that route a request by tyMMS_DataExchange.sCallDataObjectName
 * to the matching instance, and the node named LLN0 also gets branches for the global report and
 * GOOSE blocks. Declaration initializers draw string-slot indices from static counters on
 * CcodeGenerator, so those numbers depend on the order in which nodes and attributes are
 * generated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;

namespace IEC61850Konfigurator
{
    class CCodeGenerator_LNode
    {
        private const string C_TAB = "\t";

        /// <summary>
        /// Holds the caller's property list for the node being generated. It is replaced on every
        /// Create_LogicalNode call.
        /// </summary>
        private List<CiecClassProperty> glGlovalVarProperties;
        /// <summary>
        /// Recreated empty at the start of each Create_LogicalNode call.
        /// </summary>
        private List<string> lInitStrings;      //Als generierte String
        /// <summary>
        /// Collects the entries that SetCode_PozessVar builds in Create_NodePRG. It is recreated
        /// for each node and appended to the caller's lGlobalVars at the end of Create_LogicalNode,
        /// so each call contributes only the entries of its own node.
        /// </summary>
        private List<CGlobal.stcAttributeValue> glAttrValueList;        //Als finale String

        public CCodeGenerator_LNode()
        {
            
        }

        /// <summary>
        /// Generates one complete function block named IEC61850_&lt;node text&gt;. lSubDataObjects
        /// receives the data objects that contain nested data objects, keyed by their generated
        /// type name, and hands them back to the caller. The sections must be written in this
        /// order: the declaration precedes the body, Create_NodePRG closes the block with
        /// END_FUNCTION_BLOCK, and the ACTION sections follow after it.
        /// </summary>
        public void Create_LogicalNode(ref SortedList<string, CdataObject> lSubDataObjects, ref List<CGlobal.stcAttributeValue> lGlobalVars,
                                       ref List<CiecClassProperty> lGlovalVarProperties,
                                       StreamWriter FileWriter, ClogicalNode clsLogicalNode)
        {
            // Per-node state is reset here, so the same instance can generate several nodes one
            // after another.
            lInitStrings = new List<string>();
            glAttrValueList = new List<CGlobal.stcAttributeValue>();
            glGlovalVarProperties = lGlovalVarProperties;

            FileWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            FileWriter.WriteLine("(* @PATH := '\\/Generated POUs\\/Logical Nodes' *)");
            FileWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
            FileWriter.WriteLine("FUNCTION_BLOCK IEC61850_" + clsLogicalNode.Text);

            //Declaration
            Create_Declaration(ref lSubDataObjects, FileWriter, clsLogicalNode);

            //Program
            Create_NodePRG(FileWriter, clsLogicalNode);

            //Action RegisterDataSet
            Create_Action_RegisterDataSet(FileWriter, clsLogicalNode);

            //Action GetDirectory
            Create_Action_GetDirectory(FileWriter, clsLogicalNode);

            //Action GetValues
            Create_Action_GetValues(FileWriter, clsLogicalNode);

            //Action GetDefinition
            Create_Action_GetDefinition(FileWriter, clsLogicalNode);
            
            //Action Report
            Create_Action_Report(FileWriter, clsLogicalNode);

            //Action SetValues
            Create_Action_SetValues(FileWriter, clsLogicalNode);

            // This runs only after Create_NodePRG has filled glAttrValueList, so the caller's list
            // receives the complete set of entries for this node.
            lGlobalVars.AddRange(glAttrValueList);
        }

        /// <summary>
        /// Writes the VAR_IN_OUT, VAR_INPUT and VAR sections. Each data object becomes an input
        /// instance fb&lt;full name&gt;. An object whose first child is itself a data object gets a
        /// node-specific type IEC61850_DO_&lt;node&gt;_&lt;object&gt; and is registered in
        /// lSubDataObjects. Every other object uses the common-data-class type
        /// IEC61850_CDC_&lt;cdc&gt;, with an initializer from GetDataObjectInitString.
        /// </summary>
        private void Create_Declaration(ref SortedList<string, CdataObject> lSubDataObjects, StreamWriter FileWriter, ClogicalNode clsLogicalNode)
        {
            string sNodeType;

            FileWriter.WriteLine("VAR_IN_OUT");
            FileWriter.WriteLine("\ttyMMS_DataExchange\t\t\t\t: tyIEC61850_MMS_DataExchange;");
            FileWriter.WriteLine("END_VAR");

            FileWriter.WriteLine("VAR_INPUT");

            foreach (CdataObject clsDataObj in clsLogicalNode.Nodes)
            {
                // Data objects without children are declared with their common-data-class type,
                // since later sections emit Init and handler calls for them.
                if (clsDataObj.Nodes.Count > 0)
                {
                    // Only the first child is inspected. Its runtime type name decides whether the
                    // object is treated as a container of nested data objects or as a holder of
                    // attributes.
                    if (clsDataObj.Nodes[0].GetType().Name == "CdataObject")
                    {
                        sNodeType = "DO_" + clsLogicalNode.Text + "_" + clsDataObj.sFullName;
                        // SortedList.Add throws ArgumentException if the key is already present,
                        // for example when the same node text and object name are generated twice
                        // into one list.
                        lSubDataObjects.Add(sNodeType, clsDataObj);

                        // GetTab pads the instance name to a fixed width so the type names line up
                        // in the generated text.
                        FileWriter.WriteLine("\tfb" + clsDataObj.sFullName + GetTab(clsDataObj.sFullName) + ": IEC61850_" + sNodeType + ";");
                    }
                    else
                    {
                        // The initializer from GetDataObjectInitString already ends the statement,
                        // for example ' := (x_ST := TRUE);' or just ';'.
                        FileWriter.WriteLine("\tfb" + clsDataObj.sFullName + GetTab(clsDataObj.sFullName) + ": IEC61850_CDC_" + clsDataObj.sCDC + GetDataObjectInitString(clsDataObj));
                    }
                }
                else
                {
                    FileWriter.WriteLine("\tfb" + clsDataObj.sFullName + GetTab(clsDataObj.sFullName) + ": IEC61850_CDC_" + clsDataObj.sCDC + GetDataObjectInitString(clsDataObj));
                }
            }

            // Report and GOOSE control-block instances are declared only in LLN0. Every later LLN0
            // check in the body and actions refers to these instances and must match this
            // condition.
            if (clsLogicalNode.sName == "LLN0")
            {
                foreach (CreportBlock clsReportBlock in CGlobal.glReportBlock)
                {
                    clsReportBlock.Create_CodeForElreVia(FileWriter);
                }
                // GOOSE blocks are declared only when the global GOOSE flag is set, the same flag
                // that each action checks before emitting GOOSE calls or branches.
                if (CGlobal.gxSupportGOOSE)
                {
                    foreach (CgooseBlock clsGooseBlock in CGlobal.glGooseBlock)
                    {
                        clsGooseBlock.Create_CodeForElreVia(FileWriter);
                    }
                }
            }

            // sNodeName carries the node text into the runtime code. The Init section and the
            // GetDefinition action use it.
            FileWriter.WriteLine("\tsNodeName\t\t\t\t\t\t: STRING := '" + clsLogicalNode.Text + "';");
            FileWriter.WriteLine("END_VAR");

            FileWriter.WriteLine("VAR");
            // n and i are the loop counters used by the FOR loops emitted in the body and in the
            // actions.
            FileWriter.WriteLine("\tn,i\t\t\t\t\t\t\t\t: INT;");
            FileWriter.WriteLine("\txInitDone\t\t\t\t\t\t: BOOL;");
            FileWriter.WriteLine("\tsFCName\t\t\t\t\t\t: STRING;");
            FileWriter.WriteLine("\teLastFC\t\t\t\t\t\t: IEC61850_ENUM_FC;");
            // byReadError is the byte written back in the error branches of GetValues and
            // SetValues.
            FileWriter.WriteLine("\tbyReadError\t\t\t\t\t\t: BYTE := 16#0A;");
            FileWriter.WriteLine("\tsTemp\t\t\t\t\t\t: STRING;");
            FileWriter.WriteLine("END_VAR");
            FileWriter.WriteLine("");
        }

        /// <summary>
        /// Writes the cyclic body: a one-time initialization guarded by xInitDone, then the
        /// per-cycle calls of unbuffered report blocks in LLN0, and finally END_FUNCTION_BLOCK.
        /// Before writing anything, it builds the process-variable entries for every attribute into
        /// glAttrValueList.
        /// </summary>
        private void Create_NodePRG(StreamWriter FileWriter, ClogicalNode clsLogicalNode)
        {
            string sTemp;

            //Erstelle die zugriffe auf die VarGlobal Variablen
            foreach (CdataObject clsDataObject in clsLogicalNode.Nodes)
            {
                foreach (CdataAttribute clsDataAttribute in clsDataObject.Nodes)
                {
                    // Each attribute gets the access path '<node text>.fb<object name>.' as its
                    // prefix, for example 'LLN0.fbMod.', and glAttrValueList is passed along to
                    // collect the result.
                    clsDataAttribute.SetCode_PozessVar("" + clsLogicalNode.Text + ".fb" + clsDataObject.sFullName + ".", glAttrValueList);
                }
            }

            FileWriter.WriteLine("IF NOT (xInitDone) THEN");
            FileWriter.WriteLine("\t(* Initialize variables *)");
            FileWriter.WriteLine("");

            // The node name and an empty main-object name are set once before the Init calls. Each
            // Init is then preceded by the assignment of its own object name, so the exchange
            // structure carries that object's name while its Init runs.
            FileWriter.WriteLine("\ttyMMS_DataExchange.sCallLogicalNodeName := sNodeName;");
            FileWriter.WriteLine("\ttyMMS_DataExchange.sCallMainDataObjectName := '';");

            foreach (CdataObject clsDataObject in clsLogicalNode.Nodes)
            {
                FileWriter.WriteLine("\ttyMMS_DataExchange.sCallDataObjectName := '" + clsDataObject.sFullName + "';");
                FileWriter.WriteLine("\tfb" + clsDataObject.sFullName + ".Init(tyMMS_DataExchange := tyMMS_DataExchange);");
                FileWriter.WriteLine("");
            }
            if (clsLogicalNode.sName == "LLN0")
            {
                if (CGlobal.glReportBlock.Count != 0)
                {
                    // Report blocks are arrays with one instance per client, so their Init runs
                    // inside a runtime loop over client numbers 1 to C_IEC61850_MAX_CLIENTS.
                    FileWriter.WriteLine("\tFOR n := 1 TO C_IEC61850_MAX_CLIENTS DO");
                    foreach (CreportBlock clsReportBlock in CGlobal.glReportBlock)
                    {
                        FileWriter.WriteLine("\t\tsTemp := IEC61850_INT_TO_STRING(n);");
                        // In edition E2 the object name is the block name with spaces turned into
                        // underscores, followed by the client number. For example, 'brcb A' with n
                        // = 2 gives 'brcb_A2'.
                        if (CGlobal.gsCurrentEdition == "E2")
                        {
                            FileWriter.WriteLine("\t\ttyMMS_DataExchange.sCallDataObjectName := CONCAT('" + clsReportBlock.sName.Replace(" ", "_") + "', sTemp);");
                        }
                        else
                        {
                            // SEL returns its second input when the condition is FALSE and its
                            // third when it is TRUE. As written here, the plain name is chosen
                            // when C_IEC61850_MAX_CLIENTS is greater than 1, and the client number
                            // is appended only when it is not. In this branch the name keeps its
                            // spaces.
                            FileWriter.WriteLine("\t\ttyMMS_DataExchange.sCallDataObjectName := SEL((C_IEC61850_MAX_CLIENTS > 1), '" + clsReportBlock.sName + "', CONCAT('" + clsReportBlock.sName + "', sTemp));");
                        }
                        FileWriter.WriteLine("\t\tfb" + clsReportBlock.sName.Replace(" ", "_") + "[n].Init(tyMMS_DataExchange := tyMMS_DataExchange);");
                    }
                    FileWriter.WriteLine("\tEND_FOR");
                    FileWriter.WriteLine("");
                }
                if (CGlobal.gxSupportGOOSE)
                {
                    foreach (CgooseBlock clsGooseBlock in CGlobal.glGooseBlock)
                    {
                        FileWriter.WriteLine("\ttyMMS_DataExchange.sCallDataObjectName := '" + clsGooseBlock.sName.Replace(" ", "_") + "';");
                        FileWriter.WriteLine("\tfb" + clsGooseBlock.sName.Replace(" ", "_") + ".Init(tyMMS_DataExchange := tyMMS_DataExchange);");
                        FileWriter.WriteLine("");
                    }
                }
            }

            FileWriter.WriteLine("\t(* Search for last FC *)");
            // Counts down from the highest function-constraint index and exits at the first one in
            // use. eLastFC therefore ends as the highest FC for which any object, or any of its
            // FC-less attributes, has a nonzero aFCPara entry.
            FileWriter.WriteLine("\tFOR n := IEC61850_MMS_FC_END TO IEC61850_MMS_FC_START BY - 1 DO");

            sTemp = "";

            foreach (CdataObject clsDataObject in clsLogicalNode.Nodes)
            {
                sTemp += "(fb" + clsDataObject.sFullName + ".aFCPara[n] <> 0) OR ";
                foreach (CdataAttribute clsDataAttr in clsDataObject.Nodes)
                {
                    // Attributes without their own FC are tested through their own aFCPara array,
                    // as sub-instances of the object.
                    if (clsDataAttr.sFC == "")
                    {
                        sTemp += "(fb" + clsDataObject.sFullName + "." + clsDataAttr.sName + ".aFCPara[n] <> 0) OR ";
                    }
                }
            }
            // Cuts the trailing ' OR ' (four characters). For objects Mod and Beh without FC-less
            // attributes, the condition reads '(fbMod.aFCPara[n] <> 0) OR (fbBeh.aFCPara[n] <>
            // 0)'. The node needs at least one data object, otherwise the string is shorter than
            // the four characters removed.
            sTemp = sTemp.Remove(sTemp.Length - 4, 4);
            FileWriter.WriteLine("\t\tIF (" + sTemp + ") THEN");
            FileWriter.WriteLine("\t\t\teLastFC := n;");
            FileWriter.WriteLine("\t\t\tEXIT;");
            FileWriter.WriteLine("\t\tEND_IF");
            FileWriter.WriteLine("\tEND_FOR");
            FileWriter.WriteLine("");
            // Setting xInitDone makes the whole initialization block run only on the first call of
            // each instance.
            FileWriter.WriteLine("\txInitDone := TRUE;");
            FileWriter.WriteLine("END_IF");
            FileWriter.WriteLine("");

            if (clsLogicalNode.sName == "LLN0")
            {
                foreach (CreportBlock clsReportBlock in CGlobal.glReportBlock)
                {
                    // Only unbuffered report blocks are called here. They run every cycle, once
                    // per client, with that client's index.
                    if (clsReportBlock.xBuffered == false)
                    {
                        FileWriter.WriteLine("FOR n := 1 TO C_IEC61850_MAX_CLIENTS DO");
                        FileWriter.WriteLine("\tfb" + clsReportBlock.sName.Replace(" ", "_") + "[n](nClientIx := n, tyMMS_DataExchange := tyMMS_DataExchange);");
                        // With the permanent-enable option checked, a line setting RptEna to TRUE
                        // follows each per-client call. RptEna is therefore set again on every
                        // cycle, whatever value it had before.
                        if (CGlobal.gframeOptions.chbxfrmOptions_PermanentEnableReports.Checked)
                        {
                            FileWriter.WriteLine("fb" + clsReportBlock.sName.Replace(" ", "_") + "[n].RptEna := TRUE;");
                        }
                        FileWriter.WriteLine("END_FOR");
                    }
                }
            }

            FileWriter.WriteLine("END_FUNCTION_BLOCK");
        }

        /// <summary>
        /// Writes the _RegisterDataSet action as an IF/ELSIF chain on sCallDataObjectName. The
        /// first data object opens the chain with IF, and report and GOOSE branches are always
        /// ELSIF, so the node is expected to have at least one data object.
        /// </summary>
        private void Create_Action_RegisterDataSet(StreamWriter FileWriter, ClogicalNode clsLogicalNode)
        {
            bool bFirstRun = true;

            FileWriter.WriteLine("ACTION _RegisterDataSet:");

            foreach (CdataObject clsDataObject in clsLogicalNode.Nodes)
            {
                if (bFirstRun)
                {
                    bFirstRun = false;
                    FileWriter.WriteLine("IF (tyMMS_DataExchange.sCallDataObjectName = '" + clsDataObject.sFullName + "') THEN");
                }
                else
                {
                    FileWriter.WriteLine("ELSIF (tyMMS_DataExchange.sCallDataObjectName = '" + clsDataObject.sFullName + "') THEN");
                }
                FileWriter.WriteLine("\tfb" + clsDataObject.sFullName + "._RegisterDataSet(tyMMS_DataExchange := tyMMS_DataExchange);");
            }

            if (clsLogicalNode.sName == "LLN0")
            {
                foreach (CreportBlock clsReportBlock in CGlobal.glReportBlock)
                {
                    // Unlike the body, which loops over C_IEC61850_MAX_CLIENTS at runtime, this
                    // emits one branch per client up to gnMaxClients. Each branch compares against
                    // the instance's sObjectName variable rather than a literal. For example,
                    // gnMaxClients = 2 gives branches for [1] and [2] of every report block.
                    for (int i = 1; i < CGlobal.gnMaxClients + 1; i++)
                    {
                        FileWriter.WriteLine("ELSIF (tyMMS_DataExchange.sCallDataObjectName = fb" + clsReportBlock.sName.Replace(" ", "_") + "[" + i.ToString() + "].sObjectName) THEN");
                        FileWriter.WriteLine("\tfb" + clsReportBlock.sName.Replace(" ", "_") + "[" + i.ToString() + "]._RegisterDataSet(tyMMS_DataExchange := tyMMS_DataExchange);");
                    }
                }

                if (CGlobal.gxSupportGOOSE)
                {
                    foreach (CgooseBlock clsGooseBlock in CGlobal.glGooseBlock)
                    {
                        FileWriter.WriteLine("ELSIF (tyMMS_DataExchange.sCallDataObjectName = '" + clsGooseBlock.sName.Replace(" ", "_") + "') THEN");
                        FileWriter.WriteLine("\tfb" + clsGooseBlock.sName.Replace(" ", "_") + "._RegisterDataSet(tyMMS_DataExchange := tyMMS_DataExchange);");
                    }
                }
            }

            // A name that matches no branch falls through to an empty statement.
            FileWriter.WriteLine("ELSE");
            FileWriter.WriteLine("\t; (* Fehler *)");
            FileWriter.WriteLine("END_IF");

            FileWriter.WriteLine("END_ACTION");
        }

        /// <summary>
        /// Writes GetDefinition. It calls every data object unconditionally, in reverse tree order
        /// (last child first). It then calls the report instances per client, from the highest
        /// client down, and finally the GOOSE blocks.
        /// </summary>
        private void Create_Action_GetDefinition(StreamWriter FileWriter, ClogicalNode clsLogicalNode)
        {
            FileWriter.WriteLine("ACTION GetDefinition:");
            FileWriter.WriteLine("");

            // Runs from Count - 1 down to 0; with no children the loop body never runs.
            for (int i = clsLogicalNode.Nodes.Count - 1; i != -1; i--)
            {
                CdataObject clsdo = (CdataObject)clsLogicalNode.Nodes[i];
                FileWriter.WriteLine("fb" + clsdo.sFullName + ".GetDefinition(tyMMS_DataExchange := tyMMS_DataExchange);");
            }

            if (clsLogicalNode.sName == "LLN0")
            {
                //Report Blocks 
                if (CGlobal.glReportBlock.Count != 0)
                {
                    FileWriter.WriteLine("FOR n := C_IEC61850_MAX_CLIENTS TO 1 BY -1  DO");
                    foreach (CreportBlock clsReportBlock in CGlobal.glReportBlock)
                    {
                        FileWriter.WriteLine("\tfb" + clsReportBlock.sName.Replace(" ", "_") + "[n].GetDefinition(tyMMS_DataExchange := tyMMS_DataExchange);");
                    }
                    FileWriter.WriteLine("END_FOR");
                }
                if (CGlobal.gxSupportGOOSE)
                {
                    //Goose Blocks
                    foreach (CgooseBlock clsGooseBlock in CGlobal.glGooseBlock)
                    {
                        FileWriter.WriteLine("fb" + clsGooseBlock.sName.Replace(" ", "_") + ".GetDefinition(tyMMS_DataExchange := tyMMS_DataExchange);");
                    }
                }
            }

            FileWriter.WriteLine("");
            FileWriter.WriteLine("(* Add LogicalNode name*)");
            // The node and FC name are added only if some call wrote data. For node 'LLN0' with FC
            // name 'ST' this gives 'LLN0$ST', because '$$' in a Structured Text literal stands for
            // a single '$'.
            FileWriter.WriteLine("IF (tyMMS_DataExchange.pTxSPDU^.diBlockLen <> 0) THEN");
            FileWriter.WriteLine("\tsFCName := IEC61850_CONCAT3(sNodeName, '$$', C_IEC61850_FC_NAME[tyMMS_DataExchange.eCurrentFC]);");
            FileWriter.WriteLine("\tIEC61850_ASN1_EncodingSpecific(ADR(sFCName), INT_TO_BYTE(LEN(sFCName)), 16#1A, tyMMS_DataExchange.pTxSPDU^);");
            FileWriter.WriteLine("END_IF");

            FileWriter.WriteLine("END_ACTION");
        }

        /// <summary>
        /// Writes GetValues, which has three paths. A named object or control block is routed to
        /// its GetValue. A non-empty unknown name gets an error byte. An empty name reads the whole
        /// node, either for the single FC given in sCallFC or for every FC in turn, wrapping each
        /// non-empty result in a list-of-data structure.
        /// </summary>
        private void Create_Action_GetValues(StreamWriter FileWriter, ClogicalNode clsLogicalNode)
        {
            bool bFirstRun = true;
            int i = 0;

            FileWriter.WriteLine("ACTION GetValues:");
            // The block length is cleared before dispatch, so every path starts from an empty
            // block.
            FileWriter.WriteLine("tyMMS_DataExchange.pTxSPDU^.diBlockLen := 0;");
            foreach (CdataObject clsDataObject in clsLogicalNode.Nodes)
            {
                if (bFirstRun)
                {
                    bFirstRun = false;
                    FileWriter.WriteLine("IF (tyMMS_DataExchange.sCallDataObjectName = '" + clsDataObject.sFullName + "') THEN");
                }
                else
                {
                    FileWriter.WriteLine("ELSIF (tyMMS_DataExchange.sCallDataObjectName = '" + clsDataObject.sFullName + "') THEN");
                }

                FileWriter.WriteLine("\tfb" + clsDataObject.sFullName + ".GetValue(tyMMS_DataExchange := tyMMS_DataExchange);");
            }
            if (clsLogicalNode.sName == "LLN0")
            {
                foreach (CreportBlock clsReportBlock in CGlobal.glReportBlock)
                {
                    for (i = 1; i < CGlobal.gnMaxClients + 1; i++)
                    {
                        FileWriter.WriteLine("ELSIF (tyMMS_DataExchange.sCallDataObjectName = fb" + clsReportBlock.sName.Replace(" ", "_") + "[" + i.ToString() + "].sObjectName) THEN");
                        FileWriter.WriteLine("\tfb" + clsReportBlock.sName.Replace(" ", "_") + "[" + i.ToString() + "].GetValue(tyMMS_DataExchange := tyMMS_DataExchange);");
                    }
                }
                if (CGlobal.gxSupportGOOSE)
                {
                    foreach (CgooseBlock clsGooseBlock in CGlobal.glGooseBlock)
                    {
                        FileWriter.WriteLine("ELSIF (tyMMS_DataExchange.sCallDataObjectName = '" + clsGooseBlock.sName.Replace(" ", "_") + "') THEN");
                        FileWriter.WriteLine("\tfb" + clsGooseBlock.sName.Replace(" ", "_") + ".GetValue(tyMMS_DataExchange := tyMMS_DataExchange);");
                    }
                }
            }
            // A non-empty name that matched no branch is answered with byReadError, written by
            // IEC61850_ASN1_EncodingSpecific, instead of data.
            FileWriter.WriteLine("ELSIF (tyMMS_DataExchange.sCallDataObjectName <> '') THEN");
            FileWriter.WriteLine("\t(* Error, called object not exists *)");
            FileWriter.WriteLine("\tIEC61850_ASN1_EncodingSpecific(ADR(byReadError), 1, 16#80, tyMMS_DataExchange.pTxSPDU^);");
            // An empty object name means the request targets the whole node.
            FileWriter.WriteLine("ELSE");
            FileWriter.WriteLine("\t(* Check data by fc *)");
            FileWriter.WriteLine("\tIF (tyMMS_DataExchange.sCallFC <> '') THEN");
            FileWriter.WriteLine("\t\t(* Get by fc *)");
            FileWriter.WriteLine("\t\ttyMMS_DataExchange.pTxSPDU^.diBlockLen := 0;");
            // The FC string is converted to the enum and then cleared, so the same sCallFC value
            // is not seen again by later calls.
            FileWriter.WriteLine("\t\ttyMMS_DataExchange.eCurrentFC := IEC61850_GetFC(tyMMS_DataExchange.sCallFC);");
            FileWriter.WriteLine("\t\ttyMMS_DataExchange.sCallFC := '';");
            FileWriter.WriteLine("\t\t");

            // Data objects are visited in reverse tree order, the same order used by GetDefinition
            // and GetDirectory.
            for (i = clsLogicalNode.Nodes.Count - 1; i != -1; i--)
            {
                CdataObject clsdo = (CdataObject)clsLogicalNode.Nodes[i];
                FileWriter.WriteLine("\t\tfb" + clsdo.sFullName + ".GetValues_All(tyMMS_DataExchange := tyMMS_DataExchange);");
            }
            if (clsLogicalNode.sName == "LLN0")
            {
                foreach (CreportBlock clsReportBlock in CGlobal.glReportBlock)
                {
                    // Each report block gets its own runtime FOR loop over clients, from the
                    // highest client down.
                    FileWriter.WriteLine("\t\tFOR i := C_IEC61850_MAX_CLIENTS TO 1 BY -1  DO");
                    FileWriter.WriteLine("\t\t\tfb" + clsReportBlock.sName.Replace(" ", "_") + "[i].GetValues_All(tyMMS_DataExchange := tyMMS_DataExchange);");
                    FileWriter.WriteLine("\t\tEND_FOR");
                }

                if (CGlobal.gxSupportGOOSE)
                {
                    foreach (CgooseBlock clsGooseBlock in CGlobal.glGooseBlock)
                    {
                        FileWriter.WriteLine("\t\tfb" + clsGooseBlock.sName.Replace(" ", "_") + ".GetValues_All(tyMMS_DataExchange := tyMMS_DataExchange);");
                    }
                }
            }
            FileWriter.WriteLine("\t\tIF (tyMMS_DataExchange.pTxSPDU^.diBlockLen <> 0) THEN");
            FileWriter.WriteLine("\t\t\tIEC61850_Encoding_ListOfData_Struct(tyMMS_DataExchange.pTxSPDU^.diBlockLen, tyMMS_DataExchange.pTxSPDU^);");
            FileWriter.WriteLine("\t\tEND_IF");

            FileWriter.WriteLine("\tELSE");
            FileWriter.WriteLine("\t\t(* Get complete *)");
            // For the complete node, every FC from IEC61850_MMS_FC_START to IEC61850_MMS_FC_END is
            // visited. The block length is reset per FC, so each FC's output is measured and
            // wrapped separately, and only when non-empty.
            FileWriter.WriteLine("\t\tFOR n := IEC61850_MMS_FC_START TO IEC61850_MMS_FC_END DO");
            FileWriter.WriteLine("\t\t\ttyMMS_DataExchange.eCurrentFC := n;");
            FileWriter.WriteLine("\t\t\ttyMMS_DataExchange.pTxSPDU^.diBlockLen := 0;");
            FileWriter.WriteLine("");

            for (i = clsLogicalNode.Nodes.Count - 1; i != -1; i--)
            {
                CdataObject clsdo = (CdataObject)clsLogicalNode.Nodes[i];
                FileWriter.WriteLine("\t\t\tfb" + clsdo.sFullName + ".GetValues_All(tyMMS_DataExchange := tyMMS_DataExchange);");
            }
            if (clsLogicalNode.sName == "LLN0")
            {
                foreach (CreportBlock clsReportBlock in CGlobal.glReportBlock)
                {
                    FileWriter.WriteLine("\t\t\tFOR i := C_IEC61850_MAX_CLIENTS TO 1 BY -1  DO");
                    FileWriter.WriteLine("\t\t\t\tfb" + clsReportBlock.sName.Replace(" ", "_") + "[i].GetValues_All(tyMMS_DataExchange := tyMMS_DataExchange);");
                    FileWriter.WriteLine("\t\t\tEND_FOR");
                }
                if (CGlobal.gxSupportGOOSE)
                {
                    foreach (CgooseBlock clsGooseBlock in CGlobal.glGooseBlock)
                    {
                        FileWriter.WriteLine("\t\t\tfb" + clsGooseBlock.sName.Replace(" ", "_") + ".GetValues_All(tyMMS_DataExchange := tyMMS_DataExchange);");
                    }
                }
            }
            FileWriter.WriteLine("\t\t\tIF (tyMMS_DataExchange.pTxSPDU^.diBlockLen <> 0) THEN");
            FileWriter.WriteLine("\t\t\t\tIEC61850_Encoding_ListOfData_Struct(tyMMS_DataExchange.pTxSPDU^.diBlockLen, tyMMS_DataExchange.pTxSPDU^);");
            FileWriter.WriteLine("\t\t\tEND_IF");
            FileWriter.WriteLine("\t\tEND_FOR");

            // After all FCs, the whole accumulated output, measured by diLen, is wrapped once more
            // as a list-of-data structure around the per-FC blocks.
            FileWriter.WriteLine("\t\tIEC61850_Encoding_ListOfData_Struct(tyMMS_DataExchange.pTxSPDU^.diLen, tyMMS_DataExchange.pTxSPDU^);");
            FileWriter.WriteLine("\tEND_IF");
            FileWriter.WriteLine("END_IF");
            FileWriter.WriteLine("END_ACTION");
        }

        /// <summary>
        /// Writes GetDirectory with the same routing as GetValues, but an unknown object name
        /// produces no output. When the whole node is requested without an FC, each FC's directory
        /// entries are wrapped as a component named after that FC.
        /// </summary>
        private void Create_Action_GetDirectory(StreamWriter FileWriter, ClogicalNode clsLogicalNode)
        {
            CdataObject clsdo;
            bool bFirstRun = true;

            FileWriter.WriteLine("ACTION GetDirectory:");
            FileWriter.WriteLine("tyMMS_DataExchange.pTxSPDU^.diBlockLen := 0;");
            foreach (CdataObject clsDataObject in clsLogicalNode.Nodes)
            {
                if (bFirstRun)
                {
                    bFirstRun = false;
                    FileWriter.WriteLine("IF (tyMMS_DataExchange.sCallDataObjectName = '" + clsDataObject.sFullName + "') THEN");
                }
                else
                {
                    FileWriter.WriteLine("ELSIF (tyMMS_DataExchange.sCallDataObjectName = '" + clsDataObject.sFullName + "') THEN");
                }
                FileWriter.WriteLine("\tfb" + clsDataObject.sFullName + ".GetDirectory(tyMMS_DataExchange := tyMMS_DataExchange);");
            }
            if (clsLogicalNode.sName == "LLN0")
            {
                foreach (CreportBlock clsReportBlock in CGlobal.glReportBlock)
                {
                    for (int i = 1; i < CGlobal.gnMaxClients + 1; i++)
                    {
                        FileWriter.WriteLine("ELSIF (tyMMS_DataExchange.sCallDataObjectName = fb" + clsReportBlock.sName.Replace(" ", "_") + "[" + i.ToString() + "].sObjectName) THEN");
                        FileWriter.WriteLine("\tfb" + clsReportBlock.sName.Replace(" ", "_") + "[" + i.ToString() + "].GetDirectory(tyMMS_DataExchange := tyMMS_DataExchange);");
                    }
                }
                if (CGlobal.gxSupportGOOSE)
                {
                    foreach (CgooseBlock clsGooseBlock in CGlobal.glGooseBlock)
                    {
                        FileWriter.WriteLine("ELSIF (tyMMS_DataExchange.sCallDataObjectName = '" + clsGooseBlock.sName.Replace(" ", "_") + "') THEN");
                        FileWriter.WriteLine("\tfb" + clsGooseBlock.sName.Replace(" ", "_") + ".GetDirectory(tyMMS_DataExchange := tyMMS_DataExchange);");
                    }
                }
            }
            // Unlike GetValues, an unknown object name writes nothing, and the block length stays
            // 0 from the reset at the start of the action.
            FileWriter.WriteLine("ELSIF (tyMMS_DataExchange.sCallDataObjectName <> '') THEN");
            FileWriter.WriteLine("\t;\t(* Error, called object not exists *)");
            FileWriter.WriteLine("ELSE");
            FileWriter.WriteLine("\t(* Check data by fc *)");
            FileWriter.WriteLine("\tIF (tyMMS_DataExchange.sCallFC <> '') THEN");
            FileWriter.WriteLine("\t\t(* Get the directory only by fc *)");
            FileWriter.WriteLine("\t\ttyMMS_DataExchange.pTxSPDU^.diBlockLen := 0;");
            FileWriter.WriteLine("\t\ttyMMS_DataExchange.eCurrentFC := IEC61850_GetFC(tyMMS_DataExchange.sCallFC);");
            FileWriter.WriteLine("\t\ttyMMS_DataExchange.sCallFC := '';");
            FileWriter.WriteLine("");

            for (int i = clsLogicalNode.Nodes.Count - 1; i != -1; i--)
            {
                clsdo = (CdataObject)clsLogicalNode.Nodes[i];
                FileWriter.WriteLine("\t\tfb" + clsdo.sFullName + ".GetDirectory(tyMMS_DataExchange := tyMMS_DataExchange);");
            }
            if (clsLogicalNode.sName == "LLN0")
            {
                foreach (CreportBlock clsReportBlock in CGlobal.glReportBlock)
                {
                    FileWriter.WriteLine("\t\tFOR i := C_IEC61850_MAX_CLIENTS TO 1 BY -1  DO");
                    FileWriter.WriteLine("\t\t\tfb" + clsReportBlock.sName.Replace(" ", "_") + "[i].GetDirectory(tyMMS_DataExchange := tyMMS_DataExchange);");
                    FileWriter.WriteLine("\t\tEND_FOR");
                }
                if (CGlobal.gxSupportGOOSE)
                {
                    foreach (CgooseBlock clsGooseBlock in CGlobal.glGooseBlock)
                    {
                        FileWriter.WriteLine("\t\tfb" + clsGooseBlock.sName.Replace(" ", "_") + ".GetDirectory(tyMMS_DataExchange := tyMMS_DataExchange);");
                    }
                }
            }
            FileWriter.WriteLine("\tELSE");
            FileWriter.WriteLine("\t\t(* Get the complete directory *)");
            FileWriter.WriteLine("\t\tFOR n :=IEC61850_MMS_FC_START TO IEC61850_MMS_FC_END DO");
            FileWriter.WriteLine("\t\t\ttyMMS_DataExchange.pTxSPDU^.diBlockLen := 0;");
            FileWriter.WriteLine("\t\t\ttyMMS_DataExchange.eCurrentFC := n;");
            FileWriter.WriteLine("");

            for (int i = clsLogicalNode.Nodes.Count - 1; i != -1; i--)
            {
                clsdo = (CdataObject)clsLogicalNode.Nodes[i];
                FileWriter.WriteLine("\t\t\tfb" + clsdo.sFullName + ".GetDirectory(tyMMS_DataExchange := tyMMS_DataExchange);");
            }
            if (clsLogicalNode.sName == "LLN0")
            {
                foreach (CreportBlock clsReportBlock in CGlobal.glReportBlock)
                {
                    FileWriter.WriteLine("\t\t\tFOR i := C_IEC61850_MAX_CLIENTS TO 1 BY -1  DO");
                    FileWriter.WriteLine("\t\t\t\tfb" + clsReportBlock.sName.Replace(" ", "_") + "[i].GetDirectory(tyMMS_DataExchange := tyMMS_DataExchange);");
                    FileWriter.WriteLine("\t\t\tEND_FOR");
                }
                if (CGlobal.gxSupportGOOSE)
                {
                    foreach (CgooseBlock clsGooseBlock in CGlobal.glGooseBlock)
                    {
                        FileWriter.WriteLine("\t\t\tfb" + clsGooseBlock.sName.Replace(" ", "_") + ".GetDirectory(tyMMS_DataExchange := tyMMS_DataExchange);");
                    }
                }
            }
            FileWriter.WriteLine("");
            FileWriter.WriteLine("\t\t\t(* Wenn ein Objekt Daten eingetragen hat, werden diese versendet *)");
            FileWriter.WriteLine("\t\t\tIF (tyMMS_DataExchange.pTxSPDU^.diBlockLen <> 0) THEN");
            // Each non-empty FC block is wrapped as a component named by C_IEC61850_FC_NAME[n],
            // using the block length gathered for that FC alone.
            FileWriter.WriteLine("\t\t\t\tIEC61850_Encoding_Component_Struct(C_IEC61850_FC_NAME[n], tyMMS_DataExchange.pTxSPDU^.diBlockLen, tyMMS_DataExchange.pTxSPDU^);");
            FileWriter.WriteLine("\t\t\tEND_IF");
            FileWriter.WriteLine("\t\tEND_FOR");
            // After the FC loop, the block length is set to 1 regardless of whether any FC
            // produced data.
            FileWriter.WriteLine("\t\ttyMMS_DataExchange.pTxSPDU^.diBlockLen := 1;\t(* Set the block len *)");
            FileWriter.WriteLine("\tEND_IF");
            FileWriter.WriteLine("END_IF");
            FileWriter.WriteLine("END_ACTION");
        }

        /// <summary>
        /// Writes SetValues with the same IF/ELSIF routing as the other actions, but without an FC
        /// path. Any name with no match, including an empty one, stores byReadError as a string in
        /// gaWriteStringTable at index gnWriteStringTableIx.
        /// </summary>
        private void Create_Action_SetValues(StreamWriter FileWriter, ClogicalNode clsLogicalNode)
        {
            bool bFirstRun = true;
            FileWriter.WriteLine("ACTION SetValues:");
            foreach (CdataObject clsDataObject in clsLogicalNode.Nodes)
            {
                if (bFirstRun)
                {
                    bFirstRun = false;
                    FileWriter.WriteLine("IF (tyMMS_DataExchange.sCallDataObjectName = '" + clsDataObject.sFullName + "') THEN");
                }
                else
                {
                    FileWriter.WriteLine("ELSIF (tyMMS_DataExchange.sCallDataObjectName = '" + clsDataObject.sFullName + "') THEN");
                }
                FileWriter.WriteLine("\tfb" + clsDataObject.sFullName + ".SetValues(tyMMS_DataExchange := tyMMS_DataExchange);");
            }
            if (clsLogicalNode.sName == "LLN0")
            {
                foreach (CreportBlock clsReportBlock in CGlobal.glReportBlock)
                {
                    for (int i = 1; i < CGlobal.gnMaxClients + 1; i++)
                    {
                        FileWriter.WriteLine("ELSIF (tyMMS_DataExchange.sCallDataObjectName = fb" + clsReportBlock.sName.Replace(" ", "_") + "[" + i.ToString() + "].sObjectName) THEN");
                        FileWriter.WriteLine("\tfb" + clsReportBlock.sName.Replace(" ", "_") + "[" + i.ToString() + "].SetValues(tyMMS_DataExchange := tyMMS_DataExchange);");
                    }
                }
                if (CGlobal.gxSupportGOOSE)
                {
                    foreach (CgooseBlock clsGooseBlock in CGlobal.glGooseBlock)
                    {
                        FileWriter.WriteLine("ELSIF (tyMMS_DataExchange.sCallDataObjectName = '" + clsGooseBlock.sName.Replace(" ", "_") + "') THEN");
                        FileWriter.WriteLine("\tfb" + clsGooseBlock.sName.Replace(" ", "_") + ".SetValues(tyMMS_DataExchange := tyMMS_DataExchange);");
                    }
                }
            }
            FileWriter.WriteLine("ELSE");
            FileWriter.WriteLine("\tgaWriteStringTable[gnWriteStringTableIx] := BYTE_TO_STRING(byReadError); (* Error DO not found *)");
            FileWriter.WriteLine("END_IF");

            FileWriter.WriteLine("END_ACTION");
        }

        /// <summary>
        /// Writes the Report action only for LLN0; other nodes get no Report action at all. The
        /// report instance is chosen at runtime by tyMMS_DataExchange.nClientIx, so each call
        /// reaches the calling client's instance of every report block.
        /// </summary>
        private void Create_Action_Report(StreamWriter FileWriter, ClogicalNode clsLogicalNode)
        {
            if (clsLogicalNode.sName == "LLN0")
            {
                FileWriter.WriteLine("ACTION Report:");

                if (CGlobal.glReportBlock.Count > 0)
                {
                    foreach (CreportBlock clsReportBlock in CGlobal.glReportBlock)
                    {
                        FileWriter.WriteLine("fb" + clsReportBlock.sName.Replace(" ", "_") + "[tyMMS_DataExchange.nClientIx].Report(tyMMS_DataExchange := tyMMS_DataExchange);");
                    }
                }
                else
                {
                    // With no report blocks, a single empty statement is written so the action
                    // body is not empty.
                    FileWriter.WriteLine(";");
                }

                FileWriter.WriteLine("END_ACTION");
            }
        }

        /// <summary>
        /// Returns spaces that pad sText to 30 characters. A 10-character name gets 20 spaces, and
        /// a name of 30 or more characters gets none.
        /// </summary>
        private string GetTab(string sText)         //Gibt die Tabs für den ElreVia-code zurück
        {
            string sTabs = "";

            for (int i = sText.Length; i < 30; i++)     //30 ist die max.länge eines DataObject-Namens
            {
                sTabs += " ";
            }
            return sTabs;
        }

        /// <summary>
        /// Builds the initializer that follows a CDC instance declaration. It contains start values
        /// for monitored attributes, an x_&lt;name&gt; flag for each FC-less attribute, one
        /// x_&lt;FC&gt; flag per distinct FC, nested lists for CDC-typed attributes and string-slot
        /// references. For attributes stVal (ST), q (ST) and d (DC, VisString255) with the 255
        /// counter at 3, the result is ' := (x_ST := TRUE, x_DC := TRUE, d_REF := 3);'.
        /// </summary>
        private string GetDataObjectInitString(CdataObject DataObject)
        {
            ArrayList lFC = new ArrayList();
            bool bFCToAdd = false;
            string sInit = "";
            string sInitStringIndex = "";
            

            CiecClassProperty clsCiecClass;

            sInit = " := (";

            // Suche die einzelnen Funktionalen Constrains raus
            // Datenattribute ohne FC werden irgenwie zu ST gehören
            foreach (CdataAttribute clsAttr in DataObject.Nodes)
            {
                // Attributes with nValueAccess 4 get an explicit start value taken from their
                // sMonitoringInitValue property. If that property is absent, nothing is added for
                // them.
                if (clsAttr.nValueAccess == 4)
                {
                    clsCiecClass = clsAttr.lProperties.Find(x=> x.gtyXMLSave.sName == "sMonitoringInitValue");
                    if (clsCiecClass != null)
                    { sInit += clsAttr.sName + " := " + clsCiecClass.gtyValue.sValue + ", "; }
                }

                // An attribute without an FC gets its own flag. Attributes with an FC only mark
                // that FC, so each distinct FC appears once.
                if (clsAttr.sFC == "")
                {
                    sInit += "x_" + clsAttr.sName + " := TRUE, ";
                }
                else
                {
                    bFCToAdd = true;
                    
                    // A linear search keeps lFC free of duplicates and in first-seen order; FCs
                    // ST, ST, DC give x_ST and then x_DC.
                    for (int i = 0; i < lFC.Count; i++)
                    {
                        if (clsAttr.sFC == lFC[i].ToString())
                        {  
                            bFCToAdd = false;
                            break;
                        }
                    }
                    if (bFCToAdd) { lFC.Add(clsAttr.sFC); }
                }
            }

            //Die FC werden erzeugt
            for (int i = 0; i < lFC.Count; i++)
            {
                sInit += "x_" + lFC[i].ToString() + " := TRUE, ";
            }

            // Each appended part ends with ', ', so only the last separator needs to be cut once
            // below.
            sInit += InitString_SubAttribute(DataObject);

            foreach (CdataAttribute clsAttr in DataObject.Nodes)
            {
                // SetStringIndex advances global counters, so this loop consumes one slot per
                // string- or octet-typed attribute of the object.
                sInitStringIndex += SetStringIndex(clsAttr);
            }

            sInit += sInitStringIndex;


            // The prefix ' := (' is 5 characters. With nothing added, cutting 2 leaves ' :=' and
            // appending ');' gives ' :=);' (length 5), which the check below replaces with a bare
            // ';'. With 'x_ST := TRUE, ' added, the result is ' := (x_ST := TRUE);'.
            sInit = sInit.Remove(sInit.Length - 2, 2);
            sInit += ");";      //";" aufgrund von Struktur angehaengt
            if (sInit.Length < 6) { sInit = ";"; }
            return sInit;
        }

        /// <summary>
        /// Builds a nested initializer for each attribute that is itself typed with a common data
        /// class. Each one looks like 'name := (x_&lt;attr&gt; := TRUE, x_&lt;FC&gt; := TRUE,
        /// &lt;attr&gt;_REF := n), ', and its trailing ', ' is left for GetDataObjectInitString to
        /// trim.
        /// </summary>
        private string InitString_SubAttribute(CdataObject DataObject)
        {
            ArrayList lFC = new ArrayList();
            bool bFCToAdd = false;
            string sInit = "";

            int nDataObj_Ix = 0;
            int nFC_Count;
            CXML61850Description.CdesCommonDataClass clsCDC;

            foreach (CdataAttribute clsAttr in DataObject.Nodes)
            {
                // Attributes whose type contains 'Type_' are skipped, but nDataObj_Ix still
                // advances so it keeps matching the current attribute's position in
                // DataObject.Nodes.
                if (clsAttr.sType.IndexOf("Type_") != -1) //Ist eine DO-STRUC
                { nDataObj_Ix += 1; continue; }

                // A non-null result from GetCDC marks the attribute as a nested object with a
                // common data class. Only these attributes produce a nested list.
                clsCDC = CXML61850Description.GetCDC(clsAttr.sType);
                if (clsCDC != null)
                {
                    lFC = new ArrayList();
                    sInit += clsAttr.sName + " := (";
                    nFC_Count = 0;

                    // DataObject.Nodes[nDataObj_Ix] is the same node as clsAttr, because the index
                    // grows by one per attribute on every path through the loop.
                    foreach (CdataAttribute clsSubAttr in DataObject.Nodes[nDataObj_Ix].Nodes)       //clsAttr = Subdataobjekt
                    {
                        if (clsSubAttr.sFC == "")
                        {
                            sInit += "x_" + clsSubAttr.sName + " := TRUE, ";
                            nFC_Count++;
                        }
                        else
                        {
                            bFCToAdd = true;
                            for (int i = 0; i < lFC.Count; i++)
                            {
                                if (clsSubAttr.sFC == lFC[i].ToString())
                                {
                                    bFCToAdd = false;
                                    break;
                                }
                            }
                            if (bFCToAdd) { lFC.Add(clsSubAttr.sFC); }
                        }
                    }

                    //Die FC's erstellen
                    for (int i = 0; i < lFC.Count; i++)
                    {
                        sInit += "x_" + lFC[i].ToString() + " := TRUE, ";
                        nFC_Count++;
                    }
                    // String-slot references for the sub-attributes are taken from the same global
                    // counters, after the flags.
                    foreach (CdataAttribute clsSubAttr in DataObject.Nodes[nDataObj_Ix].Nodes)
                    {
                        sInit += SetStringIndex(clsSubAttr);
                    }

                    // Cuts the last ', ' and closes the nested list, for example 'Oper := (x_CO :=
                    // TRUE), '.
                    sInit = sInit.Remove(sInit.Length - 2, 2);     //Das letzte ',' wegnehmen
                    sInit += "), ";
                    // nFC_Count counts only flags. If it is 0, sInit is reset to an empty string.
                    if (nFC_Count == 0) { sInit = ""; }       //Wen weder ein FC noch attr im DO ist, keine Liste erstellen
                }
                nDataObj_Ix += 1;
            }
            return sInit;
        }

        /// <summary>
        /// Maps a string-like attribute type to the opening of its global array; 'VisString64'
        /// gives 'gaVisSTRING64['. Any other type gives an empty string.
        /// </summary>
        private string GetInitStrings(string sType)
        {
            string slstInitStrings = "";

            switch (sType)
            {
                case "VisString32":
                    slstInitStrings = "gaVisSTRING32[";
                    break;
                case "VisString64":
                    slstInitStrings = "gaVisSTRING64[";
                    break;
                case "VisString129":
                    slstInitStrings = "gaVisSTRING129[";
                    break;
                case "VisString255":
                    slstInitStrings = "gaVisSTRING255[";
                    break;
                case "Octet64":
                    slstInitStrings = "gaOCTED64[";
                    break;
                case "Octet255":
                    slstInitStrings = "gaOCTED255[";
                    break;
                case "Unicode255":
                    slstInitStrings = "gaUCSTRING255[";
                    break;
                default:
                    return "";
            }
            return slstInitStrings;
        }

        /// <summary>
        /// Returns '&lt;name&gt;_REF := &lt;index&gt;, ' for the listed string and octet types and
        /// advances that type's static counter on CcodeGenerator, so each such call takes the next
        /// value for its type. With gnSTRING64_Ix at 5, an attribute d of type VisString64 yields
        /// 'd_REF := 5, ' and leaves the counter at 6. Other types return an empty string and
        /// change no counter.
        /// </summary>
        private string SetStringIndex(CdataAttribute clsDataAttribute)
        {
            string sStringIndex = "";

            switch (clsDataAttribute.sType)
            {
                case "VisString32":
                    sStringIndex += clsDataAttribute.sName + "_REF := " + CcodeGenerator.gnSTRING32_Ix.ToString() + ", ";
                    CcodeGenerator.gnSTRING32_Ix++;
                    break;
                case "VisString64":
                    sStringIndex += clsDataAttribute.sName + "_REF := " + CcodeGenerator.gnSTRING64_Ix.ToString() + ", ";
                    CcodeGenerator.gnSTRING64_Ix++;
                    break;
                
                case "VisString129":
                    sStringIndex += clsDataAttribute.sName + "_REF := " + CcodeGenerator.gnSTRING129_Ix.ToString() + ", ";
                    CcodeGenerator.gnSTRING129_Ix++;
                    break; 
                

                case "VisString255":
                    sStringIndex += clsDataAttribute.sName + "_REF := " + CcodeGenerator.gnSTRING255_Ix.ToString() + ", ";
                    CcodeGenerator.gnSTRING255_Ix++;
                    break;
                case "Octet64":
                    sStringIndex += clsDataAttribute.sName + "_REF := " + CcodeGenerator.gnOCTED64_Ix.ToString() + ", ";
                    CcodeGenerator.gnOCTED64_Ix++;
                    break;
                case "Octet255":
                    sStringIndex += clsDataAttribute.sName + "_REF := " + CcodeGenerator.gnOCTED255_Ix.ToString() + ", ";
                    CcodeGenerator.gnOCTED255_Ix++;
                    break;
                case "Unicode255":
                    sStringIndex += clsDataAttribute.sName + "_REF := " + CcodeGenerator.gnUCSTRING255_Ix.ToString() + ", ";
                    CcodeGenerator.gnUCSTRING255_Ix++;
                    break;
            }
            return sStringIndex;
        }
    }
}
