/*
 * Bridges the connection's language state to the app: it forwards the connection's
 * language-changing event as LanguageChanging, turns language-changed events into LanguageSelected
 * with an icon drawable name, and lists and sets languages through Connection.CurrentLanguage.
 */
using System;

using System.Collections.Generic;

namespace AssemblyCSharp
{
    public class AppLanguageModel : AppInnerModelBase
    {
        public AppLanguageModel(AppMainModel mainModel)
            : base(mainModel)
        {
        }

        public event Action<AppLanguageInfo> LanguageSelected;

        public event Action LanguageChanging;

        public override void InnerInitialize()
        {
            // Events reach this model's subscribers only after Initialize has run this method.
            MainModel.Connection.OnLanguageChanged += OnLanguageChanged;
            MainModel.Connection.OnLanguageChanging +=
                (sender, e) =>
                {
                    if (LanguageChanging != null)
                        LanguageChanging();
                };
        }

        public void OnLanguageChanged(object sender, EventArgs e)
        {
            // Reads the language from the connection instead of the event arguments, and looks up
            // the skin drawable under the languageIcon key.
            string language = MainModel.Connection.CurrentLanguage;
            if (LanguageSelected != null)
                LanguageSelected(new AppLanguageInfo(language, MainModel.GetSkinDrawable(language, "languageIcon")));

        }


        /// <summary>
        /// Lazy iterator: languages are read and drawables resolved only as the caller enumerates,
        /// and null entries are skipped.
        /// </summary>
        public IEnumerable<AppLanguageInfo> AvailableLanguages()
        {
            foreach (string language in MainModel.Connection.SupportedLanguages)
            {
                if (language == null)
                    continue;
                string drawableName = MainModel.GetSkinDrawable(language, "languageIcon");
                yield return new AppLanguageInfo(language, drawableName);
            }
        }

        public void SetLanguage(string language)
        {
            MainModel.Connection.CurrentLanguage = language;
        }

        public string CurrentLanguage
        {
            get
            {
                return MainModel.Connection.CurrentLanguage;
            }
        }
    }
}
