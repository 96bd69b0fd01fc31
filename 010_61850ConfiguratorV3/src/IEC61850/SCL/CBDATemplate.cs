/*
 * Pairs a name string with the CDataAttribute it belongs to. The constructor stores both as
 * passed, with no check for null or empty input, and either can be reassigned later.
 */
using _61850ConfiguratorV3.Engine.CPropertyGrid;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.Engine.CPropertyModel;
using _61850ConfiguratorV3.Language;
using _61850ConfiguratorV3.Tools;

namespace _61850ConfiguratorV3.IEC61850.SCL
{
    class CBDATemplate
    {
        public string Name {get;set;}
        public CDataAttribute Parent{ get; set; }

        public CBDATemplate(string sName, CDataAttribute cParent)
        {
            Name = sName;
            Parent = cParent;
        }        
    }
}
