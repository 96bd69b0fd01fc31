/*
 * Turns the DNP3 project held in Cglobal.DNP3Project into one Structured Text source file made of
 * three parts. The first is the prgDNP3_Main declaration, the second is its cyclic code followed
 * by an Init action, and the third is a global variable list. GenerateCode runs the three writers
 * in that order on a single StreamWriter. It writes them only when the project has at least one
 * Ethernet or serial server and at least one object. Each writer queries the project by element
 * type, writes the fixed frame text itself, and lets every object element append its own
 * declaration or call text. The aGrNNN array names declared in the first part are the same names
 * the Init action later registers with their group lists, so the sizes and guards of both must
 * stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DNP3Konfigurator.Data.DNP3.DataObject;
using System.IO;
using DNP3Konfigurator.Data.DNP3;
using DNP3Konfigurator.Data.DNP3.Basic;

namespace DNP3Konfigurator.Data.DNP3
{
    /// <summary>
    /// Holds no state apart from one constant, so every method rebuilds its element lists from the
    /// project on each call. The public entry point is GenerateCode; the remaining writers only
    /// append text to a StreamWriter handed to them.
    /// </summary>
    class CCodeGenerator_eCockpit
    {

        #region Konstants

        /// <summary>
        /// Matches the banner text that Generate_GVL writes above the global variable list.
        /// </summary>
        private const string C_GVL_NAME = "DNP3 Generated GlobaleVars";
        #endregion


        #region Public Methods

        /// <summary>
        /// Writes the complete output file at sPath. The writer is created before the configuration
        /// check, so a project lacking servers or objects still produces a file, and that file is
        /// empty after Close. The declaration, the program code and the GVL are written strictly in
        /// sequence because they share one stream and form one source text.
        /// </summary>
        public void GenerateCode(string sPath)
        {
            // The StreamWriter(string) constructor truncates an existing file and writes UTF-8
            // without a byte order mark.
            StreamWriter swCodeWriter = new StreamWriter(sPath);

            //-------------------- Check Configuration whether Main definitions and Objects are available and add header, declaration, objects and GVL ------------------------
            List<IBaseConfElement> lListServerEthernet = Cglobal.DNP3Project.GetElementsByType(typeof(CServerEthernet));
            // Serial servers are appended to the Ethernet list, so the check below counts both
            // server kinds together; one serial server alone is enough to pass.
            lListServerEthernet.AddRange(Cglobal.DNP3Project.GetElementsByType(typeof(CServerSerial)));
            // Objects are looked up by the IObject type. Any match, together with at least one
            // server, lets generation proceed.
            List<IBaseConfElement> lListObjList = Cglobal.DNP3Project.GetElementsByType(typeof(IObject));
            // If either list is empty, none of the three writers runs and only Close is executed.
            if (lListServerEthernet.Count > 0 && lListObjList.Count > 0)
            {

                //------------------------------------------- Generate Program-Declaration ------------------------  		
                Generate_Declaration(swCodeWriter);

                //------------------------------------------- Generate Program-Code ------------------------ 
                Generate_ProgrammCode(swCodeWriter);

                //------------------------------------ Generate GVL------------------------------         
                Generate_GVL(swCodeWriter);
            }
            //----------------------------------------- Close File -------------------------------------
            swCodeWriter.Close();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Writes the header of PROGRAM prgDNP3_Main: a VAR_INPUT block with one array per object
        /// group present, then the internal VAR block. Each array is sized from the element count;
        /// for example, three binary input elements give ARRAY[0..2]. A group without elements is
        /// left out entirely, which is why the registration loops in Generate_ProgrammCode_Init
        /// test the same Count values.
        /// </summary>
        private void Generate_Declaration(StreamWriter swCodeWriter)
        {
            swCodeWriter.WriteLine(string.Empty);
            swCodeWriter.WriteLine("//############################################################# prgDNP3_Main #################################################################");
            // The program name written here is the one called by the task block from
            // Generate_Tasks and named in the banners of the code and Init sections.
            swCodeWriter.WriteLine("PROGRAM prgDNP3_Main");

            //###################################################################### Declaration part ######################################################################
            swCodeWriter.WriteLine("VAR_INPUT");

            //Binary Input Objects ------------------------------
            List<IBaseConfElement> lListBI = Cglobal.DNP3Project.GetElementsByType(typeof(CBinaryInput));
            // The guard keeps an empty group from producing ARRAY[0..-1], which is what Count - 1
            // would give for zero elements.
            if (lListBI.Count > 0)
            {
                // Write, not WriteLine: the line is left open after the opening bracket, and this
                // method writes no closing bracket. The rest of the line, that is the initializer
                // list, must therefore come from the element calls that follow.
                swCodeWriter.Write("\taGr001                          : ARRAY[0.." + (lListBI.Count - 1).ToString() + "] OF fbDNP3_Gr001 :=\t[");
                // The foreach casts each returned IBaseConfElement to CBinaryInput. This holds
                // because the list was queried for exactly that type.
                foreach (CBinaryInput cBI in lListBI)
                {
                    // Each element appends its own part of the array initializer.
                    cBI.Generate_Declaration_eCockPit(swCodeWriter);
                }
            }
            //Double BinaryInput Objects ------------------------------
            List<IBaseConfElement> lListDBI = Cglobal.DNP3Project.GetElementsByType(typeof(CDoubleBinInput));
            // Group 3 uses the same pattern, sized from its own element count; no group's bounds
            // depend on another group.
            if (lListDBI.Count > 0)
            {
                // Also left open after the bracket, for the double binary input elements to
                // complete.
                swCodeWriter.Write("\taGr003                           : ARRAY[0.." + (lListDBI.Count - 1).ToString() + "] OF fbDNP3_Gr003 :=\t[");
                foreach (CDoubleBinInput cBI in lListDBI)
                {
                    cBI.Generate_Declaration_eCockPit(swCodeWriter);
                }
            }
            //Binary Output Objects ------------------------------
            List<IBaseConfElement> lListBO = Cglobal.DNP3Project.GetElementsByType(typeof(CBinaryOutput));
            // Group 10 array, built the same way.
            if (lListBO.Count > 0)
            {
                // Opened here and completed by the binary output elements.
                swCodeWriter.Write("\taGr010                           : ARRAY[0.." + (lListBO.Count - 1).ToString() + "] OF fbDNP3_Gr010 :=\t[");
                foreach (CBinaryOutput cBO in lListBO)
                {
                    cBO.Generate_Declaration_eCockPit(swCodeWriter);
                }
            }
            //Counter Objects ------------------------------
            List<IBaseConfElement> lListCo = Cglobal.DNP3Project.GetElementsByType(typeof(CCounter));
            // Group 20 comes between binary outputs and analog inputs in the declaration, but
            // after the analog objects in the cyclic code.
            if (lListCo.Count > 0)
            {
                // Opened here and completed by the counter elements.
                swCodeWriter.Write("\taGr020                           : ARRAY[0.." + (lListCo.Count - 1).ToString() + "] OF fbDNP3_Gr020 :=\t[");
                foreach (CCounter cCnt in lListCo)
                {
                    cCnt.Generate_Declaration_eCockPit(swCodeWriter);
                }
            }
            //Analog Input Objects ------------------------------
            List<IBaseConfElement> lListAI = Cglobal.DNP3Project.GetElementsByType(typeof(CAnalogInput));
            // Group 30 array, built the same way.
            if (lListAI.Count > 0)
            {
                // Opened here and completed by the analog input elements.
                swCodeWriter.Write("\taGr030                           : ARRAY[0.." + (lListAI.Count - 1).ToString() + "] OF fbDNP3_Gr030 :=\t[");
                foreach (CAnalogInput cAI in lListAI)
                {
                    cAI.Generate_Declaration_eCockPit(swCodeWriter);
                }
            }
            //Analog Output Objects ------------------------------
            List<IBaseConfElement> lListAO = Cglobal.DNP3Project.GetElementsByType(typeof(CAnalogOutput));
            // Group 40 array, built the same way.
            if (lListAO.Count > 0)
            {
                // Opened here and completed by the analog output elements.
                swCodeWriter.Write("\taGr040                           : ARRAY[0.." + (lListAO.Count - 1).ToString() + "] OF fbDNP3_Gr040 :=\t[");
                foreach (CAnalogOutput cAO in lListAO)
                {
                    cAO.Generate_Declaration_eCockPit(swCodeWriter);
                }
            }
            // Closes VAR_INPUT. The block stays empty of arrays only if every group is empty,
            // which GenerateCode rules out by requiring at least one object.
            swCodeWriter.WriteLine("END_VAR");

            //###################################################################### Internal part ####################################################################
            swCodeWriter.WriteLine("VAR");
            //Objects for Secure Authentication
            if (Cglobal.DNP3Project.GetConfiguration().GetPropertyValueByName("SecAuth") == "1")
            {
                // Written only when SecAuth is exactly "1". The upper bound is the PLC constant
                // C_DNP3_AUTH_STATISTIC_OBJ, resolved when the PLC source is compiled, not a count
                // from the configuration.
                swCodeWriter.WriteLine("	aGr121						: ARRAY[0..C_DNP3_AUTH_STATISTIC_OBJ] OF fbDNP3_Gr121;");
            }
            // iReturn is declared for the PLC program; the code written by this class does not
            // assign it.
            swCodeWriter.WriteLine("\tiReturn                         : INT;");
            // xInit starts TRUE so the first enabled cycle runs the Init action. The cyclic code
            // from Generate_ProgrammCode sets it to FALSE at the end of that cycle.
            swCodeWriter.WriteLine("\txInit                           : BOOL := TRUE;");
            // iIx is the loop variable shared by the statistic loop in the cyclic code and by
            // every registration loop in the Init action.
            swCodeWriter.WriteLine("\tiIx                             : INT;");
            swCodeWriter.WriteLine("END_VAR");

        }

        /// <summary>
        /// Writes the cyclic body of prgDNP3_Main in this order: the init guard, the call of the IP
        /// main block with its link status outputs, the per-object code group by group, the
        /// optional security statistic calls, and the reset of xInit. It finishes by appending the
        /// Init action text. Object code is written by each element itself, so this method only
        /// frames and orders those calls.
        /// </summary>
        private void Generate_ProgrammCode(StreamWriter swCodeWriter)
        {
            // Only Ethernet servers are listed here. The first one supplies the variable names
            // bound to the link status outputs.
            List<IBaseConfElement> lListEthernet = Cglobal.DNP3Project.GetElementsByType(typeof(CServerEthernet));

            swCodeWriter.WriteLine("//############################################################# prgDNP3_Main Code #################################################################");
            swCodeWriter.WriteLine("(* ####################### Initialize ####################### *)");
            // The generated guard returns before xInit is reset while gxDNP3_Enable is FALSE.
            // xInit therefore stays TRUE, and Init runs on the first cycle after the enable flag
            // becomes TRUE, not on the very first PLC cycle.
            swCodeWriter.WriteLine("IF (xInit) THEN");
            swCodeWriter.WriteLine("	IF (gxDNP3_Enable = FALSE) THEN");
            swCodeWriter.WriteLine("		RETURN;");
            swCodeWriter.WriteLine("	END_IF");
            swCodeWriter.WriteLine("	Init();");
            swCodeWriter.WriteLine("END_IF");
            swCodeWriter.WriteLine("");

            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* ############### Global DNP3 Functionblocks ###############*)");
            // Each xLinkOkN output is bound to the variable name stored in the ClientN_EtherLinkOk
            // property of the first Ethernet server, copied verbatim. An empty property yields the
            // same empty binding already used for sLicenseInfo.
            swCodeWriter.WriteLine("DNP3.GVL_DNP3.gfbDNP3_IP_Main(sLicenseInfo => , xLinkOk1 => " + lListEthernet[0].GetPropertyValueByName("Client1_EtherLinkOk") +
                                                                                      ", xLinkOk2 => " + lListEthernet[0].GetPropertyValueByName("Client2_EtherLinkOk") +
                                                                                      ", xLinkOk3 => " + lListEthernet[0].GetPropertyValueByName("Client3_EtherLinkOk") +
                                                                                      ", xLinkOk4 => " + lListEthernet[0].GetPropertyValueByName("Client4_EtherLinkOk") + ");");
            swCodeWriter.WriteLine("");

            // Banner preceding all per-object code.
            swCodeWriter.WriteLine("(* ###################### Object Code ########################*)");
            //Binary Input Objects ------------------------------
            List<IBaseConfElement> lListBI = Cglobal.DNP3Project.GetElementsByType(typeof(CBinaryInput));
            // The group banner is written only when the group has elements. The loop does nothing
            // on an empty list, but the blank line after it is always written.
            if (lListBI.Count > 0)
                swCodeWriter.WriteLine("(* ###################### BinaryInputs #######################*)");
            foreach (CBinaryInput cBI in lListBI)
            {
                // Each binary input element writes its own cyclic call text.
                cBI.Generate_ProgrammCode(swCodeWriter);
            }
            swCodeWriter.WriteLine("");

            //Double BinaryInput Objects ------------------------------
            List<IBaseConfElement> lListDBI = Cglobal.DNP3Project.GetElementsByType(typeof(CDoubleBinInput));
            // Double binary inputs follow the same pattern.
            if (lListDBI.Count > 0)
                swCodeWriter.WriteLine("(* ###################### DoubleBinaryInputs #######################*)");
            foreach (CDoubleBinInput cDBI in lListDBI)
            {
                // Each element writes its own call text.
                cDBI.Generate_ProgrammCode(swCodeWriter);
            }
            swCodeWriter.WriteLine("");

            //Binary Output Objects ------------------------------
            List<IBaseConfElement> lListBO = Cglobal.DNP3Project.GetElementsByType(typeof(CBinaryOutput));
            // Binary outputs follow the same pattern.
            if (lListBO.Count > 0)
                swCodeWriter.WriteLine("(* ###################### BinaryOutputs #######################*)");
            foreach (CBinaryOutput cBO in lListBO)
            {
                cBO.Generate_ProgrammCode(swCodeWriter);
            }
            swCodeWriter.WriteLine("");

            //Analog Input Objects ------------------------------
            List<IBaseConfElement> lListAI = Cglobal.DNP3Project.GetElementsByType(typeof(CAnalogInput));
            // Analog inputs come before analog outputs and counters in this section.
            if (lListAI.Count > 0)
                swCodeWriter.WriteLine("(* ###################### AnalogInputs #######################*)");
            foreach (CAnalogInput cAI in lListAI)
            {
                cAI.Generate_ProgrammCode(swCodeWriter);
            }
            swCodeWriter.WriteLine("");

            //Analog Output Objects ------------------------------
            List<IBaseConfElement> lListAO = Cglobal.DNP3Project.GetElementsByType(typeof(CAnalogOutput));
            // Analog outputs follow the same pattern.
            if (lListAO.Count > 0)
                swCodeWriter.WriteLine("(* ###################### AnalogOutputs #######################*)");
            foreach (CAnalogOutput cAO in lListAO)
            {
                cAO.Generate_ProgrammCode(swCodeWriter);
            }
            swCodeWriter.WriteLine("");

            //Counter Objects --------------------------------------------
            List<IBaseConfElement> lListCo = Cglobal.DNP3Project.GetElementsByType(typeof(CCounter));
            // Counters are written last among the object groups here, unlike their position in the
            // declaration. This only changes the order of the generated calls, not the array names
            // they use.
            if (lListCo.Count > 0)
                swCodeWriter.WriteLine("(* ######################### Counter ##########################*)");
            foreach (CCounter cCnt in lListCo)
            {
                cCnt.Generate_ProgrammCode(swCodeWriter);
            }
            //Objects for SecAuth Statistic
            if (Cglobal.DNP3Project.GetConfiguration().GetPropertyValueByName("SecAuth") == "1")
            { 
                // Written only when SecAuth is exactly "1", the same test that declares aGr121.
                swCodeWriter.WriteLine("(* #################### SecurityStatistic #####################*)");
                // The loop runs from 0 to C_DNP3_AUTH_STATISTIC_OBJ inclusive, matching the aGr121
                // bounds. Each statistic block is called once per cycle, and the timer program is
                // called once after the loop.
                swCodeWriter.WriteLine("FOR iIx := 0 TO C_DNP3_AUTH_STATISTIC_OBJ DO");
                swCodeWriter.WriteLine("	aGr121[iIx]();");
                swCodeWriter.WriteLine("END_FOR");
                swCodeWriter.WriteLine("prgDNP3_SecAuth_Timer();");
            }
            // ######################################### Quit Initialize ##################################################
            swCodeWriter.WriteLine("");
            // Written after every object call, so the whole first enabled cycle, including all
            // object code, runs with xInit still TRUE.
            swCodeWriter.WriteLine("xInit := FALSE;");

            //Add Init-Action -----------------------------
            Generate_ProgrammCode_Init(swCodeWriter);
        }
        /// <summary>
        /// Writes the body of the Init action between the //ACTION and //END_ACTION comment lines.
        /// The order is: clock init, unsolicited settings per serial connection and then per
        /// Ethernet client, default variations from the application layer children, application
        /// parameters, the device attribute table, optional secure authentication options, and
        /// finally registration of each object array with its group list. Connection numbers are
        /// shared: serial servers take the first slots and Ethernet clients follow.
        /// </summary>
        private void Generate_ProgrammCode_Init(StreamWriter swCodeWriter)
        {
            // Banner for the Init action section.
            swCodeWriter.WriteLine("//############################################################# prgDNP3_Main 'Init' Action #################################################################");
            //Stammdaten
            IBaseConfElement cConf = Cglobal.DNP3Project.Where(x => x.IDParent == Guid.Empty).FirstOrDefault();            //Stammdaten
            // Cast<CServerEthernet> requires every returned element to be of that class, which the
            // query by exact type provides.
            List<CServerEthernet> listServerEthernet = Cglobal.DNP3Project.GetElementsByType(typeof(CServerEthernet)).Cast<CServerEthernet>().ToList();
            // Serial servers are listed separately because they are numbered first and written
            // into gafbDNP3_AppLink, not aLinkFB.
            List<CServerSerial> listServerSerial = Cglobal.DNP3Project.GetElementsByType(typeof(CServerSerial)).Cast<CServerSerial>().ToList();
            List<IBaseConfElement> lListBI = Cglobal.DNP3Project.GetElementsByType(typeof(CBinaryInput));
            List<IBaseConfElement> lListDBI = Cglobal.DNP3Project.GetElementsByType(typeof(CDoubleBinInput));
            List<IBaseConfElement> lListBO = Cglobal.DNP3Project.GetElementsByType(typeof(CBinaryOutput));
            List<IBaseConfElement> lListAI = Cglobal.DNP3Project.GetElementsByType(typeof(CAnalogInput));
            List<IBaseConfElement> lListAO = Cglobal.DNP3Project.GetElementsByType(typeof(CAnalogOutput));
            List<IBaseConfElement> lListCO = Cglobal.DNP3Project.GetElementsByType(typeof(CCounter));


            // The last element of each list supplies the maximum index. No indices are compared,
            // so the value is the Index of whichever element comes last in project order. The
            // as-cast gives null for an empty list.
            object objBiIxMAx = lListBI.LastOrDefault() as DNP3Konfigurator.Data.DNP3.Basic.IObject;
            object objDBiIxMAx = lListDBI.LastOrDefault() as DNP3Konfigurator.Data.DNP3.Basic.IObject;
            object objBoIxMAx = lListBO.LastOrDefault() as DNP3Konfigurator.Data.DNP3.Basic.IObject;
            object objAiIxMAx = lListAI.LastOrDefault() as DNP3Konfigurator.Data.DNP3.Basic.IObject;
            object objAoIxMAx = lListAO.LastOrDefault() as DNP3Konfigurator.Data.DNP3.Basic.IObject;
            object objCntIxMAx = lListCO.LastOrDefault() as DNP3Konfigurator.Data.DNP3.Basic.IObject;
            // "0" remains the maximum index for every empty group, and that value goes into the
            // device attribute table.
            string strBiIxMax = "0";
            string strDBiIxMax = "0";
            string strBoIxMax = "0";
            string strAiIxMax = "0";
            string strAoIxMax = "0";
            string strCntIxMax = "0";
            if (objBiIxMAx != null)
            {
                // Binary inputs add 7 to the last element's Index, and the table later reports
                // Count * 8 points. For example, a last Index of 16 gives a maximum index of 23,
                // and three elements give 24 points. Both values scale binary inputs by eight per
                // element.
                strBiIxMax = ((((DNP3Konfigurator.Data.DNP3.Basic.IObject)objBiIxMAx).Index) + 7).ToString();
            }
            if (objDBiIxMAx != null)
            {
                // Every other group reports the last Index unchanged.
                strDBiIxMax = ((((DNP3Konfigurator.Data.DNP3.Basic.IObject)objDBiIxMAx).Index)).ToString();
            }
            if (objBoIxMAx != null)
            {
                strBoIxMax = ((((DNP3Konfigurator.Data.DNP3.Basic.IObject)objBoIxMAx).Index)).ToString();
            }
            if (objAiIxMAx != null)
            {
                strAiIxMax = ((((DNP3Konfigurator.Data.DNP3.Basic.IObject)objAiIxMAx).Index)).ToString();
            }
            if (objAoIxMAx != null)
            {
                strAoIxMax = ((((DNP3Konfigurator.Data.DNP3.Basic.IObject)objAoIxMAx).Index)).ToString();
            }
            if (objCntIxMAx != null)
            {
                strCntIxMax = ((((DNP3Konfigurator.Data.DNP3.Basic.IObject)objCntIxMAx).Index)).ToString();
            }

            // The flag is TRUE when any group's maximum index exceeds 255, the largest value one
            // byte holds. The binary input offset counts: a last Index of 250 becomes 257 and sets
            // the flag even though the Index itself is below 256.
            bool xInfObjAdrGT255Used = Convert.ToInt32(strBiIxMax) > 255 || Convert.ToInt32(strDBiIxMax) > 255 || Convert.ToInt32(strBoIxMax) > 255 ||
                                     Convert.ToInt32(strAiIxMax) > 255 || Convert.ToInt32(strAoIxMax) > 255 ||
                                     Convert.ToInt32(strCntIxMax) > 255;


            //------------------------ Init DNP3-Functionblocks --------------------------
            swCodeWriter.WriteLine("//ACTION	Init:");
            // tNTP receives the TimeSync text verbatim as a PLC literal. xRTC is TRUE only when
            // SetTimeToRTC is exactly "1". bool.ToString gives "True" or "False", and ToUpper
            // turns these into the PLC keywords; the same idiom recurs throughout this file.
            swCodeWriter.WriteLine("gfbDNP3_Clock.Init(tNTP := " + cConf.GetPropertyValueByName("TimeSync") + ", xRTC := " + (cConf.GetPropertyValueByName("SetTimeToRTC") == "1").ToString().ToUpper() + ");");
            swCodeWriter.WriteLine("");

            // The connection counter starts at 1 and advances once per serial server. With two
            // serial servers, Ethernet clients begin at slot 3.
            int iConnNummer = 1;
            //-------------- Unsolicited Serial Server Mode -------------------
            if (listServerSerial.Count > 0)
            {
                // The serial banner appears only when at least one serial server exists.
                swCodeWriter.WriteLine("(* ####################################### Unsolicited Response Serial ###################################### *)");
                //Unsolicited Response for serial clients
                foreach (CServerSerial cServer in listServerSerial)
                {
                    // Writes the settings for this serial server into gafbDNP3_AppLink at the
                    // current counter value.
                    SetUNS_ModeForSerialClient(iConnNummer, cServer, swCodeWriter);
                    iConnNummer++;
                }
            }

            swCodeWriter.WriteLine(string.Empty);

            //------------------------ Generate program code for master connections --------------------
            //TCP/UDP Master
            if (listServerEthernet.Count > 0)
            {
                // ClientConnections is parsed with Convert.ToInt32, which throws FormatException
                // for non-numeric text.
                int iClientCount = Convert.ToInt32(listServerEthernet[0].GetPropertyValueByName("ClientConnections"));
                // Property names use the 1-based client number iCIx + 1, while the array slot is
                // iConnNummer + iCIx. After two serial servers, Client 1 therefore lands in
                // aLinkFB[3] and Client 2 in aLinkFB[4].
                for (int iCIx = 0; iCIx <= iClientCount; iCIx++)
                {
                    // Client numbers shown in the banner are 1-based, matching the ClientN
                    // property prefixes.
                    swCodeWriter.WriteLine("(* ###################################### Client " + (iCIx + 1).ToString() + " #################################### *)");

                    // Only the list is passed; the callee reads the first Ethernet server.
                    SetUNS_ModeForEthernetClient(iConnNummer + iCIx, iCIx + 1, listServerEthernet, swCodeWriter);
                    swCodeWriter.WriteLine(string.Empty);
                }
            }
            swCodeWriter.WriteLine(string.Empty);
            swCodeWriter.WriteLine("(* Set the default variation of all objects *)");
            // Find matches the exact runtime type CApplLayer, so a subclass would not match.
            // Without such an element, no default variation lines are written.
            IBaseConfElement cAppLayer = Cglobal.DNP3Project.Find(x => x.GetType() == typeof(CApplLayer));
            if (cAppLayer != null)
            {
                // Each child of the application layer writes its own default variation assignment.
                // The foreach casts every child to ICodeInterface, so a child that does not
                // implement it raises InvalidCastException.
                List<IBaseConfElement> lList = Cglobal.DNP3Project.GetSubBaseNodes(cAppLayer.ID);
                foreach (ICodeInterface iCode in lList)
                {
                    iCode.Generate_ProgrammCode(swCodeWriter);
                }
                // The group 122 default variation is written only with SecAuth "1" and only when
                // an application layer element exists.
                if (Cglobal.DNP3Project.GetConfiguration().GetPropertyValueByName("SecAuth") == "1")
                {
                    swCodeWriter.WriteLine("gtyDNP3_AppPara.byDfltVrn_Gr122 := " + Cglobal.DNP3Project.GetConfiguration().GetPropertyValueByName("StatisticVariationEvent") + ";");
                }
            }
            swCodeWriter.WriteLine("");

            //-------------------------------- Application-Layer ---------------------------------------------------
            swCodeWriter.WriteLine("(* Initialize parameters *)");
            // The value is the flag computed above, converted to TRUE or FALSE.
            swCodeWriter.WriteLine("gtyDNP3_AppPara.xInfObjAdrGT255Used := " + xInfObjAdrGT255Used.ToString().ToUpper() + ";   (* TRUE, if one or more object adresses > 255 *)");
            // Level2Conform "1" maps to TRUE and any other value to FALSE. The numeric properties
            // on the following lines are inserted as text without conversion, so they must already
            // be valid PLC literals.
            swCodeWriter.WriteLine("gtyDNP3_AppPara.xLevel_II_Restriction := " + (cConf.GetPropertyValueByName("Level2Conform").ToString() == "1").ToString().ToUpper() + ";  (* TRUE, DNP3 stack supports only level 2 functionality *)");
            swCodeWriter.WriteLine("gtyDNP3_AppPara.iMaxNumsOfCntrPerReq := " + cConf.GetPropertyValueByName("AppLayer_MaxNumObjects").ToString() + ";  (* Maximum number of objects allowed in a single control request *)");
            swCodeWriter.WriteLine("gtyDNP3_AppPara.iMaxSizeOfTxAppFraqment := " + cConf.GetPropertyValueByName("AppLayer_TxMaxFragment").ToString() + "; (* Maximum number of octets Transmitted In An Application Layer Fragment other than File Transfer *)");
            // Mixed control requests are always written as unsupported, independent of the
            // configuration.
            swCodeWriter.WriteLine("gtyDNP3_AppPara.xSupportOfMixCntrReq := FALSE;       (* Supports mixing object groups (AOBs, CROBs, and Data Sets) in the same control request *)");
            // SelOperTimeout is copied verbatim; its text must be a valid time literal for the
            // PLC.
            swCodeWriter.WriteLine("gtyDNP3_AppPara.tSelOperTimeout := " + cConf.GetPropertyValueByName("SelOperTimeout").ToString() + ";       (* Timeout-control between Select- and Operate request  *)");

            // The confirm timeout and default control time are also copied verbatim.
            swCodeWriter.WriteLine("gtyDNP3_AppPara.tAppConfirmTimeout := " + cConf.GetPropertyValueByName("ConfirmTimeout").ToString() + ";       (* 1.7.1 Timeout Waiting for Application Confirm of Solicited Response Message (ms)  *)");
            swCodeWriter.WriteLine("gtyDNP3_AppPara.tDefaultCntrTime := " + cConf.GetPropertyValueByName("DefaultCntrTime").ToString() + ";       (* Default execution time of operations, if the master transferred time = 0  *)");



            //########################################################### Device Attribut Table#########################################################################
            #region DeviceAttributeTable
            swCodeWriter.WriteLine("");
            // Separator line before the device attribute table.
            swCodeWriter.WriteLine("(* ##########################################################################################################*)");
            // The Init call opens here and its named arguments follow, one per line; the last
            // argument closes the parenthesis. The numbers 216 to 252 in the generated comments
            // label each attribute, and 216 is not passed because its comment refers to
            // iMaxNumsOfCntrPerReq.
            swCodeWriter.WriteLine("gfbDNP3_InfObjList000.Init(\t                                \t\t\t\t(* 216: UINT, <R > Max number of binary outputs per request => gtyDNP3_AppPara.iMaxNumsOfCntrPerReq  *)");
            // TaskTime is converted to a TimeSpan by Cglobal.ElreViaTime_To_TimeSpan, and only
            // TimeSpan.Milliseconds is used. That property is the 0 to 999 component, so 1.5 s
            // gives 500 and exactly 1 s gives 0.
            swCodeWriter.WriteLine("                            uDA_LocalTimeAccuracy\t\t:= " + (Cglobal.ElreViaTime_To_TimeSpan(cConf.GetPropertyValueByName("TaskTime"))).Milliseconds.ToString() + ",\t\t\t\t(* 217: UINT, <R > Local timing accuracy *)");
            // Five times the same millisecond component; for example, 10 ms gives 50.
            swCodeWriter.WriteLine("                            uDA_DurationTimeAccuracy\t:= " + ((Cglobal.ElreViaTime_To_TimeSpan(cConf.GetPropertyValueByName("TaskTime"))).Milliseconds * 5).ToString() + ",\t\t\t\t(* 218: UINT, <R > Duration of timing accuracy *)");
            // Event support flags are TRUE exactly when the corresponding group has elements.
            swCodeWriter.WriteLine("                            xDA_SupportOfAnaO_EV\t\t:= " + (lListAO.Count > 0).ToString().ToUpper() + ",\t\t\t(* 219: INT,  <R > Support for analog output events *)");
            // The maximum index comes from the last element, or "0" for an empty group.
            swCodeWriter.WriteLine("                            uDA_MaxAnaO_Index\t\t\t:= " + strAoIxMax + ",\t\t\t\t(* 220: UINT, <R > Max analog output index *)");
            // The point count is the element count, except for binary inputs.
            swCodeWriter.WriteLine("                            uDA_NumsOfAnaO\t\t\t\t:= " + lListAO.Count.ToString() + ",\t\t\t\t(* 221: UINT, <R > Number of analog outputs *)");
            swCodeWriter.WriteLine("                            xDA_SupportOfBinO_EV\t\t:= " + (lListBO.Count > 0).ToString().ToUpper() + ",\t\t\t(* 222: INT,  <R > Support for binary output events *)");
            swCodeWriter.WriteLine("                            uDA_MaxBinO_Index\t\t\t:= " + strBoIxMax + ",\t\t\t\t(* 223: UINT, <R > Max binary output index *)");
            swCodeWriter.WriteLine("                            uDA_NumsOfBinO\t\t\t\t:= " + lListBO.Count.ToString() + ",\t\t\t\t(* 224: UINT, <R > Number of binary outputs *)");
            // Frozen counter events are written as unsupported, while frozen counters and counter
            // events follow the presence of counters.
            swCodeWriter.WriteLine("                            xDA_SupportOfFCnt_EV\t\t:= FALSE,\t\t\t(* 225: INT,  <R > Support for frozen counter events *)");
            swCodeWriter.WriteLine("                            xDA_SupportOfFCnt\t\t\t:= " + (lListCO.Count > 0).ToString().ToUpper() + ",\t\t\t(* 226: INT,  <R > Support for frozen counters *)");
            swCodeWriter.WriteLine("                            xDA_SupportOfCnt_EV\t\t\t:= " + (lListCO.Count > 0).ToString().ToUpper() + ",\t\t\t(* 227: INT,  <R > Support for counter events *)");
            swCodeWriter.WriteLine("                            uDA_MaxCnt_Index\t\t\t:= " + strCntIxMax + ",\t\t\t\t(* 228: UINT, <R > Max counter index *)");
            swCodeWriter.WriteLine("                            uDA_NumsOfCnt\t\t\t\t:= " + lListCO.Count.ToString() + ",\t\t\t\t(* 229: UINT, <R > Number of counter points *)");
            // Frozen analog inputs are written as unsupported.
            swCodeWriter.WriteLine("                            xDA_SupportOfFAnaI\t\t\t:= FALSE,\t\t\t(* 230: INT,  <R > Support for frozen analog inputs *)");
            swCodeWriter.WriteLine("                            xDA_SupportOfAnaI_EV\t\t:= " + (lListAI.Count > 0).ToString().ToUpper() + ",\t\t\t(* 231: INT,  <R > Support for analog input events *)");
            swCodeWriter.WriteLine("                            uDA_MaxAnaI_Index\t\t\t:= " + strAiIxMax + ",\t\t\t\t(* 232: UINT, <R > Maximum analog input index *)");
            swCodeWriter.WriteLine("                            uDA_NumsOfAnaI\t\t\t\t:= " + lListAI.Count.ToString() + ",\t\t\t\t(* 233: UINT, <R > Number of analog input points *)");
            swCodeWriter.WriteLine("                            xDA_SupportOfDBinI_EV\t\t:= FALSE,\t\t\t(* 234: INT,  <R > Support for double-bit binary input events *)");
            swCodeWriter.WriteLine("                            uDA_MaxDBinI_Index\t\t\t:= 0,\t\t\t\t(* 235: UINT, <R > Maximum double-bit binary input index *)");
            swCodeWriter.WriteLine("                            uDA_NumsOfDBinI\t\t\t\t:= 0,\t\t \t\t(* 236: UINT, <R > Number of double-bit binary input points *)");
            // Binary input event support follows the presence of binary input elements.
            swCodeWriter.WriteLine("                            xDA_SupportOfBinI_EV\t\t:= " + (lListBI.Count > 0).ToString().ToUpper() + ",\t \t\t(* 237: INT,  <R > Support for binary input events *)");
            // Uses the maximum index including the +7 offset.
            swCodeWriter.WriteLine("                            uDA_MaxBinI_Index\t\t\t:= " + strBiIxMax + ",\t\t \t\t(* 238: UINT, <R > Max binary input index *)");
            // Eight points per binary input element; four elements give 32.
            swCodeWriter.WriteLine("                            uDA_NumsOfBinI\t\t\t\t:= " + (lListBI.Count*8).ToString() + ",\t\t \t\t(* 239: UINT, <R > Number of binary input points *)");
            // Transmit and receive fragment sizes are fixed at 249 here and do not use
            // AppLayer_TxMaxFragment.
            swCodeWriter.WriteLine("                            uDA_MaxTransmitFragSize\t\t:= 249,\t\t \t\t(* 240: UINT, <RW> Max transmit fragment size  *)");
            swCodeWriter.WriteLine("                            uDA_MaxReceiveFragSize\t\t:= 249, \t\t\t(* 241: UINT, <R > Max receive fragment size *)");
            // String attributes are wrapped in single quotes, the Structured Text string
            // delimiter, and are taken verbatim from the root element.
            swCodeWriter.WriteLine("                            sDA_DeviceManuSoftVers\t\t:= '" + cConf.GetPropertyValueByName("SoftwareVersion") + "', \t(* 242: VSTR, <R > Device manufacturer’s software version *)");
            swCodeWriter.WriteLine("                            sDA_DeviceManuHardVers\t\t:= '" + cConf.GetPropertyValueByName("HardwareVersion") + "', \t(* 243: VSTR, <R > Device manufacturer’s hardware version *)");
            // Variation 244 has no parameter and appears only as a comment in the generated call.
            swCodeWriter.WriteLine("                            (* 244: NULL, <  > *)");
            swCodeWriter.WriteLine("                            sDA_UserAssignedLocName\t\t:= '" + cConf.GetPropertyValueByName("UserLocationName") + "',\t(* 245: VSTR, <RW> User-assigned location name *)");
            swCodeWriter.WriteLine("                            sDA_UserAssignedID_Num\t\t:= '" + cConf.GetPropertyValueByName("UserID") + "',\t\t\t(* 246: VSTR, <RW> User assigned ID code/number *)");
            swCodeWriter.WriteLine("                            sDA_UserAssignedDevName\t\t:= '" + cConf.GetPropertyValueByName("UserOutstationName") + "',\t(* 247: VSTR, <RW> User-assigned device name *)");
            swCodeWriter.WriteLine("                            sDA_DeviceSerialNum\t\t\t:= '" + cConf.GetPropertyValueByName("DeviceSerialNum") + "',\t(* 248: VSTR, <R > Device serial number *)");
            // The subset and conformance string is fixed text.
            swCodeWriter.WriteLine("                            sDA_DeviceDnp3SubSet\t\t:= '2:2009',\t\t(* 249: VSTR, <R > DNP3 subset and conformance *)");
            swCodeWriter.WriteLine("                            sDA_DeviceManuProdName\t\t:= 'OBLERIO DNP3-LIB',\t(* 250: VSTR, <R > Device manufacturer’s product name and model *)");
            // Variation 251 is likewise written only as a comment.
            swCodeWriter.WriteLine("                            (* 251: NULL, <  > *)");
            // The final argument closes the Init call.
            swCodeWriter.WriteLine("                            sDA_DeviceManuName\t\t\t:= 'OBLERIO Kontakttechnik GmbH'); (* 252: VSTR, <R > Device manufacturer’s name *)");
            #endregion

            // SecAuth is fetched once and reused by both security sections below. Its Value is
            // read without a null check, so the configuration must contain this property.
            CProperty cSecProp = Cglobal.DNP3Project.GetConfiguration().GetPropertyByName("SecAuth");
            //--------------------------------- Secure statistic configuration ------------------------------------
            if (cSecProp.Value.Value == "1" && cSecProp.IsVisible)
            {
                // This test also requires IsVisible, whereas the declaration and cyclic code check
                // only the value. Generate_DummyFunctionSecAuth writes its functions for SecAuth
                // "0", or "1" while hidden.
                CConfiguration cTemp = new CConfiguration();
                // cTemp then refers to the project's configuration object, which all following
                // reads use.
                cTemp = Cglobal.DNP3Project.GetConfiguration();
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("(* ######################################### Secure Authentication ################################################ *)");
                // Switch properties map "1" to TRUE and anything else to FALSE.
                swCodeWriter.WriteLine("gtySecOptions.xSecureAuth := " + (cTemp.GetPropertyValueByName("SecAuth") == "1").ToString().ToUpper() + ";");
                swCodeWriter.WriteLine("gtySecOptions.xUseAggrMode := " + (cTemp.GetPropertyValueByName("SupportAggrMode") == "1").ToString().ToUpper() + ";");
                swCodeWriter.WriteLine("gtySecOptions.xUseErrorMsg := " + (cTemp.GetPropertyValueByName("SupportErrorMsg") == "1").ToString().ToUpper() + ";");
                // Variation and algorithm numbers are copied as text; the key wrap value is also
                // passed to fDNP3_InitSecPara below.
                swCodeWriter.WriteLine("gtySecOptions.byVariantion := " + cTemp.GetPropertyValueByName("SecAuthVar") + ";");
                swCodeWriter.WriteLine("gtySecOptions.byKeyWrapAlgorithm := " + cTemp.GetPropertyValueByName("SecAuthKeyWrap") + ";");
                swCodeWriter.WriteLine("gtySecOptions.byMACAlgorithm := " + cTemp.GetPropertyValueByName("SecAuthMac") + ";");
                // The reply timeout is copied verbatim into the threshold structure.
                swCodeWriter.WriteLine("gtySecOptions.tyConfThresholds.tRepTimeOut := " + cTemp.GetPropertyValueByName("ReplyTimeout") + ";");
                swCodeWriter.WriteLine("");
                // SecThreshold and SecUser append the threshold and user lines through the same
                // writer. Both run before fDNP3_InitSecPara, so every option is set before that
                // generated call.
                cTemp.SecThreshold(swCodeWriter);
                swCodeWriter.WriteLine("");
                cTemp.SecUser(swCodeWriter);
                // Initializes the security parameters using the key wrap algorithm set above.
                swCodeWriter.WriteLine("fDNP3_InitSecPara(gtySecOptions.byKeyWrapAlgorithm);");
                swCodeWriter.WriteLine("");
            }
            // Each present group is initialized and then given the address of every element of its
            // array. The guards and bounds repeat those of Generate_Declaration, so a group
            // missing there is not referenced here either.
            swCodeWriter.WriteLine("(* Initialize all objects *)");
            //Binary Input Objects ------------------------------
            if (lListBI.Count > 0)
            {
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("(* ########################################### Binary Input ################################################## *)");
                swCodeWriter.WriteLine("gfbDNP3_InfObjList001.Init();");
                // The bound is Count - 1, the same as the declared array; four elements give FOR
                // iIx := 0 TO 3.
                swCodeWriter.WriteLine("FOR iIx := 0 TO " + (lListBI.Count - 1).ToString() + " DO");
                // ADR passes each element's address, so the list refers to the blocks declared in
                // prgDNP3_Main.
                swCodeWriter.WriteLine("	gfbDNP3_InfObjList001.AddFB(pVoid := ADR(aGr001[iIx]));");
                swCodeWriter.WriteLine("END_FOR");
            }
            //Double-BinaryInput Objects ------------------------------
            if (lListDBI.Count > 0)
            {
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("(* ########################################### Double Binary Input ################################################## *)");
                // Double binary inputs register in list 003.
                swCodeWriter.WriteLine("gfbDNP3_InfObjList003.Init();");
                swCodeWriter.WriteLine("FOR iIx := 0 TO " + (lListDBI.Count - 1).ToString() + " DO");
                swCodeWriter.WriteLine("	gfbDNP3_InfObjList003.AddFB(pVoid := ADR(aGr003[iIx]));");
                swCodeWriter.WriteLine("END_FOR");
            }
            //Binary Output Objects ------------------------------
            if (lListBO.Count > 0)
            {
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("(* ########################################### Binary Output ################################################# *)");
                // Binary outputs register in list 010.
                swCodeWriter.WriteLine("gfbDNP3_InfObjList010.Init();");
                swCodeWriter.WriteLine("FOR iIx := 0 TO " + (lListBO.Count - 1).ToString() + " DO");
                swCodeWriter.WriteLine("	gfbDNP3_InfObjList010.AddFB(pVoid := ADR(aGr010[iIx]));");
                swCodeWriter.WriteLine("END_FOR");
            }
            //Counter Objects ------------------------------
            if (lListCO.Count > 0)
            {
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("(* ########################################### Counter ################################################# *)");
                // Counters register in list 020.
                swCodeWriter.WriteLine("gfbDNP3_InfObjList020.Init();");
                swCodeWriter.WriteLine("FOR iIx := 0 TO " + (lListCO.Count - 1).ToString() + " DO");
                swCodeWriter.WriteLine("	gfbDNP3_InfObjList020.AddFB(pVoid := ADR(aGr020[iIx]));");
                swCodeWriter.WriteLine("END_FOR");
            }
            //Analog Input Objects ------------------------------
            if (lListAI.Count > 0)
            {
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("(* ########################################### Analog Input ################################################## *)");
                // Analog inputs register in list 030.
                swCodeWriter.WriteLine("gfbDNP3_InfObjList030.Init();");
                swCodeWriter.WriteLine("FOR iIx := 0 TO " + (lListAI.Count - 1).ToString() + " DO");
                swCodeWriter.WriteLine("	gfbDNP3_InfObjList030.AddFB(pVoid := ADR(aGr030[iIx]));");
                swCodeWriter.WriteLine("END_FOR");
            }
            //Analog Output Objects ------------------------------
            if (lListAO.Count > 0)
            {
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("(* ########################################### Analog Output ################################################# *)");
                // Analog outputs register in list 040.
                swCodeWriter.WriteLine("gfbDNP3_InfObjList040.Init();");
                swCodeWriter.WriteLine("FOR iIx := 0 TO " + (lListAO.Count - 1).ToString() + " DO");
                swCodeWriter.WriteLine("	gfbDNP3_InfObjList040.AddFB(pVoid := ADR(aGr040[iIx]));");
                swCodeWriter.WriteLine("END_FOR");
            }
            // Same condition as the secure authentication block above, including IsVisible.
            if (cSecProp.Value.Value == "1" && cSecProp.IsVisible)
            {
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("(*  ######################################### Security Statistic ############################################## *)");
                swCodeWriter.WriteLine("gfbDNP3_InfObjList121.Init();");
                swCodeWriter.WriteLine("FOR iIx := 0 TO C_DNP3_AUTH_STATISTIC_OBJ DO");
                // Before list 121 receives each statistic block, fDNP3_SetIdent gives it a class
                // and an index. The class comes from the Statistic_Event property, mapped by
                // Cglobal.GetDNP3EnumClass, and the index is iIx converted to WORD.
                swCodeWriter.WriteLine("	fDNP3_SetIdent(byClass := " + Cglobal.GetDNP3EnumClass(Cglobal.DNP3Project.GetConfiguration().GetPropertyValueByName("Statistic_Event")) + ", wIx := INT_TO_WORD(iIx), fbGr121 := aGr121[iIx]);");
                swCodeWriter.WriteLine("	gfbDNP3_InfObjList121.AddFB(pVoid := ADR(aGr121[iIx]));");
                swCodeWriter.WriteLine("END_FOR");
            }
            // Closes the action comment frame that was opened at the clock init.
            swCodeWriter.WriteLine("//END_ACTION");
            swCodeWriter.WriteLine(string.Empty);
        }

        //####################Generate_GVL################################
        private void Generate_GVL(StreamWriter swCodeWriter)
        {
            // Writes a VAR_GLOBAL block and a VAR_GLOBAL RETAIN block. gxSSLEnable is TRUE only
            // when the first Ethernet server's Client1 protocol is "3"; other clients are not
            // consulted. Auto-declared variables are gathered from all ICodeInterface elements by
            // CheckPropForGenVar and then split between the two blocks by their Retain flag.
            string stmp = "FALSE";
            IBaseConfElement cStammdaten = Cglobal.DNP3Project.Where(x => x.IDParent == Guid.Empty).FirstOrDefault();            //Stammdaten
            // Find returns null when no Ethernet server exists, for example with serial servers
            // only; casting null is allowed, and stmp stays "FALSE".
            CServerEthernet cServerEthernet = (CServerEthernet)Cglobal.DNP3Project.Find(x => x.GetType() == typeof(CServerEthernet));
            if (cServerEthernet != null)
            {
                if (cServerEthernet.GetPropertyValueByName("Client1_NetworkProtocol") == "3")  //ssl-tls selected
                {
                    stmp = "TRUE";
                }
            }

            swCodeWriter.WriteLine(string.Empty);
            swCodeWriter.WriteLine("//############################################################# DNP3 Generated GlobaleVars #################################################################");
            // DateTime.Now.ToString() uses the current culture's format, so the timestamp text
            // depends on the machine's regional settings.
            swCodeWriter.WriteLine("(* Generated on: " + DateTime.Now.ToString() + " *)");
            swCodeWriter.WriteLine("(* DNP3 configurator version: 1.9.5 - 2017-10-30 *)");
            swCodeWriter.WriteLine("VAR_GLOBAL");
            // gxDNP3_Enable starts TRUE only when the root's Autostart is "1". While it is FALSE,
            // the cyclic code skips Init and returns early.
            swCodeWriter.WriteLine("\tgxDNP3_Enable\t\t\t\t            : BOOL := " + (cStammdaten.GetPropertyValueByName("Autostart") == "1").ToString().ToUpper() + ";");
            // stmp is either TRUE or FALSE, as chosen above.
            swCodeWriter.WriteLine("\tgxSSLEnable \t\t\t\t            : BOOL := " + stmp + "; (* If TRUE, TCP-connection via TLS/SSL *)");
            swCodeWriter.WriteLine("	(* Automatic generated variables *)");
            // Shared accumulator filled by CheckPropForGenVar. Entries are unique by their Value
            // text, so a variable name used by two elements is declared once.
            List<CProperty> lListOfProperty = new List<CProperty>();
            // Cast<IBaseConfElement> requires every returned element to be an IBaseConfElement.
            List<IBaseConfElement> lListObjList = Cglobal.DNP3Project.GetElementsByType(typeof(ICodeInterface)).Cast<IBaseConfElement>().ToList();
            foreach (IBaseConfElement iBaseConf in lListObjList)
            {
                foreach (CProperty cProp in iBaseConf.Properties)
                {
                    // Every property of every code element is checked, and the element is passed
                    // along so sibling properties can be looked up.
                    CheckPropForGenVar(cProp, lListOfProperty, iBaseConf);
                }
            }
            foreach (CProperty cProp in lListOfProperty)
            {
                	// Non-retained entries go into the plain block. Each line is the name, then a
                	// colon, then the type; a property holding xRun with type BOOL writes xRun :
                	// BOOL;.
                	if (cProp.Value.Retain == false)
                        swCodeWriter.WriteLine("	" + cProp.Value.Value + "			: " + cProp.Value.Type + ";");

            }
            swCodeWriter.WriteLine("END_VAR");
            
            // A second pass over the same list writes only retained entries, so each collected
            // property appears in exactly one of the two blocks.
            swCodeWriter.WriteLine("VAR_GLOBAL RETAIN");          
            swCodeWriter.WriteLine("	(* Automatic generated variables *)");
            foreach (CProperty cProp in lListOfProperty)
            {            
                if (cProp.Value.Retain)
                    swCodeWriter.WriteLine("	" + cProp.Value.Value + "			: " + cProp.Value.Type + ";");
            }
            swCodeWriter.WriteLine("END_VAR");
        }

        /// <summary>
        /// Writes a LIBRARY block for each library from CpropertyModel.GetLibraries whose
        /// UsingDevice list contains the tag of the current target. The target setting is looked up
        /// inside the loop, with the same result for each library. A library with a null
        /// UsingDevice list is skipped.
        /// </summary>
        private void Generate_Libraries(StreamWriter swCodeWriter)
        {
            foreach (CpropertyModel.CLibrary item in CpropertyModel.GetLibraries())
            {
                Cglobal.stcTargetSetting tyTarget = Cglobal.ListOfTargetSettings.Find(x => x.eTarget == Cglobal.eCurrentTarget);
                // UsingDevice is tested for null before Find, so libraries without a device list
                // are skipped rather than failing.
                if (item.UsingDevice != null && item.UsingDevice.Find(x => x == tyTarget.sTag) != null)
                {
                    // Only SecAuth exactly "0" excludes the two crypto libraries; any other value
                    // keeps them.
                    if (!((item.Name == "OblerioLibCrypto_01.lib" || item.Name == "OblerioLibCrypt.lib") && Cglobal.DNP3Project.GetConfiguration().GetPropertyValueByName("SecAuth") == "0"))
                    {
                        // Every block carries the same fixed header lines, with the library name
                        // on its own line.
                        swCodeWriter.WriteLine("LIBRARY");
                        swCodeWriter.WriteLine(item.Name);
                        swCodeWriter.WriteLine("(* @LIBRARYSYMFILEINFO := '0' *)");
                        swCodeWriter.WriteLine("NumOfPOUs: 1");
                        swCodeWriter.WriteLine("DNP3_Template: 2048");
                        swCodeWriter.WriteLine("NumOfGVLs: 1");
                        swCodeWriter.WriteLine("Globale_Variablen: 2048");
                        swCodeWriter.WriteLine("END_LIBRARY");
                        swCodeWriter.WriteLine("");
                    }
                }
            }
        }


        /// <summary>
        /// Writes a RESOURCE block with one task that calls prgDNP3_Main. Priority and interval are
        /// taken verbatim from the root's TaskPrio and TaskTime properties.
        /// </summary>
        private void Generate_Tasks(StreamWriter swCodeWriter)
        {
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("RESOURCE");
            IBaseConfElement cConf = Cglobal.DNP3Project.Where(x => x.IDParent == Guid.Empty).FirstOrDefault();            //Stammdaten
            // TaskTime is the same property whose milliseconds feed the accuracy values of the
            // device attribute table.
            swCodeWriter.WriteLine("TASK DNP3Task (PRIORITY := " + cConf.GetPropertyValueByName("TaskPrio") + ", INTERVAL := " + cConf.GetPropertyValueByName("TaskTime") + ");");
            swCodeWriter.WriteLine("prgDNP3_Main()");
            swCodeWriter.WriteLine("END_TASK");
            swCodeWriter.WriteLine("END_RESOURCE");
            swCodeWriter.WriteLine("");
        }

        /// <summary>
        /// When SecAuth is "0", or "1" while hidden, writes declarations of four WCRYPTO functions
        /// whose bodies are a lone empty statement. Any other SecAuth value writes nothing. The
        /// parameter lists are fixed text.
        /// </summary>
        private void Generate_DummyFunctionSecAuth(StreamWriter swCodeWriter)
        {
            //--------------------------------- Secure statistic configuration ------------------------------------
            CProperty cSecProp = Cglobal.DNP3Project.GetConfiguration().GetPropertyByName("SecAuth");
            // This condition is not the negation of the one in Generate_ProgrammCode_Init: a
            // SecAuth value other than "0" or "1" satisfies neither.
            if (cSecProp.Value.Value == "0" || (cSecProp.Value.Value == "1" && !cSecProp.IsVisible))
            {
                //WCRYPTO_fAddAllAlgorithm
                swCodeWriter.WriteLine("FUNCTION WCRYPTO_fAddAllAlgorithm : BOOL");
                swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)");
                swCodeWriter.WriteLine(";");
                swCodeWriter.WriteLine("END_FUNCTION");

                //WCRYPTO_fAesKeyUnwrap
                swCodeWriter.WriteLine("FUNCTION WCRYPTO_fAesKeyUnwrap : DINT ");
                swCodeWriter.WriteLine("VAR_INPUT");
                swCodeWriter.WriteLine("	pabWrappedData 	    : DWORD;");
                swCodeWriter.WriteLine("	diWrappedLen 	    : DINT;");
                swCodeWriter.WriteLine("	pabKek 		        : DWORD;");
                swCodeWriter.WriteLine("	diKekBits 			: DINT;");
                swCodeWriter.WriteLine("	pabKeyData 		    : DWORD;");
                swCodeWriter.WriteLine("END_VAR");
                swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)");
                swCodeWriter.WriteLine(";");
                swCodeWriter.WriteLine("END_FUNCTION");

                //WCRYPTO_fHmac
                swCodeWriter.WriteLine("FUNCTION WCRYPTO_fHmac : DINT");
                swCodeWriter.WriteLine("VAR_INPUT");
                swCodeWriter.WriteLine("	pabMsg 				: DWORD;");
                swCodeWriter.WriteLine("	diMsgLen 			: DINT;");
                swCodeWriter.WriteLine("	sAlg 				: STRING;");
                swCodeWriter.WriteLine("	pKey 				: DWORD;");
                swCodeWriter.WriteLine("	diKeyLen 			: DINT;");
                swCodeWriter.WriteLine("END_VAR");
                swCodeWriter.WriteLine("VAR_IN_OUT");
                // The signature array is bounded by the PLC constant WCRYPT_EVP_MAX_MD_SIZE and
                // passed in/out.
                swCodeWriter.WriteLine("    abSignature         : ARRAY [0..WCRYPT_EVP_MAX_MD_SIZE] OF BYTE;");
                swCodeWriter.WriteLine("END_VAR");
                swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)");
                swCodeWriter.WriteLine(";");
                swCodeWriter.WriteLine("END_FUNCTION");

                //WCRYPTO_fGmac
                swCodeWriter.WriteLine("FUNCTION WCRYPTO_fGmac : DINT ");
                swCodeWriter.WriteLine("VAR_INPUT");
                swCodeWriter.WriteLine("	pabAad 			    : DWORD;");
                swCodeWriter.WriteLine("	diAadLen 		    : DINT;");
                swCodeWriter.WriteLine("	sCipher 		    : STRING;");
                swCodeWriter.WriteLine("	pIv 			    : DWORD;");
                swCodeWriter.WriteLine("	diIvLen 		    : DINT;");
                swCodeWriter.WriteLine("	pKey 			    : DWORD;");
                swCodeWriter.WriteLine("	diKeyLen 		    : DINT;");
                swCodeWriter.WriteLine("	pabTag 			    : DWORD;");
                swCodeWriter.WriteLine("	diTagLen 		    : DINT;");
                swCodeWriter.WriteLine("END_VAR");
                swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)");
                swCodeWriter.WriteLine(";");
                swCodeWriter.WriteLine("END_FUNCTION");
            }

        }

        /// <summary>
        /// Writes program prgDNP3_GetLocal_IP, which outputs up to two interface addresses in aIP.
        /// Only for the target compared below does the body run a state machine around
        /// fbConfigTool. For every other target the body is a lone ';', so xDone and aIP keep their
        /// initial values.
        /// </summary>
        private void Generate_GetLocal_IP(StreamWriter swCodeWriter)
        {
            // The settings entry matching the current target decides which body is written.
            Cglobal.stcTargetSetting tyTarget = Cglobal.ListOfTargetSettings.Find(x => x.eTarget == Cglobal.eCurrentTarget);
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            swCodeWriter.WriteLine("(* @PATH := '' *)");
            swCodeWriter.WriteLine("(* @OBJECTFLAGS := '0, 8' *)");
            swCodeWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
            swCodeWriter.WriteLine("PROGRAM prgDNP3_GetLocal_IP");
            swCodeWriter.WriteLine("VAR_INPUT");
            swCodeWriter.WriteLine("	xStart				: BOOL;");
            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("VAR_OUTPUT");
            swCodeWriter.WriteLine("	xDone				: BOOL;");
            swCodeWriter.WriteLine("	aIP					: ARRAY[1..2] OF STRING(15);");
            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("VAR");
            // fbConfigTool is declared only for this target, and the CASE code that calls it is
            // written under the same condition, so the two tests must change together.
            if (tyTarget.eTarget == Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200)
            {
                swCodeWriter.WriteLine("	fbConfigTool		: configToolFB;");
            }
            swCodeWriter.WriteLine("	iState				: INT;");
            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)");
            if (tyTarget.eTarget == Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200)
            {
                // State 0 waits for xStart. States 1 and 2 read one interface each. Any other
                // state, including 100, reports done.
                swCodeWriter.WriteLine("CASE (iState) OF");
                swCodeWriter.WriteLine("	0:");
                swCodeWriter.WriteLine("		IF (xStart) THEN");
                // aIP is cleared before each run, so a failed query leaves an empty string.
                swCodeWriter.WriteLine("			SysMemSet(ADR(aIP), 0, SIZEOF(aIP));");
                swCodeWriter.WriteLine("			iState := 1;");
                // The command string is chosen at PLC runtime from C_DNP3_TARGET. A target
                // matching neither case goes straight to state 100 and reports done without
                // querying.
                swCodeWriter.WriteLine("			CASE (C_DNP3_TARGET) OF");
                swCodeWriter.WriteLine("				ENUMDNP3_TARGET_IPC:");
                swCodeWriter.WriteLine("					fbConfigTool.stCallString := 'get_actual_eth_config eth0 ip-address';");
                swCodeWriter.WriteLine("				ENUMDNP3_TARGET_PFC200:");
                swCodeWriter.WriteLine("					fbConfigTool.stCallString := 'get_eth_config X1 ip-address';");
                swCodeWriter.WriteLine("				ELSE (* ENUMDNP3_TARGET_8xx, *)");
                swCodeWriter.WriteLine("					iState := 100;");
                swCodeWriter.WriteLine("			END_CASE");
                swCodeWriter.WriteLine("		END_IF");
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("	1:	(* Eth0 auslesen *)");
                // The block runs until bDone. A result of 0 stores the result string; otherwise
                // aIP[1] stays cleared.
                swCodeWriter.WriteLine("		fbConfigTool(bEnable := TRUE);");
                swCodeWriter.WriteLine("		IF (fbConfigTool.bDone) THEN");
                swCodeWriter.WriteLine("			IF (fbConfigTool.iConfigToolResult = 0) THEN");
                swCodeWriter.WriteLine("				aIP[1] := fbConfigTool.stResultString;");
                swCodeWriter.WriteLine("			END_IF");
                // The block is disabled before the next command string is set, so state 2 starts a
                // fresh query.
                swCodeWriter.WriteLine("			fbConfigTool(bEnable:= FALSE);");
                swCodeWriter.WriteLine("			CASE (C_DNP3_TARGET) OF");
                swCodeWriter.WriteLine("				ENUMDNP3_TARGET_IPC:");
                swCodeWriter.WriteLine("					fbConfigTool.stCallString := 'get_actual_eth_config eth1 ip-address';");
                swCodeWriter.WriteLine("				ENUMDNP3_TARGET_PFC200:");
                swCodeWriter.WriteLine("					fbConfigTool.stCallString := 'get_eth_config X2 ip-address';");
                swCodeWriter.WriteLine("			END_CASE");
                // Advances from state 1 to state 2.
                swCodeWriter.WriteLine("			iState := iState + 1;");
                swCodeWriter.WriteLine("		END_IF");
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("	2:	(* Eth1 auslesen *)");
                swCodeWriter.WriteLine("		fbConfigTool(bEnable:= TRUE);");
                swCodeWriter.WriteLine("		IF (fbConfigTool.bDone) THEN");
                swCodeWriter.WriteLine("			IF (fbConfigTool.iConfigToolResult = 0) THEN");
                swCodeWriter.WriteLine("				aIP[2] := fbConfigTool.stResultString;");
                swCodeWriter.WriteLine("			END_IF");
                swCodeWriter.WriteLine("			fbConfigTool(bEnable:= FALSE);");
                // After the second interface, the program jumps to the final state.
                swCodeWriter.WriteLine("			iState := 100;");
                swCodeWriter.WriteLine("		END_IF");
                swCodeWriter.WriteLine("");
                // xDone is set in the final state, and the machine returns to state 0 only after
                // xStart goes FALSE, so holding xStart TRUE does not restart the query.
                swCodeWriter.WriteLine("	ELSE");
                swCodeWriter.WriteLine("		xDone := TRUE;");
                swCodeWriter.WriteLine("		IF (xStart = FALSE) THEN");
                swCodeWriter.WriteLine("			iState := 0;");
                swCodeWriter.WriteLine("		END_IF");
                swCodeWriter.WriteLine("END_CASE");
            }
            else
            {
                // Other targets get an empty program body.
                swCodeWriter.WriteLine(";");
            }
            swCodeWriter.WriteLine("END_PROGRAM");
        }
    
        /// <summary>
        /// Writes the link and unsolicited parameters for one Ethernet client into
        /// gfbDNP3_IP_Main.aLinkFB[iConnection]. iCIx is the 1-based client number used to build
        /// property names such as Client2_NetworkPort, while iConnection is the array slot. Only
        /// the first server in lListEthernet is read.
        /// </summary>
        private void SetUNS_ModeForEthernetClient(int iConnection, int iCIx, List<CServerEthernet> lListEthernet, StreamWriter swCodeWriter)
        {
            string stmp = string.Empty;

            // Protocol "2" takes the UDP link test interval as the link timer, and any other
            // protocol takes the keep-alive. The number is later written as seconds, so "10" gives
            // t#10s.
            if (lListEthernet[0].GetPropertyValueByName("Client" + iCIx.ToString() + "_NetworkProtocol") == "2")   //UDP-Mode
            {
                stmp = lListEthernet[0].GetPropertyValueByName("Client" + iCIx.ToString() + "_UDPLinkTest");
            }
            else
            {
                stmp = lListEthernet[0].GetPropertyValueByName("Client" + iCIx.ToString() + "_KeepAlive");
            }

            // The address text is passed through Cglobal.GetHexString and written after 16#, the
            // Structured Text hexadecimal prefix.
            swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].tyLinkPara.wMaLinkAdr      := 16#" + Cglobal.GetHexString(lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_MasterAdr")) + "; (* Master-Station Link-Adresse *)");
            // Every client gets the same own link address, SourceAdr of the server.
            swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].tyLinkPara.wSlLinkAdr      := 16#" + Cglobal.GetHexString(lListEthernet[0].GetPropertyValueByName("SourceAdr")) + "; (* Eigene Link-Adresse *)");
            
            
            // The protocol number is copied unchanged into the socket type.
            swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].tyLinkPara.bySockTyp       := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx.ToString() + "_NetworkProtocol") + "; (* 1 = UDP, 2 = TCP, 3 = TLS/SSL *)");
            // eSslTlsMethod is written only for protocol "3" and only when a TLSVersion property
            // exists in this client's _TLS_Dlg frame. Exists is checked first, so the Find on the
            // next line cannot return null.
            if(lListEthernet[0].GetPropertyValueByName("Client" + iCIx.ToString() + "_NetworkProtocol") == "3" &&
                lListEthernet[0].Properties.Exists(x => x.Name == "TLSVersion" && x.Position.Frame =="Client" + iCIx.ToString() + "_TLS_Dlg"))
                swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].tyLinkPara.eSslTlsMethod   := " + lListEthernet[0].Properties.Find(x => x.Name == "TLSVersion" && x.Position.Frame == "Client" + iCIx.ToString() + "_TLS_Dlg").Value.Value + ";");
            // The port binding number is copied verbatim.
            swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].tyLinkPara.byBindAt        := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx.ToString() + "_NetworkPortBinding") + "; (* Optional Binden auf X1 oder X2, 0: nicht binden, 1: Binden an X1, 2: Binden an X2 *)");
            // The validation flags become TRUE only for the value "1".
            swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].tyLinkPara.xMasterAdrCheck := " + (lListEthernet[0].GetPropertyValueByName("Client" + iCIx.ToString() + "_MasterAdr_Validate").ToLower() == "1").ToString().ToUpper()+ ";");
            
            swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].tyLinkPara.xIpAdrCheck     := " + (lListEthernet[0].GetPropertyValueByName("Client" + iCIx.ToString() + "IP_Validate").ToLower() == "1").ToString().ToUpper() + ";");
            // The port is copied verbatim as a number.
            swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].tyLinkPara.wPort           := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx.ToString() + "_NetworkPort") + ";");
            swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].tyLinkPara.tLinkTimer      := t#" + stmp + "s;");
            // Three allowed peer addresses per client are written as quoted strings from
            // ClientN_1_IP to ClientN_3_IP.
            swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].tyLinkPara.asIpAdr[1]      := '" + lListEthernet[0].GetPropertyValueByName("Client" + iCIx.ToString() + "_1_IP") + "';");
            swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].tyLinkPara.asIpAdr[2]      := '" + lListEthernet[0].GetPropertyValueByName("Client" + iCIx.ToString() + "_2_IP") + "';");
            swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].tyLinkPara.asIpAdr[3]      := '" + lListEthernet[0].GetPropertyValueByName("Client" + iCIx.ToString() + "_3_IP") + "';");
            // Zero or a negative value writes no unsolicited lines. A value of 6 or more writes
            // only byUNS_Mode, because no case matches. Non-numeric text makes Convert.ToInt32
            // throw.
            int iUnsMode = Convert.ToInt32(lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_Unsolicited"));
            if (iUnsMode > 0)
            {
                swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].fbAppLink.tyAppPara.byUNS_Mode := " + iUnsMode + ";(* Mode für Unsolicited responses, 0 = Disabled, 1 = Mode A, 2 = Mode B, 3 = Mode C, 4 = Mode D, 5 = Mode E *)");
            }
            // Modes A, B and D set support, confirm time and retries. A adds an inhibit count, B
            // and D add an inhibit time, and C and E write both.
            switch (iUnsMode)
            {
                case 1: // Mode A
                    swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].fbAppLink.xUNS_Supported := TRUE;     (* Unsolicited responses sind aus der Konfiguration freigegeben oder eben gesperrt *)");
                    swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].fbAppLink.tUNS_ConfirmTime := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedTimeout") + ";        (* Zeit die auf die Konfiguration einer Unsolicited Response gewartet wird *)");
                    swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].fbAppLink.iUNS_Retries := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedRetries") + ";      (* Anzahl der Wiederholungen die ein Unsolicited Response gesendet wird, wenn er nicht bestätigt wird *)");
                    swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].fbAppLink.iUNS_InhibitCnt := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedHoldCount") + ";     (* Verzögerung-Counter für das Auslösen eines Unsolicited Respons *)");
                    break;
                case 2: // Mode B
                    swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].fbAppLink.xUNS_Supported := TRUE;     (* Unsolicited responses sind aus der Konfiguration freigegeben oder eben gesperrt *)");
                    swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].fbAppLink.tUNS_ConfirmTime := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedTimeout") + ";        (* Zeit die auf die Konfiguration einer Unsolicited Response gewartet wird *)");
                    swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].fbAppLink.iUNS_Retries := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedRetries") + ";        (* Anzahl der Wiederholungen die ein Unsolicited Response gesendet wird, wenn er nicht bestätigt wird *)");
                    swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].fbAppLink.tUNS_InhibitTime := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedHoldTime") + ";       (* Verzögerung-Zeit für das Auslösen eines Unsolicited Response *)");
                    break;
                case 4: // Mode D
                    swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].fbAppLink.xUNS_Supported := TRUE;     (* Unsolicited responses sind aus der Konfiguration freigegeben oder eben gesperrt *)");
                    swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].fbAppLink.tUNS_ConfirmTime := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedTimeout") + ";        (* Zeit die auf die Konfiguration einer Unsolicited Response gewartet wird *)");
                    swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].fbAppLink.iUNS_Retries := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedRetries") + ";        (* Anzahl der Wiederholungen die ein Unsolicited Response gesendet wird, wenn er nicht bestätigt wird *)");
                    swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].fbAppLink.tUNS_InhibitTime := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedHoldTime") + ";       (* Verzögerung-Zeit für das Auslösen eines Unsolicited Response *)");
                    break;
                case 3: // Mode C
                case 5: // Mode E
                    swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].fbAppLink.xUNS_Supported := TRUE;     (* Unsolicited responses sind aus der Konfiguration freigegeben oder eben gesperrt *)");
                    swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].fbAppLink.tUNS_InhibitTime := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedHoldTime") + ";       (* Verzögerung-Zeit für das Auslösen eines Unsolicited Response *)");
                    swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].fbAppLink.iUNS_InhibitCnt := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedHoldCount") + ";       (* Verzögerung-Counter für das Auslösen eines Unsolicited Respons *)");
                    swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].fbAppLink.tUNS_ConfirmTime := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedTimeout") + ";        (* Zeit die auf die Konfiguration einer Unsolicited Response gewartet wird *)");
                    swCodeWriter.WriteLine("gfbDNP3_IP_Main.aLinkFB[" + iConnection + "].fbAppLink.tyAppPara.iUNS_Retries := " + lListEthernet[0].GetPropertyValueByName("Client" + iCIx + "_UnsolicitedRetries") + ";        (* Anzahl der Wiederholungen die ein Unsolicited Response gesendet wird, wenn er nicht bestätigt wird *)");
                    break;
            }
        }

        /// <summary>
        /// Serial counterpart of the Ethernet method. It writes into gafbDNP3_AppLink[i], with
        /// every field under tyAppPara, and reads unprefixed properties from the given serial
        /// server. No link parameters are written here, only the unsolicited mode and its timing.
        /// </summary>
        private void SetUNS_ModeForSerialClient(int i, CServerSerial cServer, StreamWriter swCodeWriter)
        {
            // The same value handling applies: zero or negative writes nothing, and values above 5
            // write only the mode.
            int iUnsMode = Convert.ToInt32(cServer.GetPropertyValueByName("Unsolicited"));
            if (iUnsMode > 0)
            {
                swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.byUNS_Mode := " + iUnsMode + ";(* Mode für Unsolicited responses, 0 = Disabled, 1 = Mode A, 2 = Mode B, 3 = Mode C, 4 = Mode D, 5 = Mode E *)");
            }
            // The mode-to-field mapping is the same as for Ethernet clients.
            switch (iUnsMode)
            {
                case 1: // Mode A
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.xUNS_Supported := TRUE;     (* Unsolicited responses sind aus der Konfiguration freigegeben oder eben gesperrt *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.tUNS_ConfirmTime := " + cServer.GetPropertyValueByName("UnsolicitedTimeout") + ";        (* Zeit die auf die Konfiguration einer Unsolicited Response gewartet wird *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.iUNS_Retries := " + cServer.GetPropertyValueByName("UnsolicitedRetries") + ";      (* Anzahl der Wiederholungen die ein Unsolicited Response gesendet wird, wenn er nicht bestätigt wird *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.iUNS_InhibitCnt := " + cServer.GetPropertyValueByName("UnsolicitedHoldCount") + ";     (* Verzögerung-Counter für das Auslösen eines Unsolicited Respons *)");
                    break;
                case 2: // Mode B
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.xUNS_Supported := TRUE;     (* Unsolicited responses sind aus der Konfiguration freigegeben oder eben gesperrt *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.tUNS_ConfirmTime := " + cServer.GetPropertyValueByName("UnsolicitedTimeout") + ";        (* Zeit die auf die Konfiguration einer Unsolicited Response gewartet wird *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.iUNS_Retries := " + cServer.GetPropertyValueByName("UnsolicitedRetries") + ";        (* Anzahl der Wiederholungen die ein Unsolicited Response gesendet wird, wenn er nicht bestätigt wird *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.tUNS_InhibitTime := " + cServer.GetPropertyValueByName("UnsolicitedHoldTime") + ";       (* Verzögerung-Zeit für das Auslösen eines Unsolicited Response *)");
                    break;
                case 4: // Mode D
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.xUNS_Supported := TRUE;     (* Unsolicited responses sind aus der Konfiguration freigegeben oder eben gesperrt *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.tUNS_ConfirmTime := " + cServer.GetPropertyValueByName("UnsolicitedTimeout") + ";        (* Zeit die auf die Konfiguration einer Unsolicited Response gewartet wird *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.iUNS_Retries := " + cServer.GetPropertyValueByName("UnsolicitedRetries") + ";        (* Anzahl der Wiederholungen die ein Unsolicited Response gesendet wird, wenn er nicht bestätigt wird *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.tUNS_InhibitTime := " + cServer.GetPropertyValueByName("UnsolicitedHoldTime") + ";       (* Verzögerung-Zeit für das Auslösen eines Unsolicited Response *)");
                    break;
                case 3: // Mode C
                case 5: // Mode E
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.xUNS_Supported := TRUE;     (* Unsolicited responses sind aus der Konfiguration freigegeben oder eben gesperrt *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.tUNS_InhibitTime := " + cServer.GetPropertyValueByName("UnsolicitedHoldTime") + ";       (* Verzögerung-Zeit für das Auslösen eines Unsolicited Response *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.iUNS_InhibitCnt := " + cServer.GetPropertyValueByName("UnsolicitedHoldCount") + ";       (* Verzögerung-Counter für das Auslösen eines Unsolicited Respons *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.tUNS_ConfirmTime := " + cServer.GetPropertyValueByName("UnsolicitedTimeout") + ";        (* Zeit die auf die Konfiguration einer Unsolicited Response gewartet wird *)");
                    swCodeWriter.WriteLine("gafbDNP3_AppLink[" + i + "].tyAppPara.iUNS_Retries := " + cServer.GetPropertyValueByName("UnsolicitedRetries") + ";        (* Anzahl der Wiederholungen die ein Unsolicited Response gesendet wird, wenn er nicht bestätigt wird *)");
                    break;
            }
        }

        /// <summary>
        /// Collects a property whose value names a variable to auto-declare, unless an entry with
        /// the same Value text is already in ListOfProperty. With AutoDecRefObject set, cProp is a
        /// switch, active when AutoDeclare is set and its value is "1". The variable name then
        /// comes from the sibling property that AutoDecRefObject names, matched case-insensitively.
        /// Otherwise cProp itself must be an auto-declared, visible, non-empty variable name.
        /// </summary>
        private void CheckPropForGenVar(CProperty cProp,List<CProperty> ListOfProperty,IBaseConfElement iElem)
		{
            if (!string.IsNullOrEmpty(cProp.AutoDecRefObject))
            {
                if (cProp.Value.AutoDeclare && cProp.Value.Value == "1")
                {
                    // Names are compared in lower case on both sides, so a reference written in
                    // different case still finds the sibling.
                    CProperty cPropVar = iElem.Properties.Find(x => x.Name.ToLower() == cProp.AutoDecRefObject.ToLower());
                    if (cPropVar != null)
                    {
                        // Values containing % (an IEC direct address) or [ (an array element
                        // access) are not collected, and neither are hidden or empty ones.
                        if (cPropVar.Value.Varname && cPropVar.Value.Value != "" && cPropVar.IsVisible && cPropVar.Value.Value.IndexOf("%") == -1 && cPropVar.Value.Value.IndexOf("[") == -1)
                        {
                            // The first property with a given name wins. If two elements both use
                            // xRun, only the first property's Type and Retain decide its
                            // declaration.
                            if (ListOfProperty.Find(x => x.Value.Value == cPropVar.Value.Value) == null)
                            {
                                ListOfProperty.Add(cPropVar);
                            }
                        }
                    }
                }
            }
            else if (cProp.Value.AutoDeclare &&
                     cProp.Value.Value != "" &&
                     cProp.Value.Varname &&
                     cProp.Value.Value != "" &&
                     cProp.IsVisible &&
                     cProp.Value.Value.IndexOf("%") == -1 &&
                     cProp.Value.Value.IndexOf("[") == -1)
            {
                // The same first-wins deduplication applies on the direct path.
                if (ListOfProperty.Find(x => x.Value.Value == cProp.Value.Value) == null)
                {
                    ListOfProperty.Add(cProp);
                }
            }
            // A retained property is collected even when the auto-declare tests above failed,
            // provided no entry with the same Value text exists yet.
            if (cProp.Value.Retain)
            {
                if (ListOfProperty.Find(x => x.Value.Value == cProp.Value.Value) == null)
                {
                    ListOfProperty.Add(cProp);
                }
            }

        }
        #endregion
    }
}
