/*
 * Front end over a GameResources store and the current language resource. Lookups for drawables,
 * materials, audio and fonts throw NotImplementedException when the store returns nothing;
 * TryGetDrawable returns null instead. Sizes are scaled from a 1920 by 1080 design resolution to
 * the current screen, and strings come from the active language. SetLanguage raises LanguageChange
 * so listeners can refresh.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
    public class GameResourceManager : GameResourceManagerBase
    {
        private const float OriginalWidth = 1920f;

        private const float OriginalHeight = 1080f;

        private GameResources mResources;

        private ScreenConfiguration[] mConfiguarations;

        private IGameLanguageResource mDefaultLanguage;

        /// <summary>
        /// Initializes the store and starts the language immediately, so both must be usable when
        /// the manager is built.
        /// </summary>
        public GameResourceManager(GameResources resources, IGameLanguageResource language, ScreenConfiguration[] supportedConfigurations)
        {
            this.mConfiguarations = supportedConfigurations;
            this.mResources = resources;
            this.mResources.Init();
            this.mDefaultLanguage = language;
            this.mDefaultLanguage.OnStart();
        }

        public event EventHandler LanguageChange;

        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// A null or identical instance is ignored and raises no event. Any other instance replaces
        /// the language and notifies LanguageChange subscribers.
        /// </summary>
        public void SetLanguage(IGameLanguageResource language)
        {
            if (language == null) {
                return;
            }
            if (this.mDefaultLanguage == language) {
                return;
            }
            this.mDefaultLanguage = language;
            if (this.LanguageChange != null) {
                this.LanguageChange.Invoke(this, EventArgs.Empty);
            }
        }

        public IGameLanguageResource GetLanguageResource()
        {
            return this.mDefaultLanguage;
        }

        /// <summary>
        /// Logs the missing name before throwing, so the log shows which drawable was absent.
        /// </summary>
        public IGameDrawable GetDrawable(string Name, Rect dest = default(Rect))
        {
            IGameDrawable drawableByName = this.mResources.GetDrawableByName(Name, dest);
            if (drawableByName != null) {
                return drawableByName;
            }
            GameLogger.DebugLog(Name);
            throw new NotImplementedException();
        }

        /// <summary>
        /// Compares each current subscriber by delegate equality, which means the same method on
        /// the same target. Returns false when nothing is subscribed.
        /// </summary>
        public bool IsEventHandlerRegistered(EventHandler prospectiveHandler)
        {
            if (this.LanguageChange != null) {
                Delegate[] invocationList = this.LanguageChange.GetInvocationList();
                foreach (EventHandler eventHandler in invocationList) {
                    if (eventHandler == prospectiveHandler) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same lookup as GetDrawable, but returns null for a missing name instead of throwing.
        /// </summary>
        public IGameDrawable TryGetDrawable(string Name, Rect dest)
        {
            IGameDrawable drawableByName = this.mResources.GetDrawableByName(Name, dest);
            return drawableByName;
        }

        public IGameDrawable GetDefaultDrawable(string Name)
        {
            IGameDrawable defaultDrawableByName = this.mResources.GetDefaultDrawableByName(Name);
            if (defaultDrawableByName != null) {
                return defaultDrawableByName;
            }
            throw new NotImplementedException();
        }

        public IGameDrawable GetVecrticalStrechDrawable(string Name, Rect dest, float edgeSize)
        {
            IGameDrawable drawable = this.GetDrawable(Name, dest);
            if (drawable == null) {
                throw new NotImplementedException();
            }
            return new GameVerticalStretchDrawable(drawable, edgeSize, this);
        }

        public IGameDrawable GetNinePatchDrawable(string Name, Rect dest, float edgeSizeX, float edgeSizeY)
        {
            return this.GetNinePatchDrawable(Name, dest, edgeSizeX, edgeSizeY, false);
        }

    
        public IGameDrawable GetNinePatchDrawable(string Name, Rect dest, float edgeSizeX, float edgeSizeY, bool smart)
        {
            return this.GetNinePatchDrawable(Name, dest, edgeSizeX, edgeSizeY, smart, false);
        }

        /// <summary>
        /// Fetches the drawable together with its four border values. Mirroring is applied first,
        /// so the smart variant receives the mirrored drawable. Otherwise a GameSubsetDrawable is
        /// unwrapped into its base drawable and subset rectangle; any other drawable uses the full
        /// 0 to 1 square as its subset.
        /// </summary>
        public IGameDrawable GetNinePatchDrawable(string Name, Rect dest, float edgeSizeX, float edgeSizeY, bool smart, bool mirror)
        {
            float left;
            float top;
            float right;
            float bottom;
            IGameDrawable drawable = this.mResources.GetDrawableByName(Name, dest, out left, out top, out right, out bottom);
            if (drawable == null) {
                throw new NotImplementedException();
            }
            if (mirror) {
                drawable = new GameMirrorDrawable(drawable);
            }
            if (smart) {
                return new GameSmartNinePatchDrawable(drawable, edgeSizeX, edgeSizeY, left, top, right, bottom);
            }
            Rect subset = new Rect(0f, 0f, 1f, 1f);
            if (drawable is GameSubsetDrawable) {
                GameSubsetDrawable gameSubsetDrawable = (GameSubsetDrawable)drawable;
                subset = gameSubsetDrawable.Subset;
                drawable = gameSubsetDrawable.BaseDrawable;
            }
            return new GameNinePatchDrawable(this, drawable, edgeSizeX, edgeSizeY, left, top, right, bottom, subset);
        }

        /// <summary>
        /// Same order as the nine-patch path: mirror first, then unwrap a subset, using a single
        /// edge size.
        /// </summary>
        public IGameDrawable GetHorizontalStrechDrawable(string Name, Rect dest, float edgeSize, bool mirror)
        {
            IGameDrawable drawable = this.GetDrawable(Name, dest);
            if (drawable == null) {
                throw new NotImplementedException();
            }
            if (mirror) {
                drawable = new GameMirrorDrawable(drawable);
            }
            Rect subset = new Rect(0f, 0f, 1f, 1f);
            if (drawable is GameSubsetDrawable) {
                GameSubsetDrawable gameSubsetDrawable = (GameSubsetDrawable)drawable;
                subset = gameSubsetDrawable.Subset;
                drawable = gameSubsetDrawable.BaseDrawable;
            }
            return new GameHorizontalStretchDrawable(drawable, subset, edgeSize, this);
        }

        public IMaterial GetMaterial(string Name, string drawableName, Rect drawableDest)
        {
            IMaterial materialByName = this.mResources.GetMaterialByName(Name, drawableName, drawableDest);
            if (materialByName != null) {
                return materialByName;
            }
            throw new NotImplementedException();
        }

        public IGameAudioClip GetAudioClip(string Name)
        {
            AudioClip audioClip = this.mResources.GetAudioClip(Name);
            if (audioClip != null) {
                return new GameSimpleAudioClip(audioClip);
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Scales by screen height over 1080 and truncates: 100 at height 720 gives 66.
        /// </summary>
        public int AdjustHeightDimention(int size)
        {
            float num = Screen.height / 1080f;
            return (int)(size * num);
        }

        /// <summary>
        /// Inverse of AdjustHeightDimention, mapping screen pixels back to design units: 100 at
        /// height 720 gives 150.
        /// </summary>
        public int ReadjustHeightDimention(int size)
        {
            float num = 1080f / Screen.height;
            return (int)(size * num);
        }

        public int AdjustWidthDimention(int size)
        {
            float num = Screen.width / 1920f;
            return (int)(size * num);
        }

        /// <summary>
        /// Scales by the width of the largest 16:9 area that fits the screen, divided by 1920. On
        /// 1280x1024, 1024 times 1.7777778 is about 1820, so the narrower 1280 wins and 100 becomes
        /// about 66.7. On 2560x1080 the 16:9 width is 1920 and the size is unchanged.
        /// </summary>
        public float AdjustDimention(float size)
        {
            float num = 1.7777778f;
            float num2 = Screen.height * num;
            num2 = Math.Min((float)Screen.width, num2);
            return size * (num2 / 1920f);
        }

        /// <summary>
        /// Integer form of the same scaling, truncated: 100 on 1280x1024 gives 66.
        /// </summary>
        public int AdjustDimention(int size)
        {
            float num = 1.7777778f;
            float num2 = Screen.height * num;
            num2 = Math.Min((float)Screen.width, num2);
            return (int)(size * (num2 / 1920f));
        }

        /// <summary>
        /// Uses the smaller of the width and height ratios so text fits both ways. At 1280x1024 the
        /// ratios are about 0.667 and 0.948, so 30 becomes 20.
        /// </summary>
        public int AdjustFontSize(int size)
        {
            float num = Screen.width / 1920f;
            float num2 = Screen.height / 1080f;
            float num3 = Math.Min(num, num2);
            return (int)(size * num3);
        }

        /// <summary>
        /// Throws when the font set is missing. Otherwise it scales the requested size with
        /// AdjustFontSize and returns a centred style.
        /// </summary>
        public GUIStyle GetLabelFont(string Name, int size)
        {
            GameFontSet fontByName = this.mResources.GetFontByName(Name);
            if (fontByName == null) {
                throw new NotImplementedException();
            }
            size = this.AdjustFontSize(size);
            Font font = this.SelectFont(fontByName);
            GUIStyle result = new GUIStyle {
                font = font,
                fontSize = size,
                alignment = TextAnchor.MiddleCenter
            };
            return result;
        }

        /// <summary>
        /// A missing key yields an empty string.
        /// </summary>
        public string InternalGetStringResource(string identifier)
        {
            string byKey = this.mDefaultLanguage.GetByKey(identifier);
            if (byKey == null) {
                return string.Empty;
            }
            return byKey;
        }

        public bool HasTerm(string identifier)
        {
            return this.mDefaultLanguage.HasKey(identifier);
        }

        /// <summary>
        /// Passes the raw lookup straight to string.Format. Unlike InternalGetStringResource, a
        /// missing key is not turned into an empty string, and string.Format throws on a null
        /// format.
        /// </summary>
        public string InternalFormatStringResource(string identifier, params object[] args)
        {
            return string.Format(this.mDefaultLanguage.GetByKey(identifier), args);
        }

        /// <summary>
        /// Converts each span to RTF text with this manager before formatting, so placeholder {0}
        /// receives the first span's RTF.
        /// </summary>
        public string InternalRTFFormatStringResource(string identifier, params GUITextSpan[] args)
        {
            string[] array = new string[args.Length];
            for (int i = 0; i < args.Length; i++) {
                array[i] = args[i].ToRtf(this);
            }
            return string.Format(this.mDefaultLanguage.GetByKey(identifier), array);
        }

        /// <summary>
        /// Returns a link object built from this manager and the identifier, not the resolved text.
        /// The two format variants below also keep their arguments.
        /// </summary>
        public IGameLanguageResourceLink GetStringResource(string identifier)
        {
            return new SimpleStringResourceLink(this, identifier);
        }

        public IGameLanguageResourceLink FormatStringResource(string identifier, params object[] args)
        {
            return new FormatedStringLink(this, identifier, args);
        }

        public IGameLanguageResourceLink RTFFormatStringResource(string identifier, params GUITextSpan[] args)
        {
            return new RTFStringLink(this, identifier, args);
        }

        protected Font SelectFont(GameFontSet set)
        {
            return set.X1;
        }

        protected Material SelectMaterial(GameMaterialSet set)
        {
            return set.X1;
        }

        protected Texture SelectTexture(GameTextureSet set)
        {
            return set.X1;
        }

        /// <summary>
        /// Gives the constructor's configuration list to the base class for aspect-ratio matching.
        /// </summary>
        protected override ScreenConfiguration[] SupportedConfigurations => this.mConfiguarations;
    }
}
