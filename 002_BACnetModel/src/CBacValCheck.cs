using System;
using System.Collections.Generic;
using BACnetModel;
using log4net;

namespace BACnetModel
{
	public class CBacValCheck
	{
		private static ILog log = LogManager.GetLogger(typeof(CBacValCheck));
		
		private static Dictionary<E_PROPS, IsValid> m_checkTable = new Dictionary<E_PROPS, IsValid>();
		
		public static void Init()
		{
			log.Warn("[BacValCheck.cpp] CBacValCheck::Init( ");
			
			// The guard makes repeated Init calls harmless; without it Dictionary.Add would throw
			// on the duplicate key.
			if (m_checkTable.Count == 0) {
				m_checkTable.Add(E_PROPS.PROP_OBJECT_NAME, new IsValid(IsValidObjectName));
			}
		}

		/// <summary>
		/// The method, which is used to call the correct
		/// check method for the given prop and value.
		/// </summary>
		/// <returns>
		/// Returns a valid E_FORMAT_ERRORS value, indicating whether the value was accepted.
		/// </returns>
		public static E_FORMAT_ERRORS IsValidValue(CBacProp prop, System.Object value)
		{
			log.Warn("[BacValCheck.cpp] CBacValCheck::IsValidValue(CBacProp ,Object ");
			
			// Properties with no registered check are always accepted.
			if (m_checkTable.ContainsKey(prop.Id)) {
				return m_checkTable[prop.Id].Invoke(prop, value);
			}
			return E_FORMAT_ERRORS.NO_ERROR;
		}

		public static E_FORMAT_ERRORS IsValidObjectName(CBacProp prop, System.Object value)
		{
			log.Warn("[BacValCheck.cpp] CBacValCheck::IsValidObjectName(CBacProp ,Object ");
			
			E_FORMAT_ERRORS res;
			// A null value throws here, since GetType is called on it.
			if (!value.GetType().Equals(typeof(String))) {
				return E_FORMAT_ERRORS.WRONG_TYPE;
			}
			
			String str = (String) value;
			res = E_FORMAT_ERRORS.NO_ERROR;
			if (str.Length == 0) {
				res = E_FORMAT_ERRORS.STRING_EMPTY;
			}
			else if (CheckForOnlyPrintableChars(str)) {
				res = E_FORMAT_ERRORS.STRING_NONPRINTABLECHARS;
			}
			
			return res;
		}
		
		/// <summary>
		/// Returns true if the string contains a character that is neither
		/// a letter, a digit nor one of the accepted punctuation characters.
		/// </summary>
		public static bool CheckForOnlyPrintableChars(String str)
		{
			log.Warn("[BacValCheck.cpp] CBacValCheck::CheckForOnlyPrintableChars(String ");
			
			char[] chars = str.ToCharArray();
			byte[] allowed = new byte[]{ 0x21, 0x22, 0x23, 0x24, 0x25, 0x26, 0x2c, 0x28, 0x29, 0x2a, 0x2b, 0x2c, 0x2d, 0x2e, 0x2f, 0x3a, 0x3b, 0x3c, 0x3d, 0x3e, 0x3f, 0x40, 0x5b, 0x5c, 0x5d, 0x5e, 0x5f, 0x60, 0x7b, 0x7c, 0x7d, 0x7e};
			
			int i = 0;
			int j = chars.Length;
			while (i < j) {
				int k;
				bool match;
				int l;
				char c = chars[i];
				// Only ASCII letters and digits pass without the table; accented or other
				// non-ASCII letters are rejected.
				if (!((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9'))) {
					k = 0;
					match = false;
					l = allowed.Length;
					while (k < l) {
						if (c == allowed[k]) {
							match = true;
							break;
						}
						k++;
					}
					if (!match) {
						return true;
					}
				}
				i++;
			}
			
			return false;
		}
	}
}
