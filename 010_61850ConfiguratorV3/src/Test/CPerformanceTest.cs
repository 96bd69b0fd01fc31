/*
 * Generates a PLC structured-text performance-test program and its data types from the checked
 * element that Find returns, treated as a data set. Both passes keep only the data set's children
 * whose name ends in a digit, and write nothing if none remain. In the program, each numbered
 * child's live values are copied into its own array slot. A state machine then reads a byte copy
 * of the same array over TCP port 10000 and counts mismatches. The types describe one array
 * element, built from the first numbered child's attributes, plus nested structures and scalar
 * aliases.
 */
using System;
using System.Collections.Generic;
using System.IO;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.IEC61850.Class.Basic.Enum;

namespace _61850ConfiguratorV3.Test
{
    class CPerformanceTest
    {
        /// <summary>
        /// The program is written first and the types second, into the same writer. Each pass looks
        /// up the checked element again on its own.
        /// </summary>
        public void Generate(StreamWriter swCodeWriter)
        {
            GenerateCode(swCodeWriter);
            GenerateDUT(swCodeWriter);
        }


        /// <summary>
        /// Holds a structure in memory before it is written. Entries keep insertion order, which
        /// becomes the field order of the emitted STRUCT.
        /// </summary>
        class CDUT
        {
            public string Name { get; set; }
            public List<CDUTEntry> ListOfEntries { get; set; }
            
            public CDUT(string sName)
            {
                Name = sName;
                ListOfEntries = new List<CDUTEntry>();
            }
        }

        /// <summary>
        /// Type holds a bare suffix: the writer adds the "tyIEC61850C_AT_" prefix, and the alias
        /// pass may rewrite the suffix in place.
        /// </summary>
        class CDUTEntry
        {
            public string Name { get; set; }
            public string Type { get; set; }

            public CDUTEntry(string sName, string sType)
            {
                Name = sName;
                Type = sType;
            }
        }

        /// <summary>
        /// Works in three steps: it builds every structure, then rewrites scalar types while
        /// collecting aliases, then writes the structs followed by the aliases. Only listofDO[0]
        /// decides the fields of tyTestStruct, which the program uses for every array slot.
        /// </summary>
        private void GenerateDUT(StreamWriter swCodeWriter)
        {
            List<CDUT> listofdut = new List<CDUT>();
            // Alias declarations are deduplicated by exact text, so a type mapped from several
            // entries is declared once.
            List<string> listofalias = new List<string>();

            IBaseElement pDataSet = CGlobal.cClientProject.Find(x => x.Checked);

            List<IBaseElement> listofDO = new List<IBaseElement>();

            if (pDataSet != null)
            {
                listofDO = CGlobal.cClientProject.GetChildNodes(pDataSet.ID);
                
                // Keeps only children whose name ends in a digit, the numbered entries. An empty
                // name would throw here; an empty result writes no types.
                listofDO.RemoveAll(x => !CGlobal.IsNumeric(x.Name[x.Name.Length-1]));
                if (listofDO.Count == 0)
                    return;

                CDUT maindut = new CDUT("tyTestStruct");

                // Only CDataAttribute children become fields; children of any other kind are
                // skipped.
                foreach (IBaseElement pDO in CGlobal.cClientProject.GetChildNodes(listofDO[0].ID))
                {
                    if (pDO is CDataAttribute)
                    {
                        CDataAttribute pDA = (pDO as CDataAttribute);
                        string type = pDA.BasicType;
                        // An attribute with sub-elements becomes a nested structure, created once
                        // per StructType and looked up by name. Later attributes with the same
                        // StructType reuse it without reading their children. Example: StructType
                        // "Vector" gives the structure "tyIEC61850C_AT_Vector_Test" and the field
                        // type suffix "Vector_Test".
                        if (CGlobal.cClientProject.HaveSubElements(pDA.ID))
                        {
                            if (!listofdut.Exists(x => x.Name == "tyIEC61850C_AT_" + pDA.StructType + "_Test"))
                            {
                                CDUT dut = new CDUT("tyIEC61850C_AT_" + pDA.StructType + "_Test");

                                // Nested entries take each child's BasicType as it is; deeper
                                // sub-elements are not expanded into further structures.
                                foreach (CDataAttribute subpDA in CGlobal.cClientProject.GetChildNodes(pDA.ID))
                                {
                                    dut.ListOfEntries.Add(new CDUTEntry(subpDA.Name, subpDA.BasicType));
                                }
                                listofdut.Add(dut);
                            }
                            type = pDA.StructType + "_Test";
                        }

                        maindut.ListOfEntries.Add(new CDUTEntry(pDA.Name, type));
                    }
                }

                // The main structure is added last, so the nested types it uses are declared
                // before it in the output.
                listofdut.Add(maindut);

                // Entry types are rewritten in place for the nested and main structures alike.
                // Types that match no branch pass through unchanged. Example: "INT16" becomes
                // "INT16_TEST", which is written as tyIEC61850C_AT_INT16_TEST and declared as
                // DINT.
                foreach (CDUT dut in listofdut)
                {
                    foreach (CDUTEntry duteS in dut.ListOfEntries)
                    {
                        string sAlias = string.Empty;

                        if (duteS.Type == "INT16")
                        {
                            duteS.Type = "INT16_TEST";
                            sAlias = "TYPE tyIEC61850C_AT_INT16_TEST : DINT;";
                        }
                        else if (duteS.Type == "BOOLEAN")
                        {
                            duteS.Type = "BOOL_TEST";
                            sAlias = "TYPE tyIEC61850C_AT_BOOL_TEST : DWORD;";
                        }
                        else if (duteS.Type == "Quality" || duteS.Type == "INT16U")
                        {
                            duteS.Type = "DWORD_TEST";
                            sAlias = "TYPE tyIEC61850C_AT_DWORD_TEST : DWORD;";
                        }
                        else if (duteS.Type == "Enum")
                        {
                            duteS.Type = "DINT_TEST";
                            sAlias = "TYPE tyIEC61850C_AT_DINT_TEST : DINT;";
                        }

                        if (!string.IsNullOrEmpty(sAlias))
                        {
                            if (!listofalias.Exists(x => x == sAlias))
                            {
                                listofalias.Add(sAlias);
                            }
                        }

                    }
                }

                foreach (CDUT dut in listofdut)
                {
                    swCodeWriter.WriteLine(@"(* @NESTEDCOMMENTS := 'Yes' *)");
                    swCodeWriter.WriteLine(@"(* @PATH := '' *)");
                    swCodeWriter.WriteLine(@"(* @OBJECTFLAGS := '0, 8' *)");

                    swCodeWriter.WriteLine(@"TYPE " + dut.Name + " :");
                    swCodeWriter.WriteLine(@"STRUCT");
                    foreach (CDUTEntry entry in dut.ListOfEntries)
                    {
                        swCodeWriter.WriteLine("\t" + entry.Name + "\t\t\t\t: tyIEC61850C_AT_" + entry.Type + ";");
                    }
                    swCodeWriter.WriteLine(@"END_STRUCT");
                    swCodeWriter.WriteLine(@"END_TYPE");

                    swCodeWriter.WriteLine(String.Empty);

                    swCodeWriter.WriteLine(@"(* @END_DECLARATION := '0' *)");

                }

                // Each alias string already holds "TYPE name : base;", so only END_TYPE is added
                // after it.
                foreach (string sAlias in listofalias)
                {
                    swCodeWriter.WriteLine(@"(* @NESTEDCOMMENTS := 'Yes' *)");
                    swCodeWriter.WriteLine(@"(* @PATH := '' *)");
                    swCodeWriter.WriteLine(@"(* @OBJECTFLAGS := '0, 8' *)");

                    swCodeWriter.WriteLine(sAlias);
                    swCodeWriter.WriteLine(@"END_TYPE");

                    swCodeWriter.WriteLine(String.Empty);

                    swCodeWriter.WriteLine(@"(* @END_DECLARATION := '0' *)");

                }

            }


        }


        /// <summary>
        /// Writes the PROGRAM in order: variables with two arrays sized to the count of numbered
        /// children, the TCP state machine, then one assignment for each leaf of each child.
        /// </summary>
        private void GenerateCode(StreamWriter swCodeWriter)
        {

            IBaseElement pDataSet = CGlobal.cClientProject.Find(x => x.Checked);

            List<IBaseElement> listofDO = new List<IBaseElement>();

            if (pDataSet != null)
            {
                listofDO = CGlobal.cClientProject.GetChildNodes(pDataSet.ID);

                listofDO.RemoveAll(x => !CGlobal.IsNumeric(x.Name[x.Name.Length - 1]));
                if (listofDO.Count == 0)
                    return;

                swCodeWriter.WriteLine(@"(* @NESTEDCOMMENTS := 'Yes' *)");
                swCodeWriter.WriteLine(@"(* @PATH := '\/Generated POUs' *)");
                swCodeWriter.WriteLine(@"(* @SYMFILEFLAGS := '2048' *)");
                swCodeWriter.WriteLine(@"PROGRAM IEC61850_PerformanceTest");
                swCodeWriter.WriteLine(@"VAR");
                // The arrays are 1-based, matching the index passed to GenerateEntry, which starts
                // at 1. Example: three numbered children give ARRAY[1..3].
                swCodeWriter.WriteLine("\tatyTestArray\t\t\t: ARRAY[1.." + listofDO.Count + "] OF tyTestStruct;");
                swCodeWriter.WriteLine("\tatyTestArrayTCP\t\t: ARRAY[1.." + listofDO.Count + "] OF tyTestStruct;");
                swCodeWriter.WriteLine("\tnRxCnt                : INT;");
                swCodeWriter.WriteLine("\tnState                : INT;");
                swCodeWriter.WriteLine("\twErrorCnt             : WORD;");
                swCodeWriter.WriteLine("\twCmpCnt               : WORD;");
                swCodeWriter.WriteLine("\tfbClient\t\t\t\t: fbIEC61850C_SocketHandle_TCPClient;");
                swCodeWriter.WriteLine("\twRxIx\t\t\t\t\t: WORD;");
                swCodeWriter.WriteLine(@"END_VAR");

                // The application prefix combines the enclosing CServer's ServerELREVIAName
                // property with the data set's path below that server.
                IBaseElement pServer = CGlobal.cClientProject.GetParentByType(pDataSet.ID, typeof(CServer));

                string sAPPName = "prgIEC61850C_" + pServer.GetPropertyValueByName("ServerELREVIAName") + ".";
                string sApp = sAPPName + CGlobal.cClientProject.GetParentPath(pDataSet.ID, typeof(CServer));

                // In the emitted code, new received data sets nState to 1 and starts a cycle.
                // State 1 opens the connection and clears the TCP array. State 2 reads until wRxIx
                // reaches the array size. State 3 closes, compares both arrays byte by byte,
                // counts any difference and returns to the idle state 0.
                swCodeWriter.WriteLine(@"IF (" + sApp + ".tyStatus.xNewRxData) THEN");
                swCodeWriter.WriteLine(@"    nRxCnt := nRxCnt + 1;");
                swCodeWriter.WriteLine(@"    nState := 1;");
                swCodeWriter.WriteLine(@"END_IF");
                swCodeWriter.WriteLine(@"");
                swCodeWriter.WriteLine(@"(* Alternativer Verbindungsaufbau zum Server über Port 10000 *)");
                swCodeWriter.WriteLine(@"CASE (nState) OF");
                swCodeWriter.WriteLine("\t0: \t(* Warten *)");
                swCodeWriter.WriteLine("\t\t;");
                swCodeWriter.WriteLine("\t1:\t(* Verbindung herstellen *)");
                swCodeWriter.WriteLine("\t\tfbClient.Open(stIPAddress := " + sAPPName + @"fbConnectionManager.sIPAddress, wPort := 10000);");
                swCodeWriter.WriteLine("\t\tIF (fbClient.xOpen) THEN");
                swCodeWriter.WriteLine("\t\t    wRxIx := 0;");
                swCodeWriter.WriteLine("\t\t    SysMemSet(ADR(atyTestArrayTCP), 0, SIZEOF(atyTestArrayTCP));");
                swCodeWriter.WriteLine("\t\t\tnState := nState + 1;");
                swCodeWriter.WriteLine("\t\tEND_IF");
                swCodeWriter.WriteLine(@"");
                swCodeWriter.WriteLine("\t2:\t(* Auf Daten warten *)");
                swCodeWriter.WriteLine("\t\tfbClient.Read();");
                swCodeWriter.WriteLine(@"        IF (wRxIx >= SIZEOF(atyTestArrayTCP)) THEN");
                swCodeWriter.WriteLine(@"            nState := nState + 1;");
                swCodeWriter.WriteLine(@"        ELSIF (fbClient.nRxIndex >= 0) THEN");
                // Each chunk copy is clipped to the space left in the array. wRxIx still advances
                // by the full received count, so reaching or passing the size ends the read.
                swCodeWriter.WriteLine(@"            SysMemCpy(ADR(atyTestArrayTCP) + wRxIx, ADR(fbClient.aRxBuffer), MIN(fbClient.nRxIndex, SIZEOF(atyTestArrayTCP) - wRxIx));");
                swCodeWriter.WriteLine(@"            wRxIx := wRxIx + fbClient.nRxIndex;");
                swCodeWriter.WriteLine(@"        END_IF");
                swCodeWriter.WriteLine(@"");
                swCodeWriter.WriteLine("\t3:\t(* Schließen *)");
                swCodeWriter.WriteLine("\t\tfbClient.Close();");
                swCodeWriter.WriteLine("\t\twCmpCnt := wCmpCnt + 1;");
                swCodeWriter.WriteLine("\t\tIF (SysMemCmp(ADR(atyTestArray), ADR(atyTestArrayTCP), SIZEOF(atyTestArrayTCP)) <> 0) THEN");
                swCodeWriter.WriteLine("\t\t\twErrorCnt := wErrorCnt + 1;");
                swCodeWriter.WriteLine("\t\tEND_IF");
                swCodeWriter.WriteLine("\t\tnState := 0;");
                swCodeWriter.WriteLine(@"END_CASE");
                swCodeWriter.WriteLine(@"");

                // ix follows the filtered order of the children, tying each child to its array
                // slot.
                int ix = 1;
                foreach (IBaseElement pChild in listofDO)
                {
                    GenerateEntry(swCodeWriter, pChild, pDataSet, ix);
                    ix = ix + 1;
                }

                swCodeWriter.WriteLine(@"END_PROGRAM");

            }

        }

        /// <summary>
        /// Recurses depth-first through sub-elements, keeping the same data set and index. It
        /// writes one assignment per leaf: the left side is the leaf's dotted path below its
        /// CDataObject, and the right side is the application path plus the FB path from the data
        /// set to the leaf.
        /// </summary>
        private void GenerateEntry(StreamWriter swCodeWriter, IBaseElement iElement, IBaseElement iParent, int iIx)
        {
            IBaseElement pServer = CGlobal.cClientProject.GetParentByType(iElement.ID, typeof(CServer));

            string sAPPName = "prgIEC61850C_" + pServer.GetPropertyValueByName("ServerELREVIAName") + ".";
            string sApp = sAPPName + CGlobal.cClientProject.GetParentPath(iParent.ID, typeof(CServer));

            if (CGlobal.cClientProject.HaveSubElements(iElement.ID))
            {
                foreach(IBaseElement pChild in CGlobal.cClientProject.GetChildNodes(iElement.ID))
                {
                    GenerateEntry(swCodeWriter, pChild, iParent, iIx);
                }
            }
            else
            {
                string sPath = CGlobal.cClientProject.GetPath(iElement.ID, ".", true, typeof(CDataObject));

                swCodeWriter.WriteLine(@"atyTestArray["+iIx.ToString()+"]." + sPath + " := " + sApp + @"." + CGlobal.cClientProject.GetFBPath(iElement.ID, iParent.ID) + ";");
            }
        }

    }
}
