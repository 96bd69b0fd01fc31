/*
 * Inserts several information objects of the same type as the tree's selected server or client
 * object, each with its own consecutive address. The constructor loads the texts from the language
 * model, then Init reads the selected node's name and address bytes and proposes the address just
 * after it as the start. AddressBox_ValueChanged keeps the three byte boxes and the total box in
 * step. On Ok, Button_Click builds the copies, can carry over properties and variable names,
 * writes each copy's address and appends it under the selected node's parent; both buttons then
 * close the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IEC60870_Konfigurator.IEC60870;

namespace IEC60870_Konfigurator
{
    /// <summary>
    /// Formular zum hinzufügen mehrerer InformationObjecte direkt ins workobject
    /// Da der Code zu diesem Fenster fast identisch mit einem "FormNewObject" ist, wird dieser Teil nicht mehr kommentiert
    /// <see cref="FormNewObject"/>
    /// </summary>
    public partial class FormMultiObject : System.Windows.Forms.Form
    {
        /// <summary>
        /// Tree whose selected node serves as the template; its first root is passed to each copy
        /// as the configuration, and copies are added under the selected node's parent. If it is
        /// null, Init changes nothing and Ok creates nothing.
        /// </summary>
        private System.Windows.Forms.TreeView _tvKonfigRef;
        /// <summary>
        /// Upper bound for tbxCount when two or three address bytes are in use; with a single byte
        /// the count is capped at 255 instead.
        /// </summary>
        private const uint C_MAX_INFOOBJ_COUNT = 1000;

        public FormMultiObject(System.Windows.Forms.TreeView tvRef)
        {
            // The controls must exist before SetLanguage and Init write to them.
            InitializeComponent();
            this.SetLanguage();
            //Referenzen sichern
            _tvKonfigRef = tvRef;

            // Runs after the tree reference is stored, because Init reads the selected node
            // through it.
            this.Init();
        }
        /// <summary>
        /// Only the exact types CObjectServer and CObjectClient pass the check, not subclasses; for
        /// any other selection the dialog keeps its designer defaults.
        /// </summary>
        private void Init()
        {
            if (_tvKonfigRef != null)
            {
                //nur wenn Objekte temp_server oder temp_client ausgewählt sind
                if (_tvKonfigRef.SelectedNode.GetType() == typeof(CObjectServer) ||
                    _tvKonfigRef.SelectedNode.GetType() == typeof(CObjectClient))
                {
                    ITreeNode objectNode = (ITreeNode)_tvKonfigRef.SelectedNode;

                    //Objektnamenlabel füllen
                    lblObjectName.Text = objectNode.sNodeName;
                    tbxAdr1.Text = objectNode.GetPropertyValueByName("InfoObjAdr1");
                    tbxAdr2.Text = objectNode.GetPropertyValueByName("InfoObjAdr2");
                    tbxAdr3.Text = objectNode.GetPropertyValueByName("InfoObjAdr3");

                    //Property für Sichtbarkeit abfragen
                    CProperty propAdr2 = objectNode.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr2");
                    // The visibility of the second and third address properties decides how many
                    // address bytes are in use: only the first box, the first two, or all three.
                    CProperty propAdr3 = objectNode.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr3");
                    //TextBox Adressbytes an Sichtbarkeit anpassen
                    tbxAdr2.Visible = propAdr2.gxVisible;
                    tbxAdr3.Visible = propAdr3.gxVisible;
                    //je nach Adresslänge die Max.Werte anpassen
                    if (!propAdr2.gxVisible && !propAdr3.gxVisible)//2 Byte
                    {
                        // One visible byte holds addresses 0 to 255, so both the total and the
                        // count are capped there.
                        tbxTotal.Maximum = 255;
                        tbxCount.Maximum = 255;
                    }
                    else if (propAdr2.gxVisible && !propAdr3.gxVisible)//3 Byte
                    {
                        tbxTotal.Maximum = 65535;
                        // Two bytes reach 65535, and the count is limited by C_MAX_INFOOBJ_COUNT,
                        // so Math.Min yields 1000.
                        tbxCount.Maximum = Math.Min(65535, C_MAX_INFOOBJ_COUNT);
                    }
                    else//4 Byte
                    {
                        // Three bytes reach 16777215 (0xFFFFFF), the largest value the three boxes
                        // can express.
                        tbxTotal.Maximum = 16777215;
                        tbxCount.Maximum = C_MAX_INFOOBJ_COUNT;
                    }

                    // The maxima are set before this point because tbxTotal's designer maximum is
                    // 255, and assigning a larger total first would throw. Hidden bytes count as
                    // 0, and the fourth byte stays 0.
                    byte[] aAddressBytes = new byte[4];
                    try
                    {
                        aAddressBytes[0] = Convert.ToByte(Convert.ToUInt32(tbxAdr1.Value));
                        aAddressBytes[1] = propAdr2.gxVisible ? Convert.ToByte(Convert.ToUInt32(tbxAdr2.Value)) : Convert.ToByte(0);
                        aAddressBytes[2] = propAdr3.gxVisible ? Convert.ToByte(Convert.ToUInt32(tbxAdr3.Value)) : Convert.ToByte(0);
                        // BitConverter reads the array in the machine's byte order. On
                        // little-endian hardware byte 0 is the lowest, so boxes 5 and 2 with a
                        // hidden third give 5 + 2*256 = 517. Assigning tbxTotal raises
                        // AddressBox_ValueChanged, which writes the split bytes back into the
                        // boxes.
                        tbxTotal.Value = BitConverter.ToUInt32(aAddressBytes, 0);
                        // The proposed start is the address after the selected object, 518 in the
                        // example. If that exceeds tbxTotal.Maximum, the setter throws, the catch
                        // swallows the exception, and the total stays at the selected object's own
                        // address.
                        tbxTotal.Value++;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        
        /// <summary>
        /// Texte aus dem Language.XML von den einzelnen Objekten im Dictionary von cLanguageModel holen
        /// </summary>
        private void SetLanguage()
        {
            // Each text and tooltip is looked up by the control's Name, so renaming a control in
            // the designer changes which entry it gets. lblObjectName is left out because Init
            // replaces its text with the object name.
            this.Text = CGlobal.cLanguageModel.GetElementText(this.Name);
            lblFormMultiObject_StartAdrTotal.Text = CGlobal.cLanguageModel.GetElementText(lblFormMultiObject_StartAdrTotal.Name);
            ttTooltip.SetToolTip(lblFormMultiObject_StartAdrTotal, CGlobal.cLanguageModel.GetElementToolTip(lblFormMultiObject_StartAdrTotal.Name));
            lblFormMultiObject_Type.Text = CGlobal.cLanguageModel.GetElementText(lblFormMultiObject_Type.Name);
            ttTooltip.SetToolTip(lblFormMultiObject_Type, CGlobal.cLanguageModel.GetElementToolTip(lblFormMultiObject_Type.Name));
            lblFormMultiObject_Count.Text = CGlobal.cLanguageModel.GetElementText(lblFormMultiObject_Count.Name);
            ttTooltip.SetToolTip(lblFormMultiObject_Count, CGlobal.cLanguageModel.GetElementToolTip(lblFormMultiObject_Count.Name));
            lblFormMultiObject_StartAdr.Text = CGlobal.cLanguageModel.GetElementText(lblFormMultiObject_StartAdr.Name);
            ttTooltip.SetToolTip(lblFormMultiObject_StartAdr, CGlobal.cLanguageModel.GetElementToolTip(lblFormMultiObject_StartAdr.Name));
            btnMain_Cancel.Text = CGlobal.cLanguageModel.GetElementText(btnMain_Cancel.Name);
            ttTooltip.SetToolTip(btnMain_Cancel, CGlobal.cLanguageModel.GetElementToolTip(btnMain_Cancel.Name));
            btnMain_Ok.Text = CGlobal.cLanguageModel.GetElementText(btnMain_Ok.Name);
            ttTooltip.SetToolTip(btnMain_Ok, CGlobal.cLanguageModel.GetElementToolTip(btnMain_Ok.Name));
            chbxFormMultiObject_CopyProperties.Text = CGlobal.cLanguageModel.GetElementText(chbxFormMultiObject_CopyProperties.Name);
            ttTooltip.SetToolTip(chbxFormMultiObject_CopyProperties, CGlobal.cLanguageModel.GetElementToolTip(chbxFormMultiObject_CopyProperties.Name));
            chbxFormMultiObject_CopyVar.Text = CGlobal.cLanguageModel.GetElementText(chbxFormMultiObject_CopyVar.Name);
            ttTooltip.SetToolTip(chbxFormMultiObject_CopyVar, CGlobal.cLanguageModel.GetElementToolTip(chbxFormMultiObject_CopyVar.Name));
            //ToolTips
            ttTooltip.SetToolTip(tbxAdr1, CGlobal.cLanguageModel.GetElementToolTip(lblFormMultiObject_StartAdr.Name) + " [Lo-Byte]");
            // The address boxes have no language entries of their own; they reuse the
            // start-address label tooltips, and the low and high byte boxes get a suffix naming
            // their byte.
            ttTooltip.SetToolTip(tbxAdr2, CGlobal.cLanguageModel.GetElementToolTip(lblFormMultiObject_StartAdr.Name));
            ttTooltip.SetToolTip(tbxAdr3, CGlobal.cLanguageModel.GetElementToolTip(lblFormMultiObject_StartAdr.Name) + " [Hi-Byte]");
            ttTooltip.SetToolTip(tbxTotal, CGlobal.cLanguageModel.GetElementToolTip(lblFormMultiObject_StartAdrTotal.Name));
        }
        /// <summary>
        /// Handles both Ok and Cancel. The start address is computed for either button, but objects
        /// are created only for Ok, and the form closes in both cases without setting a
        /// DialogResult.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            //Anfangsadresse ausrechnen
            uint objectAddress = 0;
            uint address = 0;
            byte[] aAddressBytes = new byte[4];
            try
            {
                // Hidden byte boxes count as 0 here, whereas AddressBox_ValueChanged always uses
                // all three. If a conversion fails, the address stays 0.
                aAddressBytes[0] = Convert.ToByte(Convert.ToUInt32(tbxAdr1.Value));
                aAddressBytes[1] = tbxAdr2.Visible ? Convert.ToByte(Convert.ToUInt32(tbxAdr2.Value)) : Convert.ToByte(0);
                aAddressBytes[2] = tbxAdr3.Visible ? Convert.ToByte(Convert.ToUInt32(tbxAdr3.Value)) : Convert.ToByte(0);
                address = BitConverter.ToUInt32(aAddressBytes, 0);
            }
            catch (Exception)
            {
            }

            if (sender == btnMain_Ok)
            {
                if (_tvKonfigRef != null)
                {
                    // Addresses run from address to address + count - 1. For example, a start of
                    // 517 with a count of 3 gives 517, 518 and 519. A count of 0 creates nothing.
                    // Copies stop at tbxTotal.Maximum, the highest address the visible bytes hold.
                    for (uint i = 0; i < tbxCount.Value; ++i)
                    {
                        // A server and a client are built on every pass, and only the one matching
                        // the selected node's exact type is used and added. Both get the label's
                        // object name, the selected node's parent, and the tree's first root cast
                        // to CConfiguration, which is null if that root is another type.
                        CObjectServer oS = new CObjectServer(lblObjectName.Text, _tvKonfigRef.SelectedNode.Parent, _tvKonfigRef.Nodes[0] as CConfiguration, "");
                        CObjectClient oC = new CObjectClient(lblObjectName.Text, _tvKonfigRef.SelectedNode.Parent, _tvKonfigRef.Nodes[0] as CConfiguration, "");
                        ITreeNode newObject = null;

                        //Typ, welches hinzugefügt werden soll festlegen
                        if (_tvKonfigRef.SelectedNode.GetType() == typeof(CObjectServer))
                        {
                            newObject = oS;
                        }
                        else if (_tvKonfigRef.SelectedNode.GetType() == typeof(CObjectClient))
                        {
                            newObject = oC;
                        }

                        //InformationObjecte durchmachen
                        objectAddress = address + i;
                        // Ends the whole loop, not just this copy, once the address passes the
                        // range of the visible bytes. For example, with one byte, a start of 250
                        // and a count of 10 yield addresses 250 to 255, so six objects are
                        // created.
                        if (objectAddress > tbxTotal.Maximum)
                        {
                            break;
                        }

                        //Eigenschaften und Variablen kopieren
                        if (chbxFormMultiObject_CopyProperties.Checked)
                        {
                            foreach (CProperty cProp in ((ITreeNode)_tvKonfigRef.SelectedNode).Properties)
                            {
                                // Only Checkbox, Combobox and plain Textbox values are copied,
                                // compared case-insensitively; Textboxes that hold variable names
                                // are left to the variable step below.
                                if(cProp.gsWForm.ToLower() == "Checkbox".ToLower() ||
                                    cProp.gsWForm.ToLower() == "Combobox".ToLower() ||
                                    (cProp.gsWForm.ToLower() == "Textbox".ToLower() && !cProp.gtyValue.xVarname))
                                {
                                    // The counterpart property is found by its grid position in
                                    // the property form, not by its XML name, and
                                    // CheckPropertyForInvisible then runs for the copied value.
                                    CProperty newProp = newObject.Properties.Find(x => x.gtyPosition.sHor == cProp.gtyPosition.sHor &&
                                                                                         x.gtyPosition.sVer == cProp.gtyPosition.sVer);
                                    newProp.gtyValue.sValue = cProp.gtyValue.sValue;
                                    newObject.CheckPropertyForInvisible(newProp);
                                }
                            }
                        }
                        if (chbxFormMultiObject_CopyVar.Checked)
                        {
                            foreach (CProperty cProp in ((ITreeNode)_tvKonfigRef.SelectedNode).Properties)
                            {
                                // Empty variable names are skipped. Each copy gets the template's
                                // name plus its own address, so 'Var' at address 518 becomes
                                // 'Var_518', which keeps the names distinct across the copies.
                                if (cProp.gtyValue.xVarname && cProp.gtyValue.sValue != "")
                                {
                                    CProperty newProp = newObject.Properties.Find(x => x.gtyXMLSave.sName == cProp.gtyXMLSave.sName);
                                    newProp.gtyValue.sValue = cProp.gtyValue.sValue + "_" + objectAddress.ToString();
                                }
                            }
                        }
                        //Adresse festlegen
                        CProperty addrProp1 = newObject.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr1");
                        CProperty addrProp2 = newObject.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr2");
                        CProperty addrProp3 = newObject.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjAdr3");
                        // The address is split into three decimal strings, low byte first, so 517
                        // gives '5', '2' and '0'. All three are written even when the second or
                        // third byte is hidden; the loop's bound keeps those bytes at 0.
                        addrProp1.gtyValue.sValue = ((objectAddress & 0x000000FF) >> 0).ToString();
                        addrProp2.gtyValue.sValue = ((objectAddress & 0x0000FF00) >> 8).ToString();
                        addrProp3.gtyValue.sValue = ((objectAddress & 0x00FF0000) >> 16).ToString();

                        //Feedback-Objekte hinzufügen
                        ITreeNode node = _tvKonfigRef.SelectedNode as ITreeNode;
                        CProperty prop = node.Properties.Find(x => x.gtyXMLSave.sName == "Feedback_Choice" ||
                                                                     x.gtyXMLSave.sName == "FeedbackSPI_Choice");
                        // Feedback addresses are mirrored only when the template has a feedback
                        // choice other than '0'. Each copy's feedback address then equals its own
                        // address, byte for byte.
                        if (prop != null && prop.gtyValue.sValue != "0")
                        {
                            CProperty propAddr1 = newObject.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr1" ||
                                                                           x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr1");
                            CProperty propAddr2 = newObject.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr2" ||
                                                                           x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr2");
                            CProperty propAddr3 = newObject.Properties.Find(x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr3" ||
                                                                           x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr3");
                            // Each feedback address property is written only if the new object has
                            // it.
                            if (propAddr1 != null)
                            {
                                propAddr1.gtyValue.sValue = ((objectAddress & 0x000000FF) >> 0).ToString();
                            }
                            if (propAddr2 != null)
                            {
                                propAddr2.gtyValue.sValue = ((objectAddress & 0x0000FF00) >> 8).ToString();
                            }
                            if (propAddr3 != null)
                            {
                                propAddr3.gtyValue.sValue = ((objectAddress & 0x00FF0000) >> 16).ToString();
                            }
                            CProperty propChoice = oS.Properties.Find(x => x.gtyXMLSave.sName == "Feedback_Choice" ||
                                                                         x.gtyXMLSave.sName == "FeedbackSPI_Choice");
                            if (propChoice != null)
                            {
                                //Properties einblenden
                                propChoice.Event_PropertyChanged(null, null);
                            }
                        }

                        //Text setzen
                        oS.SetTreeNodeText();
                        oC.SetTreeNodeText();

                        //Objekt anhängen
                        if (newObject.GetType() == typeof(CObjectServer))
                        {
                            // The copy is appended at the end of the parent's child list, so the
                            // copies follow the existing siblings in address order.
                            _tvKonfigRef.SelectedNode.Parent.Nodes.Add(oS);
                        }
                        else if (newObject.GetType() == typeof(CObjectClient))
                        {
                            _tvKonfigRef.SelectedNode.Parent.Nodes.Add(oC);
                        }
                    }
                }
            }
            // Reached for both buttons; with Ok, the copies are already in the tree when the form
            // closes.
            this.Close();
        }
        
        /// <summary>
        /// Keeps tbxTotal and the three byte boxes in step in both directions. NumericUpDown raises
        /// ValueChanged only when the value actually changes, so the updates between the boxes
        /// settle instead of looping.
        /// </summary>
        private void AddressBox_ValueChanged(object sender, EventArgs e)
        {
            if (sender == tbxTotal)
            {
                uint address = Convert.ToUInt32(tbxTotal.Value);
                // Setting each byte box re-enters this handler, which recomputes the total from
                // all three boxes. Going from 511 to 512, setting the low byte to 0 briefly makes
                // the total 256; setting the middle byte to 2 then restores 512, and the boxes end
                // consistent.
                tbxAdr1.Value = (address & 0x000000FF) >> 0;
                tbxAdr2.Value = (address & 0x0000FF00) >> 8;
                tbxAdr3.Value = (address & 0x00FF0000) >> 16;
            }
            else
            {
                byte[] aAddressBytes = new byte[4];
                try
                {
                    // All three boxes are used here, whether visible or not. If the composed total
                    // is above tbxTotal.Maximum, the setter throws and the catch keeps the old
                    // total.
                    aAddressBytes[0] = Convert.ToByte(Convert.ToUInt32(tbxAdr1.Value));
                    aAddressBytes[1] = Convert.ToByte(Convert.ToUInt32(tbxAdr2.Value));
                    aAddressBytes[2] = Convert.ToByte(Convert.ToUInt32(tbxAdr3.Value));
                    tbxTotal.Value = BitConverter.ToUInt32(aAddressBytes, 0);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
