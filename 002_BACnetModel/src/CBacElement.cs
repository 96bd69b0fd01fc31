/*
 * Generic base for model elements: it holds a typed parent link and per-element GUI info, and
 * inherits the suspend counter from CEventUpdater. The parent is exposed both as ParentType and as
 * IBacElement, so GetPath and BMTools.GetNet can climb any chain without knowing concrete parent
 * types. Every constructor creates the GUI info through the virtual AllocateGuiInfo.
 */
namespace BACnetModel
{
    using System;

    public abstract class CBacElement<SelfType, ParentType> : CEventUpdater, IBacElement where SelfType: IBacElement where ParentType: class
    {
        protected ParentType m_parent;
        protected CGuiInfo m_guiInfo;//za GUI

        public virtual int CompareTo(SelfType other)
        {
            return this.CompareTo((IBacElement)other);
        }

        /// <summary>
        /// This returns 0 only when Equals holds and 1 otherwise, in both directions, so it gives
        /// no ordering and only tells equal from unequal.
        /// </summary>
        public virtual int CompareTo(IBacElement other)
        {
            return this.Equals(other) ? 0 : 1;
        }

        public virtual string Dump()
        {
            return this.ToString();
        }

        /// <summary>
        /// Names are prepended while climbing, up to and including the first ancestor of the given
        /// type. For example, a point under a device under a network, asked for CBacNet, gives "Net
        /// \ Dev \ Point". With no matching ancestor, or a null type, the path runs to the root.
        /// </summary>
        public virtual string GetPath(Type type)
        {
            string path = string.Empty;
            for (IBacElement elem = this; elem != null; elem = elem.Parent)
            {
                path = elem.ToString() + ((path.Length <= 0) ? "" : (" \\ " + path));
                if (BMTools.IsType(elem, type))
                {
                    break;
                }
            }
            return path;
        }

        private void Init()
        {
            this.m_guiInfo = this.AllocateGuiInfo();
        }

        /// <summary>
        /// This is called from the constructors, so an override runs before the derived constructor
        /// body and must not depend on fields set there.
        /// </summary>
        protected virtual CGuiInfo AllocateGuiInfo()
        {
            return new CGuiInfo();
        }

        public CBacElement()
        {
            this.m_guiInfo = this.AllocateGuiInfo();
        }

        public CBacElement(ParentType parent)
        {
            this.m_guiInfo = this.AllocateGuiInfo();
            this.m_parent = parent;
        }

        public ParentType Parent
        {
            get
            {
                return this.m_parent;
            }
            internal set
            {
                this.m_parent = value;
            }
        }

        /// <summary>
        /// ParentType is only constrained to class, so a parent that does not implement IBacElement
        /// makes this cast throw.
        /// </summary>
        public virtual IBacElement GenericParent
        {
            get
            {
                return (IBacElement)this.m_parent;
            }
        }

        IBacElement IBacElement.Parent
        {
            get
            {
                return (IBacElement)this.m_parent;
            }
        }

        public virtual CGuiInfo GuiInfo
        {
            get
            {
                return this.m_guiInfo;
            }
            internal set
            {
                this.m_guiInfo = value;
            }
        }
    }
}
