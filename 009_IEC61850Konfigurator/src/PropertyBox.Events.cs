/*
 * Handles edits made in the PropertyBox control's grid of text, check and combo boxes and writes
 * each value back to its property object. An editor's Name is its key into _slPropertyListRef,
 * which maps it to a CiecClassProperty. The handlers store the new text in gtyValue.sValue and
 * then call that property's Event_PropertyChanged. Text entries are first checked by
 * CheckNewTextboxValue against the property's type and its min/max strings, on leave or on Enter.
 * A combo change always redraws the box through ShowProperties, and a text change redraws it only
 * when the property list count changed. Mouse moves fill the description labels in the current
 * language, and radio buttons set the trigger option of a selected CdataAttribute.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

namespace IEC61850Konfigurator
{
    public partial class PropertyBox : UserControl
    {
        /// <summary>
        /// Maps a row string ("1" to "10") and a column string ("2" to "4") to one of the 30
        /// designer text boxes by exact string match, so ("3","4") gives tbxPB_Property_H3_V4. A
        /// value such as "03" or column "1" matches nothing and falls through to a new TextBox that
        /// is not placed on the control, so callers never receive null.
        /// </summary>
        private TextBox GetTextBox(string sHor, string sVer)
        {
            // Both sides of the single & are evaluated, but with plain bools the result is the
            // same as with &&.
            if ((sHor == "1") & (sVer == "2"))
                return tbxPB_Property_H1_V2;
            else if ((sHor == "1") & (sVer == "3"))
                return tbxPB_Property_H1_V3;
            else if ((sHor == "1") & (sVer == "4"))
                return tbxPB_Property_H1_V4;
            else if ((sHor == "2") & (sVer == "2"))
                return tbxPB_Property_H2_V2;
            else if ((sHor == "2") & (sVer == "3"))
                return tbxPB_Property_H2_V3;
            else if ((sHor == "2") & (sVer == "4"))
                return tbxPB_Property_H2_V4;
            else if ((sHor == "3") & (sVer == "2"))
                return tbxPB_Property_H3_V2;
            else if ((sHor == "3") & (sVer == "3"))
                return tbxPB_Property_H3_V3;
            else if ((sHor == "3") & (sVer == "4"))
                return tbxPB_Property_H3_V4;
            else if ((sHor == "4") & (sVer == "2"))
                return tbxPB_Property_H4_V2;
            else if ((sHor == "4") & (sVer == "3"))
                return tbxPB_Property_H4_V3;
            else if ((sHor == "4") & (sVer == "4"))
                return tbxPB_Property_H4_V4;
            else if ((sHor == "5") & (sVer == "2"))
                return tbxPB_Property_H5_V2;
            else if ((sHor == "5") & (sVer == "3"))
                return tbxPB_Property_H5_V3;
            else if ((sHor == "5") & (sVer == "4"))
                return tbxPB_Property_H5_V4;
            else if ((sHor == "6") & (sVer == "2"))
                return tbxPB_Property_H6_V2;
            else if ((sHor == "6") & (sVer == "3"))
                return tbxPB_Property_H6_V3;
            else if ((sHor == "6") & (sVer == "4"))
                return tbxPB_Property_H6_V4;
            else if ((sHor == "7") & (sVer == "2"))
                return tbxPB_Property_H7_V2;
            else if ((sHor == "7") & (sVer == "3"))
                return tbxPB_Property_H7_V3;
            else if ((sHor == "7") & (sVer == "4"))
                return tbxPB_Property_H7_V4;
            else if ((sHor == "8") & (sVer == "2"))
                return tbxPB_Property_H8_V2;
            else if ((sHor == "8") & (sVer == "3"))
                return tbxPB_Property_H8_V3;
            else if ((sHor == "8") & (sVer == "4"))
                return tbxPB_Property_H8_V4;
            else if ((sHor == "9") & (sVer == "2"))
                return tbxPB_Property_H9_V2;
            else if ((sHor == "9") & (sVer == "3"))
                return tbxPB_Property_H9_V3;
            else if ((sHor == "9") & (sVer == "4"))
                return tbxPB_Property_H9_V4;
            else if ((sHor == "10") & (sVer == "2"))
                return tbxPB_Property_H10_V2;
            else if ((sHor == "10") & (sVer == "3"))
                return tbxPB_Property_H10_V3;
            else if ((sHor == "10") & (sVer == "4"))
                return tbxPB_Property_H10_V4;
            else
                return new TextBox();
        }//GetTextBox

        /// <summary>
        /// Uses the same row 1 to 10 and column 2 to 4 lookup as GetTextBox, here over the designer
        /// check boxes, and returns a fresh unattached CheckBox for any other pair.
        /// </summary>
        private CheckBox GetCheckBox(string sHor, string sVer)
        {
            if ((sHor == "1") & (sVer == "2"))
                return chbxPB_Property_H1_V2;
            else if ((sHor == "1") & (sVer == "3"))
                return chbxPB_Property_H1_V3;
            else if ((sHor == "1") & (sVer == "4"))
                return chbxPB_Property_H1_V4;
            else if ((sHor == "2") & (sVer == "2"))
                return chbxPB_Property_H2_V2;
            else if ((sHor == "2") & (sVer == "3"))
                return chbxPB_Property_H2_V3;
            else if ((sHor == "2") & (sVer == "4"))
                return chbxPB_Property_H2_V4;
            else if ((sHor == "3") & (sVer == "2"))
                return chbxPB_Property_H3_V2;
            else if ((sHor == "3") & (sVer == "3"))
                return chbxPB_Property_H3_V3;
            else if ((sHor == "3") & (sVer == "4"))
                return chbxPB_Property_H3_V4;
            else if ((sHor == "4") & (sVer == "2"))
                return chbxPB_Property_H4_V2;
            else if ((sHor == "4") & (sVer == "3"))
                return chbxPB_Property_H4_V3;
            else if ((sHor == "4") & (sVer == "4"))
                return chbxPB_Property_H4_V4;
            else if ((sHor == "5") & (sVer == "2"))
                return chbxPB_Property_H5_V2;
            else if ((sHor == "5") & (sVer == "3"))
                return chbxPB_Property_H5_V3;
            else if ((sHor == "5") & (sVer == "4"))
                return chbxPB_Property_H5_V4;
            else if ((sHor == "6") & (sVer == "2"))
                return chbxPB_Property_H6_V2;
            else if ((sHor == "6") & (sVer == "3"))
                return chbxPB_Property_H6_V3;
            else if ((sHor == "6") & (sVer == "4"))
                return chbxPB_Property_H6_V4;
            else if ((sHor == "7") & (sVer == "2"))
                return chbxPB_Property_H7_V2;
            else if ((sHor == "7") & (sVer == "3"))
                return chbxPB_Property_H7_V3;
            else if ((sHor == "7") & (sVer == "4"))
                return chbxPB_Property_H7_V4;
            else if ((sHor == "8") & (sVer == "2"))
                return chbxPB_Property_H8_V2;
            else if ((sHor == "8") & (sVer == "3"))
                return chbxPB_Property_H8_V3;
            else if ((sHor == "8") & (sVer == "4"))
                return chbxPB_Property_H8_V4;
            else if ((sHor == "9") & (sVer == "2"))
                return chbxPB_Property_H9_V2;
            else if ((sHor == "9") & (sVer == "3"))
                return chbxPB_Property_H9_V3;
            else if ((sHor == "9") & (sVer == "4"))
                return chbxPB_Property_H9_V4;
            else if ((sHor == "10") & (sVer == "2"))
                return chbxPB_Property_H10_V2;
            else if ((sHor == "10") & (sVer == "3"))
                return chbxPB_Property_H10_V3;
            else if ((sHor == "10") & (sVer == "4"))
                return chbxPB_Property_H10_V4;
            else
                return new CheckBox();
        }//GetCheckBox
        
        /// <summary>
        /// Uses the same row and column lookup for the designer combo boxes; an unknown pair yields
        /// a new ComboBox that belongs to no form.
        /// </summary>
        private ComboBox GetComboBox(string sHor, string sVer)
        {
            if ((sHor == "1") & (sVer == "2"))
                return cobxPB_Property_H1_V2;
            else if ((sHor == "1") & (sVer == "3"))
                return cobxPB_Property_H1_V3;
            else if ((sHor == "1") & (sVer == "4"))
                return cobxPB_Property_H1_V4;
            else if ((sHor == "2") & (sVer == "2"))
                return cobxPB_Property_H2_V2;
            else if ((sHor == "2") & (sVer == "3"))
                return cobxPB_Property_H2_V3;
            else if ((sHor == "2") & (sVer == "4"))
                return cobxPB_Property_H2_V4;
            else if ((sHor == "3") & (sVer == "2"))
                return cobxPB_Property_H3_V2;
            else if ((sHor == "3") & (sVer == "3"))
                return cobxPB_Property_H3_V3;
            else if ((sHor == "3") & (sVer == "4"))
                return cobxPB_Property_H3_V4;
            else if ((sHor == "4") & (sVer == "2"))
                return cobxPB_Property_H4_V2;
            else if ((sHor == "4") & (sVer == "3"))
                return cobxPB_Property_H4_V3;
            else if ((sHor == "4") & (sVer == "4"))
                return cobxPB_Property_H4_V4;
            else if ((sHor == "5") & (sVer == "2"))
                return cobxPB_Property_H5_V2;
            else if ((sHor == "5") & (sVer == "3"))
                return cobxPB_Property_H5_V3;
            else if ((sHor == "5") & (sVer == "4"))
                return cobxPB_Property_H5_V4;
            else if ((sHor == "6") & (sVer == "2"))
                return cobxPB_Property_H6_V2;
            else if ((sHor == "6") & (sVer == "3"))
                return cobxPB_Property_H6_V3;
            else if ((sHor == "6") & (sVer == "4"))
                return cobxPB_Property_H6_V4;
            else if ((sHor == "7") & (sVer == "2"))
                return cobxPB_Property_H7_V2;
            else if ((sHor == "7") & (sVer == "3"))
                return cobxPB_Property_H7_V3;
            else if ((sHor == "7") & (sVer == "4"))
                return cobxPB_Property_H7_V4;
            else if ((sHor == "8") & (sVer == "2"))
                return cobxPB_Property_H8_V2;
            else if ((sHor == "8") & (sVer == "3"))
                return cobxPB_Property_H8_V3;
            else if ((sHor == "8") & (sVer == "4"))
                return cobxPB_Property_H8_V4;
            else if ((sHor == "9") & (sVer == "2"))
                return cobxPB_Property_H9_V2;
            else if ((sHor == "9") & (sVer == "3"))
                return cobxPB_Property_H9_V3;
            else if ((sHor == "9") & (sVer == "4"))
                return cobxPB_Property_H9_V4;
            else if ((sHor == "10") & (sVer == "2"))
                return cobxPB_Property_H10_V2;
            else if ((sHor == "10") & (sVer == "3"))
                return cobxPB_Property_H10_V3;
            else if ((sHor == "10") & (sVer == "4"))
                return cobxPB_Property_H10_V4;
            else
                return new ComboBox();
        }//GetComboBox

        #region Eventhandling
        #region Textbox

        /// <summary>
        /// Commits a text box entry when focus leaves it, and is also reached through
        /// Event_TextboxKeyPress on Enter. Boxes whose Name is not a key in _slPropertyListRef are
        /// ignored, and a rejected value is not stored, so the property keeps its previous sValue.
        /// </summary>
        private void Event_TextboxLeave(object sender, EventArgs e)
        {
            TextBox tbxSender = (TextBox)sender;
            // CheckNewTextboxValue indexes _slPropertyListRef by the box name without its own
            // check, so this key test must come first.
            if (_slPropertyListRef.ContainsKey(tbxSender.Name))
            {
                // Validation shows its own message box and error mark on failure; here a false
                // result simply skips the write.
                if (CheckNewTextboxValue(tbxSender))
                {
                    // The count is taken before the property handlers run, so the comparison below
                    // can tell whether they added or removed entries in _lPropertyList.
                    int iListCount = this._lPropertyList.Count;
                    #region for editing
                    // The value is written before Event_PropertyChanged is called, so that handler
                    // already sees the new text.
                    _slPropertyListRef[tbxSender.Name].gtyValue.sValue = tbxSender.Text;
                    _slPropertyListRef[tbxSender.Name].Event_PropertyChanged(sender, e);
                    // External listeners get the sender, the event args and the changed property.
                    // The null test covers the case where nothing is subscribed.
                    if (PropertyChangedEvent != null)
                        PropertyChangedEvent(sender, e, this._slPropertyListRef[tbxSender.Name]); //event weitergeben
                    #endregion
                    // The controls are rebuilt only when the list length changed. An edit that
                    // leaves the count the same keeps the current controls and focus untouched.
                    if (iListCount != this._lPropertyList.Count)
                        ShowProperties(this._lPropertyList, this._tnCurrentAuswahlNodeR);
                }
            }           
        }

        /// <summary>
        /// Treats Enter ('\r') as a commit. Because KeyPressEventArgs derives from EventArgs, it is
        /// passed straight into the leave handler, which validates, stores and raises events
        /// exactly as on focus loss.
        /// </summary>
        private void Event_TextboxKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r') //Return-Taste 
            {
                this.Event_TextboxLeave(sender, e);
            }
        }

        #endregion Textbox

        #region Combobox

        /// <summary>
        /// Stores the selected combo text without validation. The redraw below always runs for a
        /// known combo, even when the property count is unchanged, so every visible control is
        /// rebuilt from _lPropertyList.
        /// </summary>
        private void Event_ComboboxIndexChanged(object sender, EventArgs e)
        {
            ComboBox cbxSender = (ComboBox)sender;
            if (_slPropertyListRef.ContainsKey(cbxSender.Name))
            {
                #region for editing
                _slPropertyListRef[cbxSender.Name].gtyValue.sValue = cbxSender.Text;
                _slPropertyListRef[cbxSender.Name].Event_PropertyChanged(sender, e);
                #endregion
                // The redraw is inside the key check, so combos that are not registered in
                // _slPropertyListRef never trigger it.
                ShowProperties(this._lPropertyList, this._tnCurrentAuswahlNodeR);
            }
        }

        #endregion Combobox 

        #region Checkbox

        /// <summary>
        /// Stores the check state as bool.ToString(), giving "True" or "False". There is no
        /// validation, no outside PropertyChangedEvent and no redraw here.
        /// </summary>
        private void Event_CheckboxChecked(object sender, EventArgs e)
        {
            CheckBox chbSender = (CheckBox)sender;
            if (_slPropertyListRef.ContainsKey(chbSender.Name))
            {
                #region for editing
                _slPropertyListRef[chbSender.Name].gtyValue.sValue = chbSender.Checked.ToString();
                _slPropertyListRef[chbSender.Name].Event_PropertyChanged(sender, e);
                #endregion
            }
        }

        #endregion Checkbox

        #region Tooltip

        /// <summary>
        /// Fills the two description labels for the control under the mouse. The labels are cleared
        /// first, so a control with no matching description leaves them empty rather than showing
        /// the text of the last control.
        /// </summary>
        private void Event_WFormMouseMove(object sender, MouseEventArgs e)
        {
            string sElementName = "";
            lblDescriptionHeader.Text = "";
            lblDescription.Text = "";

            // The test compares the exact runtime type name, so a class derived from one of these
            // controls matches none of the branches and gets no description.
            if (sender.GetType().Name == "CheckBox")
            {
                CheckBox tmpSender = (CheckBox)sender;
                sElementName = tmpSender.Name;
            }
            else if (sender.GetType().Name == "TextBox")
            {
                TextBox tmpSender = (TextBox)sender;
                sElementName = tmpSender.Name;
            }
            else if (sender.GetType().Name == "Label")
            {
                Label tmpSender = (Label)sender;
                sElementName = tmpSender.Name;
            }
            else if (sender.GetType().Name == "ComboBox")
            {
                ComboBox tmpSender = (ComboBox)sender;
                sElementName = tmpSender.Name;
            }
            else if (sender.GetType().Name == "RadioButton")
            {
                RadioButton tmpSender = (RadioButton)sender;
                // Radio buttons take both header and body text from
                // CXMLPrgDescription.GetElementToolTip for their own name instead of from the
                // property list.
                lblDescriptionHeader.Text = CXMLPrgDescription.GetElementToolTip(tmpSender.Name);
                lblDescription.Text = CXMLPrgDescription.GetElementToolTip(tmpSender.Name);
            }

            // Text, check, combo boxes and labels are looked up by their Name in the same map that
            // the edit handlers use.
            if (_slPropertyListRef.ContainsKey(sElementName))
            {
                // A description is shown only if one exists for CGlobal.gsLanguage; there is no
                // fallback to another language, so the labels stay blank otherwise.
                if (_slPropertyListRef[sElementName].gslDescription.ContainsKey(CGlobal.gsLanguage))
                {//jeweilige sprache vorhanden
                    lblDescriptionHeader.Text = _slPropertyListRef[sElementName].gslDescription[CGlobal.gsLanguage].sLabel;
                    lblDescription.Text = _slPropertyListRef[sElementName].gslDescription[CGlobal.gsLanguage].sDescription; 
                }
            }
        }

        #endregion Tooltip

        #region Datenkontrolle bei ändern

        /// <summary>
        /// Returns whether the box text is acceptable for the property's declared type (compared in
        /// upper case). On failure it shows a modal error message and marks the box with
        /// epErrorProvider. The caller must make sure the box Name is a key in _slPropertyListRef.
        /// A type that no case covers leaves bRet false and selects no message text, so the entry
        /// is rejected.
        /// </summary>
        private bool CheckNewTextboxValue(TextBox tbxSender)
        {
            string sErrorMessage = "";
            bool bRet = false;
            CiecClassProperty tmpProperty = _slPropertyListRef[tbxSender.Name];

            switch (tmpProperty.gtyValue.sType.ToUpper())
            {
                case "IP":
                    bRet = System.Text.RegularExpressions.Regex.IsMatch(tbxSender.Text, @"^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$\b");
                    if (!bRet)
                        sErrorMessage = CXMLPrgDescription.GetElementText("sMsg_IPStringError");
                    break;
                case "BYTE":
                    // The entry and both limits must parse as bytes. Non-numeric text or a value
                    // outside 0 to 255 throws, and the catch turns that into a rejection; with
                    // sMin "1" and sMax "100", "150" fails the range test.
                    byte valByte = 0, minByte = 0, maxByte = 0;
                    try
                    {
                        valByte = Convert.ToByte(tbxSender.Text);
                        minByte = Convert.ToByte(tmpProperty.gtyValue.sMin);
                        maxByte = Convert.ToByte(tmpProperty.gtyValue.sMax);
                        // Both bounds are inclusive, so a value equal to sMin or sMax is accepted.
                        bRet = ((valByte >= minByte) & (valByte <= maxByte));
                    }
                    catch
                    {
                        bRet = false;
                    }
                    break;
                case "UINT":
                    // Negative text such as "-1" throws an OverflowException in Convert.ToUInt32,
                    // which the catch turns into a rejection.
                    uint valUint32 = 0, minUint32 = 0, maxUint32 = 0;
                    try
                    {
                        valUint32 = Convert.ToUInt32(tbxSender.Text);
                        minUint32 = Convert.ToUInt32(tmpProperty.gtyValue.sMin);
                        maxUint32 = Convert.ToUInt32(tmpProperty.gtyValue.sMax);
                        bRet = ((valUint32 >= minUint32) & (valUint32 <= maxUint32));
                    }
                    catch
                    {
                        bRet = false;
                    }
                    break;
                case "INT":
                    // The value must fit a 32-bit int and lie within sMin and sMax inclusive; a
                    // limit string that cannot be parsed also rejects the entry.
                    int valInt32 = 0, minInt32 = 0, maxInt32 = 0;
                    try
                    {
                        valInt32 = Convert.ToInt32(tbxSender.Text);
                        minInt32 = Convert.ToInt32(tmpProperty.gtyValue.sMin);
                        maxInt32 = Convert.ToInt32(tmpProperty.gtyValue.sMax);
                        bRet = ((valInt32 >= minInt32) & (valInt32 <= maxInt32));
                    }
                    catch
                    {
                        bRet = false;
                    }
                    break;
                case "STRING":
                    // Only sMax is used, as the maximum length: with sMax "4", "abcd" passes and
                    // "abcde" fails. sMin is not consulted.
                    int valLenght = 0;
                    try
                    {
                        valLenght = Convert.ToInt32(tmpProperty.gtyValue.sMax);
                        bRet = (tbxSender.Text.Length <= valLenght);
                    }
                    catch
                    {
                        bRet = false;
                    }
                    break;
                case "VARNAME":
                    // iCountVN counts the characters accepted so far, so zero means the current
                    // character is the first. Letters and '_' may appear anywhere, '%' only first,
                    // and digits and '.' only after the first. "%IX0.1" passes, "1abc" fails on
                    // its first character, and an empty entry passes because the loop never runs.
                    int iCountVN = 0;
                    bRet = true;
                    string tmpVarnameString = tbxSender.Text;
                    for (int i = 0; i < tmpVarnameString.Length; i++)
                    {
                        if ((('A' <= tmpVarnameString[i]) & (tmpVarnameString[i] <= 'Z')) || (('a' <= tmpVarnameString[i]) & (tmpVarnameString[i] <= 'z')))
                            iCountVN++;
                        else if ((iCountVN != 0) & ((tmpVarnameString[i] >= '0') & (tmpVarnameString[i] <= '9')))
                            iCountVN++;
                        else if (tmpVarnameString[i] == '_')
                            iCountVN++;
                        else if ((iCountVN != 0) & (tmpVarnameString[i] == '.'))
                            iCountVN++;
                        else if ((iCountVN == 0) & (tmpVarnameString[i] == '%'))
                            iCountVN++;
                        else
                        {
                            bRet = false;
                            break;
                        }
                    }
                    break;
                // Checks an initial value against the sType of the selected tree node, which this
                // case casts to CdataAttribute, so it assumes the current node is of that type.
                case "CDATAATTRIBUTE.STYPE":
                    int iCountVal = 0;
                    bRet = true;
                    CdataAttribute item = (CdataAttribute)this._tnCurrentAuswahlNodeR;
                    string tmpValueString = tbxSender.Text;
                    for (int i = 0; i < tmpValueString.Length; i++)
                    {
                        // The boolean test compares the whole text case-insensitively with "true"
                        // and "false" and breaks after the first pass, so "TRUE" passes and "yes"
                        // fails.
                        if (item.sType == "BOOLEAN")
                        {
                            if (tbxSender.Text.ToLower() == "true")
                                bRet = true;
                            else if (tbxSender.Text.ToLower() == "false")
                                bRet = true;
                            else
                                bRet = false;
                            break;
                        }
                        else if ((item.sType == "FLOAT32") || (item.sType == "FLOAT64") || (item.sType == "AnalogueValue"))
                        {
                            // Float types allow digits, a leading sign only as the first
                            // character, and '.' anywhere after the first: "-1.5" passes, "1e5"
                            // fails on 'e' and ".5" fails on its first character.
                            if ((tmpValueString[i] >= '0') & (tmpValueString[i] <= '9'))
                                iCountVal++;
                            else if ((iCountVal != 0) & (tmpValueString[i] == '.'))
                                iCountVal++;
                            else if ((iCountVal == 0) & ((tmpValueString[i] == '-') | (tmpValueString[i] == '+')))
                                iCountVal++;
                            else
                            {
                                bRet = false;
                                break;
                            }
                        }
                        else if (item.sType == "INT128")
                        {
                            try
                            {
                                // The whole text is parsed once with Convert.ToInt32, so it must
                                // fit a 32-bit int; the break stops the character loop after this
                                // single check.
                                Convert.ToInt32(tbxSender.Text);
                                bRet = true;
                            }
                            catch
                            {
                                bRet = false;
                            }
                            break;
                        }
                        else if (item.sType == "Unicode255" || item.sType == "Octet255" || item.sType == "Octet64" ||
                                    item.sType == "VisString255" || item.sType == "VisString129" || item.sType == "VisString64" || 
                                    item.sType == "VisString32" ||
                                    item.sType == "Timestamp" || item.sType == "EntryTime")
                        {
                            // String, octet and time types accept any character, so the loop only
                            // counts them and bRet stays true.
                            iCountVal++;
                        }
                        else
                        {
                            // All other types are treated as integers: digits with an optional
                            // leading sign, so "+12" passes and "1.0" fails on the dot.
                            if ((tmpValueString[i] >= '0') & (tmpValueString[i] <= '9'))
                                iCountVal++;
                            else if ((iCountVal == 0) & ((tmpValueString[i] == '-') | (tmpValueString[i] == '+')))
                                iCountVal++;
                            else
                            {
                                bRet = false;
                                break;
                            }
                        }
                    }
                    break;
            }
            // The message is picked after the switch from the same upper-case type. For strings,
            // "###" in the text is replaced by sMax so the message shows the allowed length.
            if (!bRet && tmpProperty.gtyValue.sType.ToUpper() == "IP")
                sErrorMessage = CXMLPrgDescription.GetElementText("sMsg_IPStringError");
            else if (!bRet && tmpProperty.gtyValue.sType.ToUpper() == "STRING")
                sErrorMessage = CXMLPrgDescription.GetElementText("sMsg_StringError").Replace("###", tmpProperty.gtyValue.sMax);
            else if (!bRet && tmpProperty.gtyValue.sType.ToUpper() == "VARNAME")
                sErrorMessage = CXMLPrgDescription.GetElementText("sMsg_VariableNameError");
            else if (!bRet && (tmpProperty.gtyValue.sType.ToUpper() == "BYTE" || tmpProperty.gtyValue.sType.ToUpper() == "UINT" || tmpProperty.gtyValue.sType.ToUpper() == "INT"))
                sErrorMessage = CXMLPrgDescription.GetElementText("sMsg_ValueError");
            else if (!bRet && tmpProperty.gtyValue.sType.ToUpper() == "CDATAATTRIBUTE.STYPE")
                sErrorMessage = CXMLPrgDescription.GetElementText("sMsg_InitvalueError");
            // Earlier marks are cleared on every check, so a corrected entry loses its error icon
            // and only the current failure is shown.
            epErrorProvider.Clear();
            if (!bRet)
            {
                // The message box is modal, so the error icon is set on the box only after the
                // user closes it.
                MessageBox.Show(sErrorMessage, CXMLPrgDescription.GetElementText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                epErrorProvider.SetError(tbxSender, sErrorMessage);
            }
            return bRet;
        }
        #endregion Datenkonolle

        #endregion Eventhandling

        /// <summary>
        /// Writes the trigger option of the selected node from the clicked radio button's name:
        /// "rbtnNone" clears it, and the others store "dchg", "qchg" or "dupd". The node must be
        /// exactly a CdataAttribute by type name; any other node or button name leaves everything
        /// unchanged.
        /// </summary>
        private void rbtn_Click(object sender, EventArgs e)
        {
            RadioButton tmpSender = (RadioButton)sender;

            if (this._tnCurrentAuswahlNodeR.GetType().Name == "CdataAttribute")
            {
                CdataAttribute tmpNode = (CdataAttribute)this._tnCurrentAuswahlNodeR;
                if (tmpSender.Name == "rbtnNone")
                    tmpNode.sTrgOpt = "";
                else if (tmpSender.Name == "rbtnDchg")
                    tmpNode.sTrgOpt = "dchg";
                else if (tmpSender.Name == "rbtnQchg")
                    tmpNode.sTrgOpt = "qchg";
                else if (tmpSender.Name == "rbtnDupd")
                    tmpNode.sTrgOpt = "dupd";
            }
        }

        /// <summary>
        /// Removes all validation marks when focus leaves the whole control, so error icons do not
        /// stay visible once the user has moved elsewhere.
        /// </summary>
        private void PropertyBox_Leave(object sender, EventArgs e)
        {
            this.epErrorProvider.Clear();
        }

        /// <summary>
        /// The components container is disposed only on an explicit dispose and only if it exists.
        /// The base call always runs, so the control's own resources are released in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
