// Stand-in for Easy Save 2's web upload/download (ES2Web talking to the game's ES2.php). No network:
// a folder on this machine plays the server, keyed by the webfilename and tag of the URL.
using System;
using System.Collections;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class ES2Web {
    static string serverFolder;

    public static string ServerFolder {
        get {
            return serverFolder ?? Environment.GetEnvironmentVariable("ES2_WEB_FOLDER")
                ?? Path.Combine(Application.persistentDataPath, "web-server");
        }
        set { serverFolder = value; }
    }

    readonly string webfilename, tag;
    JObject downloaded;

    public bool isError { get; private set; }
    public string errorCode { get; private set; }

    public ES2Web(string url) {
        int q = url.IndexOf('?');
        string query = q < 0 ? "" : url.Substring(q + 1);
        webfilename = ES2.Query(query, "webfilename");
        tag = ES2.Query(query, "tag");
    }

    string FilePath { get { return Path.Combine(ServerFolder, webfilename); } }

    public IEnumerator Upload<T>(T data) {
        ES2.WriteEntry(FilePath, tag, ES2Json.ToToken(data));
        yield break;
    }

    public IEnumerator Download() {
        var file = ES2.ReadFile(FilePath);
        if (file == null || file[tag ?? ""] == null) {
            isError = true;
            errorCode = "05";
        } else {
            downloaded = file;
        }
        yield break;
    }

    public T Load<T>(string tag) {
        return ES2Json.FromToken<T>(downloaded[string.IsNullOrEmpty(tag) ? "" : tag]);
    }
}
