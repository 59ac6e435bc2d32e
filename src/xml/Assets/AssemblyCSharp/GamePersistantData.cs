/*
 * Caches downloaded textures on disk and in memory, and fetches one again when its stored version
 * is below the global drawable version. GetDrawable finds or creates a TextureDownloadEntry and
 * starts a web request, which puts the entry in the in-flight table. Update runs once per frame:
 * it polls those entries, drops the finished ones, and writes at most one queued texture to disk
 * every 0.3 seconds. SaveTexture then records the item's version in PlayerPrefs, so later runs
 * load the PNG from persistentDataPath instead of downloading it. The names of stored files are
 * kept as one semicolon-separated PlayerPrefs string, which LoadAllDrawablesToMemory reads back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
    public class GamePersistantData
    {
        /// <summary>
        /// Minimum gap in real time, in seconds, between two downloads being accepted as textures.
        /// All entries share it through the parent's LastLoadTime.
        /// </summary>
        private const float AllowedLoadTime = 0.1f;

        /// <summary>
        /// Minimum gap in real time, in seconds, between two disk writes from the save queue.
        /// </summary>
        private const float AllowedSaveTime = 0.3f;

        /// <summary>
        /// Appended to an item name to form its PlayerPrefs version key; for example "icon" becomes
        /// "iconVersion".
        /// </summary>
        private const string FileVersionSuffix = "Version";

        private const string AllDrawablesEntry = "AllDrawables";

        private float LastLoadTime;

        private float LastSaveTime;

        /// <summary>
        /// Scratch list for entries that finished during Update, because mDownloads cannot change
        /// while it is being enumerated. It is cleared after each use.
        /// </summary>
        private List<TextureDownloadEntry> mTmpList = new List<TextureDownloadEntry>();

        /// <summary>
        /// Entries with a request in flight, keyed by name. Entries add themselves here, and Update
        /// removes them once they have finished or given up.
        /// </summary>
        private Dictionary<string, TextureDownloadEntry> mDownloads = new Dictionary<string, TextureDownloadEntry>();

        /// <summary>
        /// Every known entry by name, whether loaded from disk or downloaded. GetDrawable serves
        /// from here while the stored version is current.
        /// </summary>
        private Dictionary<string, TextureDownloadEntry> mItems = new Dictionary<string, TextureDownloadEntry>();

        /// <summary>
        /// Finished entries waiting for a PNG write; Update drains one per throttle interval.
        /// </summary>
        private Queue<TextureDownloadEntry> mSaveQueue = new Queue<TextureDownloadEntry>();

        private static string UserAgent = "spot_download_app";

        /// <summary>
        /// Prefixes the URL with the fixed name noCache; for example "img.png" gives
        /// "-noCache-img.png".
        /// </summary>
        public static string CreateDonwloadDrawableUrl(string url)
        {
            return "-noCache-" + url;
        }

        /// <summary>
        /// Same shape with a name chosen by the caller: ("logo", "a.png") gives "-logo-a.png".
        /// </summary>
        public static string CreateDonwloadDrawableUrl(string name, string url)
        {
            return "-" + name + "-" + url;
        }

        /// <summary>
        /// Advances every in-flight download, then removes those whose Update reported completion.
        /// It then saves one queued texture if 0.3 seconds of real time have passed since the last
        /// save.
        /// </summary>
        public void Update()
        {
            foreach (TextureDownloadEntry a in this.mDownloads.Values) {
                if (a.Update()) {
                    this.mTmpList.Add(a);
                }
            }
            // Removal happens in a second pass because removing from mDownloads inside the first
            // foreach would invalidate its enumerator.
            foreach (TextureDownloadEntry c in this.mTmpList) {
                this.mDownloads.Remove(c.Name);
            }
            this.mTmpList.Clear();
            if (this.mSaveQueue.Count > 0) {
                float e = Time.realtimeSinceStartup;
                // Example: the last save was at 10.0 s. At 10.2 s nothing is written; at 10.31 s
                // the next entry is dequeued and saved.
                if (this.LastSaveTime + GamePersistantData.AllowedSaveTime < e) {
                    GamePersistantData.TextureDownloadEntry f = this.mSaveQueue.Dequeue();
                    this.SaveTexture(f);
                    this.LastSaveTime = e;
                }
            }
        }

        private string GetFilePath(string name)
        {
            return System.IO.Path.Combine(Application.persistentDataPath, name);
        }

        /// <summary>
        /// Reads the saved name list and loads each file into mItems, skipping names whose file
        /// fails to load. Dictionary.Add throws on an existing key, so this has to run before
        /// GetDrawable creates entries for the same names.
        /// </summary>
        public void LoadAllDrawablesToMemory()
        {
            string a = PlayerPrefs.GetString("AllDrawables", null);
            if (a == null) {
                return;
            }
            string[] b = a.Split(new char[] {
                ';'
            });
            foreach (string c in b) {
                GamePersistantData.TextureDownloadEntry f = this.LoadPersistantTextureEntry(c);
                if (f != null) {
                    this.mItems.Add(c, f);
                }
            }
        }

        /// <summary>
        /// Returns null for a null or blank name, or when reading or decoding the file throws.
        /// Otherwise it wraps the texture as the entry's Prev with no download, so the entry never
        /// enters mDownloads.
        /// </summary>
        private GamePersistantData.TextureDownloadEntry LoadPersistantTextureEntry(string name)
        {
            if (name == null) {
                return null;
            }
            name = name.Trim();
            if (name.Length == 0) {
                return null;
            }
            string a = this.GetFilePath(name);
            Texture2D b;
            try {
                b = new Texture2D(2, 2, TextureFormat.ATC_RGBA8, false);
                byte[] c = System.IO.File.ReadAllBytes(a);
                b.LoadImage(c);
                GamePersistantData.TextureDownloadEntry g = new GamePersistantData.TextureDownloadEntry(this, name, null, b);
                return g;
            } catch (Exception) {
            }
            return null;
        }

        /// <summary>
        /// Appends a name to the stored list, and starts the list when the key is missing; for
        /// example "a" then "b" gives "a;b".
        /// </summary>
        private void ConcatName(string name)
        {
            string a = PlayerPrefs.GetString("AllDrawables", null);
            if (a == null) {
                PlayerPrefs.SetString("AllDrawables", name);
                return;
            }
            a = a + ";" + name;
            PlayerPrefs.SetString("AllDrawables", a);
        }

        /// <summary>
        /// Records the URL under the name's own key the first time a name is seen. The HasKey check
        /// keeps a name from being appended to the list twice.
        /// </summary>
        private void VerifyName(string name, string url)
        {
            if (PlayerPrefs.HasKey(name)) {
                return;
            }
            PlayerPrefs.SetString(name, url);
            this.ConcatName(name);
        }

        /// <summary>
        /// The global version that every saved item is compared with; it is 0 when never set.
        /// </summary>
        private int GetDrawableVersion()
        {
            return PlayerPrefs.GetInt("drawableVersion", 0);
        }

        /// <summary>
        /// Defaults to int.MinValue, so a name with no stored version compares below the default
        /// drawable version 0 and gets downloaded.
        /// </summary>
        private int GetItemVersion(string name)
        {
            return PlayerPrefs.GetInt(name + GamePersistantData.FileVersionSuffix, -2147483648);
        }

        private void SetItemVersion(string name, int version)
        {
            PlayerPrefs.SetInt(name + GamePersistantData.FileVersionSuffix, version);
        }

        /// <summary>
        /// Creates the request with the custom User-Agent. It then makes a new entry, whose
        /// constructor registers it as downloading, or hands the request to the existing entry,
        /// which keeps showing its Prev texture meanwhile.
        /// </summary>
        private GamePersistantData.TextureDownloadEntry StartDownload(string name, string url)
        {
            this.VerifyName(name, url);
            Hashtable a = new Hashtable();
            a.Add("User-Agent", GamePersistantData.UserAgent);
            WWW b = new WWW(url, null, a);
            if (!this.mItems.TryGetValue(name, out GamePersistantData.TextureDownloadEntry c)) {
                c = new GamePersistantData.TextureDownloadEntry(this, name, b, null);
                this.mItems.Add(name, c);
            } else {
                c.StartDownload(b);
            }
            return c;
        }

        /// <summary>
        /// Downloads when the stored version is behind; for example item version int.MinValue
        /// against drawable version 0. Otherwise it returns the cached entry, and downloads only if
        /// the name was never loaded. The returned wrapper can be used before the download
        /// finishes.
        /// </summary>
        public IGameDrawable GetDrawable(string name, string url)
        {
            GamePersistantData.TextureDownloadEntry a = null;
            if (this.GetItemVersion(name) < this.GetDrawableVersion()) {
                a = this.StartDownload(name, url);
            } else if (!this.mItems.TryGetValue(name, out a)) {
                a = this.StartDownload(name, url);
            }
            return new GameDownloadDrawable(a);
        }

        private void EnqueueSave(GamePersistantData.TextureDownloadEntry entry)
        {
            this.mSaveQueue.Enqueue(entry);
        }

        /// <summary>
        /// Writes the finished texture as a PNG under the entry's name, and only then stamps the
        /// item with the current drawable version. A failed write therefore leaves the version
        /// stale, and the next GetDrawable downloads again. Entries without a New texture are
        /// skipped.
        /// </summary>
        public void SaveTexture(GamePersistantData.TextureDownloadEntry entry)
        {
            if (entry.Name == "noCache") {
                return;
            }
            Texture2D a = entry.New;
            if (a == null) {
                return;
            }
            string b = this.GetFilePath(entry.Name);
            try {
                System.IO.File.WriteAllBytes(b, a.EncodeToPNG());
                this.SetItemVersion(entry.Name, this.GetDrawableVersion());
            } catch (Exception ex) {
                GameLogger.ErrorLog(ex.ToString());
            }
        }

        /// <summary>
        /// One named texture: Prev is the copy loaded from disk, New is the downloaded one, and
        /// Current prefers New. The entry counts failed attempts and gives up after the third.
        /// </summary>
        public class TextureDownloadEntry
        {
            /// <summary>
            /// Set after three failures; from then on StartDownload ignores new requests.
            /// </summary>
            private bool mDoNotAttempt;

            private int mAttemtCount;

            private GamePersistantData mParent;

            public TextureDownloadEntry(GamePersistantData parent, string name, WWW download, Texture2D prev)
            {
                this.mParent = parent;
                this.Name = name;
                this.Download = download;
                this.Prev = prev;
                if (download != null) {
                    this.mParent.mDownloads[name] = this;
                }
            }

            public string Name {
                get; private set;
            }

            public WWW Download {
                get; private set;
            }

            public Texture2D Prev {
                get; private set;
            }

            public Texture2D New {
                get; private set;
            }

            public Texture2D Current {
                get {
                    if (this.New == null) {
                        return this.Prev;
                    }
                    return this.New;
                }
            }

            /// <summary>
            /// Registers this entry as in flight again with the new request, unless it has already
            /// given up.
            /// </summary>
            public void StartDownload(WWW download)
            {
                if (this.mDoNotAttempt) {
                    return;
                }
                this.mParent.mDownloads[this.Name] = this;
                this.Download = download;
            }

            /// <summary>
            /// Replaces the failed request with a new one for the same URL and User-Agent.
            /// </summary>
            private void Reattempt()
            {
                if (this.Download != null) {
                    Hashtable a = new Hashtable();
                    a.Add("User-Agent", GamePersistantData.UserAgent);
                    WWW b = new WWW(this.Download.url, null, a);
                    this.Download = b;
                }
            }

            private bool DownloadError()
            {
                return this.DownloadError(null);
            }

            /// <summary>
            /// Counts one failure. On the third failure it drops the request and returns true, so
            /// Update removes the entry; otherwise it restarts the request and returns false to
            /// keep polling.
            /// </summary>
            private bool DownloadError(string error)
            {
                this.mAttemtCount++;
                if (this.mAttemtCount == 3) {
                    this.mDoNotAttempt = true;
                    this.Download = null;
                    return true;
                }
                this.Reattempt();
                return false;
            }

            /// <summary>
            /// Returns true when the entry should leave the download table: there is no request, it
            /// has given up, or a texture was accepted. A finished response is rejected as a
            /// failure when the body contains &lt;/html&gt;, the STATUS header lacks 200 OK, or
            /// Content-Type lacks image.
            /// </summary>
            public bool Update()
            {
                if (this.Download == null) {
                    return true;
                }
                float a = Time.realtimeSinceStartup;
                if (this.Download.error != null) {
                    return this.DownloadError(this.Download.error);
                }
                if (this.Download.isDone) {
                    if (this.Download.error != null) {
                        return this.DownloadError(this.Download.error);
                    }
                    // This throttle is shared through the parent. A finished download that hits it
                    // simply waits for a later frame.
                    if (this.mParent.LastLoadTime + GamePersistantData.AllowedLoadTime < a) {
                        if (this.Download.text.Contains("</html>")) {
                            return this.DownloadError("html");
                        }
                        if (this.Download.responseHeaders != null) {
                            if (this.Download.responseHeaders.TryGetValue("STATUS", out string text) && text != null && !text.ToLower().Contains("200 ok")) {
                                return this.DownloadError(text);
                            }
                            if (this.Download.responseHeaders.TryGetValue("Content-Type", out text) && !text.ToLower().Contains("image")) {
                                return this.DownloadError(text);
                            }
                        }
                        // Records the accept time, swaps in the new texture and queues the disk
                        // write.
                        this.mParent.LastLoadTime = a;
                        Texture2D texture = this.Download.texture;
                        this.New = texture;
                        this.Download = null;
                        this.mParent.EnqueueSave(this);
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
