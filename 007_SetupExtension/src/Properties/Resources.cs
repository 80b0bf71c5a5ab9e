/*
 * Strongly typed access to the plug-in's image resources (Properties/Resources.resx).
 */
namespace SetupExtension.Properties
{
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is created on first access and reused by every later call.
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("SetupExtension.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap WideBanner1
        {
            // The cast yields null when no resource of that name is found.
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("WideBanner1"); }
        }
    }
}
