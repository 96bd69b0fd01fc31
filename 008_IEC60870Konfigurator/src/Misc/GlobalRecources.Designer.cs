// Strongly typed access to GlobalRecources.resx (the art is blank placeholder images).
namespace IEC60870_Konfigurator.Misc
{
    internal class GlobalRecources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("IEC60870_Konfigurator.Misc.GlobalRecources", typeof(GlobalRecources).Assembly);
                return resourceMan;
            }
        }

        internal static System.Drawing.Icon MeIcon
        {
            get { return ((System.Drawing.Icon)(ResourceManager.GetObject("MeIcon"))); }
        }

        internal static System.Drawing.Icon OBLERIO
        {
            get { return ((System.Drawing.Icon)(ResourceManager.GetObject("OBLERIO"))); }
        }

        internal static System.Drawing.Bitmap warning
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("warning"))); }
        }

        internal static System.Drawing.Bitmap _valteVia
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("_valteVia"))); }
        }

        internal static System.Drawing.Bitmap oblerio_logo
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("oblerio_logo"))); }
        }
    }
}
