/*
 * Shows a decimal rate as a label split into a small leading part and a big trailing part. It also
 * picks an up, down or grey background by comparing each new rate with the previous one.
 * SetCurrency formats the value, splits it, measures both parts and turns currency drawing on.
 * Assigning Text directly turns it off, so OnGUI and MessureText fall back to plain label
 * behaviour. UpdateStyle builds the small style from the main style and measures again, and
 * OnLayout reloads the three backgrounds from their names.
 */
using System;
using System.Text;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIRateLabel : GUILabel
	{
		/// <summary>
		/// Requested font size of the small part; mAdjustedSize holds the value after the resource
		/// manager adjusts it.
		/// </summary>
		private int mSmallSize;
		private int mAdjustedSize;
		private int mTailDigits;
		private string mCurrencyFormat;
		/// <summary>
		/// Previous rate used for the up/down comparison; it is null before the first SetCurrency
		/// and after Clear.
		/// </summary>
		private decimal? mLastRate;
		private IGameDrawable mBackgroundUp;
		private IGameDrawable mBackgroundDown;
		private IGameDrawable mBackgroundGrey;
		private string mBackgroundNameUp;
		private string mBackgroundNameDown;
		private string mBackgroundNameGrey;
		/// <summary>
		/// Null means no direction (first value, equal value or cleared), which selects the grey
		/// background.
		/// </summary>
		private bool? mIsUp;
		private GUIStyle mSmallStyle;
		private Vector2 mSmallSizeMessure;
		private Vector2 mBigSizeMessure;
		private Vector2 mTotalSizeMessure;
		private Vector2 mAddSizeMessure;
		
		private Color mUp = Color.green;
		private Color mDown = Color.red;

		//Split currency representation
		//The small text is the part of the text drawn small
		//The big text is the part drawn big
		//The seperation between the two parts is determined by the spliting logic
		//In rate labels the logic is that of "Rate Pip Splitting"
		//The text is split so that the last PipTailDigits characters form the big text
		//and the rest forms the small text
		private string mSmallText = string.Empty;
		private string mBigText = string.Empty;
		private bool mShowCurrency = true;
				
		public GUIRateLabel (PrivotiaApplicationBase game, string name, string text, GameFontInfo font,int smallFont) : base(game,name,text,font)
		{
			mSmallSize = smallFont;
			TailDigits = 5;
			PipTailDigits = 3;
		}
		
		
		public Color UpColor{get;set;}
		public bool NinePatchStretch{get;set;}
		public Color DownColor{get;set;}
		
		public string CurrencyBackgroundDrawableGrey
		{
			get
			{
				return mBackgroundNameGrey;
			}
			
			set
			{
				mBackgroundNameGrey = value;
				RequestLayout();
			}
		}
		
		
		public string CurrencyBackgroundDrawableUp
		{
			get
			{
				return mBackgroundNameUp;
			}
			
			set
			{
				mBackgroundNameUp = value;
				RequestLayout();
			}
		}
		
		public string CurrencyBackgroundDrawableDown
		{
			get
			{
				return mBackgroundNameDown;
			}
			
			set
			{
				mBackgroundNameDown = value;
				RequestLayout();
			}
		}
		
		public int PipTailDigits{get;set;}
		
		/// <summary>
		/// Sets the amount of desimal digits used in the currency format.
		/// </summary>
		/// <value>
		/// The amount of desimal digits
		/// </value>
		public int TailDigits
		{
			get{
				return mTailDigits;
			}
			set{
				mTailDigits = value;
				// Caps the big trailing part at three characters: TailDigits 2 gives 2, and 0
				// gives 0, which makes SetCurrency draw the whole text big. Setting PipTailDigits
				// afterwards overrides this cap.
				PipTailDigits = Math.Min(3,TailDigits);
				mCurrencyFormat = GameCommon.TailDigitsToFormat(mTailDigits);
			}
		}
		
		protected override void OnGUI ()
		{
			//Draw backgrounds when both up and down drawables exist
			if(mBackgroundDown != null && mBackgroundUp != null)
			{
				// Starts from the down drawable, which covers mIsUp being false; if the grey
				// drawable is needed but null, no background is drawn.
				IGameDrawable toDrawb = mBackgroundDown;
				if(!mIsUp.HasValue)
				{
					toDrawb = mBackgroundGrey;
				}
				else if(mIsUp.Value)
				{
					toDrawb = mBackgroundUp;
				}
				
				if(toDrawb != null)
				{
					toDrawb.Draw(Position); 
				}
				
			}
			
			//See if we should do the default label drawing
			if(!mShowCurrency)
			{
				base.OnGUI ();
				return;
			}
			
			// Centers the combined width horizontally; y is the bottom of a box of height
			// mTotalSizeMessure.y centered vertically, e.g. height 40 with text height 20 gives y
			// = yMax - 10.
			float x = Position.center.x - mTotalSizeMessure.x * 0.5f;
			float y = Position.yMax - (Position.height - mTotalSizeMessure.y) * 0.5f;
			
			// Both parts are placed upward from the same bottom y, so the small and big text share
			// a bottom edge and the big part starts where the small one ends.
			GLRenderer.Label(new Rect(x,y - mSmallSizeMessure.y, mSmallSizeMessure.x, mSmallSizeMessure.y),mSmallText,mSmallStyle);
			GLRenderer.Label(new Rect(x + mSmallSizeMessure.x, y - mBigSizeMessure.y, mBigSizeMessure.x, mBigSizeMessure.y),mBigText,mStyle);
		}
		
		public bool MirrorBackground{get;set;}
		
		public override Vector2 MessureText (string text)
		{
			if(!mShowCurrency)
			{
				return base.MessureText(text);
			}
			// Adds half the size of "yX" as padding to the cached currency size instead of
			// measuring the given text.
			return mTotalSizeMessure + mAddSizeMessure;
		}

		
		public override void OnLayout (Rect newPosition)
		{
			base.OnLayout (newPosition);
			// Each of the three backgrounds is loaded the same way: nine-patch when
			// NinePatchStretch is set, otherwise mirrored or plain; a null name clears that
			// drawable.
			if(mBackgroundNameDown != null)
			{
				if(NinePatchStretch)
				{
					mBackgroundDown = Game.ResourceManager.GetNinePatchDrawable(mBackgroundNameDown,new Rect(),.45f,.45f,false,MirrorBackground);
				}
				else if(MirrorBackground)
				{
					mBackgroundDown = new GameMirrorDrawable(Game.ResourceManager.GetDrawable(mBackgroundNameDown));
				}
				else
				{
					mBackgroundDown = Game.ResourceManager.GetDrawable(mBackgroundNameDown);
				}
			}
			else
			{
				mBackgroundDown = null;
			}
			
			if(mBackgroundNameUp != null)
			{
				if(NinePatchStretch)
				{
					mBackgroundUp = Game.ResourceManager.GetNinePatchDrawable(mBackgroundNameUp,new Rect(),.45f,.45f,false,MirrorBackground);
				}
				else if(MirrorBackground)
				{
					mBackgroundUp = new GameMirrorDrawable(Game.ResourceManager.GetDrawable(mBackgroundNameUp));
				}
				else
				{
					mBackgroundUp = Game.ResourceManager.GetDrawable(mBackgroundNameUp);
				}
			}
			else
			{
				mBackgroundUp = null;
			}
			
			if(mBackgroundNameGrey != null)
			{
				if(NinePatchStretch)
				{
					mBackgroundGrey = Game.ResourceManager.GetNinePatchDrawable(mBackgroundNameGrey,new Rect(),.45f,.45f,false,MirrorBackground);
				}
				else if(MirrorBackground)
				{
					mBackgroundGrey = new GameMirrorDrawable(Game.ResourceManager.GetDrawable(mBackgroundNameGrey));
				}
				else
				{
					mBackgroundGrey = Game.ResourceManager.GetDrawable(mBackgroundNameGrey);
				}
			}
			else
			{
				mBackgroundGrey = null;
			}
		}
		
		public int CurrencySize
		{
			get{
				return mSmallSize;
			}
		}
		
		/// <summary>
		/// Forgetting the previous rate makes this value show grey and become the new baseline for
		/// the next comparison.
		/// </summary>
		public void Clear(decimal currency)
		{
			mLastRate = null;
			mIsUp = null;
			SetCurrency(currency,true);
		}
		
		public virtual void SetCurrency(decimal currency)
		{
			SetCurrency(currency,true);
		}
		
		public virtual void SetCurrency(decimal currency, bool big)
		{
			//Set light up or down
			if(mLastRate.HasValue)
			{
				if(mLastRate.Value < currency)
				{
					mIsUp = true;
				}
				else if(mLastRate > currency)
				{
					mIsUp = false;
				}
				else
				{
					mIsUp = null;
				}
			}
			else
			{
				mIsUp = null;
			}
			
			mLastRate = currency;

			string wholeText = string.Format(mCurrencyFormat, currency);
			
			if(PipTailDigits == 0)
			{
				mSmallText = string.Empty;
				mBigText = wholeText;
			}
			else
			{
				// Example: "1.23456" with PipTailDigits 3 gives splitIndex 4, small "1.23" and big
				// "456".
				int splitIndex = wholeText.Length - PipTailDigits;
				mSmallText = wholeText.Remove(splitIndex);
				mBigText = wholeText.Substring(splitIndex);
			}
			
			
			MessureTexts();
			if(mStyle != null)
			{
				mStyle.alignment = TextAnchor.UpperLeft;
			}
			// The Text setter turns currency mode off and restores the label alignment, so the
			// flag has to be set back to true after it.
			Text = wholeText;
			mShowCurrency = true;
			// A value of -1 keeps Text but blanks both drawn parts; the sizes measured above still
			// reflect the formatted text.
			if(currency == -1)
			{
				mSmallText = string.Empty;
				mBigText = string.Empty;
			}
		}
		
		private void MessureTexts()
		{
			if(mStyle != null)
			{
				mSmallSizeMessure = mSmallStyle.CalcSize(new GUIContent(mSmallText));
				// The big part is always measured as "000", so the width stays the same as the
				// trailing digits change.
				mBigSizeMessure = mStyle.CalcSize(new GUIContent("000"));
				mAddSizeMessure = mStyle.CalcSize(new GUIContent("yX")) * 0.5f;
				// fontSize is an int, so for example 14 gives floor(140)*0.1 = 14.
				float minHeight = (float)( Math.Floor(mStyle.fontSize * 10f) * .1f );
				mTotalSizeMessure = new Vector2(mSmallSizeMessure.x + mBigSizeMessure.x,minHeight);
			}
		}

		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
				if(mStyle != null)
				{
					mStyle.alignment = Alignment;
				}
				mShowCurrency = false;
			}
		}
		
		/// <summary>
		/// Builds "0." followed by digits-1 zeros and wraps all but the last three characters in a
		/// size tag; digits 5 gives "&lt;size=N&gt;0.0&lt;/size&gt;000".
		/// </summary>
		public Vector2 MessureLayout(int digits)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("0.");
			for(int i = 0; i < digits - 1; ++i)
			{
				sb.Append("0");
			}
			string layout = sb.ToString();
			
			layout = "<size="+mAdjustedSize+">"+layout.Insert(layout.Length - 3,"</size>");
			return MessureLayout(layout);
		}
		
		/// <summary>
		/// Force our component to be big enough to hold all the desimal possibilities of the digits
		/// </summary>
		/// <param name='digits'>
		/// Digits.
		/// </param>
		public void CurrencyMinWrapWidth(int digits)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("0.");
			for(int i = 0; i < digits - 1; ++i)
			{
				sb.Append("0");
			}
			string layout = sb.ToString();
			
			layout = "<size="+mAdjustedSize+">"+layout.Insert(layout.Length - 3,"</size>");
			
			// base.MessureText is used because the override here would return the cached currency
			// size instead of measuring the layout string.
			MinWrapWidth = base.MessureText(layout).x;
		}
		
		protected override void UpdateStyle ()
		{
			base.UpdateStyle ();
			// The adjusted size must exist before the small style copies mStyle and takes this
			// size.
			mAdjustedSize = Game.ResourceManager.AdjustFontSize(mSmallSize);
			mStyle.wordWrap = false;
			mStyle.alignment = TextAnchor.UpperLeft;
			if(mShowCurrency)
			{
				mStyle.alignment = TextAnchor.UpperLeft;
			}
			mSmallStyle = new GUIStyle(mStyle);
			mSmallStyle.alignment = TextAnchor.UpperRight;
			mSmallStyle.fontSize = mAdjustedSize;
			
			// Measure again, because style changes alter the cached sizes that OnGUI and
			// MessureText use.
			MessureTexts();
		}
		
	}
}
