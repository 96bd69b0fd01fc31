using System;
using System.Collections.Generic;
using System.Xml;

namespace BACnetModel
{
    /// <summary>An element of the model tree (net, pool, device, object, property, value).</summary>
    public interface IBacElement
    {
        IBacElement Parent { get; }
        CGuiInfo GuiInfo { get; }
        string Dump();
    }

    /// <summary>Suspends and resumes the change events of an element.</summary>
    public interface IEventUpdater
    {
        void SuspendUpdate();
        void ResumeUpdate();
        void ResumeUpdate(bool force);
        bool IsUpdateDisabled { get; }
    }

    /// <summary>An element that writes itself as one node of the configuration XML.</summary>
    public interface IOblerioXMLConfig
    {
        XmlNode XMLSerialize(XmlDocument doc);
    }

    /// <summary>An element that writes itself as a list of nodes of the configuration XML.</summary>
    public interface IOblerioXMLList
    {
        XmlNodeList XMLSerialize(XmlDocument doc);
    }

    /// <summary>The owner of scan requests (CReqSaver) that is told when they change.</summary>
    public interface IReqSaver
    {
        void FireEvent(CEventUpdater.E_ACTION action);
    }

    /// <summary>A value that holds a string.</summary>
    public interface IStringValueContainer
    {
        string GetString();
    }

    /// <summary>A failure reported by the stack (error, reject, abort, TSM status).</summary>
    public interface IFailureTemp
    {
        enum E_TYPE : uint
        {
            ABORT_REASON,
            REJECT_REASON,
            ERROR_TYPE,
            TSM_STATUS_CODE,
            BAM_RESULT,
            SYSTEM_EXCEPTION
        }

        E_TYPE Type { get; }
    }

    /// <summary>Checks a value to be set on a property (CBacValCheck).</summary>
    public delegate E_FORMAT_ERRORS IsValid(CBacProp prop, object value);

    public delegate void NetworkChangedHandler(object sender, NetworkChgEventArgs e);
}

namespace BACnetModel.ObjLogicFramework
{
    /// <summary>A rule of CObjLogic on the value of a property.</summary>
    public interface ICheck
    {
        bool CheckValue(CBacVal val, CBacProp prop);
        object GetBestValue(CBacVal val, CBacProp prop);
        List<CChanges> RequiredChanges(CBacVal val, CBacProp prop);
    }
}
