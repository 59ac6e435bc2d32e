/*
 * Chooses among the supported screen configurations by how close their aspect ratio is to the
 * screen's. Resource paths take the form GUI/Configurations/conf{X}X{Y}/{name}; for example a 1920
 * by 1080 configuration gives conf1920X1080. Initialize records the closest configuration, which
 * GetScreenDepententResourcePath needs or it throws. GetLayoutByName loads a layout from the
 * closest configuration that actually has the file, parses it and caches it by name, and it also
 * updates the chosen configuration as a side effect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace AssemblyCSharp
{
    public abstract class GameResourceManagerBase
    {
        private const string _ConfigurationsPath = "GUI/Configurations/";

        /// <summary>
        /// Null until Initialize or GetLayoutByName picks a configuration.
        /// </summary>
        private ScreenConfiguration? mChosenConfiguration;

        private IGameLayoutScreenMatcher mLayoutMatcher;

        protected abstract ScreenConfiguration[] SupportedConfigurations {
            get;
        }

        /// <summary>
        /// Parsed layouts by resource name, added on the first successful load and not removed
        /// anywhere in this class.
        /// </summary>
        private Dictionary<string, GameLayoutConfiguration> mLoadedLayouts = new Dictionary<string, GameLayoutConfiguration>();

        /// <summary>
        /// The strict less-than keeps the earlier configuration on a tie. With an empty list the
        /// choice stays null, so later path lookups throw.
        /// </summary>
        public virtual void Initialize()
        {
            this.mChosenConfiguration = default(ScreenConfiguration?);
            ScreenConfiguration screenConfiguration = ScreenConfiguration.CreateFromResulotion();
            float screenRatio = screenConfiguration.ScreenRatio;
            float bestDistance = float.PositiveInfinity;
            ScreenConfiguration[] supportedConfigurations = this.SupportedConfigurations;
            foreach (ScreenConfiguration configuration in supportedConfigurations) {
                float distance = GameCommon.Distance(configuration.ScreenRatio, screenRatio);
                if (distance < bestDistance) {
                    bestDistance = distance;
                    this.mChosenConfiguration = new ScreenConfiguration?(configuration);
                }
            }
        }

        public virtual void Update()
        {
        }

        /// <summary>
        /// Throws until a configuration has been chosen.
        /// </summary>
        public string GetScreenDepententResourcePath(string ResourceName)
        {
            if (!this.mChosenConfiguration.HasValue) {
                throw new ResourceManagerNotInitilaizedException();
            }
            return this.GetScreenConfigurationResourcePath(this.mChosenConfiguration.Value, ResourceName);
        }

        public string GetScreenConfigurationPath(ScreenConfiguration configuartion)
        {
            return "GUI/Configurations/" + ConfigurationToString(configuartion) + "/";
        }

        public string GetScreenConfigurationResourcePath(ScreenConfiguration configuartion, string ResourceName)
        {
            return this.GetScreenConfigurationPath(configuartion) + ResourceName;
        }

        public UnityEngine.Object GetScreenDependentResource(string ResourceName)
        {
            return Resources.Load(this.GetScreenDepententResourcePath(ResourceName));
        }

        /// <summary>
        /// Cached names return at once, and a null or blank name returns a fresh empty layout
        /// without caching. Otherwise each configuration nearer than the best so far is tried. The
        /// best distance shrinks only when a load succeeds, so a nearer configuration that lacks
        /// the file does not block a farther one that has it.
        /// </summary>
        public GameLayoutConfiguration GetLayoutByName(string ResourceName)
        {
            ScreenConfiguration screenConfiguration = ScreenConfiguration.CreateFromResulotion();
            float screenRatio = screenConfiguration.ScreenRatio;
            float num = float.PositiveInfinity;
            TextAsset textAsset = null;
            UnityEngine.Object @object;
            string text = null;
            GameLayoutConfiguration value = null;
            if (ResourceName == null || !this.mLoadedLayouts.TryGetValue(ResourceName, out value)) {
                if (ResourceName == null || ResourceName.Trim().Length == 0) {
                    return GameLayoutConfiguration.CreateEmpty();
                }
                ScreenConfiguration[] supportedConfigurations = this.SupportedConfigurations;
                foreach (ScreenConfiguration screenConfiguration2 in supportedConfigurations) {
                    float num2 = GameCommon.Distance(screenConfiguration2.ScreenRatio, screenRatio);
                    string screenConfigurationResourcePath = this.GetScreenConfigurationResourcePath(screenConfiguration2, ResourceName);
                    if (num2 < num) {
                        @object = Resources.Load(screenConfigurationResourcePath);
                        if (@object != null) {
                            // Unloads the previously kept asset when a nearer one replaces it, so
                            // at most one TextAsset stays loaded.
                            if (textAsset != null) {
                                Resources.UnloadAsset(textAsset);
                            }
                            textAsset = (@object as TextAsset);
                            text = screenConfigurationResourcePath;
                            num = num2;
                            this.mChosenConfiguration = new ScreenConfiguration?(screenConfiguration2);
                        }
                    }
                }
                // No configuration supplied a TextAsset for this name; the name is logged and the
                // call throws as an invalid format.
                if (textAsset == null || text == null) {
                    GameLogger.DebugLog("failed layout", ResourceName);
                    throw new ResourceManagerInvalidFormatException();
                }
                text = text.ToLower();
                using (Stream stream = new MemoryStream(textAsset.bytes)) {
                    value = GameLayoutConfiguration.LoadFromStream(stream, new GameAnchorMatcher());
                }
                // Only a successful parse is cached. The asset is unloaded whether or not parsing
                // produced a layout.
                if (value != null) {
                    this.mLoadedLayouts.Add(ResourceName, value);
                }
                Resources.UnloadAsset(textAsset);
            }
            if (value == null) {
                GameLogger.DebugLog(ResourceName);
                throw new ResourceManagerInvalidFormatException();
            }
            return value;
        }

        private static string ConfigurationToString(ScreenConfiguration conf)
        {
            return "conf" + conf.PixelsX + "X" + conf.PixelsY;
        }

        private class ResourceManagerException : Exception
        {
        }

        private class ResourceManagerInvalidFormatException : ResourceManagerException
        {
        }

        private class ResourceManagerNotInitilaizedException : ResourceManagerException
        {
        }
    }
}
