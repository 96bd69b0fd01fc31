namespace Galtarel.Gui {
	public class ResourceIdentifier {
		public string ProgId { get; set; }
		public int Scope { get; set; }
		public int Key { get; set; }
		public int Index { get; set;}

		/// <summary>
		/// Value equality over all four fields; GetHashCode is not overridden alongside.
		/// </summary>
		public override bool Equals(object obj) {
			if(object.ReferenceEquals(obj, null))
				return false;

			var rhs = obj as ResourceIdentifier;
			if(rhs == null)
				return false;
			
			return ProgId == rhs.ProgId && Scope == rhs.Scope && Key == rhs.Key && Index == rhs.Index;
		}
	}
}
