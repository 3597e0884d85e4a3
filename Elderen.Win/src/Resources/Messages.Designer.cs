namespace Elderen.Win.Resources {
    using System;
    using System.Reflection;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public static class Messages {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Elderen.Win.Resources.Messages", typeof(Messages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static void ClearCache() {
            resourceCache.Clear();
        }

        public static string FullScreen {
            get {
                global::System.WeakReference<string> resourceReference;
                resourceCache.TryGetValue("FullScreen", out resourceReference);
                string resourceString;
                if (resourceReference == null || !resourceReference.TryGetTarget(out resourceString)) {
                    resourceString = ResourceManager.GetString("FullScreen", resourceCulture);
                    resourceCache["FullScreen"] = new System.WeakReference<string>(resourceString);
                }
                return resourceString;
            }
        }
        
        public static string RestoreWorkspace {
            get {
                global::System.WeakReference<string> resourceReference;
                resourceCache.TryGetValue("RestoreWorkspace", out resourceReference);
                string resourceString;
                if (resourceReference == null || !resourceReference.TryGetTarget(out resourceString)) {
                    resourceString = ResourceManager.GetString("RestoreWorkspace", resourceCulture);
                    resourceCache["RestoreWorkspace"] = new System.WeakReference<string>(resourceString);
                }
                return resourceString;
            }
        }
        
        public static string CloseAllButThis {
            get {
                global::System.WeakReference<string> resourceReference;
                resourceCache.TryGetValue("CloseAllButThis", out resourceReference);
                string resourceString;
                if (resourceReference == null || !resourceReference.TryGetTarget(out resourceString)) {
                    resourceString = ResourceManager.GetString("CloseAllButThis", resourceCulture);
                    resourceCache["CloseAllButThis"] = new System.WeakReference<string>(resourceString);
                }
                return resourceString;
            }
        }
        
        public static string SendToNavigator {
            get {
                global::System.WeakReference<string> resourceReference;
                resourceCache.TryGetValue("SendToNavigator", out resourceReference);
                string resourceString;
                if (resourceReference == null || !resourceReference.TryGetTarget(out resourceString)) {
                    resourceString = ResourceManager.GetString("SendToNavigator", resourceCulture);
                    resourceCache["SendToNavigator"] = new System.WeakReference<string>(resourceString);
                }
                return resourceString;
            }
        }
        
        public static string LocateInFolderView {
            get {
                global::System.WeakReference<string> resourceReference;
                resourceCache.TryGetValue("LocateInFolderView", out resourceReference);
                string resourceString;
                if (resourceReference == null || !resourceReference.TryGetTarget(out resourceString)) {
                    resourceString = ResourceManager.GetString("LocateInFolderView", resourceCulture);
                    resourceCache["LocateInFolderView"] = new System.WeakReference<string>(resourceString);
                }
                return resourceString;
            }
        }
        
        public static string Build {
            get {
                global::System.WeakReference<string> resourceReference;
                resourceCache.TryGetValue("Build", out resourceReference);
                string resourceString;
                if (resourceReference == null || !resourceReference.TryGetTarget(out resourceString)) {
                    resourceString = ResourceManager.GetString("Build", resourceCulture);
                    resourceCache["Build"] = new System.WeakReference<string>(resourceString);
                }
                return resourceString;
            }
        }
        
        public static string Run {
            get {
                global::System.WeakReference<string> resourceReference;
                resourceCache.TryGetValue("Run", out resourceReference);
                string resourceString;
                if (resourceReference == null || !resourceReference.TryGetTarget(out resourceString)) {
                    resourceString = ResourceManager.GetString("Run", resourceCulture);
                    resourceCache["Run"] = new System.WeakReference<string>(resourceString);
                }
                return resourceString;
            }
        }
        
        public static string Rebuild {
            get {
                global::System.WeakReference<string> resourceReference;
                resourceCache.TryGetValue("Rebuild", out resourceReference);
                string resourceString;
                if (resourceReference == null || !resourceReference.TryGetTarget(out resourceString)) {
                    resourceString = ResourceManager.GetString("Rebuild", resourceCulture);
                    resourceCache["Rebuild"] = new System.WeakReference<string>(resourceString);
                }
                return resourceString;
            }
        }
        
        public static string ViewNavigation {
            get {
                global::System.WeakReference<string> resourceReference;
                resourceCache.TryGetValue("ViewNavigation", out resourceReference);
                string resourceString;
                if (resourceReference == null || !resourceReference.TryGetTarget(out resourceString)) {
                    resourceString = ResourceManager.GetString("ViewNavigation", resourceCulture);
                    resourceCache["ViewNavigation"] = new System.WeakReference<string>(resourceString);
                }
                return resourceString;
            }
        }
        
        public static string LoadingCore {
            get {
                global::System.WeakReference<string> resourceReference;
                resourceCache.TryGetValue("LoadingCore", out resourceReference);
                string resourceString;
                if (resourceReference == null || !resourceReference.TryGetTarget(out resourceString)) {
                    resourceString = ResourceManager.GetString("LoadingCore", resourceCulture);
                    resourceCache["LoadingCore"] = new System.WeakReference<string>(resourceString);
                }
                return resourceString;
            }
        }
        
        public static string LoadingWorkspace {
            get {
                global::System.WeakReference<string> resourceReference;
                resourceCache.TryGetValue("LoadingWorkspace", out resourceReference);
                string resourceString;
                if (resourceReference == null || !resourceReference.TryGetTarget(out resourceString)) {
                    resourceString = ResourceManager.GetString("LoadingWorkspace", resourceCulture);
                    resourceCache["LoadingWorkspace"] = new System.WeakReference<string>(resourceString);
                }
                return resourceString;
            }
        }
        
        public static string PackageLoaded {
            get {
                global::System.WeakReference<string> resourceReference;
                resourceCache.TryGetValue("PackageLoaded", out resourceReference);
                string resourceString;
                if (resourceReference == null || !resourceReference.TryGetTarget(out resourceString)) {
                    resourceString = ResourceManager.GetString("PackageLoaded", resourceCulture);
                    resourceCache["PackageLoaded"] = new System.WeakReference<string>(resourceString);
                }
                return resourceString;
            }
        }

        public static string FormatPackageLoaded(object arg0) {
            return FormatPackageLoaded(Culture, arg0);
        }

        public static string FormatPackageLoaded(global::System.IFormatProvider provider, object arg0) {
            return string.Format(provider, PackageLoaded, arg0);
        }

        public static string InitializingPackage {
            get {
                global::System.WeakReference<string> resourceReference;
                resourceCache.TryGetValue("InitializingPackage", out resourceReference);
                string resourceString;
                if (resourceReference == null || !resourceReference.TryGetTarget(out resourceString)) {
                    resourceString = ResourceManager.GetString("InitializingPackage", resourceCulture);
                    resourceCache["InitializingPackage"] = new System.WeakReference<string>(resourceString);
                }
                return resourceString;
            }
        }

        public static string FormatInitializingPackage(object arg0) {
            return FormatInitializingPackage(Culture, arg0);
        }

        public static string FormatInitializingPackage(global::System.IFormatProvider provider, object arg0) {
            return string.Format(provider, InitializingPackage, arg0);
        }

        public static string ShowMultipleDocuments {
            get {
                global::System.WeakReference<string> resourceReference;
                resourceCache.TryGetValue("ShowMultipleDocuments", out resourceReference);
                string resourceString;
                if (resourceReference == null || !resourceReference.TryGetTarget(out resourceString)) {
                    resourceString = ResourceManager.GetString("ShowMultipleDocuments", resourceCulture);
                    resourceCache["ShowMultipleDocuments"] = new System.WeakReference<string>(resourceString);
                }
                return resourceString;
            }
        }
        
        public static string ShowTabbedDocuments {
            get {
                global::System.WeakReference<string> resourceReference;
                resourceCache.TryGetValue("ShowTabbedDocuments", out resourceReference);
                string resourceString;
                if (resourceReference == null || !resourceReference.TryGetTarget(out resourceString)) {
                    resourceString = ResourceManager.GetString("ShowTabbedDocuments", resourceCulture);
                    resourceCache["ShowTabbedDocuments"] = new System.WeakReference<string>(resourceString);
                }
                return resourceString;
            }
        }
        
        public static string CannotLoadResourceForPackageEx {
            get {
                global::System.WeakReference<string> resourceReference;
                resourceCache.TryGetValue("CannotLoadResourceForPackageEx", out resourceReference);
                string resourceString;
                if (resourceReference == null || !resourceReference.TryGetTarget(out resourceString)) {
                    resourceString = ResourceManager.GetString("CannotLoadResourceForPackageEx", resourceCulture);
                    resourceCache["CannotLoadResourceForPackageEx"] = new System.WeakReference<string>(resourceString);
                }
                return resourceString;
            }
        }

        public static string FormatCannotLoadResourceForPackageEx(object arg0, object arg1) {
            return FormatCannotLoadResourceForPackageEx(Culture, arg0, arg1);
        }

        public static string FormatCannotLoadResourceForPackageEx(global::System.IFormatProvider provider, object arg0, object arg1) {
            return string.Format(provider, CannotLoadResourceForPackageEx, arg0, arg1);
        }

        public static string CannotCreateToolwindowEx {
            get {
                global::System.WeakReference<string> resourceReference;
                resourceCache.TryGetValue("CannotCreateToolwindowEx", out resourceReference);
                string resourceString;
                if (resourceReference == null || !resourceReference.TryGetTarget(out resourceString)) {
                    resourceString = ResourceManager.GetString("CannotCreateToolwindowEx", resourceCulture);
                    resourceCache["CannotCreateToolwindowEx"] = new System.WeakReference<string>(resourceString);
                }
                return resourceString;
            }
        }

        public static string FormatCannotCreateToolwindowEx(object arg0, object arg1) {
            return FormatCannotCreateToolwindowEx(Culture, arg0, arg1);
        }

        public static string FormatCannotCreateToolwindowEx(global::System.IFormatProvider provider, object arg0, object arg1) {
            return string.Format(provider, CannotCreateToolwindowEx, arg0, arg1);
        }

        public static string UnknownToolwindowService {
            get {
                global::System.WeakReference<string> resourceReference;
                resourceCache.TryGetValue("UnknownToolwindowService", out resourceReference);
                string resourceString;
                if (resourceReference == null || !resourceReference.TryGetTarget(out resourceString)) {
                    resourceString = ResourceManager.GetString("UnknownToolwindowService", resourceCulture);
                    resourceCache["UnknownToolwindowService"] = new System.WeakReference<string>(resourceString);
                }
                return resourceString;
            }
        }

        public static string FormatUnknownToolwindowService(object arg0) {
            return FormatUnknownToolwindowService(Culture, arg0);
        }

        public static string FormatUnknownToolwindowService(global::System.IFormatProvider provider, object arg0) {
            return string.Format(provider, UnknownToolwindowService, arg0);
        }

        public static string InvalidToolWindowService {
            get {
                global::System.WeakReference<string> resourceReference;
                resourceCache.TryGetValue("InvalidToolWindowService", out resourceReference);
                string resourceString;
                if (resourceReference == null || !resourceReference.TryGetTarget(out resourceString)) {
                    resourceString = ResourceManager.GetString("InvalidToolWindowService", resourceCulture);
                    resourceCache["InvalidToolWindowService"] = new System.WeakReference<string>(resourceString);
                }
                return resourceString;
            }
        }

        public static string FormatInvalidToolWindowService(object arg0) {
            return FormatInvalidToolWindowService(Culture, arg0);
        }

        public static string FormatInvalidToolWindowService(global::System.IFormatProvider provider, object arg0) {
            return string.Format(provider, InvalidToolWindowService, arg0);
        }

        public static string References {
            get {
                global::System.WeakReference<string> resourceReference;
                resourceCache.TryGetValue("References", out resourceReference);
                string resourceString;
                if (resourceReference == null || !resourceReference.TryGetTarget(out resourceString)) {
                    resourceString = ResourceManager.GetString("References", resourceCulture);
                    resourceCache["References"] = new System.WeakReference<string>(resourceString);
                }
                return resourceString;
            }
        }

		private static System.Collections.Generic.Dictionary<string, global::System.WeakReference<string>> resourceCache = new System.Collections.Generic.Dictionary<string, global::System.WeakReference<string>>();
	}
}
