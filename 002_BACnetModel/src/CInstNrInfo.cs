using System;
using System.Collections.Generic;
using BACnetModel;
using log4net;

namespace BACnetModel
{
	/// <summary>
	/// Tracks used instance numbers for one object type, stored relative to m_offset, in a user
	/// list and, for native types only, a hardware list.
	/// </summary>
	public class CInstNrInfo
	{
		protected static ILog log = LogManager.GetLogger(typeof(CInstNrInfo));
		
		public enum E_LIST
		{
			USER_INST,
			HW_INST
		}
		
		public CInstNrInfo(E_OBJS type, uint offset)
		{
			log.Warn("[CInstNrManager.cpp] CInstNrInfo::CInstNrInfo(E_OBJS type,unsigned int offset");
			
			m_objType = type;
			m_offset = offset;
			Clear();
		}
		
		public CInstNrInfo(E_OBJS type)
		{
			log.Warn("[CInstNrManager.cpp] CInstNrInfo::CInstNrInfo(E_OBJS type");
			
			m_objType = type;
			m_offset = 0;
			Clear();
		}
		
		/// <summary>
		/// Returns the lowest free instance number taking into accont the given list
		/// <param name="list">The list to search for a free instance number</param>
		/// <returns>The next free instance number for the given list.</returns>
		/// </summary>
		public uint GetNextFreeInstNr(E_LIST list)
		{
			log.Warn("[CInstNrManager.cpp] CInstNrInfo::GetNextFreeInstNr(E_LIST list");
			
			SortList(list);
			List<uint> instList = null;
			switch (list)
			{
				case E_LIST.USER_INST:
					instList = m_instNr;
					break;
				case E_LIST.HW_INST:
					instList = m_hwInstNr;
					break;
				default:
					throw new OblerioAppException("Given enum list is invalid");
			}
			
			uint nextfree;
			
			// With 0 unused the lowest free number is the offset itself.
			if (instList.Count == 0 || instList[0] != 0) {
				return m_offset;
			}
			
			int countMinusOne = instList.Count - 1;
			
			// A sorted, duplicate-free list whose last entry equals its index is dense from 0, so
			// the first gap is right after it. Example: [0,1,2] with offset 100 gives 103.
			if (instList[countMinusOne] == countMinusOne) {
				return (uint) countMinusOne + m_offset + 1;
			}
			uint l = 0;
			uint head = (uint) countMinusOne;
			// Binary search for the first index where value != index; l always points to a
			// matching index and head to a non-matching one. Example: [0,1,3,4] gives 2.
			while (true) {
				nextfree = ((head - l) / 2) + l;
				if (instList[(int) nextfree] == nextfree) {
					l = nextfree;
					if (nextfree >= head - 1) {
						nextfree = head;
						break;
					}
				}
				else {
					head = nextfree;
					if (nextfree <= l + 1) {
						nextfree = l + 1;
						break;
					}
				}
			}
			
			return m_offset + nextfree;
		}
			
		/// <summary>
		/// Adds an instance nr to the given list, if it is not already present in the list.
		/// The list is marked to not being sorted anymore, if a new element is inserted.
		/// </summary>
		/// <param name="instNr">The instance nr to add to the list</param>
		/// <param name="list">The list to add the instance nr to</param>
		/// <returns>Wether the instance nr could be added to the list or not.</returns>
		public bool AddInstNr(uint instNr, E_LIST list)
		{
			log.Warn("[CInstNrManager.cpp] CInstNrInfo::AddInstNr(unsigned int instNr,E_LIST list");
			
			List<uint> instList = null;
			switch (list)
			{
				case E_LIST.USER_INST:
					instList = m_instNr;
					break;
				case E_LIST.HW_INST:
					instList = m_hwInstNr;
					break;
				default:
					throw new OblerioAppException("Given enum list is invalid");
			}
				
			if (instList != null && !this.HasInstNr(instNr, list)) {
				uint offset = m_offset;
				// Numbers below the offset cannot be stored relative to it, so they are dropped
				// but reported as added.
				if (instNr < offset) {
					return true;
				}
				instList.Add(instNr - offset);
				
				if (list == E_LIST.USER_INST) {
					m_sorted = false;
				}
				else {
					if (list == E_LIST.HW_INST) {
						m_hwSorted = false;
					}
				}
				return true;
			}
			
			return false;
		}		
		
		public void RemoveInstNr(uint instNr, E_LIST list)
		{
			log.Warn("[CInstNrManager.cpp] CInstNrInfo::RemoveInstNr(unsigned int instNr,E_LIST list");
			
			SortList(list);
			List<uint> instList = null;
			switch (list)
			{
				case E_LIST.USER_INST:
					instList = m_instNr;
					break;
				case E_LIST.HW_INST:
					instList = m_hwInstNr;
					break;
				default:
					throw new OblerioAppException("Given enum list is invalid");
			}
			
			if (instList == null) {
				throw new OblerioAppException("Invalid list fetched");
			}
			
			// instNr below m_offset wraps around as unsigned, so it just finds nothing.
			int index = instList.BinarySearch(instNr - m_offset);
			if (index >= 0) {
				instList.RemoveAt(index);
			}
		}
		
		/// <summary>
		/// Applies the given new Instance Nr to the instance nr list, if it differs
		/// from its current instance nr and returns that case true - otherwise return
		/// value will be false. The marker bool set for the intance nr list will be set
		/// to false in that case to indicate that the list is unsorted.
		/// <param name="oldInst">The old instance nr</param>
		/// <param name="newInst">The new instance nr to replace the old one with</param>
		/// <returns>Wether the replace was successful or not</returns>
		/// </summary>
		public bool ChangeInstNr(uint oldInst, uint newInst, E_LIST list)
		{
			log.Warn("[CInstNrManager.cpp] CInstNrInfo::ChangeInstNr(unsigned int oldInst,unsigned int newInst,E_LIST list");
			
			// The old number is kept if the new one already exists.
			if (oldInst != newInst && HasInstNr(newInst, list)) {
				return false;
			}
			RemoveInstNr(oldInst, list);
			return AddInstNr(newInst, list);
		}
		
		/// <summary>
		/// Checks the User-List for the existence of the given Instance Nr and returns
		/// the result.
		/// <param name="instNr">The instance nr to look for in the instance nr list</param>
		/// <returns>Wether the instance nr is used or not</returns>
		/// </summary>
		public bool UserInstNrUsed(uint instNr)
		{
			log.Warn("[CInstNrManager.cpp] CInstNrInfo::UserInstNrUsed(unsigned int instNr");
			
			return HasInstNr(instNr, E_LIST.USER_INST);
		}
		
		/// <summary>
		/// Clears all collected data.
		/// </summary>
		public void Clear()
		{
			log.Warn("[CInstNrManager.cpp] CInstNrInfo::Clear( ");
			
			m_instNr = new List<uint>();
			
			// Non-native types have no hardware list; using HW_INST for them throws in HasInstNr
			// and sorting, and AddInstNr reaches HasInstNr before it can add.
			if (BMTools.IsNative(m_objType)) {
				m_hwInstNr = new List<uint>();
			}
			else {
				m_hwInstNr = null;
			}
			
			m_sorted = true;
			m_hwSorted = true;
		}
			
		/// <summary>
		/// Checks for the given instance nr in the given list. If the list was marked
		/// as unsorted, it is sorted by this function, which may cause a performance
		/// overhead.
		/// </summary>
		/// <returns>True if the list contains the instance nr - false otherwise.</returns>
		public bool HasInstNr(uint instNr, E_LIST list)
		{
			log.Warn("[CInstNrManager.cpp] CInstNrInfo::HasInstNr(unsigned int instNr,E_LIST list");
			
			List<uint> instList = null;
			switch (list)
			{
				case E_LIST.USER_INST:
					instList = m_instNr;
					break;
				case E_LIST.HW_INST:
					instList = m_hwInstNr;
					break;
				default:
					throw new OblerioAppException("Given enum list is invalid");
			}
			
			if (instList == null) {
				throw new OblerioAppException("Invalid list fetched");
			}
			
			// BinarySearch needs the list sorted, so unsorted lists are sorted before the lookup.
			SortList(list);
			return instList.BinarySearch(instNr - m_offset) >= 0;
		}
		
		protected List<uint> GetList(E_LIST list)
		{
			switch (list)
			{
				case E_LIST.USER_INST:
					return m_instNr;
				case E_LIST.HW_INST:
					return m_hwInstNr;
				default:
					throw new OblerioAppException("Given enum list is invalid");
			}
		}
		
		protected void SortList(E_LIST list)
		{
			log.Warn("[CInstNrManager.cpp] CInstNrInfo::SortList(E_LIST list");
			
			switch (list) {
				case E_LIST.USER_INST:
					if (!m_sorted) {
						m_instNr.Sort();
						m_sorted = true;
					}
					break;
				case E_LIST.HW_INST:
					if (!m_hwSorted) {
						m_hwInstNr.Sort();
						m_hwSorted = true;
					}
					break;
				default:
					throw new OblerioAppException("Given enum list is invalid");
			}
		}
		
		protected E_OBJS m_objType;
		
		protected List<uint> m_instNr;
		
		protected List<uint> m_hwInstNr;
		
		protected bool m_sorted;
		
		protected bool m_hwSorted;
		
		protected uint m_offset;
	}
}
