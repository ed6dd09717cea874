/*
 * Appends timestamped lines to one log file in the shared application data folder and counts the
 * errors and warnings written. The static constructor fixes the path once. The Write methods add a
 * general date-time prefix and pass the line to WriteLine, which opens, writes, flushes and closes
 * the file on every call. Counts last until ClearCounts resets them.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;

namespace LogFile
{
    internal static class CLogFile
    {
        static CLogFile()
        {
            // Cuts the name at its last dot, so "App.exe" becomes "App".
            sAppName = System.AppDomain.CurrentDomain.FriendlyName.Remove(System.AppDomain.CurrentDomain.FriendlyName.LastIndexOf('.'));
            iErrorCount = 0;
            iWarningCount = 0;
            // Depends on DataPaths.AppData ending in a directory separator, which its getter keeps.
            sLogFile = ServicePaths.DataPaths.AppData + @"\Log.txt";
        }

        internal static void ClearCounts()
        {
            iErrorCount = iWarningCount = 0;
        }

        internal static int Errors
        { get { return iErrorCount; } }

        internal static int Warnings
        { get { return iWarningCount; } }

        internal static void WriteError(string sText)
        {
            WriteLine(DateTime.Now.ToString("G") + " Error: " + sText);
            // Counted only after WriteLine returns, so a failed write leaves the count unchanged.
            iErrorCount++;
        }

        internal static void WriteWarning(string sText)
        {
            WriteLine(DateTime.Now.ToString("G") + " Warning: " + sText);
            iWarningCount++;
        }

        internal static void WriteEntry(string sText)
        {
            WriteLine(DateTime.Now.ToString("G") + " : " + sText);
        }

        private static void WriteLine(string sText)
        {
            StreamWriter sw = null;
            try
            {
                // If no file then create
                if (!File.Exists(sLogFile))
                {
                    sw = File.CreateText(sLogFile);
                }
                else // File exist
                {
                    FileInfo fi = new FileInfo(sLogFile);
                    // The limit is 52,428,800 bytes. Past it, the file is copied over any earlier
                    // ".old" copy and restarted, so only one old generation is kept.
                    if (fi.Length > 50 * 1024 * 1024) // 50MB
                    {
                        File.Copy(sLogFile, sLogFile + ".old", true);
                        File.Delete(sLogFile);
                        sw = File.CreateText(sLogFile);
                    }
                    else
                    {
                        sw = File.AppendText(sLogFile);
                    }
                }

                sw.WriteLine(sText);
                sw.Flush();
            }
            finally
            {
                // sw stays null if opening the file threw, and the exception still reaches the
                // caller.
                if (sw != null)
                    sw.Close();
            }
        }

        internal static string Filename
        {
            get { return sLogFile; }
        }

        private static string sAppName;
        private static string sLogFile;
        private static int iErrorCount;
        private static int iWarningCount;
    }
}
