/*
 * Models one client connection of the 104 kind as a tree node: its ASDU address always spans two
 * bytes, and it keeps no reference to its owner. The constructor copies the owner's interval
 * properties and follows their changes. It also links this node's ASDU address fields and
 * CounterQueryMode to handlers. An ASDUAdr1 entry starting with '#' is split into low and high
 * bytes, and SetNameWithASDU shows the address in the node title. The GenerateCode methods write
 * the declaration, init and program sections for this connection and hand each child CObjectClient
 * its part.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace IEC60870_Konfigurator
{
namespace IEC60870
{
internal class CClientConnection104 : CTreeBase
{
private const string C_TAB = "\t";
            
/* Contructors **************************************************************/
/*::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::*/

/* public:                                                                    */
/* ========                                                                   */
public CClientConnection104() 
    {
    // The parameterless form sets only the display text and node name: no properties are loaded
    // and no handlers are attached.
    this.Text = "ClientConnection104";
    this.sNodeName = "ClientConnection104";
    }

public CClientConnection104(string sName, object oOwner) 
    {
    // Properties must be loaded before SetNameWithASDU reads them; the title needs no owner here,
    // so it is built even when oOwner is null.
    this.Properties = CGlobal.cPropertyModel.GetMyProperties(this.GetType().Name, sName);
    this.SetNameWithASDU();
    this.sNodeName = sName;
    this.ImageIndex = 2;
    // Every handler, including those on this node's own fields, is attached only when an owner is
    // given.
    if (oOwner != null)
        {
        ITreeNode cNode = (ITreeNode)oOwner;
        // Interval values are copied from the owner right away and again on every later change.
        CProperty cProp = cNode.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "IntervalClockSync"); });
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
        // Either ASDU field rebuilds the title on change; only ASDUAdr1 can also trigger the '#'
        // split.
        cProp = this.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "ASDUAdr1"); });
        if (cProp != null)
            cProp.PropertyChangedEvent += new CProperty.SenderHandler(Event_ASDU_Changed);
        cProp = this.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "ASDUAdr2"); });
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

#region Clock Sync Interval
/*::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::*/

/* private:                                                                   */
/* =========                                                                  */
private void Event_IntervalChanged(object sender, EventArgs e, CProperty cRaiseProperty) 
    {
    // Raised by the owner's interval properties; the property name identifies the target here.
    this.CheckInterval(cRaiseProperty);
    }

private void CheckInterval(CProperty cRaiseProperty)
    {
    CProperty oPropThis;

    // Expects this node to carry a property with the same name as the owner's, and copies the
    // value across as text.
    oPropThis = this.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == cRaiseProperty.gtyXMLSave.sName); });
    oPropThis.gtyValue.sValue = cRaiseProperty.gtyValue.sValue; 
    }
/*::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::*/
#endregion

#region ASDU 01/02 Konwertierung
/*::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::*/

/* private:                                                                   */
/* =========                                                                  */
private void Event_ASDU_Changed(object sender, EventArgs e, CProperty cRaiseProperty)
    {
    // A value of '#' plus a decimal number is split into two bytes. Parse failures and values
    // above 65535 become 65535, so '#70000' sets ASDUAdr2 and ASDUAdr1 to '255' each, while '#300'
    // gives '1' and '44'.
    if ((cRaiseProperty.gtyXMLSave.sName == "ASDUAdr1") && (cRaiseProperty.gtyValue.sValue[0] == '#'))
        { // Hex Wert
        cRaiseProperty.gtyValue.sValue = cRaiseProperty.gtyValue.sValue.Remove(0, 1);
        CProperty cPropADR2 = this.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "ASDUAdr2"); });
        uint uADR = 0;
        try
            {
            uADR = Convert.ToUInt32(cRaiseProperty.gtyValue.sValue);
            }
        catch (Exception )
            {
            uADR = 65535;
            }
        if (uADR > 65535)
            uADR = 65535;
        uint hADR = ((uADR & 0xFF00) >> 8);
        cPropADR2.gtyValue.sValue = hADR.ToString();
        // Both TextBoxes are refreshed because the address always has two bytes; both
        // gWindowsFormRef values must be TextBoxes.
        cRaiseProperty.gtyValue.sValue = ((uADR & 0x00FF)).ToString();

        ((TextBox)(cRaiseProperty.gWindowsFormRef)).Text = cRaiseProperty.gtyValue.sValue;
        ((TextBox)(cPropADR2.gWindowsFormRef)).Text = cPropADR2.gtyValue.sValue;
        }
    // The title is rebuilt whichever field raised the event.
    this.SetNameWithASDU();
    }

private void SetNameWithASDU()
    {
    // Index 0 holds the low byte from ASDUAdr1, index 1 the high byte from ASDUAdr2.
    byte[] arrayASDU = new byte[2];
    ushort  val1 = 0;

    CProperty cProp = this.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "ASDUAdr1"); });
    if (cProp != null)
        arrayASDU[0] = Convert.ToByte(CheckHexValue(cProp.gtyValue.sValue));

    CProperty cProp2 = this.Properties.Find(delegate(CProperty x) { return (x.gtyXMLSave.sName == "ASDUAdr2"); });
    if (cProp2 != null)
        arrayASDU[1] = Convert.ToByte(CheckHexValue(cProp2.gtyValue.sValue));

    // On little-endian machines this gives low + 256 * high, so bytes 44 and 1 give 300.
    val1 = BitConverter.ToUInt16(arrayASDU, 0);

    // Example: ASDUAdr1 44 and ASDUAdr2 1 give 'ClientConnection104 A(001.044 = 300)'; both bytes
    // are always shown.
    this.Text = "ClientConnection104 A(" + this.GetNumString(arrayASDU[1].ToString()) + "." + this.GetNumString(arrayASDU[0].ToString()) + " = " + val1.ToString() + ")";
    }

/// <summary>
/// Accepts decimal text, or '16#' followed by hex digits, and returns decimal text: '16#2C' gives
/// '44'. A parse failure gives '0', and any other text is returned unchanged.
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

/// <summary>
/// Left-pads to three characters, so '5' becomes '005'; a byte value never needs more.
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
    // The information-object address length is fixed at 3, both in this call and in InitFB; the
    // telegram length comes from MaxMsgLen.
    swCodeWriter.WriteLine(C_TAB + C_TAB + "fIEC870_SetTelegrammListPara(byInfObjAdrLen := 3, byMaxTlgLen := " + this.GetPropertyValueByName("MaxMsgLen") + ", tyTL := aSlaveConnection[" + nServerConIx.ToString() + "].TelegrammListe);");
    // InitFB is pointed at this connection's entry in aSlaveConnection before the children add
    // their init lines.
    swCodeWriter.WriteLine(C_TAB + C_TAB + "InitFB.pInfoObjList := ADR(aSlaveConnection[" + nServerConIx.ToString() + "].aInfoObjList);");
    swCodeWriter.WriteLine(C_TAB + C_TAB + "InitFB.pInfoObjNums := ADR(aSlaveConnection[" + nServerConIx.ToString() + "].nInfoObjNums);");
    swCodeWriter.WriteLine(C_TAB + C_TAB + "InitFB.byInfoObjAdrLen := 3;");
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
    // xDisable104 is an input this connection writes in addition to the link and command inputs.
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "xDisable104 := " + this.GetPropertyValueByName("Disable104") + ",");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "xC_IC_Execute := " + this.GetPropertyValueByName("xC_IC") + ",");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "xC_CI_Execute := " + this.GetPropertyValueByName("xC_CI") + ",");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "xC_CS_Execute := " + this.GetPropertyValueByName("xC_CS") + ",");
    // File-transfer inputs are written with nothing after ':=', followed by a comment listing the
    // allowed values.
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "eFileCmd := , (* eFILE_CMD_ABORT (-1), eFILE_CMD_IDLE (0), eFILE_CMD_CALL_DIR (1), eFILE_CMD_CALL_FILE (2), OR eFILE_CMD_SEND_FILE (3) *)");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "dwFileAdr := , ");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "wFileName := ,  ");
    // byCI_Mode is passed only when CounterQueryMode is '2'.
    if (GetPropertyValueByName("CounterQueryMode") == "2")
        swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "byCI_Mode := " + this.GetPropertyValueByName("CounterCI_Mode") + ",");
    // Only xLinkOk is bound to a property; the remaining outputs are written without a target.
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "xLinkOk => " + this.GetPropertyValueByName("LinkOk") + ",");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "byLastRxCot_CI => , (* letzte empfangene Uebertragungsursache einer Zaehlwertabfrage *)");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "byLastRxCot_IC => , (* letzte empfangene Uebertragungsursache einer Generalabfrage *)");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "iObj70RxCnt => ,  " + C_TAB + "(* Counter Empfang von Objekt 70 *)");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "iObj70RxCOT => , " + C_TAB + "(* Uebertragungsursache Ursache (-1 wenn noch nicht empfangen) *)");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "iObj70RxCOI => , " + C_TAB + "(* Initialisierungsursache Ursache (-1 wenn noch nicht empfangen) *)");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "eFileCmdState => ,\t" + "(* eFILE_STATE_ABORT (-1), eFILE_STATE_IDLE (0), eFILE_STATE_BUSY (1), eFILE_STATE_DONE (2), OR eFILE_STATE_ERROR (3) *)");
    swCodeWriter.WriteLine(C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "sFileCmdState => ,\t" + "(* Status der Datei Übertragung als Text *)");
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
