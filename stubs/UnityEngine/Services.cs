// Stand-in for Unity's Resources, PlayerPrefs, Application and WWW. Resources reads the files under the
// output's Resources/ folder; PlayerPrefs keeps its values in a file (PLAYERPREFS_PATH, or PlayerPrefs.json
// in the working directory) so a restart finds them; WWW makes a real HTTP GET, and the WWW_HOST setting,
// when given, replaces the scheme and host of every request so that a local server answers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using LitJson;

namespace UnityEngine
{
    public static class Resources
    {
        // A path without its extension; a .png is a Texture2D, any other file a TextAsset.
        public static Object Load(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string file = Directory.Exists(Path.GetDirectoryName(full))
                ? Directory.GetFiles(Path.GetDirectoryName(full), Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            if (file.EndsWith(".png")) return new Texture2D { name = Path.GetFileName(file) };
            return new TextAsset { name = Path.GetFileName(file), text = File.ReadAllText(file) };
        }

        public static void UnloadAsset(Object asset)
        {
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.json"; }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath) ? JsonMapper.ToObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static int GetInt(string key) { return Values.ContainsKey(key) ? int.Parse(Values[key]) : 0; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static string GetString(string key) { return Values.ContainsKey(key) ? Values[key] : ""; }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(FilePath);
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllText(FilePath, JsonMapper.ToJson(Values));
        }
    }

    public static class Application
    {
        // No renderer: a screenshot only notes its name.
        public static readonly List<string> Screenshots = new List<string>();

        public static void CaptureScreenshot(string filename)
        {
            Screenshots.Add(filename);
        }
    }

    public class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        // The request is made here and waited for, so a coroutine that yields it goes on with the answer.
        public WWW(string url)
        {
            string host = Environment.GetEnvironmentVariable("WWW_HOST");
            if (!string.IsNullOrEmpty(host)) url = host.TrimEnd('/') + new Uri(url).PathAndQuery;
            try
            {
                HttpResponseMessage response = client.GetAsync(url).Result;
                text = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public string text { get; private set; }
        public string error { get; private set; }
    }
}
