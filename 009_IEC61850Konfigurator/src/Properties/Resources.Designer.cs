namespace IEC61850Konfigurator.Properties
{
    /// <summary>
    /// Strongly typed access to Properties/Resources.resx (toolbar images).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("IEC61850Konfigurator.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap Toolbar_New { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Toolbar_New"); } }
        internal static global::System.Drawing.Bitmap Toolbar_Open { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Toolbar_Open"); } }
        internal static global::System.Drawing.Bitmap Toolbar_Save { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Toolbar_Save"); } }
        internal static global::System.Drawing.Bitmap Toolbar_Sort { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Toolbar_Sort"); } }
        internal static global::System.Drawing.Bitmap Toolbar_Properties { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Toolbar_Properties"); } }
        internal static global::System.Drawing.Bitmap Toolbar_Info { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Toolbar_Info"); } }
    }
}
