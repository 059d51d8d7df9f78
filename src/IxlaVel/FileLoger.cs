using System;
using System.IO;

// Appends lines to a log file under the game's data folder: <DataPath><relativePath><suffix><date>.txt
public class FileLoger
{
    private static readonly object sync = new object();

    public string FullPath;
    public string FileName;

    public FileLoger(string relativePath, string fileSuffix)
    {
        FullPath = IxlaVel.Gaming.Engine.IO.File.DataPath + relativePath;
        FileName = fileSuffix + DateTime.UtcNow.ToString("yyyy-MM-dd") + ".txt";
    }

    public void Log(string text)
    {
        lock (sync)
        {
            Directory.CreateDirectory(FullPath);
            File.AppendAllText(Path.Combine(FullPath, FileName), text);
        }
    }
}
