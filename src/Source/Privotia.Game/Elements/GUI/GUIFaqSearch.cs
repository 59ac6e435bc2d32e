/*
 * FAQ search bar: a horizontally stretched background image with a default white combobox added on
 * top. The combobox is exposed as InputCombo for callers to read or hook.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIFaqSearch : GUILayoutPanel
		{
			private GUIImage mBgImage;
				
			public GUIFaqSearch (PrivotiaApplicationBase app)
				:base(app , AppLayoutNames.Unity_FAQ_Search)
			{
				AddChild(mBgImage = new GUIImage(app, AppLayoutNames.Unity_Layout , app.Resources.SpriteSheetCommon.Unity_FAQ_Search.Name));
				mBgImage.HorizontalStretch = true;
				AddChild(InputCombo = GUICombobox.CreateDefaultWhite(app, AppLayoutNames.Unity_Caption_Text));
			}
			public GUICombobox InputCombo{get;private set;}
		}
	}
