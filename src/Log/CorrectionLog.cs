using System;
using System.IO;

namespace SelveTra.Log
{
    /// <summary>
    /// Appends each message as one line, the date and time then the text, to Log\CorrectionLog.txt
    /// under AppDomain's base directory. The Log folder is created when missing.
    /// </summary>
    public static class CorrectionLog
    {
        private static string s_logPath = string.Format("{0}\\{1}", AppDomain.CurrentDomain.BaseDirectory, "Log\\CorrectionLog.txt");

        public static void LogInfo(string message)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(s_logPath));
            File.AppendAllText(s_logPath, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, message, Environment.NewLine));
        }
    }
}
