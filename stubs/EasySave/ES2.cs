// Stand-in for Easy Save 2 (ES2): values kept in files under Application.persistentDataPath.
// "file?tag=name" keeps several tagged values in one file; a bare "file" holds one value.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class ES2 {
    public static void Save<T>(T param, string identifier) { Put(identifier, ES2Json.ToToken(param)); }

    public static void Save<T>(List<T> param, string identifier) { Put(identifier, ES2Json.ToToken(param)); }

    public static T Load<T>(string identifier) { return ES2Json.FromToken<T>(Get(identifier)); }

    public static List<T> LoadList<T>(string identifier) { return ES2Json.FromToken<List<T>>(Get(identifier)); }

    public static bool Exists(string identifier) {
        string tag;
        var file = ReadFile(PathOf(identifier, out tag));
        return file != null && (tag == null || file[tag] != null);
    }

    // The game deletes only bare "file" identifiers: the file goes.
    public static void Delete(string identifier) {
        string tag;
        File.Delete(PathOf(identifier, out tag));
    }

    static void Put(string identifier, JToken value) {
        string tag;
        string path = PathOf(identifier, out tag);
        WriteEntry(path, tag, value);
    }

    static JToken Get(string identifier) {
        string tag;
        string path = PathOf(identifier, out tag);
        var entry = ReadFile(path)?[tag ?? ""];
        if (entry == null) throw new IOException("ES2: no data saved at " + identifier);
        return entry;
    }

    static string PathOf(string identifier, out string tag) {
        int q = identifier.IndexOf('?');
        tag = q < 0 ? null : Query(identifier.Substring(q + 1), "tag");
        string file = q < 0 ? identifier : identifier.Substring(0, q);
        return Path.Combine(Application.persistentDataPath, file);
    }

    internal static string Query(string query, string name) {
        foreach (var part in query.Split('&')) {
            int eq = part.IndexOf('=');
            if (eq > 0 && part.Substring(0, eq) == name) return System.Uri.UnescapeDataString(part.Substring(eq + 1));
        }
        return null;
    }

    // A file is a JSON object of tag -> value; the untagged value sits under "" and replaces the whole file.
    internal static JObject ReadFile(string path) {
        return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : null;
    }

    internal static void WriteEntry(string path, string tag, JToken value) {
        var file = (tag == null ? null : ReadFile(path)) ?? new JObject();
        file[tag ?? ""] = value;
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, file.ToString());
    }
}
