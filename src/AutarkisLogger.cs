using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Writes game events to a plain local log file under the persistent data folder, one line per
/// entry with the local time in front. Nothing is sent anywhere.
/// </summary>
public static class AutarkisLogger
{
    private static string LogFilePath => Path.Combine(Application.persistentDataPath, "AutarkisLog.txt");

    public static void Log(LogEntry entry)
    {
        File.AppendAllText(LogFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " " + entry + "\n");
    }
}
