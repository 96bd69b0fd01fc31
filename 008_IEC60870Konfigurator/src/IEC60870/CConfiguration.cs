/*
 * Configuration node that parents the client nodes; it loads its properties from the global
 * property model and wires up form behaviour for them. The constructor hooks three properties to
 * Event_PropertyChanged, routes every help-button property to Event_HelpButtonClick, and seeds the
 * four task priorities from CGlobal's defaults. SetTaskPriority later sets their range and
 * defaults for the IPC target. The client nodes read its TimeObjectsByGA property when generating
 * code.
 */
using System;
using System.Collections.Generic;

namespace IEC60870_Konfigurator.IEC60870
{
    class CConfiguration : CTreeBase
    {
        public CConfiguration()
        { 
        }

        public CConfiguration(string sName)
        {
            Properties = CGlobal.cPropertyModel.GetMyProperties(this.GetType().Name, sName);

            this.Text = sName;
            this.sNodeName = sName;
            this.ImageIndex = 0;

            // Each hooked property is also passed once to CheckPropertyForInvisible at
            // construction; missing properties are skipped.
            CProperty prop = Properties.Find(x => x.gtyXMLSave.sName == "ClockSyncMode");
            if (prop != null)
            {
                prop.PropertyChangedEvent += new CProperty.SenderHandler(Event_PropertyChanged);
                CheckPropertyForInvisible(prop);
            }
           
            prop = Properties.Find(x => x.gtyXMLSave.sName == "ClockInvalidObj103");
            if (prop != null)
            {
                prop.PropertyChangedEvent += new CProperty.SenderHandler(Event_PropertyChanged);
                CheckPropertyForInvisible(prop); 
            }
            
            prop = Properties.Find(x => x.gtyXMLSave.sName == "SelectBeforeExecute");
            if (prop != null)
            {
                prop.PropertyChangedEvent += new CProperty.SenderHandler(Event_PropertyChanged);
                CheckPropertyForInvisible(prop);
            }

            // The form-type match ignores case. Every matching property gets the handler, but only
            // HelpButton_SQ opens a dialog.
            List<CProperty> list = Properties.FindAll(x => x.gsWForm.ToLower() == "helpbuttonlabel" || x.gsWForm.ToLower() == "helpbutton");

            foreach (CProperty prp in list)
            {
                prp.PropertyChangedEvent += new CProperty.SenderHandler(Event_HelpButtonClick);
            }

            // Priorities are numbered consecutively from the target's default: with a default
            // priority of 5, Task1 to Task4 get 5, 6, 7 and 8. nPrio advances only when a property
            // is found, so a missing Task2Prio makes Task3Prio 6. sDefault and sValue get the same
            // number because the increment is postfix on its second use.
            List<string> sProps = new List<string>() { "Task1Prio", "Task2Prio", "Task3Prio", "Task4Prio" };
            int nPrio = 0;

            foreach (string sPropName in sProps)
            {
                CProperty cPropTask = Properties.Find(x => x.gtyXMLSave.sName == sPropName);
                if (cPropTask != null)
                {
                    cPropTask.gtyValue.sMin = CGlobal.GetDefaultTaskPrio().Min.ToString();
                    cPropTask.gtyValue.sMax = CGlobal.GetDefaultTaskPrio().Max.ToString();
                    cPropTask.gtyValue.sDefault = (CGlobal.GetDefaultTaskPrio().Priority + nPrio).ToString();
                    cPropTask.gtyValue.sValue = (CGlobal.GetDefaultTaskPrio().Priority + nPrio++).ToString();
                }
            }
        }

        /// <summary>
        /// Opens the help dialog modally for HelpButton_SQ; clicks from any other help property are
        /// ignored.
        /// </summary>
        private void Event_HelpButtonClick(object sender, EventArgs e, CProperty cRaiseProperty)
        {
            if (cRaiseProperty.gsName == "HelpButton_SQ")
            {
                Help.FormHelp_COTStruct dlg = new Help.FormHelp_COTStruct();
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Applies only to the IPC target, setting range 1 to 15 and defaults 7, 8, 9 and 10 for
        /// the four task priorities. sValue is left as it is, so a value set earlier stays even if
        /// it differs from the new default. On other targets nothing changes.
        /// </summary>
        public void SetTaskPriority()
        {  
            if (CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC)
            {
                CProperty cPropTask = Properties.Find(x => x.gtyXMLSave.sName == "Task1Prio");
                if (cPropTask != null)
                {
                    cPropTask.gtyValue.sMin = "1";
                    cPropTask.gtyValue.sMax = "15";
                    cPropTask.gtyValue.sDefault = "7";
                }
                cPropTask = Properties.Find(x => x.gtyXMLSave.sName == "Task2Prio");
                if (cPropTask != null)
                {
                    cPropTask.gtyValue.sMin = "1";
                    cPropTask.gtyValue.sMax = "15";
                    cPropTask.gtyValue.sDefault = "8";
                }
                cPropTask = Properties.Find(x => x.gtyXMLSave.sName == "Task3Prio");
                if (cPropTask != null)
                {
                    cPropTask.gtyValue.sMin = "1";
                    cPropTask.gtyValue.sMax = "15";
                    cPropTask.gtyValue.sDefault = "9";
                }
                cPropTask = Properties.Find(x => x.gtyXMLSave.sName == "Task4Prio");
                if (cPropTask != null)
                {
                    cPropTask.gtyValue.sMin = "1";
                    cPropTask.gtyValue.sMax = "15";
                    cPropTask.gtyValue.sDefault = "10";
                }
            }
        }
    }
}
