/*
 * Holds the settings of one configurable property: its name, descriptions keyed by string, XML
 * save name and flag, form position, value limits, visibility and disable conditions, and the
 * Windows Forms control that shows it. Listeners subscribe through PropertyChangedEvent, and
 * Event_PropertyChanged calls them with this instance attached. Clone builds an independent copy
 * whose lists can be edited without touching the original.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace IEC60870_Konfigurator.IEC60870
{
    public class CProperty
    {
        public String gsName = "";
        public SortedList<String, stcDescription> gslDescription = new SortedList<string, stcDescription>();
        public stcXMLSave gtyXMLSave = new stcXMLSave();
        public String gsWForm = "";
        public stcPosition gtyPosition = new stcPosition();
        public stcValue gtyValue = new stcValue();
        public List<stcVisible> glVisible = new List<stcVisible>();
        public List<stcDisable> glDisable = new List<stcDisable>();
        public Boolean gxVisible = true;
        public Boolean gxReadonly;
        public Control gWindowsFormRef;
        public Boolean gxAutoDeclareValue;
        public String gsLinkAdr = "";
        public Boolean gxAutoDeclareProp;
        
        public struct stcDescription
        {
            public String sLabel;
            public String sDescription;
        }

        public struct stcXMLSave
        {
            public String sName;
            public Boolean xSave;
        }

        public struct stcPosition
        {
            public String sHor;
            public String sVer;
            public String sLen;
        }

        public struct stcValue
        {
            public String sValue;
            public Boolean xVarname;
            public String sType;
            public String sDefault;
            public String sMin;
            public String sMax;
            public Boolean xHashAccepted;
        }

        public struct stcVisible
        {
            public String sXMLSaveName;
            public String sCondition; 
        }

        public struct stcDisable
        {
            public String sXMLSaveName;
            public String sCondition; 
        }

        
        public delegate void SenderHandler(object sender, EventArgs e, CProperty cRaiseProperty);
        /// <summary>
        /// Backing delegate for PropertyChangedEvent; the custom add and remove accessors combine
        /// handlers into it and take them out again.
        /// </summary>
        private SenderHandler SenderEvent;
        public event SenderHandler PropertyChangedEvent 
        { 
            add{SenderEvent += value;} 
            remove{SenderEvent -= value;} 
        }
        /// <summary>
        /// Returns true only when at least one handler was registered and invoked, and false when
        /// there are no subscribers. Each handler receives this instance as its third argument.
        /// </summary>
        public Boolean Event_PropertyChanged(object sender, EventArgs e)
        {
            if (SenderEvent != null)
            {
                SenderEvent(sender, e, this);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Leaves gxReadonly, gWindowsFormRef and the event subscribers at their defaults on the
        /// copy.
        /// </summary>
        public Object Clone()
        {
            CProperty cp = new CProperty();

            cp.gsName = this.gsName;
            // These fields are structs, so the assignment copies them by value, and the strings
            // inside are immutable.
            cp.gtyXMLSave = this.gtyXMLSave;
            cp.gsWForm = this.gsWForm;
            cp.gtyPosition = this.gtyPosition;

            cp.gxAutoDeclareProp = this.gxAutoDeclareProp;
            cp.gtyValue = this.gtyValue;
            cp.gsLinkAdr = this.gsLinkAdr;

            // A fresh list means adding to or removing from the copy's conditions leaves this
            // instance's list unchanged.
            cp.glVisible = new List<CProperty.stcVisible>();
            foreach (CProperty.stcVisible hsTemp in this.glVisible)
            {
                cp.glVisible.Add(hsTemp);
            }

            cp.glDisable = new List<CProperty.stcDisable>();
            foreach (CProperty.stcDisable hsTemp in this.glDisable)
            {
                cp.glDisable.Add(hsTemp);
            }
            cp.gxVisible = this.gxVisible;
            cp.gxAutoDeclareValue = this.gxAutoDeclareValue;

            cp.gslDescription = new SortedList<string, stcDescription>();
            foreach (KeyValuePair<String, stcDescription> hsTemp in this.gslDescription)
            {
                // The source is itself a SortedList, so its keys are unique and Add cannot hit a
                // duplicate key.
                cp.gslDescription.Add(hsTemp.Key, hsTemp.Value);
            }

            return cp;
        }

    }
}
