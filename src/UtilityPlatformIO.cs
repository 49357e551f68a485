using System;
using System.IO;

/// <summary>
/// File access of the platform: level files, the local database file and file listings.
/// </summary>
public static class UtilityPlatformIO
{
    /// <summary>
    /// Writes p_text to the file at p_path, creating its folder if needed.
    /// </summary>
    public static void SaveToFile(string p_path, string p_text)
    {
        string dir = Path.GetDirectoryName(p_path);
        if (!string.IsNullOrEmpty(dir))
        {
            Directory.CreateDirectory(dir);
        }
        File.WriteAllText(p_path, p_text);
    }

    /// <summary>
    /// Names (without folder) of the files in p_dir that match p_pattern, with p_extToStrip cut off their end,
    /// sorted by name. Empty if the folder does not exist.
    /// </summary>
    public static string[] GetFileNames(string p_dir, string p_pattern, string p_extToStrip)
    {
        if (!Directory.Exists(p_dir))
        {
            return new string[0];
        }
        string[] names = Directory.GetFiles(p_dir, p_pattern);
        for (int i = 0; i < names.Length; i++)
        {
            names[i] = Path.GetFileName(names[i]);
            if (names[i].EndsWith(p_extToStrip, StringComparison.Ordinal))
            {
                names[i] = names[i].Substring(0, names[i].Length - p_extToStrip.Length);
            }
        }
        Array.Sort(names, StringComparer.Ordinal);
        return names;
    }

    /// <summary>
    /// Size of the file at p_path in bytes.
    /// </summary>
    public static long GetFileSize(string p_path)
    {
        return new FileInfo(p_path).Length;
    }

    /// <summary>
    /// Deletes the file at p_path (nothing happens if it does not exist).
    /// </summary>
    public static void Delete(string p_path)
    {
        File.Delete(p_path);
    }
}
