/*
 * Stand-in for Easy Save 2. A path is "file?tag=Name&encrypt=true&password=P" or a bare file name;
 * files live under Application.persistentDataPath and hold one line a tag. Values are JSON; with
 * encrypt they are AES-encrypted with a key made from the password. Loading a missing file or tag,
 * or with a wrong password, throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

public class ES2Settings
{
    public enum ES2FileMode { Write }
    public bool encrypt;
    public ES2FileMode fileMode;
    public string encryptionPassword;
    public ES2Settings(string identifier) { }
}

public static class ES2
{
    const string Check = "ES2:";
    static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

    public static void Save<T>(T value, string path)
    {
        string file, tag, password;
        Parse(path, out file, out tag, out password);
        // Values are written as JSON text, one tab-separated tag a line, whereas Easy Save 2
        // writes its own binary format.
        string data = JsonSerializer.Serialize(value, json);
        if (password != null)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(password));
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(Check + data), aes.IV);
                data = Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
            }
        }
        Dictionary<string, string> tags = Tags(file);
        tags[tag] = data;
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllLines(file, tags.Select(t => t.Key + "\t" + t.Value));
    }
    public static void Save<K, V>(Dictionary<K, V> value, string path) { Save<Dictionary<K, V>>(value, path); }
    public static void Save<T>(List<T> value, string path) { Save<List<T>>(value, path); }

    public static T Load<T>(string path)
    {
        string file, tag, password;
        Parse(path, out file, out tag, out password);
        string data;
        if (!Tags(file).TryGetValue(tag, out data)) throw new KeyNotFoundException("ES2: no tag '" + tag + "' in " + file);
        if (password != null)
        {
            byte[] bytes = Convert.FromBase64String(data);
            using (Aes aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(password));
                data = Encoding.UTF8.GetString(aes.DecryptCbc(bytes.Skip(16).ToArray(), bytes.Take(16).ToArray()));
            }
            if (!data.StartsWith(Check)) throw new CryptographicException("ES2: wrong password for " + file);
            data = data.Substring(Check.Length);
        }
        return JsonSerializer.Deserialize<T>(data, json);
    }
    public static Dictionary<K, V> LoadDictionary<K, V>(string path) { return Load<Dictionary<K, V>>(path); }
    public static List<T> LoadList<T>(string path) { return Load<List<T>>(path); }

    public static bool Exists(string path)
    {
        string file, tag, password;
        Parse(path, out file, out tag, out password);
        return Tags(file).ContainsKey(tag);
    }

    static void Parse(string path, out string file, out string tag, out string password)
    {
        string[] parts = path.Split('?');
        Dictionary<string, string> query = (parts.Length > 1 ? parts[1] : "").Split('&').Select(q => q.Split('=', 2))
            .Where(q => q.Length == 2).ToDictionary(q => q[0], q => q[1]);
        file = Path.Combine(Application.persistentDataPath, parts[0]);
        tag = query.TryGetValue("tag", out string t) ? t : string.Empty;
        password = query.TryGetValue("encrypt", out string e) && e == "true" ? query["password"] : null;
    }

    // A damaged line is skipped, so a save over it writes a clean file.
    static Dictionary<string, string> Tags(string file)
    {
        if (!File.Exists(file)) return new Dictionary<string, string>();
        return File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 2)
            .GroupBy(p => p[0]).ToDictionary(g => g.Key, g => g.Last()[1]);
    }
}
