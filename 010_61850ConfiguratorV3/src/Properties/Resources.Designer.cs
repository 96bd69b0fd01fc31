namespace _61850ConfiguratorV3.Properties {
    
    
    /// <summary>
    ///   Strongly typed access to the images of Resources.resx.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("_61850ConfiguratorV3.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static System.Drawing.Bitmap Hysterese {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Hysterese")));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_Add1 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Icon_Add1")));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_Checked {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Icon_Checked")));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_Erase {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Icon_Erase")));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_Find {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Icon_Find")));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_Unchecked {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Icon_Unchecked")));
            }
        }
        
        internal static System.Drawing.Bitmap Icon_Update {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Icon_Update")));
            }
        }
        
        internal static System.Drawing.Bitmap Toolbar_CodeGen {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Toolbar_CodeGen")));
            }
        }
        
        internal static System.Drawing.Bitmap Toolbar_Info {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Toolbar_Info")));
            }
        }
        
        internal static System.Drawing.Bitmap Toolbar_New {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Toolbar_New")));
            }
        }
        
        internal static System.Drawing.Bitmap Toolbar_Open {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Toolbar_Open")));
            }
        }
        
        internal static System.Drawing.Bitmap Toolbar_Save {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Toolbar_Save")));
            }
        }
        
        internal static System.Drawing.Bitmap Toolbar_TreeCollapse {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Toolbar_TreeCollapse")));
            }
        }
        
        internal static System.Drawing.Bitmap Toolbar_TreeExpand {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Toolbar_TreeExpand")));
            }
        }
        
        internal static System.Drawing.Bitmap Toolbar_TreeExpandChecked {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Toolbar_TreeExpandChecked")));
            }
        }
        
        internal static System.Drawing.Bitmap Toolbar_TreeVarGen {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Toolbar_TreeVarGen")));
            }
        }
        
        internal static System.Drawing.Bitmap icon_error {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("icon_error")));
            }
        }
        
        internal static System.Drawing.Bitmap icon_info {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("icon_info")));
            }
        }
        
        internal static System.Drawing.Bitmap icon_warning {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("icon_warning")));
            }
        }
        
        internal static System.Drawing.Bitmap oblerio_logo {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("oblerio_logo")));
            }
        }
    }
}
