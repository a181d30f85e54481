namespace EllaRel.Integration.Zipline.Properties {
    /// <summary>
    ///   The plug-in's icons for the integration gallery (blank placeholders in Resources.resx).
    /// </summary>
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resources() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("EllaRel.Integration.Zipline.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        public static System.Drawing.Bitmap LargeIcon {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LargeIcon")));
            }
        }
        
        public static System.Drawing.Bitmap SmallIcon {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("SmallIcon")));
            }
        }
    }
}
