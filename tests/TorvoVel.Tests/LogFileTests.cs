/*
 * Checks CLogFile's output in Log.txt. Each write appends a line made of a timestamp, then Error,
 * Warning or an empty label, then the message. Errors and warnings are counted until ClearCounts.
 * A file grown past 50 MB is moved to Log.txt.old before the next write starts a new one.
 * StartTests reads the same path.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LogFile;
using Xunit;

namespace TorvoVel.Tests
{
    public class LogFileTests
    {
        // Log.txt belongs in the parent of the common data folder.
        internal static readonly string Log = Path.Combine(Path.GetDirectoryName(Application.CommonAppDataPath), "Log.txt");

        [Fact]
        public void Writes_AppendDatedLines_AndCountErrorsAndWarnings()
        {
            CLogFile.ClearCounts();
            CLogFile.WriteError("no base acknowledged");
            CLogFile.WriteWarning("slow reply");
            CLogFile.WriteEntry("base answered");

            string[] expected = { " Error: no base acknowledged", " Warning: slow reply", " : base answered" };
            // Takes the last three lines, kept in write order.
            string[] lines = File.ReadAllLines(Log).Reverse().Take(3).Reverse().ToArray();
            for (int i = 0; i < 3; i++)
            {
                Assert.EndsWith(expected[i], lines[i]);
                // Whatever precedes the expected suffix must parse as a time within the last
                // minute.
                DateTime stamp = DateTime.Parse(lines[i].Substring(0, lines[i].Length - expected[i].Length));
                Assert.True(DateTime.Now - stamp < TimeSpan.FromMinutes(1));
            }
            Assert.Equal(1, CLogFile.Errors);
            Assert.Equal(1, CLogFile.Warnings);

            CLogFile.ClearCounts();
            Assert.Equal(0, CLogFile.Errors);
            Assert.Equal(0, CLogFile.Warnings);
        }

        [Fact]
        public void Write_PastFiftyMegabytes_KeepsTheOldFileAndStartsANewOne()
        {
            CLogFile.WriteEntry("before");
            // Pads the file to one byte over 50 MB without writing any lines.
            using (FileStream file = File.OpenWrite(Log))
                file.SetLength(50 * 1024 * 1024 + 1);

            CLogFile.WriteEntry("after");

            // The old file keeps its full length, and the new one holds only the later line.
            Assert.Equal(50 * 1024 * 1024 + 1, new FileInfo(Log + ".old").Length);
            Assert.EndsWith(" : after", File.ReadAllLines(Log).Single());
            File.Delete(Log + ".old");
        }
    }
}
