// Stand-in for MonkeyCache.FileStore, which no registry here serves: a cache of JSON files under
// the application-data folder named by ApplicationId, so cached data survives a restart.
using System;
using System.IO;
using Newtonsoft.Json;

namespace MonkeyCache.FileStore
{
    public class Barrel
    {
        static readonly object gate = new object();

        public static string ApplicationId { get; set; }

        public static Barrel Current { get; } = new Barrel();

        class Entry
        {
            public DateTime ExpiresUtc { get; set; }

            public string Contents { get; set; }
        }

        /// <summary>
        /// Stores data under the key, replacing what was there, until expireIn has passed.
        /// </summary>
        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            var entry = new Entry { ExpiresUtc = DateTime.UtcNow.Add(expireIn), Contents = JsonConvert.SerializeObject(data) };
            lock (gate)
            {
                var path = PathOf(key);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonConvert.SerializeObject(entry));
            }
        }

        /// <summary>
        /// The stored data, expired or not; default when the key was never added.
        /// </summary>
        public T Get<T>(string key)
        {
            var entry = Read(key);
            return entry == null ? default(T) : JsonConvert.DeserializeObject<T>(entry.Contents);
        }

        /// <summary>
        /// A key never added counts as expired.
        /// </summary>
        public bool IsExpired(string key)
        {
            var entry = Read(key);
            return entry == null || entry.ExpiresUtc < DateTime.UtcNow;
        }

        Entry Read(string key)
        {
            lock (gate)
            {
                var path = PathOf(key);
                return File.Exists(path) ? JsonConvert.DeserializeObject<Entry>(File.ReadAllText(path)) : null;
            }
        }

        static string PathOf(string key)
        {
            if (string.IsNullOrEmpty(ApplicationId))
            {
                throw new InvalidOperationException("Barrel.ApplicationId must be set before the cache is used.");
            }
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ApplicationId, "MonkeyCache");
            return Path.Combine(folder, Uri.EscapeDataString(key) + ".json");
        }
    }
}
