/*
 * Each public method walks its input once and returns a new list of components in input order,
 * ready to be placed in a scroll list; nothing is kept between calls. The overloads without a font
 * take one from app.Resources. Position, expired and banking lists go through Rows, which calls a
 * factory per entry and appends the one or two components it returns. The asset index and FAQ
 * lists build their row pairs inline. Filtering happens on the input: OfType skips positions of
 * another type, and Where drops null or invalid expired and history entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

namespace AssemblyCSharp
{
    // Makes the rows of the scroll lists from the data they show: combobox items (a button whose Tag is the data and whose
    // text is shown in the combobox when chosen), position, history, FAQ and asset index rows, news.
    // A row that opens a collapse item (chart, receipt, answer, description) is followed by it in the list: the list numbers
    // the collapse item (ListIndex), and the row's CollapseIndex is that number.
    public static class ListItemCreator
    {
        #region Combobox items

        public static List<GUIComponent> FromStrings(PrivotiaApplicationBase app, IEnumerable<string> strings)
        {
            // Uses the application's default combobox font.
            return FromStrings(app, strings, app.Resources.DefaultComboFont);
        }

        // One item per term key: it shows the term, its Tag is the key.
        public static List<GUIComponent> FromStrings(PrivotiaApplicationBase app, IEnumerable<string> strings, GameFontInfo font)
        {
            List<GUIComponent> items = new List<GUIComponent>();
            foreach (string str in strings)
            {
                // The string is both the Tag and the term, so the chosen item's Tag gives back the
                // same key.
                items.Add(CreateComboItem(app, str, str, font));
            }
            return items;
        }

        // One item per pair: it shows the term of the value, its Tag is the key.
        public static List<GUIComponent> FromStrings(PrivotiaApplicationBase app, IEnumerable<KeyValuePair<object, string>> strings, GameFontInfo font)
        {
            List<GUIComponent> items = new List<GUIComponent>();
            foreach (KeyValuePair<object, string> pair in strings)
            {
                // pair.Key, which can be any object, becomes the Tag, and pair.Value the term. A
                // null value shows as empty text.
                items.Add(CreateComboItem(app, pair.Key, pair.Value, font));
            }
            return items;
        }

        public static List<GUIComponent> FromStringNameables(PrivotiaApplicationBase app, IEnumerable<INameString> nameables)
        {
            return FromStringNameables(app, nameables, app.Resources.StringNameablesFont);
        }

        // One item per object: it shows the object's name, its Tag is the object.
        public static List<GUIComponent> FromStringNameables(PrivotiaApplicationBase app, IEnumerable<INameString> nameables, GameFontInfo font)
        {
            List<GUIComponent> items = new List<GUIComponent>();
            foreach (INameString nameable in nameables)
            {
                // The object itself is the Tag, so the combobox's selection yields that object
                // directly. GetName is read when the item is built.
                items.Add(CreateComboItem(app, nameable, nameable.GetName(), font));
            }
            return items;
        }

        public static List<GUIComponent> FromTransactionTypes(PrivotiaApplicationBase app, IEnumerable<TranscationTypeData> types, GameFontInfo font)
        {
            List<GUIComponent> items = new List<GUIComponent>();
            foreach (TranscationTypeData type in types)
            {
                // The transaction type object is the Tag and its Text is what is shown.
                items.Add(CreateComboItem(app, type, type.Text, font));
            }
            return items;
        }

        public static List<GUIComponent> FromBinaryOptions(PrivotiaApplicationBase app, IEnumerable<AppPlatformBinaryOption> options, string format, string selectedFormat)
        {
            return FromBinaryOptions(app, options, format, selectedFormat, app.Resources.DefaultComboFont);
        }

        // One item per option, showing its expiry in the list with format and, once chosen, with selectedFormat; its Tag is the option.
        public static List<GUIComponent> FromBinaryOptions(PrivotiaApplicationBase app, IEnumerable<AppPlatformBinaryOption> options, string format, string selectedFormat, GameFontInfo font)
        {
            List<GUIComponent> items = new List<GUIComponent>();
            foreach (AppPlatformBinaryOption option in options)
            {
                // Options without an end date have nothing to show and get no item, so the list
                // can be shorter than options.
                if (!option.endDate.HasValue)
                {
                    continue;
                }
                // Unlike the other combo items this is a GUIComboboxSelectionItem carrying two
                // texts, both formatted from the same end date by the model's time.
                GUIComboboxSelectionItem item = new GUIComboboxSelectionItem(app, font,
                    app.Model.Time.FormatDateTime(option.endDate.Value, format),
                    app.Model.Time.FormatDateTime(option.endDate.Value, selectedFormat));
                item.Tag = option;
                items.Add(item);
            }
            return items;
        }

        public static List<GUIRegulationRadioItem> RadioFromStrings(PrivotiaApplicationBase app, IEnumerable<string> strings)
        {
            List<GUIRegulationRadioItem> items = new List<GUIRegulationRadioItem>();
            // Ids count up from 0 in input order, so an item's id is its position among the
            // strings.
            int id = 0;
            foreach (string str in strings)
            {
                // Each item uses the regulation checkbox layout with an empty name; its label
                // shows the term of the string.
                GUIRegulationRadioItem item = new GUIRegulationRadioItem(app, AppLayoutNames.Unity_Checkbox_Regulation, string.Empty, id++);
                item.Label.SetResourceText(str);
                items.Add(item);
            }
            return items;
        }

        private static GUIButton CreateComboItem(PrivotiaApplicationBase app, object tag, string term, GameFontInfo font)
        {
            GUIButton item = new GUIButton(app, string.Empty, null);
            item.Tag = tag;
            // Every combo item is set TapOnly. The text is centred, and a null term becomes empty
            // text.
            item.TapOnly = true;
            item.SetTextResources(font, TextAnchor.MiddleCenter, term ?? string.Empty);
            return item;
        }

        #endregion

        #region Assets

        public static List<GUIComponent> PopulateListWithAssetItems(PrivotiaApplicationBase app, GameLogicBase logic, IEnumerable<AppPlatformAssetData> assets)
        {
            List<GUIComponent> items = new List<GUIComponent>();
            foreach (AppPlatformAssetData asset in assets)
            {
                // Each row fills itself from the asset through the game logic passed in. No
                // collapse item is added.
                GUIAssetListItem item = new GUIAssetListItem(app, string.Empty);
                item.FillFromAssetData(logic, asset);
                items.Add(item);
            }
            return items;
        }

        // The list of one asset index category: [{"name", "description"}], a row per asset and its description under it.
        public static List<GUIComponent> FromAssetIndexJson(PrivotiaApplicationBase app, JsonData list)
        {
            List<GUIComponent> items = new List<GUIComponent>();
            // Each element of the JSON array yields two components: the name row, then its
            // description.
            foreach (JsonData entry in list)
            {
                GUIAssetIndexListItem item = new GUIAssetIndexListItem(app);
                GUIAssetIndexCollapseItem collapse = new GUIAssetIndexCollapseItem(app);
                item.CollapseItem = collapse;
                item.FillName(entry["name"].ToString());
                collapse.FillFromString(entry["description"].ToString());
                items.Add(item);
                items.Add(collapse);
            }
            return items;
        }

        #endregion

        #region Open positions

        public static List<GUIComponent> FromBinaryPosition(PrivotiaApplicationBase app, IEnumerable<AppPlatformPositionBase> positions, GUIScrollList parentList, Dictionary<string, float> positionTimeDic)
        {
            // Only AppBinaryPlatformPosition entries become rows; other types are skipped. The
            // parent list and the collapse link are set before filling.
            return Rows(positions.OfType<AppBinaryPlatformPosition>(), position =>
            {
                GUIBinaryListItem item = new GUIBinaryListItem(app);
                GUIBinaryCollapseListItem collapse = new GUIBinaryCollapseListItem(app);
                item.ParentList = parentList;
                item.CollapseItem = collapse;
                item.FillFromPosition(position);
                // The row and its collapse item are filled from the same position, each through
                // its own FillFromPosition.
                collapse.FillFromPosition(position);
                return new GUIComponent[] { item, collapse };
            });
        }

        public static List<GUIComponent> FromLongTermPosition(PrivotiaApplicationBase app, IEnumerable<AppPlatformPositionBase> positions, GUIScrollList parentList, Dictionary<string, float> positionTimeDic)
        {
            // Long term positions use the binary position type too, but get a single row with no
            // collapse item.
            return Rows(positions.OfType<AppBinaryPlatformPosition>(), position =>
            {
                GUILongTermListItem item = new GUILongTermListItem(app);
                item.ParentList = parentList;
                item.FillFromPosition(position);
                return new GUIComponent[] { item };
            });
        }

        public static List<GUIComponent> FromPairsPosition(PrivotiaApplicationBase app, IEnumerable<AppPlatformPositionBase> positions, GUIScrollList parentList, Dictionary<string, float> positionTimeDic)
        {
            // Pairs positions are binary platform positions as well. Each one gets a row and a
            // collapse item filled from the same position.
            return Rows(positions.OfType<AppBinaryPlatformPosition>(), position =>
            {
                GUIPairsListItem item = new GUIPairsListItem(app);
                GUIPairsCollapseListItem collapse = new GUIPairsCollapseListItem(app);
                item.ParentList = parentList;
                item.CollapseItem = collapse;
                item.FillFromPosition(position);
                collapse.FillFromPosition(position);
                return new GUIComponent[] { item, collapse };
            });
        }

        public static List<GUIComponent> From60SecPosition(PrivotiaApplicationBase app, IEnumerable<AppPlatformPositionBase> positions, GUIScrollList parentList, Dictionary<string, float> positionTimeDic)
        {
            // Only App60SecPlatformPosition entries are shown, one row each with no collapse item.
            return Rows(positions.OfType<App60SecPlatformPosition>(), position =>
            {
                GUISixtySecListItem item = new GUISixtySecListItem(app);
                item.ParentList = parentList;
                item.FillFromPosition(position);
                return new GUIComponent[] { item };
            });
        }

        #endregion

        #region Expired positions and rates

        public static List<GUIComponent> FromExpiredBinaryPositions(PrivotiaApplicationBase app, IEnumerable<AppExpiredBinaryPosition> positions, GUIScrollList parentList)
        {
            // Null entries and entries that fail IsValid are dropped before any row is built, so
            // no row is filled from an invalid position.
            return Rows(positions.Where(e => e != null && e.IsValid()), position =>
            {
                GUIExpiredPositionListItem item = new GUIExpiredPositionListItem(app);
                GUIExpiredCollapseItem collapse = new GUIExpiredCollapseItem(app);
                item.ParentList = parentList;
                item.CollapseItem = collapse;
                // The row fills through FillFromExpiredPosition and the collapse item through
                // FillFromPosition, both from the same expired position.
                item.FillFromExpiredPosition(position);
                collapse.FillFromPosition(position);
                return new GUIComponent[] { item, collapse };
            });
        }

        public static List<GUIComponent> FromExpiredRates(PrivotiaApplicationBase app, IEnumerable<AppExpiredRatesInnerObject> rates, GUIScrollList parentList)
        {
            // Expired rates are filtered the same way. Each valid rate gives a row and a collapse
            // item, both filled from it.
            return Rows(rates.Where(e => e != null && e.IsValid()), rate =>
            {
                GUIExpiredRateListItem item = new GUIExpiredRateListItem(app);
                GUIExpiredRateCollapseItem collapse = new GUIExpiredRateCollapseItem(app);
                item.ParentList = parentList;
                item.CollapseItem = collapse;
                item.FillFromExpiredRate(rate);
                collapse.FillFromRate(rate);
                return new GUIComponent[] { item, collapse };
            });
        }

        #endregion

        #region Banking history

        // A row per transaction, and its receipt (asked for when the row is opened) under it.
        public static List<GUIComponent> FromBankingHistory(PrivotiaApplicationBase app, BankingHistoryItem[] history)
        {
            // Null and invalid entries are skipped. Where throws if history itself is null.
            return Rows(history.Where(e => e != null && e.IsValid()), entry =>
            {
                GUIBankingHistoryListItem item = new GUIBankingHistoryListItem(app);
                GUIBankingHistoryCollapseItem collapse = new GUIBankingHistoryCollapseItem(app);
                item.CollapseItem = collapse;
                // Only the row is filled from the entry; the collapse item is linked to it but
                // left empty here.
                item.FillFromBankingHistoryItem(entry);
                return new GUIComponent[] { item, collapse };
            });
        }

        #endregion

        #region Information

        // The questions of one FAQ category: [{"question", "answer"}], a row per question and its answer under it. The row's
        // Tag, which the FAQ search filters by, holds the category and the question.
        public static List<GUIComponent> FromFaqJson(PrivotiaApplicationBase app, JsonData list, string category)
        {
            List<GUIComponent> items = new List<GUIComponent>();
            foreach (JsonData entry in list)
            {
                // The question is read once and used both for the search Tag and for the row's
                // text.
                string question = entry["question"].ToString();
                GUIFaqListItem item = new GUIFaqListItem(app);
                GUIFaqCollapseItem collapse = new GUIFaqCollapseItem(app);
                item.CollapseItem = collapse;
                // Category and question are joined by one space, so category "Deposits" and
                // question "How long?" give "Deposits How long?".
                item.Tag = category + " " + question;
                item.FillName(question);
                collapse.FillFromString(entry["answer"].ToString());
                items.Add(item);
                items.Add(collapse);
            }
            return items;
        }

        // Each story of a feed: its title, its source and date, and its text.
        public static List<GUIComponent> FromSyndicationDocument(PrivotiaApplicationBase app, AppSyndicationDocument document)
        {
            List<GUIComponent> items = new List<GUIComponent>();
            foreach (AppSyndicationStory story in document)
            {
                string source = story.Source;
                // A story without its own source takes the feed's source name. If the feed has
                // none either, the source stays null or empty, and the second line starts with the
                // two spaces and the date.
                if (string.IsNullOrEmpty(source) && document.Source != null)
                {
                    source = document.Source.Name;
                }
                // Each story adds three plain label items in order: title, source line, text.
                // Nothing here collapses.
                items.Add(CreateNewsItem(app, app.Resources.SyndicationCaptionFont, story.Title));
                items.Add(CreateNewsItem(app, app.Resources.SyndicationSourceFont,
                    source + "  " + app.Model.Time.FormatDateTime(story.Date, app.Config.SimpleDateFormat)));
                items.Add(CreateNewsItem(app, app.Resources.SyndicationContentFont, story.Description));
            }
            return items;
        }

        private static GUILabelPadItem CreateNewsItem(PrivotiaApplicationBase app, GameFontInfo font, string text)
        {
            GUILabelPadItem item = new GUILabelPadItem(app, string.Empty, font);
            // A null text becomes empty.
            item.InnerItem.Text = text ?? string.Empty;
            return item;
        }

        #endregion

        // The rows of each entry: a row, and its collapse item under it where it has one.
        private static List<GUIComponent> Rows<T>(IEnumerable<T> entries, Func<T, GUIComponent[]> rows)
        {
            // Keeps input order and appends every component the factory returns. For example, two
            // positions with a row and a collapse item each give four items: row 1, collapse 1,
            // row 2, collapse 2.
            List<GUIComponent> items = new List<GUIComponent>();
            foreach (T entry in entries)
            {
                items.AddRange(rows(entry));
            }
            return items;
        }
    }
}
