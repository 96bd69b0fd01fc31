using System;
using System.Collections.Generic;
using log4net;

namespace BACnetModel.ObjLogicFramework
{
    class CRecipientCheck : ICheck
    {
        /// <summary>
        /// These are the indices of recipients whose object identifier is not found in the device;
        /// they are filled by CheckValue.
        /// </summary>
        protected List<ushort> m_invalIndices;
        public CRecipientCheck()
        {
            log.Warn("[CObjLogicFramework.cpp] CRecipientCheck::CRecipientCheck( ");

            m_invalIndices = new List<ushort>();
        }

        /// <summary>
        /// Checks a given <code>val</code> attribute of
        /// type CBacVal for validity in specified by ASHRAE Stnd 135-2008 Clause 12.21.6ff.
        /// </summary>
        /// <param name="val">
        /// A value of the type of the property of type
        /// Recipient.
        /// </param>
        /// <param name="prop">
        /// The property the check should be done for. 
        /// The property is allready scheduled to get the value.
        /// </param>
        /// <returns>
        /// True, if the given value is in compliance with this check, otherwise false
        /// </returns>
        public virtual Boolean CheckValue(CBacVal val, CBacProp prop)
        {
            log.Warn("[CObjLogicFramework.cpp] CRecipientCheck::CheckValue(BACnetModel::CBacVal ,CBacProp ");

            CCollectionBacVal recipientCol;
            System.Diagnostics.Debug.Assert((val.GetType() == typeof(CCollectionBacVal) || val.GetType().IsSubclassOf(typeof(CCollectionBacVal))),
                "This value is invalid for the check");

            CBacVal destAddr;
            CObjIdentifierBacVal destAddrOID;
            int index = 0;
            // The property belongs to an object whose parent is the device that is searched.
            CBacDev device = prop.Parent.Parent;
            m_invalIndices.Clear();
            recipientCol = (CCollectionBacVal)val;

            // The do-while loop needs at least one element, so an empty list skips it and has no
            // invalid indices.
            if (0 < recipientCol.Size)
            {
                do
                {
                    // Element 3 of each destination holds the recipient, which is an object
                    // identifier or some other kind of value.
                    destAddr = ((CRecipientBacVal)((CDestinationBacVal)recipientCol[index])[3]).Get();
                    // Only recipients that are objects can be looked up; any other kind is left
                    // unchecked.
                    if (destAddr.GetType() == typeof(CObjIdentifierBacVal))
                    {
                        destAddrOID = ((CObjIdentifierBacVal)destAddr);
                        if (device[destAddrOID.Get()] == null)
                            m_invalIndices.Add((ushort)index);
                    }
                    index++;
                } while (index < recipientCol.Size);
            }
            // The result is false if any recipient is unresolved; those are listed in
            // m_invalIndices.
            return m_invalIndices.Count == 0;
        }

        public virtual Object GetBestValue(CBacVal val, CBacProp prop)
        {
            return null;
        }

        public virtual List<CChanges> RequiredChanges(CBacVal val, CBacProp prop)
        {
            List<CChanges> result = new List<CChanges>();

            System.Diagnostics.Debug.Assert(val != null && val.GetType() == typeof(CCollectionBacVal),
                "The given value is not valid for this check.");

            CChanges change = new CChanges(CChanges.E_MESSAGE.INVALID_REFERENCE_LIST, prop, m_invalIndices);
            result.Add(change);
            return result;
        }

        /// <summary>
        /// The logger is created for the CWildTimeCheck type, not for this class.
        /// </summary>
        protected static readonly ILog log = LogManager.GetLogger(typeof(CWildTimeCheck));
    }
}
