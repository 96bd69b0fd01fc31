/*
 * Runs FTP logins, uploads and downloads as a queue of jobs handled one at a time over a single
 * control connection on port 21. AddFtpJob queues a job and starts it only when the queue was
 * empty. Each job is then a small state machine whose Status advances when a reply arrives on the
 * control connection, when its passive-mode data connection connects, or when download bytes
 * arrive. Upload and download jobs reuse the control connection and its resolved host, so a LogIn
 * job must be queued before them. A job ending at status 99 (failure) or 100 (success) raises
 * FtpResponse with its hash code and is removed, which starts the next job.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Text;
using _61850ConfiguratorV3.Engine.FTP;

namespace _61850ConfiguratorV3.Engine.FTP
{
    class CftpClient
    {

        #region | Variables |

        /// <summary>
        /// Control connection shared by every job; commands go out through it, and its connect and
        /// receive events drive the job at the head of the queue.
        /// </summary>
        private CtcpipClient _FtpClient = new CtcpipClient();
        /// <summary>
        /// Only the head job is active; it stays queued until it finishes, fails or times out, so
        /// the head of the queue is the running job. The queue object is also the lock for all job
        /// handling.
        /// </summary>
        private Queue<CftpJob> _lJobList = new Queue<CftpJob>(); 


        #endregion


        #region | Definitions |

        private const int C_FTPPORT = 21;

        /// <summary>
        /// ENUM_None is never queued; it is only the default job type in Timer_Elapsed.
        /// </summary>
        public enum ENUM_JobType { ENUM_None, 
            ENUM_LogIn, 
            ENUM_LogOut, 
            ENUM_Upload, 
            ENUM_Download };

       
        #endregion

        #region | Constructor |

        public CftpClient()
        {
            _FtpClient.ClientConnected += new CtcpipClient.ClientConnectedEventHandler(Event_Client_ClientConnected);
            _FtpClient.ClientDisconnect += new CtcpipClient.ClientDisconnectedEventHandler(Event_Client_ClientDisconnect);
            _FtpClient.ReceiveNewData += new CtcpipClient.ReceiveNewDataEventHandler(Event_Client_ReceiveNewData);
        }

        #endregion 

        #region | Event Handler |

        /// <summary>
        /// Type and iHashcode identify the job; xDone is true on success. sMessage holds the server
        /// reply on failure, a fixed text on success, or "Timeout". Arguments is non-null only for
        /// a finished download, where element 0 holds the received text.
        /// </summary>
        public delegate void FtpEventHandler(ENUM_JobType Type, bool xDone, string sMessage, int iHashcode, object[] Arguments);
        public event FtpEventHandler FtpResponse;

        #endregion

        #region | Job Manager |

        /// <summary>
        /// The expected arguments depend on the job: LogIn takes host, user and password; Upload
        /// takes the remote file name and the content as a string; Download takes the remote file
        /// name. LogOut ignores them.
        /// </summary>
        public int AddFtpJob(ENUM_JobType eJob, object[] oArguments)
        {
            CftpJob cFtpJob = new CftpJob(eJob, 0, oArguments);

            lock (_lJobList)
            {
                _lJobList.Enqueue(cFtpJob);

                // A count of 1 means nothing was running, so this job starts at once; otherwise
                // DeleteJob starts it once the jobs ahead of it are removed.
                if (_lJobList.Count == 1)
                    FtpManager();
            }

            // The returned value is the same hash code that FtpResponse reports for this job, so
            // callers can match results to the jobs they queued.
            return cFtpJob.GetHashCode();
        }

        /// <summary>
        /// Starts the head job. It is called once per job as that job reaches the front, from
        /// AddFtpJob or from DeleteJob, so the timeout handler is attached only once per job.
        /// </summary>
        void FtpManager()
        {
            if (_lJobList.Count == 0)
                return;

            CftpJob FtpJob = _lJobList.Peek();

            // The timer is only armed here; the step methods start it. A LogOut job never starts
            // it, so LogOut produces no Timeout result.
            FtpJob.Timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
            FtpJob.Timer.Interval = 500; //500ms
                        
            // Do sth
            if (FtpJob.JobType == ENUM_JobType.ENUM_LogIn)
            {
                LogInThread(FtpJob, null);
            }
            else if (FtpJob.JobType == ENUM_JobType.ENUM_LogOut)
            {
                // Logout closes the control connection and removes itself at once, without waiting
                // for any reply or raising FtpResponse.
                Disconnect();
            }
            else if (FtpJob.JobType == ENUM_JobType.ENUM_Upload)
            {
                UploadDataThread(FtpJob, null);
            }
            else if (FtpJob.JobType == ENUM_JobType.ENUM_Download)
            {
                DownloadDataThread(FtpJob, null);
            }
                     
        }


        /// <summary>
        /// Fires when a job's timer runs out before its next step restarts it. The sender check
        /// makes sure a late tick from an already removed job's timer cannot drop whichever job is
        /// now at the head.
        /// </summary>
        void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            bool xTimeout = false;
            ENUM_JobType eJobType = ENUM_JobType.ENUM_None;
            int iHashCode = 0;
            lock (_lJobList)
            {
                if (!(_lJobList.Count == 0) && _lJobList.Peek().Timer == sender)
                {
                    eJobType = _lJobList.Peek().JobType;
                    iHashCode = _lJobList.Peek().GetHashCode();
                    xTimeout = true;

                    // Removing the timed-out job starts the next queued job. The event is raised
                    // after the lock is released, using the values copied out above.
                    DeleteJob();
                }
            }
            if (xTimeout)
            {
 
                // Send Out Event
                if (FtpResponse != null)
                    FtpResponse(eJobType, false, "Timeout", iHashCode, null);
 
            }
        }

        #endregion

        #region | Event Handler |

        /// <summary>
        /// Handles connect events from both the control connection and each data connection. For an
        /// upload or download at status 3, the data channel connecting is what triggers the STOR or
        /// RETR command. A login job ignores this event and waits for the server greeting instead.
        /// </summary>
        void Event_Client_ClientConnected(System.Net.Sockets.TcpClient Client)
        {
            lock (_lJobList)
            {
                if (_lJobList.Count == 0)
                    return;

                CftpJob FtpJob = _lJobList.Peek();

                if (FtpJob.JobType == ENUM_JobType.ENUM_Upload)
                    UploadDataThread(FtpJob, null);
                if (FtpJob.JobType == ENUM_JobType.ENUM_Download)
                    DownloadDataThread(FtpJob, null);
            }

        }

        /// <summary>
        /// Every chunk received on the control connection is decoded with the system default
        /// encoding and passed as the reply to the head job's current step.
        /// </summary>
        void Event_Client_ReceiveNewData(byte[] aData)
        {
            Encoding ascii = Encoding.Default;

            lock (_lJobList)
            {
                if (_lJobList.Count > 0)
                {
                    CftpJob FtpJob = _lJobList.Peek();
                    if (FtpJob != null)
                    {
                        if (FtpJob.JobType == ENUM_JobType.ENUM_LogIn)
                            LogInThread(FtpJob, ascii.GetString(aData));
                        else if (FtpJob.JobType == ENUM_JobType.ENUM_Upload)
                            UploadDataThread(FtpJob, ascii.GetString(aData));
                        else if (FtpJob.JobType == ENUM_JobType.ENUM_Download)
                            DownloadDataThread(FtpJob, ascii.GetString(aData));
                    }
                }
            }
        }

        /// <summary>
        /// Collects the body of a download from its data connection. Bytes arrive only while the
        /// job is between status 4 and 98, so data is accepted both before and after the 150 reply
        /// is handled.
        /// </summary>
        void Event_DataClient_ReceiveNewData(byte[] aData)
        {
            lock (_lJobList)
            {
                if (_lJobList.Count > 0)
                {
                    CftpJob FtpJob = _lJobList.Peek();
                    if (FtpJob != null && FtpJob.JobType == ENUM_JobType.ENUM_Download && FtpJob.Status >= 4 && FtpJob.Status < 99 && FtpJob.Arguments != null)
                    {
                        // Stopping and starting again restarts the 500 ms countdown, so a long
                        // download does not time out while data keeps arriving.
                        FtpJob.Timer.Stop();
                        FtpJob.Timer.Start();
                        // Element 0 was reset to an empty string when RETR was sent; adding a
                        // string to it concatenates, so each chunk is appended to the text
                        // received so far.
                        FtpJob.Arguments[0] += Encoding.Default.GetString(aData);
                    }
                }
            }
        }

        void Event_Client_ClientDisconnect()
        {

        }

        #endregion 

        #region | Command Handler |

        /// <summary>
        /// Login steps: status 0 connects; 1 expects a 220 greeting and sends USER; 2 expects 331
        /// and sends PASS; 3 expects 230. Any empty or unexpected reply sets status 99.
        /// </summary>
        private  void LogInThread(CftpJob cJob,string sReceive)
        {
            cJob.Timer.Start();

            switch (cJob.Status)
            {

                case 0: //Connect to Server
                    // Connecting only starts the attempt; the next step runs when the server's
                    // greeting arrives through Event_Client_ReceiveNewData.
                    _FtpClient.Connect(cJob.Arguments[0].ToString(), C_FTPPORT);
                    cJob.Status++;

                    break;
                case 1: 
                    if (!(string.IsNullOrEmpty(sReceive)))
                    {
                        if (sReceive.StartsWith("220", StringComparison.Ordinal))
                        {
                            string sData = "USER " + cJob.Arguments[1].ToString() + Environment.NewLine;
                            // The status is advanced before sending, so a reply that arrives
                            // quickly is handled by the next step.
                            cJob.Status++;
                            _FtpClient.SendData(sData);
                        }
                        else
                            cJob.Status = 99;
                    }
                    else
                        cJob.Status = 99;

                    break;
                case 2: 
                    if (!(string.IsNullOrEmpty(sReceive)))
                    {
                        if (sReceive.StartsWith("331", StringComparison.Ordinal))
                        {
                            string sData = "PASS " + cJob.Arguments[2].ToString() + Environment.NewLine;

                            cJob.Status++;
                            _FtpClient.SendData(sData);
                        }
                        else
                            cJob.Status = 99;
                    }
                    else
                        cJob.Status = 99;

                    break;
                case 3: 
                    if (!(string.IsNullOrEmpty(sReceive)))
                    {
                        if (sReceive.StartsWith("230", StringComparison.Ordinal))
                        {
                            cJob.Status = 100;
                        }
                        else
                            cJob.Status = 99;
                    }
                    else
                        cJob.Status = 99;

                    break;

            } //switch


            // Connect and Login Failed
            if (cJob.Status == 99)
            {
                // Send Out Event
                if (FtpResponse != null)
                    FtpResponse(ENUM_JobType.ENUM_LogIn, false, sReceive, cJob.GetHashCode(), null);
            }
            else if (cJob.Status == 100)
            {
                // Send Out Event
                if (FtpResponse != null)
                    FtpResponse(ENUM_JobType.ENUM_LogIn, true, "LogedIn", cJob.GetHashCode(), null);
            }

            // Both 99 and 100 end the job. DeleteJob closes the control connection only for 99, so
            // a successful login keeps the connection open for the jobs queued after it.
            if (cJob.Status >= 99)
                DeleteJob();

        }

        /// <summary>
        /// Upload steps: 0 sends TYPE I; 1 expects 200 and sends PASV; 2 expects 227 and opens the
        /// data connection; 3 sends STOR once that connection is up; 4 expects 150, then writes the
        /// content and closes the data channel; 5 expects 226.
        /// </summary>
        private  void UploadDataThread(CftpJob cJob, string sReceive)
        {
            cJob.Timer.Stop();
            cJob.Timer.Start();
            
            switch (cJob.Status)
            {
                case 0: //Set Binary Mode
                    string sData = "TYPE I" + Environment.NewLine;

                    _FtpClient.SendData(sData);
                    cJob.Status++;

                    break;
                case 1: // Set PASSIVE Mode
                    if (!(string.IsNullOrEmpty(sReceive)))
                    {
                        if (sReceive.StartsWith("200", StringComparison.Ordinal))
                        {
                            cJob.Status++;
                            _FtpClient.SendData("PASV" + Environment.NewLine);

                        }
                        else
                            cJob.Status = 99;
                    }
                    else
                        cJob.Status = 99;

                    break;
                case 2:
                    //Open Data Transfer Channel
                    if (!(string.IsNullOrEmpty(sReceive)))
                    {
                        UInt16 iPort;
                        // The 227 reply supplies only the data port. The data connection goes to
                        // the first address already resolved for the control connection.
                        if (sReceive.StartsWith("227", StringComparison.Ordinal) && TryParsePasvPort(sReceive, out iPort))
                        {
                            cJob.DataClient = new CtcpipClient();
                            // The data connection's connect event calls this method again at
                            // status 3, which sends STOR.
                            cJob.DataClient.ClientConnected += new CtcpipClient.ClientConnectedEventHandler(Event_Client_ClientConnected);

                            cJob.DataClient.Connect(_FtpClient.RemoteHost[0].ToString(), iPort);

                            cJob.Status++;
                        }
                        else
                            cJob.Status = 99;
                    }
                    else
                        cJob.Status = 99;

                    break;
                case 3: //Store Data
                    string sFileName = "STOR " + cJob.Arguments[0].ToString() + Environment.NewLine;

                    cJob.Status++;
                    _FtpClient.SendData(sFileName);

                    break;
                case 4: // Send Data, Wait for Confirmation
                    if (!(string.IsNullOrEmpty(sReceive)))
                    {
                        if (sReceive.StartsWith("150", StringComparison.Ordinal))
                        {
                            cJob.DataClient.SendData(cJob.Arguments[1].ToString());
                            // Closing the data channel marks the end of the file for the server,
                            // which then sends the 226 reply handled at status 5.
                            cJob.DataClient.CloseConnection(false);

                            cJob.Status++;
                        }
                        else
                            cJob.Status = 99;
                    }
                    else
                        cJob.Status = 99;

                    break;
                case 5: // Receive Confirm, EOP
                        
                    if (!(string.IsNullOrEmpty(sReceive)))
                    {
                        if (sReceive.StartsWith("226", StringComparison.Ordinal))
                        {
                            cJob.Status = 100;
                        }
                        else
                            cJob.Status = 99;
                    }
                    else
                        cJob.Status = 99;

                    break;
            } 

            // UPLOAD FAILED
            if (cJob.Status == 99)
            {
                // Send Out Event
                if (FtpResponse != null)
                    FtpResponse(cJob.JobType, false, sReceive, cJob.GetHashCode(), null);
            }
            else if (cJob.Status == 100)
            {
                // Send Out Event
                if (FtpResponse != null)
                    FtpResponse(cJob.JobType, true, "Upload Done", cJob.GetHashCode(), null);
            }

            if (cJob.Status >= 99)
                DeleteJob();
        }

        /// <summary>
        /// Download steps follow the same order as the upload steps, with RETR instead of STOR. The
        /// file body comes through Event_DataClient_ReceiveNewData rather than through this method.
        /// </summary>
        private  void DownloadDataThread(CftpJob cJob, string sReceive)
        {
            cJob.Timer.Stop();
            cJob.Timer.Start();

    
            switch (cJob.Status)
            {
                case 0: //Set Binary Mode
                    string sData = "TYPE I" + Environment.NewLine;

                    _FtpClient.SendData(sData);
                    cJob.Status++;

                    break;
               
                case 1: // Set PASSIVE Mode
                    if (!(string.IsNullOrEmpty(sReceive)))
                    {
                        if (sReceive.StartsWith("200", StringComparison.Ordinal))
                        {
                            cJob.Status++;
                            _FtpClient.SendData("PASV" + Environment.NewLine);
                        }
                        else
                            cJob.Status = 99;
                    }
                    else
                        cJob.Status = 99;

                    break;
                    
                case 2: //Open Channel Connection 
                        
                    if (!(string.IsNullOrEmpty(sReceive)))
                    {
                        UInt16 iPort;
                        if (sReceive.StartsWith("227", StringComparison.Ordinal) && TryParsePasvPort(sReceive, out iPort))
                        {
                            cJob.DataClient = new CtcpipClient();
                            cJob.DataClient.ClientConnected += new CtcpipClient.ClientConnectedEventHandler(Event_Client_ClientConnected);
                            // Only the download's data connection gets a receive handler; the
                            // bytes it reads go to Event_DataClient_ReceiveNewData.
                            cJob.DataClient.ReceiveNewData += new CtcpipClient.ReceiveNewDataEventHandler(Event_DataClient_ReceiveNewData);

                            cJob.DataClient.Connect(_FtpClient.RemoteHost[0].ToString(), iPort);
 
                            cJob.Status++;
                        }
                        else
                            cJob.Status = 99;
                    }
                    else
                        cJob.Status = 99;

                    break;
                case 3: //Retrieve Channel
                    string sFileName = "RETR " + cJob.Arguments[0].ToString() + Environment.NewLine;
                    // The file name is read before Arguments is replaced; from here on, element 0
                    // holds the accumulated file text.
                    cJob.Arguments = new object[] { "" };

                    cJob.Status++;
                    _FtpClient.SendData(sFileName);

                    break;

                case 4: // Receive Data Wait for Confirm 
                    
                    if (!(string.IsNullOrEmpty(sReceive)))
                    {
                        if (sReceive.StartsWith("150", StringComparison.Ordinal))
                        {
                            cJob.Status++;

                        }
                        else
                            cJob.Status = 99;
                    }
                    else
                        cJob.Status = 99;

                    break;
                    
                case 5:
 
                    if (!(string.IsNullOrEmpty(sReceive)))
                    {
                        // A non-empty reply other than 226 leaves the status at 5, so the job
                        // keeps waiting; only the timer or a later 226 ends it.
                        if (sReceive.StartsWith("226", StringComparison.Ordinal))
                        {
                            cJob.Status = 100;
                        }
                    }
                    else
                        cJob.Status = 99;

                    break;
               
            }

            // Download Error
            if (cJob.Status == 99)
            {
                // Send Out Event
                if (FtpResponse != null)
                    FtpResponse(cJob.JobType, false, sReceive, cJob.GetHashCode(), null);
            }
            else if (cJob.Status == 100)
            {
                // Send Out Event
                if (FtpResponse != null)
                    FtpResponse(cJob.JobType, true, "Download Done", cJob.GetHashCode(), cJob.Arguments);
            }
            

            // On success the accumulated text was handed out in the event's Arguments before the
            // job is removed.
            if (cJob.Status >= 99)
                DeleteJob();

        }

        /// <summary>
        /// Runs the LogOut job.
        /// </summary>
        private void Disconnect()
        {
            _FtpClient.CloseConnection(false);
            DeleteJob(); 
        }

        /// <summary>
        /// Removes the head job, disarms its timer and detaches the timeout handler, then calls
        /// FtpManager, which starts the next job or returns on an empty queue. Callers in this
        /// class call it while holding the queue lock, or from FtpManager when the lock is already
        /// held.
        /// </summary>
        private void DeleteJob()
        {
            if(!( _lJobList.Count == 0))
            {
                CftpJob cFtpJob = _lJobList.Dequeue();

                // Only a failed job drops the control connection. A timed-out job keeps its status
                // below 99, so the connection stays open after a timeout.
                if(cFtpJob.Status == 99)
                    _FtpClient.CloseConnection(false);

                cFtpJob.Timer.Enabled = false;
                cFtpJob.Timer.Elapsed -= new ElapsedEventHandler(Timer_Elapsed);
                cFtpJob = null;
                FtpManager();
            }
        }

        /// <summary>
        /// Reads the data port from a 227 reply of the form "(h1,h2,h3,h4,p1,p2)". For example,
        /// "(192,168,0,10,19,137)" gives 19 * 256 + 137 = 5001. The four host fields are ignored. A
        /// reply without brackets, with fewer than six fields, or with port fields outside 0 to 255
        /// returns false.
        /// </summary>
        private static bool TryParsePasvPort(string sReceive, out UInt16 iPort)
        {
            iPort = 0;
            int iOpen = sReceive.IndexOf("(");
            int iClose = sReceive.IndexOf(")");
            if (iOpen < 0 || iClose <= iOpen)
                return false;

            string[] sText = sReceive.Substring(iOpen + 1, iClose - iOpen - 1).Split(',');
            byte bHigh, bLow;
            if (sText.Length < 6 || !byte.TryParse(sText[4], out bHigh) || !byte.TryParse(sText[5], out bLow))
                return false;

            iPort = (UInt16)((bHigh << 8) + bLow);
            return true;
        }

        /// <summary>
        /// One queued request. Status is the step number, with 99 for failure and 100 for success.
        /// DataClient is replaced when passive mode opens the data channel.
        /// </summary>
        class CftpJob
        {
            public CftpJob()
            { }

            public CftpJob(ENUM_JobType eJobType, int iStatus, object[] oArguments)
            {
                JobType = eJobType;
                Status = iStatus;
                Arguments = oArguments;

                DataClient = new CtcpipClient();
                // The 500 ms interval is the timeout for each step; FtpManager sets the same value
                // again.
                Timer = new Timer(500);
            }

            public ENUM_JobType JobType { get; set; }
            public int Status { get; set; }
            public object[] Arguments { get; set; }
            public CtcpipClient DataClient { get; set; }
            public Timer Timer { get; set; }
        }
        #endregion

    }
}
