/*
 * Describes how open and expired positions are listed for a game: caption arrays and size-based
 * caption layouts for each kind, plus factories that build their GUI rows inside a scroll list.
 */
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public interface IGameViewInfo
	{
		string ExpiredCaptionLayout(int size);
		string CaptionLayout(int size);
		string[] Captions{ get; }
		string[] ExpiredCaptions{ get; }
		/// <summary>
		/// Only the open-positions factory takes a string-to-float dictionary of position times.
		/// </summary>
		List<GUIComponent> CreateOpenPositionsList(int size, PrivotiaApplicationBase app, IEnumerable<AppPlatformPositionBase> positions, GUIScrollList parentList, Dictionary<string,float> positionTimeDic);
		List<GUIComponent> CreateExpiredPositionsList(int size, PrivotiaApplicationBase app, IEnumerable<AppExpiredPositionBase> positions, GUIScrollList parentList);
	}
}
