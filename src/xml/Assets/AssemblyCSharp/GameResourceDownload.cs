/*
 * Fetches a remote index of asset bundles and, for each named rule, picks the bundle whose
 * directory best fits this build: standalone, handset, and the language from BuildInfo. It
 * downloads those bundles through Unity's cache and keeps every GameObject they contain.
 * LoadRefresh starts the work as a coroutine on the game. IndexLoaded turns true once the index
 * parses and IsLoaded once every bundle is in, and FinishDownloading is called on the game at the
 * end whether or not the work succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace AssemblyCSharp
{
    public class GameResourceDownload
    {
        private const string ResourcesUrl = "http://resources.example/clientdata/";

        private const string IndexFileName = "index.xml";

        private const string DefaultString = "default";

        /// <summary>
        /// Order matters here: SetGrade matches the dash-separated parts of an asset's directory
        /// against these entries in sequence. The constructor lowercases all of them.
        /// </summary>
        private string[] mSpec;

        private GameBase mGame;

        /// <summary>
        /// Rule names from the index in file order; each one becomes one bundle download.
        /// </summary>
        private List<string> mRules = new List<string>();

        private List<GameResourceDownload.ResourceEntry> mResources = new List<GameResourceDownload.ResourceEntry>();

        /// <summary>
        /// Every GameObject taken from the loaded bundles, searched in load order by
        /// FindObjectOfType.
        /// </summary>
        private List<GameObject> mLoadedObjects = new List<GameObject>();

        public GameResourceDownload(GameBase game)
        {
            this.mGame = game;
            this.IsLoaded = false;
            this.IndexLoaded = false;
            this.mSpec = new string[] {
                "standalone",
                "handset",
                BuildInfo.GetLangInfo()
            };
            for (int i = 0; i < this.mSpec.Length; i++) {
                this.mSpec[i] = this.mSpec[i].ToLower();
            }
        }

        public bool IndexLoaded {
            get; private set;
        }

        public bool IsLoaded {
            get; private set;
        }

        public void LoadRefresh()
        {
            this.mGame.StartCoroutine(this.InnerIndexUpdate());
        }

        /// <summary>
        /// Splits at the first slash into a lowercased, dash-separated spec list and a lowercased
        /// rule name. For example "Standalone-Default/UI/Main" gives path [standalone, default] and
        /// rule "ui/main". fullPath keeps the original text and case for the URL.
        /// </summary>
        private void prepare(string path, GameResourceDownload.ResourceEntry entry)
        {
            string[] array = path.Split(new char[] {
                '/'
            }, 2);
            entry.fullPath = path;
            if (array.Length == 0) {
                entry.path = new string[0];
                entry.rule = string.Empty;
                return;
            }
            // Without a slash, the whole text becomes the spec list and the rule is empty, so it
            // matches only an empty rule name.
            if (array.Length < 2) {
                entry.rule = string.Empty;
            } else {
                entry.rule = array[1].ToLower();
            }
            entry.path = array[0].ToLower().Split(new char[] {
                '-'
            });
        }

        /// <summary>
        /// Parses the first Resources element: Asset children become graded entries and Rule
        /// children add rule names, with element names matched case-insensitively. The new lists
        /// replace the old ones only after the whole document parses. Bad XML, a missing attribute
        /// or a bad number is swallowed and leaves the previous state and IndexLoaded unchanged.
        /// </summary>
        private void LoadFromText(string text)
        {
            try {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(text);
                XmlNodeList elementsByTagName = xmlDocument.GetElementsByTagName("Resources");
                if (elementsByTagName.Count <= 0) {
                    throw new Exception();
                }
                XmlNode xmlNode = elementsByTagName[0];
                List<string> list = new List<string>();
                List<GameResourceDownload.ResourceEntry> list2 = new List<GameResourceDownload.ResourceEntry>();
                foreach (XmlNode xmlNode2 in xmlNode.ChildNodes) {
                    if (xmlNode2.Name.ToLower() == "asset") {
                        GameResourceDownload.ResourceEntry resourceEntry = new GameResourceDownload.ResourceEntry();
                        resourceEntry.version = int.Parse(xmlNode2.Attributes["v"].InnerText);
                        this.prepare(xmlNode2.Attributes["dir"].InnerText, resourceEntry);
                        list2.Add(resourceEntry);
                        this.SetGrade(resourceEntry);
                    } else if (xmlNode2.Name.ToLower() == "rule") {
                        string innerText = xmlNode2.Attributes["name"].InnerText;
                        list.Add(innerText);
                    }
                }
                this.mRules = list;
                this.mResources = list2;
                this.IndexLoaded = true;
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Tries the index up to four times and stops once one parses; each failed request is
        /// reported, but the loop continues. It then loads each rule's chosen bundle in order, and
        /// the first unresolved rule or failed bundle calls FinishDownloading and ends with
        /// IsLoaded still false.
        /// </summary>
        private IEnumerator InnerIndexUpdate()
        {
            int num = 0;
            while (num < 4 && !this.IndexLoaded) {
                WWW www = new WWW("http://resources.example/clientdata/index.xml");
                yield return www;
                if (www.error != null) {
                    AppFatalError.ReportFatalError("Unable to load resource index : " + www.error);
                } else {
                    this.LoadFromText(www.text);
                }
                num++;
            }
            if (!this.IndexLoaded) {
                AppFatalError.ReportFatalError("Unable to load resource index");
                this.mGame.FinishDownloading();
            } else {
                foreach (string text in this.mRules) {
                    GameResourceDownload.ResourceEntry ruleEntry = this.ResolveRule(text);
                    if (ruleEntry == null) {
                        AppFatalError.ReportFatalError("Unresolved rule : " + text);
                        this.mGame.FinishDownloading();
                        yield break;
                    }
                    string path = "http://resources.example/clientdata/" + ruleEntry.fullPath;
                    Debug.Log("assetBundle Loading :" + path);
                    // The index version is passed as the cache version, so raising v for an asset
                    // makes the cached copy stale and forces a fresh download.
                    WWW download = WWW.LoadFromCacheOrDownload(path, ruleEntry.version);
                    yield return download;
                    if (download.error != null) {
                        AppFatalError.ReportFatalError("Unable to load resource with error :" + download.error);
                        this.mGame.FinishDownloading();
                        yield break;
                    }
                    Debug.Log("assetBundle Load :" + path);
                    foreach (UnityEngine.Object obj in download.assetBundle.LoadAll(typeof(GameObject))) {
                        this.mLoadedObjects.Add((GameObject)obj);
                    }
                }
                this.IsLoaded = true;
                this.mGame.FinishDownloading();
            }
            yield break;
        }

        /// <summary>
        /// Walks the spec list in order, using up one path part per step. A part equal to the
        /// current spec entry scores 1, a "default" part scores 0, and anything else sets the grade
        /// to -1. With spec [standalone, handset, en], path [default, handset, en] grades 2,
        /// [standalone] grades 1 and [handset] grades -1.
        /// </summary>
        private void SetGrade(GameResourceDownload.ResourceEntry r)
        {
            int grade = 0;
            for (int pathIndex = 0, specIndex = 0; specIndex < this.mSpec.Length && pathIndex < r.path.Length; specIndex++) {
                if (r.path[pathIndex] == this.mSpec[specIndex] || r.path[pathIndex] == "default") {
                    if (r.path[pathIndex] != "default") {
                        grade++;
                    }
                    pathIndex++;
                } else {
                    grade = -1;
                    break;
                }
            }
            r.grade = grade;
        }

        /// <summary>
        /// Returns the component from the first loaded bundle object that has one; otherwise it
        /// defers to the game's own search.
        /// </summary>
        public T FindObjectOfType<T>() where T : Component
        {
            foreach (GameObject gameObject in this.mLoadedObjects) {
                T component = gameObject.GetComponent<T>();
                if (component != null) {
                    Debug.Log("found from assetBundle");
                    return component;
                }
            }
            Debug.Log("found from unity");
            return this.mGame.PublicFindObjectOfType<T>();
        }

        /// <summary>
        /// Among entries with this rule, compared case-insensitively, it keeps the first one with a
        /// non-negative grade and replaces it only on a strictly higher grade, so ties go to the
        /// earlier entry. For example grades 0, 2, 2 pick the second entry. It returns null when
        /// nothing matches with grade 0 or more.
        /// </summary>
        private GameResourceDownload.ResourceEntry ResolveRule(string ruleName)
        {
            GameResourceDownload.ResourceEntry result = null;
            foreach (GameResourceDownload.ResourceEntry resourceEntry in this.mResources) {
                if (resourceEntry.rule.ToLower() != ruleName.ToLower()) {
                } else if (result == null) {
                    if (resourceEntry.grade >= 0) {
                        result = resourceEntry;
                    }
                } else if (resourceEntry.grade > result.grade) {
                    result = resourceEntry;
                }
            }
            return result;
        }

        private class ResourceEntry
        {
            public string fullPath;

            public string[] path;

            public string rule;

            public int version;

            public int grade;
        }
    }
}
