/*
 * An EventArgs subclass with no data of its own. It declares only a logger.
 */
using System;
using BACnetModel;
using bacdb;
using Evvebex.BACnet.BamCli;

namespace bacdb.Interfaces
{
  public class ProcessEventArgs : EventArgs
  {
    public ProcessEventArgs()
    {
    }

    private static log4net.ILog _log = log4net.LogManager.GetLogger(typeof(ProcessEventArgs));
  }
}
