using System;
using System.IO;
using System.Collections.Generic;

namespace IEC61850Konfigurator
{
    class CTestCodeGen
    {
        /// <summary>
        /// Switches the generator on or off. When false, CheckModel leaves TestList empty, and
        /// Create_TestCode and Create_TestDUT write nothing.
        /// </summary>
        public static bool xAddTestCode = false;
        /// <summary>
        /// Shared by all static methods. Each CheckModel call replaces it, and the two writers read
        /// it. It holds one entry per logical node that gave at least one qualifying data object.
        /// </summary>
        private static List<CTest_Code> TestList = new List<CTest_Code>();
        /// <summary>
        /// One shared generator with no fixed seed, so the generated literals differ between calls
        /// and between runs.
        /// </summary>
        private static Random cRandom = new Random();

        /// <summary>
        /// Collects what one logical node adds to the test: struct members in DUTList and
        /// assignment lines in ListOfCode. Used turns true with the first AddItem, which is how
        /// CheckModel drops nodes that added nothing.
        /// </summary>
        public class CTest_Code
        {
            public Boolean Used { get; set; }
            /// <summary>
            /// The highest instance number of the data objects added, not a total. It sets the upper
            /// bound of the declared array.
            /// </summary>
            public int Count { get; set; }

            public List<CDUTEntry> DUTList { get; set; }
            public List<string> ListOfCode { get; set; }

            public CTest_Code()
            {
                this.DUTList = new List<CDUTEntry>();
                this.ListOfCode = new List<string>();
            }

            /// <summary>
            /// Adds every attribute of one data object. Each attribute gets a member declaration
            /// unless that name and type are already listed, and one assignment line, or two for a
            /// Timestamp. Each line gives the same random literal to both the array member and the
            /// device attribute, in the form atyTestArray[n].member := path.attribute := value;, so
            /// the sent array mirrors what was set on the device. cLogicalDevice is not read here.
            /// </summary>
            public void AddItem(ClogicalDevice cLogicalDevice, ClogicalNode cLogicalNode, CdataObject cDataObject)
            {
                this.Used = true;
                // Count only grows: adding instances 2 and then 1 leaves it at 2.
                this.Count = Math.Max(this.Count, cDataObject.nInstanz);

                //DUT
                //CODE
                String sName = "gfbIEC61850_LogicalDevice." + cLogicalNode.sPraefix + cLogicalNode.sName + cLogicalNode.nInstanz.ToString() + ".fb" + cDataObject.sFullName + ".";
                // The array index is the instance number, so a member is named after its node and
                // data object too: Ind1 and IntIn1 of GGIO1 fill GGIO1_Ind_stVal and
                // GGIO1_IntIn_stVal of element 1.
                String sMember = cLogicalNode.sPraefix + cLogicalNode.sName + cLogicalNode.nInstanz.ToString() + "_" + cDataObject.sName + "_";
                foreach (CdataAttribute CDataAttribute in cDataObject.Nodes)
                {
                    // Adding the same data object twice adds no second member, but its assignment
                    // lines are added again.
                    if (!this.DUTList.Exists(x => (x.Name == sMember + CDataAttribute.sName)&&(x.Type == CDataAttribute.sType)))
                    {
                        this.DUTList.Add(new CDUTEntry(sMember + CDataAttribute.sName, CDataAttribute.sType));
                    } 
                    // A Timestamp is filled through its two parts. dtDT gets a DWORD_TO_DT
                    // conversion of a random number, and dwQuality gets a random INT32U value.
                    if(CDataAttribute.sType != "Timestamp")
                    {
                        this.ListOfCode.Add("atyTestArray[" + cDataObject.nInstanz.ToString() + "]." + sMember + CDataAttribute.sName + " := " + sName + CDataAttribute.sName + " := " + GetRandomVal(CDataAttribute.sType) + ";");
                    }
                    else
                    {
                        this.ListOfCode.Add("atyTestArray[" + cDataObject.nInstanz.ToString() + "]." + sMember + CDataAttribute.sName + ".dtDT := " + sName + CDataAttribute.sName + ".dtDT := " + GetRandomVal("DT") + ";");
                        this.ListOfCode.Add("atyTestArray[" + cDataObject.nInstanz.ToString() + "]." + sMember + CDataAttribute.sName + ".dwQuality := " + sName + CDataAttribute.sName + ".dwQuality := " + GetRandomVal("INT32U") + ";");
                    }
                }
            }

            /// <summary>
            /// Returns a random literal as text for a type name. Random.Next excludes its upper
            /// bound, so INT16 yields -32768 to 32766, Quality and INT16U yield 0 to 254, and
            /// INT32U yields 0 to 2147483646. Any unlisted type is treated as an enum and yields
            /// -127 to 126.
            /// </summary>
            private String GetRandomVal(String sType)
            {
                if (sType == "INT16")
                {
                    Int32 nRan = cRandom.Next(-32768, 32767);
                    return nRan.ToString();
                }
                else if (sType == "INT32")
                {
                    Int32 nRan = cRandom.Next(Int32.MinValue, Int32.MaxValue);
                    return nRan.ToString();
                }
                else if (sType == "BOOLEAN")
                {
                    // Next(0, 2) yields 0 or 1, so TRUE and FALSE are equally likely.
                    if(cRandom.Next(0, 2) != 0)
                    {
                        return "TRUE";
                    }
                    else
                    {
                        return "FALSE";
                    }
                    
                }
                else if ((sType == "Quality")||(sType == "INT16U"))
                {
                    Int32 nRan = cRandom.Next(0, 255);
                    return nRan.ToString();
                }
                else if (sType == "INT32U")
                {
                    Int32 nRan = cRandom.Next(0, Int32.MaxValue);
                    return nRan.ToString();
                }
                else if (sType == "DT")
                {
                    // Wraps a number from 0 to 2147483646 in a DWORD_TO_DT call, so the PLC
                    // conversion, not .NET, turns it into a date.
                    return "DWORD_TO_DT(" + cRandom.Next(0, Int32.MaxValue).ToString() + ")";
                }
                else if(sType == "AnalogueValue")
                {
                    Int32 nRan = cRandom.Next(Int32.MinValue, Int32.MaxValue);
                    return nRan.ToString();
                }
                else // Enums
                {
                    return cRandom.Next(-127, 127).ToString();
                }
            }
        }

        /// <summary>
        /// One member of the generated struct: its name and its type name. Create_TestDUT later
        /// overwrites the type with an alias name where a mapping applies.
        /// </summary>
        public class CDUTEntry
        {
            public String Name { get; set; }
            public String Type { get; set; }

            public CDUTEntry(String sName, String sType)
            {
                this.Name = sName;
                this.Type = sType;
            }
        }

        /// <summary>
        /// Rebuilds TestList from one logical device. The list is reset before the flag is checked,
        /// so calling this again with xAddTestCode off also clears earlier results.
        /// </summary>
        public static void CheckModel(ClogicalDevice cLogicalDevice)
        {
            TestList = new List<CTest_Code>();
            String sName = String.Empty;

            if(xAddTestCode == false)
            {
                return;
            }

            foreach (ClogicalNode cLogicalNode in cLogicalDevice.Nodes)
            {
                sName = cLogicalDevice.sName + "_" + cLogicalNode.sName;
                CTest_Code cTestDUT = new CTest_Code();
                foreach (CdataObject cDataObject in cLogicalNode.Nodes)
                {
                    // The generated array starts at index 1 and is indexed by instance number, so
                    // objects with an instance of 0 or less are left out.
                    if (cDataObject.nInstanz >= 1)
                    {
                        cTestDUT.AddItem(cLogicalDevice, cLogicalNode, cDataObject);
                    }
                }

                // A node whose data objects all have an instance below 1 leaves Used false and is
                // not listed.
                if (cTestDUT.Used == true)
                {
                    TestList.Add(cTestDUT);
                }
            }
        }

        public static void Create_TestCode(StreamWriter FileWriter)
        {
            if (xAddTestCode == false)
            {
                return;
            }

            //Head
            FileWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            FileWriter.WriteLine("(* @PATH := '\\/Generated POUs' *)");
            FileWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
            FileWriter.WriteLine("PROGRAM IEC61850_PerformanceTest");
            //VAR
            FileWriter.WriteLine("VAR");
            //VAR_DUT
            int nMaxCount = 0;
            // Nodes share the array: element n holds instance n of every node. The bound is
            // therefore the largest Count of all entries, so Counts of 2 and 5 give ARRAY[1..5].
            foreach (CTest_Code cTestDUT in TestList)
            {
                nMaxCount = Math.Max(nMaxCount, cTestDUT.Count);
            }
            if (TestList.Count > 0)
            {
                // One array declaration covers all entries. The largest Count is the upper bound,
                // so a largest Count of 3 declares ARRAY[1..3].
                FileWriter.WriteLine("\tatyTestArray\t\t\t: ARRAY[1.." + nMaxCount + "] OF tyTestStruct;");
            }
            FileWriter.WriteLine("\tnState\t\t\t\t\t: INT;");

            //TCP-SERVER
            FileWriter.WriteLine("\tfbTCPServer\t\t\t\t: IEC61850_TCPHandle := (nPort := 10000);");
            FileWriter.WriteLine("\t(* Daten für den benötigten Socket *)");
            FileWriter.WriteLine("\tdiMaxDataSize\t\t\t: DINT := 5000;\t\t(* Max size of data to transmitt; if size = 0 default values are used *)");
            FileWriter.WriteLine("\tdiMaxConnections\t\t: DINT := 4;");
            FileWriter.WriteLine("\tdwOptNoDelay\t\t\t: DWORD := 1;");
            FileWriter.WriteLine("\tdwNoneBlocking\t\t\t: DWORD := 1;");
            FileWriter.WriteLine("\tdiOptionValue\t\t\t: DINT := 1;");
            FileWriter.WriteLine("\tsa\t\t\t\t\t\t: SOCKADDRESS;");
            FileWriter.WriteLine("\txResult\t\t\t\t\t: BOOL;");
            FileWriter.WriteLine("\tdwReUseAdr\t\t\t\t: DWORD := 1;");
            FileWriter.WriteLine("\txReturn\t\t\t\t\t: BOOL;");
            FileWriter.WriteLine("\ttyKeepAlive\t\t\t\t: IEC61850_SocketKeepAlive;");
            FileWriter.WriteLine("\tdiReturnVal             : DINT;");
            FileWriter.WriteLine("\tdiLen                   : DINT;");
            FileWriter.WriteLine("\tdiTxDataSize            : DINT;");
            FileWriter.WriteLine("\tdwTxData                : DWORD;");
            FileWriter.WriteLine("END_VAR");


            //ST-Code
            foreach (CTest_Code cTestDUT in TestList)
            {
                // These lines come before the CASE, so every cycle assigns the same generated
                // literals again before the server step runs.
                foreach (String sCode in cTestDUT.ListOfCode)
                {
                    FileWriter.WriteLine(sCode);
                }
            }
            FileWriter.WriteLine(String.Empty);

            //TCP-SERVER
            FileWriter.WriteLine("(* TCP Server *)");
            // State 0 creates the socket and sets buffer sizes, address reuse and TCP_NODELAY. It
            // then binds to any address on port 10000, listens, and switches the socket to
            // non-blocking. A failed bind or listen closes the socket and marks it invalid. The
            // state advances only once the socket is valid, so a failure is retried on the next
            // cycle.
            FileWriter.WriteLine("CASE (nState) OF");
            FileWriter.WriteLine("\t0:\t(* Socket erstellen *)");
            FileWriter.WriteLine("\t\tIF (fbTCPServer.diLocalSocket = SOCKET_INVALID) THEN");
            FileWriter.WriteLine("\t\t\tfbTCPServer.diLocalSocket := SysSockCreate(SOCKET_AF_INET, SOCKET_STREAM, 0);");
            FileWriter.WriteLine("\t\t\tIF fbTCPServer.diLocalSocket <> SOCKET_INVALID THEN");
            FileWriter.WriteLine("\t\t\t\tIF diMaxDataSize <> 0 THEN");
            FileWriter.WriteLine("\t\t\t\t\tSysSockSetOption(fbTCPServer.diLocalSocket, SOCKET_SOL, SOCKET_SO_SNDBUF, ADR(diMaxDataSize), SIZEOF(diMaxDataSize));");
            FileWriter.WriteLine("\t\t\t\t\tSysSockSetOption(fbTCPServer.diLocalSocket, SOCKET_SOL, SOCKET_SO_RCVBUF, ADR(diMaxDataSize), SIZEOF(diMaxDataSize));");
            FileWriter.WriteLine("\t\t\t\t\t(* Set option to reuse address if connection is termiated through ELREVIA reset *)");
            FileWriter.WriteLine("\t\t\t\t\tSysSockSetOption(fbTCPServer.diLocalSocket, SOCKET_SOL, SOCKET_SO_REUSEADDR, ADR(diOptionValue), SIZEOF(diOptionValue) );");
            FileWriter.WriteLine("\t\t\t\tEND_IF");
            FileWriter.WriteLine("\t\t\t\tSysSockSetOption(fbTCPServer.diLocalSocket, SOCKET_SOL, SOCKET_SO_REUSEADDR, ADR(dwReUseAdr), SIZEOF(dwReUseAdr));");
            FileWriter.WriteLine("\t");
            FileWriter.WriteLine("\t\t\t\tdwOptNoDelay := 1;");
            FileWriter.WriteLine("\t\t\t\txReturn := SysSockSetOption(fbTCPServer.diLocalSocket, SOCKET_IPPROTO_TCP, SOCKET_TCP_NODELAY, ADR(dwOptNoDelay), SIZEOF(dwOptNoDelay));");
            FileWriter.WriteLine("\t\t");
            FileWriter.WriteLine("\t\t\t\tsa.sin_family := SOCKET_AF_INET;");
            FileWriter.WriteLine("\t\t\t\tsa.sin_addr := SOCKET_INADDR_ANY;");
            FileWriter.WriteLine("\t\t\t\tsa.sin_port := SysSockHtons(10000);");
            FileWriter.WriteLine("\t\t\t\txResult := SysSockBind(fbTCPServer.diLocalSocket, ADR(sa), SIZEOF(sa));");
            FileWriter.WriteLine("\t\t\t\tIF xResult = FALSE THEN");
            FileWriter.WriteLine("\t\t\t\t\tSysSockClose(fbTCPServer.diLocalSocket);");
            FileWriter.WriteLine("\t\t\t\t\tfbTCPServer.diLocalSocket := SOCKET_INVALID;");
            FileWriter.WriteLine("\t\t\t\tELSE");
            FileWriter.WriteLine("\t\t\t\t\txResult := SysSockListen(fbTCPServer.diLocalSocket, diMaxConnections);");
            FileWriter.WriteLine("\t\t\t\t\tIF xResult = FALSE THEN");
            FileWriter.WriteLine("\t\t\t\t\t\tSysSockClose(fbTCPServer.diLocalSocket);");
            FileWriter.WriteLine("\t\t\t\t\t\tfbTCPServer.diLocalSocket := SOCKET_INVALID;");
            FileWriter.WriteLine("\t\t\t\t\tEND_IF");
            FileWriter.WriteLine("\t\t\t\t\tSysSockIoctl(fbTCPServer.diLocalSocket, SOCKET_FIONBIO, ADR(dwNoneBlocking));");
            FileWriter.WriteLine("");
            FileWriter.WriteLine("\t\t\t\tEND_IF");
            FileWriter.WriteLine("\t\t\tEND_IF");
            FileWriter.WriteLine("\t\tEND_IF");
            FileWriter.WriteLine("\t\tIF (fbTCPServer.diLocalSocket <> SOCKET_INVALID) THEN");
            FileWriter.WriteLine("\t\t\tnState := nState + 1;");
            FileWriter.WriteLine("\t\tEND_IF");
            FileWriter.WriteLine("");
            FileWriter.WriteLine("\t1:\t(* Warte auf Verbindung *)");
            FileWriter.WriteLine("\t\tfbTCPServer.Open();");
            // Once a client is open, the send offset is reset and the full byte size of
            // atyTestArray becomes the amount to send.
            FileWriter.WriteLine("\t\tIF (fbTCPServer.xOpen) THEN");
            FileWriter.WriteLine("\t\t\tdiReturnVal := 0;");
            FileWriter.WriteLine("\t\t\tdwTxData := ADR(atyTestArray);");
            FileWriter.WriteLine("\t\t\tdiTxDataSize :=  SIZEOF(atyTestArray);");
            FileWriter.WriteLine("\t\t\tnState := nState + 1;");
            FileWriter.WriteLine("\t\tEND_IF");
            FileWriter.WriteLine("");
            FileWriter.WriteLine("\t2:\t(* Senden *)");
            // dwTxData is the array start plus the bytes sent so far. Only a positive send result
            // is added to the count.
            FileWriter.WriteLine("      dwTxData := ADR(atyTestArray) + diReturnVal;");
            FileWriter.WriteLine("      diLen := (diTxDataSize - diReturnVal);");
            // Trace for a 100-byte array: a first send of 60 bytes leaves diReturnVal at 60, the
            // next call sends the remaining 40 from offset 60, and reaching 100 moves to state 3.
            // A result of 0 or less changes nothing, so the send is tried again on the next cycle.
            FileWriter.WriteLine("      diLen := SysSockSend(fbTCPServer.ClientAccept.diSocket, dwTxData, diLen, 0);");
            FileWriter.WriteLine("      IF (diLen > 0) THEN");
            FileWriter.WriteLine("        diReturnVal := diReturnVal + diLen;");
            FileWriter.WriteLine("      END_IF");
            FileWriter.WriteLine("      IF (diReturnVal >= diTxDataSize) THEN");
            FileWriter.WriteLine("\t        nState := nState + 1;");
            FileWriter.WriteLine("      END_IF");
            FileWriter.WriteLine("");
            // After closing, state 4 returns to state 1 rather than 0, so the listening socket is
            // kept and each new client receives the array once.
            FileWriter.WriteLine("\t3:\t(* Schließen *)");
            FileWriter.WriteLine("\t\tfbTCPServer.Close();");
            FileWriter.WriteLine("\t\tnState := nState + 1;");
            FileWriter.WriteLine("\t4:");
            FileWriter.WriteLine("\t\tnState := 1;");

            FileWriter.WriteLine("END_CASE");
            FileWriter.WriteLine("END_PROGRAM");
        }

        /// <summary>
        /// Writes the program call without checking xAddTestCode, so the caller decides whether the
        /// call belongs in the output.
        /// </summary>
        public static void Create_TestCall(StreamWriter FileWriter)
        {
            FileWriter.WriteLine("IEC61850_PerformanceTest();");
        }

        /// <summary>
        /// Writes tyTestStruct first, then the alias types its members need. The first pass maps
        /// types in place: INT16 and enum types map to DINT aliases, while BOOLEAN, Quality and
        /// INT16U map to DWORD aliases. Each alias line is kept once, and other types keep their
        /// name. The DUTList entries themselves are renamed, not copied.
        /// </summary>
        public static void Create_TestDUT(StreamWriter FileWriter)
        {
            if (xAddTestCode == false)
            {
                return;
            }

            List<String> ListOfEnums = new List<String>();

            foreach (CTest_Code cTestDUT in TestList)
            {
                //Erst alle Structs
                foreach (CDUTEntry cDUT in cTestDUT.DUTList)
                {
                    String sAlias = String.Empty;

                    if (cDUT.Type == "INT16")
                    {
                        cDUT.Type = "INT16_TEST";
                        sAlias = "TYPE tyIEC61850_AT_INT16_TEST : DINT;";
                    }
                    else if (cDUT.Type == "BOOLEAN")
                    {
                        cDUT.Type = "BOOL_TEST";
                        sAlias = "TYPE tyIEC61850_AT_BOOL_TEST : DWORD;";
                    }
                    else if ((cDUT.Type == "Quality")||(cDUT.Type == "INT16U"))
                    {
                        cDUT.Type = "DWORD_TEST";
                        sAlias = "TYPE tyIEC61850_AT_DWORD_TEST : DWORD;";
                    }
                    else if (CXML61850Description.EnumList.Exists(x => (x.Name == cDUT.Type)))
                    {
                        cDUT.Type = "DINT_TEST";
                        sAlias = "TYPE tyIEC61850_AT_DINT_TEST : DINT;";
                    }

                    if (!String.IsNullOrEmpty(sAlias))
                    {
                        if (!ListOfEnums.Exists(x => (x == sAlias)))
                        {
                            ListOfEnums.Add(sAlias);
                        }
                    }
                }
            }

            // One struct, tyTestStruct, holds the members of all entries; each name is declared once.
            List<String> ListOfMembers = new List<String>();
            if (TestList.Count > 0)
            {
                FileWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
                FileWriter.WriteLine("(* @PATH := '' *)");
                FileWriter.WriteLine("(* @OBJECTFLAGS := '0, 8' *)");
                FileWriter.WriteLine("TYPE tyTestStruct :");
                FileWriter.WriteLine("STRUCT");

                foreach (CTest_Code cTestDUT in TestList)
                {
                    foreach (CDUTEntry cDUT in cTestDUT.DUTList)
                    {
                        // Only the name is compared, so when two entries share a name with
                        // different types, the first one listed decides the member type.
                        if (ListOfMembers.Contains(cDUT.Name))
                        {
                            continue;
                        }
                        ListOfMembers.Add(cDUT.Name);

                        // cDUT.Type here is the value after the renaming pass above, so an enum
                        // type has already become DINT_TEST by this point.
                        if(CXML61850Description.EnumList.Exists(x => (x.Name == cDUT.Type)))
                        {
                            FileWriter.WriteLine("\t" + cDUT.Name + "\t\t\t\t: " + "tyIEC61850_AT_ENUMERATED" + ";");
                        }
                        else
                        {
                            // An INT16 member thus becomes tyIEC61850_AT_INT16_TEST, matching the
                            // alias written below. An unmapped type such as INT32 becomes
                            // tyIEC61850_AT_INT32, and no alias is written for it here.
                            FileWriter.WriteLine("\t" + cDUT.Name + "\t\t\t\t: " + "tyIEC61850_AT_" + cDUT.Type + ";");
                        }
                    }
                }
                FileWriter.WriteLine("END_STRUCT");
                FileWriter.WriteLine("END_TYPE");
                FileWriter.WriteLine(String.Empty);
                FileWriter.WriteLine("(* @END_DECLARATION := '0' *)");
            }

            foreach (String sEnum in ListOfEnums)
            {
                FileWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
                FileWriter.WriteLine("(* @PATH := '' *)");
                FileWriter.WriteLine("(* @OBJECTFLAGS := '0, 8' *)");
                FileWriter.WriteLine(sEnum);
                FileWriter.WriteLine("END_TYPE");
                FileWriter.WriteLine(String.Empty);
                FileWriter.WriteLine("(* @END_DECLARATION := '0' *)");
            }

        }
    }
}
