namespace Alvolix.dView.Properties
{
    /// <summary>
    /// The viewer's own images (Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("Alvolix.dView.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap application_edit
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("application_edit"))); }
        }
    }
}
