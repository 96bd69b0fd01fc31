/*
 * Represents one information object under a connection in the configurator tree. It keeps the tree
 * label in step with the object's address and comment properties and writes PLC source text for
 * the object. The constructor resolves the object's name and numeric ID from
 * CGlobal.lInfoObjectInfo and loads its properties from CGlobal.cPropertyModel. It then subscribes
 * to change events on the owning node, on its own address and comment properties, and on the
 * configuration's VarGenMode property. Address edits go through Event_InfoObjAdrChanged, which can
 * split a '#'-prefixed decimal into up to three address bytes, and then into SetTreeNodeText,
 * which formats the label from the CIniFile tree view flags. GenerateCode_Declaration builds the
 * instance name and stores it in _sElreViaIstanzName; GenerateCode_InitCode and
 * GenerateCode_PrgCode reuse that name, so the declaration pass must run first.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using IEC60870_Konfigurator;

namespace IEC60870_Konfigurator.IEC60870
{
    class CObjectClient : CTreeBase
    {
        /// <summary>
        /// Tab prefix for every emitted line of generated code; deeper indents are built by
        /// concatenating it, as in the InitFB line.
        /// </summary>
        private const string C_TAB = "\t";
        /// <summary>
        /// Numeric object ID parsed from the info object list entry whose name equals the node
        /// name. It picks the RX or TX type suffix, whether an execution time argument is added,
        /// whether InitFB is emitted and which output mapping the program pass writes.
        /// </summary>
        private int _nID = 0;
        /// <summary>
        /// Instance name of the generated function block. It is empty until
        /// GenerateCode_Declaration sets it, and InitCode and PrgCode both read it, so running them
        /// first emits an empty instance name.
        /// </summary>
        private string _sElreViaIstanzName = "";

    
        /// <summary>
        /// Leaves Properties, Text and _nID at their defaults; no events are hooked and no label is
        /// built.
        /// </summary>
        public CObjectClient()
        {
        }

        /// <summary>
        /// Builds a node either from a property-model name or, when sObjectID is given, from the
        /// list entry with that ID. oOwner must implement ITreeNode; when it has no CountInfoObj
        /// property it must also be a TreeNode whose Parent implements ITreeNode. A null oOwner
        /// skips all event wiring and the initial label, and a null cConfiguration skips the
        /// VarGenMode coupling.
        /// </summary>
        public CObjectClient(string sName, object oOwner, CConfiguration cConfiguration, string sObjectID = "")
        {
            
            CGlobal.stcObjectInfo stcInfo;
            ITreeNode itnOwner = null;
            CProperty gtyInfoObjCount, gtyObjectType, gtyInfoObjAdr1, gtyInfoObjAdr2, gtyInfoObjAdr3, gtyComment, gtyLib;
                        
            this.ImageIndex = 3; // 3 = ObjectClient 

            // A non-empty ID overrides the passed name: the entry whose ID matches and whose class
            // equals this runtime type name supplies the name.
            if (sObjectID != "")
            {
                stcInfo = CGlobal.lInfoObjectInfo.Find(x => x.sID == sObjectID && x.sClass == this.GetType().Name);
                // Only a non-empty name from the matched entry replaces sName.
                if (stcInfo.sName != "")
                {
                    sName = stcInfo.sName;
                }
                else
                {
                    // Returning here leaves Properties, Text and _nID unset, so the node stays
                    // blank and GetNodeID reports "0".
                    return;
                }
            }
            
            // The property set depends on both the class name and the node name. Every later
            // lookup by gtyXMLSave.sName, including those in the event handlers and generators,
            // searches this list.
            this.Properties = CGlobal.cPropertyModel.GetMyProperties(this.GetType().Name, sName);

            this.Text = sName;
            this.sNodeName = sName;
            this.ToolTipText = CGlobal.cPropertyModel.GetObjectDescription(sName);

            //Save Node ID from Info Object List
            stcInfo = CGlobal.lInfoObjectInfo.Find(x => x.sName == this.sNodeName);
            // The ID comes from a second lookup by the final node name rather than by sObjectID,
            // so both construction paths resolve _nID the same way. If several entries share the
            // name, Find returns the first one.
            this._nID = Convert.ToInt32(stcInfo.sID);


            //(private API, plus Event) controls updates by the Inspector
            if (oOwner != null)
            {
                itnOwner = (ITreeNode)oOwner;
                // When the owner holds CountInfoObj, a change of it triggers both the generic
                // handler and the address handler on this node. CheckPropertyForInvisible is
                // applied once now to set the initial visibility.
                gtyInfoObjCount = itnOwner.Properties.Find(x => (x).gtyXMLSave.sName == "CountInfoObj");
                if (gtyInfoObjCount != null)
                {

                    // Delegates run in subscription order, so Event_PropertyChanged handles a
                    // count change before the next handler relabels the node.
                    gtyInfoObjCount.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_PropertyChanged);
                    // The raised property here is CountInfoObj, so Event_InfoObjAdrChanged skips
                    // its '#' split and only rebuilds the label, picking up any visibility change
                    // of the address bytes.
                    gtyInfoObjCount.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_InfoObjAdrChanged);
                    CheckPropertyForInvisible(gtyInfoObjCount);
                }
                else  
                {
                    //Event Handling In Connection "Info Objects" Node is gtyInfoObjCount Property in Parent Connection Node - (geht Kein Object mehr unter Objects)
                    TreeNode tnObjectClientNode = (TreeNode)oOwner;
                    // When the owner is an intermediate grouping node, the count lives on its
                    // parent connection node. itnOwner is reassigned, so the SelBeExe_Client
                    // lookup below also runs on that parent.
                    itnOwner = (ITreeNode)tnObjectClientNode.Parent;
                    gtyInfoObjCount = itnOwner.Properties.Find(x => (x).gtyXMLSave.sName == "CountInfoObj");
                    if (gtyInfoObjCount != null)
                    {

                        gtyInfoObjCount.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_PropertyChanged);
                        gtyInfoObjCount.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_InfoObjAdrChanged);
                        CheckPropertyForInvisible(gtyInfoObjCount);

                    }
                }

                // SelBeExe_Client on the same owner only feeds the generic handler and the initial
                // visibility check; it does not relabel this node.
                gtyObjectType = itnOwner.Properties.Find(x => (x).gtyXMLSave.sName == "SelBeExe_Client");
                if (gtyObjectType != null)
                {
                    gtyObjectType.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_PropertyChanged);
                    CheckPropertyForInvisible(gtyObjectType);
                }
                // Each of the three address bytes relabels the node when edited; only InfoObjAdr1
                // can additionally trigger the '#' split in the handler.
                gtyInfoObjAdr1 = this.Properties.Find(x => (x).gtyXMLSave.sName == "InfoObjAdr1");
                if (gtyInfoObjAdr1 != null)
                {
                    gtyInfoObjAdr1.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_InfoObjAdrChanged);
                }
                gtyInfoObjAdr2 = this.Properties.Find(x => (x).gtyXMLSave.sName == "InfoObjAdr2");
                if (gtyInfoObjAdr2 != null)
                {
                    gtyInfoObjAdr2.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_InfoObjAdrChanged);
                }
                gtyInfoObjAdr3 = this.Properties.Find(x => (x).gtyXMLSave.sName == "InfoObjAdr3");
                if (gtyInfoObjAdr3 != null)
                {
                    gtyInfoObjAdr3.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_InfoObjAdrChanged);
                }

                // Comment edits only refresh the label, because the label can include the comment
                // text.
                gtyComment = this.Properties.Find(x => (x).gtyXMLSave.sName == "Comment");
                if (gtyComment != null)
                {
                    gtyComment.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_CommentChanged_Client);
                }

                // Builds the first label once the wiring is in place; without an owner the label
                // stays the bare name set above.
                SetTreeNodeText();

            }

            //Define Auto Declare for new Created Objects to DB/Server Node (private API), variable controls updates by the Inspector
            if (cConfiguration != null)
            {
                // VarGenMode on the configuration drives the VarAutoCreate properties of this
                // node.
                gtyLib = cConfiguration.Properties.Find(x => (x).gtyXMLSave.sName == "VarGenMode");
                if (gtyLib != null)
                {
                    gtyLib.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_AutoDeclareChanged);
                }
                // This direct call copies the current VarGenMode value at once; later edits arrive
                // through the event. gtyLib is dereferenced inside only when this node has at
                // least one VarAutoCreate property.
                Event_AutoDeclareChanged(null, null, gtyLib);
            }
        }

        /// <summary>
        /// Returns the numeric ID as decimal text; 9 becomes "9". It is "0" when construction ended
        /// before the ID was resolved.
        /// </summary>
        public string GetNodeID()
        {
            return (this._nID).ToString();
        }

        /// <summary>
        /// Copies the raising property's value string into every VarAutoCreate property of this
        /// node. With no such property nothing happens and cRaiseProperty is not read.
        /// </summary>
        private void Event_AutoDeclareChanged(Object sender, EventArgs e, CProperty cRaiseProperty)
        {
            List<CProperty> cAutoPropertyListe = this.Properties.FindAll(x => (x).gtyXMLSave.sName == "VarAutoCreate");
            foreach (CProperty p in cAutoPropertyListe)
            {
                p.gtyValue.sValue = cRaiseProperty.gtyValue.sValue;
            }
        }

        /// <summary>
        /// Handles edits of the three address bytes and of the owner's CountInfoObj. Only an
        /// InfoObjAdr1 value starting with '#' is treated as a whole decimal address to split into
        /// bytes. Every call ends by rebuilding the label.
        /// </summary>
        private void Event_InfoObjAdrChanged(Object sender, EventArgs e, CProperty cRaiseProperty)
        {
            // Starts at three bytes; the split below recomputes the count from which of
            // InfoObjAdr2 and InfoObjAdr3 are visible.
            int nMaxByteToBind = 3;
            uint nAdr = 0;
            if (cRaiseProperty.gtyXMLSave.sName == "InfoObjAdr1")
            {
                
                
                // The IsNullOrEmpty guard keeps sValue[0] from indexing an empty string.
                if (!string.IsNullOrEmpty(cRaiseProperty.gtyValue.sValue) && cRaiseProperty.gtyValue.sValue[0] == '#')
                {
                    // The '#' is stripped and the control shows the bare number before splitting.
                    // gWindowsFormRef must be a TextBox or the cast throws InvalidCastException.
                    cRaiseProperty.gtyValue.sValue = cRaiseProperty.gtyValue.sValue.Remove(0, 1);
                    ((TextBox)(cRaiseProperty.gWindowsFormRef)).Text = cRaiseProperty.gtyValue.sValue;

                    //When InfoObjAdr1 gets a # then other 2 Byte to bind must be 255!
                    CProperty gtyInfoObjAdr2 = this.Properties.Find(x => (x).gtyXMLSave.sName == "InfoObjAdr2");
                    // Both lookups are dereferenced below without null checks, so the node must
                    // have InfoObjAdr2 and InfoObjAdr3. The byte count follows visibility: neither
                    // visible gives 1, only InfoObjAdr2 visible gives 2, and any case with
                    // InfoObjAdr3 visible gives 3.
                    CProperty gtyInfoObjAdr3 = this.Properties.Find(x => (x).gtyXMLSave.sName == "InfoObjAdr3");

                    //Find how many Bytes to bind

                    if (!gtyInfoObjAdr2.gxVisible && !gtyInfoObjAdr3.gxVisible)
                    {
                        nMaxByteToBind = 1;
                    }
                    else if (gtyInfoObjAdr2.gxVisible && !gtyInfoObjAdr3.gxVisible)
                    {
                        nMaxByteToBind = 2;
                    }
                    else
                    {
                        nMaxByteToBind = 3;
                    }

                    // Convert.ToUInt32 throws on non-numeric, negative or over-range text.
                    try
                    {
                        nAdr = Convert.ToUInt32(cRaiseProperty.gtyValue.sValue);
                    }
                    catch (Exception e1)
                    {
                        // The fallback is the three-byte maximum, which the clamp below reduces to
                        // the visible width; "#abc" with one visible byte ends as 255.
                        nAdr = 16777215; //FF FF FF
                    }

                    // Clamps to the largest value the visible bytes can hold, without wrapping:
                    // "#70000" with two bytes becomes 65535, which splits into 255 and 255.
                    if (nMaxByteToBind ==  1 && nAdr>255)
                    {
                        nAdr = 255; //FF
                    }
                    else if (nMaxByteToBind == 2 && nAdr > 65535)
                    {
                        nAdr = 65535; //FF FF
                    }
                    else if (nMaxByteToBind == 3 && nAdr > 16777215)
                    {
                        nAdr = 16777215; //FF FF FF
                    }

                    // Worked example with three visible bytes: "#1000" gives nAdr 1000. (1000 &
                    // 0xFF00) >> 8 = 3 goes to InfoObjAdr2, (1000 & 0xFF0000) >> 16 = 0 goes to
                    // InfoObjAdr3, and 1000 & 0xFF = 232 stays in InfoObjAdr1.
                    UInt32 nByte3 = (nAdr & 65280) >> 8;//0xFF00
                    UInt32 nByte2 = (nAdr & 16711680) >> 16;//0xFF0000

                    // Hidden byte properties are written too; after the clamp their value is
                    // always 0.
                    gtyInfoObjAdr2.gtyValue.sValue = nByte3.ToString();
                    gtyInfoObjAdr3.gtyValue.sValue = nByte2.ToString();
                    // InfoObjAdr1 is overwritten last, so the whole number it held is replaced by
                    // its low byte.
                    cRaiseProperty.gtyValue.sValue = (nAdr & 255).ToString();//0xFF

                    ((TextBox)(cRaiseProperty.gWindowsFormRef)).Text = cRaiseProperty.gtyValue.sValue;
                    // Only visible address controls get new text; a hidden control keeps whatever
                    // it showed before.
                    if (nMaxByteToBind >= 2)
                    {
                        ((TextBox)(gtyInfoObjAdr2.gWindowsFormRef)).Text = gtyInfoObjAdr2.gtyValue.sValue;
                    }
                    if (nMaxByteToBind >= 3)
                    {
                        ((TextBox)(gtyInfoObjAdr3.gWindowsFormRef)).Text = gtyInfoObjAdr3.gtyValue.sValue;
                    }
                }
            }
            // Runs for every raised property, whether or not the '#' branch was taken.
            SetTreeNodeText();
        }

        /// <summary>
        /// Rebuilds the label after the comment property changes.
        /// </summary>
        public void Event_CommentChanged_Client(Object sender, EventArgs e, CProperty cRaiseProperty)
        {
            SetTreeNodeText();
        } 

        /// <summary>
        /// Sets Text to the node name plus the suffix from SetDisplayOptionText. If any of the
        /// three address properties is missing, the label is left unchanged.
        /// </summary>
        public void SetTreeNodeText()
        {
            // Stays empty when no visibility pattern below matches, which makes the label the bare
            // node name.
            string sDisplayOption = "";
            // Four bytes are needed because BitConverter.ToUInt32 reads four; the fourth always
            // stays 0.
            byte [] byAdr = new byte [4] {0, 0, 0, 0};
            uint nAdrDezi = 0;
            CProperty gtyBS1IoAdr1, gtyBS1IoAdr2, gtyBS1IoAdr3, gtyComment;
            string sComment = null;

            gtyBS1IoAdr1 = this.Properties.Find(x => (x).gtyXMLSave.sName == "InfoObjAdr1");
            gtyBS1IoAdr2 = this.Properties.Find(x => (x).gtyXMLSave.sName == "InfoObjAdr2");
            gtyBS1IoAdr3 = this.Properties.Find(x => (x).gtyXMLSave.sName == "InfoObjAdr3");
            gtyComment = this.Properties.Find(x => (x).gtyXMLSave.sName == "Comment");
            
            // An empty comment stays null, so the formatter leaves it out.
            if (gtyComment != null && !string.IsNullOrEmpty(gtyComment.gtyValue.sValue))
            {
                sComment = gtyComment.gtyValue.sValue;
            }
       
            // Non-short-circuit & evaluates all three comparisons; since they are plain null
            // tests, the result is the same as with &&.
            if (gtyBS1IoAdr1 != null & gtyBS1IoAdr2 != null & gtyBS1IoAdr3 != null)
            {
                // Each byte goes through CheckHexValue, so "16#0A" counts as 10. Convert.ToByte
                // throws for values above 255 and for non-numeric text, which stops the label
                // update.
                byAdr[0] = Convert.ToByte(CheckHexValue(gtyBS1IoAdr1.gtyValue.sValue));
                // A hidden byte counts as 0 whatever value it stores, so the decimal address
                // reflects only the visible bytes.
                byAdr[1] = gtyBS1IoAdr2.gxVisible  ? Convert.ToByte(CheckHexValue(gtyBS1IoAdr2.gtyValue.sValue)) : Convert.ToByte(0);
                byAdr[2] = gtyBS1IoAdr3.gxVisible  ? Convert.ToByte(CheckHexValue(gtyBS1IoAdr3.gtyValue.sValue)) : Convert.ToByte(0);
           
                // BitConverter reads the array in machine byte order; on a little-endian machine
                // byAdr[0] is the low byte. Example: InfoObjAdr1 10, InfoObjAdr2 2 and InfoObjAdr3
                // hidden give {10, 2, 0, 0} = 522.
                nAdrDezi = BitConverter.ToUInt32(byAdr, 0);

                // Each matched pattern passes only the visible bytes' raw text to the formatter.
                // Any other pattern, for example InfoObjAdr1 hidden, leaves sDisplayOption empty.
                if (gtyBS1IoAdr1.gxVisible & gtyBS1IoAdr2.gxVisible & gtyBS1IoAdr3.gxVisible)
                {
                    sDisplayOption = SetDisplayOptionText(gtyBS1IoAdr1.gtyValue.sValue, gtyBS1IoAdr2.gtyValue.sValue, gtyBS1IoAdr3.gtyValue.sValue, nAdrDezi.ToString(), sComment);
                }
                else if(gtyBS1IoAdr1.gxVisible & gtyBS1IoAdr2.gxVisible & !gtyBS1IoAdr3.gxVisible)
                {
                    sDisplayOption = SetDisplayOptionText(gtyBS1IoAdr1.gtyValue.sValue, gtyBS1IoAdr2.gtyValue.sValue, "", nAdrDezi.ToString(), sComment);
                }
                else if(gtyBS1IoAdr1.gxVisible & !gtyBS1IoAdr2.gxVisible & !gtyBS1IoAdr3.gxVisible)
                {
                    sDisplayOption = SetDisplayOptionText(gtyBS1IoAdr1.gtyValue.sValue, "", "", nAdrDezi.ToString(), sComment);
                }


                // sNodeName is kept separately from Text, so repeated rebuilds never stack
                // suffixes.
                this.Text = sNodeName + sDisplayOption;
            }
        }

        /// <summary>
        /// Builds the label suffix from the three CIniFile flags. Byte text is printed highest byte
        /// first and joined by dots, so sAdr1 "10", sAdr2 "2" and sAdr3 "" give "2.10". The byte
        /// strings are used as given, so "16#0A" appears unconverted, while sAdrDezi has already
        /// been converted.
        /// </summary>
        public string SetDisplayOptionText(string sAdr1, string sAdr2, string sAdr3, string sAdrDezi, string sComment)
        {
            // An empty byte string stands for a hidden byte and adds no dot; a non-empty one gets
            // a trailing dot so it joins the next lower byte.
            sAdr2 = (sAdr2 == "") ? sAdr2 : sAdr2 + ".";
            sAdr3 = (sAdr3 == "") ? sAdr3 : sAdr3 + ".";
           
            // Flag combinations are tested from most to least inclusive, so the first match wins.
            // With all three flags set, the earlier example and comment "Pump" give " (2.10 = 522,
            // Pump)", and without a comment " (2.10 = 522)".
            if (CIniFile.TreeViewDezimalAdr && CIniFile.TreeViewComment && CIniFile.TreeViewByteAdr)
            {
                // The comma before the comment is added only when a comment exists, which avoids a
                // trailing ", ".
                return " (" + sAdr3 + sAdr2 + sAdr1 + " = " + sAdrDezi + (String.IsNullOrEmpty(sComment) ? sComment : ", " + sComment) + ")";
            }
            else if (CIniFile.TreeViewDezimalAdr && CIniFile.TreeViewComment)
            {
                // Decimal address plus optional comment, with no byte text: " (522, Pump)".
                return " (" + sAdrDezi + (String.IsNullOrEmpty(sComment) ? sComment : ", " + sComment) + ")";
            }
            else if (CIniFile.TreeViewByteAdr && CIniFile.TreeViewComment)
            {
                // Byte text plus optional comment, with no decimal: " (2.10, Pump)".
                return " (" + sAdr3 + sAdr2 + sAdr1 + (String.IsNullOrEmpty(sComment) ? sComment : ", " + sComment) + ")";
            }
            else if (CIniFile.TreeViewDezimalAdr && CIniFile.TreeViewByteAdr)
            {
                // Byte text and decimal, with any comment ignored: " (2.10 = 522)".
                return " (" + sAdr3 + sAdr2 + sAdr1 + " = " + sAdrDezi + ")";
            }
            else if (CIniFile.TreeViewByteAdr)
            {
                return " (" + sAdr3 + sAdr2 + sAdr1 + ")";
            }
            else if (CIniFile.TreeViewComment)
            {
                //Add Comment only if it not emptie
                if (!String.IsNullOrEmpty(sComment))
                {
                    // When comments are the only thing shown, an empty comment yields no
                    // parentheses at all, while the address-only branches always add them.
                    return " (" + sComment + ")";
                }
                else
                {
                    return "";
                }
            }
            else if (CIniFile.TreeViewDezimalAdr)
            {
                // Decimal address only: " (522)".
                return " (" + sAdrDezi + ")";
            }
            else
            {
                // With none of the three flags set, the label is the node name alone.
                return "";
            }
        }

        /// <summary>
        /// Resolves a "16#" value through CheckHexValue and left-pads it to three characters: "7"
        /// gives "007" and "42" gives "042". Strings of three or more characters are returned
        /// unchanged.
        /// </summary>
        private string GetNumStringLen3(string sVal)
        {
            string sRetrunValue = "";

            sVal = CheckHexValue(sVal);

            // A zero-length input, for example from an empty property, falls to the else branch
            // and stays empty.
            if (sVal.Length == 1)
            {
                sRetrunValue = "00" + sVal;
            }
            else if (sVal.Length == 2)
            {
                sRetrunValue = "0" + sVal;
            }
            else
            {
                sRetrunValue = sVal; 
            }
            return sRetrunValue;
        }

        /// <summary>
        /// Same as the three-digit variant but pads to two: "9" gives "09", while "123" stays
        /// "123". The instance and type names use it for the connection index and the ID.
        /// </summary>
        private string GetNumStringLen2(string sVal)
        {
            string sRetrunValue = "";

            sVal = CheckHexValue(sVal);
            
            // Longer strings are not cut, so an index of 100 widens the generated name.
            if (sVal.Length == 1)
            {
                sRetrunValue = "0" + sVal;
            }
            else
            {
                sRetrunValue = sVal;
            }
            return sRetrunValue;
        }

        /// <summary>
        /// Formats a byte as two upper-case hex digits: 10 gives "0A" and 255 gives "FF". Three
        /// such strings form the address part of the instance name.
        /// </summary>
        private string ByteToString(byte byByte)
        {
            string sRetrunValue = "";
            // The "x" format gives lower-case digits without padding; the lines below pad to two
            // characters and upper-case them.
            sRetrunValue = byByte.ToString("x");
            if (sRetrunValue.Length == 1)
            {
                sRetrunValue = "0" + sRetrunValue;
            }
            sRetrunValue = sRetrunValue.ToUpper();
            return sRetrunValue;
        }

        /// <summary>
        /// Check String for HEX Value (16#)
        /// Convert to HEX to Interger
        /// if InValid String return 0
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        private string CheckHexValue(string sValue)
        {
            // Any exception, including a null sValue or an invalid hex digit, turns the result
            // into "0".
            try
            {
                // The prefix must be followed by at least one character; "16#" alone is returned
                // unchanged. Plain decimal text such as "25" passes through untouched.
                if (sValue.Length > 3 && sValue.Substring(0, 3) == "16#")
                {
                    sValue = sValue.Substring(3, sValue.Length - 3);
                    // The hex digits are parsed as Int64 and returned as decimal text: "16#1F"
                    // becomes "31".
                    sValue = Convert.ToInt64(sValue, 16).ToString();
                }
                return sValue;
            }
            catch (Exception e1)
            {
                // This fallback value lets the Convert.ToByte callers still produce a byte for
                // unparsable hex text.
                return (sValue = "0");
            }
        }


        /// <summary>
        /// Writes one declaration line for this object's function block instance, stores the
        /// instance name for the later passes, then calls CheckPropertiesForGenerateVars. All three
        /// address properties must exist, because they are dereferenced without null checks.
        /// </summary>
        public void GenerateCode_Declaration(StreamWriter swCodeWriter, int nServerConIx, int nInfoObjIx)
        {
            string sAdr = "", sParam = "", sCalledModul = "";

            CProperty gtyBS1IoAdr1, gtyBS1IoAdr2, gtyBS1IoAdr3, gtyExecutionTime;
            gtyBS1IoAdr1 = this.Properties.Find(x => (x).gtyXMLSave.sName == "InfoObjAdr1");
            gtyBS1IoAdr2 = this.Properties.Find(x => (x).gtyXMLSave.sName == "InfoObjAdr2");
            gtyBS1IoAdr3 = this.Properties.Find(x => (x).gtyXMLSave.sName == "InfoObjAdr3");
            gtyExecutionTime = this.Properties.Find(x => (x).gtyXMLSave.sName == "ElapsedTime");
            
            // Visibility selects which byAdrN parameters appear, and hidden bytes are left out of
            // the parameter list. The hex address string is built the same way in every branch and
            // always includes all three stored bytes, highest first.
            if(!gtyBS1IoAdr3.gxVisible & !gtyBS1IoAdr2.gxVisible)
            {
                // Example: InfoObjAdr3 0, InfoObjAdr2 2 and InfoObjAdr1 10 give "00" + "02" + "0A"
                // = "00020A". Values above 255 make Convert.ToByte throw and abort the
                // declaration.
                sAdr = ByteToString(Convert.ToByte(CheckHexValue(gtyBS1IoAdr3.gtyValue.sValue))) + ByteToString(Convert.ToByte(CheckHexValue(gtyBS1IoAdr2.gtyValue.sValue))) +  ByteToString(Convert.ToByte(CheckHexValue(gtyBS1IoAdr1.gtyValue.sValue))); 
                // The parameter list stays open; the closing parenthesis is added after the
                // optional execution time argument. Raw property text is used here, so a "16#"
                // value keeps its prefix.
                sParam = "(byAdr1 := " + gtyBS1IoAdr1.gtyValue.sValue;
            }
            else if(!gtyBS1IoAdr3.gxVisible & gtyBS1IoAdr2.gxVisible)
            {
                sAdr = ByteToString(Convert.ToByte(CheckHexValue(gtyBS1IoAdr3.gtyValue.sValue))) + ByteToString(Convert.ToByte(CheckHexValue(gtyBS1IoAdr2.gtyValue.sValue))) +  ByteToString(Convert.ToByte(CheckHexValue(gtyBS1IoAdr1.gtyValue.sValue))); 
                // Two visible bytes: InfoObjAdr2 is passed as byAdr2, and InfoObjAdr3 is still
                // folded into the hex name.
                sParam = "(byAdr1 := " + gtyBS1IoAdr1.gtyValue.sValue + ", byAdr2 := "+ gtyBS1IoAdr2.gtyValue.sValue;
            }
            else
            {
                sAdr = ByteToString(Convert.ToByte(CheckHexValue(gtyBS1IoAdr3.gtyValue.sValue))) + ByteToString(Convert.ToByte(CheckHexValue(gtyBS1IoAdr2.gtyValue.sValue))) +  ByteToString(Convert.ToByte(CheckHexValue(gtyBS1IoAdr1.gtyValue.sValue))); 
                sParam = "(byAdr1 := " + gtyBS1IoAdr1.gtyValue.sValue + ", byAdr2 := "+ gtyBS1IoAdr2.gtyValue.sValue + ", byAdr3 := "+ gtyBS1IoAdr3.gtyValue.sValue;
            }

            // The instance name is "cc", the two-digit connection index, "_", the two-digit ID,
            // the node name without its first six characters, "_" and the hex address. Index 3, ID
            // 9, node "PREFIX_Foo" and address "00020A" give "cc03_09_Foo_00020A". sNodeName needs
            // at least six characters or Remove throws.
            _sElreViaIstanzName = "cc" + GetNumStringLen2(nServerConIx.ToString()) +
                                        "_" + GetNumStringLen2(_nID.ToString()) + sNodeName.Remove(0, 6) +
                                        "_" + sAdr;

            // The stored name is also the start of the declaration line.
            sCalledModul = _sElreViaIstanzName;

            // The type name repeats the two-digit ID, for example "IEC870_09".
            sCalledModul += "\t: IEC870_" + GetNumStringLen2(_nID.ToString());

            // IDs below 45 get the M_RX suffix and IDs of 45 and above get M_TX, giving for
            // example "IEC870_09M_RX".
            if (_nID < 45)
            {
                sCalledModul += "M_RX := ";
            }
            else
            {
                sCalledModul += "M_TX := ";
            }
            sCalledModul += sParam;

            // Only these six IDs can take an execution time argument; every other ID closes the
            // call with ");" at once.
            switch (_nID)
            {
                case 45:
                case 46:
                case 47:
                case 58:
                case 59:
                case 60: 
                    // Without an ElapsedTime property the call closes with no extra argument.
                    if (gtyExecutionTime != null)
                    {
                        // The values "0" to "3" select the enum member; any other text, including
                        // an empty value, falls back to the default member.
                        if (gtyExecutionTime.gtyValue.sValue == "0")
                        {
                            sCalledModul += ", eAusfuehrungszeit := ENUM_IEC870_AFZ_DEFAULT);";
                        }
                        else if (gtyExecutionTime.gtyValue.sValue == "1")
                        {
                            sCalledModul += ", eAusfuehrungszeit := ENUM_IEC870_AFZ_KURZ);";
                        }
                        else if (gtyExecutionTime.gtyValue.sValue == "2")
                        {
                            sCalledModul += ", eAusfuehrungszeit := ENUM_IEC870_AFZ_LANG);";
                        }
                        else if (gtyExecutionTime.gtyValue.sValue == "3")
                        {
                            sCalledModul += ", eAusfuehrungszeit := ENUM_IEC870_AFZ_DAUER);";
                        }
                        else
                        {
                            sCalledModul += ", eAusfuehrungszeit := ENUM_IEC870_AFZ_DEFAULT);";
                        }
                    }
                    else
                    {
                        // Same closing as the default case when no execution time property exists.
                        sCalledModul += ");";
                    }
                    break;
                default:
                    sCalledModul += ");";
                    break;
            }
            // Example line: tab, then "cc03_09_Foo_00020A\t: IEC870_09M_RX := (byAdr1 := 10,
            // byAdr2 := 2);".
            swCodeWriter.WriteLine(C_TAB + sCalledModul);

            // Runs once after the declaration line of each object is written.
            CheckPropertiesForGenerateVars();
        }

        /// <summary>
        /// Emits an InitFB call for IDs 0 to 41 and for 126. It passes the address of the
        /// instance's byAdr1 and the flag as TRUE or FALSE; any other ID writes nothing. It depends
        /// on GenerateCode_Declaration having set the instance name.
        /// </summary>
        public void GenerateCode_InitCode(StreamWriter swCodeWriter, bool xAcceptBasicType)
        {
            // & binds tighter than |, so the test reads as (0 <= _nID <= 41) or _nID == 126.
            if(_nID >= 0 & _nID <= 41 | _nID == 126)//Basic Type für alle Info IDs in Überwachungsrichtung und für ID 126
            {            
                // bool.ToString gives "True" or "False", and ToUpper turns it into the "TRUE" or
                // "FALSE" literal the generated code uses.
                swCodeWriter.WriteLine(C_TAB + C_TAB + "InitFB(pInfoObj := ADR(" + _sElreViaIstanzName + ".byAdr1), xAcceptBasicTyp := " + xAcceptBasicType.ToString().ToUpper() + ");");
            }
        }

        /// <summary>
        /// Writes the call of this object's instance with its bindings for the current ID, followed
        /// by separate assignments that copy quality or flag bits out of the instance. A bit
        /// assignment is written only when its mapped property value is non-empty, so unmapped bits
        /// produce no line.
        /// </summary>
        public void GenerateCode_PrgCode(StreamWriter swCodeWriter, int nServerConIx)
        {
            // Write rather than WriteLine, so the first argument of each case lands on the same
            // line as the opening parenthesis.
            swCodeWriter.Write(_sElreViaIstanzName + "(");
            // nServerConIx is used only by the command cases, which pass the address of the
            // matching slave connection element.
            switch (_nID)
            {
                case 1: //M_SP_NA
                case 2: //M_SP_TA
                case 30://M_SP_TB

                    // In each monitoring group the first ID binds no timestamp, while the other
                    // two add tTimeStamp from ObjectTime_CP56.
                    if (_nID ==  1)
                    {
                        swCodeWriter.WriteLine("xMeldung => " + GetPropertyValueByName("SPI") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ");");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("xMeldung => " + GetPropertyValueByName("SPI") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ", tTimeStamp => " + GetPropertyValueByName("ObjectTime_CP56") + ");");
                    }

                    // Quality bits are read from the instance's byQU after the call: BL from bit
                    // 4, SB from bit 5, NT from bit 6 and IV from bit 7.
                    if(GetPropertyValueByName("BL") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("BL") + " := " + _sElreViaIstanzName + ".byQU.4;");
                    }
                    if(GetPropertyValueByName("SB") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("SB") + " := " + _sElreViaIstanzName + ".byQU.5;");
                    }
                    if(GetPropertyValueByName("NT") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("NT") + " := " + _sElreViaIstanzName + ".byQU.6;");
                    }
                    if(GetPropertyValueByName("IV") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("IV") + " := " + _sElreViaIstanzName + ".byQU.7;");
                    }

                    break;

                case 3://M_DP_NA
                case 4://M_DP_TA
                case 31://M_DP_TB


                    // Double point: DPI1 receives the off output and DPI2 the on output.
                    if (_nID == 3)
                    {
                        // Same layout as the single point case, with two state outputs instead of
                        // one.
                        swCodeWriter.WriteLine("xMeldungOff => " + GetPropertyValueByName("DPI1") + ", xMeldungOn => " + GetPropertyValueByName("DPI2") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ");");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("xMeldungOff => " + GetPropertyValueByName("DPI1") + ", xMeldungOn => " + GetPropertyValueByName("DPI2") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ", tTimeStamp => " + GetPropertyValueByName("ObjectTime_CP56") + ");");
                    }

                    if(GetPropertyValueByName("BL") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("BL") + " := " + _sElreViaIstanzName + ".byQU.4;");
                    }
                    if(GetPropertyValueByName("SB") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("SB") + " := " + _sElreViaIstanzName + ".byQU.5;");
                    }
                    if(GetPropertyValueByName("NT") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("NT") + " := " + _sElreViaIstanzName + ".byQU.6;");
                    }
                    if(GetPropertyValueByName("IV") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("IV") + " := " + _sElreViaIstanzName + ".byQU.7;");
                    }

                    break;

                case 5: //M_ST_NA
                case 6://M_ST_TA
                case 32://M_ST_TB
                    

                    // From this group on, OV is also mapped, from bit 0 of byQU, next to BL, SB,
                    // NT and IV.
                    if (_nID == 5)
                    {
                        swCodeWriter.WriteLine("byVTI => " + GetPropertyValueByName("VTI") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ");");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("byVTI => " + GetPropertyValueByName("VTI") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ", tTimeStamp => " + GetPropertyValueByName("ObjectTime_CP56") + ");");
                    }

                    // OV comes from the lowest quality bit; the other four keep the same bit
                    // positions as in the point groups.
                    if(GetPropertyValueByName("OV") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("OV") + " := " + _sElreViaIstanzName + ".byQU.0;");
                    }
                    if(GetPropertyValueByName("BL") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("BL") + " := " + _sElreViaIstanzName + ".byQU.4;");
                    }
                    if(GetPropertyValueByName("SB") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("SB") + " := " + _sElreViaIstanzName + ".byQU.5;");
                    }
                    if(GetPropertyValueByName("NT") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("NT") + " := " + _sElreViaIstanzName + ".byQU.6;");
                    }
                    if(GetPropertyValueByName("IV") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("IV") + " := " + _sElreViaIstanzName + ".byQU.7;");
                    }

                    break;

                case 7: //M_BO_NA
                case 8: //M_BO_TA
                case 33://M_BO_TB

                    // Bit string: the 32-bit pattern is bound to the BSI property.
                    if (_nID == 7)
                    {
                        swCodeWriter.WriteLine("dwBitmuster => " + GetPropertyValueByName("BSI") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ");");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("dwBitmuster => " + GetPropertyValueByName("BSI") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ", tTimeStamp => " + GetPropertyValueByName("ObjectTime_CP56") + ");");
                    }

                    if(GetPropertyValueByName("OV") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("OV") + " := " + _sElreViaIstanzName + ".byQU.0;");
                    }
                    if(GetPropertyValueByName("BL") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("BL") + " := " + _sElreViaIstanzName + ".byQU.4;");
                    }
                    if(GetPropertyValueByName("SB") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("SB") + " := " + _sElreViaIstanzName + ".byQU.5;");
                    }
                    if(GetPropertyValueByName("NT") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("NT") + " := " + _sElreViaIstanzName + ".byQU.6;");
                    }
                    if(GetPropertyValueByName("IV") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("IV") + " := " + _sElreViaIstanzName + ".byQU.7;");
                    }

                    break;

                case 9: //M_ME_NA
                case 10://M_ME_TA
                case 34://M_ME_TD


                    // Integer analog value taken from NVA_INT; the next group binds the same
                    // output to SVA instead.
                    if (_nID == 9)
                    {
                        swCodeWriter.WriteLine("iAnalogVal => " + GetPropertyValueByName("NVA_INT") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ");");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("iAnalogVal => " + GetPropertyValueByName("NVA_INT") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ", tTimeStamp => " + GetPropertyValueByName("ObjectTime_CP56") + ");");
                    }

                    if(GetPropertyValueByName("OV") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("OV") + " := " + _sElreViaIstanzName + ".byQU.0;");
                    }
                    if(GetPropertyValueByName("BL") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("BL") + " := " + _sElreViaIstanzName + ".byQU.4;");
                    }
                    if(GetPropertyValueByName("SB") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("SB") + " := " + _sElreViaIstanzName + ".byQU.5;");
                    }
                    if(GetPropertyValueByName("NT") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("NT") + " := " + _sElreViaIstanzName + ".byQU.6;");
                    }
                    if(GetPropertyValueByName("IV") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("IV") + " := " + _sElreViaIstanzName + ".byQU.7;");
                    }

                    break;

                case 11://M_ME_NB
                case 12://M_ME_TB
                case 35://M_ME_TE


                    // Same output name and quality mapping as the group above, fed from SVA.
                    if (_nID == 11)
                    {
                        swCodeWriter.WriteLine("iAnalogVal => " + GetPropertyValueByName("SVA") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ");");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("iAnalogVal => " + GetPropertyValueByName("SVA") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ", tTimeStamp => " + GetPropertyValueByName("ObjectTime_CP56") + ");");
                    }

                    if(GetPropertyValueByName("OV") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("OV") + " := " + _sElreViaIstanzName + ".byQU.0;");
                    }
                    if(GetPropertyValueByName("BL") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("BL") + " := " + _sElreViaIstanzName + ".byQU.4;");
                    }
                    if(GetPropertyValueByName("SB") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("SB") + " := " + _sElreViaIstanzName + ".byQU.5;");
                    }
                    if(GetPropertyValueByName("NT") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("NT") + " := " + _sElreViaIstanzName + ".byQU.6;");
                    }
                    if(GetPropertyValueByName("IV") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("IV") + " := " + _sElreViaIstanzName + ".byQU.7;");
                    }

                    break;

                case 13: //M_ME_NC
                case 14://M_ME_TC
                case 36://M_ME_TF


                    // Real-valued analog output bound to the IEE754 property.
                    if (_nID == 13)
                    {
                        swCodeWriter.WriteLine("rAnalogVal => " + GetPropertyValueByName("IEE754") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ");");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("rAnalogVal => " + GetPropertyValueByName("IEE754") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ", tTimeStamp => " + GetPropertyValueByName("ObjectTime_CP56") + ");");
                    }

                    if(GetPropertyValueByName("OV") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("OV") + " := " + _sElreViaIstanzName + ".byQU.0;");
                    }
                    if(GetPropertyValueByName("BL") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("BL") + " := " + _sElreViaIstanzName + ".byQU.4;");
                    }
                    if(GetPropertyValueByName("SB") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("SB") + " := " + _sElreViaIstanzName + ".byQU.5;");
                    }
                    if(GetPropertyValueByName("NT") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("NT") + " := " + _sElreViaIstanzName + ".byQU.6;");
                    }
                    if(GetPropertyValueByName("IV") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("IV") + " := " + _sElreViaIstanzName + ".byQU.7;");
                    }

                    break;

                case 15://M_IT_NA
                case 16://M_IT_TA
                case 37://M_IT_TB

                    // The counter group binds quality as the byQu output to the Quality property,
                    // so no separate bit lines follow.
                    if (_nID == 15)
                    {
                        // Counter value from BCR, quality byte and receive counter, with no
                        // per-bit assignments.
                        swCodeWriter.WriteLine("dwCounter => " + GetPropertyValueByName("BCR") + ", byQu => " + GetPropertyValueByName("Quality") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ");");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("dwCounter => " + GetPropertyValueByName("BCR") + ", byQu => " + GetPropertyValueByName("Quality") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ", tTimeStamp => " + GetPropertyValueByName("ObjectTime_CP56") + ");");
                    }

                    break;

                case 17:// M_EP_TA
                case 38://M_EP_TD

                    // Both IDs bind ObjectTime_CP56, but the first names the output tyTimeCp24 and
                    // the second tyTimeCp56. The bySEP output is left empty, and its bits are read
                    // from the instance afterwards.
                    if (_nID == 17)
                    {
                        swCodeWriter.WriteLine("bySEP => , wTimeCp16 => " + GetPropertyValueByName("ElapsedTimeCP16") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ", tyTimeCp24 => " + GetPropertyValueByName("ObjectTime_CP56") + ");");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("bySEP => , wTimeCp16 => " + GetPropertyValueByName("ElapsedTimeCP16") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ", tyTimeCp56 => " + GetPropertyValueByName("ObjectTime_CP56") + ");");
                    }

                    // Flags come from bySEP: EL bit 3, BL bit 4, SB bit 5, NT bit 6 and IV bit 7.
                    if(GetPropertyValueByName("EL") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("EL") + " := " + _sElreViaIstanzName + ".bySEP.3;");
                    }
                    if(GetPropertyValueByName("BL") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("BL") + " := " + _sElreViaIstanzName + ".bySEP.4;");
                    }
                    if(GetPropertyValueByName("SB") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("SB") + " := " + _sElreViaIstanzName + ".bySEP.5;");
                    }
                    if(GetPropertyValueByName("NT") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("NT") + " := " + _sElreViaIstanzName + ".bySEP.6;");
                    }
                    if(GetPropertyValueByName("IV") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("IV") + " := " + _sElreViaIstanzName + ".bySEP.7;");
                    }
                    // The event state is the low two bits of bySEP, masked with 16#03; the meaning
                    // of each value is written into the generated comment.
                    if(GetPropertyValueByName("SEP") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("SEP") + " := " + _sElreViaIstanzName + ".bySEP AND 16#03; (* Event State 0 = unbestimmt, 1 = AUS, 2 = EIN, 3 = unbestimmt *)");
                    }

                    break;
                case 18: // M_EP_TB
                case 39://M_EP_TE

                    // Start events leave bySPE and byQDP unbound. Quality flags are then read from
                    // byQDP bits 3 to 7, and the start flags GS, SL1, SL2, SL3, SIE and SRD from
                    // bySPE bits 0 to 5.
                    if (_nID == 18)
                    {
                        swCodeWriter.WriteLine("bySPE => , byQDP => , wTimeCp16 => " + GetPropertyValueByName("RelayDurationTimeCP16") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ", tyTimeCp24 => " + GetPropertyValueByName("ObjectTime_CP56") + ");");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("bySPE => , byQDP => , wTimeCp16 => " + GetPropertyValueByName("RelayDurationTimeCP16") + " ,byRxCnt => "+ GetPropertyValueByName("NewValRx") + ", tyTimeCp56 => " + GetPropertyValueByName("ObjectTime_CP56") + ");");
                    }


                    // These byQDP bit positions match the bySEP positions used by the previous
                    // group.
                    if(GetPropertyValueByName("EL") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("EL") + " := " + _sElreViaIstanzName + ".byQDP.3;");
                    }
                    if(GetPropertyValueByName("BL") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("BL") + " := " + _sElreViaIstanzName + ".byQDP.4;");
                    }
                    if(GetPropertyValueByName("SB") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("SB") + " := " + _sElreViaIstanzName + ".byQDP.5;");
                    }
                    if(GetPropertyValueByName("NT") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("NT") + " := " + _sElreViaIstanzName + ".byQDP.6;");
                    }
                    if(GetPropertyValueByName("IV") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("IV") + " := " + _sElreViaIstanzName + ".byQDP.7;");
                    }
                    // Start flags follow the quality lines, in bit order 0 to 5 of bySPE.
                    if(GetPropertyValueByName("GS") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("GS") + " := " + _sElreViaIstanzName + ".bySPE.0;");
                    }
                    if(GetPropertyValueByName("SL1") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("SL1") + " := " + _sElreViaIstanzName + ".bySPE.1;");
                    }
                    if(GetPropertyValueByName("SL2") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("SL2") + " := " + _sElreViaIstanzName + ".bySPE.2;");
                    }
                    if(GetPropertyValueByName("SL3") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("SL3") + " := " + _sElreViaIstanzName + ".bySPE.3;");
                    }
                    if(GetPropertyValueByName("SIE") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("SIE") + " := " + _sElreViaIstanzName + ".bySPE.4;");
                    }
                    if(GetPropertyValueByName("SRD") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("SRD") + " := " + _sElreViaIstanzName + ".bySPE.5;");
                    }

                    break;

                case 19: // M_EP_TC
                case 40://M_EP_TF

                    // Output circuit events: quality flags come from byQDP as above, and GC, CL1,
                    // CL2 and CL3 from byOCI bits 0 to 3.
                    if (_nID == 19)
                    {
                        swCodeWriter.WriteLine("byOCI => , byQDP => , wTimeCp16 => " + GetPropertyValueByName("RelayOperatingTimeCP16") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ", tyTimeCp24 => " + GetPropertyValueByName("ObjectTime_CP56") + ");");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("byOCI => , byQDP => , wTimeCp16 => " + GetPropertyValueByName("RelayOperatingTimeCP16") + " ,byRxCnt => " + GetPropertyValueByName("NewValRx") + ", tyTimeCp56 => " + GetPropertyValueByName("ObjectTime_CP56") + ");");
                    }

                    // Same byQDP mapping as the start events group.
                    if(GetPropertyValueByName("EL") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("EL") + " := " + _sElreViaIstanzName + ".byQDP.3;");
                    }
                    if(GetPropertyValueByName("BL") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("BL") + " := " + _sElreViaIstanzName + ".byQDP.4;");
                    }
                    if(GetPropertyValueByName("SB") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("SB") + " := " + _sElreViaIstanzName + ".byQDP.5;");
                    }
                    if(GetPropertyValueByName("NT") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("NT") + " := " + _sElreViaIstanzName + ".byQDP.6;");
                    }
                    if(GetPropertyValueByName("IV") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("IV") + " := " + _sElreViaIstanzName + ".byQDP.7;");
                    }

                    // Circuit flags from byOCI bits 0 to 3, written after the quality lines.
                    if(GetPropertyValueByName("GC") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("GC") + " := " + _sElreViaIstanzName + ".byOCI.0;");
                    }
                    if(GetPropertyValueByName("CL1") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("CL1") + " := " + _sElreViaIstanzName + ".byOCI.1;");
                    }
                    if(GetPropertyValueByName("CL2") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("CL2") + " := " + _sElreViaIstanzName + ".byOCI.2;");
                    }
                    if(GetPropertyValueByName("CL3") != "")
                    {
                        swCodeWriter.WriteLine(GetPropertyValueByName("CL3") + " := " + _sElreViaIstanzName + ".byOCI.3;");
                    }

                    break;

                case 45://no acknowledgement of execution required
                case 58://with time tag CP56Time2a
                    // Command groups use := for inputs and => for outputs, each argument on its
                    // own line indented four tabs; the eState line closes the call.
                    swCodeWriter.WriteLine("xExecute := " + GetPropertyValueByName("Execute") + ",");
                    // Select and Abort are bound only when the property exists and is visible,
                    // while LastCP56Rx below only needs to exist.
                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "Select" && x.gxVisible))
                    {
                        swCodeWriter.WriteLine("\t\t\t\txSelect :=  " + GetPropertyValueByName("Select") + ",");
                    }
                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "Abort" && x.gxVisible))
                    {
                        swCodeWriter.WriteLine("\t\t\t\txAbort :=  " + GetPropertyValueByName("Abort") + ",");
                    }
                    swCodeWriter.WriteLine("\t\t\t\txBefehl := " + GetPropertyValueByName("SCS") + ",");

                    // The address of element nServerConIx of aSlaveConnection is passed, so the
                    // index must match the connection this object belongs to.
                    swCodeWriter.WriteLine("\t\t\t\tpIEC870Slave := ADR(aSlaveConnection[" + nServerConIx.ToString() + "]),"); 

                    // The last received cause of transmission and the status are outputs, bound to
                    // LastCOTRx and StatusOfObject.
                    swCodeWriter.WriteLine("\t\t\t\tbyLastRxCot => " + GetPropertyValueByName("LastCOTRx") + ",");

                    // The timestamp output is added only for nodes whose property set contains
                    // LastCP56Rx.
                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "LastCP56Rx"))
                    {
                        swCodeWriter.WriteLine("\t\t\t\ttyLastRxCP56Time => " + GetPropertyValueByName("LastCP56Rx") + ",");
                    }
                    
                    // Every command case ends with this line, which closes the call started by the
                    // Write above.
                    swCodeWriter.WriteLine("\t\t\t\teState => " + GetPropertyValueByName("StatusOfObject") + ");");

                    break;
                case 46://no acknowledgement of execution required/two  objects 
                case 59://with time tag CP56Time2a
                    swCodeWriter.WriteLine("xExecute := " + GetPropertyValueByName("Execute") + ",");
                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "Select" && x.gxVisible))
                    {
                        swCodeWriter.WriteLine("\t\t\t\txSelect :=  " + GetPropertyValueByName("Select") + ",");
                    }
                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "Abort" && x.gxVisible))
                    {
                        swCodeWriter.WriteLine("\t\t\t\txAbort :=  " + GetPropertyValueByName("Abort") + ",");
                    }
                    // Double command: DPI1 drives the off input and DPI2 the on input.
                    swCodeWriter.WriteLine("\t\t\t\txBefehlOff := " + GetPropertyValueByName("DPI1") + ",");
                    swCodeWriter.WriteLine("\t\t\t\txBefehlOn := " + GetPropertyValueByName("DPI2") + ",");
                    
                    swCodeWriter.WriteLine("\t\t\t\tpIEC870Slave := ADR(aSlaveConnection[" + nServerConIx.ToString() + "]),");
                    
                    swCodeWriter.WriteLine("\t\t\t\tbyLastRxCot => " + GetPropertyValueByName("LastCOTRx") + ",");

                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "LastCP56Rx"))
                    {
                        swCodeWriter.WriteLine("\t\t\t\ttyLastRxCP56Time => " + GetPropertyValueByName("LastCP56Rx") + ",");
                    }
                    swCodeWriter.WriteLine("\t\t\t\teState => " + GetPropertyValueByName("StatusOfObject") + ");");
                    break;
                case 47: //no acknowledgement of execution required/three  objects + slave index
                case 60://with time tag CP56Time2a
                    swCodeWriter.WriteLine("xExecute := " + GetPropertyValueByName("Execute") + ",");
                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "Select" && x.gxVisible))
                    {
                        swCodeWriter.WriteLine("\t\t\t\txSelect :=  " + GetPropertyValueByName("Select") + ",");
                    }
                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "Abort" && x.gxVisible))
                    {
                        swCodeWriter.WriteLine("\t\t\t\txAbort :=  " + GetPropertyValueByName("Abort") + ",");
                    }
                    // Step command: RCdec drives the down input and RCinc the up input.
                    swCodeWriter.WriteLine("\t\t\t\txRC_Down := " + GetPropertyValueByName("RCdec") + ",");
                    swCodeWriter.WriteLine("\t\t\t\txRC_Up := " + GetPropertyValueByName("RCinc") + ",");

                    swCodeWriter.WriteLine("\t\t\t\tpIEC870Slave := ADR(aSlaveConnection[" + nServerConIx.ToString() + "]),");
                    
                    swCodeWriter.WriteLine("\t\t\t\tbyLastRxCot => " + GetPropertyValueByName("LastCOTRx") + ",");
                    
                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "LastCP56Rx"))
                    {
                        swCodeWriter.WriteLine("\t\t\t\ttyLastRxCP56Time => " + GetPropertyValueByName("LastCP56Rx") + ",");
                    }
                   
                    swCodeWriter.WriteLine("\t\t\t\teState => " + GetPropertyValueByName("StatusOfObject") + ");");

                    break;
                case 48: //no acknowledgement of execution required analog values
                case 61:
                    swCodeWriter.WriteLine("xExecute := " + GetPropertyValueByName("Execute") + ",");
                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "Select" && x.gxVisible))
                    {
                        swCodeWriter.WriteLine("\t\t\t\txSelect :=  " + GetPropertyValueByName("Select") + ",");
                    }
                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "Abort" && x.gxVisible))
                    {
                        swCodeWriter.WriteLine("\t\t\t\txAbort :=  " + GetPropertyValueByName("Abort") + ",");
                    }

                    // The three setpoint groups differ only in their value input: NVA_INT and SVA
                    // feed iAnalogVal, and IEE754 feeds rAnalogVal.
                    swCodeWriter.WriteLine("\t\t\t\tiAnalogVal := " + GetPropertyValueByName("NVA_INT") + ",");
                    
                    swCodeWriter.WriteLine("\t\t\t\tpIEC870Slave := ADR(aSlaveConnection[" + nServerConIx.ToString() + "]),");
                    
                    swCodeWriter.WriteLine("\t\t\t\tbyLastRxCot => " + GetPropertyValueByName("LastCOTRx") + ",");

                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "LastCP56Rx"))
                    {
                        swCodeWriter.WriteLine("\t\t\t\ttyLastRxCP56Time => " + GetPropertyValueByName("LastCP56Rx") + ",");
                    }
                    
                    swCodeWriter.WriteLine("\t\t\t\teState => " + GetPropertyValueByName("StatusOfObject") + ");");

                    break;
                case 49: //no acknowledgement of execution required analog values
                case 62:
                    swCodeWriter.WriteLine("xExecute := " + GetPropertyValueByName("Execute") + ",");
                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "Select" && x.gxVisible))
                    {
                        swCodeWriter.WriteLine("\t\t\t\txSelect :=  " + GetPropertyValueByName("Select") + ",");
                    }
                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "Abort" && x.gxVisible))
                    {
                        swCodeWriter.WriteLine("\t\t\t\txAbort :=  " + GetPropertyValueByName("Abort") + ",");
                    }
                    // Same layout as the previous group, with the integer value taken from SVA.
                    swCodeWriter.WriteLine("\t\t\t\tiAnalogVal := " + GetPropertyValueByName("SVA") + ",");
                    
                    swCodeWriter.WriteLine("\t\t\t\tpIEC870Slave := ADR(aSlaveConnection[" + nServerConIx.ToString() + "]),");
                    
                    swCodeWriter.WriteLine("\t\t\t\tbyLastRxCot => " + GetPropertyValueByName("LastCOTRx") + ",");
                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "LastCP56Rx"))
                    {
                        swCodeWriter.WriteLine("\t\t\t\ttyLastRxCP56Time => " + GetPropertyValueByName("LastCP56Rx") + ",");
                    }
                    
                    swCodeWriter.WriteLine("\t\t\t\teState => " + GetPropertyValueByName("StatusOfObject") + ");");

                    break;
                case 50://with acknowledgement of execution required analog values
                case 63://with time tag CP56Time2a
                    swCodeWriter.WriteLine("xExecute := " + GetPropertyValueByName("Execute") + ",");
                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "Select" && x.gxVisible))
                    {
                        swCodeWriter.WriteLine("\t\t\t\txSelect :=  " + GetPropertyValueByName("Select") + ",");
                    }
                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "Abort" && x.gxVisible))
                    {
                        swCodeWriter.WriteLine("\t\t\t\txAbort :=  " + GetPropertyValueByName("Abort") + ",");
                    }
                    // The real setpoint value comes from IEE754.
                    swCodeWriter.WriteLine("\t\t\t\trAnalogVal := " + GetPropertyValueByName("IEE754") + ",");
                    
                    swCodeWriter.WriteLine("\t\t\t\tpIEC870Slave := ADR(aSlaveConnection[" + nServerConIx.ToString() + "]),");
                    
                    swCodeWriter.WriteLine("\t\t\t\tbyLastRxCot => " + GetPropertyValueByName("LastCOTRx") + ",");
                    
                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "LastCP56Rx"))
                    {
                        swCodeWriter.WriteLine("\t\t\t\ttyLastRxCP56Time => " + GetPropertyValueByName("LastCP56Rx") + ",");
                    }
                    
                    swCodeWriter.WriteLine("\t\t\t\teState => " + GetPropertyValueByName("StatusOfObject") + ");");

                    break;
                case 51://no acknowledgement of execution required
                case 64://with time tag CP56Time2a
                    // The bit string command writes no Select or Abort bindings, even when those
                    // properties exist.
                    swCodeWriter.WriteLine("xExecute := " + GetPropertyValueByName("Execute") + ",");

                    // The 32-bit pattern comes from BSI, the property the monitoring bit string
                    // group also uses.
                    swCodeWriter.WriteLine("\t\t\t\tdwBitmuster := " + GetPropertyValueByName("BSI") + ",");

                    swCodeWriter.WriteLine("\t\t\t\tpIEC870Slave := ADR(aSlaveConnection[" + nServerConIx.ToString() + "]),");

                    swCodeWriter.WriteLine("\t\t\t\tbyLastRxCot => " + GetPropertyValueByName("LastCOTRx") + ",");

                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "LastCP56Rx"))
                    {
                        swCodeWriter.WriteLine("\t\t\t\ttyLastRxCP56Time => " + GetPropertyValueByName("LastCP56Rx") + ",");
                    }

                    swCodeWriter.WriteLine("\t\t\t\teState => " + GetPropertyValueByName("StatusOfObject") + ");");
                    
                    break;

                 // IDs not listed get no arguments or closing text after the opening written
                 // above.
                 default:
                    break;
            }

            // An empty line follows each object's block in the output.
            swCodeWriter.WriteLine("");
        }
    }
}
