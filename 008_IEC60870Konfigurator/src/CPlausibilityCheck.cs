/*
 * Runs plausibility checks over a configuration tree of WinForms TreeNodes, posts one error status
 * message through CGlobal.SetNewStatusMsg for each problem found, and counts them. CheckTree
 * stores the TimeObjectsByGA setting of the main node in a field that GetID and GetFeedbackID
 * read, then runs the checks one after another with a shared ref counter. CheckObjects and
 * CheckObjects103 recurse through the tree. At each level they collect address records
 * (CObjectPara) and report pairs that have the same ID and address. CheckObjects also raises alarm
 * modem maxima, checks counter objects and collects variable names in ListOfVar, which spans the
 * whole walk. The remaining checks look at the main node or its direct children: 104 server port
 * and bind conflicts, 103 client COM ports and connection addresses, object counts per target
 * system, and duplicate task priorities.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace IEC60870_Konfigurator
{
    namespace IEC60870
    {

        /// <summary>
        /// Dient zur Plausibilitätsprüfung der Konfiguration.
        /// <remark version="1.02">Neue Plausibilitätsprüfung für Variablen</remark>
        /// </summary>
        internal class CPlausibilityCheck
        {
            /// <summary>
            /// Holds the TimeObjectsByGA value copied in CheckTree. When it is "1", GetID and
            /// GetFeedbackID map the three variants of each message type onto one shared ID. It
            /// must therefore be set before CheckObjects builds its address lists.
            /// </summary>
            private string _TimeObjectsByGA = "";
            
            /// <summary>
            /// One address record of an object node. Hash is the owning node's GetHashCode and lets
            /// the duplicate search skip records that belong to the same node. Because of this, a
            /// node's main address and its feedback address are never compared with each other.
            /// </summary>
            private class CObjectPara
            {
                public string ID { get; set; }
                public string Address { get; set; }
                public int Hash { get; set; }
                public TreeNode RefNode { get; set; }
                /// <summary>
                /// Set on the partner record of a reported pair, so that the same conflict is not
                /// reported a second time when the loop reaches that partner.
                /// </summary>
                public bool Fault { get; set;}
                /// <summary>
                /// Only AddObjToList103 sets this, for the extra feedback record. In
                /// CheckObjects103 it selects a different error text.
                /// </summary>
                public bool Feedback { get; set; }

                public CObjectPara(string sID, string sAddress, int iHash, TreeNode tnRefNode)
                {
                    ID = sID;
                    Address = sAddress;
                    Hash = iHash;
                    RefNode = tnRefNode;
                }

                /// <summary>
                /// Same as the four-argument constructor, but it also marks the record as a
                /// feedback address.
                /// </summary>
                public CObjectPara(string sID, string sAddress, int iHash, TreeNode tnRefNode, bool xFeedback)
                    : this(sID, sAddress, iHash, tnRefNode)
                {
                    Feedback = xFeedback;
                }

            }

            /// <summary>
            /// Every variable name accepted so far in the current CheckTree run. The field is
            /// shared by all recursive CheckObjects calls, so duplicate names are found across the
            /// whole tree, not only among siblings.
            /// </summary>
            private List<CProperty> ListOfVar = new List<CProperty>();

            #region public Methoden
            /// <summary>
            /// Prüft den gesamten Tree auf Plausibilität.
            /// </summary>
            /// <param name="tnMainNode">Ein Handle auf den Main Node</param>
            /// <returns>Anzahl der Fehlern</returns>
            public int CheckTree(TreeNode tnMainNode)
            {
			    // Cleared on every run, so names from an earlier run are not reported as
			    // duplicates of themselves.
			    ListOfVar = new List<CProperty>();
			    int	nReturn = 0;
			    ITreeNode	iMain = (ITreeNode)tnMainNode;
			    CProperty	pTOby_GA = iMain.Properties.Find(x => x.gtyXMLSave.sName == "TimeObjectsByGA");
			    // Stored before any check starts, because GetID and GetFeedbackID read it while
			    // CheckObjects and AddObjToList build address records.
			    this._TimeObjectsByGA = pTOby_GA.gtyValue.sValue;
			    // Each check adds its own count to nReturn by reference, so the result is the sum
			    // over all six checks. Order matters only in that this setting has to be read
			    // first.
			    this.CheckObjects(ref nReturn, tnMainNode);
			    this.CheckObjects103(ref nReturn, tnMainNode);
			    this.CheckServer104(ref nReturn, tnMainNode);
			    this.CheckClient103(ref nReturn, tnMainNode);
			    this.CheckObjectCount(ref nReturn, tnMainNode);
			    this.CheckTaskPrio(ref nReturn, tnMainNode);
			    return nReturn;
            }
            #endregion public Methoden

            #region private Methoden
            /// <summary>
            /// Checks whether Alarm modem threshold is set corretly
            /// </summary>
            private void Check_AlarmModemMinMax(ref int nFaults, ITreeNode iNodeEbene1)
            {

                // Looks up three min/max pairs of alarm modem thresholds; a property that is
                // missing gives null. Nothing here is counted in nFaults: a max below its min is
                // silently raised to the min.
                CProperty AlarmModem_Min_NVA = iNodeEbene1.Properties.Find(x => x.gtyXMLSave.sName == "AlarmModem_Min_NVA");
                CProperty AlarmModem_Max_NVA = iNodeEbene1.Properties.Find(x => x.gtyXMLSave.sName == "AlarmModem_Max_NVA");

                CProperty AlarmModem_Min_SVA = iNodeEbene1.Properties.Find(x => x.gtyXMLSave.sName == "AlarmModem_Min_SVA");
                CProperty AlarmModem_Max_SVA = iNodeEbene1.Properties.Find(x => x.gtyXMLSave.sName == "AlarmModem_Max_SVA");

                CProperty AlarmModem_Min_FVA = iNodeEbene1.Properties.Find(x => x.gtyXMLSave.sName == "AlarmModem_Min_FVA");
                CProperty AlarmModem_Max_FVA = iNodeEbene1.Properties.Find(x => x.gtyXMLSave.sName == "AlarmModem_Max_FVA");

                try
                {
                    // Only the first complete pair in the order NVA, SVA, FVA is examined. If the
                    // NVA pair exists, the SVA and FVA pairs are left untouched even when they are
                    // inverted.
                    if (AlarmModem_Min_NVA != null && AlarmModem_Max_NVA != null)
                    {
                        // If either value is not numeric, Convert.ToInt32 throws; the empty catch
                        // below swallows it and leaves the pair unchanged. A null string converts
                        // to 0.
                        int i_Min = Convert.ToInt32(AlarmModem_Min_NVA.gtyValue.sValue);
                        int i_Max = Convert.ToInt32(AlarmModem_Max_NVA.gtyValue.sValue);

                        if (i_Min > i_Max)
                        {
                            // Copies the min text into max, so the pair ends up equal. Example:
                            // min "20", max "10" gives max "20".
                            AlarmModem_Max_NVA.gtyValue.sValue = AlarmModem_Min_NVA.gtyValue.sValue;
                        }

                    }
                    else if (AlarmModem_Min_SVA != null && AlarmModem_Max_SVA != null)
                    {
                        int i_Min = Convert.ToInt32(AlarmModem_Min_SVA.gtyValue.sValue);
                        int i_Max = Convert.ToInt32(AlarmModem_Max_SVA.gtyValue.sValue);

                        if (i_Min > i_Max)
                        {
                            AlarmModem_Max_SVA.gtyValue.sValue = AlarmModem_Min_SVA.gtyValue.sValue;
                        }

                    }
                    else if (AlarmModem_Min_FVA != null && AlarmModem_Max_FVA != null)
                    {
                        int i_Min = Convert.ToInt32(AlarmModem_Min_FVA.gtyValue.sValue);
                        int i_Max = Convert.ToInt32(AlarmModem_Max_FVA.gtyValue.sValue);

                        if (i_Min > i_Max)
                        {
                            AlarmModem_Max_FVA.gtyValue.sValue = AlarmModem_Min_FVA.gtyValue.sValue;
                        }

                    }
                }

                catch (Exception)
                {
                }
            }

            /// <summary>
            /// Checks whether a counter object of type 2 has a counter value set
            /// </summary>
            private void CheckCounterObject(ref int nFaults, ITreeNode iNodeEbene1)
            {
                // Only a CounterTyp of exactly "2" needs a value. A missing CounterTyp_Value
                // property and an empty value are reported with the same message and count one
                // fault each.
                CProperty CounterTyp = iNodeEbene1.Properties.Find(x => x.gtyXMLSave.sName == "CounterTyp");
                if (CounterTyp != null)
                {
                    if (CounterTyp.gtyValue.sValue == "2")
                    {
                        CProperty Value = iNodeEbene1.Properties.Find(x => x.gtyXMLSave.sName == "CounterTyp_Value");
                        if (Value != null)
                        {
                            if (string.IsNullOrEmpty(Value.gtyValue.sValue))
                            {
                                CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, (TreeNode)iNodeEbene1, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_CounterTyp"), "", "");
                                nFaults++;
                            }
                        }
                        else
                        {
                            CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, (TreeNode)iNodeEbene1, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_CounterTyp"), "", "");
                            nFaults++;
                        }
                    }
                }
            }
            /// <summary>
            /// Returns a 2 or 3 digit number as a string with leading zero's
            /// </summary>
            /// <param name="sVal">Number to convert</param>
            /// <returns>string with the number</returns>
            private string GetNumString(string sVal)
            {
                // Left-pads to three characters: "7" becomes "007" and "42" becomes "042". Values
                // of three or more characters, and the empty string, are returned unchanged.
                string sNum = "";

                if (sVal.Length == 1)
                {
                    sNum = "00" + sVal;
                }
                else if (sVal.Length == 2)
                {
                    sNum = "0" + sVal;
                }
                else
                {
                    sNum = sVal;
                }

                return sNum;
            }

            /// <summary>
            /// Prüft die 104 Server auf unterschiedliche Addressen.
            /// </summary>
            /// <param name="nFaults">Incrementelle ref based Variable.</param>
            /// <param name="tnMainNode">Die Treenodes</param>
            private void CheckServer104(ref int nFaults, TreeNode tnMainNode)
            {
                // Collects the direct children of the main node whose exact type is CServer104;
                // derived types are not matched because GetType is compared.
                List<CServer104> lServer = new List<CServer104>();
                List<CServer104> lFaults = new List<CServer104>();

                foreach (TreeNode node in tnMainNode.Nodes)
                {
                    if (node.GetType() == typeof(CServer104))
                    {
                        lServer.Add((CServer104)node);
                    }
                }

                foreach (CServer104 cServer in lServer)
                {
                    // lSPort holds the other servers with the same Port104 text. lSAddrA narrows
                    // this to servers that also match the BindIP flag and BindIP_Addr. The
                    // comparisons are plain string equality.
                    List<CServer104> lSPort = lServer.FindAll(x => x != cServer && x.GetPropertyValueByName("Port104") == cServer.GetPropertyValueByName("Port104"));
                    List<CServer104> lSAddrA = lServer.FindAll(x => x != cServer && x.GetPropertyValueByName("Port104") == cServer.GetPropertyValueByName("Port104") && x.GetPropertyValueByName("BindIP") == cServer.GetPropertyValueByName("BindIP") && x.GetPropertyValueByName("BindIP_Addr") == cServer.GetPropertyValueByName("BindIP_Addr"));
                    // lFaults holds the first same-port partner of each reported server, so that
                    // partner stays silent later. Example: A and B share a port, so A is reported
                    // and B is skipped. With A, B and C on one port, A reports and marks B, while
                    // C still reports and marks A, which gives two faults.
                    if (lSPort.Count > 0 && !lFaults.Contains(cServer))
                    {
                        // With BindIP "0", any other server on the same port is a conflict,
                        // whatever its address.
                        if (cServer.GetPropertyValueByName("BindIP") == "0")
                        {
                            CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cServer, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_104ServerPortConfict"), cServer.GetPropertyValueByName("Port104"), "");
                            lFaults.Add(lSPort[0]);
                            nFaults++;

                        }

                        else if (cServer.GetPropertyValueByName("BindIP") == "1" && lSAddrA.Count > 0)
                        {
                            CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cServer, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_BindIP"), cServer.GetPropertyValueByName("BindIP_Addr"), cServer.GetPropertyValueByName("Port104"));
                            // Marks the first same-port server, which is not necessarily the first
                            // entry of lSAddrA.
                            lFaults.Add(lSPort[0]);
                            nFaults++;
                        }

                    }
                }
            }

            /// <summary>
            /// Prüft die 103 Clienten auf unterschiedliche Addressen.
            /// </summary>
            /// <param name="nFaults">Incrementelle ref based Variable.</param>
            /// <param name="tnMainNode">Die Treenodes</param>
            private void CheckClient103(ref int nFaults, TreeNode tnMainNode)
            {
                // COM ports are collected in lCOMPort across all 103 clients. The ASDU and link
                // address lists are recreated for each client, so those addresses only have to be
                // unique within one client's connections.
                List<string> lASDU = new List<string>();
                List<string> lLink = new List<string>();
                List<Tuple<string, TreeNode>> lCOMPort = new List<Tuple<string, TreeNode>>();
                string sASDUAddress = "";
                string sLinkAddress = "";
                foreach (TreeNode node in tnMainNode.Nodes)
                {
                    if (node.GetType() == typeof(CClient103))
                    {
                        lASDU = new List<string>();
                        lLink = new List<string>();
                        CClient103 cClient = (CClient103)node;
                        string sIFType = cClient.GetPropertyValueByName("COMInterface");
                        string sCOMPort = cClient.GetPropertyValueByName("ComPort103");
                        lCOMPort.Add(new Tuple<string, TreeNode>(sCOMPort, node));

                        // On the PFC200 target, only COM port "1" combined with interface type "1"
                        // is rejected. On every other target, ports "0" and "1" are both rejected
                        // for interface type "1".
                        if (CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200)
                        {
                            if (sCOMPort == "1" && sIFType == "1")
                            {
                                CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cClient, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_COMPortTypePFC"), "", "");
                                nFaults++;
                            }
                        }
                        else
                        {
                            if (sCOMPort == "0" || sCOMPort == "1")
                            {
                                if (sIFType == "1")
                                {
                                    CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cClient, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_COMPortType"), "", "");
                                    nFaults++;
                                }
                            }
                        }

                        // Every child of the client is treated as a CClientConnection103 by the
                        // foreach cast.
                        foreach (CClientConnection103 conn in cClient.Nodes)
                        {
                            sASDUAddress = conn.GetPropertyValueByName("ASDUAdr");
                            sLinkAddress = conn.GetPropertyValueByName("LinkAdr");

                            // The first occurrence of an address is recorded, and each later
                            // repeat is a fault on that connection. Example: ASDU addresses 1, 1,
                            // 1 give two faults.
                            if (lASDU.IndexOf(sASDUAddress) == -1)
                            {
                                lASDU.Add(sASDUAddress);
                            }
                            else
                            {
                                CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, conn, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_ASDUAddressError"), sASDUAddress, "");
                                nFaults++;
                            }

                            // Link addresses are checked independently of ASDU addresses, so one
                            // connection can produce two faults.
                            if (lLink.IndexOf(sLinkAddress) == -1)
                            {
                                lLink.Add(sLinkAddress);
                            }
                            else
                            {
                                CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, conn, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_LinkAddressError"), sLinkAddress, "");
                                nFaults++;
                            }
                        }
                    }
                }

                // Finds another client on the same COM port value. Because of the break, at most
                // one COM port conflict is reported per run, attached to the first client in list
                // order whose port is shared. Example: clients on ports 2, 2, 3, 3 give a single
                // fault.
                foreach (Tuple<string, TreeNode> Node in lCOMPort)
                {
                    if (lCOMPort.Find(x => x.Item1 == Node.Item1 && x.Item2 != Node.Item2) != null)
                    {
                        CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, Node.Item2, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_COMPortEqual"), Node.Item1, "");
                        nFaults++;
                        break; // Messagge kommt immer doppelt. deshalb hier abbrechen.
                    }
                }
            }

            /// <summary>
            /// Prüft auf Anzahl von Objekten jeden einzelnen clienten und Servers.
            /// Das Ergebniss wird mit den Gerätebedingungen verglichen.
            /// </summary>
            private void CheckObjectCount(ref int nFaults, TreeNode tnMainNode)
            {
                // Checks only the direct children of the given node whose exact type is one of the
                // four connection or server classes. It counts their direct child nodes and does
                // not recurse.
                foreach (TreeNode tnNode in tnMainNode.Nodes)
                {
                    if (tnNode.GetType() == typeof(CClientConnection101) || tnNode.GetType() == typeof(CClientConnection104) || tnNode.GetType() == typeof(CServer101) || tnNode.GetType() == typeof(CServer104))
                    {

                        // The limit is 1024 child nodes on GW300 and 10000 on other targets; a
                        // count equal to the limit passes. Example: 1025 nodes on GW300 reports
                        // "1025" against "1024".
                        if (CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_GW300)
                        {
                            if (tnNode.Nodes.Count > 1024)
                            {
                                CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, tnNode, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_MaxIObjects"), tnNode.Nodes.Count.ToString(), 1024.ToString());
                                nFaults++;
                            }
                        }
                        else
                        {
                            if (tnNode.Nodes.Count > 10000)
                            {
                                CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, tnNode, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_MaxIObjects"), tnNode.Nodes.Count.ToString(), 10000.ToString());
                                nFaults++;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Prüft des Prioritäten im Hauptkonfigurationsmenü nicht doppelt zu vergeben
            /// </summary>
            private void CheckTaskPrio(ref int nFaults, TreeNode tnMainNode)
            {
                // Runs only when the node passed in is exactly a CConfiguration; otherwise the
                // method returns without counting anything.
                CConfiguration Config = null;
                if (tnMainNode.GetType() == typeof(CConfiguration))
                {
                    Config = (CConfiguration)tnMainNode;
                }
                else
                {
                    return;
                }


                string sPrio = Config.GetPropertyValueByName("Task1Prio");
                string sCycleTask = Config.GetPropertyValueByName("Task2Prio");
                string sEventProcessing = Config.GetPropertyValueByName("Task3Prio");
                string sPolling = Config.GetPropertyValueByName("Task4Prio");
                // All six pairs of the four task priorities are compared, and each equal pair is
                // its own fault. One value shared by all four tasks gives six faults, three equal
                // values give three. String.Compare treats two null values as equal.
                if (String.Compare(sPrio, sCycleTask) == 0)
                {
                    CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, tnMainNode, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_TaskPrio"), "1", "2");
                    nFaults++;
                }
                if (String.Compare(sCycleTask, sEventProcessing) == 0)
                {
                    CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, tnMainNode, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_TaskPrio"), "2", "3");
                    nFaults++;
                }
                if (String.Compare(sEventProcessing, sPolling) == 0)
                {
                    CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, tnMainNode, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_TaskPrio"), "3", "4");
                    nFaults++;
                }
                if (String.Compare(sPrio, sEventProcessing) == 0)
                {
                    CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, tnMainNode, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_TaskPrio"), "1", "3");
                    nFaults++;
                }
                if (String.Compare(sPrio, sPolling) == 0)
                {
                    CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, tnMainNode, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_TaskPrio"), "1", "4");
                    nFaults++;
                }
                if (String.Compare(sCycleTask, sPolling) == 0)
                {
                    CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, tnMainNode, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_TaskPrio"), "2", "4");
                    nFaults++;
                }
            }


            /// <summary>
            /// Prüft die Objektliste (101, 104) nach gleichen Addressen.
            /// </summary>
            private void CheckObjects(ref int nFaults, TreeNode tnMainNode)
            {
                // Each recursive call has its own list, so address duplicates are only found among
                // object nodes that share the same parent.
                List<CObjectPara> lObjlist = new List<CObjectPara>();
                foreach (TreeNode tnNode in tnMainNode.Nodes)
                {

                    // Every child node, of whatever type, gets the alarm modem, counter and
                    // variable checks before the branch below. Each child is cast to ITreeNode.
                    Check_AlarmModemMinMax(ref nFaults, (ITreeNode)tnNode);
                    CheckCounterObject(ref nFaults, (ITreeNode)tnNode);
                    CheckVariables(ref nFaults, tnNode);
                    // Object nodes end the descent, and their own children are not visited. Any
                    // other node is searched recursively with a fresh list.
                    if (tnNode.GetType() == typeof(CObjectServer) || tnNode.GetType() == typeof(CObjectClient))
                    {
                        AddObjToList(lObjlist, (ITreeNode)tnNode);
                    }
                    else
                    {
                        CheckObjects(ref nFaults, tnNode);
                    }
                }
                foreach (CObjectPara cObj in lObjlist)
                {
                    // Looks for a record from a different node with the same ID and address text;
                    // records sharing cObj's Hash are ignored.
                    CObjectPara cPara = lObjlist.Find(x => x.Hash != cObj.Hash && x.Address == cObj.Address && x.ID == cObj.ID);
                    if (cPara != null)
                    {
                        // The test is on cObj.Fault, but the mark is set on the partner. Example:
                        // A and B clash, so visiting A reports on B's node naming A and marks B.
                        // When B is visited it is skipped, giving one fault.
                        if (!cObj.Fault)
                        {
                            CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cPara.RefNode, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_AddressError"), cPara.Address, ((ITreeNode)cObj.RefNode).sNodeName);
                            cPara.Fault = true;
                            nFaults++;
                        }
                    }
                }
            }

            /// <summary>
            /// Überpfüft die einzelnen Objekte nach Variablen und deren Gülltigkeit
            /// </summary>
            private void CheckVariables(ref int nFaults, TreeNode tnMainNode)
            {
                // Only CObjectServer, CObjectClient and CObjectClient103 nodes carry variable-name
                // properties for this check; every other type passes.
                if (tnMainNode.GetType() == typeof(CObjectServer) || tnMainNode.GetType() == typeof(CObjectClient) || tnMainNode.GetType() == typeof(CObjectClient103))
                {
                    CProperty cDeclare;
                    foreach (CProperty cProp in ((CTreeBase)tnMainNode).Properties)
                    {
                        // A property counts only if it is flagged as a variable name, is visible
                        // and is not empty. Values containing "%" or "[" are skipped below.
                        if ((cProp.gtyValue.xVarname) && (cProp.gtyValue.sValue != "") && (cProp.gxVisible))
                        {
                            if (cProp.gtyValue.sValue.IndexOf("%") == -1 && cProp.gtyValue.sValue.IndexOf("[") == -1)
                            {
                                // A property that auto-declares takes part directly. Otherwise it
                                // takes part only if the same node has a VarAutoCreate property at
                                // the same horizontal position whose value is "true", ignoring
                                // case.
                                if (cProp.gxAutoDeclareValue)
                                {
                                    // Names are compared in lower case, so "Motor1" followed by
                                    // "MOTOR1" anywhere in the tree is one fault. The first holder
                                    // keeps the name, and the later node gets the message.
                                    if (ListOfVar.Exists(x => x.gtyValue.sValue.ToLower() == cProp.gtyValue.sValue.ToLower()))
                                    {
                                        CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, tnMainNode, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_VarName"), cProp.gtyValue.sValue, "");
                                        nFaults++;
                                    }
                                    else
                                    {
                                        ListOfVar.Add(cProp);
                                    }
                                }
                                else
                                {
                                    // The VarAutoCreate switch is matched to this property by its
                                    // gtyPosition.sHor value.
                                    cDeclare = ((CTreeBase)tnMainNode).Properties.Find(x => x.gtyPosition.sHor == cProp.gtyPosition.sHor & x.gtyXMLSave.sName == "VarAutoCreate");
                                    if (cDeclare != null && cDeclare.gtyValue.sValue.ToLower() == "true")
                                    {
                                        if (ListOfVar.Exists(x => x.gtyValue.sValue.ToLower() == cProp.gtyValue.sValue.ToLower()))
                                        {
                                            CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, tnMainNode, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_VarName"), cProp.gtyValue.sValue, "");
                                            nFaults++;
                                        }
                                        else
                                        {
                                            ListOfVar.Add(cProp);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Prüft die Objektliste (103) nach gleichen Addressen.
            /// </summary>
            private void CheckObjects103(ref int nFaults, TreeNode tnMainNode)
            {
                // Same per-level duplicate search as CheckObjects, but only for CObjectClient103
                // nodes and without the alarm, counter or variable checks.
                List<CObjectPara> lObjlist = new List<CObjectPara>();
                foreach (TreeNode tnNode in tnMainNode.Nodes)
                {

                    if (tnNode.GetType() == typeof(CObjectClient103))
                    {
                        AddObjToList103(lObjlist, (ITreeNode)tnNode);
                    }
                    else
                    {
                        CheckObjects103(ref nFaults, tnNode);
                    }
                }
                foreach (CObjectPara cObj in lObjlist)
                {
                    CObjectPara cPara = lObjlist.Find(x => x.Hash != cObj.Hash && x.Address == cObj.Address && x.ID == cObj.ID);
                    if (cPara != null)
                    {
                        if (!cObj.Fault)
                        {
                            // The text is chosen by the Feedback flag of the record being visited,
                            // while the message is attached to the partner's node.
                            if (cObj.Feedback == true)
                            {
                                CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cPara.RefNode, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_AddressErrorObj20"), cPara.Address, ((ITreeNode)cObj.RefNode).sNodeName);
                            }
                            else
                            {
                                CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, cPara.RefNode, CGlobal.cLanguageModel.GetElementText("sMsg_PCheck_AddressError"), cPara.Address, ((ITreeNode)cObj.RefNode).sNodeName);
                            }
                            cPara.Fault = true;
                            nFaults++;
                        }
                    }
                }
            }
            /// <summary>
            /// Builds a dotted address "a.b.c" from the three InfoObjAdr parts. A hidden part
            /// contributes an empty string, so visible 1, hidden 7 and visible 5 give "1..5". If
            /// any of the three properties is missing, no main record is added.
            /// </summary>
            private void AddObjToList(List<CObjectPara> lObjlist, ITreeNode iObject)
            {
                string sAddr = string.Empty;
                // GetID depends on _TimeObjectsByGA, so this ID may be a shared group ID and not
                // the node's own ID.
                string sObjectID = GetID(iObject);

                CProperty pAddr1 = iObject.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr1");
                CProperty pAddr2 = iObject.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr2");
                CProperty pAddr3 = iObject.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr3");
                if (pAddr1 != null && pAddr2 != null && pAddr3 != null)
                {
                    sAddr = pAddr1.gxVisible ? pAddr1.gtyValue.sValue : "";
                    sAddr += "." + (pAddr2.gxVisible ? pAddr2.gtyValue.sValue : "");
                    sAddr += "." + (pAddr3.gxVisible ? pAddr3.gtyValue.sValue : "");
                    lObjlist.Add(new CObjectPara(sObjectID, sAddr, iObject.GetHashCode(), (TreeNode)iObject));
                }

                #region feedback
                // Object IDs "46"/"59" and "45"/"58" may carry a second, feedback address. It is
                // added as its own record with the node's Hash, so it is checked against other
                // nodes' addresses but never against its own main address.
                if (sObjectID == "46" || sObjectID == "59")
                {
                    // A choice value of "0" means no feedback record is added.
                    if (iObject.GetPropertyValueByName("Feedback_Choice") != "0")
                    {
                        pAddr1 = iObject.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr1");
                        pAddr2 = iObject.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr2");
                        pAddr3 = iObject.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr3");
                        if (pAddr1 != null && pAddr2 != null && pAddr3 != null)
                        {
                            sAddr = pAddr1.gxVisible ? pAddr1.gtyValue.sValue : "";
                            sAddr += "." + (pAddr2.gxVisible ? pAddr2.gtyValue.sValue : "");
                            sAddr += "." + (pAddr3.gxVisible ? pAddr3.gtyValue.sValue : "");
                            // The feedback record's ID comes from the choice value through
                            // GetFeedbackID, so it clashes with a regular object of that type at
                            // the same address.
                            lObjlist.Add(new CObjectPara(GetFeedbackID(iObject.GetPropertyValueByName("Feedback_Choice")), sAddr, iObject.GetHashCode(), (TreeNode)iObject));
                        }
                    }
                }
                else if (sObjectID == "45" || sObjectID == "58")
                {
                    if (iObject.GetPropertyValueByName("FeedbackSPI_Choice") != "0")
                    {
                        pAddr1 = iObject.Properties.Find(x => x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr1");
                        pAddr2 = iObject.Properties.Find(x => x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr2");
                        pAddr3 = iObject.Properties.Find(x => x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr3");
                        if (pAddr1 != null && pAddr2 != null && pAddr3 != null)
                        {
                            sAddr = pAddr1.gxVisible ? pAddr1.gtyValue.sValue : "";
                            sAddr += "." + (pAddr2.gxVisible ? pAddr2.gtyValue.sValue : "");
                            sAddr += "." + (pAddr3.gxVisible ? pAddr3.gtyValue.sValue : "");
                            lObjlist.Add(new CObjectPara(GetFeedbackID(iObject.GetPropertyValueByName("FeedbackSPI_Choice")), sAddr, iObject.GetHashCode(), (TreeNode)iObject));
                        }
                    }
                }
                #endregion feedback
            }
            /// <summary>
            /// The address is the InfoNumber followed by "." and the Functiontype, with "255" used
            /// when the Functiontype property is absent. Example: InfoNumber "16" and Functiontype
            /// "160" give "16.160". Without an InfoNumber, nothing is added.
            /// </summary>
            private void AddObjToList103(List<CObjectPara> lObjlist, ITreeNode iObject)
            {
			    string	sAddr = string.Empty;

                CProperty	pAddr1 = iObject.Properties.Find(x => x.gtyXMLSave.sName == "InfoNumber");
			    CProperty	pFunTyp = iObject.Properties.Find( x => x.gtyXMLSave.sName == "Functiontype");
			    if (pAddr1 != null)
			    {
				    sAddr = pAddr1.gtyValue.sValue;
				    sAddr += "." + (pFunTyp != null ? pFunTyp.gtyValue.sValue : (255).ToString());
				    lObjlist.Add(new CObjectPara(((CObjectClient103)iObject).GetNodeID(), sAddr, iObject.GetHashCode(), (TreeNode)iObject));

				    // A Feedback_Choice of "1" adds a second record with the fixed ID "1" and the
				    // same address, flagged as feedback. It then clashes with any other 103 object
				    // of ID "1" at that address under the same parent.
				    if (iObject.GetPropertyValueByName("Feedback_Choice") == "1")
				    {
					    lObjlist.Add(new CObjectPara("1", sAddr, iObject.GetHashCode(), (TreeNode)iObject, true));
				    }
			    }
            }
      
            /// <summary>
            /// Gibt den Objekt/Information ObjektTyp für die Rück-
            /// meldung zurück.
            /// </summary>
            /// <param name="sID">Die ID vom Feedback Objekt</param>
            /// <returns>Die ID für die Rückmeldung.</returns>
            private string GetFeedbackID(string sID)
            {
                // With the setting "1", each group of three choice IDs is folded onto the first ID
                // of its group, for example "30" becomes "1" and "36" becomes "13". Any other
                // choice returns "999", so all unknown choices share one ID and can clash with
                // each other.
                if (_TimeObjectsByGA == "1")
                {
                    switch (sID)
                    {
                        //einfache Meldungen
                        case "1":
                        case "2":
                        case "30":
                            return "1";
                        //doppelte Meldungen
                        case "3":
                        case "4":
                        case "31":
                            return "3";
                        //int Meldungen
                        case "5":
                        case "6":
                        case "32":
                            return "5";
                        //Bitfelder
                        case "7":
                        case "8":
                        case "33":
                            return "7";
                        //normalisierte Meldungen
                        case "9":
                        case "10":
                        case "34":
                            return "9";
                        //skalare Meldungen
                        case "11":
                        case "12":
                        case "35":
                            return "11";
                        //Gleitkomma
                        case "13":
                        case "14":
                        case "36":
                            return "13";

                    }
                    return "999";
                }
                // Without the setting, the choice value itself is used as the object ID.
                return sID;

            }

            /// <summary>
            /// Gibt die Objekt-ID des Knotens für die Adressprüfung zurück.
            /// </summary>
            /// <param name="iNode">Der Objektknoten</param>
            /// <returns>Die Objekt-ID.</returns>
            private string GetID(ITreeNode iNode)
            {
                // With the setting "1", the three named variants of each message type share one
                // ID. Example: IObj02M_SP_TA and IObj30M_SP_TB at the same address both map to "1"
                // and are reported as a duplicate.
                if (_TimeObjectsByGA == "1")
                {
                    switch (iNode.sNodeName)
                    {
                        //einfache Meldungen
                        case "IObj01M_SP_NA":
                        case "IObj02M_SP_TA":
                        case "IObj30M_SP_TB":
                            return "1";
                        //doppelte Meldungen
                        case "IObj03M_DP_NA":
                        case "IObj04M_DP_TA":
                        case "IObj31M_DP_TB":
                            return "3";
                        //int Meldungen
                        case "IObj05M_ST_NA":
                        case "IObj06M_ST_TA":
                        case "IObj32M_ST_TB":
                            return "5";
                        //Bitfelder
                        case "IObj07M_BO_NA":
                        case "IObj08M_BO_TA":
                        case "IObj33M_BO_TB":
                            return "7";
                        //normalisierte Meldungen
                        case "IObj09M_ME_NA":
                        case "IObj10M_ME_TA":
                        case "IObj34M_ME_TD":
                            return "9";
                        //skalare Meldungen
                        case "IObj11M_ME_NB":
                        case "IObj12M_ME_TB":
                        case "IObj35M_ME_TE":
                            return "11";
                        //Gleitkomma
                        case "IObj13M_ME_NC":
                        case "IObj14M_ME_TC":
                        case "IObj36M_ME_TF":
                            return "13";
                        default:
                            // Names outside the groups fall back to the node's own ID for the two
                            // object classes. Any other type gets "999".
                            if (iNode.GetType() == typeof(CObjectServer))
                            {
                                return ((CObjectServer)iNode).GetNodeID();
                            }
                            else if (iNode.GetType() == typeof(CObjectClient))
                            {
                                return ((CObjectClient)iNode).GetNodeID();
                            }
                            return "999";
                    }
                }
                else
                {
                    // Without the setting, IDs are not grouped, so differently named variants at
                    // the same address do not clash.
                    if (iNode.GetType() == typeof(CObjectServer))
                    {
                        return ((CObjectServer)iNode).GetNodeID();
                    }
                    else if (iNode.GetType() == typeof(CObjectClient))
                    {
                        return ((CObjectClient)iNode).GetNodeID();
                    }
                    return "999";
                }
            }
            #endregion private Methoden
        }
    }
}
