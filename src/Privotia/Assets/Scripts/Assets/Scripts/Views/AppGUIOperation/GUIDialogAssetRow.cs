/*
 * Fills one asset line in a confirmation. Both FillFromAsset overloads first set the name, logo,
 * rate format, direction and time through FillAsset. One overload then attaches a live rate stream
 * and the other shows a fixed rate. ShowRate writes the label only when the value changes, and
 * Update polls the attached stream every frame until a fixed-rate fill detaches it.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	// The asset line above a confirmation's table: logo, name, direction, rate (live while a stream is given) and time.
	public class GUIDialogAssetRow : GUILayoutPanel
	{
		private GUIImage mLogo;
		private GUILabel mName;
		private GUIImage mDirectionIcon;
		private GUILabel mDirection;
		private GUILabel mRate;
		private GUILabel mTime;
		/// <summary>
		/// Set by the streaming overload and cleared by the fixed-rate one; Update reads the
		/// current rate from it.
		/// </summary>
		private GameStreamingAsset mStream;
		/// <summary>
		/// The last rate written to the label, so that an unchanged rate skips the string
		/// formatting.
		/// </summary>
		private decimal? mShownRate;
		private string mRateFormat;

		public GUIDialogAssetRow(PrivotiaApplicationBase app, string name)
			: base(app, name, AppLayoutNames.Unity_Container_TableTop)
		{
			AddChild(mLogo = new GUIImage(app, AppLayoutNames.Unity_Label_Asset_Logo, null));
			AddChild(mName = new GUILabel(app, AppLayoutNames.Unity_Label_Asset_Name, string.Empty, app.Resources.AssetRowCaptionFont));
			AddChild(mDirectionIcon = new GUIImage(app, AppLayoutNames.Unity_Icon, null));
			AddChild(mDirection = new GUILabel(app, AppLayoutNames.Unity_Label_Call_Put, string.Empty, app.Resources.AssetRowFont));
			AddChild(mRate = new GUILabel(app, AppLayoutNames.Unity_Label_Rate, string.Empty, app.Resources.AssetRowFont));
			AddChild(mTime = new GUILabel(app, AppLayoutNames.Unity_Label_Time, string.Empty, app.Resources.AssetRowFadeFont));
			mName.Alignment = TextAnchor.MiddleLeft;
			mDirection.Alignment = TextAnchor.MiddleLeft;
			mRate.Alignment = TextAnchor.MiddleCenter;
			mTime.Alignment = TextAnchor.MiddleRight;
		}

		// a position about to be taken: the rate follows the stream
		public void FillFromAsset(AppPlatformAssetData asset, GameStreamingAsset stream, DateTime now, string direction)
		{
			FillAsset(asset, now, direction);
			mStream = stream;
			ShowRate(stream != null ? stream.CurrentRate : null);
		}

		// a position already taken: its rate
		public void FillFromAsset(AppPlatformAssetData asset, decimal rate, DateTime time, string direction)
		{
			FillAsset(asset, time, direction);
			mStream = null;
			ShowRate(rate);
		}

		private void FillAsset(AppPlatformAssetData asset, DateTime time, string direction)
		{
			mName.Text = asset.name ?? string.Empty;
			mLogo.DrawableName = asset.id.HasValue ? Game.Model.GetAssetDrawable((int)asset.id.Value, 0, "assetIcon") : null;
			// Five tail digits are assumed when the asset gives none.
			mRateFormat = GameCommon.TailDigitsToFormat(asset.tailDigits ?? 5);
			// Both call and buy count as up, so binary and forex directions share the same arrow;
			// any other text shows the down arrow.
			bool up = direction == "call" || direction == "buy";
			mDirectionIcon.DrawableName = up ? Game.Resources.SpriteSheetCommon.Unity_Layout_Binary_Positon_Arrow_UP.Name : Game.Resources.SpriteSheetCommon.Unity_Layout_Binary_Positon_Arrow_Down.Name;
			mDirection.SetResourceText(direction);
			mTime.Text = Game.Model.Time.FormatDateTime(time, Game.Config.SplitSimpleDateFormat);
			// Clearing the cached rate forces the next ShowRate to write, even when the new
			// asset's rate equals the previous asset's rate.
			mShownRate = null;
			mRate.Text = string.Empty;
		}

		private void ShowRate(decimal? rate)
		{
			// This is a nullable comparison, so null after null is also skipped.
			if (rate == mShownRate)
			{
				return;
			}
			mShownRate = rate;
			mRate.Text = rate.HasValue ? string.Format(mRateFormat, rate.Value) : string.Empty;
		}

		protected override void Update()
		{
			base.Update();
			if (mStream != null)
			{
				ShowRate(mStream.CurrentRate);
			}
		}
	}
}
