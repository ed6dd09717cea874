using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ServicePaths
{
    class DataPaths
    {
        /// <summary>
        /// Leading backslash is needed because it is appended directly to the Personal folder path.
        /// </summary>
        private static string product = @"\Synergy";
        private static string sAppName = System.AppDomain.CurrentDomain.FriendlyName.Remove(System.AppDomain.CurrentDomain.FriendlyName.LastIndexOf('.'));

        internal static string AppData
        {
            // Keeps the path up to and including its last directory separator, dropping the final
            // segment, so the result always ends in a separator.
            get { return (Application.CommonAppDataPath.Remove(Application.CommonAppDataPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1)); }
        }

        internal static string ExportData
        {
            // The returned path ends in a backslash, so callers can append a file name directly.
            get { return (Environment.GetFolderPath(Environment.SpecialFolder.Personal) + product + @"\Export\"); }
        }
    }
}
