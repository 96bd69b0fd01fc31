/*
 * Builds the settings of one report control block for one client slot from a CReport element. The
 * constructor reads names and timing from element properties and appends the instance suffix to
 * the generated names. It picks a client IP by slot index in edition E2, packs the send-option and
 * trigger settings into bit masks through SetBit, and resolves the data set name by index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.IEC61850.Class;

namespace _61850ConfiguratorV3.Engine.CodeGenerator.Server
{
    /// <summary>
    /// Report control block settings for one client instance, with option and trigger masks written
    /// as ELREVIA hex literals.
    /// </summary>
    class CObjectReport : CServerObject
    {
        public string DeviceName { get; set; } // Device Name;
        public string ParentLN { get; set; } // Parent Logical Node;

        public string ReportID { get; set; } //* Report ID;
        public string URCBName { get; set; } //* Unbuffered Report Control Block Name;

        public string IntegrityPeriod { get; set; } //* Integrity Period Interval;
        public string BufTm { get; set; } //* Buffer Time;
        public string ConfigRev { get; set; } // Report Control Configuration Revision;

        public string OptFlds { get; set; } // Reported Optional Fields;
        public string TrgOpts { get; set; } // Report Trigger Options;

        public string DataSet { get; set; }// DataSet name

        public bool Buffered { get; set; }
        public int DatapointIx { get; set; }

        public string ClientIx { get; set; }

        public int Index { get; set; }

        public string ClientIP { get; set; }

        public bool Reservation { get; set; }

        // Buffered
        public string BufferedPointer { get; set; }

        public CObjectReport(IBaseElement iEle, IServerObject iParent, string sInstance, string sClientIx)
            : base(iEle, iParent)
        {
            CReport cReport = iEle as CReport;
            IBaseElement eleSERVER = CGlobal.cServerProject.GetParentByType(cReport.ID, typeof(CServer));
            IBaseElement eleLD = CGlobal.cServerProject.GetParentByType(cReport.ID,typeof(CLogicalDevice));
            IBaseElement eleLN = CGlobal.cServerProject.GetParentByType(cReport.ID, typeof(CLogicalNode));

            // sInstance is appended to InstanceName, URCBName and BufferedPointer alike, which
            // keeps the names of the block's client instances apart.
            this.InstanceName = CGlobal.CheckELREVIAKeyWords(cReport.Name) + sInstance;
            this.Name = cReport.Name;

            this.ParentLN = eleLN.Name;
            this.DeviceName = eleSERVER.Name + eleLD.Name;

            // The buffer variable name joins the element's IEC 61850 path with underscores,
            // followed by the instance suffix.
            this.BufferedPointer = "gfbIEC61850Buffer_" + CGlobal.cServerProject.Get61850Path(iEle.ID, "_")+ sInstance;

            //2017-06-13: Add configurable report attribute;
            this.ConfigRev = cReport.GetPropertyValueByName("ReportConfigRevision");
            this.ReportID = cReport.GetPropertyValueByName("ReportID");
            this.URCBName = cReport.GetPropertyValueByName("ReportName") + sInstance;
            this.IntegrityPeriod = cReport.GetPropertyValueByName("ReportIntegrityPeriod");
            this.BufTm = cReport.GetPropertyValueByName("ReportBufferTime");
            this.Buffered = cReport.GetPropertyValueByName("ReportBuffered") == "1";

            // ClientIP keeps the "00000000" default outside edition E2 and for any client index
            // other than "1" to "4". Reservation is computed only in E2 and is true exactly when a
            // configured IP replaced that default.
            this.ClientIP = "00000000";
            if (CGlobal.eServerEdition == global::_61850ConfiguratorV3.CGlobal.ENUM_61850_STANDARD.E2)
            {
                if (sClientIx == "1")
                    this.ClientIP = CGlobal.IP_To_HexIP(cReport.GetPropertyValueByName("ReportClientIP1"));
                else if (sClientIx == "2")
                    this.ClientIP = CGlobal.IP_To_HexIP(cReport.GetPropertyValueByName("ReportClientIP2"));
                else if (sClientIx == "3")
                    this.ClientIP = CGlobal.IP_To_HexIP(cReport.GetPropertyValueByName("ReportClientIP3"));
                else if (sClientIx == "4")
                    this.ClientIP = CGlobal.IP_To_HexIP(cReport.GetPropertyValueByName("ReportClientIP4"));

                Reservation = (string.Compare(this.ClientIP, "00000000") != 0);
            }

            this.ClientIx = sClientIx;
            
            // Optional Fields;
            int nOptField = 0;
            // Bit numbers start at 1, so bit 0 of the mask is never set.
            SetBit(ref nOptField, 1, cReport.GetPropertyValueByName("ReportSendOptions_SeqNum") == "1"); //bit 1 - sequence-number
            SetBit(ref nOptField, 2, cReport.GetPropertyValueByName("ReportSendOptions_TimeStamp") == "1"); //bit 2 - report-time-stamp
            SetBit(ref nOptField, 3, cReport.GetPropertyValueByName("ReportSendOptions_ReasonForIncl") == "1"); //bit 3 - reason-for-inclusion  
            SetBit(ref nOptField, 4, cReport.GetPropertyValueByName("ReportSendOptions_DataSetName") == "1"); //bit 4 - data-set-name
            SetBit(ref nOptField, 5, cReport.GetPropertyValueByName("ReportSendOptions_DataReference") == "1"); //bit 5 - data-reference
            // Buffer-overflow and entry-ID bits are considered only for buffered reports.
            if (cReport.GetPropertyValueByName("ReportBuffered") == "1")
            {
                SetBit(ref nOptField, 6, cReport.GetPropertyValueByName("ReportSendOptions_BufOvfl") == "1"); //bit 6 - buffer-overflow (optional)
                SetBit(ref nOptField, 7, cReport.GetPropertyValueByName("ReportSendOptions_EntryID") == "1"); //bit 7 - entryID (optional)
            }
            SetBit(ref nOptField, 8, cReport.GetPropertyValueByName("ReportSendOptions_ConfigRev") == "1"); //bit 8 - conf-revision
            SetBit(ref nOptField, 9, true); // bit 9 - segmentation (if > 64 bits);
            // With sequence number, time stamp and configuration revision enabled, bits 1, 2, 8
            // and the always-set 9 give 2+4+256+512 = 774, written "16#306"; X2 only sets a
            // minimum of two digits.
            this.OptFlds = "16#" + nOptField.ToString("X2");

            int nTrgOption = 0;
            SetBit(ref nTrgOption, 1, cReport.GetPropertyValueByName("ReportTrgOptions_Dchg") == "1"); //bit 1 - data-change
            SetBit(ref nTrgOption, 2, cReport.GetPropertyValueByName("ReportTrgOptions_Qchg") == "1"); //bit 2 - quality-change
            SetBit(ref nTrgOption, 3, cReport.GetPropertyValueByName("ReportTrgOptions_Dupd") == "1"); //bit 3 - data-update
            SetBit(ref nTrgOption, 4, cReport.GetPropertyValueByName("ReportTrgOptions_IntPrd") == "1"); //bit 4 - integrity
            // Edition E1 always sets the GI bit, whatever the property says. For example, E1 with
            // data change and quality change gives 2+4+32 = 38, so TrgOpts is "16#26".
            if (CGlobal.eServerEdition == global::_61850ConfiguratorV3.CGlobal.ENUM_61850_STANDARD.E1)
                SetBit(ref nTrgOption, 5, true); //bit 5 - gi
            else
                SetBit(ref nTrgOption, 5, cReport.GetPropertyValueByName("ReportTrgOptions_GI") == "1"); //bit 5 - gi
            this.TrgOpts = "16#" + nTrgOption.ToString("X2");

            // DataSet;

            IBaseElement eleDataSet = CGlobal.cServerProject.Find(x => x.IDParent == eleLN.ID && x.Name == "DataSets");
            if (eleDataSet != null)
            {
                List<IBaseElement> lstDS = CGlobal.cServerProject.GetChildNodes(eleDataSet.ID);
                int DSIx = Convert.ToInt32(cReport.GetPropertyValueByName("ReportDataSet"));

                if (lstDS.Count > DSIx)
                    this.DataSet = lstDS[DSIx].Name;
            }
        }

        /// <summary>
        /// ORs 1 shifted left by nBit into nField when xVal is true; false adds nothing, so bits
        /// are only ever set, never cleared.
        /// </summary>
        private void SetBit(ref int nField, int nBit, bool xVal)
        {
            int nVal = Convert.ToInt32(xVal);
            nVal = nVal << nBit;
            nField = nField | nVal;
        }
    }
}
