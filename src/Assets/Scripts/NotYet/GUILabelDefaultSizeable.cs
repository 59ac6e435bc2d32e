/*
 * Label whose default size is the pixel size of its layout's original configuration, so SetLayout
 * must have run before DefaultSizeX or DefaultSizeY is read.
 */
using UnityEngine;

namespace AssemblyCSharp
{
      public class GUILabelDefaultSizeable : GUILabel, IGUIDefaultSizeable
      {
            public GUILabelDefaultSizeable(PrivotiaApplicationBase game, string name, string text, GameFontInfo font)
                  : base(game, name, text, font)
            {
            }

            public int DefaultSizeX
            {
                  get { return mLayoutConfiguration.OriginalConfiguration.PixelsX; }
            }

            public int DefaultSizeY
            {
                  get { return mLayoutConfiguration.OriginalConfiguration.PixelsY; }
            }
      }
}
