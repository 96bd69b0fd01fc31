// Strongly typed access to Resources.resx (the art is blank placeholder images).
namespace IEC60870_Konfigurator.Properties
{
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("IEC60870_Konfigurator.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap Messwert103
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Messwert103"))); }
        }

        internal static System.Drawing.Bitmap Archive
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Archive"))); }
        }

        internal static System.Drawing.Bitmap COTStructEN
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("COTStructEN"))); }
        }

        internal static System.Drawing.Bitmap COTStructDE
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("COTStructDE"))); }
        }

        internal static System.Drawing.Bitmap GroupTrigger
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GroupTrigger"))); }
        }

        internal static System.Drawing.Bitmap Hysterese
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Hysterese"))); }
        }

        internal static System.Drawing.Bitmap Hilfe_Stoerstellung_Obj31
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Hilfe_Stoerstellung_Obj31"))); }
        }
    }
}
