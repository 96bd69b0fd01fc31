/*
 * Models one client-side information object as a tree node. The second constructor loads the
 * node's properties from the global property model by class and object name, and takes its numeric
 * ID from the global object-info list. It then subscribes handlers so that edits to address,
 * comment, data format, feedback and auto-declare properties keep the node text, the child
 * feedback node, the MEA types and the auto-create flags in step. Node labels show the name plus a
 * zero-padded "type.function.info" triple, with "16#" hex text turned into decimal first. For code
 * generation, GenerateCode_Declaration writes one instance declaration and stores the instance
 * name in a field. GenerateCode_PrgCode and CreateObj9Scaling then write call and conversion text
 * that refers to that stored name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using IEC60870_Konfigurator.Help;

namespace IEC60870_Konfigurator.IEC60870
{
    /// <summary>
    /// The parameterless constructor sets no state of its own, so _nID stays 0 and no handler is
    /// subscribed by it. The second constructor builds a complete node and wires every handler
    /// defined in this class.
    /// </summary>
    class CObjectClient103 : CTreeBase
    {
        /// <summary>
        /// Indent for generated lines; parameter lines of a call use four of these so they line up
        /// under the instance name.
        /// </summary>
        private const string C_TAB = "\t";

        /// <summary>
        /// Information number (TypeID, fonction type, info number)
        /// </summary>
        private int _nID;
        /// <summary>
        /// Instance name built by GenerateCode_Declaration, for example "cc01_09M_A040", and reused
        /// by GenerateCode_PrgCode and CreateObj9Scaling. It stays empty until a declaration has
        /// been generated.
        /// </summary>
        private string _sElreViaIstanzName = "";

        /// <summary>
        /// Constructor for load config
        /// </summary>
        public CObjectClient103()
        {
        }

        /// <summary>
        /// Constructor for new object
        /// </summary>
        /// <param name="sName"> Name of communication object. </param>
        /// <param name="oOwner"> Reference to parent. </param>
        /// <param name="cConfiguration"> Reference to configuration. </param>
        /// <param name="sObjectID"> ID of the information object. </param>
        public CObjectClient103(string sName, Object oOwner, CConfiguration cConfiguration, string sObjectID = "")
        {
            // Used for two lookups: first by ID and class name to pick the display name, then by
            // that name to get the numeric ID.
            CGlobal.stcObjectInfo stcObjectInfo;

            // Set default icon
            ImageIndex = 3;
            // With an object ID, the name passed in is replaced by the catalog name registered for
            // that ID under this class name.
            if (sObjectID != "")
            {
                stcObjectInfo = CGlobal.lInfoObjectInfo.Find(x => x.sID == sObjectID && x.sClass == this.GetType().Name);
                if (stcObjectInfo.sName != "")
                {
                    sName = stcObjectInfo.sName;
                }
                else
                {
                    // An entry with an empty name ends construction here, so the node gets no
                    // properties, no text and no handlers.
                    return;
                }
            }

            // Set properties
            Properties = CGlobal.cPropertyModel.GetMyProperties(this.GetType().Name, sName);

            // Set text for the node
            Text = sName;
            // sNodeName keeps the plain name; SetTreeNodeText later rebuilds Text from it with the
            // address suffix.
            sNodeName = sName;

            // Set tooltip for this node
            ToolTipText = CGlobal.cPropertyModel.GetObjectDescription(sName);

            // Get information object
            stcObjectInfo = CGlobal.lInfoObjectInfo.Find(x => x.sName == sNodeName);
            // _nID is parsed from the entry's sID string, found by name. It serves as the default
            // type number in node labels and selects the branch taken in both code generators.
            _nID = Convert.ToInt32(stcObjectInfo.sID);

            // List of XMLSaveNames that has disable or visible information
            List<string> lsTmp = new List<string>();
            // First pass: collect every save name that some property's disable or visible rule
            // refers to. A name may be added more than once, which does not matter for the
            // Contains check below.
            foreach (CProperty cProperty in Properties)
            {
                foreach (CProperty.stcDisable stc in cProperty.glDisable)
                {
                    lsTmp.Add(stc.sXMLSaveName);
                }
                foreach (CProperty.stcVisible stc in cProperty.glVisible)
                {
                    lsTmp.Add(stc.sXMLSaveName);
                }
            }

            // Add eventhandler on every xml that has a dependency
            foreach (CProperty cProperty in Properties)
            {
                // Only properties that other properties depend on get the generic change handler.
                // CheckPropertyForInvisible is also run once for each of them here, at
                // construction, rather than only on later changes.
                if (lsTmp.Contains(cProperty.gtyXMLSave.sName))
                {
                    cProperty.PropertyChangedEvent += Event_PropertyChanged;
                    CheckPropertyForInvisible(cProperty);
                }
            }

            // Check reference to parent
            if (oOwner != null)
            {
                // Set standard value from parent to InfoObjAdr1
                ITreeNode cParent = (ITreeNode)oOwner;
                // The owner is cast to ITreeNode, so an owner of another type makes the cast
                // throw. When both properties exist, InfoObjAdr1 starts with the parent's LinkAdr1
                // text, and later edits to it rebuild the node label.
                CProperty cInfoObjAdd = Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr1");
                if (cInfoObjAdd != null)
                {
                    cInfoObjAdd.PropertyChangedEvent += Event_InfoObjAdrChanged;

                    CProperty cLinkAdrParent = cParent.Properties.Find(x => x.gtyXMLSave.sName == "LinkAdr1");
                    if (cLinkAdrParent != null)
                    {
                        cInfoObjAdd.gtyValue.sValue = cLinkAdrParent.gtyValue.sValue;
                    }

                }

                // Comment edits rebuild the label because SetTreeNodeText can append the comment.
                CProperty comment = this.Properties.Find(x => x.gtyXMLSave.sName == "Comment");
                if (comment != null)
                {
                    comment.PropertyChangedEvent += Event_CommentChanged_Client_103;
                }

                // The label is built here only when there is an owner; without one, Text stays the
                // bare name set above.
                SetTreeNodeText();
            }

            // Besides subscribing to VarGenMode, the handler is called once directly below. That
            // way VarAutoCreate and the auto-declare flags take the configuration's current value
            // at creation, not only after the first change.
            if (cConfiguration != null)
            {
                // Add eventhandler for cConfiguration property
                CProperty cAutoCreate = cConfiguration.Properties.Find(x => x.gtyXMLSave.sName == "VarGenMode");
                if (cAutoCreate != null)
                {
                    cAutoCreate.PropertyChangedEvent += Event_AutoDeclareChanged;
                }

                // Call eventhandler for cConfiguration property
                Event_AutoDeclareChanged(null, null, cAutoCreate);
            }

            // Add event for data
            CProperty dataProcess = this.Properties.Find(x => x.gtyXMLSave.sName == "DataProcess");
            // DataProcess edits retype the MEA properties. The handler is not called here, so the
            // types stay as the property model delivered them until the first change.
            if (dataProcess != null)
            {
                dataProcess.PropertyChangedEvent += Event_DataProcessChanged_Client103;
            }

            // Add events from every object that has Adr
            List<CProperty> lcAdrProp = Properties.FindAll(x => x.gtyXMLSave.sName == "TypeIdentifier"
                                                             || x.gtyXMLSave.sName == "Functiontype"
                                                             || x.gtyXMLSave.sName == "FunctiontypeGeneric"
                                                             || x.gtyXMLSave.sName == "InfoNumber");
            // Any edit to type identifier, function type (plain or generic) or info number
            // rebuilds the label through Event_InfoObjAdrChanged.
            foreach (CProperty cAdrProp in lcAdrProp)
            {
                cAdrProp.PropertyChangedEvent += Event_InfoObjAdrChanged;
            }

            // Add event for the feedback to check config value.
            CProperty cFeedbackProp = Properties.Find(x => x.gsName == "Feedback_Choice");
            // Feedback_Choice is matched by gsName, not by save name. Event_CtlFeedback rebuilds
            // the child feedback node, and Event_InfoObjAdrChanged rebuilds this node's own label.
            if (cFeedbackProp != null)
            {
                cFeedbackProp.PropertyChangedEvent += Event_CtlFeedback;
                cFeedbackProp.PropertyChangedEvent += Event_InfoObjAdrChanged;
            }

            // Add event for every help button click
            List<CProperty> lcHelpButtonProp = Properties.FindAll(x => x.gsWForm.ToLower() == "helpbuttonlabel"
                                                                    || x.gsWForm.ToLower() == "helpbutton");
            // Help buttons are recognised by their form type, compared in lower case.
            // Event_HelpButtonClick then chooses the dialog by property name.
            foreach (CProperty cHelpButtonProp in lcHelpButtonProp)
            {
                cHelpButtonProp.PropertyChangedEvent += Event_HelpButtonClick;
            }
        }

        /// <summary>
        /// Get the ID string 
        /// </summary>
        public string GetNodeID()
        {
            // Plain decimal without padding, for example 9 gives "9"; node labels use the
            // three-digit form instead.
            return _nID.ToString();
        }

        /// <summary>
        /// Set the auto create value for the objects.
        /// </summary>
        private void Event_AutoDeclareChanged(Object sender, EventArgs e, CProperty cRaiseProperty)
        {
            // cRaiseProperty is the configuration's VarGenMode property. Its raw text is copied
            // into every VarAutoCreate property.
            List<CProperty> lcAutoCreateProp = Properties.FindAll(x => x.gtyXMLSave.sName == "VarAutoCreate");

            // Set value for autocreation
            foreach (CProperty cAutoCreateProp in lcAutoCreateProp)
            {
                cAutoCreateProp.gtyValue.sValue = cRaiseProperty.gtyValue.sValue;
            }

            // Set dependence
            List<CProperty> lcAutoDeclare = Properties.FindAll(x => x.gxAutoDeclareProp == true);
            foreach (CProperty cDeclareProp in lcAutoDeclare)
            {
                // A flag becomes true exactly when the VarGenMode text is "true" in any letter
                // case: "True" gives true, "1" gives false.
                cDeclareProp.gxAutoDeclareValue = cRaiseProperty.gtyValue.sValue.ToLower() == "true";
            }
        }

        /// <summary>
        /// Shared by the address, feedback and InfoObjAdr1 subscriptions. The arguments are ignored
        /// and the whole label is rebuilt.
        /// </summary>
        private void Event_InfoObjAdrChanged(Object sender, EventArgs e, CProperty cRaiseProperty)
        {
            SetTreeNodeText();
        }

        /// <summary>
        /// Retypes every existing MEA1..MEA18 property from the DataProcess value: "0" gives WORD,
        /// "1" INT, "2" or "3" REAL. Any other value leaves the types unchanged.
        /// </summary>
        private void Event_DataProcessChanged_Client103(Object sender, EventArgs e, CProperty cRaiseProperty)
        {
            List<CProperty> lcMEAValues = new List<CProperty>();

            // Upper bound 19 makes the loop cover MEA1 to MEA18; names not present in Properties
            // are skipped.
            for (int i = 1; i < 19; i++)
            {
                if (Properties.Exists(x => x.gtyXMLSave.sName == "MEA" + i.ToString()))
                {
                    lcMEAValues.Add(Properties.Find(x => x.gtyXMLSave.sName == "MEA" + i.ToString()));
                }
            }

            foreach (CProperty cMEA in lcMEAValues)
            {
                if (cRaiseProperty.gtyValue.sValue == "0")
                {
                    cMEA.gtyValue.sType = "WORD";
                }
                else if (cRaiseProperty.gtyValue.sValue == "1")
                {
                    cMEA.gtyValue.sType = "INT";
                }
                else if (cRaiseProperty.gtyValue.sValue == "2" || cRaiseProperty.gtyValue.sValue == "3")
                {
                    cMEA.gtyValue.sType = "REAL";
                }
            }
        }

        /// <summary>
        /// Event for a change with feedback object configuration.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="cRaiseProperty"></param>
        public void Event_CtlFeedback(Object sender, EventArgs e, CProperty cRaiseProperty)
        {
            // Clear node objects
            Nodes.Clear();

            // Add object for feedback on node and set node name
            if (cRaiseProperty.gtyValue.sValue != "0")
            {
                // Nodes was cleared just above, so any value other than "0" leaves exactly one
                // child. For example, Feedback_Choice "1" labels it from the catalog entry with ID
                // "1".
                CObjectServerFeedback cFeedback = new CObjectServerFeedback();
                Nodes.Add(cFeedback);
                // Expanded so the new child shows at once.
                Expand();
                SetFeedbackNodeText(cFeedback, cRaiseProperty.gtyValue.sValue);
            }
            else
            {
                // With "0" no child remains, so SetTreeNodeText finds no feedback node to relabel.
                Nodes.Clear();
            }
        }

        /// <summary>
        /// Only CtlState_Label and HelpButtonDataProcess open a dialog, and any other help property
        /// does nothing. ShowDialog is modal, so the call returns only after the user closes the
        /// form.
        /// </summary>
        private void Event_HelpButtonClick(Object sender, EventArgs e, CProperty cRaiseProperty)
        {
            if (cRaiseProperty.gsName == "CtlState_Label")
            {
                FormHelp_103Feedback cForm = new FormHelp_103Feedback();
                cForm.ShowDialog();
            }
            else if (cRaiseProperty.gsName == "HelpButtonDataProcess")
            {
                FormHelp_103MeasureValue cForm = new FormHelp_103MeasureValue();
                cForm.ShowDialog();
            }
        }

        /// <summary>
        /// The comment appears in the label only when CIniFile.TreeViewComment is set, but the
        /// label is rebuilt either way.
        /// </summary>
        private void Event_CommentChanged_Client_103(Object sender, EventArgs e, CProperty cRaiseProperty)
        {
            SetTreeNodeText();
        }

        /// <summary>
        /// Set the treenode text
        /// </summary>
        /// <param name="tnNode"></param>
        /// <param name="sValue"></param>
        public void SetFeedbackNodeText(TreeNode tnNode, string sValue)
        {
            if (Properties != null)
            {
                // Get properties
                CProperty cPropertyFktyp = Properties.Find(x => x.gtyXMLSave.sName == "Functiontype");
                CProperty cPropertyInfoNumber = Properties.Find(x => x.gtyXMLSave.sName == "InfoNumber");
                CProperty cPropertyFeedBack = Properties.Find(x => x.gtyXMLSave.sName == "Feedback_Choice");

                // The first number is the feedback choice padded to three digits. It falls back to
                // this object's own ID only when there is no Feedback_Choice property.
                string sTypeID = _nID.ToString("D3");
                if (cPropertyFeedBack != null)
                {
                    sTypeID = GetNumStringLen3(cPropertyFeedBack.gtyValue.sValue);
                }

                // Get informations from feedback
                CGlobal.stcObjectInfo stcObjectInfo = CGlobal.lInfoObjectInfo.Find(x => x.sID == sValue && x.sClass == typeof(CObjectClient103).Name);

                // Nothing is set when either property is missing. Example: catalog name "X",
                // Feedback_Choice "1", Functiontype "160" and InfoNumber "16#1F" give "X
                // (001.160.031)".
                if (cPropertyFktyp != null
                    && cPropertyInfoNumber != null)
                {
                    tnNode.Text = stcObjectInfo.sName + " (" + sTypeID + "." + GetNumStringLen3(cPropertyFktyp.gtyValue.sValue) + "." + GetNumStringLen3(cPropertyInfoNumber.gtyValue.sValue) + ")";
                }
            }
        }

        /// <summary>
        /// Rebuilds this node's label as sNodeName plus "(type.function.info)", optionally with the
        /// comment. It then relabels the feedback child, if there is one.
        /// </summary>
        public void SetTreeNodeText()
        {
            if (Properties != null)
            {
                // Get properties
                CProperty cPropertyFktyp = Properties.Find(x => x.gtyXMLSave.sName == "Functiontype" || x.gtyXMLSave.sName == "FunctiontypeGeneric");
                CProperty cPropertyInfoNumber = Properties.Find(x => x.gtyXMLSave.sName == "InfoNumber");
                CProperty cPropertyAdress = Properties.Find(x =>  x.gtyXMLSave.sName == "TypeIdentifier");
                CProperty cPropertyComment = Properties.Find(x => x.gtyXMLSave.sName == "Comment");

                string sComment = null;

                // An empty comment counts as missing, so no ", " separator is added.
                if (cPropertyComment != null && !string.IsNullOrEmpty(cPropertyComment.gtyValue.sValue))
                {
                    sComment = cPropertyComment.gtyValue.sValue;
                }

                // The type part defaults to _nID, for example 1 gives "001". It is replaced by the
                // TypeIdentifier value when that property exists.
                string sTypeID = _nID.ToString("D3");
                if (cPropertyAdress != null)
                {
                    sTypeID = GetNumStringLen3(cPropertyAdress.gtyValue.sValue);
                }

                // Without both function type and info number, the label keeps its previous text.
                if (cPropertyFktyp != null
                    && cPropertyInfoNumber != null)
                {
                    // Example with TreeViewComment set: name "X", TypeIdentifier "1", function
                    // type "160", InfoNumber "64" and comment "Feeder" give "X (001.160.064,
                    // Feeder)". With no comment, the null operand adds nothing and the text ends
                    // in "064)".
                    if (CIniFile.TreeViewComment)
                    {
                        Text = sNodeName + " (" + sTypeID + "." + GetNumStringLen3(cPropertyFktyp.gtyValue.sValue) + "." + GetNumStringLen3(cPropertyInfoNumber.gtyValue.sValue) + (string.IsNullOrEmpty(sComment) ? sComment : ", " + sComment) + ")";
                    }
                    else
                    {
                        Text = sNodeName + " (" + sTypeID + "." + GetNumStringLen3(cPropertyFktyp.gtyValue.sValue) + "." + GetNumStringLen3(cPropertyInfoNumber.gtyValue.sValue) + ")";
                    }
                }

                // Look for feedback node and set string
                CProperty cFeedBackProp = Properties.Find(x => x.gtyXMLSave.sName == "Feedback_Choice");
                // Only the first child is relabelled; Event_CtlFeedback adds at most one child
                // after clearing.
                if (Nodes.Count > 0
                    && cFeedBackProp != null)
                {
                    SetFeedbackNodeText(Nodes[0], cFeedBackProp.gtyValue.sValue);
                }
            }
        }

        /// <summary>
        /// Builds an address suffix from CIniFile's three tree-view flags. Combinations are tested
        /// from most flags to fewest, so the first match wins and all three set takes the first
        /// branch. Every non-empty result starts with a space so it can be appended directly to a
        /// name.
        /// </summary>
        public string SetDisplayOptionText(string sAdr1, string sAdr2, string sAdr3, string sAdrDezi, string sComment)
        {
            // The second and third parts get a trailing dot only when non-empty, so the byte form
            // reads third.second.first. For example, "5", "0" and "" give "0.5".
            sAdr2 = sAdr2 == "" ? sAdr2 : sAdr2 + ".";
            sAdr3 = sAdr3 == "" ? sAdr3 : sAdr3 + ".";
            string sResult;

            if (CIniFile.TreeViewDezimalAdr && CIniFile.TreeViewComment && CIniFile.TreeViewByteAdr)
            {
                // Example with all three flags: parts "5", "1" and "" with decimal "261" and no
                // comment give " (1.5 = 261)".
                sResult = " (" + sAdr3 + sAdr2 + sAdr1 + " = " + sAdrDezi + (string.IsNullOrEmpty(sComment) ? sComment : ", " + sComment) + ")";

            }
            else if (CIniFile.TreeViewDezimalAdr && CIniFile.TreeViewComment)
            {
                sResult = " (" + sAdrDezi + (string.IsNullOrEmpty(sComment) ? sComment : ", " + sComment) + ")";
            }

            else if (CIniFile.TreeViewByteAdr && CIniFile.TreeViewComment)
            {
                sResult = " (" + sAdr3 + sAdr2 + sAdr1 + (string.IsNullOrEmpty(sComment) ? sComment : ", " + sComment) + ")";
            }

            else if (CIniFile.TreeViewDezimalAdr && CIniFile.TreeViewByteAdr)
            {
                sResult = " (" + sAdr3 + sAdr2 + sAdr1 + " = " + sAdrDezi + ")";
            }
            else if (CIniFile.TreeViewByteAdr)
            {
                sResult = " (" + sAdr3 + sAdr2 + sAdr1 + ")";
            }
            else if (CIniFile.TreeViewComment)
            {
                // Comment-only mode: an empty comment gives an empty suffix rather than " ()".
                if (!string.IsNullOrEmpty(sComment))
                {
                    sResult = " (" + sComment + ")";
                }
                else
                {
                    sResult = "";
                }
            }
            else if (CIniFile.TreeViewDezimalAdr)
            {
                sResult = " (" + sAdrDezi + ")";
            }
            else
            {
                // No flag set: no suffix at all.
                sResult = "";
            }

            return sResult;
        }

        /// <summary>
        /// Create an three figure string from given string
        /// </summary>
        /// <param name="sVal"></param>
        /// <returns></returns>
        private string GetNumStringLen3(string sVal)
        {
            // Left-pads to three characters after hex conversion. "7" gives "007", "16#A0" gives
            // "160", "1234" stays as it is and "" stays empty. A null value comes back from
            // CheckHexValue as "0" and so gives "000".
            string sResult = "";
            sVal = CheckHexValue(sVal);

            if (sVal.Length == 1)
            {
                sResult = "00" + sVal;
            }
            else if (sVal.Length == 2)
            {
                sResult = "0" + sVal;
            }
            else
            {
                sResult = sVal;
            }

            return sResult;
        }

        /// <summary>
        /// Create an two figure string from given string
        /// </summary>
        /// <param name="sVal"></param>
        /// <returns></returns>
        private string GetNumStringLen2(string sVal)
        {
            // Same scheme for two characters: "3" gives "03", and "100" stays "100".
            string sResult = "";
            sVal = CheckHexValue(sVal);

            if (sVal.Length == 1)
            {
                sResult = "0" + sVal;
            }
            else
            {
                sResult = sVal;
            }

            return sResult;
        }

        /// <summary>
        /// Converts a given byte to 2 char string.
        /// </summary>
        /// <param name="byByte"></param>
        /// <returns></returns>
        private string ByteToString(Byte byByte)
        {
            // Lower-case hex without padding, then padded and upper-cased, so 10 gives "0A" and
            // 255 gives "FF".
            string sByteTmp = byByte.ToString("x");
            if (sByteTmp.Length == 1)
            {
                sByteTmp = "0" + sByteTmp;
            }

            sByteTmp = sByteTmp.ToUpper();

            return sByteTmp;
        }

        /// <summary>
        /// Turns "16#"-prefixed hex text into its decimal string, for example "16#FF" gives "255".
        /// Any other text is returned unchanged and is not checked to be a number.
        /// </summary>
        private string CheckHexValue(string sValue)
        {
            string sResult;
            try
            {
                // Length must exceed the prefix itself, so "16#" with no digits is not converted
                // and comes back as is.
                if (sValue.Length > 3 && sValue.Substring(0, 3) == "16#")
                {
                    sValue = sValue.Substring(3, sValue.Length - 3);
                    sValue = Convert.ToInt64(sValue, 16).ToString();
                }

                sResult = sValue;
            }
            catch (Exception)
            {
                // Invalid hex digits after the prefix, or a null input, which throws on Length,
                // end here and yield "0".
                sResult = sValue = "0";
            }


            return sResult;
        }

        /// <summary>
        /// Code generation for variable declaration part
        /// </summary>
        public void GenerateCode_Declaration(StreamWriter swCodeWriter, int nServerConIx, ref int nInfoObjIx)
        {
            string sIstanzString = String.Empty;
            string sIstanzName = String.Empty;
            string sOption = String.Empty;

            CProperty cFktype = Properties.Find(x => x.gtyXMLSave.sName == "Functiontype");

            CProperty cInfoNum = Properties.Find(x => x.gtyXMLSave.sName == "InfoNumber");

            // Without an InfoNumber property, nothing is written and
            // CheckPropertiesForGenerateVars is not run.
            if (cInfoNum == null)
            {
                return;
            }

            // Generate instanz string ( TypeIdentifier( 2Byte ), InfoNum( 1Byte)
            Byte byTmp;
            // Builds four hex digits: function type, then info number, each as one byte. Example:
            // Functiontype "160" and InfoNumber "16#40" give "A0" + "40" = "A040"; without a
            // Functiontype property the first byte is "FF". Values above 255, or text that is not
            // a number, make Convert.ToByte throw before anything is written.
            if (cFktype != null)
            {
                // "16#" hex text is turned into decimal first, as in the node text.
                byTmp = Convert.ToByte(CheckHexValue(cFktype.gtyValue.sValue));
                sIstanzString = byTmp.ToString("X2");
            }
            else
            {
                sIstanzString = "FF";
            }
            sIstanzString += Convert.ToByte(CheckHexValue(cInfoNum.gtyValue.sValue)).ToString("X2");

            // Create instanz name for ElreVia
            // Generic object m(asdu245)
            if (_nID == (int)CTreeBase.EID103.ID_GenericM)
            {
                // Generic objects are named by the caller's running counter instead of the
                // address. With nServerConIx 3 and nInfoObjIx 10 the name is "cc03_GenericM_0A"
                // and the counter becomes 11; only the two generic kinds advance it.
                _sElreViaIstanzName = "cc" + GetNumStringLen2(nServerConIx.ToString()) + "_GenericM_" + nInfoObjIx++.ToString("X2");
                sIstanzName = _sElreViaIstanzName;
                // Data type
                sIstanzName += "\t\t\t: IEC870_C103_IObjGenericM;";
            }
            // Generic object c(asdu20)
            else if (_nID == (int) CTreeBase.EID103.ID_CtlObject)
            {
                // Same scheme and same counter as the branch above, so generic M and C objects
                // numbered in one pass do not repeat an index.
                _sElreViaIstanzName = "cc" + GetNumStringLen2(nServerConIx.ToString()) + "_GenericC_" + nInfoObjIx++.ToString("X2");
                sIstanzName = _sElreViaIstanzName;
                // Data type
                sIstanzName += "\t\t\t: IEC870_C103_IObjGenericC;";
            }
            // Monitoring object
            else
            {
                CProperty cFeedback = Properties.Find(x => x.gtyXMLSave.sName == "Feedback_Choice");
                if (cFeedback != null
                    && cFeedback.gtyValue.sValue != "0")
                {
                    // A feedback choice other than "0" adds monitoring options to the initializer,
                    // inserting the FeedbackTime_Execution value as written.
                    sOption = ", xEnableRM := TRUE, tMonitoring := " + GetPropertyValueByName("FeedbackTime_Execution");
                }

                // Example: nServerConIx 1, _nID 9 and "A040" give "cc01_09M_A040". The type name
                // below takes the first six characters of sNodeName, so a shorter name makes
                // Substring throw.
                _sElreViaIstanzName = "cc" + GetNumStringLen2(nServerConIx.ToString()) + "_" + GetNumStringLen2(_nID.ToString()) + "M_" + sIstanzString;
                sIstanzName = _sElreViaIstanzName;
                // Data type
                sIstanzName += "\t\t\t\t: IEC870_C103_" + sNodeName.Substring(0, 6);

                // IDs 3 and 9 use the "_18" type when MEACount is "1". This matches the 18-output
                // call that GenerateCode_PrgCode writes for that setting.
                if (_nID == 3 || _nID == 9)
                {
                    CProperty cAsduTyp = Properties.Find(x => x.gtyXMLSave.sName == "MEACount");
                    if (cAsduTyp != null
                        && cAsduTyp.gtyValue.sValue == "1")
                    {
                        sIstanzName += "_18";
                    }
                }

                // Continuing the example, the initializer becomes "dwTypInfFunc := 16#09_A040":
                // the ID byte followed by function type and info number.
                sIstanzName += " := (dwTypInfFunc := 16#" + _nID.ToString("X2") +  "_" + sIstanzString + sOption + ");";
            }

            // Write generated text in file
            swCodeWriter.WriteLine(C_TAB + sIstanzName);
            // Runs only after a declaration line has been written, never after the early return
            // above.
            CheckPropertiesForGenerateVars();
        }

        /// <summary>
        /// Code generation for init code
        /// </summary>
        public void GenerateCode_InitCode(StreamWriter swCodeWriter, bool xAcceptBasicType)
        {
            // Initialisation not neccessary
        }

        /// <summary>
        /// Code generation for program code
        /// </summary>
        public void GenerateCode_PrgCode(StreamWriter swCodeWriter, int nServerConIx)
        {
            // MEACount and DataProcess are read up front for the measured-value branches; the
            // other branches do not use them.
            CProperty cAssduTyp = Properties.Find(x => x.gtyXMLSave.sName == "MEACount");
            CProperty cDataType = Properties.Find(x => x.gtyXMLSave.sName == "DataProcess");

            // _sElreViaIstanzName is only set by GenerateCode_Declaration, so the declaration must
            // be generated for this object before its program code. Otherwise the call is written
            // with the name left from an earlier run, or with no name at all.
            swCodeWriter.Write(_sElreViaIstanzName + "(");
            // Each branch completes the call begun above with "fbFus := aFUS[n]," and one line per
            // parameter. In the generated call, ":=" lines pass values in and "=>" lines bind
            // outputs to the variables named in the properties. Each branch's last line closes the
            // call with ");".
            switch (_nID)
            {
                case (int) CTreeBase.EID103.ID_SingleAPoint:
                    swCodeWriter.WriteLine(C_TAB + "fbFus := aFUS[" + nServerConIx.ToString() + "],");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "byDoublePoint =>  " + GetPropertyValueByName("DPI") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "tyTimeStamp =>  " + GetPropertyValueByName("ObjectTime_CP32") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "byAdditionalInfo =>  " + GetPropertyValueByName("SIN") + ");");
                    break;
                case (int) CTreeBase.EID103.ID_SingleAPointTime:
                    swCodeWriter.WriteLine(C_TAB + "fbFus := aFUS[" + nServerConIx.ToString() + "],");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "byDoublePoint =>  " + GetPropertyValueByName("DPI") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wRelativeTime =>  " + GetPropertyValueByName("RET") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wFailureNumber =>  " + GetPropertyValueByName("FAN") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "tyTimeStamp =>  " + GetPropertyValueByName("ObjectTime_CP32") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "byAdditionalInfo =>  " + GetPropertyValueByName("SIN") + ");");
                    break;
                case (int) CTreeBase.EID103.ID_MeasuredValues:
                    swCodeWriter.WriteLine(C_TAB + "fbFus := aFUS[" + nServerConIx.ToString() + "],");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_01 =>  " + GetPropertyValueByName("MEA1") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_02 =>  " + GetPropertyValueByName("MEA2") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_03 =>  " + GetPropertyValueByName("MEA3") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_04 =>  " + GetPropertyValueByName("MEA4") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_05 =>  " + GetPropertyValueByName("MEA5") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_06 =>  " + GetPropertyValueByName("MEA6") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_07 =>  " + GetPropertyValueByName("MEA7") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_08 =>  " + GetPropertyValueByName("MEA8") + ",");
                    // MEACount "1" selects the 18-output form; any other value ends the call after
                    // wMEA_09.
                    if (cAssduTyp.gtyValue.sValue == "1")
                    {
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_09 =>  " + GetPropertyValueByName("MEA9") + ",");
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_10 =>  " + GetPropertyValueByName("MEA10") + ",");
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_11 =>  " + GetPropertyValueByName("MEA11") + ",");
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_12 =>  " + GetPropertyValueByName("MEA12") + ",");
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_13 =>  " + GetPropertyValueByName("MEA13") + ",");
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_14 =>  " + GetPropertyValueByName("MEA14") + ",");
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_15 =>  " + GetPropertyValueByName("MEA15") + ",");
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_16 =>  " + GetPropertyValueByName("MEA16") + ",");
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_17 =>  " + GetPropertyValueByName("MEA17") + ",");
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_18 =>  " + GetPropertyValueByName("MEA18") + ");");
                    }
                    else
                    {
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_09 =>  " + GetPropertyValueByName("MEA9") + ");");
                    }
                    break;
                case (int) CTreeBase.EID103.ID_FailureInfoPoint:
                    swCodeWriter.WriteLine(C_TAB + "fbFus := aFUS[" + nServerConIx.ToString() + "],");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "rFailureLocation =>  " + GetPropertyValueByName("SCL") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wRelativeTime =>  " + GetPropertyValueByName("RET") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wFailureNumber =>  " + GetPropertyValueByName("FAN") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "tyTimeStamp =>  " + GetPropertyValueByName("ObjectTime_CP32") + ");");
                    break;
                case (int) CTreeBase.EID103.ID_MeasuredValuesScaling:
                    // Any DataProcess other than "0" leaves the outputs unconnected and writes
                    // conversion code after the call. "0" maps the raw words exactly as the plain
                    // measured-value branch does.
                    if( cDataType.gtyValue.sValue != "0" )
                    {
                        CreateObj9Scaling(swCodeWriter, nServerConIx);
                    }
                    else
                    {
                        swCodeWriter.WriteLine(C_TAB + "fbFus := aFUS[" + nServerConIx.ToString() + "],");
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_01 =>  " + GetPropertyValueByName("MEA1") + ",");
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_02 =>  " + GetPropertyValueByName("MEA2") + ",");
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_03 =>  " + GetPropertyValueByName("MEA3") + ",");
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_04 =>  " + GetPropertyValueByName("MEA4") + ",");
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_05 =>  " + GetPropertyValueByName("MEA5") + ",");
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_06 =>  " + GetPropertyValueByName("MEA6") + ",");
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_07 =>  " + GetPropertyValueByName("MEA7") + ",");
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_08 =>  " + GetPropertyValueByName("MEA8") + ",");
                        if (cAssduTyp.gtyValue.sValue == "1")
                        {
                            swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_09 =>  " + GetPropertyValueByName("MEA9") + ",");
                            swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_10 =>  " + GetPropertyValueByName("MEA10") + ",");
                            swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_11 =>  " + GetPropertyValueByName("MEA11") + ",");
                            swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_12 =>  " + GetPropertyValueByName("MEA12") + ",");
                            swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_13 =>  " + GetPropertyValueByName("MEA13") + ",");
                            swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_14 =>  " + GetPropertyValueByName("MEA14") + ",");
                            swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_15 =>  " + GetPropertyValueByName("MEA15") + ",");
                            swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_16 =>  " + GetPropertyValueByName("MEA16") + ",");
                            swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_17 =>  " + GetPropertyValueByName("MEA17") + ",");
                            swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_18 =>  " + GetPropertyValueByName("MEA18") + ");");
                        }
                        else
                        {
                            swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_09 =>  " + GetPropertyValueByName("MEA9") + ");");
                        }
                    }
                    break;
                case (int) CTreeBase.EID103.ID_CtlCommand:
                    swCodeWriter.WriteLine(C_TAB + "fbFus := aFUS[" + nServerConIx.ToString() + "],");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "xExecute := " + GetPropertyValueByName("Execute") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "byDoubleCommand :=  " + GetPropertyValueByName("DCO") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "byReturnInfoID :=  " + GetPropertyValueByName("RII") + ",");

                    // If no feedback
                    if (GetPropertyValueByName("Feedback_Choice") == "0")
                    {
                        // When Feedback_Choice is "0", the call ends after eState. Otherwise it
                        // continues with the feedback object's point, time stamp and
                        // additional-info outputs.
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "eState =>  " + GetPropertyValueByName("CtlState") + ");");
                    }
                    else
                    {
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "eState =>  " + GetPropertyValueByName("CtlState") + ",");
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "byDoublePoint =>  " + GetPropertyValueByName("FeedbackObjectDPI") + ",");
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "tyTimeStamp =>  " + GetPropertyValueByName("FeedbackObjectTime_CP32") + ",");
                        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "byAdditionalInfo =>  " + GetPropertyValueByName("FeedbackObjectSIN") + ");");
                    }

                 break;
                // The generic receive object takes type, info number and function type as inputs,
                // because its instance name carries no address.
                case (int) CTreeBase.EID103.ID_GenericM:
                    swCodeWriter.WriteLine(C_TAB + "fbFus := aFUS[" + nServerConIx.ToString() + "],");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "byTyp := " + GetPropertyValueByName("TypeIdentifier") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "byInf := " + GetPropertyValueByName("InfoNumber") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "byFun := " + GetPropertyValueByName("FunctiontypeGeneric") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "xNewData => " + GetPropertyValueByName("NewValue") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "byDataLen => " + GetPropertyValueByName("RxDataLen") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "aData => " + GetPropertyValueByName("RxData") + ");");
                    break;
                // The generic control object takes the send data and its length as inputs and
                // returns only the state.
                case (int) CTreeBase.EID103.ID_CtlObject:
                    swCodeWriter.WriteLine(C_TAB + "fbFus := aFUS[" + nServerConIx.ToString() + "],");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "xExecute := " + GetPropertyValueByName("Execute") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "byTyp :=  " + GetPropertyValueByName("TypeIdentifier") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "byInf :=  " + GetPropertyValueByName("InfoNumber") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "byFun :=  " + GetPropertyValueByName("FunctiontypeGeneric") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "byCOI :=  " + GetPropertyValueByName("COT") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "bySI :=  " + GetPropertyValueByName("Strukturkennung") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "byDataLen := " + GetPropertyValueByName("TxDataLen") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "aData := " + GetPropertyValueByName("TxData") + ",");
                    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "eState =>  " + GetPropertyValueByName("CtlState") + ");");
                    break; 
            }
            // Blank line separates this call from the next object's code.
            swCodeWriter.WriteLine("");
        }

        /// <summary>
        /// Writes the scaling form of the measured-value call. The outputs stay unconnected, and a
        /// following IF block on the instance's xUpdate copies quality bits and converted values
        /// into the configured variables.
        /// </summary>
        private void CreateObj9Scaling(StreamWriter swCodeWriter, int nServerConIx)
        {
            CProperty cAssduTyp = Properties.Find(x => x.gtyXMLSave.sName == "MEACount");
            CProperty cDataType = Properties.Find(x => x.gtyXMLSave.sName == "DataProcess");
            string sQualityER = string.Empty;
            string sQualityOV = string.Empty;
            string sVariable = string.Empty;
            // MEACount "0" means 9 values; any other text means 18.
            int nNumberMeasureValue = cAssduTyp.gtyValue.sValue == "0" ? 9 : 18;
            bool xDataNotNull = false;

            // Check if all are null
            for (int i = 1; i <= nNumberMeasureValue; i++)
            {
                // Stops at the first index that has any quality or value variable. With none at
                // all, only the call is written and no IF block follows.
                if (!string.IsNullOrEmpty(GetPropertyValueByName("MEA_ChkBoxQualityER" + i.ToString()))
                    || !string.IsNullOrEmpty(GetPropertyValueByName("MEA_ChkBoxQualityOV" + i.ToString()))
                    || !string.IsNullOrEmpty(GetPropertyValueByName("MEA" + i.ToString())))
                {
                    xDataNotNull = true;
                    break;
                }
            }

            swCodeWriter.WriteLine(C_TAB + "fbFus := aFUS[" + nServerConIx.ToString() + "],");
            // Outputs are left empty because the values are read from the instance fields after
            // the call instead.
            swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_01 =>  ,");
            swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_02 =>  ,");
            swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_03 =>  ,");
            swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_04 =>  ,");
            swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_05 =>  ,");
            swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_06 =>  ,");
            swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_07 =>  ,");
            swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_08 =>  ,");
            if (cAssduTyp.gtyValue.sValue == "1")
            {
                swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_09 =>  ,");
                swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_10 =>  ,");
                swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_11 =>  ,");
                swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_12 =>  ,");
                swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_13 =>  ,");
                swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_14 =>  ,");
                swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_15 =>  ,");
                swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_16 =>  ,");
                swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_17 =>  ,");
                swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_18 =>  );");
            }
            else
            {
                swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + "wMEA_09 =>  );");
            }
            swCodeWriter.WriteLine(string.Empty);

            if (xDataNotNull)
            {
                swCodeWriter.WriteLine("(*Recalculation only with each new measured value*)");
                swCodeWriter.WriteLine("IF " + "(" + _sElreViaIstanzName + ".xUpdate" + ") THEN");
                for (int i = 1; i <= nNumberMeasureValue; i++)
                {
                    sQualityER = GetPropertyValueByName("MEA_ChkBoxQualityER" + i.ToString());
                    sQualityOV = GetPropertyValueByName("MEA_ChkBoxQualityOV" + i.ToString());
                    sVariable = GetPropertyValueByName("MEA" + i.ToString());

                    // Bit 0 of each word goes to the OV quality variable and bit 1 to the ER one.
                    // Indexes below 10 get a leading zero, so i = 3 addresses "wMEA_03.0".
                    if (!string.IsNullOrEmpty(sQualityOV)) swCodeWriter.WriteLine(C_TAB + sQualityOV + " := " + _sElreViaIstanzName + "." + (i < 10 ? "wMEA_0" : "wMEA_") + i.ToString() + ".0;");
                    if (!string.IsNullOrEmpty(sQualityER)) swCodeWriter.WriteLine(C_TAB + sQualityER + " := " + _sElreViaIstanzName + "." + (i < 10 ? "wMEA_0" : "wMEA_") + i.ToString() + ".1;");
                    if (!string.IsNullOrEmpty(sVariable))
                    {
                        // Masking with 16#FFF8 clears the three low bits before conversion. INT
                        // example: word 16#0329 masks to 16#0328 = 808, and 808 / 8 gives 101,
                        // while bit 0 of the same word feeds OV. Modes "2" and "3" multiply the
                        // masked INT by C870_103_FACTOR_MW120 or C870_103_FACTOR_MW240; other
                        // values write no value line.
                        if (cDataType.gtyValue.sValue == "1")
                        {
                            // INT 
                            swCodeWriter.WriteLine(C_TAB + sVariable + " := WORD_TO_INT(" + _sElreViaIstanzName + "." + (i < 10 ? "wMEA_0" : "wMEA_") + i.ToString() + " AND " + "16#FFF8)" + " / 8" + ";");
                        }
                        else if (cDataType.gtyValue.sValue == "2")
                        {
                            // REAL MW120
                            swCodeWriter.WriteLine(C_TAB + sVariable + " := " + "INT_TO_REAL(WORD_TO_INT(" + _sElreViaIstanzName + "." + (i < 10 ? "wMEA_0" : "wMEA_") + i.ToString() + " AND " + "16#FFF8)" + ") * " + "C870_103_FACTOR_MW120" + ";");
                        }
                        else if (cDataType.gtyValue.sValue == "3")
                        {
                            // REAL MW240
                            swCodeWriter.WriteLine(C_TAB + sVariable + " := " + "INT_TO_REAL(WORD_TO_INT(" + _sElreViaIstanzName + "." + (i < 10 ? "wMEA_0" : "wMEA_") + i.ToString() + " AND " + "16#FFF8)" + ") * " + "C870_103_FACTOR_MW240" + ";");
                        }
                    }
                }
                // END_IF is written only inside the same branch that opened the IF.
                swCodeWriter.WriteLine("END_IF");
            }
        }
    }
}
