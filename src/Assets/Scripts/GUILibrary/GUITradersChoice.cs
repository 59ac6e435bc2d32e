/*
 * Draws a two-part gauge that splits 100 percent between call and put, with legends, pointers and
 * percentage labels. SetCallPercent only stores a target. Each Update call eases the shown value
 * toward that target, and SetCurrentCallPercent redraws both chart arcs and both labels from the
 * shown value. The put share is always 100 minus the call share.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUITradersChoice : GUILayoutPanel
	{
		public GUITradersChoice (PrivotiaApplicationBase app, string name) 
			: base (app, name, AppLayoutNames.Unity_Container_Traders_Choice)
		{
			DefaultMatcher = new GameProportionalStrechLayoutMatcher ();

			AddChild (mCaption = new GUILabel (app, AppLayoutNames.Unity_News_Caption_Label, string.Empty, app.Resources.TradersChoiceCaptionFont));
			AddChild (mCaptionBack = new GUIImage (app, AppLayoutNames.Unity_News_Caption_BG, app.Resources.SpriteSheetCommon.Unity_News_Caption.Name));
			mCaption.Alignment = TextAnchor.MiddleLeft;
			mCaption.SetResourceText ("TodaysTraderChoice");
			
			AddChild (mCallLegend = new GUISpannableLabel (app, AppLayoutNames.Unity_Traders_Choise_Label_CALL));
			AddChild (mPutLegend = new GUISpannableLabel (app, AppLayoutNames.Unity_Traders_Choise_Label_PUT));
			
			mCallLegend.AddImageSpan (app.Resources.SpriteSheetCommon.Unity_Traders_Choice_CALL.Name);
			
			mCallLegend.AddStringSpan ("call", app.Resources.TradersChoiceFont);
			
			
			mPutLegend.AddImageSpan (app.Resources.SpriteSheetCommon.Unity_Traders_Choice_PUT.Name);
			
			mPutLegend.AddStringSpan ("put", app.Resources.TradersChoiceFont);

			AddChild (mPutChart = new GUITimeBar (app, AppLayoutNames.Unity_Traders_Choise_Graph_Put, app.Resources.SpriteSheetCommon.Unity_Traders_Choise_Graph.Name, null, app.Resources.CountMaterial.Name));
			AddChild (mCallChart = new GUITimeBar (app, AppLayoutNames.Unity_Traders_Choise_Graph_Call, app.Resources.SpriteSheetCommon.Unity_Traders_Choise_Graph_Green.Name, null, app.Resources.CountMaterial.Name));

			AddChild (mMarkPut = new GUIImage (app, AppLayoutNames.Unity_Traders_Choise_Pointer_left, app.Resources.SpriteSheetCommon.Unity_Traders_Choise_Pointer.Name));
			AddChild (mMarkCall = new GUIImage (app, AppLayoutNames.Unity_Traders_Choise_Pointer, app.Resources.SpriteSheetCommon.Unity_Traders_Choise_Pointer.Name));

			AddChild (mPercentPut = new GUILabel (app, AppLayoutNames.Unity_Traders_Choise_Pointer_Label_left, string.Empty, app.Resources.TradersChoiceFont));
			AddChild (mPercentCall = new GUILabel (app, AppLayoutNames.Unity_Traders_Choise_Pointer_Label, string.Empty, app.Resources.TradersChoiceFont));
			
			// The put pointer uses the same sprite as the call pointer, mirrored.
			mMarkPut.Mirror = true;

			mCaption.OverrideMatcher = new GameCustomAnchorMatcher (new Vector2(0.0f, 0.0f));
			mCaptionBack.OverrideMatcher = new GameStretchMatcher ();
			
			mCallLegend.OverrideMatcher = new GameCustomAnchorMatcher (new Vector2(0.0f, 0.0f));
			mPutLegend.OverrideMatcher = mCallLegend.OverrideMatcher;
		}
		
		#region progress
		
		protected override void Update ()
		{
			base.Update ();
			
			// Each step moves by a fraction 3·deltaTime of the remaining gap, which Mathf.Lerp
			// clamps to 1. For example, going from 0 toward 60 with deltaTime 0.02 moves 6% of the
			// gap, to 3.6. Once the value is within 0.49 of the target it snaps to the target, so
			// the easing ends instead of creeping on without end.
			if (Math.Abs (mCurrentPercent - mTargetPercent) > 0.49f)
			{
				SetCurrentCallPercent (Mathf.Lerp (mCurrentPercent, mTargetPercent, 3.0f * Time.deltaTime));
			}
			else if (mCurrentPercent != mTargetPercent)
			{
				SetCurrentCallPercent (mTargetPercent);
			}
		}
		
		private void SetCurrentCallPercent (float call)
		{
			mCurrentPercent = call;
			
			// Both arcs are centred on -90 degrees and grow in opposite directions. For call 25, p
			// is 0.25 and angle is 90, so the call arc starts at -135 and the put arc at -45, with
			// blend factors 0.25 and 0.75.
			float p = call / 100.0f;
			float angle = p * 360.0f;
			
			
			mCallChart.StartAngle = -90.0f - angle * 0.5f;
			mCallChart.BlendFactor = p;
			
			mPutChart.StartAngle = -90.0f + angle * 0.5f;
			mPutChart.BlendFactor = 1.0f - p;
			
			// The cast truncates, so a shown value of 24.6 reads 76 put and 24 call, and the two
			// labels always sum to 100.
			mPercentPut.Text = string.Format (Game.Config.PercentFormat, 100 - (int)call);
			mPercentCall.Text = string.Format (Game.Config.PercentFormat, (int)call);
		}
		
		/// <summary>
		/// Only the target changes here; nothing is drawn until the next Update, and a target equal
		/// to the current value (both start at 0) causes no redraw.
		/// </summary>
		public void SetCallPercent (float call)
		{
			mTargetPercent = call;
		}
		
		#endregion
		
		GUILabel mCaption;
		GUIImage mMarkPut;
		GUIImage mMarkCall;
		GUIImage mCaptionBack;
		GUILabel mPercentPut;
		GUILabel mPercentCall;
		GUISpannableLabel mCallLegend;
		GUISpannableLabel mPutLegend;
		
		GUITimeBar mPutChart;
		GUITimeBar mCallChart;
		
		float mTargetPercent;
		float mCurrentPercent;
	}
}
