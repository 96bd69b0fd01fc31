/*
 * Builds a generic BACnet device by wrapping each object of an existing device in a
 * CGenericBacObj, copying its device space and device info. The device is saved as a
 * "genericDevice" XML element holding one child per object, and XMLDeserialize rebuilds it from an
 * empty device by adding each child.
 */
using System;
using System.Collections.Generic;
using log4net;
using System.Xml;

namespace BACnetModel {
    public class CGenericBacDev : CBacDev,IOblerioXMLConfig  {
        public CGenericBacDev(CBacDev bdev) {
            log.Warn("[CBacDev.cpp] CGenericBacDev::CGenericBacDev(CBacDev ");

            CGenericBacObj bo = null;
            Exception le_ex = null;
            // A null source returns before any copying; XMLDeserialize uses this to get an empty
            // device.
            if (bdev == null) return;

            ModificationLocked = true;
            foreach (CBacObj bobj in bdev) {
                try {
                    bo = new CGenericBacObj(bobj);
                    this.Add(bo);
                } catch (Exception ex) {
                    le_ex = ex;
                    string msg = le_ex.Message + ":\n" + le_ex.StackTrace;
                    System.Diagnostics.Debug.Print(msg);
                    CComm.Msg(this, msg);
                }
            }
            this.DevSpace = bdev.m_devSpace;
            CDevInfo di = bdev.m_devInfo;
            if (di != null) {
                CDevInfo odi = di;
                m_devInfo = new CDevInfo(odi);
                this.FireChangeEvent(CBacDev.E_MODIFICATION.ONLINESTAT);
            }

            m_modified = CBacDev.E_MODIFICATION.OBJECTS;
        }


        public virtual XmlNode XMLSerialize(XmlDocument doc) {
            XmlNode ret = doc.CreateElement("genericDevice");
            foreach (CGenericBacObj obj in m_bacobjs) {
                XmlNode o = obj.XMLSerialize(doc);
                ret.AppendChild(o);
            }
            return ret;
        }

        public static CGenericBacDev XMLDeserialize(XmlNode dev) {
            CGenericBacDev ret = new BACnetModel.CGenericBacDev(null);
            ret.m_bacobjs.Clear();

            // The element name is checked only after construction; any other name gives null.
            if (dev.Name != "genericDevice")
                return null;

            foreach (XmlNode objn in dev.ChildNodes) {
                // A rejected object is dropped, and outside debug builds this is silent.
                if (!ret.Add(CGenericBacObj.XMLDeserialize(objn)))
                    System.Diagnostics.Debug.Assert(false, "Could not add generic device");
            }

            return ret;
        }

        public void FinishObjects() {
            log.Warn("[CBacDev.cpp] CGenericBacDev::FinishObjects( ");
            foreach (CGenericBacObj bo in m_bacobjs) {
                bo.Finish();
            }
        }

    }
}
