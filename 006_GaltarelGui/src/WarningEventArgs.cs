/*
 * Event data carrying one Warning, set at construction and read-only afterwards.
 */
using System;

namespace Galtarel.Gui {
	public class WarningEventArgs : EventArgs {
		public WarningEventArgs(Warning warning) {
			Warning = warning;
		}

		public Warning Warning { get; private set; }
	}
}
