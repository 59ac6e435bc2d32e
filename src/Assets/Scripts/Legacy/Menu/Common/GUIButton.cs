/*
 * A button that draws a normal or pressed drawable and an optional label. Its text is set directly
 * through SetText, or comes from a language resource link whose Changed event rewrites Text and
 * applies RTL parsing and optional ellipsis truncation. OnLayout, reached through RequestLayout,
 * reloads the drawables, reapplies the style to the current text while keeping the link, and
 * computes the label and underline rectangles from a named layout. OnGUI records the event type
 * for this control, which Update then reads. Draw picks the drawable and text color from the
 * toggle flags and State.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIButton : GUIButtonBase, IGUIDisable, IWidthMeasurable, IGUIClickable, IGUITextEnabled
	{

		private bool mIsMouseHover;
		private string mDrawableName;
		private string mPressedDrawableName;
		private string mUnderlineDrawableName;
		private IGameDrawable mLayoutTexture;
		private IGameDrawable mLayoutTexturePressed;
		private IGameDrawable mUnderline;
		private Rect mUnderlineRect;

		private string mTextLayout;
		private string mFontName;
		private int mFontSize;
		private TextAnchor mAlignment;
		
		private Color mColor;
		private Color mSelectedTextColor;
		private Rect mLabelRect;
		private string mTextName;
		private Rect mFrame;

		/// <summary>
		/// Last non-repaint event type seen for this control in OnGUI; read in Update.
		/// </summary>
		private EventType mEventType;

        /// <summary>
        /// Used by measurement and RTL parsing until SetStyle replaces it with a font style from
        /// the resource manager.
        /// </summary>
        private GUIStyle mLabelStyle = new GUIStyle();
		
		
		public GUIButton (PrivotiaApplicationBase game, string name, string drawableName, string clickedDrawableName, string soundName) : base (game, name, soundName)
		{
			mDrawableName = drawableName;
			mPressedDrawableName = clickedDrawableName;
			mLayoutTexture = tryGetDrawable(mDrawableName, HorizontalStretch);
			mLayoutTexturePressed = tryGetDrawable(mPressedDrawableName, HorizontalStretch);
		}
		
		public GUIButton (PrivotiaApplicationBase game, string name, string drawableName, string clickedDrawableName) : this(game, name, drawableName, clickedDrawableName, null)
		{
		}
		

		
		
		public GUIButton (PrivotiaApplicationBase game, string name, string drawableName) : this(game, name, drawableName, null, null)
		{
		}
		public GUIButton (PrivotiaApplicationBase game, string name) : this(game, name, null, null, null)
		{
		}
        public bool Truncate { get; set; }

		/// <summary>
		/// The setter moves the Changed subscription from the old link to the new one and
		/// immediately pulls the new link's text; assigning null only detaches.
		/// </summary>
		private IGameLanguageResourceLink mLink
		{
			get { return __mLink; }
			set {
				if (__mLink != null)
				{
					__mLink.Changed -= LinkChanged;
				}
				__mLink = value;
				if (__mLink != null)
				{
					__mLink.Changed += LinkChanged;
					LinkChanged();
				}
			}
		}
		IGameLanguageResourceLink __mLink;
		
		private void LinkChanged()
		{
			// A global setting that blanks every resource-driven label.
			if (PrivotiaApplicationBase.ClearAllTermsSettings)
			{
				Text = string.Empty;
			}else {
				Text = mLink.Data;
			}			
			
			// RTL parsing takes Position and the label style, so its result depends on the current
			// layout and font.
			if (RTL.HasRTLChars(Text))
			{
				Text = RTL.Parse(Text, Position, mLabelStyle);
			}
            if (Truncate)
            {
                ThreeDotsClipping();
            }

            
		}
		
		public bool MirrorVertical {get;set;}
		
		public void MakeUnderlined()
		{
		}

        /// <summary>
        /// Leaves text alone if it fits within Position.width minus a 5 px margin; otherwise drops
        /// one trailing character at a time until text plus "..." fits, stopping at a single
        /// character. For a 100 px wide button the limit is 95 px.
        /// </summary>
        public void ThreeDotsClipping()
        {
            string currentText = Text;
            var width = MeasureWidth(currentText, Position.height);
            if (!float.IsInfinity(width))
            {
                if (width > Position.width - 5)
                {
                    while (currentText != null && currentText.Length > 1 && MeasureWidth(currentText + "...", Position.height) > Position.width - 5)
                    {
                        currentText = currentText.Remove(currentText.Length - 1,1);
                    }

                    Text = currentText + "...";
                }
            }      
                
        }
		
		public void SetAlignmet(UnityEngine.TextAnchor anchor)
		{
			mAlignment = anchor;
		}
		
		/// <summary>
		/// Takes the natural pixel width from the label style, then scales it with the label rect
		/// height as reference to the requested height; null text counts as 20. This overload
		/// serves truncation of arbitrary strings, the public one measures the current Text.
		/// </summary>
		private float MeasureWidth (string text, float height)
		{
			if (text == null)
			{
				// 20 default width for missing text
            	return 20;	
			}
			
            float result = 0;
            result = GameCommon.GetWidthProportionalStrech(height, new Rect(0, 0, mLabelStyle.CalcSize(new GUIContent(text)).x, mLabelRect.height));
            return result;
		}
		
		public float MeasureWidth (float height)
		{
            if (Text == null)
            {
				// 20 default width for missing text
                return 20;	
            }
			
            float result = 0;
            result = GameCommon.GetWidthProportionalStrech(height, new Rect(0, 0, mLabelStyle.CalcSize(new GUIContent(Text)).x, mLabelRect.height));
            return result;
		}
		
		
		public string DrawableName 
		{ 
			get { return mDrawableName; }
			// Only the name is stored here; OnLayout loads the drawable for it.
			set {
				mDrawableName = value;
				RequestLayout();
			}
		}
		
		protected override void Update ()
		{
			base.Update ();
			
			if (mLink != null)
			{
				mLink.Update();
			}
			
			// Hover is cleared unless the button is visible, under the mouse, receiving MouseDown
			// and not suppressed.
			if (Visible && Pick(MousePosition) && mEventType == EventType.MouseDown && !mSuppressUpdates)
			{
			}else{
				mIsMouseHover = false;
			}
			
		}


		protected override void OnGUI ()
		{
            base.OnGUI();
           
		    // A control id is requested only for non-repaint events, and GetTypeForControl filters
		    // the current event for that id.
		    if (Event.current.type != EventType.Repaint)
            {
				int id = GUIUtility.GetControlID(FocusType.Native, Position);
				mEventType = Event.current.GetTypeForControl(id);
            }
            
        }
		
		public void SetEnabled(bool enabled)
		{
			// Disabled buttons are drawn at half alpha.
			if(enabled)
				Alpha = 1;
			else
				Alpha = 0.5f;
			Enabled = enabled;
		}

        private void DrawButtonItem(IGameDrawable drawable)
        {
            // Stretched buttons draw the whole drawable over Position; otherwise the mFrame subset
            // is drawn, which OnLayout flips when MirrorVertical is set.
            if (HorizontalStretch)
            {
                drawable.Draw(Position);
            }
            else
            {
                drawable.DrawSubset(Position, mFrame);
            }
        }

        public override void Collapse(float x, float y)
        {
            // The label rect is moved by the same offset as the button, so the text follows
            // without a new layout pass.
            var deltaX = x - Position.x;
            var deltaY = y - Position.y;
            base.Collapse(x, y);
            mLabelRect.x += deltaX;
            mLabelRect.y += deltaY;
        }
		
		public override void Draw ()
		{
		    
            // Untoggled buttons show the pressed drawable while State > 0; toggled buttons show it
            // while mTooglePress is set; either case falls back to the normal drawable.
            if (!mToggled)
            {
                if (mLayoutTexturePressed != null && State > 0)
                {
                    DrawButtonItem(mLayoutTexturePressed);
                } else if (mLayoutTexture != null)
                {
                    DrawButtonItem(mLayoutTexture);
                }
            }
            else if (mLayoutTexturePressed != null && mTooglePress)
            {
                DrawButtonItem(mLayoutTexturePressed);
            }
            else if( mLayoutTexture!= null )
            {
                DrawButtonItem(mLayoutTexture);
            }

		    if( Text != null)
		    {
                // Uses the selected text color under exactly the conditions that choose the
                // pressed drawable.
                if ((!mToggled && State > 0) || (mToggled && mTooglePress))
                {
				    mLabelStyle.normal.textColor = mSelectedTextColor;
				}else{
				    mLabelStyle.normal.textColor = mColor;
                }
                GLRenderer.Label(mLabelRect, Text, mLabelStyle);
			    
			    if(mUnderline != null)
			    {
	                // The underline is tinted with the normal text color, and GUI.color is
	                // restored so later controls are unaffected.
	                Color oldColor = GUI.color;
	                GUI.color = mColor;
				    mUnderline.Draw(mUnderlineRect);
	                GUI.color = oldColor;
			    }
		    }
		}
		
		public void SetTextLayout(string layoutName)
		{
			SetTextLayout(layoutName, null);
		}
		
		/// <summary>
		/// A null textName makes OnLayout look up the component "unity_button_text".
		/// </summary>
		public void SetTextLayout(string layoutName, string textName)
		{
			mTextName = textName;
			mTextLayout = layoutName;
			RequestLayout();
		}
		
		public void SetFontInfo(GameFontInfo info)
		{
			SetStyle(info.FontName,info.Size,info.color,info.selectedColor,mAlignment);
		}
		
		public void SetTextResources(GameFontInfo info, TextAnchor align, string identifier)
		{
			mLink = Game.ResourceManager.GetStringResource(identifier);
			SetStyle(info.FontName,info.Size,info.color,info.selectedColor,align);
		}
		
		public void SetText(GameFontInfo info, TextAnchor align, string text)
		{
			// Uses the application's main font name; info.FontName is ignored here.
			SetText(Game.Resources.FontMain.Name,info.Size,info.color,info.selectedColor, align, text);
		}
		
		public void SetText(string fontName, int fontSize, Color color,Color selected, TextAnchor align, string text)
		{
			// Clearing the link detaches its Changed handler, so later resource changes no longer
			// overwrite this text.
			mLink = null;
			
			Text = text;

            // Null text returns before SetStyle, so the previous style is kept.
            if (Text == null)
            {
                return;
            }
			
			SetStyle(fontName,fontSize,color,selected,align);
		
			if (RTL.HasRTLChars(Text))
			{
				Text = RTL.Parse(Text, Position, mLabelStyle);
			}
		
		}
		
		private void SetStyle(string fontName,int fontSize,Color color,Color selected, TextAnchor align)
		{
			mSelectedTextColor = selected;
			mFontName = fontName;
			mFontSize = fontSize;
			mAlignment = align;
			mColor = color;
			// The style is replaced wholesale by the resource manager's label font, then word
			// wrap, color and alignment are applied to it.
			mLabelStyle = Game.ResourceManager.GetLabelFont(mFontName, mFontSize);
			mLabelStyle.wordWrap = true;
			mLabelStyle.normal.textColor = mColor;
			mLabelStyle.alignment = mAlignment;
		}
		
		public override void OnLayout(Rect newPosition)
		{
			base.OnLayout(newPosition);
			
			
			if (MirrorVertical)
			{
				// A height of -1 starting at y = 1 samples the texture upside down.
				mFrame = new Rect(0,1,1,-1);
			}else{
				mFrame = new Rect(0,0,1,1);
			}	
			
			mLayoutTexture = tryGetDrawable(mDrawableName , HorizontalStretch);
			mLayoutTexturePressed = tryGetDrawable(mPressedDrawableName , HorizontalStretch);
			
			// SetText below clears mLink; reassigning the saved link reattaches it and calls
			// LinkChanged, so linked text is refreshed with the new layout.
			var reslink = mLink;
			
			bool changeFont = false;

			SetText(mFontName,changeFont?mFontSize+4:mFontSize,mColor,mSelectedTextColor, mAlignment, Text);

			mLink = reslink;
			
			if (mTextLayout != null)
			{
				string t = mTextName;
                if (t == null)
				{
					t = "unity_button_text";
				}
                	
				// The label is placed by proportionally stretching the named layout component into
				// Position; without a text layout it fills the whole button.
				mLabelRect = Game.ResourceManager.GetLayoutByName(mTextLayout).GetComponentPosition(t, Position,
				new GameProportionalStrechLayoutMatcher(), null);
                   
			}else{
				mLabelRect = Position; 
			}

			// The underline is loaded and positioned only when an underline drawable name is set,
			// and it uses the freshly computed label rect.
			if (mUnderlineDrawableName != null)
			{
				mUnderline = tryGetDrawable(mUnderlineDrawableName , HorizontalStretch);
				mUnderlineRect = GameCommon.GetUnderlinePosition(Text, mLabelStyle, mAlignment, mLabelRect);
			}

		}
		
	}
}
