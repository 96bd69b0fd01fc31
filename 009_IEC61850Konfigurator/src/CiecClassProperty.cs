/*
 * Holds the settings of one configurable property: keyed descriptions, a save name and flag, a
 * position, a value with default, type and limits, and a condition. Change notifications reach a
 * subscriber only after RegisterEvent has been given a CServer owner; Event_PropertyChanged then
 * forwards them with this property attached. Clone produces an independent copy of the data.
 */
using System;
using System.Collections.Generic;

namespace IEC61850Konfigurator
{
    public class CiecClassProperty
    {
        /// <summary>
        /// Clone copies each entry into a new list, so a copy never shares this list with its
        /// source.
        /// </summary>
        public SortedList<string, stcDescription> gslDescription = new SortedList<string, stcDescription>();
        public stcXMLSave gtyXMLSave = new stcXMLSave();
        public string gsWForm = "";
        public stcPosition gtyPosition = new stcPosition();
        public stcValue gtyValue = new stcValue();
        /// <summary>
        /// Has no initializer, so its strings stay null until assigned.
        /// </summary>
        public stcCondition gtyCondition;

        public struct stcXMLSave
        {
            public string sName;
            public Boolean xSave;
        }

        public struct stcDescription
        {
            public string sLabel;
            public string sDescription;
            public string sTooltip;
        }

        public struct stcPosition
        {
            public string sHor;
            public string sVer;
        }

        public struct stcValue
        {
            public string sValue;
            public string sDefault;
            public string sType;
            public string sMin;
            public string sMax;
        }

        public struct stcCondition
        {
            public string sCondition;
            public string sType;
        }

        public delegate void SenderHandler(object sender, EventArgs e, CiecClassProperty cRaiseProperty);
        public event SenderHandler PropertyChangedEvent;

        public void RegisterEvent(object oOwner)
        {
            // Matches the runtime type's simple name exactly, so any other owner type is ignored.
            // Each call adds another subscription, and the handler then runs once per
            // registration.
            if (oOwner.GetType().Name == "CServer")
            {
                CServer cServer = (CServer)oOwner;
                PropertyChangedEvent += new SenderHandler(cServer.Event_PropertyChanged);
            }
        }

        public void Event_PropertyChanged(object sender, EventArgs e)
        {
            // Does nothing when no handler is registered.
            PropertyChangedEvent?.Invoke(sender, e, this);
        }

        /// <summary>
        /// Struct fields are copied by assignment, but event subscriptions are not carried over to
        /// the copy.
        /// </summary>
        public object Clone()
        {
            CiecClassProperty cCopy = new CiecClassProperty();
            cCopy.gtyXMLSave = this.gtyXMLSave;
            cCopy.gsWForm = this.gsWForm;
            cCopy.gtyPosition = this.gtyPosition;
            cCopy.gtyValue = this.gtyValue;
            cCopy.gslDescription = new SortedList<string, stcDescription>();
            cCopy.gtyCondition = this.gtyCondition;

            foreach (KeyValuePair<string, CiecClassProperty.stcDescription> enDescription in this.gslDescription)
            {
                cCopy.gslDescription.Add(enDescription.Key, enDescription.Value);
            }
            return cCopy;
        }
    }
}
