/*
 * Base class for every generated server object, holding the source element, the parent server
 * object, the shared naming fields and a lazily created identifier.
 */
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using System;

namespace _61850ConfiguratorV3.Engine.CodeGenerator.Server
{
    internal abstract class CServerObject : IServerObject
    {
        private Guid _ID;

        public Guid ID
        {
            get
            {
                // A new Guid is created on the first read and returned unchanged afterwards, so
                // each object keeps one stable ID.
                if (this._ID == Guid.Empty)
                {
                    this._ID = Guid.NewGuid();
                }

                return this._ID;
            }
        }

        public IServerObject Parent { get; set; }

        public IBaseElement Element { get; set; }

        public string InstanceName { get; set; }

        public string FunctionBlockName { get; set; }

        public string Name { get; set; }

        public CServerObject(IBaseElement iEle, IServerObject iParent)
        {
            this.Parent = iParent;
            this.Element = iEle;
        }
    }

}
