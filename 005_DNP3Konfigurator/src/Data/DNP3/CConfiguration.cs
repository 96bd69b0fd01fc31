/*
 * Holds the top-level DNP3 configuration node and writes its secure-authentication part as PLC
 * assignment text. The constructor loads the property set and subscribes handlers to every
 * property. Those handlers then check Level2 conformity, open the sub-dialogs for the SecAuth_Dlg
 * and SecThreshold_Dlg frames, and keep the key text boxes limited to hex with a length counter.
 * SecThreshold and SecUser write statements to a StreamWriter using the current property values.
 * StringToHEX turns a key string into a list of byte literals for SecUser.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using DNP3Konfigurator.GUI;

using DNP3Konfigurator.Data.DNP3;
using DNP3Konfigurator.Data.DNP3.Basic;
#endregion


namespace DNP3Konfigurator.Data.DNP3
{
    #region steuer block
    class CConfiguration : CTreeBase
	{
        #region Konstruktoren/Destruktoren
        public CConfiguration()
		{
			CpropertyModel.CobjectDescription cDescriptionObject = CpropertyModel.GetMyProperties(this.GetType());
				
			Properties = cDescriptionObject.Properties;
				
			NodeName = cDescriptionObject.Description;
			NodeDescription = cDescriptionObject.Description;
			ImageIndex = (int)eImageIndex.Configuration;
				
			foreach(CProperty propAct in Properties)
			{
				// The local handler is subscribed before the base handler, and multicast delegates
				// run in subscription order. So a Level2Conform rollback to "0" happens before the
				// base handler sees the change.
				propAct.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_PropertyChanged);
				propAct.PropertyChangedEvent += new CProperty.SenderHandler(base.Event_PropertyChanged);
				propAct.PropertyTextChangedEvent += new CProperty.SenderHandler(this.Event_PropertyTextChanged);
				//Check Visible Condition, and if not C_INVISIBLE add it to a list in properties that objects propAct
			    CheckPropertyForInvisible(propAct);
			}
        }
        #endregion

        #region Eventhandling

        /// <summary>
        /// Works as an else-if chain. A Level2Conform change to any value other than "1" still
        /// falls through to the later checks, and a Button property never reaches the
        /// Update_AvailableChars branch.
        /// </summary>
        private void Event_PropertyChanged(object sender, System.EventArgs e, CProperty cRaiseProperty)
        {
            if (cRaiseProperty.Name == "Level2Conform" && cRaiseProperty.Value.Value == "1")
            {
                // Runs only when the box is being switched on. On failure the checkbox is cleared
                // and the stored value is set back to "0", so the control and the model stay in
                // step.
                CPlausibilityCheck cPlausCheck = new CPlausibilityCheck();

                if (!cPlausCheck.Check_Level2Conformation())
                {
                    MessageBox.Show(ClanguageModel.GetText("sMsg_Level2Conform"), ClanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ((CheckBox)cRaiseProperty.Control).Checked = false;
                    cRaiseProperty.Value.Value = "0";
                }
            }
            else if (cRaiseProperty.ComponentType == typeof(Button) && sender != null)
            {
                // Both dialogs get the properties whose Position.Frame equals the button's Name,
                // and they use a fixed client height of 700.
                if (cRaiseProperty.Name == "SecAuth_Dlg")
                {
                    FormAdditionalParameter cDlg = new FormAdditionalParameter();
                    cDlg.SetSize(new Size(cDlg.ClientSize.Width, 700));
                    cDlg.ShowDialog(Properties.FindAll(x => x.Position.Frame == cRaiseProperty.Name), cRaiseProperty.Description.Text);
                }
                else if (cRaiseProperty.Name == "SecThreshold_Dlg")
                {
                    FormAdditionalParameter cDlg = new FormAdditionalParameter();
                    cDlg.SetSize(new Size(cDlg.ClientSize.Width, 700));
                    cDlg.ShowDialog(Properties.FindAll(x => x.Position.Frame == cRaiseProperty.Name), cRaiseProperty.Description.Text);
                }
            }
            else if (cRaiseProperty.Name == "SecAuthVar" || cRaiseProperty.Position.Frame == "SecAuth_Dlg")
            {
                Update_AvailableChars();
            }
        }

        /// <summary>
        /// Same check as the last branch of Event_PropertyChanged, so typing into a key box filters
        /// it and updates its counter on every edit.
        /// </summary>
        private void Event_PropertyTextChanged(object sender, System.EventArgs e, CProperty cRaiseProperty)
        {
            if (cRaiseProperty.Name == "SecAuthVar" || cRaiseProperty.Position.Frame == "SecAuth_Dlg")
            {
                Update_AvailableChars();
            }
        }
        #endregion
        #region Methoden
        /// <summary>
        /// Refreshes the authority key and the six user keys. Each pair is a counter property and
        /// the key property it counts.
        /// </summary>
        private void Update_AvailableChars()
        {
            //Update CharKey Properties if Var Select has been changed
            SetAvailableChars("SecAuthKey_Char", "SecAuthKey");

            SetAvailableChars("User1_KeyChar", "User1_Key");
            SetAvailableChars("User2_KeyChar", "User2_Key");
            SetAvailableChars("User3_KeyChar", "User3_Key");
            SetAvailableChars("User4_KeyChar", "User4_Key");
            SetAvailableChars("User5_KeyChar", "User5_Key");
            SetAvailableChars("User6_KeyChar", "User6_Key");
        }
        /// <summary>
        /// Removes every character that is not a hex digit, caps the key length and writes an
        /// "entered/max" counter. The limit is 32 characters when SecAuthKeyWrap is "1" and 64
        /// otherwise. Does nothing unless both properties exist and both controls are TextBoxes.
        /// </summary>
        private void SetAvailableChars(string sPropCharKeyName, string sPropKeyName)
        {
            List<char> chars = new List<char>(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F', 'a', 'b', 'c', 'd', 'e', 'f' });

            int BytesofKey = GetPropertyValueByName("SecAuthKeyWrap") == "1" ? 32 : 64;

            CProperty cProperty_keyChars = GetPropertyByName(sPropCharKeyName);
            CProperty cProperty_key = GetPropertyByName(sPropKeyName);


            if (cProperty_keyChars != null && cProperty_key != null &&
                cProperty_keyChars.ComponentType != null && 
                cProperty_keyChars.Control is TextBox && cProperty_key.Control is TextBox)
            {
                string sAllKeyChars = string.Empty;

                // The caret position is saved before Text is reassigned below, so it can be put
                // back after the filtered text is written.
                int iCursor = ((TextBox)cProperty_key.Control).SelectionStart;
               
                foreach (char cKeyChar in ((TextBox)cProperty_key.Control).Text)
                {
                    if( chars.Contains(cKeyChar))
                    {
                        sAllKeyChars += cKeyChar;
                    }
                }

                ((TextBox)cProperty_key.Control).Text = sAllKeyChars;

                // Example: 5 valid characters with SecAuthKeyWrap "1" give the counter text
                // "05/32", and the filtered text is stored in the key property's Value.
                if (((TextBox)cProperty_key.Control).Text.Length <= BytesofKey)
                {
                   
                    cProperty_keyChars.Value.Value = ((TextBox)cProperty_key.Control).Text.Length.ToString("D2") + "/" + BytesofKey.ToString("D2");
                    ((TextBox)cProperty_keyChars.Control).Text = cProperty_keyChars.Value.Value;
                   

                    cProperty_key.Value.Value = ((TextBox)cProperty_key.Control).Text;
                    ((TextBox)cProperty_key.Control).SelectionStart = iCursor;
                }
                else
                {
                    ((TextBox)cProperty_key.Control).Text = ((TextBox)cProperty_key.Control).Text.Remove(BytesofKey);
                    ((TextBox)cProperty_key.Control).SelectionStart = BytesofKey;
                }
                

            }
        }
        /// <summary>
        /// Writes one structured-text assignment per threshold. Each value is copied exactly as
        /// stored, with no check that it is numeric.
        /// </summary>
        public void SecThreshold(StreamWriter swCodeWriter)
        {
            swCodeWriter.WriteLine("gtySecOptions.tyConfThresholds.wUnExpMsg := " + GetPropertyValueByName("UnexpectedMessages") + ";");
            swCodeWriter.WriteLine("gtySecOptions.tyConfThresholds.wAuthorFail := " + GetPropertyValueByName("AuthorizationFailures") + ";");
            swCodeWriter.WriteLine("gtySecOptions.tyConfThresholds.wAuthenFail := " + GetPropertyValueByName("AuthenticationFailures") + ";");
            swCodeWriter.WriteLine("gtySecOptions.tyConfThresholds.wReplyTimeout := " + GetPropertyValueByName("ReplyTimeouts") + ";");
            swCodeWriter.WriteLine("gtySecOptions.tyConfThresholds.wAuthReKeys := " + GetPropertyValueByName("RekeysAuthenFailure") + ";");
            swCodeWriter.WriteLine("gtySecOptions.tyConfThresholds.wTotalMsgSent := " + GetPropertyValueByName("TotalMessagesTx") + ";");
            swCodeWriter.WriteLine("gtySecOptions.tyConfThresholds.wTotalMsgReceived := " + GetPropertyValueByName("TotalMessagesRx") + ";");
            swCodeWriter.WriteLine("gtySecOptions.tyConfThresholds.wCriticalMsgSent := " + GetPropertyValueByName("CriticalMessagesTx") + ";");
            swCodeWriter.WriteLine("gtySecOptions.tyConfThresholds.wCriticalReceived := " + GetPropertyValueByName("CriticalMessagesRx") + ";");
            swCodeWriter.WriteLine("gtySecOptions.tyConfThresholds.wDiscardedMsg := " + GetPropertyValueByName("DiscardedMessages") + ";");
            swCodeWriter.WriteLine("gtySecOptions.tyConfThresholds.wErrMsgSent := " + GetPropertyValueByName("ErrorMessagesTx") + ";");
            swCodeWriter.WriteLine("gtySecOptions.tyConfThresholds.wErrorMsgReceived := " + GetPropertyValueByName("ErrorMessagesRx") + ";");
            swCodeWriter.WriteLine("gtySecOptions.tyConfThresholds.wSuccsessfulAuth := " + GetPropertyValueByName("SuccessAuthentications") + ";");
            swCodeWriter.WriteLine("gtySecOptions.tyConfThresholds.wSessKeyChanged := " + GetPropertyValueByName("SessKeyChanges") + ";");
            swCodeWriter.WriteLine("gtySecOptions.tyConfThresholds.wSessKeyChangedFail := " + GetPropertyValueByName("FailSessKeyChanges") + ";");
            swCodeWriter.WriteLine("gtySecOptions.tyConfThresholds.wUpdateKeyChanged := " + GetPropertyValueByName("UpKeyChanges") + ";");
            swCodeWriter.WriteLine("gtySecOptions.tyConfThresholds.wUpdateKeyChangedFail := " + GetPropertyValueByName("FailUpKeyChanges") + ";");
        }
        public void SecUser(StreamWriter swCodeWriter)
        {
            // SecAuthCountUser is stored as a count beyond the first user, so "2" gives 3 users
            // and the loop runs for i = 1 to 3. Convert.ToByte throws on text that is not a number
            // from 0 to 255.
            int iCountUser = 1 + Convert.ToByte(GetPropertyValueByName("SecAuthCountUser"));
            byte byExMethod = Convert.ToByte(GetPropertyValueByName("SecAuthVar"));
            byte byAES = Convert.ToByte( GetPropertyValueByName("SecAuthKeyWrap"));

            // The whole block is guarded by xInitSecAuth and sets it to TRUE at the end, so the
            // generated PLC code does this setup only once.
            swCodeWriter.WriteLine("IF (gtyDNP3_IniSecAuth.xInitSecAuth = FALSE) THEN ");
            // Exchange method 1 writes one authority key before the users. Method 0 instead writes
            // an update key per user inside the loop.
            if (byExMethod == 1)
            {
                swCodeWriter.WriteLine("\tgaAuthorityKey := fDNP3_InitUpdateKey(" + StringToHEX(GetPropertyValueByName("SecAuthKey"), byAES) + "bySize := 32);");
                swCodeWriter.WriteLine("");
            }

            for (int i = 1; i <= iCountUser; i++)
            {
                swCodeWriter.WriteLine("\t(*" + i + " User *)");
                swCodeWriter.WriteLine("\tatyAuthUser[" + i + "].wUSR := " + GetPropertyValueByName("User" + i + "_USR") + ";");
                // Role "7" is written as 32768. Every other role value is written as it is stored.
                swCodeWriter.WriteLine("\tatyAuthUser[" + i + "].wUsrRole := " + (GetPropertyValueByName("User" + i + "_Role") == "7" ? "32768;" : GetPropertyValueByName("User" + i + "_Role") + ";"));
                swCodeWriter.WriteLine("\tatyAuthUser[" + i + "].tyUsrThresholds.wKeyStatusCount := " + GetPropertyValueByName("User" + i + "_KeyStatusCount") + ";");
                swCodeWriter.WriteLine("\tatyAuthUser[" + i + "].tyUsrThresholds.wKeyMsgCount := " + GetPropertyValueByName("User" + i + "_KeyMsgCount") + ";");
                swCodeWriter.WriteLine("\tatyAuthUser[" + i + "].tyUsrThresholds.wKeyStatusCount := " + GetPropertyValueByName("User" + i + "_KeyStatusCount") + ";");
                swCodeWriter.WriteLine("\tatyAuthUser[" + i + "].tyUsrThresholds.tExKeyChangeTimeOut := " + GetPropertyValueByName("User" + i + "_KeyTimeOut") + ";");

                if (byExMethod == 0)
                {
                    swCodeWriter.WriteLine("\tatyAuthUser[" + i + "].aUpdateKey := fDNP3_InitUpdateKey(" + StringToHEX(GetPropertyValueByName("User" + i + "_Key"), byAES) + "bySize := 32);");
                }
                else if(byExMethod == 1)
                {
                    swCodeWriter.WriteLine("\tatyAuthUser[" + i + "].sName := '" + GetPropertyValueByName("User" + i + "_Name") + "';");
                    swCodeWriter.WriteLine("\tatyAuthUser[" + i + "].wExpInterval := " + GetPropertyValueByName("User" + i + "_ExpInterval") + ";");
                }

                swCodeWriter.WriteLine("");
            }
        
           
            swCodeWriter.WriteLine("\tprgDNP3_SecAuth_Timer.iState := 10;");
            swCodeWriter.WriteLine("\tgtyDNP3_IniSecAuth.xInitSecAuth := TRUE;");
            swCodeWriter.WriteLine("END_IF");
        }

        /// <summary>
        /// Turns a hex string into comma-separated "16#" byte literals. The upper-cased characters
        /// are grouped in pairs by index / 2, so "a1B2" becomes "16#A1, 16#B2". An odd length
        /// leaves a single-digit last group, so "ABC" becomes "16#AB, 16#C".
        /// </summary>
        private string StringToHEX(string sKey,byte byAES)
        {
            sKey = sKey.ToUpper();
            string sHex = string.Empty;
            string sJoin = ", 16#";
            
            sHex = "16#" + string.Join(sJoin, sKey.Select((c, i) => new { c, i }).GroupBy(x => x.i / 2).Select(g => string.Join("", g.Select(x => x.c))));
           
            if (!string.IsNullOrEmpty(sHex))
            {
                // The result always ends in a comma, because SecUser appends "bySize := 32);"
                // right after it. When byAES is 1, the 32-character key (16 bytes) is padded with
                // 16 zero bytes to reach 32. A 64-character key already gives 32 bytes.
                if (byAES == 1)
                {
                    sHex += ", 16#00, 16#00, 16#00, 16#00, 16#00, 16#00, 16#00, 16#00, 16#00, 16#00, 16#00, 16#00, 16#00, 16#00, 16#00, 16#00,";
                }
                else
                {
                    sHex += ", ";
                }
            }
            return sHex;
        }
        #endregion
    }
    #endregion
}
