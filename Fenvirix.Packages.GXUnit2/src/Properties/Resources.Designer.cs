namespace Fenvirix.Packages.GXUnit2.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up the package's images.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Fenvirix.Packages.GXUnit2.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Drawing.Icon logo {
            get {
                return ((global::System.Drawing.Icon)(ResourceManager.GetObject("logo")));
            }
        }
        
        internal static global::System.Drawing.Icon Folder {
            get {
                return ((global::System.Drawing.Icon)(ResourceManager.GetObject("Folder")));
            }
        }
        
        internal static global::System.Drawing.Bitmap ok {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ok")));
            }
        }
        
        internal static global::System.Drawing.Bitmap failed {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("failed")));
            }
        }
    }
}
