/*
 * Holds one flattened entry: type, element index (-1 outside arrays), byte and bit offsets.
 */
using Galtarel.Gui.ResourceData;

namespace Galtarel.Gui {
	internal class StructTypeInfo {
		public NetworkVariableType Type { get; set; }
		public int ArrayIndex { get; set; }
		public int ByteOffset { get; set; }
		public int BitOffset { get; set; }
		internal int NegativeArrayOffset { get; set; }
	}
}
