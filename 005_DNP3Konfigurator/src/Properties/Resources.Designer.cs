using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace DNP3Konfigurator.Properties {
    /// <summary>
    /// Strongly typed access to the resources of the application.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources {

        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources() {
        }

        /// <summary>
        /// Returns the cached ResourceManager of this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    ResourceManager temp = new ResourceManager("DNP3Konfigurator.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the CurrentUICulture of the thread for all resource lookups.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static Bitmap CodeGen {
            get {
                object obj = ResourceManager.GetObject("CodeGen", resourceCulture);
                return ((Bitmap)(obj));
            }
        }

        internal static Bitmap Hilfe_Skalierung_AI {
            get {
                object obj = ResourceManager.GetObject("Hilfe_Skalierung_AI", resourceCulture);
                return ((Bitmap)(obj));
            }
        }

        internal static Bitmap Hilfe_Skalierung_AO {
            get {
                object obj = ResourceManager.GetObject("Hilfe_Skalierung_AO", resourceCulture);
                return ((Bitmap)(obj));
            }
        }

        internal static Bitmap icon_error {
            get {
                object obj = ResourceManager.GetObject("icon_error", resourceCulture);
                return ((Bitmap)(obj));
            }
        }

        internal static Bitmap icon_info {
            get {
                object obj = ResourceManager.GetObject("icon_info", resourceCulture);
                return ((Bitmap)(obj));
            }
        }

        internal static Bitmap icon_warning {
            get {
                object obj = ResourceManager.GetObject("icon_warning", resourceCulture);
                return ((Bitmap)(obj));
            }
        }

        internal static Bitmap Toolbar_Check {
            get {
                object obj = ResourceManager.GetObject("Toolbar_Check", resourceCulture);
                return ((Bitmap)(obj));
            }
        }

        internal static Bitmap Toolbar_Info {
            get {
                object obj = ResourceManager.GetObject("Toolbar_Info", resourceCulture);
                return ((Bitmap)(obj));
            }
        }

        internal static Bitmap Toolbar_New {
            get {
                object obj = ResourceManager.GetObject("Toolbar_New", resourceCulture);
                return ((Bitmap)(obj));
            }
        }

        internal static Bitmap Toolbar_Open {
            get {
                object obj = ResourceManager.GetObject("Toolbar_Open", resourceCulture);
                return ((Bitmap)(obj));
            }
        }

        internal static Bitmap Toolbar_Properties {
            get {
                object obj = ResourceManager.GetObject("Toolbar_Properties", resourceCulture);
                return ((Bitmap)(obj));
            }
        }

        internal static Bitmap Toolbar_Save {
            get {
                object obj = ResourceManager.GetObject("Toolbar_Save", resourceCulture);
                return ((Bitmap)(obj));
            }
        }

        internal static Bitmap Toolbar_Sort {
            get {
                object obj = ResourceManager.GetObject("Toolbar_Sort", resourceCulture);
                return ((Bitmap)(obj));
            }
        }

        internal static Bitmap Toolbar_TreeVarGen {
            get {
                object obj = ResourceManager.GetObject("Toolbar_TreeVarGen", resourceCulture);
                return ((Bitmap)(obj));
            }
        }

        internal static Bitmap oblerio_logo {
            get {
                object obj = ResourceManager.GetObject("oblerio_logo", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
    }
}
