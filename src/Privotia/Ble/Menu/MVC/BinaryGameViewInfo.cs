/*
 * Supplies the caption keys, caption layouts and list-item builders for binary positions,
 * delegating item creation to ListItemCreator. The caption arrays are built once in the
 * constructor.
 */
using System.Collections.Generic;
using System.Linq;

namespace AssemblyCSharp
{
	public class BinaryGameViewInfo : IGameViewInfo
	{
		private string[] mCaptions;
		private string[] mExpiredCaptions;

		public System.Collections.Generic.List<GUIComponent> CreateOpenPositionsList(int size, PrivotiaApplicationBase app, IEnumerable<AppPlatformPositionBase> positions, GUIScrollList parentList, Dictionary<string, float> positionTimeDic)
		{
			return ListItemCreator.FromBinaryPosition(app, positions, parentList, positionTimeDic);
		}

		public List<GUIComponent> CreateExpiredPositionsList(int size, PrivotiaApplicationBase app, IEnumerable<AppExpiredPositionBase> positions, GUIScrollList parentList)
		{
			// Cast is lazy: an element that is not an AppExpiredBinaryPosition raises
			// InvalidCastException only when the sequence is enumerated.
			return ListItemCreator.FromExpiredBinaryPositions(app, positions.Cast<AppExpiredBinaryPosition>(), parentList);
		}

		public string CaptionLayout(int size)
		{
			return AppLayoutNames.Unity_Layout_Captions_Binary;
		}
		
		public string ExpiredCaptionLayout(int size)
		{
			return AppLayoutNames.Unity_Layout_Captions_Expired_Position;
		}

		public string[] ExpiredCaptions
		{
			get
			{
				return mExpiredCaptions;
			}
		}

		public string[] Captions
		{
			get { return mCaptions; }
		}

		public BinaryGameViewInfo(PrivotiaApplicationBase app)
		{
			// The properties return these same array instances, so a caller that modifies one
			// changes the captions every later caller sees.
			mCaptions = new string[]{"positionId","asset","strikeRate","rate","openPositionsCallPut","time","expiryDate","investment","payout","sell","doubleup","rollover","openPositionChart"};
			mExpiredCaptions = new string[]{"positionId","asset","expiredPositionCallPut","strikeRate","rate","time","expiryTime","investment","payout","expiredPositionTradeResult","MainScreenExpiryChart"};
		}
	}
}
