/*
 * Serializable description of a screen in pixels, inches, DPI and orientation; its pixel rect is
 * the space layouts are scaled from. It can be built from given pixel sizes or from the current
 * screen, read from XML, and used to resize the game window.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using System.Xml;

namespace AssemblyCSharp
{
   [Serializable]
    public struct ScreenConfiguration
    {
        // field

        public float InchX;
        public float InchY;
        public int PixelsX;
        public int PixelsY;
        public float Dpi;
        public DeviceOrientation Orientation;

        /// <summary>
        /// DPI comes from the current screen whatever pixel size is given; inches are set to -1 and
        /// orientation to Portrait.
        /// </summary>
        public ScreenConfiguration(int xPixels , int yPixels)
        {
            PixelsX = xPixels;
            PixelsY = yPixels;
            Dpi = Screen.dpi;
            InchX = InchY = -1;
            Orientation = DeviceOrientation.Portrait;
        }

        /// <summary>
        /// Always windowed; the offsets are added to the stored size.
        /// </summary>
        public void SwitchTo(int xAdd , int yAdd)
        {
            Screen.SetResolution(PixelsX + xAdd, PixelsY + yAdd, false);
        }

        // property

        public float MinSize
        {
            get { return Mathf.Min(PixelsX, PixelsY); }
        }

        /// <summary>
        /// Width over height as a float, e.g. 1920x1080 gives about 1.78; a zero PixelsY gives
        /// infinity or NaN.
        /// </summary>
        public float ScreenRatio { get { return ((float)PixelsX / (float)PixelsY); } }

        public Rect GetConfigurationRect()
        {
            return new Rect(0 , 0 , PixelsX , PixelsY);
        }


        // static functions

        public static ScreenConfiguration CreateFromResulotion()
        {
            // Inches stay 0 here, unlike the -1 the constructor sets. Non-handheld devices are
            // always Landscape. Handhelds are Landscape only for LandscapeLeft or LandscapeRight;
            // every other orientation value counts as Portrait.
            ScreenConfiguration result = new ScreenConfiguration();

            result.PixelsX = Screen.width;
            result.PixelsY = Screen.height;
            result.Dpi = Screen.dpi;

            if (SystemInfo.deviceType != DeviceType.Handheld)
            {
                result.Orientation = DeviceOrientation.Landscape;
            }
            else
            {
                result.Orientation = (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight) ? DeviceOrientation.Landscape : DeviceOrientation.Portrait;
            }
            

            return result;
        }

        private static ScreenConfiguration Load(Stream str)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ScreenConfiguration));
            XmlReaderSettings settings = new XmlReaderSettings();
            // With DTDs prohibited, a document that contains one makes the reader throw instead of
            // being parsed.
            settings.ProhibitDtd = true;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(str, settings))
            {
                return (ScreenConfiguration)serializer.Deserialize(reader);
            }

        }

       private void SaveScreenConfiguraion(StreamWriter str)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ScreenConfiguration));
            serializer.Serialize(str, this);
        }

    }// ScreenConfiguraion

}
