using System.Drawing;

namespace Veltelio.Postprocessor.Dom.Session.Properties
{
    /// <summary>
    /// Resources embedded in this library. pmp_folder.ico is a blank placeholder icon.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Gets the icon of a session folder.
        /// </summary>
        internal static Icon pmp_folder
        {
            get
            {
                using (System.IO.Stream lStream = typeof(Resources).Assembly.GetManifestResourceStream("Veltelio.Postprocessor.Dom.Session.Properties.pmp_folder.ico"))
                {
                    return new Icon(lStream);
                }
            }
        }
    }
}
