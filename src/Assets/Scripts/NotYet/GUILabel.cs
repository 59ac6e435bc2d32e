/*
 * Draws a text label, optionally with a stretched background, an underline, or its text shown as a
 * row of per-character drawables, and keeps its drawn rectangles in step with its content.
 * Property setters only raise mModified, and the next OnGUI then runs UpdateStyle. Other methods
 * call UpdateStyle directly. UpdateStyle rebuilds the background, the character drawables and the
 * GUIStyle, then runs DoWidthWrap to recompute mFinalPosition for the text and mFinalBackPosition
 * for the background. Text comes from a direct assignment, from a resource link that pushes
 * changes through LinkChanged, or from a counter polled in Update. All three paths pass through
 * InnerSetText, which handles right-to-left parsing, upper-casing and truncation.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUILabel : GUIComponent, IGUIStyleable, IWidthMeasurable
	{
	    public static bool ClearAllTerms = true;
		    private Rect mUnderlineRect;
		    private IGameDrawable mUnderline;
		    private string mUnderlineDrawableName;
		private string mText;

		protected GUIStyle mStyle;
		private TextAnchor mInnerAlignment;
		private TextAnchor mAlignment = TextAnchor.MiddleCenter;
		private bool mWidthWrap;
		private bool mHeightWrap;
		private bool mTruncated;
		private IGameDrawable mBackground;
		private Color mBackColor = new Color (0f, 0f, 0f, 0f);
		private TextAnchor mLayoutAlignment = TextAnchor.MiddleCenter;
		private bool mModified;
		private bool mWordWrap;
		private string mBackgroundDrawableName;
		/// <summary>
		/// Rectangle the text is drawn in. DoWidthWrap sets it, and Collapse shifts it.
		/// </summary>
		private Rect mFinalPosition;
		/// <summary>
		/// Background rectangle, also returned by ModifiedPosition. When a layout is set,
		/// mFinalPosition is derived from it.
		/// </summary>
		private Rect mFinalBackPosition;
		protected GameLayoutConfiguration mLayoutConfiguration;
		private IGameLayoutScreenMatcher mMatcher;
		private bool mLayoutMirror;
        private GUILabelCounter mCounter;
        /// <summary>
        /// Drawable names indexed as charToNumberIndex maps characters: digits 0-9 use their own
        /// value, a comma uses 11, and any other character uses 10.
        /// </summary>
        private string[] mNumbers;
        private IGameDrawable[] mNumberDrawables;
        /// <summary>
        /// Size of the drawable row cached by getSize and read by DrawNumbers.
        /// </summary>
        private Vector2 mTextSize;
		private GameFontInfo mFontInfo;

            private IGameLanguageResourceLink __mLink;

            private IGameLanguageResourceLink mLink
            {
                  get
                  {
                        return __mLink;
                  }
                  // The old link is unsubscribed before replacement. A new link's text is applied
                  // at once through LinkChanged, before the label subscribes to later changes.
                  set
                  {
                        if (__mLink != null)
                              __mLink.Changed -= LinkChanged;
                        __mLink = value;
                        if (__mLink != null)
                        {
                              LinkChanged();
                              __mLink.Changed += LinkChanged;
                        }
                  }
            }
		public bool Truncate { get; set; }


		public bool AutoSize { get; set; }


		public int TruncateAmount { get; set; }

            void LinkChanged()
            {
			// When the application-wide clear setting is on, the linked data is ignored and the
			// label shows empty text.
			if(PrivotiaApplicationBase.ClearAllTermsSettings)
			{
				InnerSetText(string.Empty);
				return;
			}
                  string linkData = mLink.Data;
                  InnerSetText(linkData);
            }

		public GUILabel (PrivotiaApplicationBase game, string name, string text, GameFontInfo info)
			: base (name, game)
		{
			mFontInfo = info;
			mText = text;
		}

		  public override string GUIType
		  {
			get { return "Label"; }
		}

		  protected override void OnGUI ()
		  {
			// Applies setter changes that were deferred since the last UpdateStyle.
			if(mModified)
				UpdateStyle();

			Color c = GUI.color;
			// The background is drawn only when its tint is visibly opaque. The tint multiplies
			// the current GUI colour, which is restored afterwards.
			if(mBackColor.a > 0.1f)
			{
				GUI.color = mBackColor * GUI.color;
				if(mBackground != null)
					mBackground.Draw(mFinalBackPosition);
				GUI.color = c;
			}

		    if (mNumbers != null)
		    {
                  DrawNumbers();
		    }
		    else
		    {
                  // The selected colour is written into the shared style only for this draw and is
                  // reset to the normal font colour below.
                  if (Selected && mFontInfo!=null)
				{
					mStyle.normal.textColor = mFontInfo.selectedColor;
				}

                  if (mLayoutConfiguration != null)
                  {
                        // With a layout, the text is drawn with the inner alignment, and the outer
                        // alignment is put back so that DoWidthWrap still reads it.
                        mStyle.alignment = mInnerAlignment;
                        GLRenderer.Label(mFinalPosition, mText, mStyle);
                        mStyle.alignment = mAlignment;
                  }
                  else
                  {
                        GLRenderer.Label(mFinalPosition, mText, mStyle);
                  }
                  if (Selected && mFontInfo!=null)
				{
					mStyle.normal.textColor = mFontInfo.color;
				}
		    }

		    if(mUnderline != null)
		    {
			    var col = GUI.color;
			    // The underline is tinted with the font colour and restores the previous GUI
			    // colour.
			    GUI.color = mFontInfo.color;
			    mUnderline.Draw(mUnderlineRect);
			    GUI.color = col;
		    }
		}

		  public bool Selected { get; set; }

		public bool ToUpper { get; set; }
            /// <summary>
            /// Lays out the character drawables left to right at the cached row height. Each
            /// drawable's width is stretched to keep its proportions.
            /// </summary>
            private void DrawNumbers()
            {
                  float height = mTextSize.y;
                  float x = mFinalPosition.x;
                  
                  TextAnchor alignment = mLayoutConfiguration == null ? mStyle.alignment : mInnerAlignment;

                  // Only centre and right alignments shift the start. For example, a 200-wide rect
                  // holding a 120-wide row starts 40 in when centred and 80 in when right-aligned.
                  // All other alignments start at the left edge.
                  if (alignment == TextAnchor.MiddleCenter)
                  {
                        x += (mFinalPosition.width - mTextSize.x) * 0.5f;
                  }
                  else if (alignment == TextAnchor.MiddleRight)
                  {
                        x += mFinalPosition.width - mTextSize.x;
                  }


                  for (int i = 0; i < mText.Length; i++)
                  {
                        char c = mText[i];
                        int index = charToNumberIndex(c);
                        float width = GameCommon.GetWidthProportionalStrech(height, mNumberDrawables[index]);
                        Rect pos = new Rect(x, mFinalPosition.y, width, height);
                        mNumberDrawables[index].Draw(pos);
                        x += width;
                  }
            }

		public void SetAsNumbers(string[] numbers)
		{
                  // The drawable array is sized to the name list. UpdateStyle is what fills it.
                  mNumbers = numbers;
                  mNumberDrawables = new IGameDrawable[numbers.Length];
                  this.RequestLayout();
                  getSize();
		}

	    public override void Collapse(float x, float y)
	    {
		    // The offset is taken from Position before base.Collapse runs. The same offset is then
		    // applied to both cached rectangles so they move together.
		    float tX = x - Position.x;
		    float tY = y - Position.y;
                  base.Collapse(x, y);
		    mFinalBackPosition.x += tX;
		    mFinalBackPosition.y += tY;

		    mFinalPosition.x += tX;
		    mFinalPosition.y += tY;
	    }


            public void SetLayout(string name, bool mirror)
            {
                  // Uses the current alignment both for placing the box and for the text inside
                  // it.
                  SetLayout(name, mirror, mAlignment, mAlignment);
            }


            public override Rect ModifiedPosition
            {
                  get
                  {
                        return mFinalBackPosition;
                  }
            }

            public void SetLayout(string name, bool mirror, TextAnchor layoutAlign, TextAnchor innerAlignment)
            {
                  mInnerAlignment = innerAlignment;
                  mLayoutAlignment = layoutAlign;
                  mLayoutMirror = mirror;
                  // The layout is looked up by name and applied at once through UpdateStyle.
                  mLayoutConfiguration = Game.ResourceManager.GetLayoutByName(name);
                  UpdateStyle();
            }

		  	public float MinWrapWidth { get; set; }

		public Vector2 MessureLayout(string text)
		{
			// Measures by setting the text for real and reading the resulting background rect,
			// then restoring the old text. Because it goes through the Text setter, it also
			// detaches any resource link.
			string mTemp = Text;
			Text = text;
			Vector2 v = new Vector2(ModifiedPosition.width, ModifiedPosition.height);
			Text = mTemp;
			return v;
		}

		    public float MessureHeight(string text, float width)
		    {
				// The style is rebuilt first so the measurement uses the current font and wrap
				// settings.
				UpdateStyle();
			    return mStyle.CalcHeight(new GUIContent(text), width);
		    }


		    public virtual Vector2 MessureText(string text)
		    {
				UpdateStyle();
			    return mStyle.CalcSize(new GUIContent(text));
		    }

		    public float MeasureWidth(float height)
		    {
			    // A null text counts as width 20. Otherwise the measured width is scaled from the
			    // label's own height to the requested height.
			    return Text == null ? 20 : GameCommon.GetWidthProportionalStrech(height, new Rect(0, 0, MessureText(Text).x, Position.height));
		    }

            private int charToNumberIndex(char c)
            {
                  // For example, '7' maps to 7, ',' maps to 11, and a '.' or a letter maps to 10.
                  int num = c - '0';
                  if (num <= 9 && num >= 0)
                        return num;
                  else if (c == ',')
                        return 11;
                  return 10;
            }

		  	private Vector2 getSize()
            {
                   // For plain text this returns the style's measurement without caching it. For
                   // character drawables it sums the widths and takes the tallest height, then
                   // caches the result in mTextSize.
                   if (mNumberDrawables == null)
                         return mStyle.CalcSize(new GUIContent(mText));

                   float width = 0, height = 0;

                  for (int i = 0; i < mText.Length; i++)
                  {
                        char c = mText[i];
                        int index = charToNumberIndex(c);
                        // Each drawable's own height, adjusted to the screen, sets the height its
                        // width is stretched to.
                        float width2 = Game.ResourceManager.AdjustDimention(mNumberDrawables[index].Height);
                        float width1 = GameCommon.GetWidthProportionalStrech(width2, mNumberDrawables[index]);
                        width += width1;
                        height = Math.Max(width2, height);
                  }
                  return mTextSize = new UnityEngine.Vector2(width, height);
            }

	    private void DoWidthWrap()
	    {
		    // Without width wrap, both rectangles start as Position. With a layout, the text is
		    // still placed inside it by the layout below.
		    mFinalPosition = Position;
		    float top = 0, bottom = 0, left = 0, right = 0;
		    if(mWidthWrap)
		    {
			    Vector2 widthWrap = getSize();

                  if (mLayoutConfiguration != null)
                  {
                        // Padding is the gap between the layout's background and its Label_Data
                        // area in the original configuration. For example, a background at y 0-100
                        // and text at y 10-80 give top 10 and bottom 20 before adjustment.
                        Rect back = mLayoutConfiguration.OriginalConfiguration.GetConfigurationRect();
					Rect text = mLayoutConfiguration.GetOriginalPosition("Label_Data");
					top = Game.ResourceManager.AdjustWidthDimention((int)(-(back.yMin - text.yMin)));
					bottom = Game.ResourceManager.AdjustWidthDimention((int)(back.yMax - text.yMax));

					// A mirrored layout swaps the left and right padding.
					if (mLayoutMirror)
					{
						right = Game.ResourceManager.AdjustWidthDimention((int)(-(back.xMin - text.xMin)));
						left = Game.ResourceManager.AdjustWidthDimention((int)(back.xMax - text.xMax));
					}
					else
					{
						left = Game.ResourceManager.AdjustWidthDimention((int)(-(back.xMin - text.xMin)));
						right = Game.ResourceManager.AdjustWidthDimention((int)(back.xMax - text.xMax));
					}
                  }

			    // MinWrapWidth sets the minimum width of the text before padding is added.
			    widthWrap.x = Math.Max(widthWrap.x, MinWrapWidth);
			    widthWrap.x += left + right;
			    widthWrap.y += top + bottom;
			    if (mBackground != null)
			    {
				    // The box is kept at least as wide as the background's aspect ratio needs at
				    // the wrapped height. For example, a 100x50 background at height 40 needs
				    // width 80 if the adjustment leaves 100 unchanged.
				    float minHeight = Game.ResourceManager.AdjustWidthDimention (mBackground.Width);
				    minHeight = (widthWrap.y) * (minHeight / mBackground.Height);
				    widthWrap.x = Math.Max(widthWrap.x,minHeight);
			    }
			    // The resized box stays anchored to the side the text aligns to. For example, with
			    // Position x 100 and width 200 (right edge 300), a right-aligned wrap width of 80
			    // gives x 220.
			    if(mStyle.alignment == TextAnchor.LowerRight || mStyle.alignment == TextAnchor.MiddleRight || mStyle.alignment == TextAnchor.UpperRight)
			    {
				    float x = mFinalPosition.xMax;
				    mFinalPosition.width = widthWrap.x;
				    mFinalPosition.x = x - mFinalPosition.width;
			    }
			    else if(mStyle.alignment == TextAnchor.UpperCenter || mStyle.alignment == TextAnchor.MiddleCenter || mStyle.alignment == TextAnchor.LowerCenter)
			    {
				    Vector2 c = mFinalPosition.center;
				    mFinalPosition.width = widthWrap.x;
				    mFinalPosition.center = c;
			    }
			    else
			    {
				    float x = mFinalPosition.xMin;
				    mFinalPosition.width = widthWrap.x;
				    mFinalPosition.x =  x;
			    }
			    mFinalPosition.height = widthWrap.y;
				// Vertically, the box keeps Position's top only for UpperCenter layout alignment.
				// Otherwise it is centred on Position.
				if(mLayoutAlignment == TextAnchor.UpperCenter)
				{
					mFinalPosition.y = Position.y;
				}
				else
				{
					mFinalPosition.center = new Vector2(mFinalPosition.center.x, Position.center.y);
				}
		    }
		    mFinalBackPosition = mFinalPosition;

		    if(mLayoutConfiguration != null)
		    {
			    // A wrapped box insets the text by the padding computed above. An unwrapped box
			    // asks the layout where Label_Data sits inside the background.
			    if(mWidthWrap)
			    {
				    mFinalPosition = GameCommon.Inset(mFinalBackPosition, left, top, right, bottom);
			    }
			    else
			    {
				    mFinalPosition = mLayoutConfiguration.GetComponentPosition("Label_Data", mFinalBackPosition, mMatcher , null, mLayoutMirror);
			    }
		    }
	    }

		public float AdjustedFontSize
		{
			get
			{
				// Before the first UpdateStyle there is no style, so the font info's size is
				// reported.
				if(mStyle == null)
					return mFontInfo.Size;
				return mStyle.fontSize;
			}
		}

		  	public bool HeightWrap { 
		  		get 
		  		{
		  			return mHeightWrap;
		  		} 
		  		set 
			  	{ 
					mHeightWrap = value; 
					// Only marks the label dirty. The wrap is recomputed on the next OnGUI or
					// UpdateStyle.
					mModified = true;
		  		} 
		}

		  	public bool WidthWrap { 
		  		get
		  		{
		  			return mWidthWrap;
		  		}
			  	set 
			  	{ 
					mWidthWrap = value; 
					mModified = true;
		  		} 
		}


		public string BackgroundDrawableName
		{
			get
			{
				return mBackgroundDrawableName;
			}
			set
			{
				mModified = true;
				mBackgroundDrawableName = value;
			}
		}

            public bool TextClip { get; set; }

		public Color TextColor 
		{
			get { return mFontInfo.color;}
			set
			{
				mModified = true;
				// Writes into the font info object itself, which UpdateStyle reads back into the
				// style.
				mFontInfo.color = value;
			}
		}

		public bool WordWrap
		{
			get { return mWordWrap; }
			set { mModified = true; mWordWrap = value; }
		}

		public Color BackgroundColor
		{
			get 
			{
				return mBackColor;
			}
			set
			{
				mModified = true;
				mBackColor = value;
			}
		}

		public TextAnchor Alignment
		{
			get 
			{
				return mAlignment;
			}
			set
			{
				mModified = true;
				mAlignment = value;
			}
		}

		public void SetFontInfo(GameFontInfo info)
		{
			mFontInfo = info;
			UpdateStyle();
		}

		  public override void OnLayout (Rect newPosition)
		  {
			UpdateStyle();
			if(mUnderlineDrawableName != null)
			{
				mUnderline = Game.ResourceManager.GetDrawable(mUnderlineDrawableName, Position);
				// The underline position is derived from the current text, style and alignment
				// within the new rect.
				mUnderlineRect = GameCommon.GetUnderlinePosition(Text, mStyle, mAlignment, newPosition);
			}
            if (AutoSize && mText != null)
            {
                  // Shrinks the font one point at a time, rebuilding the style after each step,
                  // until the measured text height fits the new rect. Each step is logged.
                  while (newPosition.height < MessureText(mText).y)
                    {
                        GameLogger.ErrorLog("Position.height:" + newPosition.height + "MessureText(mText).y:" + MessureText(mText).y);
                        mFontInfo.Size -= 1;
                              UpdateStyle();
                  }
            }
		}

            public void SetResourceText(string identifier)
            {
                  // Assigning the link fills the text immediately and keeps it updated through
                  // LinkChanged.
                  mLink = Game.ResourceManager.GetStringResource(identifier);
            }

		  	public void SetResourceText(string identifier, params object[] args)
            {
                  mLink = Game.ResourceManager.FormatStringResource(identifier, args);
            }
            public void SetResourceText(string identifier, params GUITextSpan[] args)
            {
                  mLink = Game.ResourceManager.RTFFormatStringResource(identifier, args);
            }

		public void SetRichText(params GUITextSpan[] text)
		{
                  // The builder is presized to the summed RTF sizes of the spans before they are
                  // written. The result goes through the Text setter.
                  int rtfLength = 0;
			foreach(GUITextSpan span in text)
                        rtfLength += span.GetRtfSize();
                  StringBuilder sb = new StringBuilder(rtfLength);
			foreach(GUITextSpan span in text)
                        span.WriteRtf(sb, Game.ResourceManager);
                  Text = sb.ToString();
            }

		protected virtual void UpdateStyle()
		{
			// The flag is cleared first, so everything below counts as the single rebuild for all
			// pending setter changes.
			mModified = false;

			if(mBackgroundDrawableName != null)
			{
				mBackground = Game.ResourceManager.GetHorizontalStrechDrawable(mBackgroundDrawableName, Position, 0.45f, mLayoutMirror);
			}
			else
			{
				mBackground = null;
			}

            if (mNumbers != null)
            {
                  for (int i = 0; i < mNumbers.Length; i++)
                  {
                        mNumberDrawables[i] = Game.ResourceManager.GetDefaultDrawable(mNumbers[i]);
                  }
            }
			// A fresh style is fetched from font name and size, so per-draw tweaks made in OnGUI
			// never persist past a rebuild.
			mStyle = Game.ResourceManager.GetLabelFont(mFontInfo.FontName, mFontInfo.Size);
			mStyle.normal.textColor = mFontInfo.color;
			mStyle.alignment  = mAlignment;
			mStyle.richText = true;
			mMatcher = new GameLayoutSideAnchorMatcher();
			mStyle.wordWrap = mWordWrap;
                  mStyle.clipping = TextClip ? TextClipping.Clip : TextClipping.Overflow;
			
			// Runs last, because wrapping measures with the style and background built above.
			DoWidthWrap();
		}

            public void SetCounter(GUILabelCounter counter)
            {
                  // A counter that is being replaced snaps the text to its end value first.
                  if (mCounter != null)
                  {
                        Text = mCounter.To.ToString();
                  }
                  mCounter = counter;
            }

		  protected override void Update ()
		{
                  base.Update();
                  if (mCounter != null)
                  {
                        // The counter's current value is copied into Text each frame. Once it
                        // ends, the final value is written and the counter is released.
                        Text = mCounter.CurrentCount;
                        if (mCounter.HasEnded)
                        {
                              Text = mCounter.To.ToString();
                              mCounter = null;
                        }
                  }

                  if(mLink != null)
                  {
                        mLink.Update();
                  }
            }

            private void InnerSetText(string text)
            {
                  // Right-to-left text is reordered before upper-casing and truncation, so
                  // measurement sees the final string.
                  if(RTL.HasRTLChars(text))
                  {
                        text = RTL.Parse(text, Position, mStyle);
                  }
                  if (!ToUpper)
                        mText = text;
                  else
                        mText = text.ToUpper();

                  if (Truncate && mText != null)
			    {
				    // Truncation runs only when the full text is wider than Position.
				    if(Position.width < MessureText(mText).x)
				    {
					    mTruncated = true;
					    string input = mText;
					    // Drops one more trailing character per pass and tries the prefix plus
					    // "..." until it fits. For "Hello" this tries "Hell..." and then "Hel...".
					    // If even "..." alone is too wide, the loop ends and the whole text is
					    // kept.
					    for(int i = 0; i < input.Length; i++)
					    {
						    if(Position.width > MessureText(input.Substring(0, input.Length - 1 - i) + "...").x)
						    {
							    mText = input.Substring(0, input.Length - 1 - i) + "...";
                                          if (mNumbers != null)
                                          {
                                                getSize();
                                          }
							    UpdateStyle();
							    return;
						    }
					    }
				    }
				    else
				    {	
					    mTruncated = false;
				    }
			    }
                  if (mNumbers != null)
                  {
			         getSize();
                  }
                        UpdateStyle();
            }

            public virtual string Text
            {
                  get
                  {
                        return mText;
                  }
                  set
                  {
                        // The link is cleared after the text is set. Because a null link does not
                        // trigger LinkChanged, the direct value stays in place.
                        InnerSetText(value);
                        mLink = null;
                  }
            }

            public void ApplyStyle(AppGUIStyle style)
		{
			// The background name only marks the label dirty, but SetFontInfo then rebuilds the
			// style, so both take effect at once.
			BackgroundDrawableName = style.BackgroundDrawable;
                  SetFontInfo(style.Font);
		}
	}
}
