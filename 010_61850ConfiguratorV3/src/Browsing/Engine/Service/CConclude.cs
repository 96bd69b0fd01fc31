/*
 * Conclude job that ends an MMS session. Request starts from the two MMS bytes and appends the
 * presentation, session and transport headers in order outward, each given the byte count so far,
 * then reverses the whole list. Response marks the job RECEIVED so that CMMS removes it, logs
 * completion to uiStatusBox and raises EventReceived.
 */
using _61850ConfiguratorV3.Browsing.Engine.OSI;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.GUI.UserInterface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace _61850ConfiguratorV3.Browsing.Engine.Service
{
    internal class CConclude : CServiceBase, IService
    {
        public delegate void ReceivedEventHandler(CConclude Class);
        public event ReceivedEventHandler EventReceived;

        public uiStatusBox uiStatusBox { get; set; }

        public byte[] Request(Func<byte[]> FuncGetInvokeID)
        {
            List<byte> lData = new List<byte>();

            lData.AddRange(new byte[] { 0, 139 });

            lData.AddRange(CISO8823.GetMsg_UserData(lData.Count));

            lData.AddRange(CISO8327.GetMsg_DT(lData.Count));
            lData.AddRange(CISO8327.GetMsg_GivesToken(lData.Count));

            lData.AddRange(CISO8073.GetMsg_DT(lData.Count));

            return lData.ToArray().Reverse().ToArray();
        }

        public void Response(List<byte> lData)
        {
            Status = ENUM_STATUS.RECEIVED;
            uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sBrowse_ConcludeJobDone"), "", "", "");
            if (EventReceived != null)
                EventReceived(this);
        }

    }
}
