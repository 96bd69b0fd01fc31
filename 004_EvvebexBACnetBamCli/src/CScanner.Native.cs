using System;
using System.Runtime.InteropServices;
using BACnetModel;

namespace Evvebex.BACnet.BamCli
{
  unsafe public partial class CScanner
  {
    internal BamClient BamCli { get { return bamCli; } }

    ~CScanner()
    {
      Dispose(false);
    }

    /// <summary>
    /// Frees the native scan network; running scans end first (abort them with CAbortAllReq).
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
    {
      Bam.Scan.CNet* n = net;
      net = null;
      if (n != null)
      {
        Bam.Scan.CNet.Delete(n);
      }
    }

    /// <summary>
    /// Model device of a scanned device: instance number, name, vendor, address and online state.
    /// </summary>
    internal static CBacDev ConvertRawDev(Bam.Scan.CDevice* rawDev)
    {
      CAddressBacVal addr = rawDev->Address == null ? new CAddressBacVal() : new CAddressBacVal(rawDev->Address);
      CUnsignedBacVal vendorId = new CUnsignedBacVal(rawDev->VendorId);
      CDevInfo info = new CDevInfo(rawDev->IsOnline, addr, null, null, vendorId, null, false);
      return new CBacDev(rawDev->InstNum, rawDev->Name, vendorId, info);
    }

    /// <summary>
    /// Model object of a scanned object (type, instance number, name).
    /// </summary>
    internal static CBacObj ConvertRawObj(Bam.Scan.CObject* rawObj)
    {
      return new CBacObj((E_OBJS)rawObj->Type, rawObj->InstNum, rawObj->Name);
    }

    /// <summary>
    /// Model property of a scanned property, its value made from the native contents.
    /// </summary>
    internal static CBacProp ConvertRawProp(Bam.Scan.CObject* rawObj, Bam.Scan.CProperty* rawProp)
    {
      CBacProp prop = new CBacProp((E_PROPS)rawProp->propId);
      prop.Value = CBacValFactory.CreateBacVal((E_OBJS)rawObj->Type, (E_PROPS)rawProp->propId, (tagBACSTAC_PROPERTY_CONTENTS*)rawProp->value);
      return prop;
    }
  }
}
