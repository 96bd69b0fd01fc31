/*
 * Gives typed access to six MsgBox strings, each looked up by its key in the MiscStrings resources
 * on every read.
 */
namespace bacdb.Properties {
    /// <summary>
    ///   Strings of MsgBox (caption, default heading, button texts) from MiscStrings.resx.
    /// </summary>
    internal class MiscStrings {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The ResourceManager is created on first use and reused afterwards.
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("bacdb.Properties.MiscStrings", typeof(MiscStrings).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// GetString uses the current UI culture and returns null for a key the resources lack.
        /// </summary>
        internal static string App { get { return ResourceManager.GetString("App"); } }
        internal static string Info { get { return ResourceManager.GetString("Info"); } }
        internal static string OK { get { return ResourceManager.GetString("OK"); } }
        internal static string Cancel { get { return ResourceManager.GetString("Cancel"); } }
        internal static string Yes { get { return ResourceManager.GetString("Yes"); } }
        internal static string No { get { return ResourceManager.GetString("No"); } }
    }
}
