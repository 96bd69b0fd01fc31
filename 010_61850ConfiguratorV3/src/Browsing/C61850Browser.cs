/*
 * Browses an IEC 61850 server over MMS and builds a client-side element tree from what the server
 * reports. Connect queues the opening requests, and GetNameList starts the device walk. Every
 * queued job reports back through Event_JobDone, which chooses the follow-up jobs by the job's
 * type: domain names go into a device queue, and each device in turn gets its variable, data set,
 * attribute and control-block reads. When the engine has no jobs left and the queue is empty, a
 * conclude request runs. Its completion rearranges reports and GOOSE blocks, derives the server
 * name and raises JobDone. The project tree and the device queue are shared by all handlers, and
 * uiStatusBox must be assigned before Connect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _61850ConfiguratorV3.IEC61850;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.IEC61850.SCL;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.Browsing.Engine;
using _61850ConfiguratorV3.Browsing.Engine.Service;
using _61850ConfiguratorV3.Engine;


namespace _61850ConfiguratorV3.Browsing
{
    //Hier wird die Klasse C61850Browser implementiert, mit sämtlichen Eigenschaften und Falltentscheidungen ob was von einem Gerät
    //komplett eingelesen wurde oder nicht. Desweitere sind hier sämtliche Methoden vorbereitet um von einem Server zu browsen
    //Sortieren der einzelnen Reports & Goose etc.

	internal class C61850Browser
	{

	    /// <summary>
	    /// MMS engine that owns the job list. Jobs added to JobList are run by it and answer
	    /// through their EventReceived handler. Its StatusChanged event carries timeouts, errors
	    /// and aborts.
	    /// </summary>
	    private readonly Engine.CMMS _cMMS = new Engine.CMMS();
        /// <summary>
        /// Element tree filled while browsing. It is cleared at the start of Connect and on a
        /// timeout, and it is rearranged at the end by SortReportsAndGoose and GetServerName.
        /// </summary>
        public C61850Project cProject = new C61850Project();

        /// <summary>
        /// Logical device names still waiting to be browsed. The domain reply fills it, and devices
        /// are taken one at a time. Event_JobDone and the conclude handling use its count to decide
        /// between starting the next device and finishing.
        /// </summary>
        private readonly Queue<String> _queueDevices = new Queue<string>();

		/// <summary>
		/// Every raise of JobDone in this class passes true, both after a finished browse and after
		/// a timeout, error or abort, so the argument cannot tell success from failure.
		/// </summary>
		public delegate void JobDoneEventHandler(object oObject);
		public event JobDoneEventHandler JobDone;

		/// <summary>
		/// Must be set before Connect, which hands it to the engine and calls ClearTable on it. The
		/// status handlers also write messages to it.
		/// </summary>
		public uiStatusBox uiStatusBox;


		public C61850Browser()
		{
		    // Subscribed once here so that connection timeouts raised while the socket opens are
		    // already handled.
		    _cMMS.StatusChanged += Event_MMS_StatusChanged;
		}

		/// <summary>
		/// Opens the socket, queues the CCOPT and Initiate requests in that order, then resets the
		/// project and adds a new server as its only root. Only after this can GetNameList start
		/// the device walk.
		/// </summary>
		public void Connect(string sIP, string sServerName, string sAuthentication)
		{
            _cMMS.uiStatusBox = uiStatusBox;
		    _cMMS.uiStatusBox.ClearTable();

			//Open the socket
			_cMMS.Connect(sIP);

            //1. CCOPT
            var cCCOPT = new CCOPT();
            // The CCOPT reply is ignored in Event_JobDone. The subscription only lets its
            // completion pass through the common dispatcher.
            cCCOPT.EventReceived += Event_JobDone;
            _cMMS.JobList.Add(cCCOPT);

            //2. Initiate
		    var cInitiate = new CInitiate(sAuthentication,
		                                  67000,
                                          10,
                                          10,
                                          5);
            // When the Initiate reply arrives, Event_JobDone copies the negotiated services onto
            // the server element created below.
            cInitiate.EventReceived += Event_JobDone;
            _cMMS.JobList.Add(cInitiate);

            //3. Clear Project
			cProject.Clear();

		    //4. Create new Server
			var cServer = new CServer();
			// Loads the client property set before SetProperty fills in the name and IP values.
			cServer.GetMyProperties(CGlobal.ENUM_61850_TARGET.Client);
            // The name given here is only provisional. GetServerName overwrites this property and
            // the element name once all devices are known.
            cServer.SetProperty("ServerELREVIAName", sServerName);
            cServer.SetProperty("ServerIP", sIP);
			cServer.Name = sServerName;
			cServer.Text = cServer.Name;

            // A parent of Guid.Empty marks the root. Later lookups find the server by IDParent ==
            // Guid.Empty rather than by name.
            cProject.AddElement(Guid.Empty, cServer);
		}

		/// <summary>
		/// Queues the domain name request that starts the device walk. Its reply enters the DOMAIN
		/// branch of Event_JobDone. That branch needs the server root from Connect, because each
		/// device is added under it.
		/// </summary>
		public void GetNameList()
		{
            var cGetNameListD = new CGetNameList();
			cGetNameListD.EventReceived += Event_JobDone;
			// The DOMAIN object class is what sends the reply into the device-queue branch instead
			// of the per-device branches.
			cGetNameListD.ObjectClass = CGetNameList.ENUM_ExtendetObjectClass.DOMAIN;
			cGetNameListD.uiStatusBox = uiStatusBox;

			_cMMS.JobList.Add(cGetNameListD);
		}

		/// <summary>
		/// Queues a data set name request with no device name. Its reply is handled like a
		/// per-device one: each listed name gets an attribute request placed at the front of the
		/// job list.
		/// </summary>
		public void GetDataSetList()
		{
			var cGetNameListDS = new CGetNameList();
			cGetNameListDS.EventReceived += Event_JobDone;
			cGetNameListDS.ObjectClass = CGetNameList.ENUM_ExtendetObjectClass.NAMED_VARIABLE_LIST;
			cGetNameListDS.Project = cProject;
			cGetNameListDS.uiStatusBox = uiStatusBox;

			_cMMS.JobList.Add(cGetNameListDS);
		}

		/// <summary>
		/// Queues a variable access attribute request with no device or item. Its completion goes
		/// through the same AllJobsDone check as the per-device attribute requests.
		/// </summary>
		public void GetVariableAccessAttributes()
		{
			var cGetVariableAttribute = new CGetVariableAccessAttributes();
            cGetVariableAttribute.uiStatusBox = uiStatusBox;
			cGetVariableAttribute.EventReceived += Event_JobDone;

			_cMMS.JobList.Add(cGetVariableAttribute);
		}

		/// <summary>
		/// Turns engine status changes into cleanup. Timeouts discard both the queued jobs and the
		/// partial project. Error drops only the jobs and stops the engine thread. Abort only
		/// notifies. Any other status is ignored.
		/// </summary>
		private void Event_MMS_StatusChanged(CMMS.ENUM_Status Status)
		{
			// Clearing JobList keeps further queued requests from running, and clearing the
			// project throws away the half-built tree before listeners are told the browse ended.
			if (Status == CMMS.ENUM_Status.Timeout_Connect || Status == CMMS.ENUM_Status.Timeout_Job)
			{
				uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ServerTimeout"), "", "", "");
                cProject.Clear();
				_cMMS.JobList.Clear();

                if (JobDone != null)
                    JobDone(true);

				return;
			}

            if (Status == CMMS.ENUM_Status.Timeout_Job)
            {
                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ServerTimeout"), "", "", "");

                _cMMS.JobList.Clear();
                cProject.Clear();

                if (JobDone != null)
                    JobDone(true);

                return;
            }
		    
            // Unlike a timeout, an error keeps the partial project. JobDone is raised before the
            // engine thread is stopped.
            if (Status == CMMS.ENUM_Status.Error)
			{
                _cMMS.JobList.Clear();
			   
                if (JobDone != null)
                    JobDone(true);
			   
			    ThreadAbort();
			    return;
			}

			// Abort leaves the job list and the project as they are and only notifies listeners.
			if (Status == CMMS.ENUM_Status.Abort)
			{
				if (JobDone != null)
					JobDone(true);
			}
		}

        /// <summary>
        /// Dispatches each finished job by its exact runtime type: GetType() == typeof(...) does
        /// not match subclasses. Each branch returns after queuing its follow-up jobs, so only one
        /// branch runs per completion.
        /// </summary>
        private void Event_JobDone(object oSender)
		{
            if (oSender.GetType() == typeof(CCOPT))
            {
                return;
            }

            if (oSender.GetType() == typeof(CInitiate))
            {
                // The cast relies on the server root added in Connect being in the project when
                // the Initiate reply arrives.
                var cServer = (CServer)cProject.Find(x => x is CServer);
                
                // Dynamic data set support follows the DefineNamedVariableList service negotiated
                // in Initiate. The report data set setting copies that flag, while the five other
                // report settings below are forced to true.
                cServer.DynDSSupport = ((CInitiate) oSender).MMSService.DefineNamedVariableList;
                cServer.ReportSettingDataSetDyn = cServer.DynDSSupport;

                //Reporting are there by default -> or set to true
                cServer.ReportSettingBufTimeDyn = true;
                cServer.ReportSettingIntgPdDyn = true;
                cServer.ReportSettingOptFieldsDyn = true;
                cServer.ReportSettingRptIDDyn = true;
                cServer.ReportSettingTrgOpsDyn = true;
                return;
            }
		    
			if (oSender.GetType() == typeof(CGetNameList))
			{
				//DevicesAdded
				CGetNameList sender = (CGetNameList)oSender;

				if (sender.ObjectClass == CGetNameList.ENUM_ExtendetObjectClass.DOMAIN)
				{
					//Which Server is a MMS-Server....
				    _queueDevices.Clear();

					// Devices are attached under the root element, which is found by its empty
					// parent ID.
					var cServer = cProject.Find(x => x.IDParent == Guid.Empty);

					//rebursiv access to devices...
					foreach (var deviceName in sender.NameList)
					{
					    _queueDevices.Enqueue(deviceName);

						var cDevice = new CLogicalDevice();
						cDevice.GetMyProperties(CGlobal.ENUM_61850_TARGET.Client);
						cDevice.InstanceName = deviceName;
						cDevice.Name = cDevice.InstanceName;
						cDevice.Text = cDevice.InstanceName;
                        cProject.AddElement(cServer.ID, cDevice);    
                    }

                    //Es kann nur eine Request zurzeit gestellt werden... also kann ich nicht GetNameList und GetVarAttribute gleichzeitig ausführen
                    //// lesen der ersten Variable
                    var cGetNameList = new CGetNameList();
                    cGetNameList.EventReceived += Event_JobDone;
                    cGetNameList.Project = cProject;
                    // Only the first device is started here. The others stay queued until the
                    // AllJobsDone check after attribute and read jobs picks them up one by one.
                    cGetNameList.DeviceName = _queueDevices.Dequeue();
                    cGetNameList.ObjectClass = CGetNameList.ENUM_ExtendetObjectClass.NAMED_VARIABLE;
                    cGetNameList.uiStatusBox = uiStatusBox;

                    _cMMS.JobList.Add(cGetNameList);

					return;
				}

				// Per-device step. It queues the device's data set name request, then one
				// attribute request for each current child of the device, then a read for each
				// report or GOOSE control block under this device.
				if (sender.ObjectClass == CGetNameList.ENUM_ExtendetObjectClass.NAMED_VARIABLE)
				{
				    //eine variable lesen 
					var cGetNameList = new CGetNameList();
					cGetNameList.EventReceived += Event_JobDone;
					cGetNameList.Project = cProject;
					cGetNameList.DeviceName = sender.DeviceName;
                    cGetNameList.ObjectClass = CGetNameList.ENUM_ExtendetObjectClass.NAMED_VARIABLE_LIST;
					cGetNameList.uiStatusBox = uiStatusBox;

					_cMMS.JobList.Add(cGetNameList);


                    //alle Variablen einzeln auslesen um zu ermitteln ob ein report, goose, device oder system variable vorliegt
					var device = cProject.Find(delegate(IBaseElement x)
                                               {
                                                   return x.Name == sender.DeviceName &&
                    				                  x.GetType() == typeof(CLogicalDevice);
                    				});
                    if (device != null)
					{
					    var cIEToBeRead = cProject.GetChildNodes(device.ID);
					    foreach (var ie in cIEToBeRead)
                        {
                            var cGetVariableAttribute = new CGetVariableAccessAttributes();
                            cGetVariableAttribute.uiStatusBox = uiStatusBox;
                            cGetVariableAttribute.DeviceName = sender.DeviceName;
                            cGetVariableAttribute.ItemToGet = ie;
                            cGetVariableAttribute.Project = cProject;
                            cGetVariableAttribute.EventReceived += Event_JobDone;

					        _cMMS.JobList.Add(cGetVariableAttribute);
                        }

                        //lesen & übersetzen der reports
                        var lstElem = cProject.FindAll(x => x.GetType() == typeof(CReport) || x.GetType() == typeof(CGoose));
					    foreach (var element in lstElem)
                        {
                            var elementierungEbene = cProject.GetParentByType(element.ID, typeof(CLogicalDevice));

                            // This compares references, so it matches only the very element found
                            // above, not another device with the same name.
                            if (elementierungEbene == device)
					        {
                                var cRead = new CRead();
                                cRead.uiStatusBox = uiStatusBox;
                                cRead.DeviceName = sender.DeviceName;
                                cRead.ItemToGet = element;
                                cRead.Project = cProject;

                                cRead.EventReceived += Event_JobDone;

                                _cMMS.JobList.Add(cRead);
                            }
                        }
					}

					return;
				}

				// Each data set name gets its own attribute request at index 0, ahead of the
				// attribute and read jobs already queued. For names A then B, the list becomes B,
				// A, followed by the older jobs.
				if (sender.ObjectClass == CGetNameList.ENUM_ExtendetObjectClass.NAMED_VARIABLE_LIST)
				{
					foreach (string dataSetName in sender.NameList)
					{
                        //Das heisst wenn zwischendurch andere Request vorliegen wuerden (NameList, VarAttrib
                        //haben diese Vorrang...

						var cGetNamedVariableAttribute = new CGetNamedVariableAttributes();
						cGetNamedVariableAttribute.EventReceived += Event_JobDone;
						cGetNamedVariableAttribute.DeviceName = sender.DeviceName;
						cGetNamedVariableAttribute.DataSetName = dataSetName;
						cGetNamedVariableAttribute.Project = cProject;
						cGetNamedVariableAttribute.uiStatusBox = uiStatusBox;
                        _cMMS.JobList.Insert(0, cGetNamedVariableAttribute);
					}
				}
			   
			    return;
			}

			// A finished data set attribute request needs no follow-up. The walk only moves on
			// after attribute or read completions.
			if (oSender.GetType() == typeof(CGetNamedVariableAttributes))
			    return;

		    // After each attribute or read completion, the next step waits until the engine
		    // reports no remaining jobs. Then the next queued device is started, or a conclude
		    // request is queued once the queue is empty. With devices D1, D2 and D3, D1 starts
		    // from the domain branch, D2 and D3 start here, and the conclude follows D3.
		    if (oSender.GetType() == typeof(CGetVariableAccessAttributes) || oSender.GetType() == typeof(CRead))
			{
                //Wenn Elemente alle abgearbeitet wurden (siehe: if (sender.ObjectClass == CGetNameList.ENUM_ExtendetObjectClass.NAMED_VARIABLE)), muss hier das nächste
                //Device ausgelesen werden...
                //Erst wenn alle Devices komplett abgearbeitet wurde (alle CGetVariableAccessAttributesVariable stehen im Vector
                //erst jetzt muss ein Complete Verarbietung starten!)
                if (_cMMS.AllJobsDone())
			    {
                    //Wenn Queue nicht leer, dann falls ein neues Device vorhanden ist...
                    if (_queueDevices.Count>0)
			        {
			            var cGetNameList = new CGetNameList();
			            cGetNameList.EventReceived += Event_JobDone;
			            cGetNameList.Project = cProject;
			            cGetNameList.DeviceName = _queueDevices.Dequeue();
			            cGetNameList.ObjectClass = CGetNameList.ENUM_ExtendetObjectClass.NAMED_VARIABLE;
			            cGetNameList.uiStatusBox = uiStatusBox;

			            _cMMS.JobList.Add(cGetNameList);
			            return;
			        }

				    var cConclude = new CConclude();
				    cConclude.EventReceived += Event_JobDone;
            	    cConclude.uiStatusBox = uiStatusBox;
				    _cMMS.JobList.Add(cConclude);
					return;
				}
			}



            // When the conclude finishes with no devices left, the engine thread is stopped and
            // the tree is post-processed. The empty catch lets JobDone still be raised if
            // post-processing throws. With devices still queued, only the thread is stopped and
            // JobDone is not raised.
            if (oSender.GetType() == typeof(CConclude))
            {
                if (_queueDevices.Count == 0)
                {
                    try
                    {
                        ThreadAbort();
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO,
                                                     CLanguageModel.GetText("sBrowse_ReportCreateDataModel"), "", "", "");
                        // SortReportsAndGoose runs first, while device and data set entry names
                        // still carry the full domain prefix. GetServerName then strips that
                        // prefix and names the server.
                        SortReportsAndGoose();
                        GetServerName();
                    }
                    catch (Exception)
                    {
                    }


                    if (JobDone != null)
                        JobDone(true);
                }
                else
                    ThreadAbort();
                return;
            }
		}

        /// <summary>
        /// Names the server after the longest common leading part of all logical device names,
        /// removes that part from each device name, and makes the stored server name unique among
        /// the roots of the client project. It then removes the part from every data set entry of
        /// every device.
        /// </summary>
        private void GetServerName()
        {
            var rootElem = cProject.Find(x => x.IDParent == Guid.Empty);
            var lstDevices = cProject.GetElementsByType(typeof(CLogicalDevice));
            var sCommonDeviceName = string.Empty;
            if (lstDevices.Count >= 2)
            {
                //suche den String der in den Device-Namen enthalten is,t wir suchen den längsten
                //wenns mal interessant wird, wenn der string in der mitte ist, dann müsste man connecten
                //dh man wird auch ihn füren müssen!
                var bStop = false;

                // Grows the prefix one character at a time until some device differs. For IED1LD0
                // and IED1PROT, lengths 1 to 4 match and length 5 gives IED1L against IED1P, so
                // the prefix is IED1 and the devices become LD0 and PROT. The loop stops one short
                // of the first name's length, so for AB and ABC the prefix is A.
                for (var i = 1; i < lstDevices[0].Name.Length; i++)
                {
                    sCommonDeviceName = lstDevices[0].Name.Substring(0, i);
                    foreach (var de in lstDevices)
                    {
                        if (sCommonDeviceName != de.Name.Substring(0, i))
                        {
                            sCommonDeviceName = de.Name.Substring(0, i - 1);
                            bStop = true;
                            break;
                        }
                    }

                    if (bStop)
                        break;
                }

                foreach (var de in lstDevices)
                {
                    // Removing by length works because every device name starts with the prefix
                    // found above.
                    de.Name = de.Name.Remove(0, sCommonDeviceName.Length);
                    de.Text = de.Name;
                }
            }
            else
            {
                // With a single device, its first four characters (or fewer if the name is
                // shorter) become the server name. For example, IED1LD0 gives server IED1 and
                // device LD0, and a three-character name leaves the device name empty.
                sCommonDeviceName = lstDevices[0].Name.Substring(0, Math.Min(4, lstDevices[0].Name.Length));
                lstDevices[0].Name = (lstDevices[0].Name).Substring(Math.Min(4, lstDevices[0].Name.Length),
                                                                    (lstDevices[0].Name).Length -
                                                                    Math.Min(4, lstDevices[0].Name.Length));
                lstDevices[0].Text = lstDevices[0].Name;
            }

            rootElem.Name = sCommonDeviceName;
            rootElem.Text = sCommonDeviceName;

            var cElreviaNameProp = rootElem.GetPropertyByName("ServerELREVIAName");
            if (cElreviaNameProp != null)
            {
                // Compares against the roots already in the client project and appends a counter
                // until the value is unused. If IED1 and IED11 are taken, the value becomes IED12.
                var lstServer = CGlobal.cClientProject.FindAll(x => x.IDParent == Guid.Empty);
                cElreviaNameProp.Value.Value = rootElem.Name;
                var iCount = 1;
                while (lstServer.Find(x => x.GetPropertyByName("ServerELREVIAName").Value.Value == cElreviaNameProp.Value.Value) != null)
                
                    cElreviaNameProp.Value.Value = rootElem.Name + iCount++;
            }

            // Replace removes every occurrence of the prefix in the instance, name and text of
            // each data set entry, not only a leading one.
            foreach (var r in lstDevices)
            {
                var l = cProject.GetElementsByTypeOfObject(typeof(CDataSetEntry), r).Cast<CDataSetEntry>().ToList();

                foreach (var de in l)
                {
                    de.LogicalDeviceInstance = de.LogicalDeviceInstance.Replace(sCommonDeviceName, "");
                    de.Name = de.Name.Replace(sCommonDeviceName, "");
                    de.Text = de.Text.Replace(sCommonDeviceName, "");
                }
            }
        }

        //Reports & Goose sortieren in die richtige Gruppe/Folder
        //Ausserdem Parameter setzen!
        private void SortReportsAndGoose()
        {
            var lstReports = new List<CReport>();
            var lstGoose = new List<CGoose>();

            var lstBuffered = cProject.FindAll(x => x.GetType() == typeof(CFunctionConstraint) && ((CFunctionConstraint)x).Name == "BR");

            foreach (var cBr in lstBuffered)
            {
                var lstReportsToBr = cProject.GetChildNodes(cBr);
                // The typed foreach variable casts every child of a BR constraint to CReport.
                foreach (CReport cRep in lstReportsToBr)
                {
                    cRep.SetProperty("ReportClientBuffered", "True");
                    cRep.Buffered = true;
                }
            }

            //Reports & Goose sortieren nach Client-Analyzer-TreeStruktur
            foreach (var rootElem in cProject.GetServer().Subnodes)
            {
                // Searches the whole subtree of each server subnode. Find takes the first report
                // folder and the first GOOSE folder found, and every control block of that subtree
                // is re-parented to them.
                var l = cProject.GetAllChildNodes(rootElem);

                var lstRcbTmp = l.FindAll(x => x.GetType() == typeof(CReport)).Cast<CReport>().ToList();
                var lstGcbTmp = l.FindAll(x => x.GetType() == typeof(CGoose)).Cast<CGoose>().ToList();

                var folderReport = l.Find(x => x.GetType() == typeof(CFolderReport));
                var folderGoose = l.Find(x => x.GetType() == typeof(CFolderGoose));

                foreach (var rep in lstRcbTmp)
                    rep.IDParent = folderReport.ID;

                foreach (var goose in lstGcbTmp)
                    goose.IDParent = folderGoose.ID;

                lstReports.AddRange(lstRcbTmp);
                lstGoose.AddRange(lstGcbTmp);
            }


            // Constraint nodes are removed only after the control blocks were moved to the
            // folders, so the blocks no longer depend on them as parents.
            var l2 = cProject.FindAll(x => x.GetType() == typeof(CFunctionConstraint) &&
                (((CFunctionConstraint)x).Name == "BR" ||
                ((CFunctionConstraint)x).Name == "RP" ||
                ((CFunctionConstraint)x).Name == "GO"));
            foreach (var r in l2)
                cProject.Remove(r);

            SetReportParameter(lstReports);

            SetGooseParameter(lstGoose);

            CheckDS();

        }

        //Parameter Report auslesen von IB
        private void SetReportParameter(List<CReport> ListOfRCB)
        {
            foreach (CReport cRCB in ListOfRCB)
            {
                var lstElements = cProject.GetChildNodes(cRCB).Cast<CDataAttribute>().ToList();

                //Parameter bestimmen...
                foreach (var element in lstElements)
                {
                    if (element.Name == "RptID")
                    {
                        cRCB.ReportID = element.InitValue;
                        cRCB.SetProperty("ReportClientID", element.InitValue);
                    }
                    else if (element.Name == "DatSet")
                    {
                        if (!string.IsNullOrEmpty(element.InitValue))
                        {
                            // Keeps only the text after the last '$', so LLN0$DataSet1 becomes
                            // DataSet1. A value without '$' gives LastIndexOf -1 and stays whole.
                            cRCB.DataSet = element.InitValue.Remove(0, 1 + element.InitValue.LastIndexOf('$'));
                            cRCB.SetProperty("ReportClientDataSet", cRCB.DataSet);
                            // Runs after DataSet is set, so the data set choice is updated from
                            // the name just derived.
                            cRCB.UpdateDataSetChoice(cProject);
                        }
                    }
                    else if (element.Name == "ConfRev")
                    {
                        cRCB.ConfigRevision = element.InitValue;
                        cRCB.SetProperty("ReportClientConfigRevision", element.InitValue);
                    }
                    else if (element.Name == "OptFlds")
                    {
                        // Each flag is read from a single character position and is true only for
                        // '1'. For example, a value beginning 0110 sets SeqNum and TimeStamp and
                        // clears ReasonCode. Values shorter than 17 characters leave the options
                        // unchanged.
                        if (!string.IsNullOrEmpty(element.InitValue) && element.InitValue.Length >= 17)
                        {
                            cRCB.OptFields.SeqNum = element.InitValue.Substring(1, 1) == "1";
                            cRCB.OptFields.TimeStamp = element.InitValue.Substring(2, 1) == "1";
                            cRCB.OptFields.ReasonCode = element.InitValue.Substring(3, 1) == "1";
                            cRCB.OptFields.DataSet = element.InitValue.Substring(4, 1) == "1"; //dataset reference
                            cRCB.OptFields.DataRef = element.InitValue.Substring(5, 1) == "1";
                            cRCB.OptFields.BufOvfl = element.InitValue.Substring(6, 1) == "1"; //buffer overflow
                            cRCB.OptFields.EntryID = element.InitValue.Substring(7, 1) == "1"; //entry id
                            cRCB.OptFields.ConfigRef = element.InitValue.Substring(9, 1) == "1"; //conf revision
                            cRCB.OptFields.Segmentation = element.InitValue.Substring(10, 1) == "1"; //segmentation

                            cRCB.SetProperty("ReportClientSendOptions_ConfigRev", cRCB.OptFields.ConfigRef.ToString());
                            cRCB.SetProperty("ReportClientSendOptions_DataReference", cRCB.OptFields.DataRef.ToString());
                            cRCB.SetProperty("ReportClientSendOptions_DataSetName", cRCB.OptFields.DataSet.ToString());
                            cRCB.SetProperty("ReportClientSendOptions_ReasonForIncl", cRCB.OptFields.ReasonCode.ToString());
                            cRCB.SetProperty("ReportClientSendOptions_SeqNum", cRCB.OptFields.SeqNum.ToString());
                            cRCB.SetProperty("ReportClientSendOptions_TimeStamp", cRCB.OptFields.TimeStamp.ToString());
                            cRCB.SetProperty("ReportClientSendOptions_EntryID", cRCB.OptFields.EntryID.ToString());
                            cRCB.SetProperty("ReportClientSendOptions_BufOvfl", cRCB.OptFields.BufOvfl.ToString());

                        }
                    }
                    else if (element.Name == "BufTm")
                    {
                        cRCB.BufferTime = element.InitValue;
                        cRCB.SetProperty("ReportClientBufferTime", element.InitValue);
                    }
                    else if (element.Name == "TrgOps")
                    {
                        // Positions 1 to 4 give data change, quality change, data update and
                        // integrity. GI is set to true whatever the value says. Values shorter
                        // than 8 characters are skipped.
                        if (!string.IsNullOrEmpty(element.InitValue) && element.InitValue.Length >= 8)
                        {
                            cRCB.TriggerOption.Dchg = element.InitValue.Substring(1, 1) == "1";
                            cRCB.TriggerOption.Qchg = element.InitValue.Substring(2, 1) == "1";
                            cRCB.TriggerOption.Dupd = element.InitValue.Substring(3, 1) == "1";
                            cRCB.TriggerOption.IntPeriod = element.InitValue.Substring(4, 1) == "1";
                            cRCB.TriggerOption.GI = true;

                            cRCB.SetProperty("ReportClientTrgOptions_Dchg", cRCB.TriggerOption.Dchg.ToString());
                            cRCB.SetProperty("ReportClientTrgOptions_Qchg", cRCB.TriggerOption.Qchg.ToString());
                            cRCB.SetProperty("ReportClientTrgOptions_Dupd", cRCB.TriggerOption.Dupd.ToString());
                            cRCB.SetProperty("ReportClientTrgOptions_IntPrd", cRCB.TriggerOption.IntPeriod.ToString());
                            cRCB.SetProperty("ReportClientTrgOptions_GI", cRCB.TriggerOption.GI.ToString());
                        }
                    }
                    else if (element.Name == "IntgPd")
                    {
                        cRCB.IntegrityPeriod = element.InitValue;
                        cRCB.SetProperty("ReportClientIntegrityPeriod", element.InitValue);
                    }
                }


                //Parameter im Baum entfernen...
                foreach (var cchild in lstElements)
                    cProject.Remove(cchild);
            }

            //Parameter alle anzeigen (von Report die es mehrmals gibt nur einmal)
            {
                // Within each device, reports whose names end in two digits and that share a base
                // name and data set with another report are merged. The first is renamed to the
                // base name, and its InstanceCount is raised for each further instance, which is
                // then removed. Reports urcbA01 and urcbA02 on DS1 become one urcbA with two
                // increments.
                var l = cProject.GetElementsByType(typeof(CLogicalDevice));
                    //alle Reports ausgeben
                foreach (var rootElem in l)
                {
                    var lstChilds = cProject.GetAllChildNodes(rootElem);
                    var lstRcbToBr = lstChilds.FindAll(x => x.GetType() == typeof(CReport))
                                          .Cast<CReport>()
                                          .ToList();

                    //diese Tabelle enthält die Namen und die Datensätze, falls diese gleich sind ist es eine
                    //instanz von einem Report!
                    var l3 = new List<Tuple<string, string, CReport>>();

                    //Namen & Datensatzliste
                    var tupleList = new List<Tuple<string, string, CReport>>();
                    // l3 stores each name as a string when it is built, so renaming reports below
                    // does not change what CheckReportInstance compares against.
                    foreach (var r in lstRcbToBr)
                        l3.Add(new Tuple<string, string, CReport>(r.Name, r.DataSet, r));

                    //look at the repot name withput the instance identifyier
                    var duplicates = new List<CReport>();
                    foreach (var cRCB in lstRcbToBr)
                    {
                        //Problem, wenn Report weniger als 2 Stellen hat
                        if (cRCB.Name.Length >= 2)
                        {
                            // The last two characters are taken as the instance number, and the
                            // rest of the name is the base name used for grouping.
                            var sInstanceRCB = cRCB.Name.Substring(cRCB.Name.Length - 2, 2);
                            var sRCBName = cRCB.Name.Substring(0, cRCB.Name.Length - 2);

                            // A report counts as an instance only when its suffix passes
                            // CGlobal.IsNumeric and another report has the same base name and data
                            // set. Any other report keeps its name, and its InstanceCount is set
                            // to 1.
                            if (CGlobal.IsNumeric(sInstanceRCB) && CheckReportInstance(l3, cRCB))
                            {
                                // tupleList receives an entry only when no matching one exists, so
                                // SingleOrDefault finds at most one kept report per base name and
                                // data set.
                                if ((from l2 in tupleList where l2.Item1 == sRCBName && l2.Item2 == cRCB.DataSet select l2).SingleOrDefault() != null)
                                {
                                    duplicates.Add(cRCB);

                                    //replace the rcb name
                                    var noduplicate = (from rcb in tupleList
                                                       where rcb.Item1 == sRCBName &&
                                                             rcb.Item2 == cRCB.DataSet
                                                       select rcb).SingleOrDefault();

                                    // The duplicate is counted on the kept report, and the
                                    // duplicate itself is removed after the loop.
                                    noduplicate.Item3.InstanceCount += 1;
                                }
                                else
                                {
                                    //rename the report til duplicate removal!
                                    cRCB.Name = sRCBName;
                                    cRCB.Text = sRCBName;

                                    cRCB.InstanceCount += 1;
                                    tupleList.Add(new Tuple<string, string, CReport>(sRCBName, cRCB.DataSet, cRCB));
                                }
                            }
                            else
                                cRCB.InstanceCount = 1;
                        }

                    }

                    //erase duplicates entrys, als tmp list lassen wenn doch wieder neue gebraucht werden
                    foreach (var duplRep in duplicates)
                        cProject.Remove(duplRep);

                }
            }
        }

        //durch (Fehler in CHAMP5-Konfiguration?) auftretet non existent Reference der DataSets in den Reports
        //in dem CGetNamedListVariable Event werden die Datensätze angepasst werden, dabei bekommt der Datensatz
        //des Reports eine differente reference wie vom eigentlichen Datensatz
        private void CheckDS()
        {
            // Looks at data set entries that have no ReferenceElement and tries to resolve each
            // one by splitting its Name on '$' into a path. A match refreshes the entry's
            // properties and links it with SetNew. A miss puts an error with the entry name in the
            // status box.
            var ldsetentry = cProject.GetElementsByTypeT<CDataSetEntry>(typeof(CDataSetEntry));
            foreach (var dseEntry in ldsetentry)
            {
                if (dseEntry.ReferenceElement == null)
                {
                    //Wird hier die Reference noch gesucht
                    var i = cProject.GetElementByPath(dseEntry.Name, '$');
                    if (i != null)
                    {
                        dseEntry.GetMyProperties(CGlobal.ENUM_61850_TARGET.Client);
                        dseEntry.SetNew(i, cProject);
                    }
                    else                        
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                    CLanguageModel.GetText("sBrowse_GetNamedVariableAttributeDSError"),
                                                    dseEntry.Name, "", "");

                }
            }
        }

        //überprüfen ob es sich um eine Instances  von einem Report handelt!!! dh der gleiche DS aber unterschiedliche Instanz-Name?
        private bool CheckReportInstance(List<Tuple<string, string, CReport>> ListOfRCBNames, CReport cRCB)
        {
            if (cRCB.Name.Length >= 2) 
            {
                var sRCBName = cRCB.Name.Substring(0, cRCB.Name.Length - 2);

                foreach (var l2 in ListOfRCBNames)
                    if (l2.Item3 != cRCB && l2.Item2 == cRCB.DataSet)
                    {
                        if (l2.Item1.Length >= 2 && l2.Item1.Substring(0, l2.Item1.Length - 2) == sRCBName)
                            return true;
                    }

                return false;
            }
            return false;
        }

        //Goose sortieren in die richtige Gruppe/Folder
        //Ausserdem Parameter setzen!
        private void SetGooseParameter(List<CGoose> ListOfGoCB)
        {
            foreach (var cGoCB in ListOfGoCB)
            {

                var lstElements = cProject.GetChildNodes(cGoCB).Cast<CDataAttribute>().ToList();

                //Parameter bestimmen...
                foreach (var element in lstElements)
                {
                    if (element.Name == "GoID")
                    {
                        // The GoID value is stored in the AppID field and in the client ID
                        // property.
                        cGoCB.AppID = element.InitValue;
                        cGoCB.SetProperty("GooseClientID", element.InitValue);
                    }
                    else if (element.Name == "DatSet")
                    {
                        if (!string.IsNullOrEmpty(element.InitValue))
                        {
                            // Takes the part after the last '$', as for reports.
                            cGoCB.DataSet = element.InitValue.Remove(0, 1 + element.InitValue.LastIndexOf('$'));
                            cGoCB.SetProperty("GooseClientDataSet", cGoCB.DataSet);
                        }
                    }
                    else if (element.Name == "ConfRev")
                    {
                        cGoCB.ConfigRevision = element.InitValue;
                        cGoCB.SetProperty("GooseClientConfigRevision", element.InitValue);
                    }
                    else if (element.Name == "DstAddress")
                    {
                        // On finding DstAddress, the VLAN property is set to "1" and a new CGSE
                        // replaces any earlier communication parameters. Its Addr, PRIORITY, VID
                        // and APPID children are added to AddressList in the order they appear.
                        cGoCB.SetProperty("GooseClientVLAN", "1");
                        cGoCB.ComParameter = new CGSE();

                        var lstElements2 = cProject.GetChildNodes(element).Cast<CDataAttribute>().ToList();
                        foreach (var r in lstElements2)
                        {
                            if (r.Name == "Addr")
                            {
                                new CPType(Enum_PType.MAC_Address, r.InitValue);

                                cGoCB.SetProperty("GooseClientDestMAC", r.InitValue);
                                cGoCB.ComParameter.AddressList.Add(new CPType(Enum_PType.MAC_Address, r.InitValue));
                            }
                            else if (r.Name == "PRIORITY")
                            {
                                new CPType(Enum_PType.VLAN_PRIORITY, r.InitValue);

                                cGoCB.SetProperty("GooseClientVLANPrio", r.InitValue);
                                cGoCB.ComParameter.AddressList.Add(new CPType(Enum_PType.VLAN_PRIORITY, r.InitValue));
                            }
                            else if (r.Name == "VID")
                            {
                                new CPType(Enum_PType.VLAN_ID, r.InitValue);

                                cGoCB.SetProperty("GooseClientVLANID", r.InitValue);
                                cGoCB.ComParameter.AddressList.Add(new CPType(Enum_PType.VLAN_ID, r.InitValue));
                            }
                            else if (r.Name == "APPID")
                            {
                                new CPType(Enum_PType.APPID, r.InitValue);

                                cGoCB.SetProperty("GooseClientAppID", r.InitValue);
                                cGoCB.ComParameter.AddressList.Add(new CPType(Enum_PType.APPID, r.InitValue));
                            }
                        }
                    }
                }
                // Only the direct child attributes are removed here, after all of them were read.
                foreach (var cchild in lstElements)
                    cProject.Remove(cchild);

            }
        }

		//Hilfsfunktion: Stoppt ggf. noch laufende Jobs. Wird bei Abbruch benötigt...
        public void ThreadAbort()
        {
            _cMMS.ThreadAbort();
        }
    }
}
