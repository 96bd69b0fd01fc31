/*
 * Writes IEC 61131-3 Structured Text for one IEC 61850 logical device to a StreamWriter: a
 * function block with one instance per logical node, its MMS service actions, a dataset
 * registration function and one function block per configured dataset. Create_LogicalDevice is the
 * only public entry point. It first fills lLNInstanzen from the device's nodes, and the later
 * generators read that list to build declarations, IF/ELSIF dispatch chains and CASE states, so
 * the list must be filled before any of them runs. Datasets, report blocks and GOOSE blocks come
 * from the CGlobal lists, not from the device argument. The output is appended in sequence, so the
 * call order fixes the text layout: header, declarations, body up to END_FUNCTION_BLOCK, actions,
 * then the standalone function and dataset blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace IEC61850Konfigurator
{
    /// <summary>
    /// Keeps state on the instance: lLNInstanzen is only ever appended to, so its content carries
    /// over between the steps of a run and across runs on the same object.
    /// </summary>
    class CCodeGenerator_LDevice
    {
        #region Attribute

        private const string C_TAB = "\t";

        // Liste für logische Knoten 
        List<stcLogicalNodeDesciption> lLNInstanzen = new List<stcLogicalNodeDesciption>();
        
        #endregion
        
        #region Konstruktoren

        #endregion

        #region Eigene Methoden
        /// <summary>
        /// Emits the whole logical-device text in one pass; every helper writes at the writer's
        /// current position, so reordering these calls reorders the generated source.
        /// </summary>
        public void Create_LogicalDevice(StreamWriter FileWriter, ClogicalDevice Device)
        {
            // POU_Header
            FileWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            FileWriter.WriteLine("(* @PATH := '\\/Generated POUs' *)");
            FileWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
            // The block name is fixed whatever the device is called; the generated
            // IEC61850_Init_DataSet reaches the instance through gfbIEC61850_LogicalDevice.
            FileWriter.WriteLine("FUNCTION_BLOCK IEC61850_LogicalDeviceFB");
            
            // Neuen Namen generieren
            foreach (ClogicalNode Node in Device.Nodes)
            {
                // Instance name and type both come from the node text, e.g. node "MMXU1" yields
                // the declaration "MMXU1 : IEC61850_MMXU1".
                stcLogicalNodeDesciption sNodeData = new stcLogicalNodeDesciption();
                sNodeData.sInstanzName = Node.Text;
                sNodeData.sTyp = "IEC61850_" + Node.Text;

                // Every later generator walks this list in insertion order, so node order here
                // sets declaration order, ELSIF order and the CASE numbering in GetDefinition.
                lLNInstanzen.Add(sNodeData);
            }
            // Declarations must be written after the header and before the body, and need
            // lLNInstanzen to be complete already.
            Create_Declaration(FileWriter, Device);

            // Main PRG source code Generator
            Create_MainPRG(FileWriter, Device);
            // These actions follow the END_FUNCTION_BLOCK that Create_MainPRG writes, and they use
            // the variables declared in Create_Declaration.
            Create_Action_DS_Create_DataSet(FileWriter, Device);
            Create_Action_DS_Delete_DataSet(FileWriter, Device);
            Create_Action_DS_GetDefinition(FileWriter, Device);
            Create_Action_DS_GetDirectory(FileWriter, Device);
            Create_Action_GetDataValues(FileWriter, Device);
            Create_Action_GetDirectoryLN(FileWriter, Device);
            Create_Action_GetDefinition(FileWriter, Device);
            Create_Action_Report(FileWriter, Device);
            Create_Action_SetDataValues(FileWriter, Device);

            // FUNCTIONS
            Create_DS_InitFunction(FileWriter, Device);      // IEC850_DSInit

            // FUNCTION_BLOCK
            Create_DS_FunctionBlock(FileWriter);  // IEC61850_DSFunctionBlock
        }

        /// <summary>
        /// Writes the VAR_IN_OUT, VAR_INPUT and VAR sections; the generated actions rely on every
        /// name declared here.
        /// </summary>
        private void Create_Declaration(StreamWriter FileWriter, ClogicalDevice Device)
        {
            // Exit parameter
            FileWriter.WriteLine("VAR_IN_OUT");
            FileWriter.WriteLine(C_TAB + "tyMMS_DataExchange\t\t: tyIEC61850_MMS_DataExchange;");
            FileWriter.WriteLine("END_VAR");

            // Input 
            FileWriter.WriteLine("VAR_INPUT");
            // The array is 1-based; the dataset actions use indices 1..C_IEC61850_MAX_DATASETS,
            // and GetDataValues hardcodes indices 1..glDataSet.Count.
            FileWriter.WriteLine(C_TAB + "fbDataSet\t\t\t\t: ARRAY[1..C_IEC61850_MAX_DATASETS] OF IEC61850_DataSetFB;");

            // Logische Knoten instanzen anlegen 
            foreach (stcLogicalNodeDesciption sNodeData in lLNInstanzen)
                FileWriter.WriteLine(C_TAB + sNodeData.sInstanzName + "\t\t\t\t\t\t\t: " + sNodeData.sTyp + ";");

            FileWriter.WriteLine("END_VAR");

            FileWriter.WriteLine("VAR");
            // The name is the parent text followed by the device text with no separator, e.g.
            // parent "IED1" and device "LD0" give 'IED1LD0'; the actions compare the request's
            // sDeviceName against this value.
            FileWriter.WriteLine(C_TAB + "sDeviceName\t\t\t\t: STRING := '" + Device.Parent.Text + Device.Text + "';");
            // Fixed at generation time as the number of node instances, e.g. 4 nodes give 4.
            FileWriter.WriteLine(C_TAB + "byMaxNodes\t\t\t\t: BYTE := " + lLNInstanzen.Count + ";");
            // nGDState and eCurrentFC have one slot per client, indexed by
            // tyMMS_DataExchange.nClientIx, so GetDefinition can resume a multi-part answer
            // separately for each client.
            FileWriter.WriteLine(C_TAB + "nGDState\t\t\t\t: ARRAY[1..C_IEC61850_MAX_CLIENTS] OF INT;");
            FileWriter.WriteLine(C_TAB + "n,i\t\t\t\t\t\t: INT;");
            FileWriter.WriteLine(C_TAB + "xInitDone\t\t\t\t: BOOL;");
            FileWriter.WriteLine(C_TAB + "sDS_LDName\t\t\t\t: STRING;");
            FileWriter.WriteLine(C_TAB + "sDSAttributName\t\t\t: STRING;");
            FileWriter.WriteLine(C_TAB + "sDSName\t\t\t\t\t: STRING;");
            FileWriter.WriteLine(C_TAB + "eCurrentFC\t\t\t\t: ARRAY[1..C_IEC61850_MAX_CLIENTS] OF IEC61850_ENUM_FC;");
            FileWriter.WriteLine(C_TAB + "xMoreFollows\t\t\t: BOOL;");
            FileWriter.WriteLine(C_TAB + "nIx\t\t\t\t\t\t: INT;");
            FileWriter.WriteLine(C_TAB + "byWriteResponse\t\t\t: BYTE;");
            // This byte is both the read-error payload in GetDataValues and, converted to a
            // string, the failure marker that SetDataValues stores in gaWriteStringTable.
            FileWriter.WriteLine(C_TAB + "byReadError\t\t\t\t: BYTE := 16#0A;");
            FileWriter.WriteLine("");
            FileWriter.WriteLine(C_TAB + "(* DataSets *)");
            foreach (CdataSet dsDataSet in CGlobal.glDataSet)
            {
                // Spaces become underscores so the name is a valid identifier, e.g. dataset "My
                // DS" gives "fbMy_DS : IEC61850_My_DS", which matches the block name written by
                // Create_DS_FunctionBlock.
                FileWriter.WriteLine(C_TAB + "fb" + dsDataSet.sName.Replace(" ", "_") + "\t\t\t\t: IEC61850_" + dsDataSet.sName.Replace(" ", "_") + ";");
            }
            FileWriter.WriteLine("END_VAR");
            FileWriter.WriteLine("");
        }

        /// <summary>
        /// Writes the body: each node instance runs every cycle, one-time initialisation is guarded
        /// by xInitDone, and the block is closed afterwards.
        /// </summary>
        private void Create_MainPRG(StreamWriter FileWriter, ClogicalDevice Device)
        {
            // PROCESS LN
            foreach (stcLogicalNodeDesciption sNode in lLNInstanzen)
            {
                // All node instances share the same exchange structure, passed by reference
                // through VAR_IN_OUT.
                FileWriter.WriteLine(sNode.sInstanzName + "(tyMMS_DataExchange := tyMMS_DataExchange);");
            }
            FileWriter.WriteLine("");

            // INIT ONCE RUN
            FileWriter.WriteLine("IF NOT (xInitDone) THEN");
            FileWriter.WriteLine("\t(* Init datasets *)");
            foreach (CdataSet clsDataSet in CGlobal.glDataSet)
            {
                // Each dataset writes its own init text; its lines sit inside the IF NOT
                // (xInitDone) block.
                clsDataSet.Create_CodeForElreVia(FileWriter);
            }

            FileWriter.WriteLine("");
            // The client loop is written only when report blocks exist; the report init text goes
            // inside the loop and can use n as the client index.
            if (CGlobal.glReportBlock.Count > 0)
            {
                FileWriter.WriteLine("\tFOR n := 1 TO C_IEC61850_MAX_CLIENTS DO");
                foreach (CreportBlock clsReportBlock in CGlobal.glReportBlock)
                {
                    clsReportBlock.Create_InitCodeForElreVia(FileWriter);
                }
                FileWriter.WriteLine("\tEND_FOR");
            }

            // GOOSE init text is written only when GOOSE support is enabled, even if GOOSE blocks
            // are configured.
            if (CGlobal.gxSupportGOOSE)
            {
                foreach (CgooseBlock clsGooseBlock in CGlobal.glGooseBlock)
                {
                    clsGooseBlock.Create_InitCodeForElreVia(FileWriter);
                }
            }

            FileWriter.WriteLine("");
            // Setting the flag last makes the init section run exactly once, on the first cycle.
            FileWriter.WriteLine("\txInitDone := TRUE;");
            FileWriter.WriteLine("END_IF");
            FileWriter.WriteLine("");

            // Test code is inserted only when the global switch is set, and it sits outside the
            // init block, so it runs every cycle.
            if (CTestCodeGen.xAddTestCode) CTestCodeGen.Create_TestCall(FileWriter);
            
            FileWriter.WriteLine("");
            // This closes the block body; the ACTION sections written next belong to the same
            // block in this text layout.
            FileWriter.WriteLine("END_FUNCTION_BLOCK");
        }

        /// <summary>
        /// Passes the address of the whole fbDataSet array, so the called function can scan every
        /// slot.
        /// </summary>
        private void Create_Action_DS_Delete_DataSet(StreamWriter FileWriter, ClogicalDevice Device)
        {
            FileWriter.WriteLine("ACTION _DS_Delete_DataSet:");
            FileWriter.WriteLine("IEC61850_DeleteDataSet(ADR(fbDataSet), tyMMS_DataExchange);");
            FileWriter.WriteLine("END_ACTION");
        }

        /// <summary>
        /// Reads pairs of names from the received PDU and registers each attribute into the dataset
        /// named by sParameter.
        /// </summary>
        private void Create_Action_DS_Create_DataSet(StreamWriter FileWriter, ClogicalDevice Device)
        {
            FileWriter.WriteLine("ACTION _DS_Create_DataSet:");
            FileWriter.WriteLine("sDSName := tyMMS_DataExchange.sParameter;");
            // The FOR bound limits one request to 50 entries; the loop ends earlier once the
            // decoder index reaches the PDU length.
            FileWriter.WriteLine("FOR n := 1 TO 50 DO");
            FileWriter.WriteLine("\tIF (tyMMS_DataExchange.pRxSPDU^.diIx  < tyMMS_DataExchange.pRxSPDU^.diLen) THEN");
            FileWriter.WriteLine("\t\tIEC61850_ASN1_DECODING(FALSE, ADR(sDS_LDName), tyMMS_DataExchange.pRxSPDU^);");
            FileWriter.WriteLine("\t\tIEC61850_ASN1_DECODING(FALSE, ADR(sDSAttributName), tyMMS_DataExchange.pRxSPDU^);");
            // Each call finds the named dataset or takes a free slot, so the first pair creates
            // the dataset and later pairs add entries to it.
            FileWriter.WriteLine("\t\tIEC61850_Init_DataSet(sDSName, sDSAttributName, tyMMS_DataExchange);");
            FileWriter.WriteLine("\tELSE");
            FileWriter.WriteLine("\t\tEXIT;");
            FileWriter.WriteLine("\tEND_IF");
            FileWriter.WriteLine("END_FOR");
            FileWriter.WriteLine("END_ACTION");
        }

        private void Create_Action_DS_GetDefinition(StreamWriter FileWriter, ClogicalDevice Device)
        {
            FileWriter.WriteLine("ACTION _DS_GetDefinition:");
            // A request for another device returns before anything is encoded.
            FileWriter.WriteLine("IF (tyMMS_DataExchange.sDeviceName <> sDeviceName) THEN");
            FileWriter.WriteLine("\tRETURN;\t(* Error, send Error Confirmed PDU => object-not-exists *)");
            FileWriter.WriteLine("END_IF");
            FileWriter.WriteLine("tyMMS_DataExchange.pTxSPDU^.diBlockLen := 0;");
            FileWriter.WriteLine("(* DataSets durchsuchen *)");
            FileWriter.WriteLine("FOR n := 1 TO C_IEC61850_MAX_DATASETS DO");
            FileWriter.WriteLine("\t(* Abgefragtes Dateset suchen *)");
            // Only enabled slots count, and EXIT stops at the first match, so a duplicate name in
            // a later slot is never answered.
            FileWriter.WriteLine("\tIF ((fbDataSet[n].sDataSetName = tyMMS_DataExchange.sParameter) AND (fbDataSet[n].xEnable)) THEN");
            FileWriter.WriteLine("\t\tfbDataSet[n].GetDefinition(tyMMS_DataExchange := tyMMS_DataExchange);");
            FileWriter.WriteLine("\t\tEXIT;");
            FileWriter.WriteLine("\tEND_IF");
            FileWriter.WriteLine("END_FOR");
            FileWriter.WriteLine("END_ACTION");
        }

        private void Create_Action_DS_GetDirectory(StreamWriter FileWriter, ClogicalDevice Device)
        {
            //ACTION DS_GetDirectory:

            FileWriter.WriteLine("ACTION _DS_GetDirectory:");
            FileWriter.WriteLine("(*  Directory Names zurück geben *)");
            // The length starts at zero and each encoded name adds its length, so diBlockLen ends
            // as the sum over all enabled datasets.
            FileWriter.WriteLine("tyMMS_DataExchange.pTxSPDU^.diBlockLen := 0;");
            FileWriter.WriteLine("");
            FileWriter.WriteLine("(* Alle DataSets durchsuchen *)");
            FileWriter.WriteLine("FOR n := 1 TO C_IEC61850_MAX_DATASETS DO");
            FileWriter.WriteLine("\tIF (fbDataSet[n].xEnable) THEN");
            FileWriter.WriteLine("\t\t(* DataSet gefunden *)");
            // Tag 16#1A is the ASN.1 VisibleString tag; the function's return value is treated as
            // the encoded byte count and added up.
            FileWriter.WriteLine("\t\ttyMMS_DataExchange.pTxSPDU^.diBlockLen := tyMMS_DataExchange.pTxSPDU^.diBlockLen + IEC61850_ASN1_EncodingSpecific(ADR(fbDataSet[n].sDataSetName), LEN(fbDataSet[n].sDataSetName) , 16#1A, tyMMS_DataExchange.pTxSPDU^);");
            FileWriter.WriteLine("\tEND_IF");
            FileWriter.WriteLine("END_FOR");
            FileWriter.WriteLine("END_ACTION");
        }

        /// <summary>
        /// Writes the read handler: the generated code walks the request table from its last entry
        /// to its first and sends each name to the fixed dataset or node that owns it.
        /// </summary>
        private void Create_Action_GetDataValues(StreamWriter FileWriter, ClogicalDevice Device)
        {
            //ACTION GetDataValues:

            Boolean xFirstIf = true;
            // Counts from 1 in step with the order of CGlobal.glDataSet, so the n-th configured
            // dataset is read from fbDataSet[n].
            int nIx = 0;

            FileWriter.WriteLine("ACTION GetDataValues:");

            // On a device mismatch, a one-byte error element (tag 16#80) is encoded only if
            // xSpeciWithResult is FALSE; then the action returns.
            FileWriter.WriteLine("IF (tyMMS_DataExchange.sDeviceName <> sDeviceName) THEN");
            FileWriter.WriteLine("\tIF (tyMMS_DataExchange.xSpeciWithResult = FALSE) THEN");
            FileWriter.WriteLine("\t\tIEC61850_ASN1_EncodingSpecific(ADR(byReadError), 1, 16#80, tyMMS_DataExchange.pTxSPDU^);");
            FileWriter.WriteLine("\tEND_IF");
            FileWriter.WriteLine("\tRETURN; (* DS Error = Service error. DataRead Error = Read error => object-not-exists *)");
            FileWriter.WriteLine("END_IF");

            FileWriter.WriteLine("");
            // No code runs when the table index is 0; otherwise entries gnWriteStringTableIx-1
            // down to 0 are handled, e.g. index 3 handles 2, 1, 0.
            FileWriter.WriteLine("IF (gnWriteStringTableIx > 0) THEN");
            FileWriter.WriteLine("\tFOR nIx := gnWriteStringTableIx - 1 TO 0 BY -1 DO");
            FileWriter.WriteLine("\t\ttyMMS_DataExchange.sParameter := gaWriteStringTable[nIx];");
            FileWriter.WriteLine("");
            FileWriter.WriteLine("\t\t(* Split the strings *)");
            // The attribute part is cleared first so a value left from the previous entry cannot
            // survive when the split finds none.
            FileWriter.WriteLine("\t\ttyMMS_DataExchange.sCallDataAttrName_01 := '';");
            FileWriter.WriteLine("\t\tIEC61850_String_Split(tyMMS_DataExchange);");
            FileWriter.WriteLine("");

            // Dataset ( Fix)
            foreach (CdataSet clsDataSet in CGlobal.glDataSet)
            {
                nIx++;

                // The first branch must open with IF and all later ones with ELSIF; the flag
                // carries across both loops, so node branches continue the dataset chain.
                if (xFirstIf)
                {
                    xFirstIf = false;
                    // Dots become "$$", which an IEC 61131-3 string literal reads as a single "$",
                    // e.g. "LD0/LLN0.DS1" is written as 'LD0/LLN0$$DS1' and compares as
                    // LD0/LLN0$DS1.
                    FileWriter.WriteLine("\t\tIF (tyMMS_DataExchange.sParameter = '" + clsDataSet.sFullName.Replace(".", "$$") + "') THEN");
                }
                else
                {
                    FileWriter.WriteLine("\t\tELSIF (tyMMS_DataExchange.sParameter = '" + clsDataSet.sFullName.Replace(".", "$$") + "') THEN");
                }

                // The index here is nIx at generation time, so each fixed dataset is bound to one
                // array slot.
                FileWriter.WriteLine("\t\t\tfbDataSet[" + nIx.ToString() + "].GetValues(tyMMS_DataExchange := tyMMS_DataExchange);");
            }

            // Logische Knoten
            foreach (stcLogicalNodeDesciption sLogNode in lLNInstanzen)
            {
                if (xFirstIf)
                {
                    xFirstIf = false;
                    // The comparison uses the instance's sNodeName at runtime, not the C# instance
                    // name, so the node block decides which name it answers to.
                    FileWriter.WriteLine("\t\tIF (tyMMS_DataExchange.sCallLogicalNodeName = " + sLogNode.sInstanzName + ".sNodeName) THEN");
                }
                else
                {
                    FileWriter.WriteLine("\t\tELSIF (tyMMS_DataExchange.sCallLogicalNodeName = " + sLogNode.sInstanzName + ".sNodeName) THEN");
                }

                FileWriter.WriteLine("\t\t\t" + sLogNode.sInstanzName + ".GetValues(tyMMS_DataExchange := tyMMS_DataExchange);");
            }

            // Fehlerbehandlung
            FileWriter.WriteLine("\t\tELSE");
            // When no branch matches, the same error element as for a device mismatch is encoded,
            // under the same xSpeciWithResult condition.
            FileWriter.WriteLine("\t\t\tIF (tyMMS_DataExchange.xSpeciWithResult = FALSE) THEN");
            FileWriter.WriteLine("\t\t\t\tIEC61850_ASN1_EncodingSpecific(ADR(byReadError), 1, 16#80, tyMMS_DataExchange.pTxSPDU^);");
            FileWriter.WriteLine("\t\t\tEND_IF");
            FileWriter.WriteLine("\t\t\t(* DS Error = Service error. DataRead Error = Read error => object-not-exists *)");
            FileWriter.WriteLine("\t\tEND_IF");

            FileWriter.WriteLine("\tEND_FOR");
            FileWriter.WriteLine("END_IF");
            FileWriter.WriteLine("END_ACTION");

        }

        /// <summary>
        /// Writes a resumable state machine: nGDState picks the node and eCurrentFC picks the
        /// functional constraint per client, so a long definition is answered over several calls.
        /// </summary>
        private void Create_Action_GetDefinition(StreamWriter FileWriter, ClogicalDevice Device)
        {
            //ACTION GetDefinition
            int nIx = 0;

            FileWriter.WriteLine("ACTION GetDefinition:");

            FileWriter.WriteLine("IF (tyMMS_DataExchange.sDeviceName <> sDeviceName) THEN");
            // A foreign device resets this client's state so the next valid request starts at the
            // first node.
            FileWriter.WriteLine("\tnGDState[tyMMS_DataExchange.nClientIx] := 0;");
            FileWriter.WriteLine("\tRETURN;\t(* Error, send Error Confirmed PDU => object-not-exists *)");
            FileWriter.WriteLine("END_IF");
            FileWriter.WriteLine("");

            // An empty parameter marks a fresh request and also restarts from the first node.
            FileWriter.WriteLine("IF (tyMMS_DataExchange.sParameter = '') THEN"); // Bugfix Gerät
            FileWriter.WriteLine("\tnGDState[tyMMS_DataExchange.nClientIx] := 0;");
            FileWriter.WriteLine("END_IF");

            FileWriter.WriteLine("");
            // Two passes let a call that finishes one node with nothing encoded move on and try
            // the next node in the same call.
            FileWriter.WriteLine("FOR i := 0 TO 1 DO");
            FileWriter.WriteLine("\tCASE (nGDState[tyMMS_DataExchange.nClientIx]) OF");

            // CASE Anweisungen in abhängigkeit der Anzahl der logischen Knoten anlegen 
            nIx = 0;
            foreach (stcLogicalNodeDesciption sNode in lLNInstanzen)
            {
                // CASE labels count from 0 in list order, e.g. three nodes give states 0, 1 and 2.
                FileWriter.WriteLine("\t\t" + nIx.ToString() + ": (*" + sNode.sInstanzName + "*)");
                if (nIx == 0)
                {
                    // Only state 0 sets xMoreFollows, so the flag is TRUE from the start of a full
                    // walk until the last node finishes.
                    FileWriter.WriteLine("\t\t\txMoreFollows := TRUE;");
                }
                FileWriter.WriteLine("\t\t\tFOR n :=eCurrentFC[tyMMS_DataExchange.nClientIx] TO IEC61850_MMS_FC_END DO");
                FileWriter.WriteLine("\t\t\t\ttyMMS_DataExchange.eCurrentFC := eCurrentFC[tyMMS_DataExchange.nClientIx];");
                FileWriter.WriteLine("\t\t\t\ttyMMS_DataExchange.pTxSPDU^.diBlockLen := 0;");
                FileWriter.WriteLine("\t\t\t\t" + sNode.sInstanzName + ".GetDefinition(tyMMS_DataExchange := tyMMS_DataExchange);");
                FileWriter.WriteLine("\t\t\t\tIF (tyMMS_DataExchange.eCurrentFC = IEC61850_MMS_FC_START) THEN");
                // At the start constraint, the block length is replaced by the length of the node
                // name, encoded as a VisibleString (16#1A).
                FileWriter.WriteLine("\t\t\t\t\ttyMMS_DataExchange.pTxSPDU^.diBlockLen := IEC61850_ASN1_EncodingSpecific(ADR(" + sNode.sInstanzName + ".sNodeName), INT_TO_BYTE(LEN(" + sNode.sInstanzName + ".sNodeName)), 16#1A, tyMMS_DataExchange.pTxSPDU^);");
                FileWriter.WriteLine("\t\t\t\tEND_IF");
                // When the node reports this constraint as its last one, the stored constraint
                // goes back to start and the state machine moves on.
                FileWriter.WriteLine("\t\t\t\tIF (" + sNode.sInstanzName + ".eLastFC = n) THEN");
                FileWriter.WriteLine("\t\t\t\t\teCurrentFC[tyMMS_DataExchange.nClientIx] := IEC61850_MMS_FC_START;");

                // Every node except the last advances the state by one; the last resets it to 0
                // and clears xMoreFollows, e.g. with 3 nodes only state 2 ends the walk.
                if (nIx < lLNInstanzen.Count - 1)
                {
                    FileWriter.WriteLine("\t\t\t\t\tnGDState[tyMMS_DataExchange.nClientIx] := nGDState[tyMMS_DataExchange.nClientIx] + 1;");
                }
                else
                {
                    FileWriter.WriteLine("\t\t\t\t\tnGDState[tyMMS_DataExchange.nClientIx] := 0;");
                    FileWriter.WriteLine("\t\t\t\t\txMoreFollows := FALSE;");
                }

                FileWriter.WriteLine("\t\t\t\t\tEXIT;");
                FileWriter.WriteLine("\t\t\t\tEND_IF");
                // The stored constraint is advanced before the length check, so the next call
                // resumes after the one just answered.
                FileWriter.WriteLine("\t\t\t\teCurrentFC[tyMMS_DataExchange.nClientIx] := eCurrentFC[tyMMS_DataExchange.nClientIx] + 1;");
                // Leaving as soon as something was encoded keeps one constraint's output per call.
                FileWriter.WriteLine("\t\t\t\tIF (tyMMS_DataExchange.pTxSPDU^.diBlockLen <> 0) THEN");
                FileWriter.WriteLine("\t\t\t\t\tEXIT;");
                FileWriter.WriteLine("\t\t\t\tEND_IF");
                FileWriter.WriteLine("\t\t\tEND_FOR");


                nIx = nIx + 1;
            }

            FileWriter.WriteLine("\tEND_CASE");
            // The outer pass stops once output exists or the walk is finished; otherwise the
            // second pass runs the new state.
            FileWriter.WriteLine("\tIF ((tyMMS_DataExchange.pTxSPDU^.diBlockLen <> 0) OR (xMoreFollows = FALSE)) THEN");
            FileWriter.WriteLine("\t\tEXIT;");
            FileWriter.WriteLine("\tEND_IF");
            FileWriter.WriteLine("END_FOR");

            FileWriter.WriteLine("END_ACTION");

        }

        /// <summary>
        /// Writes the directory handler: dataset slots are checked first, then node names, and any
        /// output gets a three-level wrapper.
        /// </summary>
        private void Create_Action_GetDirectoryLN(StreamWriter FileWriter, ClogicalDevice Device)
        {
            //GetDirectoryLN
            bool xFirstIf = true;

            FileWriter.WriteLine("ACTION GetDirectoryLN:");
            FileWriter.WriteLine("IF (tyMMS_DataExchange.sDeviceName <> sDeviceName) THEN");
            FileWriter.WriteLine("\tRETURN;\t(* Error, send Error Confirmed PDU => object-not-exists *)");
            FileWriter.WriteLine("END_IF");
            FileWriter.WriteLine("");

            FileWriter.WriteLine("(* Split the strings *)");
            FileWriter.WriteLine("tyMMS_DataExchange.sCallDataAttrName_01 := '';");
            FileWriter.WriteLine("IEC61850_String_Split(tyMMS_DataExchange);");
            FileWriter.WriteLine("");

            //Create ifs for DataSets 
            for (int nIx = 1; nIx <= CGlobal.glDataSet.Count + Convert.ToInt32(CGlobal.gsDynamicDSSize); nIx++)
            {
                // The branch count is the fixed dataset count plus gsDynamicDSSize converted to
                // int, e.g. 3 datasets and "2" give branches for fbDataSet[1] to [5];
                // Convert.ToInt32 throws FormatException on a non-numeric string.
                if (xFirstIf)
                {
                    xFirstIf = false;
                    FileWriter.WriteLine("IF (tyMMS_DataExchange.sParameter = fbDataSet[" + nIx.ToString() + "].sDataSetName) THEN");
                }
                else
                {
                    FileWriter.WriteLine("ELSIF (tyMMS_DataExchange.sParameter = fbDataSet[" + nIx.ToString() + "].sDataSetName) THEN");
                }

                FileWriter.WriteLine("\tfbDataSet[" + nIx.ToString() + "].GetDirectory(tyMMS_DataExchange := tyMMS_DataExchange);");
            }

            //Create ifs for aLogicalDevices
            foreach (stcLogicalNodeDesciption sNode in lLNInstanzen)
            {
                // Node branches always start with ELSIF because they follow the dataset branches.
                FileWriter.WriteLine("ELSIF (tyMMS_DataExchange.sCallLogicalNodeName = " + sNode.sInstanzName + ".sNodeName) THEN");
                FileWriter.WriteLine("\t" + sNode.sInstanzName + ".GetDirectory(tyMMS_DataExchange := tyMMS_DataExchange);");
            }

            FileWriter.WriteLine("ELSE");
            // An unmatched name leaves no output and only sets the global error text, e.g.
            // 'IED1LD0 GetDirectoryLN'.
            FileWriter.WriteLine("\tgsIEC61850_ErrorMsg := CONCAT(sDeviceName, ' GetDirectoryLN');");
            FileWriter.WriteLine("END_IF");
            FileWriter.WriteLine("");

            //With one directory the hdaer shoudl not be respondet. (Bug CAt2)
            FileWriter.WriteLine("(* With an single attribute, the header shuld not be sent. *)");
            // The wrapper tags are added only when a branch encoded something, so an empty answer
            // stays empty.
            FileWriter.WriteLine("IF (tyMMS_DataExchange.pTxSPDU^.diBlockLen <> 0) THEN");
            FileWriter.WriteLine("\tIEC61850_ASN1_EncodingStruct(16#A1, tyMMS_DataExchange.pTxSPDU^);");
            FileWriter.WriteLine("\tIEC61850_ASN1_EncodingStruct(16#A2, tyMMS_DataExchange.pTxSPDU^);");
            FileWriter.WriteLine("\tIEC61850_ASN1_EncodingStruct(16#A2, tyMMS_DataExchange.pTxSPDU^);");
            FileWriter.WriteLine("END_IF");

            FileWriter.WriteLine("END_ACTION");
        }

        /// <summary>
        /// Writes the report action; only a node whose instance name is exactly "LLN0" gets a call,
        /// and if none exists the action is empty.
        /// </summary>
        private void Create_Action_Report(StreamWriter FileWriter, ClogicalDevice Device)
        {
            FileWriter.WriteLine("ACTION Report:");

            foreach (stcLogicalNodeDesciption sNode in lLNInstanzen)
            {
                // Suche LLN0
                if (sNode.sInstanzName == "LLN0")
                {
                    FileWriter.WriteLine(sNode.sInstanzName + ".Report(tyMMS_DataExchange := tyMMS_DataExchange);");
                }
            }

            FileWriter.WriteLine("END_ACTION");
        }

        /// <summary>
        /// Writes the write handler in three stages: fill gaWriteStringTable from the request,
        /// apply each entry, then encode one result per entry.
        /// </summary>
        private void Create_Action_SetDataValues(StreamWriter FileWriter, ClogicalDevice Device)
        {
            //SetDataValues
            Boolean xFirstIf = true;

            FileWriter.WriteLine("ACTION SetDataValues:");
            FileWriter.WriteLine("nIx := 0;");
            FileWriter.WriteLine("(* Multi-parameter check *)");
            FileWriter.WriteLine("FOR n := 0 TO IEC61850_MAX_WRITETABLE DO");
            // 16#30 is the ASN.1 SEQUENCE tag; each one starts a domain/item pair, and the first
            // other byte ends the list.
            FileWriter.WriteLine("\tIF (tyMMS_DataExchange.pRxSPDU^.aData[tyMMS_DataExchange.pRxSPDU^.diIx] = 16#30) THEN");
            // Both targets are zeroed before decoding so a shorter name cannot keep bytes from a
            // longer earlier one.
            FileWriter.WriteLine("\t\tSysMemSet(ADR(tyMMS_DataExchange.sDeviceName), 0, SIZEOF(tyMMS_DataExchange.sDeviceName));");
            FileWriter.WriteLine("\t\tSysMemSet(ADR(gaWriteStringTable[n]), 0, SIZEOF(gaWriteStringTable[n]));");
            FileWriter.WriteLine("\t\tIEC61850_ASN1_DECODING(FALSE, ADR(tyMMS_DataExchange.sDeviceName),tyMMS_DataExchange.pRxSPDU^);\t(* domainID *)");
            FileWriter.WriteLine("\t\tIEC61850_ASN1_DECODING(FALSE, ADR(gaWriteStringTable[n]),tyMMS_DataExchange.pRxSPDU^);");
            FileWriter.WriteLine("\t\tnIx := nIx + 1;");
            FileWriter.WriteLine("\tELSE");
            FileWriter.WriteLine("\t\tEXIT;");
            FileWriter.WriteLine("\tEND_IF");
            FileWriter.WriteLine("END_FOR");
            FileWriter.WriteLine("");


            FileWriter.WriteLine("(* Set each parameter *)");
            // nIx holds the number of pairs decoded, so 0 pairs makes this loop and the response
            // loop run zero times.
            FileWriter.WriteLine("FOR n := 0 TO nIx-1 DO");
            FileWriter.WriteLine("\ttyMMS_DataExchange.sParameter := gaWriteStringTable[n];");
            FileWriter.WriteLine("\tgnWriteStringTableIx := n;");
            FileWriter.WriteLine("\t(* Split strings *)");
            FileWriter.WriteLine("\tIEC61850_String_Split(tyMMS_DataExchange);");

            // A mismatched device stores the error marker for this entry and does not call any
            // node.
            FileWriter.WriteLine("\tIF (tyMMS_DataExchange.sDeviceName = sDeviceName) THEN");

            foreach (stcLogicalNodeDesciption sLogNode in lLNInstanzen)
            {
                if (xFirstIf)
                {
                    xFirstIf = false;
                    FileWriter.WriteLine("\t\tIF (tyMMS_DataExchange.sCallLogicalNodeName = " + sLogNode.sInstanzName + ".sNodeName) THEN");
                }
                else
                {
                    FileWriter.WriteLine("\t\tELSIF (tyMMS_DataExchange.sCallLogicalNodeName = " + sLogNode.sInstanzName + ".sNodeName) THEN");
                }

                FileWriter.WriteLine("\t\t\t" + sLogNode.sInstanzName + ".SetValues(tyMMS_DataExchange := tyMMS_DataExchange);");
            }

            FileWriter.WriteLine("\t\tELSE");
            // byReadError is 16#0A, so the stored text is '10'; it converts back to 10 below,
            // which is non-zero and is encoded as a failure.
            FileWriter.WriteLine("\t\t\tgaWriteStringTable[n] := BYTE_TO_STRING(byReadError); (* Error LN not found *)");
            FileWriter.WriteLine("\t\tEND_IF");

            FileWriter.WriteLine("\tELSE");
            FileWriter.WriteLine("\t\tgaWriteStringTable[n] := BYTE_TO_STRING(byReadError); (* Error LD not found *)");
            FileWriter.WriteLine("\tEND_IF");
            FileWriter.WriteLine("END_FOR");
            FileWriter.WriteLine("");

            FileWriter.WriteLine("(* Response with result. Encoding reverse *)");
            // Results are encoded from the last entry to the first, the same direction
            // GetDataValues uses for the table.
            FileWriter.WriteLine("FOR n :=  nIx-1 TO 0 BY -1 DO");
            FileWriter.WriteLine("\tbyWriteResponse := STRING_TO_BYTE(gaWriteStringTable[n]);");
            FileWriter.WriteLine("\tIF (byWriteResponse = 0) THEN\t(* Result ok *)");
            // A value of 0 becomes a zero-length element with tag 16#81, the MMS write success
            // choice; anything else becomes a one-byte element with tag 16#80, the failure choice
            // carrying the code.
            FileWriter.WriteLine("\t\tIEC61850_ASN1_EncodingSpecific(ADR(byWriteResponse), 0, 16#81, tyMMS_DataExchange.pTxSPDU^);");
            FileWriter.WriteLine("\tELSE\t\t\t\t\t\t\t(* Result error *)");
            FileWriter.WriteLine("\t\tIEC61850_ASN1_EncodingSpecific(ADR(byWriteResponse), 1, 16#80, tyMMS_DataExchange.pTxSPDU^);");
            FileWriter.WriteLine("\tEND_IF");
            FileWriter.WriteLine("END_FOR");
            FileWriter.WriteLine("END_ACTION");
        }

        /// <summary>
        /// Writes the standalone function that the create-dataset action and the dataset init code
        /// call for each entry: find or allocate a dataset slot, then let the owning node register
        /// the attribute.
        /// </summary>
        private void Create_DS_InitFunction(StreamWriter FileWriter, ClogicalDevice Device)
        {
            // FUNCTION IEC61850_Init_DataSet
            Boolean xFirstIf = true;

            FileWriter.WriteLine("");
            FileWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            FileWriter.WriteLine("(* @PATH := '\\/Generated POUs\\/Tools' *)");
            FileWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
            FileWriter.WriteLine("FUNCTION IEC61850_Init_DataSet : BOOL");
            FileWriter.WriteLine("VAR_IN_OUT");
            FileWriter.WriteLine(C_TAB + "tyMMS_DataExchange\t\t\t: tyIEC61850_MMS_DataExchange;");
            FileWriter.WriteLine("END_VAR");
            FileWriter.WriteLine("VAR_INPUT");
            FileWriter.WriteLine(C_TAB + "sDataSetName\t\t\t\t: STRING; \t(* Name of dataSet *)");
            FileWriter.WriteLine(C_TAB + "sAttrName\t\t\t\t\t: STRING;\t(* Attribut name *)");
            FileWriter.WriteLine("END_VAR");
            FileWriter.WriteLine("VAR");
            FileWriter.WriteLine(C_TAB + "n\t\t\t\t\t\t\t: INT;");
            // In a FUNCTION this initial value applies on every call, so -1 reliably means no slot
            // found yet.
            FileWriter.WriteLine(C_TAB + "nDataSetIx\t\t\t\t\t: INT := -1;");
            FileWriter.WriteLine("END_VAR");
            FileWriter.WriteLine("(* @END_DECLARATION := '0' *)");

            FileWriter.WriteLine("");
            FileWriter.WriteLine("(* Search the dataset *)");
            FileWriter.WriteLine("FOR n := 1 TO C_IEC61850_MAX_DATASETS DO");
            // An existing dataset with this name gets its entry count raised by one and is reused.
            FileWriter.WriteLine("\tIF (gfbIEC61850_LogicalDevice.fbDataSet[n].sDataSetName = sDataSetName) THEN");
            FileWriter.WriteLine("\t\tnDataSetIx := n;");
            FileWriter.WriteLine("\t\tgfbIEC61850_LogicalDevice.fbDataSet[n].nNumsOfDataSetEntries := gfbIEC61850_LogicalDevice.fbDataSet[n].nNumsOfDataSetEntries + 1;");
            FileWriter.WriteLine("\t\tEXIT;");
            FileWriter.WriteLine("\tEND_IF");
            FileWriter.WriteLine("END_FOR");
            FileWriter.WriteLine("");
            FileWriter.WriteLine("(* Create a new dataset *)");
            // With no match, the first disabled slot is taken; if every slot is enabled,
            // nDataSetIx stays -1 and is passed on unchanged.
            FileWriter.WriteLine("IF (nDataSetIx = -1) THEN");

            FileWriter.WriteLine("\tFOR n := 1 TO C_IEC61850_MAX_DATASETS DO");
            FileWriter.WriteLine("\t\tIF NOT (gfbIEC61850_LogicalDevice.fbDataSet[n].xEnable) THEN");
            FileWriter.WriteLine("\t\t\tgfbIEC61850_LogicalDevice.fbDataSet[n].xEnable := TRUE;");
            FileWriter.WriteLine("\t\t\tgfbIEC61850_LogicalDevice.fbDataSet[n].sDataSetName := sDataSetName;");
            FileWriter.WriteLine("\t\t\tgfbIEC61850_LogicalDevice.fbDataSet[n].dwDataSetMask := C_IEC61850_DATSETMASKE[n];");
            // The new dataset's entry pointer starts at the global entry count, so datasets take
            // consecutive ranges of gaIEC61850_DataSetRef.
            FileWriter.WriteLine("\t\t\tgfbIEC61850_LogicalDevice.fbDataSet[n].apDataSetRef := ADR(gaIEC61850_DataSetRef[gnIEC61850_NumsOfDataSetEntries]);");
            FileWriter.WriteLine("\t\t\tgfbIEC61850_LogicalDevice.fbDataSet[n].nNumsOfDataSetEntries := 1;");
            FileWriter.WriteLine("\t\t\ttyMMS_DataExchange.wDataSetEntryIx := 0;");
            FileWriter.WriteLine("\t\t\tnDataSetIx := n;");
            FileWriter.WriteLine("\t\t\tEXIT;");
            FileWriter.WriteLine("\t\tEND_IF");
            FileWriter.WriteLine("\tEND_FOR");
            FileWriter.WriteLine("END_IF");
            FileWriter.WriteLine("");
            FileWriter.WriteLine("(* Search the datapoint *)");
            // The slot index and split attribute name are handed over through the exchange
            // structure for the node's _RegisterDataSet.
            FileWriter.WriteLine("tyMMS_DataExchange.nDataSetIx := nDataSetIx;");
            FileWriter.WriteLine("tyMMS_DataExchange.sParameter := sAttrName;");
            FileWriter.WriteLine("IEC61850_String_Split(tyMMS_DataExchange);");
            FileWriter.WriteLine("");
            FileWriter.WriteLine("(* Call POU action *)");

            foreach (stcLogicalNodeDesciption sLogNode in lLNInstanzen)
            {
                if (xFirstIf)
                {
                    xFirstIf = false;
                    FileWriter.WriteLine("IF (tyMMS_DataExchange.sCallLogicalNodeName = gfbIEC61850_LogicalDevice." + sLogNode.sInstanzName + ".sNodeName) THEN");
                }
                else
                {
                    FileWriter.WriteLine("ELSIF (tyMMS_DataExchange.sCallLogicalNodeName = gfbIEC61850_LogicalDevice." + sLogNode.sInstanzName + ".sNodeName) THEN");
                }

                FileWriter.WriteLine("\tgfbIEC61850_LogicalDevice." + sLogNode.sInstanzName + "._RegisterDataSet(tyMMS_DataExchange := tyMMS_DataExchange);");
            }

            FileWriter.WriteLine("END_IF");
            // The entry index is raised after each registration; it restarts at 0 only when a new
            // slot is allocated.
            FileWriter.WriteLine("tyMMS_DataExchange.wDataSetEntryIx := tyMMS_DataExchange.wDataSetEntryIx + 1;\t(* Entry index in dataset*)");

            FileWriter.WriteLine("END_FUNCTION");

        }

        /// <summary>
        /// Pairs a dataset entry and one of its attributes with the generated last-value variable
        /// name, so the init stage can emit pointer setup after the declarations are written.
        /// </summary>
        class CDSLastVal
        {
            public CdataSetEntry DataSetEntry { get; set; }
            public CdataAttribute DataAttrRef { get; set; }
            public string VarName { get; set; }

            public CDSLastVal(CdataSetEntry cDataSetEntry, CdataAttribute cDataAttrRef, string sVarName)
            {
                DataSetEntry = cDataSetEntry;
                DataAttrRef = cDataAttrRef;
                VarName = sVarName;
            }
        }


        /// <summary>
        /// Writes one function block per configured dataset, with trigger options, last-value
        /// pointers, per-cycle point checks and, for subscribed GOOSE datasets, a Subscribe action.
        /// </summary>
        private void Create_DS_FunctionBlock(StreamWriter FileWriter)
        {
            // FUNCTION IEC61850_DSFunction
            List<CDSLastVal> lLastValues = new List<CDSLastVal>();

            int nIx = 0;
            //LastVal and TriggerOption
            string sTmp, sTmpLastValVar;

            foreach (CdataSet clsDataSet in CGlobal.glDataSet)
            {
                // A new list per dataset keeps each block's init code limited to its own
                // last-value variables.
                lLastValues = new List<CDSLastVal>();
                FileWriter.WriteLine("");
                FileWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
                FileWriter.WriteLine("(* @PATH := '\\/Generated POUs\\/Tools' *)");
                FileWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
                // Same space-to-underscore rule as the fb instances in Create_Declaration, so the
                // instance type names resolve.
                FileWriter.WriteLine("FUNCTION_BLOCK IEC61850_" + clsDataSet.sName.Replace(" ", "_"));
                FileWriter.WriteLine("VAR_INPUT");
                FileWriter.WriteLine(C_TAB + "pDataSet\t\t\t\t    : POINTER TO IEC61850_DataSetFB;");
                FileWriter.WriteLine(C_TAB + "pGOOSE_Data\t\t\t\t: POINTER TO BYTE;");
                FileWriter.WriteLine("END_VAR");
                
                FileWriter.WriteLine("VAR");
                
                //Variables for LastVal functions
                foreach (CdataSetEntry clsDataSetEntry in clsDataSet.gaDataSetEntries)
                {
                    // Entries without a source node produce no declaration.
                    if (clsDataSetEntry.tnSourceNodeRef != null)
                    {
                        // The match is on the exact runtime type name, so a subclass of
                        // CdataAttribute would not take this branch.
                        if (clsDataSetEntry.tnSourceNodeRef.GetType().Name == "CdataAttribute")
                        {
                            CdataAttribute clsDataAttribute = (CdataAttribute)clsDataSetEntry.tnSourceNodeRef;
                            // A "_" variable is declared only for attributes with a non-default
                            // trigger option; the CheckDataPoint stage uses the same test, so
                            // every address it takes points at a declared variable.
                            if ((clsDataAttribute.sTrgOpt != "") & (!clsDataAttribute.xHasDefaultTrgOpt))
                            {
                                if (CXML61850Description.GetEnum(clsDataAttribute.sType) != null)
                                    FileWriter.WriteLine(C_TAB + "_" + clsDataSetEntry.sMMSText.Replace("$$", "_") + "\t\t\t: tyIEC61850_AT_ENUMERATED;");
                                else
                                    FileWriter.WriteLine(C_TAB + "_" + clsDataSetEntry.sMMSText.Replace("$$", "_") + "\t\t\t: tyIEC61850_AT_" + clsDataAttribute.sType + ";");
                            }

                            //Check ob TrgOpt und LastValWert vorhanden, LastVal Variable anlegen 
                            if (clsDataAttribute.sTrgOpt != "")
                            {
                                // "$$" becomes "_" to form an identifier, e.g. MMS text "X$$f"
                                // gives "_LastVal_X_f".
                                sTmpLastValVar = "_LastVal_" + clsDataSetEntry.sMMSText.Replace("$$", "_");
                                lLastValues.Add(new CDSLastVal(clsDataSetEntry, clsDataAttribute, sTmpLastValVar));
                                if (CXML61850Description.GetEnum(clsDataAttribute.sType) != null)
                                    FileWriter.WriteLine(C_TAB + sTmpLastValVar + "\t\t\t: tyIEC61850_AT_ENUMERATED;");
                                else
                                    FileWriter.WriteLine(C_TAB + sTmpLastValVar + "\t\t\t: tyIEC61850_AT_" + clsDataAttribute.sType + ";");
                            }
                        }
                        else if (clsDataSetEntry.tnSourceNodeRef.GetType() == typeof(CdataObject))
                        {
                            // exakte LastVal-Variablen berechnen
                            foreach (CdataAttribute clsDataAttribute in ((CdataObject)clsDataSetEntry.tnSourceNodeRef).Nodes)
                            {
                                if (clsDataAttribute.sTrgOpt != "")
                                {
                                    // For a data object, each direct child attribute with a
                                    // trigger option gets a variable suffixed with its name; the
                                    // foreach cast throws if a child is not a CdataAttribute.
                                    sTmp = "_LastVal_" + clsDataSetEntry.sMMSText.Replace("$$", "_") + "_" + clsDataAttribute.sName;
                                    lLastValues.Add(new CDSLastVal(clsDataSetEntry, clsDataAttribute, sTmp));
                                    if (CXML61850Description.GetEnum(clsDataAttribute.sType) != null)
                                        FileWriter.WriteLine(C_TAB + sTmp + "\t\t\t: tyIEC61850_AT_ENUMERATED;");
                                    else
                                        FileWriter.WriteLine(C_TAB + sTmp + "\t\t\t: tyIEC61850_AT_" + clsDataAttribute.sType + ";");
                                }
                            }
                        }
                    }
                }

                // Guards the trigger-option and pointer setup below so it runs only on the first
                // call.
                FileWriter.WriteLine(C_TAB + "xInitDone\t\t\t\t\t: BOOL;");

                // GOOSE<-> New STRUKT
                if ((CGlobal.gxSupportGOOSE) & (CGlobal.glGooseBlock.Count > 0))
                {
                    // The receive variables are declared only under the same GOOSE condition that
                    // later writes the Subscribe action, which reads them.
                    FileWriter.WriteLine("");
                    FileWriter.WriteLine(C_TAB + "(* GOOSE receive values *)");
                    foreach (CgooseBlock.CGooseSubscriberNameList clsGooseSubscriberNameList in clsDataSet.glGooseRxNameList)
                    {
                        FileWriter.WriteLine(C_TAB + clsGooseSubscriberNameList.sName + "\t\t\t: " + clsGooseSubscriberNameList.sVarType + ";");
                    }
                }

                FileWriter.WriteLine("END_VAR");
                FileWriter.WriteLine("(* @END_DECLARATION := '0' *)");
                FileWriter.WriteLine("IF NOT (xInitDone) THEN");
                FileWriter.WriteLine("\t(* Set Trigger-options *)");

                //TrigOpts
                int nMMS_Ix = 0;
                // nMMS_Ix is the running member index passed to IEC61850_SetTrgOpt; an attribute
                // entry adds 1, while a data object adds the size of its attribute tree without
                // writing any call.
                string sTrgOptType = "";
                foreach (CdataSetEntry clsDataSetEntry in clsDataSet.gaDataSetEntries)
                {
                    if (clsDataSetEntry.tnSourceNodeRef != null)
                    {
                        if (clsDataSetEntry.tnSourceNodeRef.GetType().Name == "CdataAttribute")
                        {
                            CdataAttribute clsDataAttribute = (CdataAttribute)clsDataSetEntry.tnSourceNodeRef;

                            // An empty option maps to NONE, and "dchg", "qchg" and "dupd" map to
                            // their constants.
                            if (clsDataAttribute.sTrgOpt == "")
                            {
                                sTrgOptType = "IEC61850_TRGOPT_NONE";
                            }
                            else if (clsDataAttribute.sTrgOpt == "dchg")
                            {
                                sTrgOptType = "IEC61850_TRGOPT_DCHG";
                            }
                            else if (clsDataAttribute.sTrgOpt == "qchg")
                            {
                                sTrgOptType = "IEC61850_TRGOPT_QCHG";
                            }
                            else if (clsDataAttribute.sTrgOpt == "dupd")
                            {
                                sTrgOptType = "IEC61850_TRGOPT_DUPD";
                            }

                            // The MMS text goes into an ST comment so each generated index can be
                            // traced to its entry.
                            FileWriter.WriteLine("\tIEC61850_SetTrgOpt(pDataSet, " + nMMS_Ix.ToString() + ", " + sTrgOptType + ");\t(* " + clsDataSetEntry.sMMSText + " *)");
                            nMMS_Ix++;
                        }
                        else if (clsDataSetEntry.tnSourceNodeRef.GetType().Name == "CdataObject")
                        {
                            foreach (CdataAttribute clsDataAttribute in clsDataSetEntry.tnSourceNodeRef.Nodes)
                            {
                                // Counts the object's attributes and their sub-attributes, e.g.
                                // three leaf children add 3 and one child with two sub-attributes
                                // adds 3.
                                TrigOpt_GetIndexOfDO(ref nMMS_Ix, clsDataAttribute);
                            }
                        }
                    }
                }

                //LASTVAL
                foreach (CDSLastVal clsLastVal in lLastValues)
                {
                    // A name ending in "_f" uses the constant IEC61850_ATTR_NAME_f; any other name
                    // uses the attribute's own sName, as in IEC61850_ATTR_NAME_stVal.
                    if (clsLastVal.VarName.Substring(clsLastVal.VarName.Length - 2) == "_f")
                    {
                        FileWriter.WriteLine("\tIEC61850_InitDSLastValPtr(pDataSet, ADR(" + clsLastVal.VarName + "), '" + clsLastVal.DataSetEntry.sMMSText + "', IEC61850_ATTR_NAME_f);");
                    }
                    else
                    {
                        FileWriter.WriteLine("\tIEC61850_InitDSLastValPtr(pDataSet, ADR(" + clsLastVal.VarName + "), '" + clsLastVal.DataSetEntry.sMMSText + "', IEC61850_ATTR_NAME_" + clsLastVal.DataAttrRef.sName + ");");
                    }
                }

                FileWriter.WriteLine("\txInitDone := TRUE;");
                FileWriter.WriteLine("END_IF");
                FileWriter.WriteLine("");

                // nIx counts every entry once, including entries with no source node and data
                // objects, so it follows entry position and not nMMS_Ix.
                nIx = 0;
                foreach (CdataSetEntry clsDataSetEntry in clsDataSet.gaDataSetEntries)
                {
                    if (((clsDataSetEntry.tnSourceNodeRef != null)) && ((clsDataSetEntry.tnSourceNodeRef.GetType().Name == "CdataAttribute")))
                    {
                        CdataAttribute clsDataAttribute = (CdataAttribute)clsDataSetEntry.tnSourceNodeRef;

                        // A check is written only for attribute entries with a non-default trigger
                        // option, and it runs on every call of the block.
                        if ((clsDataAttribute.sTrgOpt != "") & (!clsDataAttribute.xHasDefaultTrgOpt))
                            FileWriter.WriteLine("IEC61850_CheckDataPoint(pDataSet, " + nIx.ToString() + ", ADR(_" + clsDataSetEntry.sMMSText.Replace("$$", "_") + "));");
                    }
                    nIx++;
                }

                FileWriter.WriteLine("");
                FileWriter.WriteLine("END_FUNCTION_BLOCK");


                //############################                
                //GOOSE SubscribeFunktion

                if ((CGlobal.gxSupportGOOSE) & (CGlobal.glGooseBlock.Count > 0))
                {
                    // Takes the first GOOSE block whose dataset name equals this dataset's full
                    // name; the action is written only if that block is a subscriber.
                    CgooseBlock clsGooseBlock = CGlobal.glGooseBlock.Find(x => x.sDataSet == clsDataSet.sFullName);
                    if ((clsGooseBlock != null) && (clsGooseBlock.xSubscriber))
                    {
                        FileWriter.WriteLine("ACTION Subscribe:");
                        FileWriter.WriteLine("(* Interpret new goose data *)");
                        // A zero pointer means no new GOOSE data, so decoding is skipped.
                        FileWriter.WriteLine("IF (pGOOSE_Data <> 0) THEN");
                        foreach (CgooseBlock.CGooseSubscriberNameList clsGooseSubscriberNameList in clsDataSet.glGooseRxNameList)
                        {
                            FileWriter.WriteLine("\tIEC61850_GooseDecodeData(SIZEOF(" + clsGooseSubscriberNameList.sName + "), ADR(" + clsGooseSubscriberNameList.sName + "), pGOOSE_Data);");
                        }
                        FileWriter.WriteLine("END_IF");

                        if (clsGooseBlock != null)
                        {
                            foreach (CgooseBlock.CGooseSubscriberNameList clsGooseSubscriberNameList in clsGooseBlock.glSubsNameList)
                            {
                                // Only subscriber entries with a target variable name get an
                                // assignment, copying the decoded value into that variable.
                                if (!String.IsNullOrEmpty(clsGooseSubscriberNameList.sVarName))
                                {
                                    FileWriter.WriteLine(clsGooseSubscriberNameList.sVarName + " := " + clsGooseSubscriberNameList.sName + ";");
                                }
                            }
                        }

                        FileWriter.WriteLine("END_ACTION");
                    }
                }
            }
        }

        /// <summary>
        /// Returns spaces that pad sText to 30 characters, e.g. a 3-character text gives 27 spaces;
        /// text of 30 or more characters gives an empty string.
        /// </summary>
        private string GetTab(string sText)
        {
            string sReturn = "";

            for (int n = sText.Length; n < 30; n++)
            {
                sReturn = sReturn + " ";
            }

            return sReturn;
        }

        /// <summary>
        /// Adds one for this attribute and then recurses into each child, so nIx grows by the total
        /// number of nodes in the subtree.
        /// </summary>
        private void TrigOpt_GetIndexOfDO(ref int nIx, CdataAttribute clsDataAttribute)
        {
            nIx = nIx + 1;
            if (clsDataAttribute.Nodes.Count > 0)
            {
                foreach (CdataAttribute clsSubDataAttribute in clsDataAttribute.Nodes)
                {
                    TrigOpt_GetIndexOfDO(ref nIx, clsSubDataAttribute);
                }
            }
        }

        #endregion

        #region Strukturen
        /// <summary>
        /// One logical-node instance: the instance name used in the generated code and its function
        /// block type name.
        /// </summary>
        struct stcLogicalNodeDesciption
        {
            public string sInstanzName;
            public string sTyp;
        }
        #endregion
    }
}
