using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// Holds saved values per file in memory, once the file is loaded, and writes each file as
/// "key=value" lines of plain text under the persistent data path.
/// </summary>
public static class PlayerPrefsManager
{
    static Dictionary<Files, Dictionary<string, string>> memory = new Dictionary<Files, Dictionary<string, string>>();

    public static void StoreIntInMemory(string key, int value, Files file)
    {
        memory[file][key] = value.ToString();
    }

    public static void StoreBoolInMemory(string key, bool value, Files file)
    {
        memory[file][key] = value.ToString();
    }

    /// <summary>The stored int, or 0 when there is none.</summary>
    public static int GetIntInMemory(string key, Files file)
    {
        string value;
        return memory[file].TryGetValue(key, out value) ? int.Parse(value) : 0;
    }

    /// <summary>The stored bool, or false when there is none.</summary>
    public static bool GetBoolInMemory(string key, Files file)
    {
        string value;
        return memory[file].TryGetValue(key, out value) && bool.Parse(value);
    }

    public static void SaveAllInFile(Files file)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(PathOf(file), memory[file].Select(pair => pair.Key + "=" + pair.Value));
    }

    /// <summary>Replaces the file's values in memory with the file's, or with none when there is no file.</summary>
    public static void LoadAllFromFile(Files file)
    {
        memory[file] = File.Exists(PathOf(file))
            ? File.ReadAllLines(PathOf(file)).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();
    }

    static string PathOf(Files file)
    {
        return Path.Combine(Application.persistentDataPath, file + ".txt");
    }
}
