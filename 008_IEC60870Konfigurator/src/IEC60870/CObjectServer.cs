/*
 * Models one IEC 60870 information object as a node in the configurator tree and turns its
 * property values into generated structured-text code. The constructor loads the object's
 * properties, reads its type number into _nID and subscribes handlers to its own properties, to
 * the owning server's properties and to configuration settings. Those handlers keep the node text,
 * an optional feedback child node and dependent properties current whenever an address, the
 * comment, the feedback choice or a configuration value changes. Event_InfoObjAdrChanged splits a
 * #-prefixed decimal address into bytes, and SetTreeNodeText and SetFeedbackNodeText recombine the
 * bytes for display. Each GenerateCode_ method writes one section of output by switching on _nID;
 * GenerateCode_Declaration must run first because it sets the instance and alarm-call names the
 * others use, and GenerateCode_Declaration_PreProcess must run before GenerateCode_PrgCode, which
 * reads the preprocessing name it sets.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using IEC60870_Konfigurator;
using IEC60870_Konfigurator.Help;



// IEC60870 Information Object Addresses
namespace IEC60870_Konfigurator.IEC60870
{
    /// <summary>
    /// Properties, sNodeName, Nodes, Text and the helpers GetPropertyByName,
    /// GetPropertyValueByName, CheckPropertyForInvisible and Event_PropertyChanged used below all
    /// come from CTreeBase; this class adds the address handling, the event wiring and the code
    /// generators that depend on the type number.
    /// </summary>
    class CObjectServer : CTreeBase 
    {
        #region Constants

        /// <summary>
        /// Separator written between instance name, colon, type and initialiser in every generated
        /// declaration line; the generators repeat it two or three times per gap.
        /// </summary>
        private const string C_TAB = "\t";
        
        #endregion
        #region Variables

        /// <summary>
        /// Instance name of this object in the generated code, built as INFO_ plus the padded
        /// object index plus the node name without its first four characters. Only
        /// GenerateCode_Declaration sets it; the retain, init, program and alarm-call generators
        /// reuse it, so until that method has run they write an empty name.
        /// </summary>
        String _sElreViaIstanzName = "";
        /// <summary>
        /// Function block type written after the colon in the declaration line: IEC870_ plus the
        /// shortened node name, with RM appended for types 45, 46, 58 and 59 when their feedback
        /// choice is active.
        /// </summary>
        String _sElreViaType = "";
        /// <summary>
        /// Name of the alarm-call data variable, tyAlarmCall_ plus the three-digit padded object
        /// index, e.g. index 5 gives tyAlarmCall_005. Set in GenerateCode_Declaration and read by
        /// both alarm-call generators.
        /// </summary>
        String _sElreViaAlarmCallTypeName = "";
        /// <summary>
        /// Name of the preprocessing or archive block. The single-point and double-point branches
        /// store the bare name, which GenerateCode_PrgCode calls directly; the archive branches
        /// store ADR(name), or an empty string when archiving is off, because it is passed as a
        /// pointer argument.
        /// </summary>
        String _sElreViaPreProcessName = "";
        /// <summary>
        /// Type number of this object, read from the info-object table in the constructor. Every
        /// generator switches on it: 1, 2, 30 single points, 3, 4, 31 double points, 9 to 14 and 34
        /// to 36 measurements, 15, 16, 37 counters, 45 to 64 commands, 105, 126 and -1 special
        /// cases. It stays 0 when construction stopped early.
        /// </summary>
        private int _nID = 0;
 
        #endregion
        
        #region Constructors
        
        /// <summary>
        /// Does not load properties, read a type number or wire any events, so _nID stays 0 and the
        /// handlers and generators have nothing configured to work on.
        /// </summary>
        public CObjectServer() { }
        /// <summary>
        /// Runs in a fixed order: resolve the name, optionally from sObjectID; load the properties
        /// for that name; read the type number and tooltip; then wire change handlers on this node
        /// and its owner (only with an owner); then wire configuration handlers and run each once
        /// (only with a configuration); finally hide alarm-modem properties under a 104 server. An
        /// empty sObjectID means sName is used as given.
        /// </summary>
        public CObjectServer(string sName, Object oOwner, CConfiguration cConfiguration, string sObjectID = "") {

            CGlobal.stcObjectInfo stcObject;

            this.ImageIndex = 3;  // --> Information Object

            // With an ID, the name comes from the table entry whose ID matches and whose class
            // equals this object's runtime type name; the caller's sName is then replaced.
            if (sObjectID != "")
            {
                stcObject = CGlobal.lInfoObjectInfo.Find(x => x.sID == sObjectID && x.sClass == this.GetType().Name);
                if (stcObject.sName != "")
                {
                    sName = stcObject.sName;
                }
                else
                {
                    // An entry with an empty name ends construction here, before Properties, Text,
                    // _nID and any event hookup are set, so the node stays unconfigured.
                    return;
                }
            }
            
            // Properties are looked up by class name and object name; every later Find,
            // subscription and generator works on this list.
            this.Properties = CGlobal.cPropertyModel.GetMyProperties(this.GetType().Name, sName);

            sNodeName = sName;
            this.Text = sName;

            
            // The type number comes from the table entry whose name equals the node name.
            // Convert.ToInt32 needs that ID to be numeric; e.g. ID "9" gives _nID 9 and a tooltip
            // starting with "<9> " followed by the model's description.
            stcObject = CGlobal.lInfoObjectInfo.Find(x => x.sName == this.sNodeName);  // --> Tree.Text
            _nID = System.Convert.ToInt32(stcObject.sID);
            this.ToolTipText = "<" + _nID.ToString() + "> " + CGlobal.cPropertyModel.GetObjectDescription(sName);

            #region Events for GroupInfo and Unique Info- Objekt-Adress
            // All wiring in this block, and the first SetTreeNodeText, needs an owner. Without
            // one, the node text stays the bare name until SetTreeNodeText is called from
            // elsewhere.
            if (oOwner != null) {
                // Referenz auf das besitzende Object muss verwendet werden um auf Properties des Besitzer Objektes zugreifen zu können.
                ITreeNode cOwner = (ITreeNode)oOwner;

                // Event für Properties in group "Info"
                CProperty cProp = cOwner.Properties.Find(x => x.gtyXMLSave.sName == "CountInfoObj") ;
                // The owner's CountInfoObj is routed to Event_InfoObjAdrChanged as well. Its XML
                // name matches none of the first-byte names checked there, so for it that handler
                // only rebuilds the node text, which then reflects the new number of visible
                // address bytes.
                if (cProp != null) {
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_PropertyChanged);
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_InfoObjAdrChanged);
                    // The visibility check also runs once here, not only on later change events.
                    this.CheckPropertyForInvisible(cProp);

                    int nOwnerMaxAddrCount = System.Convert.ToInt32(cProp.gtyValue.sValue);       
                }
                
                // Collects the XML names that this node's properties name in their disable and
                // visible rules. A name may be added more than once; the list is only queried with
                // Contains, so duplicates change nothing.
                List<String> lVisible = new List<string>();         // XMLNames of this Node
                foreach (CProperty cProperty in this.Properties) 
                { 
                    // Liste aller XMLProperty des Node hinzufügen
                    foreach (CProperty.stcDisable enabled in cProperty.glDisable) {
                        lVisible.Add(enabled.sXMLSaveName);
                    }
                   foreach (CProperty.stcVisible enabled in cProperty.glVisible)
                   {
                        lVisible.Add(enabled.sXMLSaveName);
                   }
                }
                // Each property of this node that a rule here refers to gets the generic change
                // handler, so its changes reach the properties whose rules depend on it. For
                // example, if some property lists CounterTyp in glVisible, the CounterTyp property
                // is subscribed.
                foreach (CProperty cProperty in this.Properties) {
                    if (lVisible.Contains(cProperty.gtyXMLSave.sName))
                    {
                        cProperty.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_PropertyChanged);
                        this.CheckPropertyForInvisible(cProperty);
                    }
                }
                // The owner's properties are matched against the same list, so a setting held by
                // the owning server can drive rules on this object.
                foreach (CProperty cProperty in cOwner.Properties) {
                    if (lVisible.Contains(cProperty.gtyXMLSave.sName))
                    {
                        cProperty.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_PropertyChanged);
                        this.CheckPropertyForInvisible(cProperty);
                    }
                }

                //################################################################
                List<CProperty> lPropFVT_FBP_SIN = this.Properties.FindAll(x => x.gsWForm.ToLower() == "helpbuttonlabel" || x.gsWForm.ToLower() == "helpbutton");
                // Help buttons are recognised by their form control kind, compared in lower case,
                // so "HelpButton" and "HelpButtonLabel" both match. The handler later picks the
                // dialog by property name.
                foreach (CProperty cPropHelpLabel in lPropFVT_FBP_SIN)
                {
                    cPropHelpLabel.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_HelpButtonClick);
                }
                //################################################################     
                #endregion

                #region Event für Kommandos mit Rückmeldung
                cProp = this.Properties.Find(x => x.gsName == "FeedbackSPI_Choice" || x.gsName == "Feedback_Choice");
                // The feedback choice is found by display name gsName rather than by XML name, for
                // the double-point and the single-point variant. Its handler rebuilds the feedback
                // child node.
                if(cProp != null)
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_CtlFeedback);
                #endregion
                
                #region Event für Comment
                // A comment change only needs the node text rebuilt, since SetDisplayOptionText
                // may include the comment.
                cProp = this.Properties.Find(x => x.gtyXMLSave.sName == "Comment");
                if(cProp != null)
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_CommentChanged_Server);
                #endregion

                #region Event für COT
                // The three counter-type variants share one handler; whichever of them exists for
                // this type number is subscribed, and missing ones are skipped.
                cProp = this.Properties.Find(x => x.gtyXMLSave.sName == "CounterTyp");
                if(cProp != null)
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_PropertyChanged);

                cProp = this.Properties.Find(x => x.gtyXMLSave.sName == "CounterTyp16");
                if(cProp != null)
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_PropertyChanged);

                cProp = this.Properties.Find(x => x.gtyXMLSave.sName == "CounterTyp37");
                if(cProp != null)
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_PropertyChanged);
                #endregion

                #region Event für Byteadresse im Datenadernfeld
                // Every address byte, for the object itself and for both feedback triples, goes
                // through Event_InfoObjAdrChanged, which splits a #-prefixed entry into bytes and
                // redraws the node text.
                cProp = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr1");
                if (cProp != null)
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_InfoObjAdrChanged);

                cProp = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr2");
                if (cProp != null)
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_InfoObjAdrChanged);

                cProp = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr3");
                if (cProp != null)
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_InfoObjAdrChanged);
                #endregion

                #region Event für Byteadresse im Datenadernfeld Feedback
                // Feedback address bytes also change the node display, because SetTreeNodeText
                // refreshes the feedback child.
                cProp = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr1");
                if (cProp != null)
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_InfoObjAdrChanged);

                cProp = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr2");
                if (cProp != null)
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_InfoObjAdrChanged);

                cProp = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr3");
                if (cProp != null)
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_InfoObjAdrChanged);

                cProp = this.Properties.Find(x => x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr1");
                if (cProp != null)
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_InfoObjAdrChanged);

                cProp = this.Properties.Find(x => x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr2");
                if (cProp != null)
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_InfoObjAdrChanged);

                cProp = this.Properties.Find(x => x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr3");
                if (cProp != null)
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_InfoObjAdrChanged);
                #endregion

                // First text build, after all handlers are in place, so the node shows its address
                // and comment as soon as it is created.
                SetTreeNodeText();
            }

            #region Event für COT in Configration Properties
            // Configuration settings are wired even when there is no owner. Each handler with its
            // own logic is also called once directly with the current property, so the object
            // starts in the same state a change event would produce.
            if(cConfiguration != null) 
            {
                CProperty cProp = cConfiguration.Properties.Find(x => x.gtyXMLSave.sName == "SignalPreprocessArchive_COT");
                if (cProp != null) {
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_COT_Changed);
                }
                // Called directly so the archive COT label shows the configured value from the
                // start, not only after the next change.
                Event_COT_Changed(null, null, cProp);
                #endregion

                // AutoDeklari für MEx Objekten steuern
                #region Event für AutoDeklaration
                cProp = cConfiguration.Properties.Find(x => x.gtyXMLSave.sName == "VarGenMode");
                if (cProp != null)
                {
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_AutoDeclareChanged);
                }
                // Copies the current VarGenMode into this object's auto-declare properties right
                // away, so a new object follows the configuration without waiting for a change.
                Event_AutoDeclareChanged(null, null, cProp);
                #endregion

                #region Event für Abweichung bei Mät-Objekten
                cProp = cConfiguration.Properties.Find(x => x.gtyXMLSave.sName == "MeassureValueCOT");
                if (cProp != null)
                {
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_PropertyChanged);                    
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_COTMeasureVal_Changed);
                    // Applies the current deviation setting once; e.g. a stored value "1" sets
                    // HystereseType to "0" during construction.
                    Event_COTMeasureVal_Changed(null, null, cProp);
                    this.CheckPropertyForInvisible(cProp);
                }
                #endregion
                
                // CounterMode gets the generic handler and the visibility check only; there is no
                // dedicated handler for it in this class.
                cProp = cConfiguration.Properties.Find(x => x.gtyXMLSave.sName == "CounterMode");
                if (cProp != null)
                {
                    cProp.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_PropertyChanged);
                    this.CheckPropertyForInvisible(cProp);
                }
            }

            #region Prüfung ob AlarmModem - 104 sind diese Objekte nicht sichtbar
            // Alarm-modem properties are recognised by "AlarmModem_" anywhere in their display
            // name.
            List<CProperty> lPropAModem = this.Properties.FindAll(x => x.gsName.IndexOf("AlarmModem_") != -1);

            // Hidden only when the owner's runtime type is exactly CServer104; a type comparison
            // with == does not match subclasses. Hiding only changes gxVisible;
            // GenerateCode_InitCode_AlarmCall still reads the values.
            if (lPropAModem.Count != 0 && oOwner != null && oOwner.GetType() == typeof(CServer104))
            {
                foreach (CProperty cProperty in lPropAModem)
                {
                    cProperty.gxVisible = false;
                }
            }
            #endregion

        }
        #endregion

        /// <summary>
        /// returns Information Object Number.
        /// </summary>
        public string GetNodeID()
        {
            // Returns "0" for objects whose construction stopped early or that used the
            // parameterless constructor.
            return _nID.ToString();
        }


        /// <summary>
        /// Wird aufgerufen, wenn in der START oder STOP Konfiguration einer ServerApp
        /// die AutoDeklaration für Client-Ziele für Messwert Objekten geändert wird.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_AutoDeclareChanged(object sender, EventArgs e, CProperty cRaiseProperty)
        {

            // Every VarAutoCreate property receives the raised value as text, unchanged, so "True"
            // stays "True".
            List<CProperty> lPropAutoDeclare = this.Properties.FindAll(x => x.gtyXMLSave.sName == "VarAutoCreate");
            
            foreach (CProperty cProp in lPropAutoDeclare)
            {
                cProp.gtyValue.sValue = cRaiseProperty.gtyValue.sValue;          
            } // foreach (CProperty cProp in lPropAutoDeclare)
            
            // Properties flagged gxAutoDeclareProp get a bool: only "true" in any letter case
            // gives true, so "1" or an empty string gives false.
            List<CProperty> lPropAutoDeclare2 = this.Properties.FindAll(x => x.gxAutoDeclareProp);
            foreach (CProperty cProp in lPropAutoDeclare2)
            {
                cProp.gxAutoDeclareValue = (cRaiseProperty.gtyValue.sValue.ToLower() == "true");          
            }

        } // Event_AutoDeclareChanged


        /// <summary>
        /// Wird aufgerufen, wenn der Kommentar des Objekts geändert wird.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_CommentChanged_Server(object sender, EventArgs e, CProperty cRaiseProperty)
        {

            // The node text is rebuilt on every comment change; whether the comment appears
            // depends on the CIniFile display flags read in SetDisplayOptionText.
            SetTreeNodeText();

        } // Event_CommentChanged_Server
        

        /// <summary>
        /// Wird aufgerufen, wenn Byte-Adress-Elemente geändert werden.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_InfoObjAdrChanged(object sender, EventArgs e, CProperty cRaiseProperty)
        {
  
            // Width of three address bytes by default; it is only recalculated when a #-prefixed
            // entry is split.
            int nCount = 3;

           // An empty value skips the split but still reaches the text rebuild at the end.
           if(!String.IsNullOrEmpty(cRaiseProperty.gtyValue.sValue))
            {
                // Only the first byte field of each triple, own address, plain feedback or SPI
                // feedback, starts a split; the other fields only trigger the text rebuild.
                if ((cRaiseProperty.gtyXMLSave.sName == "InfoObjAdr1") || 
                    (cRaiseProperty.gtyXMLSave.sName == "InfoObjFeedbackAdr1") ||
                    (cRaiseProperty.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr1")  )
                {
                    // A leading # marks a full decimal address that is to be divided over the byte
                    // fields, e.g. "#70000".
                    if (cRaiseProperty.gtyValue.sValue[0] == '#')
                    {

                        // The # is removed from the value and from the text box before parsing.
                        // The cast requires this property's form control to be a TextBox.
                        cRaiseProperty.gtyValue.sValue = cRaiseProperty.gtyValue.sValue.Remove(0, 1);
                        ((TextBox)cRaiseProperty.gWindowsFormRef).Text = cRaiseProperty.gtyValue.sValue;

                        // Picks byte 2 and byte 3 of the same triple as the raised byte 1, so the
                        // three address sets are never mixed.
                        CProperty cProperty_Adr2 = null, cProperty_Adr3 = null;

                        if (cRaiseProperty.gtyXMLSave.sName == "InfoObjAdr1")
                        {
                            cProperty_Adr2 = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr2");
                            cProperty_Adr3 = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr3");
                        }
                        else if (cRaiseProperty.gtyXMLSave.sName == "InfoObjFeedbackAdr1")
                        {
                            cProperty_Adr2 = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr2");
                            cProperty_Adr3 = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr3");
                        }
                        else if (cRaiseProperty.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr1")
                        { 
                            cProperty_Adr2 = this.Properties.Find(x => x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr2");
                            cProperty_Adr3 = this.Properties.Find(x => x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr3");
                        }


                        // The visible partner bytes set the width: neither visible gives 1 byte,
                        // only byte 2 gives 2, every other combination gives 3, including byte 3
                        // visible with byte 2 hidden.
                        if (!cProperty_Adr2.gxVisible && !cProperty_Adr3.gxVisible) nCount = 1;
                        else if (cProperty_Adr2.gxVisible && !cProperty_Adr3.gxVisible) nCount = 2;
                        else nCount = 3;


                        // Text that is not a whole number within the uint range, such as "abc" or
                        // "-5", makes Convert throw; the catch then takes the 3-byte maximum,
                        // which the next step reduces to the field width, e.g. "abc" with one byte
                        // ends as 255.
                        uint nAssignedAdr = 0;
                        try
                        {
                            nAssignedAdr = System.Convert.ToUInt32(cRaiseProperty.gtyValue.sValue);
                        }
                        catch (Exception)
                        {
                            nAssignedAdr = 0x0FFFFFF;        // max. 3-Byte
                        }

                        // Clamps to the largest value the visible bytes can hold: 255, 65535 or
                        // 16777215. E.g. "#70000" with two bytes becomes 65535, split into 255 and
                        // 255.
                        if ((nCount == 1) && (nAssignedAdr > 0xFF))        // max. 1-Byte
                        {
                            nAssignedAdr = 0xFF;
                        }
                        else if ((nCount == 2) && (nAssignedAdr > 0xFFFF))        // max. 2-Byte
                        {
                            nAssignedAdr = 0xFFFF;
                        }
                        else if ((nCount == 3) && (nAssignedAdr > 0xFFFFFF))        // max. 3-Byte
                        {
                            nAssignedAdr = 0xFFFFFF;
                        }


                        // Splits low byte first: byte 1 gets bits 0 to 7, byte 2 bits 8 to 15,
                        // byte 3 bits 16 to 23. Example: 70000 is 0x011170, giving byte 1 = 112,
                        // byte 2 = 17, byte 3 = 1.
                        uint value1 = (nAssignedAdr & 0xFF00) >> 8;
                        uint value2 = (nAssignedAdr & 0xFF0000) >> 16;

                        // Hidden partner bytes are still written; after clamping to the field
                        // width they receive "0".
                        cProperty_Adr2.gtyValue.sValue = value1.ToString();
                        cProperty_Adr3.gtyValue.sValue = value2.ToString();
                        cRaiseProperty.gtyValue.sValue = (nAssignedAdr & 0x00FF).ToString();


                        ((TextBox)cRaiseProperty.gWindowsFormRef).Text = cRaiseProperty.gtyValue.sValue;
                        // Text boxes are refreshed for byte 1 always and for the partner bytes
                        // only when they are within the width.
                        if (nCount >= 2) ((TextBox)cProperty_Adr2.gWindowsFormRef).Text = cProperty_Adr2.gtyValue.sValue;
                        if (nCount >= 3) ((TextBox)cProperty_Adr3.gWindowsFormRef).Text = cProperty_Adr3.gtyValue.sValue;

                    }  // if(cRaiseProperty.gtyValue.sValue[0] == '#')
                }   // if((cRaiseProperty.gtyXMLSave.sName == "InfoObjAdr1") ||...

            }  // if(!String.IsNullOrEmpty(cRaiseProperty.gtyValue.sValue))

            // Runs for every raised property, including the owner's CountInfoObj, so the node text
            // follows both address edits and width changes.
            SetTreeNodeText();


        }  // Event_InfoObjAdrChanged


        /// <summary>
        /// Wird aufgerufen, wenn auf einen Hilfebutton geclickt wird.
        /// Es wird ein HilfeFenser angezeigt
        /// </summary>
        /// <param name="sender"></param>
        /// Es wird ein neues Hilfsfenster geöffnet in Abhängikeit welcher Button gedrückt wurde
        /// <returns> - none</returns>
        private void Event_HelpButtonClick(object sender, EventArgs e, CProperty cRaiseProperty)
        {
            // Each help property name opens its own modal dialog and returns; a help button whose
            // name is not listed here does nothing.
            if (cRaiseProperty.gsName == "FeedbackTime_Obj46Help")
            {
                FormHelp_Object46 helpForm = new FormHelp_Object46();
                helpForm.ShowDialog();
                return;
            } // if (cRaiseProperty.gsName == "FeedbackTime_Obj46Help") 

            if (cRaiseProperty.gsName == "SignalPreprocess_Help")
            {
                IEC60870_Konfigurator.Help.FormHelp_DISignal helpForm = new FormHelp_DISignal();
                helpForm.ShowDialog();
                return;
            } // if (cRaiseProperty.gsName == "SignalPreprocess_Help")

            // Hilfe für Hysterese öffnen
            if (cRaiseProperty.gsName == "HelpButtonHysterese")
            {
                FormHelp_Hysterese helpForm = new FormHelp_Hysterese();
                helpForm.ShowDialog();
                return;
            } // if(cProperty.gsName == "HelpButtonHysterese") 

            // Hilfe für Gruppentrigger
            if (cRaiseProperty.gsName == "HelpButtonGroupTrig")
            {
                FormHelp_GroupTrig helpForm = new FormHelp_GroupTrig();
                helpForm.ShowDialog();
                return;
            }

            if (cRaiseProperty.gsName == "SignalPreprocessArchive_Help")
            {
                FormHelp_Archive helpForm = new FormHelp_Archive();
                helpForm.ShowDialog();
                return;
            } // if (cProperty.gsName == "SignalPreprocessArchive_Help")

            // Hilfe für Objekt 31
            if (cRaiseProperty.gsName == "HelpButtonInfoObj31")
            {
                FormHelp_Object31 helpForm = new FormHelp_Object31();
                helpForm.ShowDialog();
                return;
            }

 
        } // Event_HelpButtonClick
   

        /// <summary>
        /// Wird aufgerufen, wenn die Abweichung für Messwert Objekte geändert wird.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_COTMeasureVal_Changed(object sender, EventArgs e, CProperty cRaiseProperty)
        {

            CProperty cHysterese;
            // Null for object types without a HystereseType property; then the handler changes
            // nothing.
            cHysterese = this.Properties.Find(x => x.gtyXMLSave.sName == "HystereseType");

                // Abweichung an = "Prozentualle Hysterese" aus
                if ((cRaiseProperty.gtyValue.sValue == "1") || (cRaiseProperty.gtyValue.sValue.ToLower() == "true"))
                {
                    // Only switching deviation on, as "1" or "true" in any case, resets
                    // HystereseType to "0"; switching it off leaves the hysteresis type as it was.
                    if (cHysterese != null)
                    {
                        cHysterese.gtyValue.sValue = "0";
                    }
                }

        } // Event_COTMeasureVal_Changed


        /// <summary>
        /// Anzeige des Node abhängig von ENUM_CtlFeedbackReturnInformation.
        /// Diese Methode kann auch im Configurator über die Property aufgerufen werden.
        /// </summary>
        public void Event_CtlFeedback(object sender, EventArgs e, CProperty cRaiseProperty)
        {

            // Clears first so the node has at most one feedback child; SetTreeNodeText relies on
            // that child being Nodes[0].
            this.Nodes.Clear();

            // Only the exact value "0" leaves the node without a child; any other choice adds a
            // fresh CObjectServerFeedback and expands the node so the child is visible.
            if (cRaiseProperty.gtyValue.sValue != "0")
            {
                CObjectServerFeedback cTreeObject = new CObjectServerFeedback();
                this.Nodes.Add(cTreeObject);
                this.Expand();

                // The child is named after the table entry whose ID equals the choice value, e.g.
                // choice "30" names it after entry 30, followed by the feedback address.
                SetFeedbackNodeText(cTreeObject, cRaiseProperty.gtyValue.sValue);

            }
            else
            {
                this.Nodes.Clear();
            }

        } // Event_CtlFeedback


        /// <summary>
        /// Wird aufgerufen, wenn die COT für die Archiv-Vorverarbeitung geändert wird.
        /// Es wird die Beschriftung der Property im Datenadernfeld angepasst.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_COT_Changed(object sender, EventArgs e, CProperty cRaiseProperty)
        {

            // Object types without that label property are left unchanged.
            CProperty cProp = GetPropertyByName("SignalPreprocessArchive_COT_Label");

            if (cProp != null)
            {
                // Builds a new description for the current language only, copying the old
                // description text and replacing the label with "COT: " plus the raised value,
                // e.g. "COT: 3"; storing it back replaces the previous entry.
                CProperty.stcDescription stcDescription = new CProperty.stcDescription();
                stcDescription.sDescription = cProp.gslDescription[CGlobal.sCurrentLanguage].sDescription;
                stcDescription.sLabel = "COT: " + cRaiseProperty.gtyValue.sValue;

                cProp.gslDescription[CGlobal.sCurrentLanguage] = stcDescription;
            }

        } // Event_COT_Changed



        #region Event_CommentChanged

        /// <summary>
        /// Wird aufgerufen, wenn ein Comment geändert wird.
        /// Der Text des Knotens wird neu gesetzt.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Event_CommentChanged(object sender, EventArgs e, CProperty cRaiseProperty)
        {

                // Same effect as Event_CommentChanged_Server, but public.
                SetTreeNodeText();

        } // Event_CommentChanged
        #endregion



        /// <summary>
        /// Writes the feedback child's text: the name of the table entry whose ID is sValue,
        /// followed by the feedback address in zero-padded byte form and as a decimal. Uses
        /// whichever feedback triple exists, plain or SPI. Example: visible bytes 112, 17, 1 give "
        /// (001.017.112 = 70000)".
        /// </summary>
        private void SetFeedbackNodeText(System.Windows.Forms.TreeNode tnNode, string sValue) 
        {

            // Four bytes so BitConverter.ToUInt32 reads a full 32-bit word; the top byte stays 0.
            string sText = ""; byte[] adr = new byte[4] { 0, 0, 0, 0 }; UInt32 uValue = 0;

            // Find returns the first property matching either naming scheme, so one lookup covers
            // the plain and the SPI feedback triple.
            CProperty cProp1 = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr1" || x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr1");
            CProperty cProp2 = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr2" || x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr2");
            CProperty cProp3 = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr3" || x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr3");

            // The text is only rebuilt when all three byte properties exist; otherwise the child
            // keeps its current text.
            if (cProp1 != null & cProp2 != null & cProp3 != null)
            {
                UInt32 uVALUE1 = Convert.ToUInt32(CheckHexValue(cProp1.gtyValue.sValue));
                // Each byte is passed through CheckHexValue first, so "16#FF" is read as 255;
                // hidden bytes count as 0 and do not add to the decimal value.
                adr[0] = Convert.ToByte(CheckHexValue(cProp1.gtyValue.sValue));
                adr[1] = (cProp2.gxVisible) ? Convert.ToByte(CheckHexValue(cProp2.gtyValue.sValue)) : Convert.ToByte(0);
                adr[2] = (cProp3.gxVisible) ? Convert.ToByte(CheckHexValue(cProp3.gtyValue.sValue)) : Convert.ToByte(0);
                // BitConverter uses machine byte order; on little-endian machines adr[0] is the
                // low byte, so 112, 17, 1 give 1*65536 + 17*256 + 112 = 70000.
                uValue = BitConverter.ToUInt32(adr, 0);

                // Bytes are shown most significant first and zero-padded to three digits. A
                // visibility mix not matched below, such as byte 1 hidden, leaves sText empty, so
                // only the name is shown.
                if (cProp1.gxVisible & cProp2.gxVisible & cProp3.gxVisible) 
                {
                    sText = " (" + GetNumString(cProp3.gtyValue.sValue) + "." +
                                   GetNumString(cProp2.gtyValue.sValue) + "." +
                                   GetNumString(cProp1.gtyValue.sValue) + " = " + uValue.ToString() + ")";
                } 
                else if (cProp1.gxVisible & cProp2.gxVisible & !cProp3.gxVisible) 
                {
                    sText = " (" + GetNumString(cProp2.gtyValue.sValue) + "." +
                                   GetNumString(cProp1.gtyValue.sValue) + " = " + uValue.ToString() + ")"; ;

                } 
                else if (cProp1.gxVisible & !cProp2.gxVisible & !cProp3.gxVisible)  
                {
                    sText = " (" + GetNumString(cProp1.gtyValue.sValue) + " = " + uValue.ToString() + ")";                
                } 

                // The class name is fixed to CObjectServer here, while the constructor uses the
                // runtime type name.
                CGlobal.stcObjectInfo stcObject = CGlobal.lInfoObjectInfo.Find(x => x.sID == sValue && x.sClass == typeof(CObjectServer).Name);  // --> Tree.Text, 
                tnNode.Text = stcObject.sName + sText;
            }             

        } // SetFeedbackNodeText


        #region SetTreeNodeText
        
        /// <summary>
        /// Setzt den Text des Knotens abhängig von Adresse und Kommentar.
        /// </summary>
        public void SetTreeNodeText()
        {

            string tempName = "";

            byte[] adr = new byte[4] { 0, 0, 0, 0 }; UInt32 uValue = 0;

            // Same byte assembly as in SetFeedbackNodeText, but on the object's own InfoObjAdr
            // triple; here the raw values go to SetDisplayOptionText without padding.
            CProperty cProp1 = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr1");
            CProperty cProp2 = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr2");
            CProperty cProp3 = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr3");

            CProperty cPropComment = this.Properties.Find(x => x.gtyXMLSave.sName == "Comment");

            string sComment = null;
            // A missing or empty comment counts as none, so SetDisplayOptionText adds no ", "
            // separator.
            if(cPropComment != null && !string.IsNullOrEmpty(cPropComment.gtyValue.sValue))
            {
                sComment = cPropComment.gtyValue.sValue;
            }

            // Without all three address properties Text is left as it is, but the feedback child
            // is still refreshed below.
            if (cProp1 != null & cProp2 != null & cProp3 != null)
            {
                UInt32 uVALUE1 = Convert.ToUInt32(CheckHexValue(cProp1.gtyValue.sValue));
                adr[0] = Convert.ToByte(CheckHexValue(cProp1.gtyValue.sValue));
                adr[1] = (cProp2.gxVisible) ? Convert.ToByte(CheckHexValue(cProp2.gtyValue.sValue)) : Convert.ToByte(0);
                adr[2] = (cProp3.gxVisible) ? Convert.ToByte(CheckHexValue(cProp3.gtyValue.sValue)) : Convert.ToByte(0);                
                // Example: bytes 112 and 17 visible with byte 3 hidden give 17*256 + 112 = 4464.
                uValue = BitConverter.ToUInt32(adr, 0);

                if (cProp1.gxVisible & cProp2.gxVisible & cProp3.gxVisible) 
                {
                    // Hidden bytes are passed as empty strings so SetDisplayOptionText adds no dot
                    // for them.
                    tempName = SetDisplayOptionText(cProp1.gtyValue.sValue, cProp2.gtyValue.sValue, cProp3.gtyValue.sValue, uValue.ToString(), sComment);
                } 
                else if (cProp1.gxVisible & cProp2.gxVisible & !cProp3.gxVisible) 
                {
                    tempName = SetDisplayOptionText(cProp1.gtyValue.sValue, cProp2.gtyValue.sValue, "", uValue.ToString(), sComment); 
                } 
                else if (cProp1.gxVisible & !cProp2.gxVisible & !cProp3.gxVisible) 
                {
                    tempName = SetDisplayOptionText(cProp1.gtyValue.sValue, "", "", uValue.ToString(), sComment);                
                } 

                // The suffix is appended to sNodeName, not to the current Text, so repeated calls
                // replace the suffix instead of stacking it.
                this.Text = this.sNodeName + tempName;
            }

            CProperty cProp = this.Properties.Find(x => x.gsName == "FeedbackSPI_Choice" || x.gsName == "Feedback_Choice");
            // The feedback child, when present, is refreshed too, so address and comment edits
            // keep both lines current.
            if (this.Nodes.Count > 0 && cProp != null)  // Feedback for Object 45/46
            {
                SetFeedbackNodeText(this.Nodes[0], cProp.gtyValue.sValue);
            }

        } // SetTreeNodeText
        
        
        /// <summary>
        /// Liefert den Anzeigetext abhängig von den Anzeigeoptionen.
        /// </summary>
        public string SetDisplayOptionText(string sAdr1, string sAdr2, string sAdr3, string sAdrDezi, string sComment)
        {
            string sText;

            // A dot is added only to non-empty high bytes, so the joined form is "3.2.1", "2.1" or
            // just "1".
            sAdr2 = (sAdr2 == "") ? sAdr2 : sAdr2 + ".";
            sAdr3 = (sAdr3 == "") ? sAdr3 : sAdr3 + ".";

		    // Anzeige aller 3. 
            if(CIniFile.TreeViewDezimalAdr & CIniFile.TreeViewComment & CIniFile.TreeViewByteAdr)
            {
                // The eight combinations of the three CIniFile flags each have their own branch,
                // tested with most flags first. Example: all flags, bytes "112", "17", "1",
                // decimal "70000" and comment "Pump" give " (1.17.112 = 70000, Pump)"; an empty
                // comment drops ", Pump".
                sText = " (" + sAdr3 + sAdr2 + sAdr1 + " = " + sAdrDezi + (String.IsNullOrEmpty(sComment) ? sComment : (", " + sComment)) + ")";
            }
            else if(CIniFile.TreeViewDezimalAdr & CIniFile.TreeViewComment)
            {
                // Decimal and comment without bytes, e.g. " (70000, Pump)".
                sText = " (" + sAdrDezi + (String.IsNullOrEmpty(sComment) ? sComment : (", "+ sComment)) + ")";
            }
            else if(CIniFile.TreeViewByteAdr & CIniFile.TreeViewComment)
            {
                sText = " (" + sAdr3 + sAdr2 + sAdr1 + (String.IsNullOrEmpty(sComment) ? sComment : (", " + sComment)) + ")";                
            }
            else if(CIniFile.TreeViewDezimalAdr & CIniFile.TreeViewByteAdr)
            {
                // Bytes and decimal without comment, e.g. " (1.17.112 = 70000)".
                sText = " (" + sAdr3 + sAdr2 + sAdr1 + " = " + sAdrDezi + ")";
            }
            else if(CIniFile.TreeViewByteAdr)
            {
                sText = " (" + sAdr3 + sAdr2 + sAdr1 + ")";
            }
            else if(CIniFile.TreeViewComment)
            {
                // With only the comment flag set and no comment, the suffix is empty and the node
                // shows just its name.
                if(!String.IsNullOrEmpty(sComment))
                {
                    sText = " (" + sComment + ")";
                }
                else
                {
                    sText = "";
                }
            }
            else if(CIniFile.TreeViewDezimalAdr)
            {
                sText = " (" + sAdrDezi + ")";
            }
            else
            {
                // No display flag set: the node shows only its name.
                sText = "";
            }

            return sText;

        } // SetDisplayOptionText


        /// <summary>
        /// Mit führensen Nullen aufgeüllte Zeichenkette.
        /// </summary>
        /// <param name="sVal"></param>
        /// <returns></returns>
        private string GetNumString(string sVal)
        {
            string tempAdr = "";
            // Hex text is converted first, e.g. "16#1F" becomes "31" and then "031". One or two
            // characters are padded with zeros to three; longer values and the empty string are
            // returned as they are. Also used for the object index in generated names, e.g. 5
            // becomes "005".
            sVal = CheckHexValue(sVal);

            if (sVal.Length == 1) tempAdr = "00" + sVal;
            else if (sVal.Length == 2) tempAdr = "0" + sVal;
            else tempAdr = sVal;

            return tempAdr;

        } //GetNumString
        #endregion


        /// <summary>
        /// Turns a value written as 16# followed by hex digits into its decimal text, e.g. "16#1F"
        /// gives "31". Anything without that prefix, including plain decimals and "16#" alone, is
        /// returned unchanged. Invalid hex digits, or a null value whose Length access throws
        /// inside the try, give "0".
        /// </summary>
        internal static string CheckHexValue(string sValue)
        {
            string sRetVal;

            try
            {
                // Hexadezimalzahl?
                if ((sValue.Length > 3) && (sValue.Substring(0, 3) == "16#"))
                {
                    sValue = sValue.Substring(3, sValue.Length - 3);
                    // The hex part is parsed as Int64, so up to 16 hex digits are accepted;
                    // callers that convert the result to a byte still need it to be at most 255.
                    sValue = Convert.ToInt64(sValue, 16).ToString();
                }

                sRetVal = sValue;
            }
            catch (System.Exception)
            {
                sRetVal = sValue = "0";              
            }

            return sRetVal;
            
        } // CheckHexValue


        /// <summary>
        /// Code-Generation: Aufsetzen der Objekt Deklaration
        /// </summary>
        /// <param name="swCodeWriter">StreamWriter</param>
        /// <param name="nInfoOjIx">Information Object Index</param>
        public void GenerateCode_Declaration(StreamWriter swCodeWriter, int nInfoOjIx)
        {

            // tempInit collects optional ", name := value" initialisers; tempText becomes the
            // complete ":= (...)" initialiser of the declaration.
            string tempText = "", tempInit = "", tempType = "";
            CProperty cProp1, cProp2, cProp3;
            
            // allel generelle Eigenschaften holen
            if (this.Properties.Exists(x => x.gtyXMLSave.sName == "RepeatTime")) tempInit += ", tRepeatTime := " + this.GetPropertyValueByName("RepeatTime");
            // Each initialiser is added only when its property exists for this type, in a fixed
            // order. Real values get their decimal comma turned into a point, e.g. "0,5" becomes
            // "0.5", so the literal uses a point.
            if (this.Properties.Exists(x => x.gtyXMLSave.sName == "Hysterese")) tempInit += ", diHysterese := " + this.GetPropertyValueByName("Hysterese");
            if (this.Properties.Exists(x => x.gtyXMLSave.sName == "HystereseType")) tempInit += ", byHystMode := " + this.GetPropertyValueByName("HystereseType");
            if (this.Properties.Exists(x => x.gtyXMLSave.sName == "HystereseReal")) tempInit += ", rHysterese := " + this.GetPropertyValueByName("HystereseReal").Replace(",", ".");
            if (this.Properties.Exists(x => x.gtyXMLSave.sName == "NormierungOffset")) tempInit += ", diNormOffset := " + this.GetPropertyValueByName("NormierungOffset");
            if (this.Properties.Exists(x => x.gtyXMLSave.sName == "SkalierungOffset")) tempInit += ", diSkalOffset := " + this.GetPropertyValueByName("SkalierungOffset");
            if (this.Properties.Exists(x => x.gtyXMLSave.sName == "RealOffset")) tempInit += ", rOffset := " + this.GetPropertyValueByName("RealOffset").Replace(",", ".");
            if (this.Properties.Exists(x => x.gtyXMLSave.sName == "RealFaktor")) tempInit += ", rFaktor := " + this.GetPropertyValueByName("RealFaktor").Replace(",", ".");

            // Below type 40 the divisor properties are written as diSkalDivisor and diNormDivisor;
            // from 40 on the same two properties are written as diNormFaktor and diSkalFaktor, in
            // the other order.
            if (_nID < 40)
            {
                if (this.Properties.Exists(x => x.gtyXMLSave.sName == "SkalierungDivisor")) tempInit += ", diSkalDivisor := " + this.GetPropertyValueByName("SkalierungDivisor");
                if (this.Properties.Exists(x => x.gtyXMLSave.sName == "NormierungDivisor")) tempInit += ", diNormDivisor := " + this.GetPropertyValueByName("NormierungDivisor");
            }
            else
            {            
                if (this.Properties.Exists(x => x.gtyXMLSave.sName == "NormierungDivisor")) tempInit += ", diNormFaktor := " + this.GetPropertyValueByName("NormierungDivisor");
                if (this.Properties.Exists(x => x.gtyXMLSave.sName == "SkalierungDivisor")) tempInit += ", diSkalFaktor := " + this.GetPropertyValueByName("SkalierungDivisor");       
            }

            #region Multiple Object Extension - Init
            // Entsprechende Rückmelde Extension mit dem in der Feedback Property definierten Messwert Typ initialisieren
            if (this.Properties.Exists(x => x.gtyXMLSave.sName == "Feedback_Choice") ||
                this.Properties.Exists(x => x.gtyXMLSave.sName == "FeedbackSPI_Choice") )
            {            

                // Reset so only the triple belonging to the existing choice property is used.
                cProp1 = null; cProp2 = null; cProp3 = null;

                // If both choice properties exist, Feedback_Choice and its InfoObjFeedbackAdr
                // triple win.
                if (this.Properties.Exists(x => x.gtyXMLSave.sName == "Feedback_Choice"))
                {                 
                    tempType = this.GetPropertyValueByName("Feedback_Choice").ToUpper();
                    cProp1 = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr1");
                    cProp2 = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr2");
                    cProp3 = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr3");
                } 
                else if(this.Properties.Exists(x => x.gtyXMLSave.sName == "FeedbackSPI_Choice"))
                {
                    tempType = this.GetPropertyValueByName("FeedbackSPI_Choice").ToUpper();
                    cProp1 = this.Properties.Find(x => x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr1");
                    cProp2 = this.Properties.Find(x => x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr2");
                    cProp3 = this.Properties.Find(x => x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr3");
                }
            
                // "0" or "FALSE", in any letter case, means no feedback. Only then are the feedback times and
                // byAdrM bytes left out.
                if ((tempType != "0") && (tempType != "FALSE"))
                {
                     
                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "FeedbackTime_Execution")) 
                        tempInit += ", tExecution := " + this.GetPropertyValueByName("FeedbackTime_Execution");
                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "FeedbackTime_Extension")) 
                        tempInit += ", tExtension := " + this.GetPropertyValueByName("FeedbackTime_Extension");
                    if (this.Properties.Exists(x => x.gtyXMLSave.sName == "FeedbackTime_Monitoring")) 
                        tempInit += ", tMonitoring := " + this.GetPropertyValueByName("FeedbackTime_Monitoring");
                    // Feedback bytes are written as stored, so a 16# entry appears in that form;
                    // bytes 2 and 3 follow the visibility of their fields, like the object's own
                    // address.
                    tempInit += ", byAdrM1 := " + cProp1.gtyValue.sValue;
                    if (cProp2.gxVisible)   tempInit += ", byAdrM2 := " + cProp2.gtyValue.sValue;
                    if (cProp3.gxVisible)   tempInit += ", byAdrM3 := " + cProp3.gtyValue.sValue;
                }
            }
            #endregion

            // Object Adresse aufsetzen für Ref-Adr, 1-Byte-Adr, 2-Byte-Adr, 3-Byte-Adr
            cProp1 = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr1");
            cProp2 = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr2");
            cProp3 = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr3");

            // Missing address properties are replaced by placeholders holding "0", so the lines
            // below always have an object to read.
            if (cProp1 == null)
            {
                cProp1 = new CProperty();
                cProp1.gtyValue.sValue = "0";
            }

            if (cProp2 == null)
            {
                cProp2 = new CProperty();
                cProp2.gtyValue.sValue = "0";
            }

            if (cProp3 == null)
            {
                cProp3 = new CProperty();
                cProp3.gtyValue.sValue = "0";
            }

            // Example with visible bytes 112, 17, 1 and a RepeatTime property: ":= (byAdr1 := 112,
            // byAdr2 := 17, byAdr3 := 1, tRepeatTime := " followed by its value; the closing
            // parenthesis is added after the type switch.
            tempText = ":= (byAdr1 := " + cProp1.gtyValue.sValue;
            if(cProp2.gxVisible)  tempText += ", byAdr2 := " + cProp2.gtyValue.sValue;
            if(cProp3.gxVisible)  tempText += ", byAdr3 := " + cProp3.gtyValue.sValue;
            tempText += tempInit;



            #region Spezielle Eigenschaften holen
            // ProzessInformationM
            CProperty cPropGroupMask = Properties.Find(x => x.gtyXMLSave.sName == "GARequest");
            // A group mask of "0" means no group, so DataInf is initialised only for other values.
            if (cPropGroupMask != null && cPropGroupMask.gtyValue.sValue != "0")
            {
                tempText += ", DataInf := (byIntOrGrp := " + cPropGroupMask.gtyValue.sValue + ")";
            }


            // AlarmCallTyp
            _sElreViaAlarmCallTypeName = "tyAlarmCall_" + GetNumString(nInfoOjIx.ToString());

            // Both this type name and the instance name drop the first four characters of the node
            // name, e.g. "ABCDxyz" gives "IEC870_xyz"; a node name shorter than four characters
            // makes Remove throw.
            _sElreViaType = "IEC870_" + sNodeName.Remove(0,4);

            // For commands with feedback, the type name gets "RM" and the initialiser gets
            // DataInfM with the choice value as stored, not upper-cased; the choice is off when it
            // reads "0" or "false" in any case.
            switch (_nID) 
            {

                // Datatpye DataInfoM vorhanden
                case 46: case 59:

                    tempType = GetPropertyValueByName("Feedback_Choice").ToUpper();
                    if ((tempType != "0") && (tempType != "FALSE"))
                    {
                        _sElreViaType = _sElreViaType + "RM";
                        tempText = tempText + ", DataInfM := (byTyp := " + this.GetPropertyValueByName("Feedback_Choice") + ")";
                        // One leading tab when the type name gets RM, two otherwise; these tabs go
                        // between type name and initialiser.
                        tempText = C_TAB + tempText;
                    }
                    else
                    {
                        tempText = C_TAB + C_TAB + tempText;
                    }
                  
                    break;

                // Datatpye DataInfoM vorhanden
                case 45: case 58:
                    tempType = GetPropertyValueByName("FeedbackSPI_Choice").ToUpper();
                    if ((tempType != "0") && (tempType != "FALSE"))
                    {
                        _sElreViaType = _sElreViaType + "RM";
                        tempText = tempText + ", DataInfM := (byTyp := " + this.GetPropertyValueByName("FeedbackSPI_Choice") + ")";
                        tempText = C_TAB + tempText;
                    }
                    else
                    {
                        tempText = C_TAB + C_TAB + tempText;
                    }
                    break;
                // default 
                default:
                    tempText = C_TAB + C_TAB + tempText;
                    break;
            }

            // Basis-Paranthese vervollständigen
            tempText += ")";

             #endregion



            // Instanzen-Name
            _sElreViaIstanzName = "INFO_" + GetNumString(nInfoOjIx.ToString()) + "_" + sNodeName.Remove(0,4);            

            // Resulting line for index 5, e.g. tab, "INFO_005_xyz", two tabs, ": IEC870_xyz",
            // tabs, then ":= (byAdr1 := 112, ...)" and ";".
            swCodeWriter.WriteLine(C_TAB + _sElreViaIstanzName + C_TAB + C_TAB + ": " + _sElreViaType + tempText + ";");


            CheckPropertiesForGenerateVars(); 


        } // GenerateCode_Declaration


        /// <summary>
        /// Code-Generation: Aufsetzen der Vorverarbeitungs Deklaration
        /// </summary>
        /// <param name="swCodeWriter">StreamWriter</param>
        /// <param name="nInfoOjIx">Information Object Index</param>
        public void GenerateCode_Declaration_PreProcess(StreamWriter swCodeWriter, int nInfoOjIx)
        {

            // alle verschiedenen Vorverarbeitungen holen
            if (this.Properties.Exists(x => x.gtyXMLSave.sName == "SignalPreprocess_Choice"))
            {
                // All three single-point values are read up front; only types 1, 2 and 30 write
                // them.
                string strSignalPreprocess_Choice = GetPropertyValueByName("SignalPreprocess_Choice");
                String strSignalPreprocessDI_Delay = GetPropertyValueByName("SignalPreprocessDI_Delay");
                String strSignalPreprocessDI_OffTime = GetPropertyValueByName("SignalPreprocessDI_OffTime");

                // Mode "1" uses the Delay value as T1; every other mode takes T1 from
                // SignalPreprocessDI_OnTime. T2 is always the OffTime value.
                if (strSignalPreprocess_Choice != "1")
                {
                    strSignalPreprocessDI_Delay = GetPropertyValueByName("SignalPreprocessDI_OnTime");
                }

                // Mode "0" writes nothing and leaves _sElreViaPreProcessName as it was;
                // GenerateCode_PrgCode reads it for these types only when the mode is not "0".
                if (strSignalPreprocess_Choice != "0")
                {

                    // Bare name, because GenerateCode_PrgCode calls this block directly and reads
                    // its xQ output.
                    _sElreViaPreProcessName = "fbPreProcess_" + GetNumString(nInfoOjIx.ToString());

                    // The name is set for any type number, but only 1, 2 and 30 get a declaration
                    // line.
                    switch (_nID)
                    {
                        // Vorverarbeitung für Einfachmeldung
                        case 1:
                        case 2:
                        case 30:
                            swCodeWriter.WriteLine(C_TAB + _sElreViaPreProcessName + C_TAB + C_TAB + ": IEC870_Preprocessing_SP := (byMode := " + strSignalPreprocess_Choice
                                                                                        + ", tT1 := " + strSignalPreprocessDI_Delay + ", tT2 := " + strSignalPreprocessDI_OffTime
                                                                                        + ");");
                            break;
                        default:
                            break;
                    }
                }
            }
            // Vorverarbeitung für DPI vorhanden?
            else if (this.Properties.Exists(x => x.gtyXMLSave.sName == "SignalPreprocessDPI_Choice"))
            {
                // The four branches are exclusive and tried in order: single-point, double-point,
                // measurement archive, counter archive; the first existing choice property
                // decides.
                string strSignalPreprocess_Choice = GetPropertyValueByName("SignalPreprocessDPI_Choice");

                if (strSignalPreprocess_Choice != "0")
                {

                    _sElreViaPreProcessName = "fbPreProcess_" + GetNumString(nInfoOjIx.ToString());

                    switch (_nID)
                    {
                        // Vorverarbeitung für Doppelmeldung
                        case 3:
                        case 4:
                        case 31:
                            // Double-point preprocessing takes only T1, read from
                            // SignalPreprocessDPI_Delay; output names xQ0 and xQ1 are read by
                            // GenerateCode_PrgCode.
                            swCodeWriter.WriteLine(C_TAB + _sElreViaPreProcessName + C_TAB + C_TAB + ": IEC870_Preprocessing_DP := (byMode := " + strSignalPreprocess_Choice
                                                                                        + ", tT1 := " + GetPropertyValueByName("SignalPreprocessDPI_Delay") 
                                                                                        + ");");
                            break;
                        default:
                            break;
                    }
                }
            }
            else if (this.Properties.Exists(x => x.gtyXMLSave.sName == "SignalPreprocessArchive_Choice"))
            {
                string strSignalPreprocess_Choice = GetPropertyValueByName("SignalPreprocessArchive_Choice");

                if (strSignalPreprocess_Choice != "0")
                {
                    // The choice must be numeric: Convert.ToInt32 turns it into the enum index for
                    // the trailing (* name *) comment, and it is also written as eTyp.
                    string strSignalPreprocess_Comment = "(* " + CGlobal.cPropertyModel.GetEnumNameByIx("ENUM_SignalPreprocessArchive", 
                                                                        System.Convert.ToInt32(strSignalPreprocess_Choice)) + " *)";
                    
                    _sElreViaPreProcessName = "fbArchivMe_" + GetNumString(nInfoOjIx.ToString());

                    switch (_nID)
                    {
                        // Vorverarbeitung Messwert Ganzzahl: MEExt
                        case 9: case 10: case 11: case 12: case 34: case 35:
                            // Integer measurement types 9 to 12, 34 and 35 get the _I block; float
                            // types in the next case get the _R block. Other types write nothing
                            // but still receive the ADR name below.
                            swCodeWriter.WriteLine(C_TAB + _sElreViaPreProcessName + C_TAB + C_TAB + C_TAB
                                                     + ": IEC870_FbArchivME_I := (tyData := (tTimeBase := " + GetPropertyValueByName("SignalPreprocessArchive_Timebase")
                                                     + ", eTyp := " + GetPropertyValueByName("SignalPreprocessArchive_Choice") + ")); " + strSignalPreprocess_Comment);
                            break;
                        
                        // Vorverarbeitung Messwert Gleitkommazahl
                        case 13: case 14: case 36:
                            swCodeWriter.WriteLine(C_TAB + _sElreViaPreProcessName + C_TAB + C_TAB + C_TAB
                                                    + ": IEC870_FbArchivME_R := (tyData := (tTimeBase := " + GetPropertyValueByName("SignalPreprocessArchive_Timebase")
                                                    + ", eTyp := " + GetPropertyValueByName("SignalPreprocessArchive_Choice") + ")); " + strSignalPreprocess_Comment);
                            break;
                        default:
                            break;
                    }

                    // Wrapped in ADR(...) because GenerateCode_PrgCode passes it as pFbArchivME, a
                    // pointer argument, e.g. ADR(fbArchivMe_005).
                    _sElreViaPreProcessName = "ADR(" + _sElreViaPreProcessName + ")";
                }
                else
                {
                    // With archiving off, GenerateCode_PrgCode writes the pFbArchivME argument
                    // with nothing after ":=".
                    _sElreViaPreProcessName = "";
                }
            }
            // Vorverarbeitung für alle Zählobjekte Ganzzahl
            else if (this.Properties.Exists(x => x.gtyXMLSave.sName == "SignalPreprocessArchiveCnt_Choice"))
            {
                string strSignalPreprocess_Choice = GetPropertyValueByName("SignalPreprocessArchiveCnt_Choice");

                if (strSignalPreprocess_Choice != "0")
                {

                    string strSignalPreprocess_Comment = "(* " + CGlobal.cPropertyModel.GetEnumNameByIx("ENUM_SignalPreprocessCounter", 
                                                                        System.Convert.ToInt32(strSignalPreprocess_Choice)) + " *)";

                    _sElreViaPreProcessName = "fbArchivIt_" + GetNumString(nInfoOjIx.ToString());

                    switch (_nID)
                    {
                        // Vorverarbeitung für Zähler Typ
                        case 15:
                        case 16:
                        case 37:
                            // Counter archives share SignalPreprocessArchive_Timebase with the
                            // measurement archives; only the mode comes from the counter choice.
                            swCodeWriter.WriteLine(C_TAB + _sElreViaPreProcessName + C_TAB + C_TAB + C_TAB
                                                    + ": IEC870_FbArchivIT := (tyData := (tTimeBase := " + GetPropertyValueByName("SignalPreprocessArchive_Timebase")
                                                    + ", eTyp := " + GetPropertyValueByName("SignalPreprocessArchiveCnt_Choice") + ")); " + strSignalPreprocess_Comment);
                            break;
                        default:
                            break;
                    }
                    // Passed by GenerateCode_PrgCode as pFbArchivIT, closing the counter call.
                    _sElreViaPreProcessName = "ADR(" + _sElreViaPreProcessName + ")";
                }
                else
                {
                    _sElreViaPreProcessName = "";
                }
            }

        } // GenerateCode_Declaration_PreProcess

 

        /// <summary>
        /// Writes retain declarations: parameter sets for measurements and control data for
        /// commands. It depends on _sElreViaIstanzName from GenerateCode_Declaration.
        /// </summary>
        public void GenerateCode_RetainDeclaration(StreamWriter swCodeWriter, bool xUseParameterSet, bool xUseRetainPara)
        {
            // Names come from the instance name by text replacement, e.g. INFO_005_xyz becomes
            // PSET_005_xyz or CTRL_005_xyz.
            switch (_nID)
            {

                case 9: case 10: case 11: case 12: case 34: case 35:  // für MEx:

                    // xUseParameterSet must be the same here and in GenerateCode_PrgCode, which
                    // writes pParameterSet := ADR(PSET_...) under that flag for these types, so
                    // every referenced parameter set is declared.
                    if (xUseParameterSet)
                    {
                        // Example output: tab, PSET_005_xyz, two tabs, ": tyIEC870_ME_PARASET_I :=
                        // (diHysterese := " with the Hysterese value and ");".
                        swCodeWriter.WriteLine(C_TAB + _sElreViaIstanzName.Replace("INFO_", "PSET_") + C_TAB + C_TAB + ": tyIEC870_ME_PARASET_I := (diHysterese := " + GetPropertyValueByName("Hysterese") + ");");
                    }
                    break;

                case 13: case 14: case 36:  // für MEr:

                    if (xUseParameterSet)
                    {
                        // Float hysteresis gets its decimal comma replaced by a point.
                        swCodeWriter.WriteLine(C_TAB + _sElreViaIstanzName.Replace("INFO_", "PSET_") + C_TAB + C_TAB + ": tyIEC870_ME_PARASET_R := (rHysterese := " + GetPropertyValueByName("HystereseReal").Replace(",", ".") + ");");
                    }
                    break;

                // Every command type, with or without time stamp, gets a control-data block when
                // xUseRetainPara is set; GenerateCode_PrgCode passes it as pCtrlData under the
                // same flag.
                case 45: case 46: case 47: case 48: case 49: case 50: case 51: case 58: case 59: case 60: case 61: case 62: case 63: case 64:
                    if (xUseRetainPara)
                    {
                        swCodeWriter.WriteLine(C_TAB + _sElreViaIstanzName.Replace("INFO_", "CTRL_") + C_TAB + C_TAB + ": ty870_RetainCtrlData;");
                    }
                    break;
                
                default:
                    break;
            }

        } // GenerateCode_RetainDeclaration


        /// <summary>
        /// Writes one InitFB call for this object. Monitoring types may add a fixed CP56 time
        /// variable and always add a telegram type; commands 45, 46, 58 and 59 add the C_RM type
        /// when their feedback is on; all other types pass only the instance pointer.
        /// </summary>
        public void GenerateCode_InitCode(StreamWriter swCodeWriter)
        {
            // (* Information Object 9 *)
            // InitFB(pInfObj := ADR(INFO_MME_001_MEAS01), pCP56 := ADR(), byTlgTyp := IEC870_TLG_TYP_DYN);    

            string tempLink, tempCP56, tempType;
            // Because | binds tighter than &&, this reads as _nID >= 0 && (_nID <= 37 | _nID ==
            // 126), which accepts types 0 to 37 and 126; negative types such as -1 reach the final
            // else.
            if ((_nID >= 0) && (_nID <= 37) | (_nID == 126))
            {
                tempCP56 = "";
                // LinkFailure "true" in any case selects the HST telegram type; any other value,
                // including an empty one, selects DYN.
                tempLink = (this.GetPropertyValueByName("LinkFailure").ToLower() == true.ToString().ToLower()) ? "IEC870_TLG_TYP_HST" : "IEC870_TLG_TYP_DYN";
                // TreeObject konnte einen feste ZeitmarkeCP56 bekommen anstatt einer von der globale IEC_GetCP56
                if (this.Properties.Find(x => x.gtyXMLSave.sName == "ObjectTime_Var_CP56") != null) tempCP56 = GetPropertyValueByName("ObjectTime_Var_CP56");
                // A CP56 variable is passed only when ObjectTime_Select is "1" and the variable
                // name is non-empty; otherwise the call has no pCP56.
                if (GetPropertyValueByName("ObjectTime_Select") == "1" && tempCP56 != "")
                {
                    // IEC870_TLG_TYP_DYN oder  IEC870_TLG_TYP_HST
                    swCodeWriter.WriteLine("InitFB(pInfObj := ADR(" + _sElreViaIstanzName + "), pCP56 := ADR(" + tempCP56 + "), byTlgTyp := " + tempLink + ");");
                }
                else
                {
                    // IEC870_TLG_TYP_DYN oder  IEC870_TLG_TYP_HST
                    swCodeWriter.WriteLine("InitFB(pInfObj := ADR(" + _sElreViaIstanzName + "), byTlgTyp := " + tempLink + ");");
                }
            }
            else if (_nID == 46 | _nID == 59)
            {
                tempType = GetPropertyValueByName("Feedback_Choice").ToUpper();
                // "0" or "FALSE", in any letter case, means no feedback, so the call has no telegram type.
                // Otherwise commands use C_RM.
                if ((tempType == "0") || (tempType == "FALSE"))
                {
                    swCodeWriter.WriteLine("InitFB(pInfObj := ADR(" + _sElreViaIstanzName + "));");
                }
                else
                {
                    swCodeWriter.WriteLine("InitFB(pInfObj := ADR(" + _sElreViaIstanzName + "), byTlgTyp := " + "IEC870_TLG_TYP_C_RM" + ");");
                }
            }
            else if (_nID == 45 | _nID == 58)
            {
                // Single-point commands 45 and 58 decide with FeedbackSPI_Choice instead.
                tempType = GetPropertyValueByName("FeedbackSPI_Choice").ToUpper();
                if ((tempType == "0") || (tempType == "FALSE"))
                {
                    swCodeWriter.WriteLine("InitFB(pInfObj := ADR(" + _sElreViaIstanzName + "));");
                }
                else
                {
                    swCodeWriter.WriteLine("InitFB(pInfObj := ADR(" + _sElreViaIstanzName + "), byTlgTyp := " + "IEC870_TLG_TYP_C_RM" + ");");
                }
            }
            else
            {
                // Every remaining type number, including -1, 105 and the commands 47 to 51 and 60
                // to 64, gets the plain call.
                swCodeWriter.WriteLine("InitFB(pInfObj := ADR(" + _sElreViaIstanzName + "));");
            }
        } // GenerateCode_InitCode



        /// <summary>
        /// Writes the cyclic call for this object: an optional preprocessing call, then the
        /// instance call with its address in a comment and the type-specific arguments. Relies on
        /// the names set by GenerateCode_Declaration and GenerateCode_Declaration_PreProcess, and
        /// on receiving the same xUseParameterSet and xUseRetainPara values as
        /// GenerateCode_RetainDeclaration.
        /// </summary>
        public void GenerateCode_PrgCode(StreamWriter swCodeWriter, bool xUseParameterSet, bool xUseRetainPara)
        {
            CProperty cProp, cProp1, cProp2, cProp3;

            // Vorverarbeitung aufrufen
            switch (_nID)
            {
                case 1:
                case 2:
                case 30:
                    // The preprocessing call is written before the instance call, so in the
                    // generated sequence the instance reads the xQ output computed in the same
                    // pass.
                    if (GetPropertyValueByName("SignalPreprocess_Choice") != "0")
                        swCodeWriter.WriteLine(_sElreViaPreProcessName + "(xI := " + GetPropertyValueByName("SPI") + ");");
                    break;

                case 3:
                case 4:
                case 31:
                    // Double points feed DPI1 and DPI2 into the preprocessor inputs xI0 and xI1.
                    if (GetPropertyValueByName("SignalPreprocessDPI_Choice") != "0")
                        swCodeWriter.WriteLine(_sElreViaPreProcessName + "(xI0 := " + GetPropertyValueByName("DPI1") + ", xI1 := " + GetPropertyValueByName("DPI2") + ");");
                    break;
            }

            string strSendGroup = string.Empty;
            // A missing ObjectGroup or the value "255" leaves the trigger text empty; any other
            // value n gives dwGroupToSend.n, a bit access on that word.
            CProperty cPropGroup = GetPropertyByName("ObjectGroup");    // 1. Prüfung für group 
            if (cPropGroup != null)
            {
                if (cPropGroup.gtyValue.sValue != "255")     
                    strSendGroup = "dwGroupToSend." + cPropGroup.gtyValue.sValue;
            }
            


            // allel generellen Parameter holen and Address setzen
            swCodeWriter.Write(_sElreViaIstanzName + "((*");
            // The address bytes are written inside (* *), so they document the call without being
            // arguments, e.g. INFO_005_xyz((*byAdr1 := 112, byAdr2 := 17*).
            cProp1 = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr1");
            if (cProp1 == null)
            {
                cProp1 = new CProperty();
                cProp1.gtyValue.sValue = "0";
            }
            swCodeWriter.Write("byAdr1 := " + cProp1.gtyValue.sValue);
            cProp2 = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr2");
            if (cProp2 == null)
            {
                cProp2 = new CProperty();
                cProp2.gtyValue.sValue = "0";
            }
            if (cProp2.gxVisible) swCodeWriter.Write(", byAdr2 := " + cProp2.gtyValue.sValue);
            cProp3 = this.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr3");
            if (cProp3 == null)
            {
                cProp3 = new CProperty();
                cProp3.gtyValue.sValue = "0";
            }
            if (cProp3.gxVisible) swCodeWriter.Write(", byAdr3 := " + cProp3.gtyValue.sValue);

            // Type 126 closes the call here with no arguments; every other type leaves it open for
            // the argument lines below.
            if (this._nID == 126)
            {
                swCodeWriter.WriteLine("*));");
            }
            else
            {
                swCodeWriter.WriteLine("*)");
            }
                        
            // Each argument line ends with a comma and the last with ");", closing the call opened
            // above. Types with an empty case, and numbers not listed, add no argument lines.
            switch (_nID)
            {

                // Information Object 1 für M_SP_NA_1 , Einzelmeldung
                case 1:    
                case 2:
                case 30:
                    
                    // With preprocessing on, xMeldung takes the preprocessor's xQ output instead
                    // of the raw SPI variable.
                    if (GetPropertyValueByName("SignalPreprocess_Choice") != "0")
                         swCodeWriter.WriteLine("\t\t\t\t\txMeldung := " + _sElreViaPreProcessName + ".xQ,");
                    else  swCodeWriter.WriteLine("\t\t\t\t\txMeldung := " + GetPropertyValueByName("SPI") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuBL := " + GetPropertyValueByName("BL") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuSB := " + GetPropertyValueByName("SB") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuNT := " + GetPropertyValueByName("NT") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuIV := " + GetPropertyValueByName("IV") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txSendTrig := " + strSendGroup + ");");                 
                    break;


                // Information Object 3 für M_DP_NA_1 , Doppelmeldung
                case 3:
                case 4:
                case 31:
                    
                    // Off and on states come from the preprocessor outputs xQ0 and xQ1 when
                    // preprocessing is on, otherwise directly from DPI1 and DPI2.
                    if (GetPropertyValueByName("SignalPreprocessDPI_Choice") != "0")
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\txMeldungOff := " + _sElreViaPreProcessName + ".xQ0,");
                        swCodeWriter.WriteLine("\t\t\t\t\txMeldungOn := " + _sElreViaPreProcessName + ".xQ1,");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\txMeldungOff := " + GetPropertyValueByName("DPI1") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txMeldungOn := " + GetPropertyValueByName("DPI2") + ",");
                    }
                    swCodeWriter.WriteLine("\t\t\t\t\txQuBL := " + GetPropertyValueByName("BL") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuSB := " + GetPropertyValueByName("SB") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuNT := " + GetPropertyValueByName("NT") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuIV := " + GetPropertyValueByName("IV") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txSendTrig := " + strSendGroup + ");");
                    break;


                // Information Object 5 für M_ST_NA_1 , Messwert Typ Kommazahl
                case 5:    
                case 6:
                case 32:
                    
                    // Types 5, 6 and 32 pass VTI together with the overflow bit OV in addition to
                    // the usual quality bits.
                    swCodeWriter.WriteLine("\t\t\t\t\tbyVTI := " + GetPropertyValueByName("VTI") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuOV := " + GetPropertyValueByName("OV") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuBL := " + GetPropertyValueByName("BL") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuSB := " + GetPropertyValueByName("SB") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuNT := " + GetPropertyValueByName("NT") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuIV := " + GetPropertyValueByName("IV") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txSendTrig := " + strSendGroup + ");");
                    break;


                // Information Object 7 für M_BO_NA_1 , Bitmuster
                case 7:    
                case 8: 
                case 33:
                    
                    // Bit string types pass BSI as dwBitmuster, with the same quality bits and
                    // trigger.
                    swCodeWriter.WriteLine("\t\t\t\t\tdwBitmuster := " + GetPropertyValueByName("BSI") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuOV := " + GetPropertyValueByName("OV") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuBL := " + GetPropertyValueByName("BL") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuSB := " + GetPropertyValueByName("SB") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuNT := " + GetPropertyValueByName("NT") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuIV := " + GetPropertyValueByName("IV") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txSendTrig := " + strSendGroup + ");");
                    break;


                // Information Object 9 für M_ME_NA_1 , normalisierter MW, data-set ist optional
                // Information Object 34 für M_ME_TD_1 , normalisierter MW mit Zeitmarke, data-set ist optional
                case 9:     
                case 10:
                case 34:
                    // For the STW_EVDEVEX vendor, measurements are passed as REAL with a
                    // measuring range taken from the offset and divisor properties. That branch
                    // passes no archive pointer and no send trigger.
                    CGlobal.ENUM_VENDOR vendorModeMe = CGlobal.GetVendor();
                    // The vendor is read for each call; only this value selects the REAL branch.
                    if (vendorModeMe == CGlobal.ENUM_VENDOR.STW_EVDEVEX)
                    {
                        // Range values get their decimal comma replaced by a point.
                        swCodeWriter.WriteLine("\t\t\t\t\trMessStart := " + GetPropertyValueByName("NormierungOffset").Replace(",", ".") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\trMessEnde := " + GetPropertyValueByName("NormierungDivisor").Replace(",", ".") + ",");

                        //retain variable
                        if (xUseParameterSet)
                        {
                            swCodeWriter.WriteLine("\t\t\t\t\tpParameterSet := ADR(" + _sElreViaIstanzName.Replace("INFO_", "PSET_") + "),");
                        }

                        swCodeWriter.WriteLine("\t\t\t\t\trAnalogVal := " + GetPropertyValueByName("NVA_REAL") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQuOV := " + GetPropertyValueByName("OV") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQuBL := " + GetPropertyValueByName("BL") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQuSB := " + GetPropertyValueByName("SB") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQuNT := " + GetPropertyValueByName("NT") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQuIV := " + GetPropertyValueByName("IV") + ");");
                    } else
                    {
                        //retain variable
                        if (xUseParameterSet)
                        {
                            // Other vendors pass the integer NVA_INT, the archive pointer from
                            // GenerateCode_Declaration_PreProcess and the send trigger; the
                            // parameter-set pointer is written in both branches under the same
                            // flag.
                            swCodeWriter.WriteLine("\t\t\t\t\tpParameterSet := ADR(" + _sElreViaIstanzName.Replace("INFO_", "PSET_") + "),");
                        }

                        swCodeWriter.WriteLine("\t\t\t\t\tiAnalogVal := " + GetPropertyValueByName("NVA_INT") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQuOV := " + GetPropertyValueByName("OV") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQuBL := " + GetPropertyValueByName("BL") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQuSB := " + GetPropertyValueByName("SB") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQuNT := " + GetPropertyValueByName("NT") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQuIV := " + GetPropertyValueByName("IV") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\tpFbArchivME := " + _sElreViaPreProcessName + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txSendTrig := " + strSendGroup + ");");
                    }                  
                    break;


                // Information Object 11 für normalisierter Messwert mit Standard Generaloffset
                // Information Object 35 für M_ME_TE_1 , normalisierter MW mit Zeitmarke
                case 11:
                case 12:
                case 35:
                    CGlobal.ENUM_VENDOR vendorModeSv = CGlobal.GetVendor();
                    // Same vendor split as types 9, 10 and 34, using the Skalierung pair and
                    // SVA_REAL or SVA.
                    if (vendorModeSv == CGlobal.ENUM_VENDOR.STW_EVDEVEX)
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\trMessStart := " + GetPropertyValueByName("SkalierungOffset").Replace(",", ".") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\trMessEnde := " + GetPropertyValueByName("SkalierungDivisor").Replace(",", ".") + ",");

                        //retain variable
                        if (xUseParameterSet)
                        {
                            swCodeWriter.WriteLine("\t\t\t\t\tpParameterSet := ADR(" + _sElreViaIstanzName.Replace("INFO_", "PSET_") + "),");
                        }

                        swCodeWriter.WriteLine("\t\t\t\t\trAnalogVal := " + GetPropertyValueByName("SVA_REAL") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQuOV := " + GetPropertyValueByName("OV") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQuBL := " + GetPropertyValueByName("BL") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQuSB := " + GetPropertyValueByName("SB") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQuNT := " + GetPropertyValueByName("NT") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQuIV := " + GetPropertyValueByName("IV") + ");");
                    } else
                    {
                        //retain variable
                        if (xUseParameterSet)
                        {
                            swCodeWriter.WriteLine("\t\t\t\t\tpParameterSet := ADR(" + _sElreViaIstanzName.Replace("INFO_", "PSET_") + "),");
                        }

                        swCodeWriter.WriteLine("\t\t\t\t\tiAnalogVal := " + GetPropertyValueByName("SVA") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQuOV := " + GetPropertyValueByName("OV") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQuBL := " + GetPropertyValueByName("BL") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQuSB := " + GetPropertyValueByName("SB") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQuNT := " + GetPropertyValueByName("NT") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQuIV := " + GetPropertyValueByName("IV") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\tpFbArchivME := " + _sElreViaPreProcessName + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txSendTrig := " + strSendGroup + ");");
                    }                    
                    break;


                // Information Object 13 für M_ME_NC_1, MW Kommazahl
                case 13:
                case 14:
                case 36:

                    //retain variable
                    if (xUseParameterSet)
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\tpParameterSet := ADR(" + _sElreViaIstanzName.Replace("INFO_", "PSET_") + "),");
                    }

                    // Float measurements have no vendor split; they always pass IEE754 as
                    // rAnalogVal plus the archive pointer.
                    swCodeWriter.WriteLine("\t\t\t\t\trAnalogVal := " + GetPropertyValueByName("IEE754") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuOV := " + GetPropertyValueByName("OV") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuBL := " + GetPropertyValueByName("BL") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuSB := " + GetPropertyValueByName("SB") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuNT := " + GetPropertyValueByName("NT") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txQuIV := " + GetPropertyValueByName("IV") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\tpFbArchivME := " + _sElreViaPreProcessName + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txSendTrig := " + strSendGroup + ");");
                    break;


                // Information Object 15 für M_IT_NA_1 , Typ Zähler
                case 15:
                case 16:
                case 37:

                    // ZSBA, ZSBAT - wird über nächste 2 Parameter entschieden
                    cProp = this.Properties.Find(x => x.gtyXMLSave.sName == "CounterInterval");
                    // Send interval: the configured value when visible, 0 when hidden, and no line
                    // at all when the property does not exist.
                    if (cProp != null)
                    {
                        if (cProp.gxVisible) swCodeWriter.WriteLine("\t\t\t\t\tbySendIntervall := " + GetPropertyValueByName("CounterInterval") + ",");
                        else swCodeWriter.WriteLine("\t\t\t\t\tbySendIntervall := 0,");
                    }

                    // CounterTyp "0" passes BCR, "1" adds CounterTyp_Down as decrement input, "2"
                    // points to an external counter variable with its SIZEOF; any other value
                    // writes no counter source.
                    if (GetPropertyValueByName("CounterTyp") == "0")
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\txZW := " + GetPropertyValueByName("BCR") + ",");
                    }
                    else if (GetPropertyValueByName("CounterTyp") == "1")
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\txZW := " + GetPropertyValueByName("BCR") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txZWDec := " + GetPropertyValueByName("CounterTyp_Down") + ",");
                    }
                    else if (GetPropertyValueByName("CounterTyp") == "2")
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\tpZWExtern := ADR(" + GetPropertyValueByName("CounterTyp_Value") + "),");
                        swCodeWriter.WriteLine("\t\t\t\t\tiZWExternSize := SIZEOF(" + GetPropertyValueByName("CounterTyp_Value") + "),");
                    }
                    swCodeWriter.WriteLine("\t\t\t\t\txQuIV := " + GetPropertyValueByName("IV") + ",");
                    // The counter call ends with the archive pointer, ADR(fbArchivIt_nnn) when
                    // archiving is on.
                    swCodeWriter.WriteLine("\t\t\t\t\tpFbArchivIT := " + _sElreViaPreProcessName + ");");
                    break;



                // Information Object 45 für C_SC_NA_1 , Einfachsteuerbefehlsausgabe
                case 45:

                    string tempSPIChoice = GetPropertyValueByName("FeedbackSPI_Choice").ToUpper();

                    if (xUseRetainPara)
                    {
                        // Pointer to the CTRL_ block declared by GenerateCode_RetainDeclaration
                        // under the same flag.
                        swCodeWriter.WriteLine("\t\t\t\t\tpCtrlData := ADR(" + _sElreViaIstanzName.Replace("INFO_", "CTRL_") + "),");
                    }

                    if ((tempSPIChoice == "0") || (tempSPIChoice == "FALSE"))
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\txLock := " + GetPropertyValueByName("FeedbackSPI_Lock") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txLocal := " + GetPropertyValueByName("FeedbackSPI_LocalRemote") + ",");            // Wenn Rückmeldung für den Befehl nicht verwendet, RM nicht!!!
                        // In the generated call, => binds an output of the block to the named
                        // variable, while := passes an input.
                        swCodeWriter.WriteLine("\t\t\t\t\txBefehl => " + GetPropertyValueByName("SCS") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txNewVal => " + GetPropertyValueByName("NewValue") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\tbyClientOriginatorAddr => " + GetPropertyValueByName("HrkAdrClient") + ");");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\txLock := " + GetPropertyValueByName("FeedbackSPI_Lock") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txLocal := " + GetPropertyValueByName("FeedbackSPI_LocalRemote") + ",");
                        // With feedback on, the feedback input xSPI is added; the outputs stay the
                        // same as without feedback.
                        swCodeWriter.WriteLine("\t\t\t\t\txSPI := " + GetPropertyValueByName("FeedbackSPI") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txBefehl => " + GetPropertyValueByName("SCS") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txNewVal => " + GetPropertyValueByName("NewValue") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\tbyClientOriginatorAddr => " + GetPropertyValueByName("HrkAdrClient") + ");");
                    }
                    break;


                // Information Object 46 für C_DC_NA_1 , Doppelsteuerbefehlsausgabe
                case 46:

                    string tempDPIChoice = GetPropertyValueByName("Feedback_Choice").ToUpper();

                    if (xUseRetainPara)
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\tpCtrlData := ADR(" + _sElreViaIstanzName.Replace("INFO_", "CTRL_") + "),");
                    }

                    if ((tempDPIChoice == "0") || (tempDPIChoice == "FALSE"))
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\txLock := " + GetPropertyValueByName("FeedbackLock") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txLocal := " + GetPropertyValueByName("FeedbackLocalRemote") + ",");         // Wenn Rückmeldung für den Befehl nicht verwendet, RM nicht!!!
                        swCodeWriter.WriteLine("\t\t\t\t\txOff => " + GetPropertyValueByName("DCS0") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txOn => " + GetPropertyValueByName("DCS1") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txNewVal => " + GetPropertyValueByName("NewValue") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\tbyClientOriginatorAddr => " + GetPropertyValueByName("HrkAdrClient") + ");");
                    }
                    else
                    {
                        // A double command with feedback uses another interface: inputs xI_0 and
                        // xI_1 and outputs xQ_0 and xQ_1 instead of xOff and xOn.
                        swCodeWriter.WriteLine("\t\t\t\t\txI_0 := " + GetPropertyValueByName("FeedbackDPI1") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txI_1 := " + GetPropertyValueByName("FeedbackDPI2") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txLock := " + GetPropertyValueByName("FeedbackLock") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txLocal := " + GetPropertyValueByName("FeedbackLocalRemote") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQ_0 => " + GetPropertyValueByName("DCS0") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQ_1 => " + GetPropertyValueByName("DCS1") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txNewVal => " + GetPropertyValueByName("NewValue") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\tbyClientOriginatorAddr => " + GetPropertyValueByName("HrkAdrClient") + ");");
                    }
                    break;


                // Information Object 47 für C_RC_NA, Schrittsteuerbefehlsausgabe
                case 47:

                    if (xUseRetainPara)
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\tpCtrlData := ADR(" + _sElreViaIstanzName.Replace("INFO_", "CTRL_") + "),");
                    }
                    // Step commands bind the down and up outputs to RCdec and RCinc.
                    swCodeWriter.WriteLine("\t\t\t\t\txLock := " + GetPropertyValueByName("RC_NA_Lock") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txLocal := " + GetPropertyValueByName("RC_NA_LocalRemote") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txRC_Down => " + GetPropertyValueByName("RCdec") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txRC_Up => " + GetPropertyValueByName("RCinc") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txNewVal => " + GetPropertyValueByName("NewValue") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\tbyClientOriginatorAddr => " + GetPropertyValueByName("HrkAdrClient") + ");");
                    break;


                // Information Object 48 für C_SE_NA, Sollwertbefehlsausgabe, normalisiert
                case 48:
                    if (xUseRetainPara)
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\tpCtrlData := ADR(" + _sElreViaIstanzName.Replace("INFO_", "CTRL_") + "),");
                    }
                    swCodeWriter.WriteLine("\t\t\t\t\txLock := " + GetPropertyValueByName("SE_NA_Lock") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txLocal := " + GetPropertyValueByName("SE_NA_LocalRemote") + ",");
                    // Setpoint commands 48 to 50 differ only in property prefix and output:
                    // NVA_INT, SVA or IEE754.
                    swCodeWriter.WriteLine("\t\t\t\t\tiAnalogVal => " + GetPropertyValueByName("NVA_INT") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txNewVal => " + GetPropertyValueByName("NewValue") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\tbyClientOriginatorAddr => " + GetPropertyValueByName("HrkAdrClient") + ");");
                    break;


                // Information Object 49 für C_SE_NB, Sollwertbefehlsausgabe, skaliert
                case 49:
                    if (xUseRetainPara)
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\tpCtrlData := ADR(" + _sElreViaIstanzName.Replace("INFO_", "CTRL_") + "),");
                    }
                    swCodeWriter.WriteLine("\t\t\t\t\txLock := " + GetPropertyValueByName("SE_NB_Lock") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txLocal := " + GetPropertyValueByName("SE_NB_LocalRemote") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\tiAnalogVal => " + GetPropertyValueByName("SVA") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txNewVal => " + GetPropertyValueByName("NewValue") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\tbyClientOriginatorAddr => " + GetPropertyValueByName("HrkAdrClient") + ");");
                    break;


                // Information Object 50 für C_SE_NC, Sollwertbefehlsausgabe
                case 50:
                    if (xUseRetainPara)
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\tpCtrlData := ADR(" + _sElreViaIstanzName.Replace("INFO_", "CTRL_") + "),");
                    }
                    swCodeWriter.WriteLine("\t\t\t\t\txLock := " + GetPropertyValueByName("SE_NC_Lock") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txLocal := " + GetPropertyValueByName("SE_NC_LocalRemote") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\trAnalogVal => " + GetPropertyValueByName("IEE754") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txNewVal => " + GetPropertyValueByName("NewValue") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\tbyClientOriginatorAddr => " + GetPropertyValueByName("HrkAdrClient") + ");");
                    break;


                // Information Object 51 für C_BO_NA, Bitmusterbefehlsausgabe
                case 51:
                    if (xUseRetainPara)
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\tpCtrlData := ADR(" + _sElreViaIstanzName.Replace("INFO_", "CTRL_") + "),");
                    }
                    swCodeWriter.WriteLine("\t\t\t\t\txLock := " + GetPropertyValueByName("BO_NA_Lock") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txLocal := " + GetPropertyValueByName("BO_NA_LocalRemote") + ",");
                    // Bit string commands bind the received pattern to BSI.
                    swCodeWriter.WriteLine("\t\t\t\t\tdwBitmuster => " + GetPropertyValueByName("BSI") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txNewVal => " + GetPropertyValueByName("NewValue") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\tbyClientOriginatorAddr => " + GetPropertyValueByName("HrkAdrClient") + ");");
                    break;


                // Information Object 58 für C_SC_TA_1 , Einfachsteuerbefehlsausgabe mit Zeitstempel
                case 58:

                    // Time-tagged types 58 to 64 repeat the form of the matching untimed command
                    // and add a tTimeStamp output bound to the Timestamp property.
                    string tempSPIChoiceT = GetPropertyValueByName("FeedbackSPI_Choice").ToUpper();
                    
                    if (xUseRetainPara)
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\tpCtrlData := ADR(" + _sElreViaIstanzName.Replace("INFO_", "CTRL_") + "),");
                    }

                    if ((tempSPIChoiceT == "0") || (tempSPIChoiceT == "FALSE"))
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\txLock := " + GetPropertyValueByName("FeedbackSPI_Lock") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txLocal := " + GetPropertyValueByName("FeedbackSPI_LocalRemote") + ",");            // Wenn Rückmeldung für den Befehl nicht verwendet, RM nicht!!!
                        swCodeWriter.WriteLine("\t\t\t\t\txBefehl => " + GetPropertyValueByName("SCS") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txNewVal => " + GetPropertyValueByName("NewValue") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\ttTimeStamp => " + GetPropertyValueByName("Timestamp") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\tbyClientOriginatorAddr => " + GetPropertyValueByName("HrkAdrClient") + ");");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\txLock := " + GetPropertyValueByName("FeedbackSPI_Lock") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txLocal := " + GetPropertyValueByName("FeedbackSPI_LocalRemote") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txSPI := " + GetPropertyValueByName("FeedbackSPI") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txBefehl => " + GetPropertyValueByName("SCS") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txNewVal => " + GetPropertyValueByName("NewValue") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\ttTimeStamp => " + GetPropertyValueByName("Timestamp") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\tbyClientOriginatorAddr => " + GetPropertyValueByName("HrkAdrClient") + ");");
                    }
                    break;


                // Information Object 59 für C_DC_TA_1 , Doppelsteuerbefehlsausgabe mit Zeitstempel
                case 59:

                    string tempDPIChoiceT = GetPropertyValueByName("Feedback_Choice").ToUpper();

                    if (xUseRetainPara)
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\tpCtrlData := ADR(" + _sElreViaIstanzName.Replace("INFO_", "CTRL_") + "),");
                    }

                    if ((tempDPIChoiceT == "0") || (tempDPIChoiceT == "FALSE"))
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\txLock := " + GetPropertyValueByName("FeedbackLock") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txLocal := " + GetPropertyValueByName("FeedbackLocalRemote") + ",");         // Wenn Rückmeldung für den Befehl nicht verwendet, RM nicht!!!
                        swCodeWriter.WriteLine("\t\t\t\t\txOff => " + GetPropertyValueByName("DCS0") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txOn => " + GetPropertyValueByName("DCS1") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txNewVal => " + GetPropertyValueByName("NewValue") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\ttTimeStamp => " + GetPropertyValueByName("Timestamp") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\tbyClientOriginatorAddr => " + GetPropertyValueByName("HrkAdrClient") + ");");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\txI_0 := " + GetPropertyValueByName("FeedbackDPI1") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txI_1 := " + GetPropertyValueByName("FeedbackDPI2") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txLock := " + GetPropertyValueByName("FeedbackLock") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txLocal := " + GetPropertyValueByName("FeedbackLocalRemote") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQ_0 => " + GetPropertyValueByName("DCS0") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txQ_1 => " + GetPropertyValueByName("DCS1") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\txNewVal => " + GetPropertyValueByName("NewValue") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\ttTimeStamp => " + GetPropertyValueByName("Timestamp") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\tbyClientOriginatorAddr => " + GetPropertyValueByName("HrkAdrClient") + ");");
                    }
                    break;

                // Information Object 60 für C_RC_TA_1, Schrittsteuerbefehlsausgabe
                case 60:

                    if (xUseRetainPara)
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\tpCtrlData := ADR(" + _sElreViaIstanzName.Replace("INFO_", "CTRL_") + "),");
                    }
                    // Type 60 reads the RC_NA_ lock and local properties, the same names as type
                    // 47.
                    swCodeWriter.WriteLine("\t\t\t\t\txLock := " + GetPropertyValueByName("RC_NA_Lock") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txLocal := " + GetPropertyValueByName("RC_NA_LocalRemote") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txRC_Down => " + GetPropertyValueByName("RCdec") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txRC_Up => " + GetPropertyValueByName("RCinc") + ",");
                    
                    swCodeWriter.WriteLine("\t\t\t\t\txNewVal => " + GetPropertyValueByName("NewValue") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\ttTimeStamp => " + GetPropertyValueByName("Timestamp") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\tbyClientOriginatorAddr => " + GetPropertyValueByName("HrkAdrClient") + ");");
                    break;


                // Information Object 61 für C_SE_TA, Sollwertbefehlsausgabe, normalisiert mit Zeitstempel
                case 61:
                    if (xUseRetainPara)
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\tpCtrlData := ADR(" + _sElreViaIstanzName.Replace("INFO_", "CTRL_") + "),");
                    }
                    // Type 61 also passes NormierungOffset and NormierungDivisor on every call, as
                    // diNormOffset and diNormFaktor.
                    swCodeWriter.WriteLine("\t\t\t\t\tdiNormOffset := " + GetPropertyValueByName("NormierungOffset") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\tdiNormFaktor := " + GetPropertyValueByName("NormierungDivisor") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txLock := " + GetPropertyValueByName("SE_NA_Lock") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txLocal := " + GetPropertyValueByName("SE_NA_LocalRemote") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\tiAnalogVal => " + GetPropertyValueByName("NVA_INT") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txNewVal => " + GetPropertyValueByName("NewValue") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\ttTimeStamp => " + GetPropertyValueByName("Timestamp") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\tbyClientOriginatorAddr => " + GetPropertyValueByName("HrkAdrClient") + ");");
                    break;


                // Information Object 62 für C_SE_TB, Sollwertbefehlsausgabe, skaliert mit Zeitstempel
                case 62:
                    if (xUseRetainPara)
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\tpCtrlData := ADR(" + _sElreViaIstanzName.Replace("INFO_", "CTRL_") + "),");
                    }
                    // Type 62 passes the Skalierung pair as diSkalOffset and diSkalFaktor.
                    swCodeWriter.WriteLine("\t\t\t\t\tdiSkalOffset := " + GetPropertyValueByName("SkalierungOffset") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\tdiSkalFaktor := " + GetPropertyValueByName("SkalierungDivisor") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txLock := " + GetPropertyValueByName("SE_NB_Lock") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txLocal := " + GetPropertyValueByName("SE_NB_LocalRemote") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\tiAnalogVal => " + GetPropertyValueByName("SVA") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txNewVal => " + GetPropertyValueByName("NewValue") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\ttTimeStamp => " + GetPropertyValueByName("Timestamp") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\tbyClientOriginatorAddr => " + GetPropertyValueByName("HrkAdrClient") + ");");
                    break;

                // Information Object 63 für C_SE_TC, Sollwertbefehlsausgabe mit Zeitstempel
                case 63:
                    if (xUseRetainPara)
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\tpCtrlData := ADR(" + _sElreViaIstanzName.Replace("INFO_", "CTRL_") + "),");
                    }
                    swCodeWriter.WriteLine("\t\t\t\t\txLock := " + GetPropertyValueByName("SE_NC_Lock") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txLocal := " + GetPropertyValueByName("SE_NC_LocalRemote") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\trAnalogVal => " + GetPropertyValueByName("IEE754") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txNewVal => " + GetPropertyValueByName("NewValue") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\ttTimeStamp => " + GetPropertyValueByName("Timestamp") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\tbyClientOriginatorAddr => " + GetPropertyValueByName("HrkAdrClient") + ");");
                    break;


                // Information Object 64 für C_BO_TA, Bitmusterbefehlsausgabe mit Zeitstempel
                case 64:
                    if (xUseRetainPara)
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\tpCtrlData := ADR(" + _sElreViaIstanzName.Replace("INFO_", "CTRL_") + "),");
                    }
                    swCodeWriter.WriteLine("\t\t\t\t\txLock := " + GetPropertyValueByName("BO_NA_Lock") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txLocal := " + GetPropertyValueByName("BO_NA_LocalRemote") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\tdwBitmuster => " + GetPropertyValueByName("BSI") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\txNewVal => " + GetPropertyValueByName("NewValue") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\ttTimeStamp => " + GetPropertyValueByName("Timestamp") + ",");
                    swCodeWriter.WriteLine("\t\t\t\t\tbyClientOriginatorAddr => " + GetPropertyValueByName("HrkAdrClient") + ");");
                    break;


                // Information Object 105 für F_RP_NA_1, Prozess-Reset
                case 105:
                    // Type 105 writes pInputAdr and pReciveData with no value; only byProzessReset
                    // is bound, to QRP.
                    swCodeWriter.WriteLine("\t\t\t\t\tpInputAdr:= ,");
                    swCodeWriter.WriteLine("\t\t\t\t\tpReciveData => ,");
                    swCodeWriter.WriteLine("\t\t\t\t\tbyProzessReset => " + GetPropertyValueByName("QRP") + ");");
                    break;


                // Nicht genormtes Object
                case -1:
                    // Type -1 adds the message pointer only when PrivatePointer is non-empty;
                    // PrivateCAdr is always passed as byInfoObjNr.
                    if (GetPropertyValueByName("PrivatePointer") != "")
                    {
                        swCodeWriter.WriteLine("\t\t\t\t\tpxNewMsg := ADR(" + GetPropertyValueByName("PrivatePointer") + "),");
                    }
                    swCodeWriter.WriteLine("\t\t\t\t\tbyInfoObjNr := " + GetPropertyValueByName("PrivateCAdr") + ");");
                    break;


                // Nicht verwendetes Object
                case 0:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 28:
                case 29:
                case 38:
                case 39:
                case 40:
                case 41:
                case 42:
                case 43:
                case 44:
                case 52:
                case 53:
                case 54:
                case 55:
                case 56:
                case 57:
                    break;

            }

            // A blank line separates the calls of consecutive objects.
            swCodeWriter.WriteLine("");

        } // GenerateCode_PrgCode


        /// <summary>
        /// Declares the alarm-call data type for this object, named by _sElreViaAlarmCallTypeName.
        /// Counters and other types get none.
        /// </summary>
        public void GenerateCode_Declaration_AlarmCall(StreamWriter swCodeWriter)
        {
            // (* AlarmCall Einfachmeldung*) 
            // ALARMCALL_MME_001_MEAS01		: tyIEC870_AlarmCallDataSP;

            switch (_nID)
            {
                // Information Object 1 für M_SP_NA_1 , Einzelmeldung
                case 1:
                case 2:
                case 30:                        
                    // The variable name was set by GenerateCode_Declaration, e.g. tyAlarmCall_005;
                    // its data type follows the type group: SP, DP, ST, BO or ME.
                    swCodeWriter.WriteLine(C_TAB + _sElreViaAlarmCallTypeName + C_TAB + C_TAB + C_TAB + ": tyIEC870_AlarmCallDataSP;");
                    break;
                
                // Information Object 3 für M_DP_NA_1 , Doppelmeldung
                case 3:
                case 4:
                case 31: 
                    swCodeWriter.WriteLine(C_TAB + _sElreViaAlarmCallTypeName + C_TAB + C_TAB + C_TAB + ": tyIEC870_AlarmCallDataDP;");
                    break;
                
                // Information Object 5 für M_ST_NA_1 , Messwert Typ Kommazahl
                case 5:
                case 6:
                case 32:
                    swCodeWriter.WriteLine(C_TAB + _sElreViaAlarmCallTypeName + C_TAB + C_TAB + C_TAB + ": tyIEC870_AlarmCallDataST;");
                    break;
                
                // Information Object 7 für M_BO_NA_1 , Bitmuster
                case 7:
                case 8:
                case 33: 
                    swCodeWriter.WriteLine(C_TAB + _sElreViaAlarmCallTypeName + C_TAB + C_TAB + C_TAB + ": tyIEC870_AlarmCallDataBO;");
                    break;
                
                // Information Object 9 für M_ME_NA_1 , normalisierter MW, data-set ist optional
                // Information Object 34 für M_ME_TD_1 , normalisierter MW mit Zeitmarke, data-set ist optional
                case 9:     
                case 10:
                case 34:
                
                // Information Object 11 für M_ME_NB_1 , normalisierter MW mit Standard Generaloffset
                // Information Object 35 für M_ME_TE_1 , normalisierter MW mit Zeitmarke
                case 11:
                case 12:
                case 35:
                
                // Information Object 13 für M_ME_NC_1, MW Kommazahl
                case 13:
                case 14:
                case 36:
                    // All measurement groups, integer and float, reach this line through the
                    // fall-through cases above and share the ME data type.
                    swCodeWriter.WriteLine(C_TAB + _sElreViaAlarmCallTypeName + C_TAB + C_TAB + C_TAB + ": tyIEC870_AlarmCallDataME;");
                    break;

                // Information Object 15 für M_IT_NA_1 , Typ Zähler
                case 15:
                case 16:
                case 37:
                    // GenerateCode_InitCode_AlarmCall writes no call for counters either, so no
                    // alarm-call variable is needed for them.
                    break;
                
                default:
                    break;
            }
            
        } // GenerateCode_Declaration_AlarmCall


        /// <summary>
        /// Writes an alarm-call event call for each monitoring object whose alarm mode is not "0".
        /// Each call is ORed into xAlarmCall, so in the generated code xAlarmCall is TRUE after the
        /// sequence if any call returned TRUE. Reads the instance's DataInf and the variable
        /// declared by GenerateCode_Declaration_AlarmCall.
        /// </summary>
        public void GenerateCode_InitCode_AlarmCall(StreamWriter swCodeWriter)
        {
            
            //IF 	INFO_MME_001_MEAS01.xMeldung = FALSE AND INFO_MME_001_MEAS01.xUpdate = TRUE AND
            //       ALARMCALL_MME_001_MEAS01.byCallState = 0 THEN(* IF an AlarmCall was not alive *) 	

            switch (_nID)
            {

                // Information Object 1 für M_SP_NA_1 , Einzelmeldung
                case 1:
                    case 2:
                    case 30:
                    // Mode "0" means no alarm call for this object; any other value is passed as
                    // byMode.
                    if (GetPropertyValueByName("AlarmModem_SPI") != "0") {
                        swCodeWriter.WriteLine("xAlarmCall := xAlarmCall OR IEC870_AlarmCallEventSP(byMode := " + GetPropertyValueByName("AlarmModem_SPI") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\t\t\t\tDataInf := " + _sElreViaIstanzName + ".DataInf,");
                        swCodeWriter.WriteLine("\t\t\t\t\t\t\t\ttyData := " + _sElreViaAlarmCallTypeName + ");");
                        swCodeWriter.WriteLine("");
                    }
                    break;

                // Information Object 3 für M_DP_NA_1 , Doppelmeldung
                case 3:
                    case 4:
                    case 31:
                    // Double points use AlarmModem_DPI and the DP event function.
                    if (GetPropertyValueByName("AlarmModem_DPI") != "0") {
                        swCodeWriter.WriteLine("xAlarmCall := xAlarmCall OR IEC870_AlarmCallEventDP(byMode := " + GetPropertyValueByName("AlarmModem_DPI") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\t\t\t\tDataInf := " + _sElreViaIstanzName + ".DataInf,");
                        swCodeWriter.WriteLine("\t\t\t\t\t\t\t\ttyData := " + _sElreViaAlarmCallTypeName + ");");
                        swCodeWriter.WriteLine("");
                    }
                    break;

                // Information Object 5 für M_ST_NA_1 , Messwert Typ Kommazahl
                case 5:
                    case 6:
                    case 32:
                    // Types 5, 6 and 32 use AlarmModem_VTI and the ST event function.
                    if (GetPropertyValueByName("AlarmModem_VTI") != "0") {
                        swCodeWriter.WriteLine("xAlarmCall := xAlarmCall OR IEC870_AlarmCallEventST(byMode := " + GetPropertyValueByName("AlarmModem_VTI") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\t\t\t\tDataInf := " + _sElreViaIstanzName + ".DataInf,");
                        swCodeWriter.WriteLine("\t\t\t\t\t\t\t\ttyData := " + _sElreViaAlarmCallTypeName + ");");
                        swCodeWriter.WriteLine("");
                    }
                    break;

                // Information Object 7 für M_BO_NA_1 , Bitmuster
                case 7:
                    case 8:
                    case 33:

                    // Bit strings use AlarmModem_BSI and the BO event function.
                    if (GetPropertyValueByName("AlarmModem_BSI") != "0") {
                        swCodeWriter.WriteLine("xAlarmCall := xAlarmCall OR IEC870_AlarmCallEventBO(byMode := " + GetPropertyValueByName("AlarmModem_BSI") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\t\t\t\tDataInf := " + _sElreViaIstanzName + ".DataInf,");
                        swCodeWriter.WriteLine("\t\t\t\t\t\t\t\ttyData := " + _sElreViaAlarmCallTypeName + ");");
                        swCodeWriter.WriteLine("");
                    }
                    break;

                // Information Object 9 für M_ME_NA_1 , normalisierter MW, data-set ist optional
                // Information Object 34 für M_ME_TD_1 , normalisierter MW mit Zeitmarke, data-set ist optional
                case 9:     
                case 10:
                case 34:

                    if (GetPropertyValueByName("AlarmModem_NVA") != "0") {
                        swCodeWriter.WriteLine("xAlarmCall := xAlarmCall OR IEC870_AlarmCallEventMEi(byMode := " + GetPropertyValueByName("AlarmModem_NVA") + ",");
                        // Integer measurements add the limits iMin and iMax from their Min and Max
                        // properties.
                        swCodeWriter.WriteLine("\t\t\t\t\t\t\t\tiMin := " + GetPropertyValueByName("AlarmModem_Min_NVA") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\t\t\t\tiMax := " + GetPropertyValueByName("AlarmModem_Max_NVA") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\t\t\t\tDataInf := " + _sElreViaIstanzName + ".DataInf,");
                        swCodeWriter.WriteLine("\t\t\t\t\t\t\t\ttyData := " + _sElreViaAlarmCallTypeName + ");");
                        swCodeWriter.WriteLine("");
                    }
                    break;

                // Information Object 11 für M_ME_NB_1 , normalisierter MW mit Standard Generaloffset
                // Information Object 35 für M_ME_TE_1 , normalisierter MW mit Zeitmarke
                case 11:
                case 12:
                case 35:

                    if (GetPropertyValueByName("AlarmModem_SVA") != "0") {
                        // Scaled measurements call the same integer event function as types 9, 10
                        // and 34, with the SVA limits.
                        swCodeWriter.WriteLine("xAlarmCall := xAlarmCall OR IEC870_AlarmCallEventMEi(byMode := " + GetPropertyValueByName("AlarmModem_SVA") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\t\t\t\tiMin := " + GetPropertyValueByName("AlarmModem_Min_SVA") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\t\t\t\tiMax := " + GetPropertyValueByName("AlarmModem_Max_SVA") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\t\t\t\tDataInf := " + _sElreViaIstanzName + ".DataInf,");
                        swCodeWriter.WriteLine("\t\t\t\t\t\t\t\ttyData := " + _sElreViaAlarmCallTypeName + ");");
                        swCodeWriter.WriteLine("");
                    }
                    break;

                // Information Object 13 für M_ME_NC_1, MW Kommazahl
                case 13:
                    case 14:
                    case 36:
                    
                    if (GetPropertyValueByName("AlarmModem_FVA") != "0") {
                        // Float limits get their decimal comma replaced by a point and are passed
                        // as rMin and rMax.
                        swCodeWriter.WriteLine("xAlarmCall := xAlarmCall OR IEC870_AlarmCallEventMEr(byMode := " + GetPropertyValueByName("AlarmModem_FVA") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\t\t\t\trMin := " + GetPropertyValueByName("AlarmModem_Min_FVA").Replace(",", ".") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\t\t\t\trMax := " + GetPropertyValueByName("AlarmModem_Max_FVA").Replace(",", ".") + ",");
                        swCodeWriter.WriteLine("\t\t\t\t\t\t\t\tDataInf := " + _sElreViaIstanzName + ".DataInf,");
                        swCodeWriter.WriteLine("\t\t\t\t\t\t\t\ttyData := " + _sElreViaAlarmCallTypeName + ");");
                        swCodeWriter.WriteLine("");
                    }
                    break;

                // Information Object 15 für M_IT_NA_1 , Typ Zähler
                case 15:
                    case 16:
                    case 37:
                    // Counters write no alarm call.
                    break;

                default:
                    break;
            }

        } // GenerateCode_InitCode_AlarmCall 

    }   // class CObjectServer : CTreeBase

    
} // namespace IEC60870_Konfigurator.IEC60870
