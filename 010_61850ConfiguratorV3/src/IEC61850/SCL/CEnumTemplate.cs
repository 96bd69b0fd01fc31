/*
 * Links a name string to a CEnum object. The constructor stores both as passed, without
 * validation, and either can be replaced later through its property setter.
 */
using System;
using _61850ConfiguratorV3.Engine.CPropertyGrid;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.Engine.CPropertyModel;
using _61850ConfiguratorV3.Language;
using _61850ConfiguratorV3.Tools;

namespace _61850ConfiguratorV3.IEC61850.SCL
{
    class CEnumTemplate
    {
        public string Name { get; set; }
        public CEnum Enum { get; set; }

        public CEnumTemplate(string sName, CEnum cEnum)
        {
            Name = sName;
            Enum = cEnum;
        }

    }
}
