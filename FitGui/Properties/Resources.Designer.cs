namespace FitGui.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the images in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("FitGui.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        private static Bitmap Get(string name)
        {
            return (Bitmap)ResourceManager.GetObject(name, Culture);
        }

        internal static Bitmap bus1 { get { return Get("bus1"); } }
        internal static Bitmap calcSmall { get { return Get("calcSmall"); } }
        internal static Bitmap ModuleBusO { get { return Get("ModuleBusO"); } }
        internal static Bitmap opinion_okay { get { return Get("opinion_okay"); } }
        internal static Bitmap scu1 { get { return Get("scu1"); } }
        internal static Bitmap sgs1 { get { return Get("sgs1"); } }
    }
}
