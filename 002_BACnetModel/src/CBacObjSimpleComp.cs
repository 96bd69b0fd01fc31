/*
 * Provides three comparers for sorting or matching CBacObj instances: by Identifier, by raw
 * hardware identifier, and by symbolic XML name.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace BACnetModel
{
	public class CBacObjSimpleComp : IComparer<CBacObj>
	{
		public virtual int Compare(CBacObj objA, CBacObj objB) {
			if(objA.Identifier < objB.Identifier) {
				return -1;
			}
			else 
			if(objA.Identifier > objB.Identifier ) {
				return 1;
			}
			return 0;
		}
	}

	public class CBacObjOrigComp : IComparer<CBacObj> {
		public virtual int Compare(CBacObj objA, CBacObj objB) {
			// Equal raw hardware identifiers mean a match; otherwise objA's Identifier is ordered
			// against objB's raw hardware identifier.
			if(objA.HardwareIdentifierRaw.Get()  == objB.HardwareIdentifierRaw.Get()) {
				return 0;
			}
			else
			if(objA.Identifier < objB.HardwareIdentifierRaw.Get()) {
				return -1;
			}
			else 
			if(objA.Identifier > objB.HardwareIdentifierRaw.Get() ) {
				return 1;
			}
			return 0;
		}
	}

	public class CBacObjSymNameComp : IComparer<CBacObj> {
		public virtual int Compare(CBacObj objA,CBacObj objB) {
			// GetType equality accepts only exact CConfigBacObj instances, not subclasses;
			// non-symbolic objects compare as empty names.
			if( objA.GetType()==typeof(CConfigBacObj)
				&& objB.GetType()==typeof(CConfigBacObj) )
			return ((CConfigBacObj)objA). SymXmlName.CompareTo(((CConfigBacObj)objB).SymXmlName);
			throw new ArgumentException("Cannot use CBacObjSymNameComp " +
				"on non CConfigBacObjs");
		}
	}
}
