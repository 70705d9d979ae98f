// Stand-in for Easy Save 3 (ES3): keys kept as JSON in save files, by default SaveFile.es3, in a folder the host sets.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES3
{
    private const string DefaultFilePath = "SaveFile.es3";

    internal static string Folder;

    /// <summary>A second save file beside the default one, which DeleteFile() leaves alone.</summary>
    public static string ArchivedFilePath => "Archive.es3";

    private static string FullPath(string filePath) => Path.Combine(Folder ?? Application.persistentDataPath, filePath);

    private static Dictionary<string, JsonElement> Read(string filePath) =>
        File.Exists(FullPath(filePath))
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FullPath(filePath)))
            : new Dictionary<string, JsonElement>();

    public static void Save<T>(string key, T value) => Save(key, value, DefaultFilePath);

    public static void Save<T>(string key, T value, string filePath)
    {
        Dictionary<string, JsonElement> keys = Read(filePath);
        keys[key] = JsonSerializer.SerializeToElement(value);
        Directory.CreateDirectory(Path.GetDirectoryName(FullPath(filePath)));
        File.WriteAllText(FullPath(filePath), JsonSerializer.Serialize(keys));
    }

    public static T Load<T>(string key) => Load<T>(key, DefaultFilePath);

    /// <summary>A key not in the file loads as its type's default value.</summary>
    public static T Load<T>(string key, string filePath) =>
        Read(filePath).TryGetValue(key, out JsonElement value) ? value.Deserialize<T>() : default;

    public static bool KeyExists(string key, string filePath) => Read(filePath).ContainsKey(key);

    /// <summary>Deletes the default save file and every key in it.</summary>
    public static void DeleteFile()
    {
        if (File.Exists(FullPath(DefaultFilePath))) File.Delete(FullPath(DefaultFilePath));
    }
}
