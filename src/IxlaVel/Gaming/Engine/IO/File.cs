using System.Collections.Generic;
using UnityEngine;

namespace IxlaVel.Gaming.Engine.IO
{
    public static class File
    {
        // The game's writable folder, ending with "/".
        public static string DataPath
        {
            get { return Application.persistentDataPath.TrimEnd('/') + "/"; }
        }

        public static bool FileExists(string directory, string fileName)
        {
            return System.IO.File.Exists(System.IO.Path.Combine(directory, fileName));
        }

        // Writes the bytes, creating the directory when needed.
        public static void WriteFile(string directory, string fileName, byte[] data)
        {
            System.IO.Directory.CreateDirectory(directory);
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(directory, fileName), data);
        }

        // Splits a text into records (by recordSeparator) and each record into fields (by fieldSeparator);
        // empty records are left out.
        public static string[][] GetRecrordsFromText(string text, char recordSeparator, char fieldSeparator)
        {
            List<string[]> records = new List<string[]>();
            foreach (string line in text.Split(recordSeparator))
            {
                string record = line.Trim('\r');
                if (record.Length == 0)
                    continue;
                records.Add(record.Split(fieldSeparator));
            }
            return records.ToArray();
        }
    }
}
