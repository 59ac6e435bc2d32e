/*
 * Maps named layout items, stored as rectangles in an original screen configuration, to rectangles
 * inside a target area by means of a pluggable screen matcher. Configurations are read from and
 * written to XML through the public OriginalConfiguration and XMLSerializationItems properties.
 * The matcher is not part of the XML, so LoadFromStream attaches one supplied by the caller.
 * GetComponentPosition looks up an item and hands its original rectangle to a matcher, optionally
 * mirroring the result horizontally, while ReduceTo builds a new configuration whose item
 * positions are relative to a sub-rectangle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace AssemblyCSharp
{
    [Serializable]
    public class GameLayoutConfiguration
    {
        #region exceptions
        /// <summary>
        /// The exception types are private, so code outside this class can only catch them as
        /// Exception.
        /// </summary>
        private class GameLayoutException : Exception
        {
            public GameLayoutException(string massage) : base(massage)
            {
            }
        }

        private class GameLayoutInvalidFormatException : GameLayoutException
        {
            public GameLayoutInvalidFormatException() : base(null)
            {
                
            }
        }

        private class GameLayoutItemNotFoundException : GameLayoutException
        {
            public GameLayoutItemNotFoundException(string massage) : base(massage)
            {
            }
        }
        #endregion

        private ScreenConfiguration                              mOriginalConfiguration;
        private GameSerializableDicationary<string, GameLayoutItem>         mItems;
        /// <summary>
        /// Excluded from binary serialization and exposed by no public property, so it is never
        /// written to XML either and must be supplied after loading.
        /// </summary>
        [NonSerialized]
        private IGameLayoutScreenMatcher                         mMatcher;

        protected GameLayoutConfiguration (ScreenConfiguration original, GameSerializableDicationary<string, GameLayoutItem> items, IGameLayoutScreenMatcher matcher)
        {
            mOriginalConfiguration = original;
            mItems = items;
            mMatcher = matcher;
        }

        /// <summary>
        /// Used by CreateEmpty together with an object initializer.
        /// </summary>
        private GameLayoutConfiguration ()
        {
            
        }

        public Rect GetComponentPosition(string name, Rect within, IGameLayoutScreenMatcher matcher, IGameLayoutScreenMatcher defaultMatcher, bool xMirror)
        {
            GameLayoutItem item;

            if(!mItems.TryGetValue(name, out item))
            {
                // A missing Background item falls back to the full screen and a missing Fill item
                // to the target area itself; any other missing name throws, with that name as the
                // message.
                if(name == "Background")
                {
                    return new Rect(0, 0, Screen.width, Screen.height);
                }else if(name == "Fill")
                {
                    return within;
                }else
                {
                    throw new GameLayoutConfiguration.GameLayoutItemNotFoundException(name);
                }
            }

            Rect rect = new Rect();

            // Matcher priority is the explicit matcher, then defaultMatcher, then the one stored
            // on this configuration.
            if(matcher == null)
            {
                if(defaultMatcher == null)
                {
                    rect = mMatcher.Match(mOriginalConfiguration, item.Position, within);
                }else
                {
                    rect = defaultMatcher.Match(mOriginalConfiguration, item.Position, within);
                }
            }else
            {
                rect = matcher.Match(mOriginalConfiguration, item.Position, within);
            }

            // Mirrors the rectangle inside within: for within spanning x 0 to 100 and a result
            // spanning 10 to 30, the new xMin is 0 + (100 - 30) = 70, so it spans 70 to 90 with
            // width and height unchanged.
            if (xMirror)
                rect = new Rect (within.xMin + (within.xMax - rect.xMax), rect.yMin, rect.width, rect.height);

            return rect;
        }

        public Rect GetOriginalPosition(string name)
        {
            GameLayoutItem item;

            // Returns default(Rect) instead of throwing when the name is absent, and does not
            // apply the Background or Fill fallbacks.
            if(!mItems.TryGetValue(name, out item))
            {
                return default (Rect);
            }

            return item.Position;
        }

        /// <summary>
        /// Make this layout reduced to a given range(which - as a whole - will completely
        /// expand the whole screen).
        /// This make every item's position in the new configuration starts with (0,0) and
        /// have the same(percentage) width and height as the items of the main snapshot
        /// </summary>
        /// <returns>
        /// A new layout which have the reduced version of the original
        /// </returns>
        /// <param name="rect">
        /// Rect inside the original config which will completely fill it.
        /// </param>
        public GameLayoutConfiguration ReduceTo(Rect rect)
        {
            // The screen size becomes the size of rect, truncated to whole pixels.
            ScreenConfiguration orig = mOriginalConfiguration;
            orig.PixelsX = (int)rect.width;
            orig.PixelsY = (int)rect.height;

            GameSerializableDicationary<String, GameLayoutItem> dict = new GameSerializableDicationary<string, GameLayoutItem>();
            foreach(KeyValuePair<string, GameLayoutItem> kvp in mItems)
            {
                GameLayoutItem item = new GameLayoutItem();
                item.Name = kvp.Value.Name;
                Rect pos = kvp.Value.Position;
                // Only the origin moves: an item at (150, 80) reduced to a rect at (100, 50) ends
                // up at (50, 30), and its size is kept.
                pos.x -= rect.x;
                pos.y -= rect.y;
                item.Position = pos;

                // Keys are kept as they are, so the same names find the same items in the reduced
                // layout.
                dict.Add(kvp.Key,
                        item);
            }

            // The new configuration shares this one's matcher.
            return new GameLayoutConfiguration(orig, dict, mMatcher);
        }

        public Rect GetComponentPosition(string name, Rect within, IGameLayoutScreenMatcher matcher, IGameLayoutScreenMatcher defaultMatcher)
        {
            return GetComponentPosition (name, within, matcher, defaultMatcher, false);
        }

        public static GameLayoutConfiguration CreateEmpty()
        {
            // Starts with no items, so every lookup other than Background or Fill throws until
            // items are set through XMLSerializationItems.
            return new GameLayoutConfiguration()
            {
                mOriginalConfiguration = ScreenConfiguration.CreateFromResulotion(),
                mItems = new GameSerializableDicationary<string, GameLayoutItem>(),
                // it's not particulary correct
                mMatcher = new GameProportionalStrechLayoutMatcher(),
            };
        }

        public static GameLayoutConfiguration LoadFromStream(Stream str, IGameLayoutScreenMatcher matcher)
        {
            XmlSerializer ser = new XmlSerializer(typeof(GameLayoutConfiguration));
            XmlReaderSettings settings = new XmlReaderSettings();
            // With no resolver, external resources that the XML references, such as an external
            // DTD, are not fetched.
            settings.XmlResolver = null;
            GameLayoutConfiguration conf;
            using(XmlReader reader = XmlReader.Create(str, settings))
            {
                conf = ser.Deserialize(reader) as GameLayoutConfiguration;
            }

            // A null result is reported as GameLayoutInvalidFormatException; other deserialization
            // failures propagate from Deserialize.
            if(conf == null)
            {
                throw new GameLayoutInvalidFormatException();
            }

            // The XML carries no matcher, so the caller's matcher is attached here;
            // GetComponentPosition falls back to it when it is given no other matcher.
            conf.mMatcher = matcher;

            return conf;
        }

        /// <summary>
        /// Readable and writable so XmlSerializer can write and read the item map; Items is marked
        /// XmlIgnore, so the items are not written twice.
        /// </summary>
        public GameSerializableDicationary<string, GameLayoutItem> XMLSerializationItems
        {
            get
            {
                return mItems;
            }

            set
            {
                mItems = value;
            }
        }

        public ScreenConfiguration OriginalConfiguration
        {
            get
            {
                return mOriginalConfiguration;
            }

            set
            {
                mOriginalConfiguration = value;
            }
        }

        [XmlIgnore]
        public IEnumerable<GameLayoutItem> Items
        {
            get
            {
                // Yields an empty sequence when no item map is set.
                if(mItems == null)
                {
                    return new GameLayoutItem[0];
                }

                return mItems.Values;
            }
        }

        public void SaveToStream(StreamWriter str)
        {
            // Writes OriginalConfiguration and XMLSerializationItems but not the matcher, so
            // reloading needs LoadFromStream with a matcher.
            XmlSerializer ser = new XmlSerializer(typeof(GameLayoutConfiguration));
            ser.Serialize(str, this);
        }
    }
}
