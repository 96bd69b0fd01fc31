/*
 * Identifies a resource by program ID, scope, key and index, with value equality so identifiers
 * work as dictionary keys.
 */
namespace Galtarel.Gui {
	public class ResourceIdentifier {
		public string ProgId { get; set; }
		public int Scope { get; set; }
		public int Key { get; set; }
		public int Index { get; set;}

		/// <summary>
		/// Value equality over all four fields; GetHashCode is overridden alongside.
		/// </summary>
		public override bool Equals(object obj) {
			if(object.ReferenceEquals(obj, null))
				return false;

			var rhs = obj as ResourceIdentifier;
			if(rhs == null)
				return false;
			
			return ProgId == rhs.ProgId && Scope == rhs.Scope && Key == rhs.Key && Index == rhs.Index;
		}

		public override int GetHashCode() {
			// Folds the fields with multiplier 31, and overflow wraps. Changing a property while
			// the instance is a key leaves it unfindable.
			unchecked {
				int hash = ProgId == null ? 0 : ProgId.GetHashCode();
				hash = hash * 31 + Scope;
				hash = hash * 31 + Key;
				hash = hash * 31 + Index;
				return hash;
			}
		}
	}
}
