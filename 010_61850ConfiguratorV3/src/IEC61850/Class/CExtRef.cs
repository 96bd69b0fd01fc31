/*
 * Builds the external-reference entry that ties a subscribed signal to a data element of the
 * server model. The main constructor first loads the property set for the given target, then
 * copies the addressing fields of a subscriber entry into named properties; FromSubscriber repeats
 * that copy on an existing instance. For edition E2 both also fill the source control-block fields
 * from the GOOSE that owns the entry. The class adds no XML content of its own.
 */
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using System;
using System.Xml;
using System.Windows.Forms;
using _61850ConfiguratorV3.Engine;

namespace _61850ConfiguratorV3.IEC61850.Class
{
    class CExtRef : Basic.CBaseClass, ICloneable
    {      
        public CExtRef()
        {
            ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_ExtRef.gif");
            Name = "ExtRef";
            Text = Name;
        }

        /// <summary>
        /// Addressing is filled only when both the subscriber entry and the bound element are
        /// given; otherwise the object keeps just the defaults from GetMyProperties. cProject is
        /// needed in that case to resolve the bound element's path.
        /// </summary>
        public CExtRef(CGlobal.ENUM_61850_TARGET eTarget, CSubscriberEntry cSubsEntry, IBaseElement iBoundElement, C61850Project cProject) : this()
        {
            GetMyProperties(eTarget);

            if (cSubsEntry != null && iBoundElement != null)
            {
                SetProperty("IEDName", cSubsEntry.IEDName);
                SetProperty("LDInst", cSubsEntry.LDInst);
                SetProperty("LNPrefix", cSubsEntry.LNPrefix);
                SetProperty("LNClass", cSubsEntry.LNClass);
                SetProperty("LNInst", cSubsEntry.LNInst);
                SetProperty("DoName", cSubsEntry.DOName);
                SetProperty("DaName", cSubsEntry.DAName);
                SetProperty("intAddr", cProject.Get61850Path(iBoundElement.ID, "."));

                // Appends the bound path to the entry's list, using | only between paths: an empty
                // list becomes "A", then "A|B", so one entry can record several bindings.
                cSubsEntry.BoundReferenceName += (string.IsNullOrEmpty(cSubsEntry.BoundReferenceName) ? string.Empty : "|" ) + cProject.Get61850Path(iBoundElement.ID, ".");

                if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
                {
                    CGoose cGoose;
                    // Expects the entry's IDParent to name a CGoose in the subscriber project;
                    // that GOOSE's source fields and name become the src* properties.
                    cGoose = CGlobal.cSubscriberProject.Find(x => x is CGoose && x.ID == cSubsEntry.IDParent) as CGoose;
                    SetProperty("serviceType", "0");
                    SetProperty("srcLDInst", cGoose.srcLDInst);
                    SetProperty("srcPrefix", cGoose.srcLNPrefix);
                    SetProperty("srcLNClass", cGoose.srcLNClass);
                    SetProperty("srcLNInst", cGoose.srcLNInst);
                    SetProperty("srcCBName", cGoose.Name);
                }
            }
        }

        /// <summary>
        /// Unlike the constructor, this sets neither intAddr nor BoundReferenceName, so binding
        /// bookkeeping stays with the caller.
        /// </summary>
        public void FromSubscriber(CSubscriberEntry cSubsEntry)
        {
            if (cSubsEntry != null)
            {
                SetProperty("IEDName", cSubsEntry.IEDName);
                SetProperty("LDInst", cSubsEntry.LDInst);
                SetProperty("LNPrefix", cSubsEntry.LNPrefix);
                SetProperty("LNClass", cSubsEntry.LNClass);
                SetProperty("LNInst", cSubsEntry.LNInst);
                SetProperty("DoName", cSubsEntry.DOName);
                SetProperty("DaName", cSubsEntry.DAName);
                if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
                {
                    CGoose cGoose;
                    cGoose = CGlobal.cSubscriberProject.Find(x => x is CGoose && x.ID == cSubsEntry.IDParent) as CGoose;
                    SetProperty("serviceType", "0");
                    SetProperty("srcLDInst", cGoose.srcLDInst);
                    SetProperty("srcPrefix", cGoose.srcLNPrefix);
                    SetProperty("srcLNClass", cGoose.srcLNClass);
                    SetProperty("srcLNInst", cGoose.srcLNInst);
                    SetProperty("srcCBName", cGoose.Name);
                }
            }
        }

        public override void SaveMyProperties(XmlWriter xmlWriter)
        {
        }

        public override void ReadMyProperties(XmlNode tnNode, CGlobal.ENUM_61850_TARGET eTarget)
        {
        }
        /// <summary>
        /// The default constructor sets image, name and text, after which the base Clone(target)
        /// fills the new instance.
        /// </summary>
        public object Clone()
        {
            CExtRef cClone = new CExtRef();

            Clone(cClone);

            return cClone;
        }
    }
}
