/*
 * Keeps a TCP connection to a host, connecting asynchronously, retrying on failure, and delivering
 * received bytes through events. Connect, or the host constructor, resolves the host and calls
 * ConnectToClient; its callback starts the StartRead/OnBeginRead loop on success and raises
 * ClientConnected. Send or read failures go to CloseConnection(true), which raises
 * ClientDisconnect and starts a new attempt. All the callbacks share _tcpClient, which is replaced
 * on every attempt, and they stop retrying while _xStopped is set.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;

namespace _61850ConfiguratorV3.Browsing.Engine
{
    class CtcpipClient
    {
        public delegate void ClientConnectedEventHandler(TcpClient Client);
        public delegate void ClientDisconnectedEventHandler();
        public delegate void ReceiveNewDataEventHandler(byte[] aData);

        public event ClientDisconnectedEventHandler ClientDisconnect;
        public event ClientConnectedEventHandler ClientConnected;
        public event ReceiveNewDataEventHandler ReceiveNewData;
        
        private TcpClient _tcpClient;
        
        private int _iPort;
        private IPAddress[] _remoteHost;
        private IAsyncResult _ReadResult;
        
        /// <summary>
        /// Set true only by the connect callback and cleared by SendData and CloseConnection; once
        /// it is false, OnBeginRead no longer re-arms reads.
        /// </summary>
        public bool ClientIsConnected { get; set; }

        // Set by CloseConnection(false): no further connect attempts after the caller gave up.
        private bool _xStopped;

        public CtcpipClient()
        { 
                        
        }

        public CtcpipClient(string sHost, int iPort)
        {
            _iPort = iPort;
            this._tcpClient = new TcpClient(AddressFamily.InterNetwork);
            sHost = Regex.Replace(sHost, @"0*([0-9]+)", "${1}");      // remove leading 0 from address
            _remoteHost = Dns.GetHostAddresses(sHost);  // get all ip-addresses for the given hostname
            ConnectToClient();
        }

        /// <summary>
        /// Clears _xStopped so that a client stopped by CloseConnection(false) can connect again.
        /// </summary>
        public void Connect(string sHost, int iPort)
        {
            _xStopped = false;
            _iPort = iPort;
            this._tcpClient = new TcpClient(AddressFamily.InterNetwork);
            sHost = Regex.Replace(sHost, @"0*([0-9]+)", "${1}");      // remove leading 0 from address
            _remoteHost = Dns.GetHostAddresses(sHost);  // get all ip-addresses for the given hostname
            ConnectToClient();
        }
        
        /// <summary>
        /// Writes only when a zero-timeout Poll reports the socket writable; otherwise, or when the
        /// write throws, the connection is closed and retried. If the client is not connected or
        /// aData is null, ClientDisconnect is raised and no reconnect starts.
        /// </summary>
        public void SendData(byte[] aData)
        {
            if (_tcpClient.Connected && aData != null)
            {
                try
                {
                    if (_tcpClient.Client.Poll(0, SelectMode.SelectWrite))
                    {
                        NetworkStream nsClient = _tcpClient.GetStream();
                        nsClient.Write(aData, 0, aData.Length);
                    }
                    else
                    {
                        CloseConnection(true);
                    }
                }
                catch (Exception)
                {
                    CloseConnection(true);
                }
            }
            else
            {
                ClientIsConnected = false;
                if (ClientDisconnect != null)
                    ClientDisconnect();
            }
        }
        
        private void ClientConnectCallback(IAsyncResult ar)
        {
            if ( ar.IsCompleted )
            {
                // AsyncState is the TcpClient passed to BeginConnect, so _tcpClient points back at
                // the client that made this attempt.
                _tcpClient = ar.AsyncState as TcpClient;
                if ( _tcpClient != null )
                {
                    if (_tcpClient.Connected)
                    {
                        // EndConnect is reached only when the socket reports connected; otherwise
                        // a new attempt starts at once, so an unreachable host keeps retrying
                        // until CloseConnection(false) stops it.
                        _tcpClient.EndConnect(ar);
                        ClientIsConnected = true;
                        StartRead(); // Call Start Read!
                        if (ClientConnected != null)
                            ClientConnected(_tcpClient);
                    }
                    else
                    {
                        ConnectToClient();
                    }
                }
                else
                {
                    ConnectToClient();
                }
            }
        }

        /// <summary>
        /// Each attempt closes the previous client and uses a fresh TcpClient. The method waits at
        /// most 100 ms on the attempt's handle and then returns; the outcome arrives in
        /// ClientConnectCallback.
        /// </summary>
        private void ConnectToClient()
        {
            if (_xStopped)
                return;
            if (_tcpClient != null)
                _tcpClient.Close();
            _tcpClient = new TcpClient();
            _tcpClient.BeginConnect(this._remoteHost, this._iPort, new AsyncCallback(ClientConnectCallback), _tcpClient).AsyncWaitHandle.WaitOne(100, true);
        }
        /// <summary>
        /// The zero-length BeginRead only signals that the stream has something; OnBeginRead does
        /// the real Read. An exception here leaves no read pending.
        /// </summary>
        private void StartRead()
        {
            try
            {
                NetworkStream nsClient = _tcpClient.GetStream();
                byte[] ReadBuffer = new byte[1024];
                
                _ReadResult = nsClient.BeginRead(ReadBuffer, 0, 0, new AsyncCallback(OnBeginRead), nsClient);
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Polls the stream every 10 ms and forwards up to 1,000,000 bytes per read; the loop never
        /// exits and ignores all exceptions.
        /// </summary>
        private void AsyncReadData()
        {
            while (true)
            {
                try
                {
                    if (_tcpClient != null)
                    {
                        NetworkStream nsClient = _tcpClient.GetStream();
                        byte[] Response1 = new byte[1000000];
                        
                        if (nsClient.DataAvailable)
                        {
                            int i = nsClient.Read(Response1, 0, 1000000);
                            byte[] aData = new byte[i];
                            Array.Copy(Response1, aData, i);
                            
                            if (ReceiveNewData != null)
                                ReceiveNewData(aData);
                        }
                    }
                }
                catch (Exception)
                {
                }

                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// When the read completes with no data available, that counts as the peer closing, and the
        /// method calls CloseConnection(true). Otherwise it reads at most 1,000,000 bytes, copies
        /// them into an array of exactly the read count, raises ReceiveNewData on this callback's
        /// thread, and arms the next read.
        /// </summary>
        private void OnBeginRead(IAsyncResult ar)
        {
            if (ClientIsConnected)
            {
                NetworkStream nsClient = (NetworkStream)ar.AsyncState;
                byte[] Response1 = new byte[1000000];
                
                try
                {
                    nsClient.EndRead(ar);

                    if (nsClient.DataAvailable)
                    {
                        int i = nsClient.Read(Response1, 0, 1000000);

                        byte[] aData = new byte[i];
                        Array.Copy(Response1, aData, i);

                        if (ReceiveNewData != null)
                            ReceiveNewData(aData);

                        StartRead();
                    }
                    else
                    {
                        CloseConnection(true);
                    }
                }
                catch (Exception)
                {
                    CloseConnection(true);
                }
            }
        }

        /// <summary>
        /// False sets _xStopped so that ConnectToClient returns early; true clears it and starts a
        /// new attempt. ClientDisconnect is raised on every call, even with no open connection, and
        /// any exception from closing, handlers or reconnecting is swallowed.
        /// </summary>
        public void CloseConnection(bool xReconnect)
        {
            _xStopped = !xReconnect;
            try
            {
                if (ClientIsConnected)
                {
                    ClientIsConnected = false;
                    _tcpClient.Close();
                }
                if (ClientDisconnect != null)
                    ClientDisconnect();

                if (xReconnect)
                {
                    ConnectToClient();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
