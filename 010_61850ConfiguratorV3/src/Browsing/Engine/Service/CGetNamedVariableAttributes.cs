/*
 * Asks the peer for the members of one named variable list and adds a data-set entry for each
 * member under that data set's node in the project tree. Request resets DataSetEntries and encodes
 * DataSetName and DeviceName innermost first under invoke-ID, presentation, session and transport
 * layers, then reverses the bytes. Response skips a leading element, parses each listed variable
 * through CTools.ListOfVariable, adds the entries, raises EventReceived and sets RECEIVED. A wrong
 * list tag or an empty list leaves Status unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _61850ConfiguratorV3.IEC61850;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using System.Windows.Forms;
using _61850ConfiguratorV3.GUI.UserInterface;

namespace _61850ConfiguratorV3.Browsing.Engine.Service
{
    internal class CGetNamedVariableAttributes : CServiceBase, IService
    {
        public delegate void ReceivedEventHandler(CGetNamedVariableAttributes Class);
        public event ReceivedEventHandler EventReceived;

        public string DataSetName { get; set; }
        public string DeviceName { get; set; }
        public C61850Project Project { get; set; }
        public uiStatusBox uiStatusBox { get; set; }

        public List<CTools.CMMS_ObjectName> DataSetEntries { get; set; }

        public CGetNamedVariableAttributes() { }

        public byte[] Request(Func<byte[]> FuncGetInvokeID)
        {
            // The list is replaced on every request, so entries from an earlier reply never mix
            // with a new one.
            DataSetEntries = new List<CTools.CMMS_ObjectName>();

            List<byte> lData = new List<byte>();

            // DataSetName is appended before DeviceName. Since the whole list is reversed,
            // DeviceName's element comes first on the wire.
            lData.AddRange(CASN1.Encoding_Specific(DataSetName, 26));
            lData.AddRange(CASN1.Encoding_Specific(DeviceName, 26));
            lData.AddRange(CASN1.Encoding_Struct(161, lData.Count));
            lData.AddRange(CASN1.Encoding_Struct(172, lData.Count));
            lData.AddRange(CASN1.Encoding_Specific(FuncGetInvokeID(), 2));
            lData.AddRange(CASN1.Encoding_Struct(160, lData.Count));
            lData.AddRange(OSI.CISO8823.GetMsg_UserData(lData.Count));
            lData.AddRange(OSI.CISO8327.GetMsg_DT(lData.Count));
            lData.AddRange(OSI.CISO8327.GetMsg_GivesToken(lData.Count));
            lData.AddRange(OSI.CISO8073.GetMsg_DT(lData.Count));

            return lData.ToArray().Reverse().ToArray();
        }

        public void Response(List<byte> lData)
        {
            //Response: No result
            ushort sTag = CASN1.GetTag(lData);
            uint uiLen = CASN1.GetLen(lData);

            // The element's first byte is read and all of its bytes are dropped; only its length
            // is checked. Any other tag just posts a message and parsing goes on.
            if (sTag == 0x00) //Result
            {
                if (uiLen == 0 || uiLen > lData.Count)
                {
                    Status = ENUM_STATUS.ERROR;
                    return;
                }

                bool xNoResult = Convert.ToBoolean(lData[0]);
                lData.RemoveRange(0, (int)uiLen);
            }
            else uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                CLanguageModel.GetText("sBrowse_GetNamedVariableAttributeTAGExpect"),
                "0x80", sTag.ToString("X2"));

            //Response: ListOfVariable
            sTag = CASN1.GetTag(lData);
            uiLen = CASN1.GetLen(lData);

            if (sTag == 0x01) //SEQUENCE OF
            {
                // An empty sequence falls through, so nothing is added, no event fires and Status
                // stays as it was.
                if (uiLen != 0)
                {
                    int iLen = 0;
                    uint uiL = 0x00;

                    // Each entry counts as 2 header bytes plus the length ListOfVariable reports
                    // in uiL.
                    while (iLen < uiLen)
                    {
                        DataSetEntries.Add(CTools.ListOfVariable(lData, out uiL, uiStatusBox));
                        iLen += 2 + (int)uiL;
                    }

                    GetNameList_AddDataSetEntry();

                    if (EventReceived != null) EventReceived(this);
                    Status = ENUM_STATUS.RECEIVED; //set mode: read

                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO,
                        CLanguageModel.GetText("sBrowse_GetNamedVariableAttributeJobDone"));
                    return;
                }
            }
            else uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                CLanguageModel.GetText("sBrowse_GetNamedVariableAttributeTAGExpect"),
                "0xA1", sTag.ToString("X2"));
        }

        private void GetNameList_AddDataSetEntry()
        {
            // Only an element whose exact type is CServer matches, not a subclass.
            IBaseElement Root = Project.Find(x => x.GetType() == typeof(CServer));
            //Lookfor existing objects
            string sPath = Root.Name + "$" + DeviceName + "$" + DataSetName.Insert(DataSetName.IndexOf("$"), "$DataSets");

            // The data set is looked for inside its DataSets folder: LLN0$DS1 becomes
            // Root.Name$DeviceName$LLN0$DataSets$DS1. DataSetName must contain '$', because Insert
            // at index -1 throws.
            IBaseElement FC = Project.GetElementByPath(sPath, '$');
            if (FC != null)
            {
                foreach (var item in DataSetEntries)
                {
                    //Suche nach allen Referenzen
                    IBaseElement iBase = Project.GetElementByPath(Root.Name + "$" + item.Domain + "$" + item.Item, '$');
                    // A resolved member becomes an entry built by SetNew from the existing
                    // element. An unresolved one is added empty, and its name and text are set to
                    // the full path after insertion.
                    if (iBase != null) //Element reference found
                    {
                        CDataSetEntry DataSetEntry = new CDataSetEntry();
                        DataSetEntry.GetMyProperties(CGlobal.ENUM_61850_TARGET.Client);
                        DataSetEntry.SetNew(iBase, Project);

                        Project.AddElement(FC.ID, DataSetEntry); //Add Clone
                    }
                    else //Element reference not found
                    {
                        CDataSetEntry NewDataSetEntry = new CDataSetEntry();
                        NewDataSetEntry.GetMyProperties(CGlobal.ENUM_61850_TARGET.Client);
                        Project.AddElement(FC.ID, NewDataSetEntry);

                        NewDataSetEntry.Name = Root.Name + "$" + item.Domain + "$" + item.Item;
                        NewDataSetEntry.Text = NewDataSetEntry.Name;
                    }
                }
            }
            else uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                CLanguageModel.GetText("sBrowse_GetNamedVariableAttributeDSError"),
                DataSetName);
        }
    }
}
