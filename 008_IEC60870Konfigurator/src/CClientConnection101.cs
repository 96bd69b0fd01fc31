/*
 * Models one client connection of the 101 kind as a tree node whose properties come from the
 * global property model and partly follow its owner node. The constructor wires change handlers to
 * the owner's address-length, symmetry and interval properties and to this node's own ASDU and
 * link address fields. Edits then refresh visibility, copy interval values across, or rebuild the
 * node title. An address typed with a leading '#' is split into low and high byte fields, and
 * SetNameWithASDU shows both addresses in the title. The GenerateCode methods write Structured
 * Text-style source for this connection and hand each child CObjectClient its part of the
 * declaration, init and program sections.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace IEC60870_Konfigurator
{
namespace IEC60870
{
internal class CClientConnection101 : CTreeBase
{
private const string C_TAB = "\t";
            
                
/// <summary>
/// Owner node, kept so SetNameWithASDU can read AdrASDULen and AdrLinkLen; it stays null after the
/// parameterless constructor, and then the title is never rebuilt.
/// </summary>
private ITreeNode _iOwner;

/* Contructors **************************************************************/
/*::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::*/

/* public:                                                                    */
/* ========                                                                   */
public CClientConnection101() 
    {
    // The parameterless form sets only the display text and node name: no properties are loaded
    // and no handlers are attached.
    this.Text = "ClientConnection101";
    this.sNodeName = "ClientConnection101";
    } 

public CClientConnection101(string sName, object oOwner) 
    {
    // Properties must be loaded first, because SetNameWithASDU and every Find on this.Properties
    // below read them.
    this.Properties = CGlobal.cPropertyModel.GetMyProperties(this.GetType().Name, sName);
    // The owner must be stored before SetNameWithASDU runs, since that method returns at once
    // while _iOwner is null.
    _iOwner = (ITreeNode)oOwner;
    this.SetNameWithASDU();
    this.sNodeName = sName;
    this.ImageIndex = 1;
    // Every subscription is made only when an owner is given, including those on this node's own
    // address fields.
    if (oOwner != null)
        {
        ITreeNode cNode = (ITreeNode)oOwner;
        // The owner's link and ASDU address lengths each get two handlers: one refreshes property
        // visibility, the other rebuilds the title, because both byte counts shape it.
        CProperty cProp = cNode.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "AdrLinkLen"); });
        if (cProp != null)
            {
            cProp.PropertyChangedEvent += new CProperty.SenderHandler(Event_PropertyChanged);
            cProp.PropertyChangedEvent += new CProperty.SenderHandler(Event_ASDU_Changed);
            CheckPropertyForInvisible(cProp);
            }
        cProp = cNode.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "AdrASDULen"); });
        if (cProp != null)
            {
            cProp.PropertyChangedEvent += new CProperty.SenderHandler(Event_PropertyChanged);
            cProp.PropertyChangedEvent += new CProperty.SenderHandler(Event_ASDU_Changed);
            CheckPropertyForInvisible(cProp);
            }
        // AdrHrkLen only affects visibility, so it gets no title handler.
        cProp = cNode.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "AdrHrkLen"); });
        if (cProp != null)
            {
            cProp.PropertyChangedEvent += new CProperty.SenderHandler(Event_PropertyChanged);
            CheckPropertyForInvisible(cProp);
            }
        // Interval values are copied from the owner right away and again on every later change, so
        // this node's property of the same name stays in step.
        cProp = cNode.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "IntervalClockSync"); });
        if (cProp != null)
            {
            cProp.PropertyChangedEvent += new CProperty.SenderHandler(Event_IntervalChanged);
            CheckInterval(cProp);
            }
        cProp = cNode.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "IntervalCntCheck"); });
        if (cProp != null)
            {
            cProp.PropertyChangedEvent += new CProperty.SenderHandler(Event_IntervalChanged);
            CheckInterval(cProp);
            }
        cProp = cNode.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "Symetry"); });
        if (cProp != null)
            {
            cProp.PropertyChangedEvent += new CProperty.SenderHandler(Event_PropertyChanged);
            CheckPropertyForInvisible(cProp);
            }
        // Changes to this node's own address fields rebuild the title; only ASDUAdr1 and LinkAdr1
        // can also trigger the '#' split in Event_ASDU_Changed.
        cProp = this.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "ASDUAdr1"); });
        if (cProp != null)
            cProp.PropertyChangedEvent += new CProperty.SenderHandler(Event_ASDU_Changed);
        cProp = this.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "ASDUAdr2"); });
        if (cProp != null)
            cProp.PropertyChangedEvent += new CProperty.SenderHandler(Event_ASDU_Changed);
        cProp = this.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "LinkAdr1"); });
        if (cProp != null)
            cProp.PropertyChangedEvent += new CProperty.SenderHandler(Event_ASDU_Changed);
        cProp = this.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "LinkAdr2"); });
        if (cProp != null)
            cProp.PropertyChangedEvent += new CProperty.SenderHandler(Event_ASDU_Changed);
        // CounterQueryMode drives visibility here and also decides whether GenerateCode_PrgCode
        // writes byCI_Mode.
        cProp = this.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "CounterQueryMode"); });
        if (cProp != null)
            {
            cProp.PropertyChangedEvent += new CProperty.SenderHandler(Event_PropertyChanged);
            CheckPropertyForInvisible(cProp);
            }
        }
    } 
/*::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::*/
/* Contructors **************************************************************/

#region ASDU 01/02 Konwertierung
/*::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::*/

/* private:                                                                   */
/* =========                                                                  */
private void Event_ASDU_Changed(object sender, EventArgs e, CProperty cRaiseProperty)
    {
    int nAdrLen = 2;
    int nAdrLink = 2;
    CProperty pObj;

    /******* ASDU Adress **************************************************/
    if ((cRaiseProperty.gtyXMLSave.sName == "ASDUAdr1") && (cRaiseProperty.gtyValue.sValue[0] == '#'))
        { // Hex Wert
        cRaiseProperty.gtyValue.sValue = cRaiseProperty.gtyValue.sValue.Remove(0, 1);
        CProperty cPropADR2 = this.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "ASDUAdr2"); });
        // A hidden ASDUAdr2 means a one-byte ASDU address, so the combined value is capped at 255.
        if (cPropADR2.gxVisible == false)
            nAdrLen = 1;
        else
            nAdrLen = 2;
        uint uADR = 0;
        try
            {
            uADR = Convert.ToUInt32(cRaiseProperty.gtyValue.sValue);
            }
        catch (Exception )
            {
            // Text that cannot be parsed falls back to 65535, which the one-byte case then lowers
            // to 255.
            uADR = 65535;
            }
        if ((nAdrLen == 1) && (uADR > 255))
            uADR = 255;
        else
            {
            if ((nAdrLen == 2) && (uADR > 65535))
                uADR = 65535;
            }
        // Example: '#300' gives 300 = 0x012C, so ASDUAdr2 becomes '1' and ASDUAdr1 becomes '44'.
        // With one byte, 300 is first capped to 255, giving '0' and '255'.
        uint hADR = ((uADR & 0xFF00) >> 8);
        cPropADR2.gtyValue.sValue = hADR.ToString();
        // gWindowsFormRef is cast to TextBox, so these fields must be bound to TextBoxes when this
        // runs.
        cRaiseProperty.gtyValue.sValue = ((uADR & 0x00FF)).ToString();

        ((TextBox)(cRaiseProperty.gWindowsFormRef)).Text = cRaiseProperty.gtyValue.sValue;
        // The high-byte TextBox is refreshed only when the field is shown; in the one-byte case
        // its stored value is still set, to 0.
        if (nAdrLen >= 2)
            ((TextBox)(cPropADR2.gWindowsFormRef)).Text = cPropADR2.gtyValue.sValue;
        }
    /******* Link Adress **************************************************/
    if (((cRaiseProperty.gtyXMLSave.sName == "LinkAdr1") && (cRaiseProperty.gtyValue.sValue[0] == '#')))
        { // Hex
        // The link address gets the same split, and LinkAdr2's visibility chooses between one and
        // two bytes.
        cRaiseProperty.gtyValue.sValue = cRaiseProperty.gtyValue.sValue.Remove(0, 1);
        pObj = this.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "LinkAdr2"); });
        if (pObj.gxVisible == false)
            nAdrLink = 1;
        else
            nAdrLink = 2;
        uint uADR = 0;
        try
            {
            uADR = Convert.ToUInt32(cRaiseProperty.gtyValue.sValue);
            }
        catch (Exception )
            {
            uADR = 65535;
            }
        if ((nAdrLink == 1) && (uADR > 255))
            uADR = 255;
        else
            {
            if ((nAdrLink == 2) && (uADR > 65535))
                uADR = 65535;
            }
        uint hADR = ((uADR & 0xFF00) >> 8);
        pObj.gtyValue.sValue = hADR.ToString();
        cRaiseProperty.gtyValue.sValue = ((uADR & 0x00FF)).ToString();

        ((TextBox)(cRaiseProperty.gWindowsFormRef)).Text = cRaiseProperty.gtyValue.sValue;
        if (nAdrLink >= 2)
            ((TextBox)(pObj.gWindowsFormRef)).Text = pObj.gtyValue.sValue;
        }
    // The title is rebuilt whichever property raised the event.
    this.SetNameWithASDU();
    }

private void SetNameWithASDU()
    {
    // Index 0 holds the low byte from the first field, index 1 the high byte from the second.
    byte[] arrayASDU = new byte[2];
    byte[] arrayLINK = new byte[2];
    ushort   val1 = 0;
    ushort   val2 = 0;
    // These defaults apply when the owner lacks the length property: a two-byte ASDU address and
    // no link part in the title.
    string  sAdrASDU = "2";
    string  sAdrLink = "0";

    // Without an owner the title is left unchanged.
    if (this._iOwner == null)
        return;

    CProperty pProp = this._iOwner.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "AdrASDULen"); });
    if (pProp != null)
        sAdrASDU = pProp.gtyValue.sValue;
    pProp = this._iOwner.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "AdrLinkLen"); });
    if (pProp != null)
        sAdrLink = pProp.gtyValue.sValue;

    CProperty cProp = this.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "ASDUAdr1"); });
    if (cProp != null)
        arrayASDU[0] = Convert.ToByte(CheckHexValue(cProp.gtyValue.sValue));

    CProperty cProp2 = this.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "ASDUAdr2"); });
    if (cProp2 != null)
        {
        arrayASDU[1] = Convert.ToByte(CheckHexValue(cProp2.gtyValue.sValue));
        // With a one-byte ASDU address the high byte is ignored, even if ASDUAdr2 holds a value.
        if (sAdrASDU == "1")
            arrayASDU[1] = 0;
        }

    CProperty cProp3 = this.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "LinkAdr1"); });
    if (cProp3 != null)
        arrayLINK[0] = Convert.ToByte(CheckHexValue(cProp3.gtyValue.sValue));

    CProperty cProp4 = this.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "LinkAdr2"); });
    if (cProp4 != null)
        {
        arrayLINK[1] = Convert.ToByte(CheckHexValue(cProp4.gtyValue.sValue));
        if (sAdrLink == "1")
            arrayLINK[1] = 0;
        }

    // BitConverter follows the machine's byte order. On little-endian machines this gives low +
    // 256 * high, so bytes 44 and 1 give 300.
    val1 = BitConverter.ToUInt16(arrayASDU, 0);
    val2 = BitConverter.ToUInt16(arrayLINK, 0);

    // Example with a two-byte ASDU and a one-byte link: ASDUAdr1 44, ASDUAdr2 1 and LinkAdr1 5
    // give 'ClientConnection101 A(001.044 = 300) L(005 = 5)'.
    if (sAdrASDU == "1")
        this.Text = "ClientConnection101 A(" + this.GetNumString(arrayASDU[0].ToString()) + " = " + val1.ToString() + ")";
    else
        this.Text = "ClientConnection101 A(" + this.GetNumString(arrayASDU[1].ToString()) + "." + this.GetNumString(arrayASDU[0].ToString()) + " = " + val1.ToString() + ")";

    // A link length other than '1' or '2', such as the default '0', leaves the link part out.
    if (sAdrLink == "1")
        this.Text += " L(" + this.GetNumString(arrayLINK[0].ToString()) + " = " + val2.ToString() + ")";
    else
        {
        if (sAdrLink == "2")
            this.Text += " L(" + this.GetNumString(arrayLINK[1].ToString()) + "." + this.GetNumString(arrayLINK[0].ToString()) + " = " + val2.ToString() + ")";
        }
    }

/// <summary>
/// Left-pads to three characters, so '5' becomes '005' and '44' becomes '044'. Longer strings pass
/// through, and that covers every byte value.
/// </summary>
private string GetNumString(string sVal)
    {
    string sRet = "";

    if (sVal.Length == 1)
        sRet = "00" + sVal;
    else 
        {
        if (sVal.Length == 2)
            sRet = "0" + sVal;
        else 
            sRet = sVal;
        }
    return sRet;
    }

/// <summary>
/// Accepts decimal text, or '16#' followed by hex digits, and returns decimal text: '16#2C' gives
/// '44'. A parse failure gives '0'. A bare '16#' or any other text is returned unchanged for
/// Convert.ToByte to handle.
/// </summary>
private string CheckHexValue(string sValue)
    {
    string sRet;

    try
        {
            if ((sValue.Length > 3) && (sValue.Substring(0, 3) == "16#"))
                { // HEX
                sValue = sValue.Substring(3, sValue.Length - 3);
                sValue = Convert.ToInt64(sValue, 16).ToString();
                }
            sRet = sValue;
        }
    catch (Exception)
        {
        sRet = sValue = "0";
        }
    return sRet;
    }
/*::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::*/
#endregion

#region Clock Sync Interval
/*::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::*/

/* private:                                                                   */
/* =========                                                                  */
private void Event_IntervalChanged(object sender, EventArgs e, CProperty cRaiseProperty) 
    {
    // Raised by the owner's interval properties; CheckInterval uses the shared name to find the
    // matching property here.
    this.CheckInterval(cRaiseProperty);
    }

private void CheckInterval(CProperty cRaiseProperty)
    {
    CProperty oPropThis;

    // Matching is by name, so this works for any owner property whose name also exists on this
    // node; if there is no match, nothing happens.
    oPropThis = this.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == cRaiseProperty.gtyXMLSave.sName); });
    if (oPropThis != null)
        oPropThis.gtyValue.sValue = cRaiseProperty.gtyValue.sValue; 
    }
/*::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::*/
#endregion

#region Generate Code
/*::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::*/

/* public:                                                                    */
/* ========                                                                   */
public void GenerateCode_Declaration(StreamWriter swCodeWriter, int nServerConIx) 
    {
    // Child objects are numbered from 1 in tree order, and each child's declaration receives its
    // number.
    int nObjNr = 1;

    swCodeWriter.WriteLine("");
    swCodeWriter.WriteLine(C_TAB + "(* Init Information-object function-block's for Client Connection: " + nServerConIx.ToString() + " *)");
    // The cast requires every child node to be a CObjectClient; any other node type throws
    // InvalidCastException.
    foreach (CObjectClient cNode in this.Nodes)
        {
        cNode.GenerateCode_Declaration(swCodeWriter, nServerConIx, nObjNr);
        nObjNr++;
        }

    CheckPropertiesForGenerateVars();
    }

public void GenerateCode_InitCode(StreamWriter swCodeWriter, int nServerConIx, bool xAcceptBasicType)
    {
    swCodeWriter.WriteLine(C_TAB + C_TAB + "(* Call Information-object init-code for Client Connection: " + nServerConIx.ToString() + " *)");
    // The parent must be a CClient101. Its CountInfoObj value supplies the information-object
    // address length, both here and for InitFB.byInfoObjAdrLen.
    swCodeWriter.WriteLine(C_TAB + C_TAB + "fIEC870_SetTelegrammListPara(byInfObjAdrLen := " + ((CClient101)this.Parent).GetPropertyValueByName("CountInfoObj") + ", byMaxTlgLen := " + this.GetPropertyValueByName("MaxMsgLen") + ", tyTL := aSlaveConnection[" + nServerConIx.ToString() + "].TelegrammListe);");
    // InitFB is pointed at this connection's entry in aSlaveConnection, chosen by nServerConIx,
    // before the children add their init lines.
    swCodeWriter.WriteLine(C_TAB + C_TAB + "InitFB.pInfoObjList := ADR(aSlaveConnection[" + nServerConIx.ToString() + "].aInfoObjList);");
    swCodeWriter.WriteLine(C_TAB + C_TAB + "InitFB.pInfoObjNums := ADR(aSlaveConnection[" + nServerConIx.ToString() + "].nInfoObjNums);");
    swCodeWriter.WriteLine(C_TAB + C_TAB + "InitFB.byInfoObjAdrLen := " + ((CClient101)this.Parent).GetPropertyValueByName("CountInfoObj") + ";");
    foreach (CObjectClient cNode in this.Nodes)
        cNode.GenerateCode_InitCode(swCodeWriter, xAcceptBasicType);
    swCodeWriter.WriteLine("");
    }

public void GenerateCode_PrgCode(StreamWriter swCodeWriter, int nServerConIx)
    {
    swCodeWriter.WriteLine("(* Call Server-Connection and Information-object function-block's for: " + nServerConIx.ToString() + " Server Connection *)");
    // Emits one call of the connection block with named inputs; property values are copied into
    // the output text as they are.
    swCodeWriter.WriteLine("aSlaveConnection[" + nServerConIx.ToString() + "](xLinkDisable := " + this.GetPropertyValueByName("LinkDisable") + ",");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "xC_IC_Execute := " + this.GetPropertyValueByName("xC_IC") + ",");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "xC_CI_Execute := " + this.GetPropertyValueByName("xC_CI") + ",");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "xC_CS_Execute := " + this.GetPropertyValueByName("xC_CS") + ",");
    // File-transfer inputs are written with nothing after ':=', followed by a comment listing the
    // allowed values.
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "eFileCmd := "+ ", (* eFILE_CMD_ABORT (-1), eFILE_CMD_IDLE (0), eFILE_CMD_CALL_DIR (1), eFILE_CMD_CALL_FILE (2), OR eFILE_CMD_SEND_FILE (3) *)");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "dwFileAdr := "+ ", ");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "wFileName := "+ ",  ");
    // byCI_Mode is passed only when CounterQueryMode is '2'.
    if (GetPropertyValueByName("CounterQueryMode") == "2")
        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "byCI_Mode := " + this.GetPropertyValueByName("CounterCI_Mode") + ",");
    // Outputs use '=>'. Only xLinkOk is bound to a property; the remaining outputs are written
    // without a target.
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "xLinkOk => " + this.GetPropertyValueByName("LinkOk") + ",");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "byLastRxCot_CI => " + ", (* letzte empfangene Uebertragungsursache einer Zaehlwertabfrage *)");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "byLastRxCot_IC => " + ", (* letzte empfangene Uebertragungsursache einer Generalabfrage *)");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "iObj70RxCnt => " + ",  " + C_TAB + "(* Counter Empfang von Objekt 70 *)");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "iObj70RxCOT => " + ", " + C_TAB + "(* Uebertragungsursache Ursache (-1 wenn noch nicht empfangen) *)");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "iObj70RxCOI => " + ", " + C_TAB + "(* Initialisierungsursache Ursache (-1 wenn noch nicht empfangen) *)");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "eFileCmdState => "+ ",\t" + "(* eFILE_STATE_ABORT (-1), eFILE_STATE_IDLE (0), eFILE_STATE_BUSY (1), eFILE_STATE_DONE (2), OR eFILE_STATE_ERROR (3) *)");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "sFileCmdState => "+ ",\t" + "(* Status der Datei Übertragung als Text *)");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "tyFileList => );" + "\t(* zuletzt empfangene Datei-Liste des verbundenen Slaves *)");
    swCodeWriter.WriteLine("");
    // Each child's program code follows the connection call and uses the same index.
    foreach (CObjectClient cNode in this.Nodes)
        cNode.GenerateCode_PrgCode(swCodeWriter, nServerConIx);
    swCodeWriter.WriteLine("");
    }
/*::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::*/
#endregion
}
}
}
