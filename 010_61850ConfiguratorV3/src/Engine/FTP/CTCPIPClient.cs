/*
 * Wraps a TcpClient connection that reconnects on its own and reports events for connect,
 * disconnect and received data. Connect resolves the host and starts an asynchronous connect,
 * waiting up to 100 ms for it. When the connect succeeds, the callback begins reading and raises
 * ClientConnected; when it fails, the callback starts a new attempt. Each completed read raises
 * ReceiveNewData with the received bytes and starts the next read, and a completed read with no
 * data available is treated as a closed connection.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace _61850ConfiguratorV3.Engine.FTP
{
    class CtcpipClient
    {

        // Events
        public delegate void ClientConnectedEventHandler(TcpClient Client);
        public delegate void ClientDisconnectedEventHandler();
        public event ClientDisconnectedEventHandler ClientDisconnect;
        public event ClientConnectedEventHandler ClientConnected;
        public delegate void ReceiveNewDataEventHandler(byte[] aData);
        public event ReceiveNewDataEventHandler ReceiveNewData;

        // Variables
        TcpClient _tcpClient;
        int _iPort;
        /// <summary>
        /// Set when a connect succeeds and cleared by CloseConnection or a failed send; OnBeginRead
        /// and CloseConnection depend on it.
        /// </summary>
        public bool ClientIsConnected { get; set; }
        /// <summary>
        /// All addresses resolved for the host; the connect attempt is given all of them. FTP data
        /// connections reuse element 0.
        /// </summary>
        public IPAddress[] RemoteHost { get; set; }
        
        IAsyncResult _ReadResult;

        public CtcpipClient()
        {
        }

        public CtcpipClient(string sHost, int iPort)
        {
            _iPort = iPort;
            _tcpClient = new TcpClient(AddressFamily.InterNetwork);
            RemoteHost = Dns.GetHostAddresses(sHost);
            ConnectToClient();
        }

        /// <summary>
        /// Resolves the host before connecting, so a name that cannot be resolved throws from here.
        /// The TcpClient created here is replaced by ConnectToClient.
        /// </summary>
        public void Connect(string sHost, int iPort)
        {
            _iPort = iPort;
            _tcpClient = new TcpClient(AddressFamily.InterNetwork);
            RemoteHost = Dns.GetHostAddresses(sHost);

            ConnectToClient();
        }

        public void SendData(byte[] aData)
        {
            // A null array while connected also goes to the else branch and raises
            // ClientDisconnect.
            if (_tcpClient.Connected && (!(aData == null)))
            {
                try
                {
                    // Poll with a zero timeout checks without waiting whether the socket can be
                    // written. If it cannot, or the write throws, the connection is closed and a
                    // reconnect starts.
                    if (_tcpClient.Client.Poll(0, SelectMode.SelectWrite))
                    {
                        NetworkStream networkStream = _tcpClient.GetStream();
                        networkStream.Write(aData, 0, aData.Length);
                    }
                    else
                        CloseConnection(true);
                }
                catch (Exception e)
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

        public void SendData(string sText)
        {
            // An empty string on a live connection sends nothing and raises no event.
            if (_tcpClient.Connected && (!(string.IsNullOrEmpty(sText))))
            {
                try
                {
                    if (_tcpClient.Client.Poll(0, SelectMode.SelectWrite))
                    {
                        // Text is encoded with the system default code page, the same encoding the
                        // FTP client uses to decode replies.
                        System.Text.Encoding ascii = System.Text.Encoding.Default;
                        byte[] aData = ascii.GetBytes(sText);

                        NetworkStream networkStream = _tcpClient.GetStream();
                        networkStream.Write(aData, 0, aData.Length);

                    }
                    else
                        CloseConnection(true);
                }
                catch (Exception e)
                {
                    CloseConnection(true);
                }
            }
            else if (!_tcpClient.Connected)
            {
                ClientIsConnected = false;

                if (ClientDisconnect != null)
                    ClientDisconnect();

            }
        }


        /// <summary>
        /// Runs when a connect attempt completes. On success it finishes the connect, marks the
        /// client connected, starts reading and raises ClientConnected. On failure it closes the
        /// socket and starts a new attempt, so a host that cannot be reached keeps being retried.
        /// </summary>
        void ClientConnectCallback(IAsyncResult ar)
        {
            if (ar.IsCompleted)
            {
                _tcpClient = ar.AsyncState as TcpClient;

                if (_tcpClient != null)
                {
                    if (_tcpClient.Connected)
                    {
                        _tcpClient.EndConnect(ar);
                        ClientIsConnected = true;
                        StartRead();

                        if (ClientConnected != null)
                            ClientConnected(_tcpClient);
                    }
                    else
                    {
                        try
                        {
                            // EndConnect is called to finish the failed attempt; its exception is
                            // expected here and discarded.
                            _tcpClient.EndConnect(ar);
                        }
                        catch (Exception e)
                        {
                            // Connect attempt failed
                        }
                        _tcpClient.Close();
                        ConnectToClient();
                    }
                }
                else
                    ConnectToClient();
            }

        }

        /// <summary>
        /// Each attempt uses a new TcpClient. The caller is held for at most 100 ms; the result is
        /// handled later in ClientConnectCallback.
        /// </summary>
        void ConnectToClient()
        {
            _tcpClient = new TcpClient();
            
            // The TcpClient is passed as the async state, so the callback can tell which socket
            // this attempt used.
            _tcpClient.BeginConnect(RemoteHost, _iPort, new AsyncCallback(ClientConnectCallback), _tcpClient).AsyncWaitHandle.WaitOne(100, true);
        }

        void StartRead()
        {
            NetworkStream myNetworkStream = _tcpClient.GetStream();
            byte[] aData = new byte[1024];
            // A zero-byte read is requested; the completion callback does the actual reading from
            // the stream.
            _ReadResult = myNetworkStream.BeginRead(aData, 0, 0, new AsyncCallback(OnBeginRead), myNetworkStream);
        }

        void AsyncReadData()
        {
            while (true)
            {
                try
                {
                    if (_tcpClient != null)
                    {
                        NetworkStream myNetworkStream = _tcpClient.GetStream();
                        byte[] aData = new byte[1000000];
                        if (myNetworkStream.DataAvailable == true)
                        {
                            byte[] bytes;
                            int bytesRead = myNetworkStream.Read(aData, 0, 1000000);
                            bytes = new byte[bytesRead];
                            Array.Copy(aData, bytes, bytesRead);

                            if (ReceiveNewData != null)
                                ReceiveNewData(bytes);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Ignore closing
                }
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// After the zero-byte read completes, reads whatever is available, up to 1,000,000 bytes,
        /// into an array of exactly the received length, raises ReceiveNewData, and starts the next
        /// read while still connected.
        /// </summary>
        void OnBeginRead(IAsyncResult ar)
        {
            if (ClientIsConnected)
            {
                NetworkStream myNetworkStream = (NetworkStream)ar.AsyncState;
                byte[] aData = new byte[1000000];
                myNetworkStream.EndRead(ar);
                if (myNetworkStream.DataAvailable == true)
                {
                    byte[] bytes;
                    int bytesRead = myNetworkStream.Read(aData, 0, 1000000);
                    bytes = new byte[bytesRead];

                    Array.Copy(aData, bytes, bytesRead);
                    if (ReceiveNewData != null)
                        ReceiveNewData(bytes);

                    if (ClientIsConnected)
                        StartRead();
                }
                else //Signals Disconnect
                {
                    // Closing with reconnect set starts a fresh connect attempt to the same host
                    // and port.
                    CloseConnection(true);
                }
            }
        }

        /// <summary>
        /// Closes the socket only while it is marked connected, then raises ClientDisconnect. When
        /// xReconnect is true it starts a new connect attempt. Exceptions during closing are
        /// discarded.
        /// </summary>
        public void CloseConnection(bool xReconnect)
        {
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
                    ConnectToClient();

            }
            catch (Exception e)
            {
                //Ignore try to close connection 
            }
        }

    }
}
