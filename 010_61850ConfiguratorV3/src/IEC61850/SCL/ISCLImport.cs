/*
 * Exposes the results of an SCL import: an edition string, the produced project and the collected
 * status-box messages.
 */
using System.Collections.Generic;
using _61850ConfiguratorV3.GUI.UserInterface;

namespace _61850ConfiguratorV3.IEC61850.SCL
{
    interface ISCLImport
    {
        string Edition { get; set; }
        List<uiStatusBox.stcMsgListEntry> MessageList { get; set; }
        C61850Project ImportedProject { get; set; }
    }
}
