using System.Drawing;
using System.IO;

namespace SELSALIO.SuperSignQueuing.Properties
{
    /// <summary>
    /// Art built into the program. Q_manager_default.ico is a blank placeholder for the tray icon.
    /// </summary>
    internal static class Resources
    {
        internal static Icon Q_manager_default
        {
            get
            {
                using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("Q_manager_default.ico"))
                {
                    return new Icon(stream);
                }
            }
        }
    }
}
