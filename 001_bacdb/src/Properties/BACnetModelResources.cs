namespace bacdb.Properties {
    /// <summary>
    ///   Display names of the BACnet model's names (object types, properties, priorities), read by
    ///   BacTools.BacTranslator from BACnetModelResources.resx.
    /// </summary>
    internal class BACnetModelResources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("bacdb.Properties.BACnetModelResources", typeof(BACnetModelResources).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
