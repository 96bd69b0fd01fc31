using System;
using BACnetModel;

namespace Evvebex.BACnet.BamCli
{
  /// <summary>
  /// Base class for monitoring bac objects
  /// </summary>
  public class CMonBase : IDisposable
  {
    /// <summary>
    /// The element passed at construction is not checked for null, so Element may return null.
    /// </summary>
    protected IBacElement bacElement;
    protected bool isActive;

    /// <summary>
    /// Creates an instance of a CMonBase
    /// </summary>
    public CMonBase(IBacElement bacElement)
    {
      this.bacElement = bacElement;
      // A new monitor starts inactive. Setting IsActive only stores the flag and starts or stops
      // nothing here.
      this.isActive = false;
    }

    /// <summary>
    /// IsActive
    /// </summary>
    public bool IsActive
    {
      get
      {
        return isActive;
      }
      set
      {
        isActive = value;
      }
    }

    /// <summary>
    /// access to the bacnet object
    /// </summary>
    public virtual IBacElement Element
    {
      get
      {
        return bacElement;
      }
    }

    /// <summary>
    /// disposer
    /// </summary>
    protected virtual void Dispose(bool b)
    {
    }

    /// <summary>
    /// IDisposable interface
    /// </summary>
    public void Dispose()
    {
      // Derived monitors release their resources by overriding Dispose(bool). The base version
      // does nothing.
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  }
}
