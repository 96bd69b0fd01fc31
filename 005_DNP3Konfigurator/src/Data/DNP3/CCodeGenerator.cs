using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DNP3Konfigurator.Data.DNP3.Basic;
using DNP3Konfigurator.Data.DNP3;

namespace DNP3Konfigurator.Data.DNP3
{
    /// <summary>
    /// Keeps no state besides ProjectXML. Every generator queries Cglobal.DNP3Project directly, so
    /// the output reflects the project at the moment GenerateCode runs. The generators also assign
    /// each server element's Index as a side effect.
    /// </summary>
    internal class CCodeGenerator
    {
        /// <summary>
        /// Name of the generated global variable list, used in the closing OBJECT_END and
        /// CONNECTIONS markers. The opening GLOBAL_VARIABLE_LIST marker in Generate_GVL spells the
        /// same text as a literal, so renaming the list means changing both places.
        /// </summary>
        private const string C_GVL_NAME = "DNP3 Generated GlobaleVars";

        /// <summary>
        /// Returns the project data in XML format
        /// </summary>
        /// <value>
        /// Project as XML
        /// </value>
        public string ProjectXML { get; set; }

        /// <summary>
        /// Generates the code file.
        /// </summary>
        /// <param name="sPath">The path of the file to write.</param>
        public void GenerateCode(string sPath)
        {
            // The StreamWriter(string) constructor creates the file or overwrites an existing one.
            // An earlier output is therefore replaced even when the checks below skip generation
            // and only the marker block is written. Disposing at the end of the using block
            // flushes the text, and this also happens when an exception leaves the block.
            using (StreamWriter swCodeWriter = new StreamWriter(sPath))
            {
                // mark FBs in the GlobalVariableList so that multiple FBs in different libraries are not imported.
                swCodeWriter.WriteLine(";FBToDelete_START");
                swCodeWriter.WriteLine(";WCRYPTO_fAddAllAlgorithm");
                swCodeWriter.WriteLine(";WCRYPTO_fAesKeyUnwrap");
                swCodeWriter.WriteLine(";WCRYPTO_fHmac");
                swCodeWriter.WriteLine(";WCRYPTO_fGmac");
                swCodeWriter.WriteLine(";FBToDelete_END");

                swCodeWriter.WriteLine("");

                List<IBaseConfElement> lServerEthernetList = Cglobal.DNP3Project.GetElementsByType(typeof(CServerEthernet));
                List<IBaseConfElement> lServerSerialList   = Cglobal.DNP3Project.GetElementsByType(typeof(CServerSerial));
                List<IBaseConfElement> lSecAuth_Used       = Cglobal.DNP3Project.GetElementsByType(typeof(IObject));
                // Serial servers are merged into the Ethernet list only to get a single server
                // count for the condition below; the merged list is not used afterwards.
                lServerEthernetList.AddRange(lServerSerialList);

                // generate code when an used server and at least an used object exist
                if (((lServerEthernetList.Count) > 0) && (lSecAuth_Used.Count > 0))
                {
                    // The order of these calls is the order of objects in the file. The
                    // declaration and body of prgDNP3_Main come first, Generate_ProgrammCode
                    // appends its Init action right after END_PROGRAM, and then come the IP
                    // program, the global list, the task, the libraries and the stubs. Each
                    // generator assigns server numbers itself before using them.
                    Generate_Declaration(swCodeWriter);
                    Generate_ProgrammCode(swCodeWriter);
                    Generate_GetLocal_IP(swCodeWriter);
                    Generate_GVL(swCodeWriter);
                    Generate_Tasks(swCodeWriter);
                    Generate_Libraries(swCodeWriter);
                    Generate_DummyFunctionSecAuth(swCodeWriter);
                }
            }
        }

        /// <summary>
        /// Generates the code for the declaration.
        /// </summary>
        /// <param name="swCodeWriter">The stream where the code should be written.</param>
        private void Generate_Declaration(StreamWriter swCodeWriter)
        {
            // Opens prgDNP3_Main. Everything up to the first END_VAR becomes its VAR_INPUT
            // section, which holds the server declarations first and then one array per object
            // group.
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            swCodeWriter.WriteLine("(* @PATH := '' *)");
            swCodeWriter.WriteLine("(* @OBJECTFLAGS := '0, 8' *)");
            swCodeWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
            swCodeWriter.WriteLine("PROGRAM prgDNP3_Main");
            swCodeWriter.WriteLine("VAR_INPUT");

            // Connection numbers start at 1 and run through the serial servers first, then the
            // Ethernet servers. With two serial servers and one Ethernet server, the serial ones
            // get Index 1 and 2 and the Ethernet one gets 3. Generate_ProgrammCode repeats this
            // numbering, and the Init action counts application links in the same order.
            int iCurrentGenConnNum = 1;

            //Serial
            List<IBaseConfElement> lListSerial = Cglobal.DNP3Project.GetElementsByType(typeof(CServerSerial));
            // Index is assigned just before the server writes its declarations, so whatever that
            // call reads from Index is the number given here.
            foreach (CServerSerial cServerSerial in lListSerial)
            {
                cServerSerial.Index = iCurrentGenConnNum++;
                cServerSerial.Generate_Declaration(swCodeWriter);
            }

            //Ethernet
            List<IBaseConfElement> lListEthernet = Cglobal.DNP3Project.GetElementsByType(typeof(CServerEthernet));
            foreach (CServerEthernet cServerEthernet in lListEthernet)
            {
                cServerEthernet.Index = iCurrentGenConnNum++;
                cServerEthernet.Generate_Declaration(swCodeWriter);
            }

            //Objects
            List<IBaseConfElement> lBinInputList = Cglobal.DNP3Project.GetElementsByType(typeof(global::DNP3Konfigurator.Data.DNP3.DataObject.CBinaryInput));
            // A group is emitted only when it has objects; an empty list would otherwise produce
            // the bound ARRAY[0..-1]. The header is written with Write and ends in ':=' and a tab,
            // so the initializer must come from the objects' own Generate_Declaration calls that
            // follow. Example: three binary inputs give ARRAY[0..2] OF fbDNP3_Gr001.
            if (lBinInputList.Count > 0)
            {
                swCodeWriter.Write("\taGr001                          : ARRAY[0.." + (lBinInputList.Count - 1).ToString() + "] OF fbDNP3_Gr001 :=\t");
                foreach (ICodeInterface cProp in lBinInputList)
                {
                    cProp.Generate_Declaration(swCodeWriter);
                }
            }

            // The remaining groups follow the same pattern in the order 003, 010, 020, 030, 040.
            // Element k of each array belongs to the k-th object in its list, which the Init
            // action relies on when it registers elements 0 to Count - 1 of each array.
            List<IBaseConfElement> lDoubleBinInputList = Cglobal.DNP3Project.GetElementsByType(typeof(global::DNP3Konfigurator.Data.DNP3.DataObject.CDoubleBinInput));
            if (lDoubleBinInputList.Count > 0)
            {
                swCodeWriter.Write("\taGr003                           : ARRAY[0.." + (lDoubleBinInputList.Count - 1).ToString() + "] OF fbDNP3_Gr003 :=\t");
                foreach (ICodeInterface cProp in lDoubleBinInputList)
                {
                    cProp.Generate_Declaration(swCodeWriter);
                }
            }

            List<IBaseConfElement> lBinOutputList = Cglobal.DNP3Project.GetElementsByType(typeof(global::DNP3Konfigurator.Data.DNP3.DataObject.CBinaryOutput));
            if (lBinOutputList.Count > 0)
            {
                swCodeWriter.Write("\taGr010                           : ARRAY[0.." + (lBinOutputList.Count - 1).ToString() + "] OF fbDNP3_Gr010 :=\t");
                foreach (ICodeInterface cProp in lBinOutputList)
                {
                    cProp.Generate_Declaration(swCodeWriter);
                }
            }

            List<IBaseConfElement> lCounterList = Cglobal.DNP3Project.GetElementsByType(typeof(global::DNP3Konfigurator.Data.DNP3.DataObject.CCounter));
            if (lCounterList.Count > 0)
            {
                swCodeWriter.Write("\taGr020                           : ARRAY[0.." + (lCounterList.Count - 1).ToString() + "] OF fbDNP3_Gr020 :=\t");
                foreach (ICodeInterface cProp in lCounterList)
                {
                    cProp.Generate_Declaration(swCodeWriter);
                }
            }

            List<IBaseConfElement> lAnaInputList = Cglobal.DNP3Project.GetElementsByType(typeof(global::DNP3Konfigurator.Data.DNP3.DataObject.CAnalogInput));
            if (lAnaInputList.Count > 0)
            {
                swCodeWriter.Write("\taGr030                           : ARRAY[0.." + (lAnaInputList.Count - 1).ToString() + "] OF fbDNP3_Gr030 :=\t");
                foreach (ICodeInterface cProp in lAnaInputList)
                {
                    cProp.Generate_Declaration(swCodeWriter);
                }
            }

            List<IBaseConfElement> lAnaOutputList = Cglobal.DNP3Project.GetElementsByType(typeof(global::DNP3Konfigurator.Data.DNP3.DataObject.CAnalogOutput));
            if (lAnaOutputList.Count > 0)
            {
                swCodeWriter.Write("\taGr040                           : ARRAY[0.." + (lAnaOutputList.Count - 1).ToString() + "] OF fbDNP3_Gr040 :=\t");
                foreach (ICodeInterface cProp in lAnaOutputList)
                {
                    cProp.Generate_Declaration(swCodeWriter);
                }
            }

            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("VAR");

            // aGr121 is declared whenever the SecAuth value is "1", whether or not the property is
            // visible, and its upper bound is the constant C_DNP3_AUTH_STATISTIC_OBJ. The Init
            // action registers these blocks only when the property is also visible.
            if (Cglobal.DNP3Project.GetConfiguration().GetPropertyValueByName("SecAuth") == "1")
            {
                swCodeWriter.WriteLine("\taGr121\t\t\t\t\t\t: ARRAY[0..C_DNP3_AUTH_STATISTIC_OBJ] OF fbDNP3_Gr121;");
            }
            swCodeWriter.WriteLine("\tiReturn                         : INT;");
            // xInit starts TRUE so that the first cycle of prgDNP3_Main enters the initialization
            // block. iIx is the loop counter shared by the FOR loops of the program body and of
            // the Init action.
            swCodeWriter.WriteLine("\txInit                           : BOOL := TRUE;");
            swCodeWriter.WriteLine("\tiIx                             : INT;");
            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)");
        }

        /// <summary>
        /// Generates the programm code.
        /// </summary>
        /// <param name="swCodeWriter">The stream where the code should be written.</param>
        private void Generate_ProgrammCode(StreamWriter swCodeWriter)
        {
            // The Ethernet list is fetched once here because it is used twice: for the link
            // pointer assignments and for the layer code further down.
            List<IBaseConfElement> lListEthernet = Cglobal.DNP3Project.GetElementsByType(typeof(CServerEthernet));
            swCodeWriter.WriteLine("(* ####################### Initialize ####################### *)");
            // The generated first-cycle block returns early while gxDNP3_Enable is FALSE. Because
            // that RETURN also skips 'xInit := FALSE' at the end of the body, xInit stays TRUE and
            // the check repeats every cycle. Init therefore runs exactly once, in the first cycle
            // after the enable flag becomes TRUE.
            swCodeWriter.WriteLine("IF (xInit) THEN");
            swCodeWriter.WriteLine("\tIF (gxDNP3_Enable = FALSE) THEN");
            swCodeWriter.WriteLine("\t\tRETURN;");
            swCodeWriter.WriteLine("\tEND_IF");
            swCodeWriter.WriteLine("\tInit();");
            swCodeWriter.WriteLine("END_IF");

            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("");

            swCodeWriter.WriteLine("(* ############### Global DNP3 Functionblocks ###############*)");
            // These two global blocks are called every cycle once initialization has passed,
            // before any layer or object code.
            swCodeWriter.WriteLine("prgDNP3_IP_Main();");
            swCodeWriter.WriteLine("gfbDNP3_Clock();");

            //Anzahl der SerialServer holen, Ethernet 1 bedient im array[1..x]
            int iCount = Cglobal.DNP3Project.Count(x => x is CServerSerial);

            // Slots in prgDNP3_IP_Main.apLinkFB start at 1 for each Ethernet server, while the
            // link instance numbers are shifted by the number of serial servers. Example: two
            // serial servers (iCount = 2) and ClientConnections = 3 give four lines, from
            // apLinkFB[1] := ADR(fbDNP3_sEthLink_3) to apLinkFB[4] := ADR(fbDNP3_sEthLink_6). This
            // matches Ethernet connection numbers that follow the serial ones.
            foreach (CServerEthernet cEthernet in lListEthernet)
            {
                // Convert.ToInt32 throws FormatException when the property text is not an integer.
                // That ends generation, and the using block then closes a partly written file.
                int iClientConnects = Convert.ToInt32(cEthernet.GetPropertyValueByName("ClientConnections"));
                //Gesamtanzahl der Ethernet-Clients plus einen für die Nichtbekannte
                for (int i = 1; i <= (iClientConnects + 1); i++)
                {
                    swCodeWriter.WriteLine("prgDNP3_IP_Main.apLinkFB[" + i + "] := ADR(fbDNP3_sEthLink_" + (i + iCount) + ");");
                }
            }


            swCodeWriter.WriteLine("(* ####################### Layer Code #######################*)");

            // Renumbers the servers exactly as Generate_Declaration did, so each server's program
            // code sees the same Index as its declarations.
            int iCurrentGenConnNum = 1;
            //Serial
            List<IBaseConfElement> cListSerial = Cglobal.DNP3Project.GetElementsByType(typeof(CServerSerial));
            foreach (CServerSerial cServerSerial in cListSerial)
            {
                cServerSerial.Index = iCurrentGenConnNum++;
                cServerSerial.Generate_ProgrammCode(swCodeWriter);
            }

            //Ethernet
            foreach (CServerEthernet cServerEthernet in lListEthernet)
            {
                cServerEthernet.Index = iCurrentGenConnNum++;
                cServerEthernet.Generate_ProgrammCode(swCodeWriter);
            }

            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* ###################### Object Code ########################*)");

            //Objects
            List<IBaseConfElement> cListBinaryInputs = Cglobal.DNP3Project.GetElementsByType(typeof(global::DNP3Konfigurator.Data.DNP3.DataObject.CBinaryInput));
            // Each object group gets a banner only when it has objects, but the blank separator
            // line after it is written in every case. Object code is emitted in the order 001,
            // 003, 010, 030, 040 with counters last, which differs from the declaration order.
            if (cListBinaryInputs.Count > 0)
            {
                swCodeWriter.WriteLine("(* ###################### BinaryInputs #######################*)");
            }
            foreach (ICodeInterface cProp in cListBinaryInputs)
            {
                cProp.Generate_ProgrammCode(swCodeWriter);
            }

            swCodeWriter.WriteLine("");

            List<IBaseConfElement> cListDoubleBinaryInputs = Cglobal.DNP3Project.GetElementsByType(typeof(global::DNP3Konfigurator.Data.DNP3.DataObject.CDoubleBinInput));
            if (cListDoubleBinaryInputs.Count > 0)
            {
                swCodeWriter.WriteLine("(* ###################### DoubleBinaryInputs #######################*)");
            }
            foreach (ICodeInterface cProp in cListDoubleBinaryInputs)
            {
                cProp.Generate_ProgrammCode(swCodeWriter);
            }

            swCodeWriter.WriteLine("");

            List<IBaseConfElement> cListBinaryOutputs = Cglobal.DNP3Project.GetElementsByType(typeof(global::DNP3Konfigurator.Data.DNP3.DataObject.CBinaryOutput));
            if (cListBinaryOutputs.Count > 0)
            {
                swCodeWriter.WriteLine("(* ###################### BinaryOutputs #######################*)");
            }
            foreach (ICodeInterface cProp in cListBinaryOutputs)
            {
                cProp.Generate_ProgrammCode(swCodeWriter);
            }

            swCodeWriter.WriteLine("");

            List<IBaseConfElement> cListAnalogInputs = Cglobal.DNP3Project.GetElementsByType(typeof(global::DNP3Konfigurator.Data.DNP3.DataObject.CAnalogInput));
            if (cListAnalogInputs.Count > 0)
            {
                swCodeWriter.WriteLine("(* ###################### AnalogInputs #######################*)");
            }
            foreach (ICodeInterface cProp in cListAnalogInputs)
            {
                cProp.Generate_ProgrammCode(swCodeWriter);
            }

            swCodeWriter.WriteLine("");

            List<IBaseConfElement> cListAnalogOutputs = Cglobal.DNP3Project.GetElementsByType(typeof(global::DNP3Konfigurator.Data.DNP3.DataObject.CAnalogOutput));
            if (cListAnalogOutputs.Count > 0)
            {
                swCodeWriter.WriteLine("(* ###################### AnalogOutputs #######################*)");
            }
            foreach (ICodeInterface cProp in cListAnalogOutputs)
            {
                cProp.Generate_ProgrammCode(swCodeWriter);
            }

            swCodeWriter.WriteLine("");

            List<IBaseConfElement> cListCounter = Cglobal.DNP3Project.GetElementsByType(typeof(global::DNP3Konfigurator.Data.DNP3.DataObject.CCounter));
            if (cListCounter.Count > 0)
            {
                swCodeWriter.WriteLine("(* ######################### Counter ##########################*)");
            }
            foreach (ICodeInterface cProp in cListCounter)
            {
                cProp.Generate_ProgrammCode(swCodeWriter);
            }

            // When SecAuth is "1", every statistic block aGr121[0..C_DNP3_AUTH_STATISTIC_OBJ] is
            // called each cycle, followed by the security timer program. The loop bounds match the
            // array declared under the same test in Generate_Declaration.
            if (Cglobal.DNP3Project.GetConfiguration().GetPropertyValueByName("SecAuth") == "1")
            {
                swCodeWriter.WriteLine("(* #################### SecurityStatistic #####################*)");
                swCodeWriter.WriteLine("FOR iIx := 0 TO C_DNP3_AUTH_STATISTIC_OBJ DO");
                swCodeWriter.WriteLine("\taGr121[iIx]();");
                swCodeWriter.WriteLine("END_FOR");

                swCodeWriter.WriteLine("prgDNP3_SecAuth_Timer();");
            }

            swCodeWriter.WriteLine("");
            // This line runs only in cycles that passed the enable check, so clearing xInit here
            // is what ends the first-cycle block after Init has run once.
            swCodeWriter.WriteLine("xInit := FALSE;");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("END_PROGRAM");
            swCodeWriter.WriteLine("");

            // The Init action is written directly after END_PROGRAM. The 'Init();' call in the
            // generated body therefore refers to this action of prgDNP3_Main.
            Generate_ProgrammCode_Init(swCodeWriter);
        }

        /// <summary>
        /// Generates the code for the init
        /// </summary>
        /// <param name="swCodeWriter">The stream where the code should be written.</param>
        private void Generate_ProgrammCode_Init(StreamWriter swCodeWriter)
        {
            // The root configuration is the first element whose IDParent is Guid.Empty.
            // FirstOrDefault returns null when there is none, and the dereferences below would
            // then throw NullReferenceException, so a root element is a precondition of this
            // method.
            IBaseConfElement cRootConfig = Cglobal.DNP3Project.Where(x => x.IDParent == Guid.Empty).FirstOrDefault();
            List<CServerEthernet> cEthernetList = Cglobal.DNP3Project.GetElementsByType(typeof(CServerEthernet)).Cast<CServerEthernet>().ToList();
            List<CServerSerial> cSerialList = Cglobal.DNP3Project.GetElementsByType(typeof(CServerSerial)).Cast<CServerSerial>().ToList();
            List<IBaseConfElement> cListBinaryInputs = Cglobal.DNP3Project.GetElementsByType(typeof(global::DNP3Konfigurator.Data.DNP3.DataObject.CBinaryInput));
            List<IBaseConfElement> cListDoubleBinaryInputs = Cglobal.DNP3Project.GetElementsByType(typeof(global::DNP3Konfigurator.Data.DNP3.DataObject.CDoubleBinInput));
            List<IBaseConfElement> cListBinaryOutputs = Cglobal.DNP3Project.GetElementsByType(typeof(global::DNP3Konfigurator.Data.DNP3.DataObject.CBinaryOutput));
            List<IBaseConfElement> cListAnalogInputs = Cglobal.DNP3Project.GetElementsByType(typeof(global::DNP3Konfigurator.Data.DNP3.DataObject.CAnalogInput));
            List<IBaseConfElement> cListAnalogOutputs = Cglobal.DNP3Project.GetElementsByType(typeof(global::DNP3Konfigurator.Data.DNP3.DataObject.CAnalogOutput));
            List<IBaseConfElement> cListCounter = Cglobal.DNP3Project.GetElementsByType(typeof(global::DNP3Konfigurator.Data.DNP3.DataObject.CCounter));
            // The "0" defaults keep these strings valid for Convert.ToInt32 and for the attribute
            // lines when a group has no objects.
            string sMaxBinIndex = "0";
            string sMaxDBinIndex = "0";
            string sMaxBinOutputIdx = "0";
            string sMaxAnaInput = "0";
            string sMaxAnaIOutput = "0";
            string sMaxCounterIdx = "0";

            // Each maximum is the Index of the last element in list order. When a list is empty,
            // LastOrDefault gives null, so the "0" default stays.
            IObject cSearchObject = cListBinaryInputs.LastOrDefault() as IObject;
            IObject cSearchObject2 = cListDoubleBinaryInputs.LastOrDefault() as IObject;
            IObject cSearchObject3 = cListBinaryOutputs.LastOrDefault() as IObject;
            IObject cSearchObject4 = cListAnalogInputs.LastOrDefault() as IObject;
            IObject cSearchObject5 = cListAnalogOutputs.LastOrDefault() as IObject;
            IObject cSearchObject6 = cListCounter.LastOrDefault() as IObject;

            if (cSearchObject != null)
            {
                // Only the binary-input maximum is offset: a last binary input with Index 2 yields
                // "9". The point count written later multiplies the binary-input count by 8, so
                // three binary inputs report 24 points.
                sMaxBinIndex = ((cSearchObject.Index + 7)).ToString();
            }
            if (cSearchObject2 != null)
            {
                sMaxDBinIndex = ((cSearchObject2.Index)).ToString();
            }
            if (cSearchObject3 != null)
            {
                sMaxBinOutputIdx = ((cSearchObject3.Index)).ToString();
            }
            if (cSearchObject4 != null)
            {
                sMaxAnaInput = ((cSearchObject4.Index)).ToString();
            }
            if (cSearchObject5 != null)
            {
                sMaxAnaIOutput = ((cSearchObject5.Index)).ToString();
            }
            if (cSearchObject6 != null)
            {
                sMaxCounterIdx = ((cSearchObject6.Index)).ToString();
            }

            // The flag becomes TRUE as soon as any of the six maxima exceeds 255. A last analog
            // input with Index 300 sets it, and so does a last binary input with Index 249,
            // because the +7 offset makes 256. sMaxDBinIndex is used only in this test; the
            // double-bit attribute lines further down are written as fixed values.
            bool bDA_NumsOfAnaOxOver255 = Convert.ToInt32(sMaxBinIndex) > 255 ||
                                          Convert.ToInt32(sMaxDBinIndex) > 255 ||
                                          Convert.ToInt32(sMaxBinOutputIdx) > 255 ||
                                          Convert.ToInt32(sMaxAnaInput) > 255 ||
                                          Convert.ToInt32(sMaxAnaIOutput) > 255 ||
                                          Convert.ToInt32(sMaxCounterIdx) > 255;



            swCodeWriter.WriteLine("ACTION\tInit:");

            // bool.ToString() gives "True" or "False", and ToUpper turns that into the TRUE/FALSE
            // literals of structured text; every flag below uses the same idiom. TimeSync is
            // inserted unchanged as the time period.
            swCodeWriter.WriteLine("gfbDNP3_Clock.Init(tNeedTimePeriod := " + cRootConfig.GetPropertyValueByName("TimeSync") + ", xSetRTC := " + (cRootConfig.GetPropertyValueByName("SetTimeToRTC") == "1").ToString().ToUpper() + ");");

            swCodeWriter.WriteLine("");

            #region Unsolicited Mode Serial Channel
            // Serial servers take links 1..n in list order, the same numbering as their Index in
            // the program body. The counter is left at n + 1, where the Ethernet clients start.
            int iCurrentGenConnNum = 1;
            if (cSerialList.Count > 0)
            {
                swCodeWriter.WriteLine("(* ####################################### Unsolicited Response Serial ###################################### *)");
                foreach (var serServer in cSerialList)
                {
                    SetUNS_ModeForSerialClient(iCurrentGenConnNum, serServer, swCodeWriter);
                    iCurrentGenConnNum++;
                }
            }
            

            #endregion Unsolicited Mode Serial Channel

            swCodeWriter.WriteLine(string.Empty);

            #region Unsolicited Mode Ethernet Channel
            // Only the first Ethernet server is consulted. Its ClientConnections value sets the
            // client count, and SetUNS_ModeForEthernetClient reads every per-client property from
            // element 0 of the list.
            if (cEthernetList.Count > 0)
            {
                swCodeWriter.WriteLine("(* ###################################### Unsolicited Response Ethernet #################################### *)");

                // The loop runs ClientConnections + 1 times, the same count as the link pointers
                // in the program body. With one serial server (counter at 2) and ClientConnections
                // = 2, iClient 0..2 writes links 2, 3 and 4 for clients 1, 2 and 3.
                int iMax = Convert.ToInt32(cEthernetList[0].GetPropertyValueByName("ClientConnections"));
                for (int iClient = 0; iClient <= iMax; iClient++)
                {
                    SetUNS_ModeForEthernetClient(iCurrentGenConnNum + iClient, iClient + 1, cEthernetList, swCodeWriter);
                }
            }

            #endregion Unsolicited Mode Ethernet Channel

            swCodeWriter.WriteLine(string.Empty);

            swCodeWriter.WriteLine("(* Set the default variation of all objects *)");

            // List of application layer
            IBaseConfElement xNode = Cglobal.DNP3Project.Find(x => x.GetType() == typeof(CApplLayer));
            // Get the subnodes
            if (xNode != null)
            {
                // Each child of the application-layer node writes its own lines here. The node is
                // found by exact type, so this section stays empty when the project has no
                // CApplLayer element.
                List<IBaseConfElement> lstChilds = Cglobal.DNP3Project.GetSubBaseNodes(xNode.ID);

                foreach (ICodeInterface cProp in lstChilds)
                {
                    cProp.Generate_ProgrammCode(swCodeWriter);
                }

                if (Cglobal.DNP3Project.GetConfiguration().GetPropertyValueByName("SecAuth") == "1")
                {
                    // The Gr122 default variation is written only inside this branch, so it also
                    // needs a CApplLayer element, and not only SecAuth set to "1".
                    swCodeWriter.WriteLine("gtyDNP3_AppPara.byDfltVrn_Gr122 := " + Cglobal.DNP3Project.GetConfiguration().GetPropertyValueByName("StatisticVariationEvent") + ";");
                }
            }

            swCodeWriter.WriteLine("");

            swCodeWriter.WriteLine("(* Initialize parameters *)");
            swCodeWriter.WriteLine("gtyDNP3_AppPara.xInfObjAdrGT255Used := " + (bDA_NumsOfAnaOxOver255).ToString().ToUpper() + ";   (* TRUE, if one or more object adresses > 255 *)");
            // Root properties go into the text unchanged, so each must already be in a form the
            // target variable accepts. Only Level2Conform is converted to TRUE/FALSE, by comparing
            // it with "1". Mixed control requests are always reported as unsupported.
            swCodeWriter.WriteLine("gtyDNP3_AppPara.xLevel_II_Restriction := " + (cRootConfig.GetPropertyValueByName("Level2Conform").ToString() == "1").ToString().ToUpper() + ";  (* TRUE, DNP3 stack supports only level 2 functionality *)");
            swCodeWriter.WriteLine("gtyDNP3_AppPara.iMaxNumsOfCntrPerReq := " + cRootConfig.GetPropertyValueByName("AppLayer_MaxNumObjects").ToString() + ";  (* Maximum number of objects allowed in a single control request *)");
            swCodeWriter.WriteLine("gtyDNP3_AppPara.iMaxSizeOfTxAppFraqment := " + cRootConfig.GetPropertyValueByName("AppLayer_TxMaxFragment").ToString() + "; (* Maximum number of octets Transmitted In An Application Layer Fragment other than File Transfer *)");
            swCodeWriter.WriteLine("gtyDNP3_AppPara.xSupportOfMixCntrReq := FALSE;       (* Supports mixing object groups (AOBs, CROBs, and Data Sets) in the same control request *)");
            swCodeWriter.WriteLine("gtyDNP3_AppPara.tSelOperTimeout := " + cRootConfig.GetPropertyValueByName("SelOperTimeout").ToString() + ";       (* Timeout-control between Select- and Operate request  *)");
            swCodeWriter.WriteLine("gtyDNP3_AppPara.tAppConfirmTimeout := " + cRootConfig.GetPropertyValueByName("ConfirmTimeout").ToString() + ";       (* 1.7.1 Timeout Waiting for Application Confirm of Solicited Response Message (ms)  *)");
            swCodeWriter.WriteLine("gtyDNP3_AppPara.tDefaultCntrTime := " + cRootConfig.GetPropertyValueByName("DefaultCntrTime").ToString() + ";       (* Default execution time of operations, if the master transferred time = 0  *)");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* ##########################################################################################################*)");

            // This Init call is one statement spread over many lines. Every attribute line ends
            // with a comma except the last, which closes the parenthesis, so adding or removing a
            // line has to keep that pattern.
            swCodeWriter.WriteLine("gfbDNP3_InfObjList000.Init(\t                                \t\t\t\t(* 216: UINT, <R > Max number of binary outputs per request => gtyDNP3_AppPara.iMaxNumsOfCntrPerReq  *)");
            // TimeSpan.Milliseconds is only the millisecond component (0 to 999), not the total
            // time. A TaskTime that converts to 10 ms gives 10 here and 50 for the duration
            // accuracy on the next line; 1.5 s would give 500 and 2500.
            swCodeWriter.WriteLine("                            uDA_LocalTimeAccuracy\t\t:= " + Cglobal.ElreViaTime_To_TimeSpan(cRootConfig.GetPropertyValueByName("TaskTime")).Milliseconds.ToString() + ",\t\t\t\t(* 217: UINT, <R > Local timing accuracy *)");
            swCodeWriter.WriteLine("                            uDA_DurationTimeAccuracy\t:= " + (Cglobal.ElreViaTime_To_TimeSpan(cRootConfig.GetPropertyValueByName("TaskTime")).Milliseconds * 5).ToString() + ",\t\t\t\t(* 218: UINT, <R > Duration of timing accuracy *)");
            // The event support flags follow the object counts: any analog output makes the
            // analog-output event flag TRUE, and the counter count drives both the frozen-counter
            // flag and the counter-event flag. The frozen-counter-event, frozen-analog-input and
            // double-bit lines are constants.
            swCodeWriter.WriteLine("                            xDA_SupportOfAnaO_EV\t\t:= " + (cListAnalogOutputs.Count > 0).ToString().ToUpper() + ",\t\t\t(* 219: INT,  <R > Support for analog output events *)");
            swCodeWriter.WriteLine("                            uDA_MaxAnaO_Index\t\t\t:= " + sMaxAnaIOutput + ",\t\t\t\t(* 220: UINT, <R > Max analog output index *)");
            swCodeWriter.WriteLine("                            uDA_NumsOfAnaO\t\t\t\t:= " + cListAnalogOutputs.Count.ToString() + ",\t\t\t\t(* 221: UINT, <R > Number of analog outputs *)");
            swCodeWriter.WriteLine("                            xDA_SupportOfBinO_EV\t\t:= " + (cListBinaryOutputs.Count > 0).ToString().ToUpper() + ",\t\t\t(* 222: INT,  <R > Support for binary output events *)");
            swCodeWriter.WriteLine("                            uDA_MaxBinO_Index\t\t\t:= " + sMaxBinOutputIdx + ",\t\t\t\t(* 223: UINT, <R > Max binary output index *)");
            swCodeWriter.WriteLine("                            uDA_NumsOfBinO\t\t\t\t:= " + cListBinaryOutputs.Count.ToString() + ",\t\t\t\t(* 224: UINT, <R > Number of binary outputs *)");
            swCodeWriter.WriteLine("                            xDA_SupportOfFCnt_EV\t\t:= FALSE,\t\t\t(* 225: INT,  <R > Support for frozen counter events *)");
            swCodeWriter.WriteLine("                            xDA_SupportOfFCnt\t\t\t:= " + (cListCounter.Count > 0).ToString().ToUpper() + ",\t\t\t(* 226: INT,  <R > Support for frozen counters *)");
            swCodeWriter.WriteLine("                            xDA_SupportOfCnt_EV\t\t\t:= " + (cListCounter.Count > 0).ToString().ToUpper() + ",\t\t\t(* 227: INT,  <R > Support for counter events *)");
            swCodeWriter.WriteLine("                            uDA_MaxCnt_Index\t\t\t:= " + sMaxCounterIdx + ",\t\t\t\t(* 228: UINT, <R > Max counter index *)");
            swCodeWriter.WriteLine("                            uDA_NumsOfCnt\t\t\t\t:= " + cListCounter.Count.ToString() + ",\t\t\t\t(* 229: UINT, <R > Number of counter points *)");
            swCodeWriter.WriteLine("                            xDA_SupportOfFAnaI\t\t\t:= FALSE,\t\t\t(* 230: INT,  <R > Support for frozen analog inputs *)");
            swCodeWriter.WriteLine("                            xDA_SupportOfAnaI_EV\t\t:= " + (cListAnalogInputs.Count > 0).ToString().ToUpper() + ",\t\t\t(* 231: INT,  <R > Support for analog input events *)");
            swCodeWriter.WriteLine("                            uDA_MaxAnaI_Index\t\t\t:= " + sMaxAnaInput + ",\t\t\t\t(* 232: UINT, <R > Maximum analog input index *)");
            swCodeWriter.WriteLine("                            uDA_NumsOfAnaI\t\t\t\t:= " + cListAnalogInputs.Count.ToString() + ",\t\t\t\t(* 233: UINT, <R > Number of analog input points *)");
            swCodeWriter.WriteLine("                            xDA_SupportOfDBinI_EV\t\t:= FALSE,\t\t\t(* 234: INT,  <R > Support for double-bit binary input events *)");
            swCodeWriter.WriteLine("                            uDA_MaxDBinI_Index\t\t\t:= 0,\t\t\t\t(* 235: UINT, <R > Maximum double-bit binary input index *)");
            swCodeWriter.WriteLine("                            uDA_NumsOfDBinI\t\t\t\t:= 0,\t\t \t\t(* 236: UINT, <R > Number of double-bit binary input points *)");
            swCodeWriter.WriteLine("                            xDA_SupportOfBinI_EV\t\t:= " + (cListBinaryInputs.Count > 0).ToString().ToUpper() + ",\t \t\t(* 237: INT,  <R > Support for binary input events *)");
            swCodeWriter.WriteLine("                            uDA_MaxBinI_Index\t\t\t:= " + sMaxBinIndex + ",\t\t \t\t(* 238: UINT, <R > Max binary input index *)");
            swCodeWriter.WriteLine("                            uDA_NumsOfBinI\t\t\t\t:= " + (cListBinaryInputs.Count * 8).ToString() + ",\t\t \t\t(* 239: UINT, <R > Number of binary input points *)");
            swCodeWriter.WriteLine("                            uDA_MaxTransmitFragSize\t\t:= 249,\t\t \t\t(* 240: UINT, <RW> Max transmit fragment size  *)");
            swCodeWriter.WriteLine("                            uDA_MaxReceiveFragSize\t\t:= 249, \t\t\t(* 241: UINT, <R > Max receive fragment size *)");
            // These root properties are placed between single quotes unchanged, so a value that
            // itself contains a single quote ends the string literal early in the generated text.
            swCodeWriter.WriteLine("                            sDA_DeviceManuSoftVers\t\t:= '" + cRootConfig.GetPropertyValueByName("SoftwareVersion") + "', \t(* 242: VSTR, <R > Device manufacturer’s software version *)");
            swCodeWriter.WriteLine("                            sDA_DeviceManuHardVers\t\t:= '" + cRootConfig.GetPropertyValueByName("HardwareVersion") + "', \t(* 243: VSTR, <R > Device manufacturer’s hardware version *)");
            swCodeWriter.WriteLine("                            (* 244: NULL, <  > *)");
            swCodeWriter.WriteLine("                            sDA_UserAssignedLocName\t\t:= '" + cRootConfig.GetPropertyValueByName("UserLocationName") + "',\t(* 245: VSTR, <RW> User-assigned location name *)");
            swCodeWriter.WriteLine("                            sDA_UserAssignedID_Num\t\t:= '" + cRootConfig.GetPropertyValueByName("UserID") + "',\t\t\t(* 246: VSTR, <RW> User assigned ID code/number *)");
            swCodeWriter.WriteLine("                            sDA_UserAssignedDevName\t\t:= '" + cRootConfig.GetPropertyValueByName("UserOutstationName") + "',\t(* 247: VSTR, <RW> User-assigned device name *)");
            swCodeWriter.WriteLine("                            sDA_DeviceSerialNum\t\t\t:= '" + cRootConfig.GetPropertyValueByName("DeviceSerialNum") + "',\t(* 248: VSTR, <R > Device serial number *)");
            swCodeWriter.WriteLine("                            sDA_DeviceDnp3SubSet\t\t:= '2:2009',\t\t(* 249: VSTR, <R > DNP3 subset and conformance *)");
            swCodeWriter.WriteLine("                            sDA_DeviceManuProdName\t\t:= 'Exemplar DNP3-LIB',\t(* 250: VSTR, <R > Device manufacturer’s product name and model *)");
            swCodeWriter.WriteLine("                            (* 251: NULL, <  > *)");
            swCodeWriter.WriteLine("                            sDA_DeviceManuName\t\t\t:= 'Exemplar Automation Ltd'); (* 252: VSTR, <R > Device manufacturer’s name *)");

            // Unlike the program body, the security parts of the Init action require SecAuth to be
            // "1" and the property to be visible. The same test guards the statistic registration
            // near the end of the action.
            CProperty cPropSecAuth = Cglobal.DNP3Project.GetConfiguration().GetPropertyByName("SecAuth");
            if (cPropSecAuth.Value.Value == "1" && cPropSecAuth.IsVisible)
            {

                CConfiguration conf = new CConfiguration();
                conf = Cglobal.DNP3Project.GetConfiguration();

                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("(* ######################################### Secure Authentication ################################################ *)");
                swCodeWriter.WriteLine("gtySecOptions.xSecureAuth := " + (conf.GetPropertyValueByName("SecAuth") == "1").ToString().ToUpper() + ";");
                swCodeWriter.WriteLine("gtySecOptions.xUseAggrMode := " + (conf.GetPropertyValueByName("SupportAggrMode") == "1").ToString().ToUpper() + ";");
                swCodeWriter.WriteLine("gtySecOptions.xUseErrorMsg := " + (conf.GetPropertyValueByName("SupportErrorMsg") == "1").ToString().ToUpper() + ";");
                swCodeWriter.WriteLine("gtySecOptions.byVariantion := " + conf.GetPropertyValueByName("SecAuthVar") + ";");
                swCodeWriter.WriteLine("gtySecOptions.byKeyWrapAlgorithm := " + conf.GetPropertyValueByName("SecAuthKeyWrap") + ";");
                swCodeWriter.WriteLine("gtySecOptions.byMACAlgorithm := " + conf.GetPropertyValueByName("SecAuthMac") + ";");
                swCodeWriter.WriteLine("gtySecOptions.tyConfThresholds.tRepTimeOut := " + conf.GetPropertyValueByName("ReplyTimeout") + ";");

                swCodeWriter.WriteLine("");
                // SecThreshold and SecUser write their parts after the option assignments and
                // before fDNP3_InitSecPara. That call receives the key-wrap algorithm just
                // assigned to gtySecOptions.
                conf.SecThreshold(swCodeWriter);
                swCodeWriter.WriteLine("");
                conf.SecUser(swCodeWriter);

                swCodeWriter.WriteLine("fDNP3_InitSecPara(gtySecOptions.byKeyWrapAlgorithm);");
                swCodeWriter.WriteLine("");
            }

            #region Object code

            // Each group's information-object list is initialized and then given the address of
            // every element of the matching array from Generate_Declaration, with a loop bound of
            // Count - 1, the array's upper bound. Example: four counters give FOR iIx := 0 TO 3
            // over aGr020. An empty group writes nothing, just as its array is not declared.
            swCodeWriter.WriteLine("(* Initialize all objects *)");

            if (cListBinaryInputs.Count > 0)
            {
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("(* ########################################### Binary Input ################################################## *)");
                swCodeWriter.WriteLine("gfbDNP3_InfObjList001.Init();");
                swCodeWriter.WriteLine("FOR iIx := 0 TO " + (cListBinaryInputs.Count - 1).ToString() + " DO");
                swCodeWriter.WriteLine("\tgfbDNP3_InfObjList001.AddFB(pVoid := ADR(aGr001[iIx]));");
                swCodeWriter.WriteLine("END_FOR");
            }

            if (cListDoubleBinaryInputs.Count > 0)
            {
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("(* ########################################### Double Binary Input ################################################## *)");
                swCodeWriter.WriteLine("gfbDNP3_InfObjList003.Init();");
                swCodeWriter.WriteLine("FOR iIx := 0 TO " + (cListDoubleBinaryInputs.Count - 1).ToString() + " DO");
                swCodeWriter.WriteLine("\tgfbDNP3_InfObjList003.AddFB(pVoid := ADR(aGr003[iIx]));");
                swCodeWriter.WriteLine("END_FOR");
            }


            if (cListBinaryOutputs.Count > 0)
            {
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("(* ########################################### Binary Output ################################################# *)");
                swCodeWriter.WriteLine("gfbDNP3_InfObjList010.Init();");
                swCodeWriter.WriteLine("FOR iIx := 0 TO " + (cListBinaryOutputs.Count - 1).ToString() + " DO");
                swCodeWriter.WriteLine("\tgfbDNP3_InfObjList010.AddFB(pVoid := ADR(aGr010[iIx]));");
                swCodeWriter.WriteLine("END_FOR");
            }

            if (cListCounter.Count > 0)
            {
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("(* ########################################### Counter ################################################# *)");
                swCodeWriter.WriteLine("gfbDNP3_InfObjList020.Init();");
                swCodeWriter.WriteLine("FOR iIx := 0 TO " + (cListCounter.Count - 1).ToString() + " DO");
                swCodeWriter.WriteLine("\tgfbDNP3_InfObjList020.AddFB(pVoid := ADR(aGr020[iIx]));");
                swCodeWriter.WriteLine("END_FOR");
            }

            if (cListAnalogInputs.Count > 0)
            {
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("(* ########################################### Analog Input ################################################## *)");
                swCodeWriter.WriteLine("gfbDNP3_InfObjList030.Init();");
                swCodeWriter.WriteLine("FOR iIx := 0 TO " + (cListAnalogInputs.Count - 1).ToString() + " DO");
                swCodeWriter.WriteLine("\tgfbDNP3_InfObjList030.AddFB(pVoid := ADR(aGr030[iIx]));");
                swCodeWriter.WriteLine("END_FOR");
            }

            if (cListAnalogOutputs.Count > 0)
            {
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("(* ########################################### Analog Output ################################################# *)");
                swCodeWriter.WriteLine("gfbDNP3_InfObjList040.Init();");
                swCodeWriter.WriteLine("FOR iIx := 0 TO " + (cListAnalogOutputs.Count - 1).ToString() + " DO");
                swCodeWriter.WriteLine("\tgfbDNP3_InfObjList040.AddFB(pVoid := ADR(aGr040[iIx]));");
                swCodeWriter.WriteLine("END_FOR");
            }

            if (cPropSecAuth.Value.Value == "1" && cPropSecAuth.IsVisible)
            {
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("(*  ######################################### Security Statistic ############################################## *)");
                swCodeWriter.WriteLine("gfbDNP3_InfObjList121.Init();");
                swCodeWriter.WriteLine("FOR iIx := 0 TO C_DNP3_AUTH_STATISTIC_OBJ DO");
                // Before a statistic block is added to list 121, it gets its class, which
                // GetDNP3EnumClass derives from the Statistic_Event property, and its loop index
                // converted to WORD.
                swCodeWriter.WriteLine("\tfDNP3_SetIdent(byClass := " + Cglobal.GetDNP3EnumClass(Cglobal.DNP3Project.GetConfiguration().GetPropertyValueByName("Statistic_Event")) + ", wIx := INT_TO_WORD(iIx), fbGr121 := aGr121[iIx]);");
                swCodeWriter.WriteLine("\tgfbDNP3_InfObjList121.AddFB(pVoid := ADR(aGr121[iIx]));");
                swCodeWriter.WriteLine("END_FOR");
            }
            #endregion Object code

            // END_ACTION closes Init, and the program object with it. GenerateCode next calls
            // Generate_GetLocal_IP.
            swCodeWriter.WriteLine("END_ACTION");
            swCodeWriter.WriteLine("");
        }

        #region Sonstige
        /// <summary>
        /// Generates the global variable list.
        /// </summary>
        /// <param name="swCodeWriter">The stream where the code should be written.</param>
        private void Generate_GVL(StreamWriter swCodeWriter)
        {
            // These defaults apply when there is no Ethernet server or its first client does not
            // use protocol "2": TLS off, fixed certificate and key paths, and the DER file type.
            // All four constants are written in every case.
            string C_DNP3_SSL_ENABLE = "FALSE";

            string C_DNP3_VERIFYLOCATION = "/etc/certificates/3S_CA.cer";
            string C_DNP3_PRIVATEKEY = "/etc/certificates/keys/3S_CA.der";
            string C_DNP3_CERTIFICATE = "/etc/certificates/Default.cer";
            string eSSL_FType = "SSL_eFileType_DER";



            IBaseConfElement cRootConfig = Cglobal.DNP3Project.Where(x => x.IDParent == Guid.Empty).FirstOrDefault();
            // Only the first element of exact type CServerEthernet is used; it alone sets the
            // Ethernet client count and the TLS settings.
            CServerEthernet detectedServerEthernet = (CServerEthernet)Cglobal.DNP3Project.Find(x => x.GetType() == typeof(CServerEthernet));
            int iCurrentGenConnCount = 0;

            if (detectedServerEthernet != null)
            {
                // The count is one more than ClientConnections, as in the program body's link
                // loop: ClientConnections = 3 gives C_DNP3_NUMS_OF_ETH_CLIENTS = 4.
                // Convert.ToInt16 limits the property to the Int16 range and throws
                // OverflowException above 32767.
                iCurrentGenConnCount += 1 + Convert.ToInt16(detectedServerEthernet.GetPropertyValueByName("ClientConnections"));
                if (detectedServerEthernet.GetPropertyValueByName("Client1_NetworkProtocol") == "2") //tcp with TLS
                {
                    C_DNP3_SSL_ENABLE = "TRUE";
                    C_DNP3_VERIFYLOCATION = "/etc/certificates/" + detectedServerEthernet.GetPropertyValueByName("TLSVerificationFile");
                    C_DNP3_PRIVATEKEY = "/etc/certificates/keys/" + detectedServerEthernet.GetPropertyValueByName("TLSPrivateKeyFile");
                    C_DNP3_CERTIFICATE = "/etc/certificates/" + detectedServerEthernet.GetPropertyValueByName("TLSCertificateFile");
                    // TLSFiletype "1" selects PEM, and any other value falls back to DER. The
                    // configured file names are appended to the fixed directory prefixes as they
                    // are.
                    eSSL_FType = (detectedServerEthernet.GetPropertyValueByName("TLSFiletype") == "1") ? "SSL_eFileType_PEM" : "SSL_eFileType_DER";
                }
            }

            int iRetainBufferSize = Convert.ToInt32(Math.Ceiling(((Convert.ToDouble(cRootConfig.GetPropertyValueByName("EventBufferSize")) * 18) + 1024) / 2046));


            swCodeWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            swCodeWriter.WriteLine("(* @GLOBAL_VARIABLE_LIST := 'DNP3 Generated GlobaleVars' *)");
            swCodeWriter.WriteLine("(* @PATH := '' *)");
            // DateTime.Now makes this header line differ in every generated file, even when the
            // project is unchanged.
            swCodeWriter.WriteLine("(* Generated on: " + DateTime.Now.ToString() + " *)");
            swCodeWriter.WriteLine("(* DNP3 configurator version: 1.9.5 - 2017-10-30 *)");
            swCodeWriter.WriteLine("VAR_GLOBAL CONSTANT");
            swCodeWriter.WriteLine("\tC_DNP3_NUMS_OF_CONNECTIONS\t\t\t\t: INT := " + Cglobal.GetConnectorCount().ToString() + "; (* Count of connections (Ethernet + Serial) *)");
            swCodeWriter.WriteLine("\tC_DNP3_EVENTS_PRO_CLIENT\t\t\t\t: INT := " + cRootConfig.GetPropertyValueByName("EventBufferSize") + "; (* Count of events per connectin *)");
            swCodeWriter.WriteLine("\tC_DNP3_NUMS_OF_ETH_CLIENTS\t\t\t\t: INT := " + iCurrentGenConnCount.ToString() + "; (* Count of client connections (Ethernet only) *)");
            swCodeWriter.WriteLine("\tC_DNP3_REQU_APDU_SIZE\t\t\t\t    : INT := " + cRootConfig.GetPropertyValueByName("AppLayer_RxMaxFragment") + ";");
            swCodeWriter.WriteLine("\tC_DNP3_RESP_APDU_SIZE\t\t\t\t    : INT := " + cRootConfig.GetPropertyValueByName("AppLayer_TxMaxFragment") + ";");
            swCodeWriter.WriteLine("\tC_DNP3_RESP_APDU_NUMS\t\t\t\t    : INT := " + iRetainBufferSize.ToString() + ";");
            swCodeWriter.WriteLine("\tC_DNP3_TARGET\t\t\t\t            : eDNP3_Target  := " + Cglobal.GetTargetEnum() + ";");
            swCodeWriter.WriteLine("\t(* ==================== TLS Parameter ==================== *)");
            swCodeWriter.WriteLine("\tC_DNP3_VERIFYLOCATION\t\t            : STRING :=\t'" + C_DNP3_VERIFYLOCATION + "';");

            swCodeWriter.WriteLine("\tC_DNP3_PRIVATEKEY\t\t\t            : STRING := '" + C_DNP3_PRIVATEKEY + "';");
            swCodeWriter.WriteLine("\tC_DNP3_CERTIFICATE\t\t\t            : STRING :=\t'" + C_DNP3_CERTIFICATE + "';");

            swCodeWriter.WriteLine("\tC_DNP3_SSL_FILETYPE\t\t\t            : SSL_FileType := " + eSSL_FType + ";");

            
            CProperty cSecAuth = Cglobal.DNP3Project.GetConfiguration().GetPropertyByName("SecAuth");
            // The dummy WCRYPT_EVP_MAX_MD_SIZE constant is declared under exactly the test that
            // Generate_DummyFunctionSecAuth uses for its stubs, and the WCRYPTO_fHmac stub uses it
            // as an array bound, so the two tests have to stay alike. A SecAuth value other than
            // "0" or "1" gets neither.
            if (cSecAuth.Value.Value == "0" || (cSecAuth.Value.Value == "1" && !cSecAuth.IsVisible))
            {
                swCodeWriter.WriteLine("\tWCRYPT_EVP_MAX_MD_SIZE                  : BYTE := 255; (* Dummy because Secure Authentication is not used *)");
            }
            swCodeWriter.WriteLine("END_VAR");

            swCodeWriter.WriteLine("VAR_GLOBAL");
            swCodeWriter.WriteLine("\tgxDNP3_Enable\t\t\t\t            : BOOL := " + (cRootConfig.GetPropertyValueByName("Autostart") == "1").ToString().ToUpper() + ";");
            swCodeWriter.WriteLine("\tgxSSLEnable \t\t\t\t            : BOOL := " + C_DNP3_SSL_ENABLE + "; (* If TRUE, TCP-connection via TLS/SSL *)");
            swCodeWriter.WriteLine("\t(* Automatic generated variables *)");

            // Collects the auto-declared variable properties of every code-generating element.
            // CheckPropForGenVar removes duplicates by variable name, so a name shared by several
            // properties is declared once, with the type and retain flag of the first property
            // that added it.
            List<IBaseConfElement> conEntryList = Cglobal.DNP3Project.GetElementsByType(typeof(ICodeInterface)).Cast<IBaseConfElement>().ToList();
            List<CProperty> cListofCProps = new List<CProperty>();

            foreach (IBaseConfElement cEntry in conEntryList)
            {
                foreach (CProperty cProp in cEntry.Properties)
                {
                    CheckPropForGenVar(cProp, cListofCProps, cEntry);
                }
            }
            // Each collected property goes to exactly one section, chosen by its own Retain flag:
            // non-retain here, retain in VAR_GLOBAL RETAIN below. Each declaration is written as
            // 'name : Type;'.
            foreach (CProperty cProp in cListofCProps)
            {
                if (cProp.Value.Retain == false)
                {
                    swCodeWriter.WriteLine("\t" + cProp.Value.Value + "\t\t\t: " + cProp.Value.Type + ";");
                }
            }
            swCodeWriter.WriteLine("END_VAR");

            swCodeWriter.WriteLine("VAR_GLOBAL RETAIN");
            swCodeWriter.WriteLine("\t(* Automatic generated variables *)");
            foreach (CProperty cProp in cListofCProps)
            {
                if (cProp.Value.Retain == true)
                {
                    swCodeWriter.WriteLine("\t" + cProp.Value.Value + "\t\t\t: " + cProp.Value.Type + ";");
                }
            }
            swCodeWriter.WriteLine("END_VAR");

            // SaveProject serializes the current project, and its InnerXml is written inside a
            // structured-text comment so that it travels with the list. A '*)' inside the XML
            // would end that comment early.
            CxmlManager cXmlMan = new CxmlManager();
            XmlDocument cExportXML = cXmlMan.SaveProject();

            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* Beginn of CFG export please do not delete or change");
            swCodeWriter.Write(cExportXML.InnerXml);
            swCodeWriter.WriteLine("*)");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* @OBJECT_END := '" + C_GVL_NAME + "' *)");
            swCodeWriter.WriteLine("(* @CONNECTIONS := " + C_GVL_NAME);
            swCodeWriter.WriteLine("FILENAME : ''");
            swCodeWriter.WriteLine("FILETIME : 0");
            swCodeWriter.WriteLine("EXPORT : 0");
            swCodeWriter.WriteLine("NUMOFCONNECTIONS : 0");
            swCodeWriter.WriteLine("*)");
            swCodeWriter.WriteLine("");

            // The same XML is kept in ProjectXML for callers. It is set only when this method
            // runs, which happens only when GenerateCode found both a server and an object.
            ProjectXML = cExportXML.InnerXml;
        }

        /// <summary>
        /// Generates the libraries.
        /// </summary>
        /// <param name="swCodeWriter">The stream where the code should be written.</param>
        private void Generate_Libraries(StreamWriter swCodeWriter)
        {
            // The settings entry for the current target is found by eTarget, and its sTag decides
            // which libraries are referenced below.
            Cglobal.stcTargetSetting stcTargetSetting = Cglobal.ListOfTargetSettings.Find(x => x.eTarget == Cglobal.eCurrentTarget);

            List<CpropertyModel.CLibrary> lLibList = CpropertyModel.GetLibraries();
            foreach (CpropertyModel.CLibrary library in lLibList)
            {
                if (library.UsingDevice != null)
                {
                    // A library is written only when its UsingDevice list contains the target's
                    // tag exactly; libraries whose UsingDevice is null are skipped.
                    if (library.UsingDevice.Find(x => x == stcTargetSetting.sTag) != null)
                    {
                        // The two cryptographic libraries are left out only when SecAuth is
                        // exactly "0". With "1" they are referenced even when the property is
                        // hidden.
                        if (((library.Name == "OblerioLibCrypto_01.lib") || (library.Name == "OblerioLibCrypt.lib")) && (Cglobal.DNP3Project.GetConfiguration().GetPropertyValueByName("SecAuth") == "0"))
                        {
                            // Library unused
                        }
                        else
                        {
                            // Every library block uses the same fixed POU and GVL entries,
                            // whatever the library is.
                            swCodeWriter.WriteLine("LIBRARY");
                            swCodeWriter.WriteLine(library.Name);
                            swCodeWriter.WriteLine("(* @LIBRARYSYMFILEINFO := '0' *)");
                            swCodeWriter.WriteLine("NumOfPOUs: 1");
                            swCodeWriter.WriteLine("DNP3_Template: 2048");
                            swCodeWriter.WriteLine("NumOfGVLs: 1");
                            swCodeWriter.WriteLine("Globale_Variablen: 2048");
                            swCodeWriter.WriteLine("END_LIBRARY");
                            swCodeWriter.WriteLine("");
                        }
                    }
                } // else nothing
            }
        }

        /// <summary>
        /// Generates the tasks.
        /// </summary>
        /// <param name="swCodeWriter">The stream where the code should be written.</param>
        private void Generate_Tasks(StreamWriter swCodeWriter)
        {
            swCodeWriter.WriteLine("");

            swCodeWriter.WriteLine("RESOURCE");

            IBaseConfElement cRootConfig = Cglobal.DNP3Project.Where(x => x.IDParent == Guid.Empty).FirstOrDefault();

            // A single task runs prgDNP3_Main. TaskPrio and TaskTime are inserted unchanged, and
            // TaskTime is the same property the Init action converts for its timing-accuracy
            // attributes.
            swCodeWriter.WriteLine("TASK DNP3Task (PRIORITY := " + cRootConfig.GetPropertyValueByName("TaskPrio") + ", INTERVAL := " + cRootConfig.GetPropertyValueByName("TaskTime") + ");");
            swCodeWriter.WriteLine("prgDNP3_Main()");
            swCodeWriter.WriteLine("END_TASK");

            swCodeWriter.WriteLine("END_RESOURCE");
            swCodeWriter.WriteLine("");
        }

        /// <summary>
        /// Generates the code for the function 'GetLocal_IP'.
        /// </summary>
        /// <param name="swCodeWriter">The stream where the code should be written.</param>
        private void Generate_GetLocal_IP(StreamWriter swCodeWriter)
        {
            // Same lookup as in Generate_Libraries. The target of this entry decides which body
            // the generated program gets.
            Cglobal.stcTargetSetting stcTargetSetting = Cglobal.ListOfTargetSettings.Find(x => x.eTarget == Cglobal.eCurrentTarget);

            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            swCodeWriter.WriteLine("(* @PATH := '' *)");
            swCodeWriter.WriteLine("(* @OBJECTFLAGS := '0, 8' *)");
            swCodeWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
            swCodeWriter.WriteLine("PROGRAM prgDNP3_GetLocal_IP");
            swCodeWriter.WriteLine("VAR_INPUT");
            swCodeWriter.WriteLine("\txStart\t\t\t\t: BOOL;");
            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("VAR_OUTPUT");
            swCodeWriter.WriteLine("\txDone\t\t\t\t: BOOL;");
            swCodeWriter.WriteLine("\taIP\t\t\t\t\t: ARRAY[1..2] OF STRING(15);");
            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("VAR");
            // The config-tool instance and its state machine are generated only for the target
            // tested here. Every other target gets the short counter body in the else branch, and
            // aIP is never filled there.
            if (stcTargetSetting.eTarget == Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200)
            {
                swCodeWriter.WriteLine("\tfbConfigTool\t\t: configToolFB;");
            }
            swCodeWriter.WriteLine("\tiState\t\t\t\t: INT;");

            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)");

            if (stcTargetSetting.eTarget == Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200)
            {
                // Generated state machine: state 0 waits for xStart, clears aIP and picks the
                // first query by C_DNP3_TARGET, jumping straight to 100 for other targets. State 1
                // stores the first address in aIP[1] and prepares the second query, and state 2
                // stores aIP[2]. Any other state reports xDone and returns to 0 once xStart is
                // FALSE. A result is copied only when iConfigToolResult is 0.
                swCodeWriter.WriteLine("CASE (iState) OF");
                swCodeWriter.WriteLine("\t0:");
                swCodeWriter.WriteLine("\t\tIF (xStart) THEN");
                swCodeWriter.WriteLine("\t\t\tSysMemSet(ADR(aIP), 0, SIZEOF(aIP));");
                swCodeWriter.WriteLine("\t\t\tiState := 1;");

                swCodeWriter.WriteLine("\t\t\tCASE (C_DNP3_TARGET) OF");
                swCodeWriter.WriteLine("\t\t\t\tENUMDNP3_TARGET_IPC:");
                swCodeWriter.WriteLine("\t\t\t\t\tfbConfigTool.stCallString := 'get_actual_eth_config eth0 ip-address';");
                swCodeWriter.WriteLine("\t\t\t\tENUMDNP3_TARGET_PFC200:");
                swCodeWriter.WriteLine("\t\t\t\t\tfbConfigTool.stCallString := 'get_eth_config X1 ip-address';");
                swCodeWriter.WriteLine("\t\t\t\tELSE (* ENUMDNP3_TARGET_8xx, *)");
                swCodeWriter.WriteLine("\t\t\t\t\tiState := 100;");
                swCodeWriter.WriteLine("\t\t\tEND_CASE");

                swCodeWriter.WriteLine("\t\tEND_IF");
                swCodeWriter.WriteLine("");
                // The config tool is called with bEnable TRUE every cycle until bDone. It is then
                // called once with bEnable FALSE before the next call string is set and the state
                // advances.
                swCodeWriter.WriteLine("\t1:\t(* Eth0 auslesen *)");
                swCodeWriter.WriteLine("\t\tfbConfigTool(bEnable := TRUE);");
                swCodeWriter.WriteLine("\t\tIF (fbConfigTool.bDone) THEN");
                swCodeWriter.WriteLine("\t\t\tIF (fbConfigTool.iConfigToolResult = 0) THEN");
                swCodeWriter.WriteLine("\t\t\t\taIP[1] := fbConfigTool.stResultString;");
                swCodeWriter.WriteLine("\t\t\tEND_IF");
                swCodeWriter.WriteLine("\t\t\tfbConfigTool(bEnable:= FALSE);");
                swCodeWriter.WriteLine("\t\t\tCASE (C_DNP3_TARGET) OF");
                swCodeWriter.WriteLine("\t\t\t\tENUMDNP3_TARGET_IPC:");
                swCodeWriter.WriteLine("\t\t\t\t\tfbConfigTool.stCallString := 'get_actual_eth_config eth1 ip-address';");
                swCodeWriter.WriteLine("\t\t\t\tENUMDNP3_TARGET_PFC200:");
                swCodeWriter.WriteLine("\t\t\t\t\tfbConfigTool.stCallString := 'get_eth_config X2 ip-address';");
                swCodeWriter.WriteLine("\t\t\tEND_CASE");
                swCodeWriter.WriteLine("\t\t\tiState := iState + 1;");
                swCodeWriter.WriteLine("\t\tEND_IF");
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("\t2:\t(* Eth1 auslesen *)");
                swCodeWriter.WriteLine("\t\tfbConfigTool(bEnable:= TRUE);");
                swCodeWriter.WriteLine("\t\tIF (fbConfigTool.bDone) THEN");
                swCodeWriter.WriteLine("\t\t\tIF (fbConfigTool.iConfigToolResult = 0) THEN");
                swCodeWriter.WriteLine("\t\t\t\taIP[2] := fbConfigTool.stResultString;");
                swCodeWriter.WriteLine("\t\t\tEND_IF");
                swCodeWriter.WriteLine("\t\t\tfbConfigTool(bEnable:= FALSE);");
                swCodeWriter.WriteLine("\t\t\tiState := 100;");
                swCodeWriter.WriteLine("\t\tEND_IF");
                swCodeWriter.WriteLine("");
                // State 100, or any other unhandled value, keeps xDone TRUE until xStart drops.
                // After that, a new rising xStart starts the whole read again from state 0.
                swCodeWriter.WriteLine("\tELSE");
                swCodeWriter.WriteLine("\t\txDone := TRUE;");
                swCodeWriter.WriteLine("\t\tIF (xStart = FALSE) THEN");
                swCodeWriter.WriteLine("\t\t\tiState := 0;");
                swCodeWriter.WriteLine("\t\tEND_IF");
                swCodeWriter.WriteLine("END_CASE");
            }
            else
            {
                // SEL returns its second argument while xDone is FALSE and its third once xDone is
                // TRUE. Tracing from iState 0, calls one to three give iState 1, 2 and 3, and the
                // third call sets xDone TRUE; after that iState stays 3.
                swCodeWriter.WriteLine("iState := SEL(xDone, (iState + 1), 3);");
                swCodeWriter.WriteLine("xDone := (iState >= 3);");

            }
            swCodeWriter.WriteLine("END_PROGRAM");
        }

        /// <summary>
        /// Sets the unds mode for ethernet clients.
        /// </summary>
        /// <param name="iConnection">Number of Connection (1,2,3...nnn)</param>
        /// <param name="iCIx">Index of client (1,2,...24) (<connection1>)</param>
        /// <param name="lListEthernet">The list ethernet.</param>
        /// <param name="swCodeWriter">The stream where the code should be written</param>
        private void SetUNS_ModeForEthernetClient(int iConnection, int iCIx, List<CServerEthernet> lListEthernet, StreamWriter swCodeWriter)
        {
            // Per-client properties are named 'Client<n>_...', where n is the 1-based client
            // index, and all of them come from the first Ethernet server. Example: iCIx = 2 reads
            // Client2_Unsolicited. A mode of 0 or below writes nothing for that link.
            int iUnsMode = Convert.ToInt32(lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_Unsolicited"));

            if (iUnsMode > 0)
            {
                swCodeWriter.WriteLine("gafbDNP3_AppLink[" + iConnection + "].tyAppPara.byUNS_Mode := " + iUnsMode + ";(* Mode für Unsolicited responses, 0 = Disabled, 1 = Mode A, 2 = Mode B, 3 = Mode C, 4 = Mode D, 5 = Mode E *)");
            }
            else
            {
                return;
            }

            // The parameters written depend on the mode. Mode 1 sets confirm time, retries and
            // inhibit count; modes 2 and 4 set confirm time, retries and inhibit time; modes 3 and
            // 5 set inhibit time, inhibit count, confirm time and retries. Values above 5 write
            // only byUNS_Mode.
            switch (iUnsMode)
            {
                case 1:
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + iConnection + "].tyAppPara.xUNS_Supported := TRUE;     (* Unsolicited responses sind aus der Konfiguration freigegeben oder eben gesperrt *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + iConnection + "].tyAppPara.tUNS_ConfirmTime := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedTimeout") + ";        (* Zeit die auf die Konfiguration einer Unsolicited Response gewartet wird *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + iConnection + "].tyAppPara.iUNS_Retries := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedRetries") + ";      (* Anzahl der Wiederholungen die ein Unsolicited Response gesendet wird, wenn er nicht bestätigt wird *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + iConnection + "].tyAppPara.iUNS_InhibitCnt := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedHoldCount") + ";     (* Verzögerung-Counter für das Auslösen eines Unsolicited Respons *)");
                    break;

                case 2:
                case 4:

                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + iConnection + "].tyAppPara.xUNS_Supported := TRUE;     (* Unsolicited responses sind aus der Konfiguration freigegeben oder eben gesperrt *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + iConnection + "].tyAppPara.tUNS_ConfirmTime := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedTimeout") + ";        (* Zeit die auf die Konfiguration einer Unsolicited Response gewartet wird *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + iConnection + "].tyAppPara.iUNS_Retries := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedRetries") + ";        (* Anzahl der Wiederholungen die ein Unsolicited Response gesendet wird, wenn er nicht bestätigt wird *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + iConnection + "].tyAppPara.tUNS_InhibitTime := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedHoldTime") + ";       (* Verzögerung-Zeit für das Auslösen eines Unsolicited Response *)");
                    break;

                case 3:
                case 5:
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + iConnection + "].tyAppPara.xUNS_Supported := TRUE;     (* Unsolicited responses sind aus der Konfiguration freigegeben oder eben gesperrt *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + iConnection + "].tyAppPara.tUNS_InhibitTime := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedHoldTime") + ";       (* Verzögerung-Zeit für das Auslösen eines Unsolicited Response *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + iConnection + "].tyAppPara.iUNS_InhibitCnt := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedHoldCount") + ";       (* Verzögerung-Counter für das Auslösen eines Unsolicited Respons *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + iConnection + "].tyAppPara.tUNS_ConfirmTime := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedTimeout") + ";        (* Zeit die auf die Konfiguration einer Unsolicited Response gewartet wird *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + iConnection + "].tyAppPara.iUNS_Retries := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedRetries") + ";        (* Anzahl der Wiederholungen die ein Unsolicited Response gesendet wird, wenn er nicht bestätigt wird *)");
                    break;
                case 0: break;
            }
        }

        /// <summary>
        /// Sets the unds mode for serial clients.
        /// </summary>
        /// <param name="i">The number of the serial client.</param>
        /// <param name="cServer">The serial server.</param>
        /// <param name="swCodeWriter">The stream where the code should be written</param>
        private void SetUNS_ModeForSerialClient(int i, CServerSerial cServer, StreamWriter swCodeWriter)
        {
            // Same scheme as the Ethernet variant, but the properties are read from the serial
            // server itself, without a client prefix, and i is its link number counted from 1.
            int iUnsMode = Convert.ToInt32(cServer.GetPropertyValueByName("Unsolicited"));

            if (iUnsMode > 0)
            {
                swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.byUNS_Mode := " + iUnsMode + ";(* Mode für Unsolicited responses, 0 = Disabled, 1 = Mode A, 2 = Mode B, 3 = Mode C, 4 = Mode D, 5 = Mode E *)");
            }
            else
            {
                return;
            }

            switch (iUnsMode)
            {

                case 1:

                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.xUNS_Supported := TRUE;     (* Unsolicited responses sind aus der Konfiguration freigegeben oder eben gesperrt *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.tUNS_ConfirmTime := " + cServer.GetPropertyValueByName("UnsolicitedTimeout") + ";        (* Zeit die auf die Konfiguration einer Unsolicited Response gewartet wird *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.iUNS_Retries := " + cServer.GetPropertyValueByName("UnsolicitedRetries") + ";      (* Anzahl der Wiederholungen die ein Unsolicited Response gesendet wird, wenn er nicht bestätigt wird *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.iUNS_InhibitCnt := " + cServer.GetPropertyValueByName("UnsolicitedHoldCount") + ";     (* Verzögerung-Counter für das Auslösen eines Unsolicited Respons *)");
                    break;

                case 2:
                case 4:

                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.xUNS_Supported := TRUE;     (* Unsolicited responses sind aus der Konfiguration freigegeben oder eben gesperrt *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.tUNS_ConfirmTime := " + cServer.GetPropertyValueByName("UnsolicitedTimeout") + ";        (* Zeit die auf die Konfiguration einer Unsolicited Response gewartet wird *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.iUNS_Retries := " + cServer.GetPropertyValueByName("UnsolicitedRetries") + ";        (* Anzahl der Wiederholungen die ein Unsolicited Response gesendet wird, wenn er nicht bestätigt wird *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.tUNS_InhibitTime := " + cServer.GetPropertyValueByName("UnsolicitedHoldTime") + ";       (* Verzögerung-Zeit für das Auslösen eines Unsolicited Response *)");
                    break;

                case 3:
                case 5:
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.xUNS_Supported := TRUE;     (* Unsolicited responses sind aus der Konfiguration freigegeben oder eben gesperrt *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.tUNS_InhibitTime := " + cServer.GetPropertyValueByName("UnsolicitedHoldTime") + ";       (* Verzögerung-Zeit für das Auslösen eines Unsolicited Response *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.iUNS_InhibitCnt := " + cServer.GetPropertyValueByName("UnsolicitedHoldCount") + ";       (* Verzögerung-Counter für das Auslösen eines Unsolicited Respons *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.tUNS_ConfirmTime := " + cServer.GetPropertyValueByName("UnsolicitedTimeout") + ";        (* Zeit die auf die Konfiguration einer Unsolicited Response gewartet wird *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.iUNS_Retries := " + cServer.GetPropertyValueByName("UnsolicitedRetries") + ";        (* Anzahl der Wiederholungen die ein Unsolicited Response gesendet wird, wenn er nicht bestätigt wird *)");

                    break;
                case 0: break;
            }
        }

        /// <summary>
        /// Checks the property for the automatic generated global variables.
        /// </summary>
        /// <param name="cProp">The property which contains the object.</param>
        /// <param name="ListOfProperty">A list of all objects.</param>
        /// <param name="iElem">The element which contains the property.</param>
        private void CheckPropForGenVar(CProperty cProp, List<CProperty> ListOfProperty, IBaseConfElement iElem)
        {
            // There are two ways to declare a variable. Without AutoDecRefObject, the property
            // itself must hold a visible, auto-declared variable name. With it, the property acts
            // as a switch whose value "1" declares the sibling property it names. Names containing
            // '%' or '[' are skipped in both cases.
            if (string.IsNullOrEmpty(cProp.AutoDecRefObject))
            {
                // explicit declaration
                if ((cProp.Value.AutoDeclare) && (!string.IsNullOrEmpty(cProp.Value.Value)) && (cProp.Value.Varname) && (!string.IsNullOrEmpty(cProp.Value.Value)) && (cProp.IsVisible)
                    && (cProp.Value.Value.IndexOf("%") == -1) && (cProp.Value.Value.IndexOf("[") == -1))
                {
                    // Duplicates are found by comparing the variable text only, so a second
                    // property with the same name is ignored even if its type differs.
                    if (ListOfProperty.Find(x => x.Value.Value == cProp.Value.Value) == null)
                    {
                        ListOfProperty.Add(cProp);
                    }
                }
            }
            else
            {
                if ((cProp.Value.AutoDeclare) && cProp.Value.Value == "1")
                {
                    // The sibling is matched by name, case-insensitively through ToLower; if no
                    // property matches, nothing is added on this path. Example: AutoDecRefObject
                    // 'Var' finds a property named 'VAR'.
                    CProperty cPropVar = iElem.Properties.Find(x => x.Name.ToLower() == cProp.AutoDecRefObject.ToLower());
                    if ((cPropVar != null) && (cPropVar.Value.Varname))
                    {
                        if ((!string.IsNullOrEmpty(cPropVar.Value.Value)) && (cPropVar.IsVisible))
                        {
                            if ((cPropVar.Value.Value.IndexOf("%") == -1) && (cPropVar.Value.Value.IndexOf("[") == -1)) // %-Variables are not allowed 
                            {
                                if (ListOfProperty.Find(x => x.Value.Value == cPropVar.Value.Value) == null)
                                {
                                    ListOfProperty.Add(cPropVar);
                                }
                            }
                        }
                    }


                }
            }

            // retain variables
            if (cProp.Value.Retain == true)
            {
                // Apart from both paths above, any property with Retain set is added as long as
                // its value text is not yet in the list. None of the visibility, name or character
                // tests apply here, and the property ends up in VAR_GLOBAL RETAIN.
                if (ListOfProperty.Find(x => x.Value.Value == cProp.Value.Value) == null)
                {
                    ListOfProperty.Add(cProp);
                }
            }
        }

        /// <summary>
        /// Generates the dummy for cryptographic functions, used in H12.
        /// </summary>
        /// <param name="swCodeWriter">The s code writer.</param>
        private void Generate_DummyFunctionSecAuth(StreamWriter swCodeWriter)
        {
            CProperty cSecAuth = Cglobal.DNP3Project.GetConfiguration().GetPropertyByName("SecAuth");

            // Stubs are written when SecAuth is "0", or is "1" but hidden, the same test as the
            // dummy size constant in the global list. Each stub has the name and inputs of one of
            // the four functions listed between the FBToDelete markers at the top of the file, and
            // a body that is only ';'.
            if (cSecAuth.Value.Value == "0" || (cSecAuth.Value.Value == "1" && !cSecAuth.IsVisible))
            {
                swCodeWriter.WriteLine("FUNCTION WCRYPTO_fAddAllAlgorithm : BOOL");
                swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)");
                swCodeWriter.WriteLine(";");
                swCodeWriter.WriteLine("END_FUNCTION");

                swCodeWriter.WriteLine("FUNCTION WCRYPTO_fAesKeyUnwrap : DINT ");
                swCodeWriter.WriteLine("VAR_INPUT");
                swCodeWriter.WriteLine("\tpabWrappedData \t    : DWORD;");
                swCodeWriter.WriteLine("\tdiWrappedLen \t    : DINT;");
                swCodeWriter.WriteLine("\tpabKek \t\t        : DWORD;");
                swCodeWriter.WriteLine("\tdiKekBits \t\t\t: DINT;");
                swCodeWriter.WriteLine("\tpabKeyData \t\t    : DWORD;");
                swCodeWriter.WriteLine("END_VAR");
                swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)");
                swCodeWriter.WriteLine(";");
                swCodeWriter.WriteLine("END_FUNCTION");

                swCodeWriter.WriteLine("FUNCTION WCRYPTO_fHmac : DINT");
                swCodeWriter.WriteLine("VAR_INPUT");
                swCodeWriter.WriteLine("\tpabMsg \t\t\t\t: DWORD;");
                swCodeWriter.WriteLine("\tdiMsgLen \t\t\t: DINT;");
                swCodeWriter.WriteLine("\tsAlg \t\t\t\t: STRING;");
                swCodeWriter.WriteLine("\tpKey \t\t\t\t: DWORD;");
                swCodeWriter.WriteLine("\tdiKeyLen \t\t\t: DINT;");
                swCodeWriter.WriteLine("END_VAR");
                swCodeWriter.WriteLine("VAR_IN_OUT");
                // The bound uses WCRYPT_EVP_MAX_MD_SIZE, which the global list declares as a dummy
                // BYTE constant under this same test. With the value 255, the array has 256
                // elements.
                swCodeWriter.WriteLine("    abSignature         : ARRAY [0..WCRYPT_EVP_MAX_MD_SIZE] OF BYTE;");
                swCodeWriter.WriteLine("END_VAR");
                swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)");
                swCodeWriter.WriteLine(";");
                swCodeWriter.WriteLine("END_FUNCTION");

                swCodeWriter.WriteLine("FUNCTION WCRYPTO_fGmac : DINT ");
                swCodeWriter.WriteLine("VAR_INPUT");
                swCodeWriter.WriteLine("\tpabAad \t\t\t    : DWORD;");
                swCodeWriter.WriteLine("\tdiAadLen \t\t    : DINT;");
                swCodeWriter.WriteLine("\tsCipher \t\t    : STRING;");
                swCodeWriter.WriteLine("\tpIv \t\t\t    : DWORD;");
                swCodeWriter.WriteLine("\tdiIvLen \t\t    : DINT;");
                swCodeWriter.WriteLine("\tpKey \t\t\t    : DWORD;");
                swCodeWriter.WriteLine("\tdiKeyLen \t\t    : DINT;");
                swCodeWriter.WriteLine("\tpabTag \t\t\t    : DWORD;");
                swCodeWriter.WriteLine("\tdiTagLen \t\t    : DINT;");
                swCodeWriter.WriteLine("END_VAR");
                swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)");
                swCodeWriter.WriteLine(";");
                swCodeWriter.WriteLine("END_FUNCTION");
            }
        }

        #endregion Sonstige
    }
}
