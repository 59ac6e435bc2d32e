/*
 * Provides a single-line text input that can also act as a read-only label or a masked password
 * box, with an optional localized placeholder, a stretched background that switches to an error
 * variant, and an optional numeric-only filter. OnLayout rebuilds the GUIStyle from the font info
 * and computes the inner draw rectangle. OnGUI draws the background, the placeholder and the field
 * into that rectangle. Update polls the text to raise TextChanged, and commits edits through
 * DoneEditing when the user clicks outside the field or presses Return. Several last-seen text
 * copies decide when each event fires.
 */
using System;
using System.Text;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIField : GUIComponent, IGUIStyleable
	{
		/// <summary>
		/// True when the current text or placeholder holds right-to-left characters; set by the
		/// Text setter, LinkChanged and DoTextChanged, and passed to the renderer.
		/// </summary>
		private bool mHasRtl;
		public event EventHandler Focused;
		
		private IGameDrawable mFieldBack;
		private IGameDrawable mFieldBackError;
		
		private GameFontInfo mFontInfo;
		
		private Rect mDraw;
		private Rect mClip;
		
		public GUIField (PrivotiaApplicationBase game, string name)
			: this(game, name, game.Resources.DefaultFieldFont)
		{
			Text = string.Empty;
		}
		
		/// <summary>
		/// Shared counter. Each field takes two successive values: one for its control id hint and
		/// one for its control name. The first field gets hint 100000 and name "100001", the next
		/// gets 100002 and "100003".
		/// </summary>
		static private int HintCount = 100000;
		
		private string mLastText;
		private string mLastChangedText;
		private string mLastChangedTextDraw = string.Empty;
		private string mLastChangedTextInput = string.Empty;
		
		private string innerName;
		
		private bool mNextFocus;
		private bool mNextLooseFocus;
		
		private int controlId;
		private int mMyHint;
		
		private bool mIsLabel;
		
		private TextEditor mTextEditor;
		
		private string mEmptyText;
		private string mEmptyTextValue;
		
		public event EventHandler DoneEditing;
		public event EventHandler TextChanged;
		public GUIField (PrivotiaApplicationBase game, string name, GameFontInfo fontInfo) : base(name, game)
		{
			Padding = true;
			Style = new GUIStyle();
			Text = string.Empty;
			
			mMyHint = HintCount++;
			mFontInfo = fontInfo;

			innerName = (HintCount++).ToString();

		}
		

		private IGameLanguageResourceLink __mEmptyTextLink;
		/// <summary>
		/// Swapping the link unsubscribes from the old one before subscribing to the new one, so
		/// only one link can update the placeholder. LinkChanged runs at once so the placeholder
		/// reflects the new link immediately.
		/// </summary>
		private IGameLanguageResourceLink mEmptyTextLink
		{
			get { return __mEmptyTextLink; }
			set
			{
				if (__mEmptyTextLink != null)
				{
					__mEmptyTextLink.Changed -= LinkChanged;
				}
				__mEmptyTextLink = value;
				if (__mEmptyTextLink != null)
				{
					__mEmptyTextLink.Changed += LinkChanged;
					LinkChanged();
				}
			}
		}
		
		/// <summary>
		/// Recomputes the placeholder shown when the field is empty: blank when the global
		/// clear-terms flag is on, otherwise the link's data, reshaped for right-to-left display
		/// when needed. It writes the same mHasRtl flag that the text uses.
		/// </summary>
		private void LinkChanged()
		{
			if (PrivotiaApplicationBase.ClearAllTermsSettings)
			{
				mEmptyTextValue = string.Empty;
			}
			else
			{
				mEmptyTextValue = mEmptyTextLink.Data;
			}

			mHasRtl = RTL.HasRTLChars(mEmptyTextValue);
			
			if(mHasRtl)
			{
				mEmptyTextValue = RTL.Parse(mEmptyTextValue,Position,Style);
			}
		}
		
		public bool HasError {get;set;}
		
		private bool mFocusNext;
		
		public GUIStyle Style { get; private set;}
		
		private string mText = string.Empty;
		/// <summary>
		/// Setting Text from code syncs every last-text tracker to the new value, so the change
		/// raises neither TextChanged nor DoneEditing.
		/// </summary>
		public string Text
		{
			get { return mText;}
			set 
			{
				mText = value;
				
				mHasRtl = RTL.HasRTLChars(mText);
				
				if (mHasRtl)
				{
					mText = RTL.Parse(mText, Position, Style);
				}
				
				mLastText = mText;
				mLastChangedText = mText;
				
				mLastChangedTextDraw = mText;
				mLastChangedTextInput = mText;
			
				
			}
		}
		
		
		private string mBackgroundDrawableName;
		private string mErrorBackgroundDrawableName;
		
		private int mId = -1;
		
		private GUIContent mTemp = new GUIContent(); 
		
		private TextAnchor mAlignment = TextAnchor.MiddleLeft;
		
		private Color mCaretColor = Color.white;
		
		private static StringBuilder mBuilder = new StringBuilder();
		
		
		public void SetCaretColor(Color c)
		{
			mCaretColor = c;
		}
		/// <summary>
		/// Accepts repaint, mouse down, up and drag, and key-down events. Layout and every other
		/// event type are declined.
		/// </summary>
		public override bool ProccessEvent (EventType type)
		{
			if (type == EventType.Layout)
			{
				return false;
			}
			
			if (type == EventType.Repaint)
			{
				return true;
			}
			
			if (type == EventType.MouseDrag)
			{
				return true;
			}
			
			if (type == EventType.MouseUp || type == EventType.MouseDown || type == EventType.KeyDown)
			{
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Masks only during repaint and mouse-down events, giving one asterisk per character
		/// ("abc" becomes "***"). Other events get the real text. The builder is static and shared,
		/// so its result is turned into a string before any other call can reuse it.
		/// </summary>
		private static string passwordString(string text)
		{
			if (Event.current.type != EventType.repaint &&
			    Event.current.type != EventType.MouseDown)
			{
				return text;
			}
			
			int lenght = text.Length;
			
			mBuilder.Length = 0;
			
			for(int i = 0 ; i < lenght ; i++)
			{
				mBuilder.Append("*");
			}
			
			return mBuilder.ToString();
		}
		
		private string DoPassword(Rect position, string text, GUIStyle style, bool focus)
		{
			string password = passwordString(text);
			
			
			mTemp.text = password;
			GUIContent content = mTemp;
			
			
			if (mId == -1)
			{
				mId = mMyHint;
			}
			
		

			// GUI.changed is saved and cleared so that afterwards it reflects only this control.
			// The saved flag is OR-ed back so outer code still sees earlier changes.
			bool wasChanged = GUI.changed;


			GUI.changed = false;
			bool d;

			
			GLRenderer.DoTextField (position, mId, content, false, -1, style, false, focus, out d, ref mLastChangedTextInput, ref mLastChangedTextDraw, mHasRtl);
	


			if (d && Focused != null)
			{
				Focused(this, EventArgs.Empty);
			}
			
			// The edited content is taken only when this control reported a change; otherwise the
			// incoming text is kept.
			text = GUI.changed ? content.text : text;
			
			GUI.changed |= wasChanged;

			return text;
		}
		
		
		private string TextField(Rect position, string text, GUIStyle style, bool focus)
		{
			mTemp.text = text;
			GUIContent content = mTemp;
			
			if (mId == -1)
			{
				mId = mMyHint;
			}
			
			// The cursor colour is a skin-wide setting, so each field writes its own colour just
			// before drawing.
			GUI.skin.settings.cursorColor = mCaretColor;
			bool d;
			GLRenderer.DoTextField (position, mId, content, false, -1, style, false, focus, out d, ref mLastChangedTextInput, ref mLastChangedTextDraw, mHasRtl);

			// The renderer's out flag d triggers the Focused event.
			if (d && Focused != null)
			{
				
				Focused(this, EventArgs.Empty);

			}

			return content.text;
		}
		
		/// <summary>
		/// Label mode uses the font's secondary colour and the field's own colour otherwise.
		/// OnLayout makes the same choice again because it replaces Style.
		/// </summary>
		public void ToogleLabel(bool isLabel)
		{
			mIsLabel = isLabel;
			if (mIsLabel)
			{
				Style.normal.textColor = mFontInfo.SecondaryColor;
			}
			else
			{
				Style.normal.textColor = mFontInfo.color;
			}
		}
		
		public override void Collapse (float x, float y)
		{
			// Offsets are taken before the base call moves Position, and mDraw is then shifted by
			// the same amount. Collapse(40, y) with Position.x at 10 moves mDraw.x by 30.
			float dx = x-Position.x;
			float dy = y-Position.y;
			
			base.Collapse (x, y);
			mDraw.x += dx;
			mDraw.y += dy;
		}
		
		public void SetFontInfo(GameFontInfo info)
		{
			mFontInfo = info;
			RequestLayout();
		}
		
		public bool Password {get;set;}
		
		public string EmptyText
		{
			get {return mEmptyText;}
			set 
			{
				mEmptyText = value;
				mEmptyTextLink = Game.ResourceManager.GetStringResource(mEmptyText);
			}
		}
		
		
		public bool Padding
		{
			get;
			set;
		}
		
		public bool Numeric { get;set;}
		
		/// <summary>
		/// Only sets a flag. The next OnGUI passes it to the renderer as the focus request and then
		/// clears it.
		/// </summary>
		public void Focus()
		{
			mFocusNext = true;
		}
		
		protected override void OnGUI ()
		{
			
			// Return drops keyboard focus and commits the edit, raising DoneEditing if the text
			// differs from the last commit.
			if (Event.current.isKey && Event.current.keyCode == KeyCode.Return)
			{
				GUIUtility.keyboardControl = 0;
				DoTextEdit();
			}
			
			if (mIsLabel == false)
			{
				if (HasError && mFieldBackError != null)
				{
					mFieldBackError.Draw(Position);
				}
				else if (mFieldBack != null)
				{
					mFieldBack.Draw(Position);
				}
			}
			
			if (mText == null || mText.Length == 0)
			{
				// The placeholder is hidden while this field holds keyboard control. mId stays -1
				// until the field is first drawn.
				if (mEmptyTextValue != null && GUIUtility.keyboardControl != mId)
				{
					GLRenderer.Label(mDraw, mEmptyTextValue, Style);
				}
			}
			
			GUI.SetNextControlName(innerName);
			
			// Kept so the numeric filter can restore the text from before this frame's edit.
			string prev = mText;
			
			if (mIsLabel)
			{
				GLRenderer.Label(mDraw, mText, Style);
			}
			else if (Password)
			{
				mText = DoPassword(mDraw, mText, Style, mFocusNext);
			}
			else
			{
				mText = TextField(mDraw, mText, Style, mFocusNext);
			}
			
			if (mFocusNext)
			{
				mFocusNext = false;
			}
			
			// After an optional leading currency sign is removed, any character other than a digit
			// or '.' reverts the whole edit. For example, the sign followed by "12.5" passes,
			// while "12a" reverts to the previous text.
			if (Numeric)
			{


				string remove = Text;
				if (remove.Trim().Length > 0 && remove.StartsWith(Game.Model.Connection.CurrencySign))
				{
					remove = remove.Substring(Game.Model.Connection.CurrencySign.Length);
				}
				
				foreach (char c in remove)
				{

					
					if (c != '.' && Char.IsDigit(c) == false)
					{
						mText = prev;
						break;
					}
				}
			}
			
			if(mNextFocus)
			{
				mNextFocus = false;
				return;
			}
			else if (mNextLooseFocus)
			{
				mNextLooseFocus = true;
			}
		}
		
		/// <summary>
		/// The placeholder link is refreshed and text changes are polled every update, before click
		/// handling.
		/// </summary>
		protected override void Update ()
		{
			base.Update ();
			
			if (mEmptyTextLink != null)
			{
				mEmptyTextLink.Update();
			}
			
			DoTextChanged();
			
			if (JustDown)
			{
				// A press inside the text area asks for focus on the next OnGUI. A press elsewhere
				// commits the edit immediately.
				if (mDraw.Contains(MousePosition))
				{
					mNextFocus = true;
				}
				else
				{
					mNextLooseFocus = true;
					DoTextEdit();
				}
			}
		}
		
		/// <summary>
		/// Raises TextChanged at most once per update, however many edits happened since the last
		/// poll, and recomputes the right-to-left flag from the new text.
		/// </summary>
		private void DoTextChanged()
		{
			if (mLastChangedText != mText)
			{
				mLastChangedText = mText;
				if (TextChanged != null)
				{
					TextChanged(this,EventArgs.Empty);
				}
				
				mHasRtl = RTL.HasRTLChars(mText);
			}
		}
		
		private void ForceTextChanged()
		{
			if (TextChanged != null)
			{
				TextChanged(this,EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// DoneEditing fires only when the text differs from the value at the last commit or the
		/// last Text assignment, so repeated commits without edits stay silent.
		/// </summary>
		private void DoTextEdit()
		{
			if (mLastText != mText)
			{
				mLastText = mText;
				if (DoneEditing != null)
				{
					DoneEditing(this, EventArgs.Empty);
				}
			}
		}
		
		public string BackgroundDrawableName {
			get {
				return mBackgroundDrawableName;
			}
			set {
				mBackgroundDrawableName = value;
				// OnLayout reloads this drawable as well, so the loading is repeated whenever the
				// layout runs.
				mFieldBack = Game.ResourceManager.GetHorizontalStrechDrawable(mBackgroundDrawableName,new Rect(),0.5f,false);
			}
		}
		
		public string ErrorBackgroundDrawableName
		{
			get { return mErrorBackgroundDrawableName;}
			set
			{
				mErrorBackgroundDrawableName = value;
				mFieldBackError = Game.ResourceManager.GetHorizontalStrechDrawable(mErrorBackgroundDrawableName,new Rect(),0.5f, false);
			}
		}
		
		public TextAnchor Alignment
		{
			get { return mAlignment;}
			set
			{
				mAlignment = value;
				// OnLayout replaces Style, so the stored alignment is applied again there.
				Style.alignment = mAlignment;
			}
		}
		
		public override void OnLayout (Rect newPosition)
		{
			base.OnLayout (newPosition);
			
			if (BackgroundDrawableName != null)
			{
				mFieldBack = Game.ResourceManager.GetHorizontalStrechDrawable(BackgroundDrawableName, new Rect(), 0.5f, false);
			}
			
			if (ErrorBackgroundDrawableName != null)
			{
				mFieldBackError = Game.ResourceManager.GetHorizontalStrechDrawable(mErrorBackgroundDrawableName, new Rect(), 0.5f, false);
			}
			
			// Style is replaced here, so colour, alignment, padding, border and clipping must all
			// be re-applied after this line.
			Style = Game.ResourceManager.GetLabelFont(mFontInfo.FontName, mFontInfo.Size);
			
			
			if (mIsLabel)
			{
				Style.normal.textColor = mFontInfo.SecondaryColor;
			}
			else
			{
				Style.normal.textColor = mFontInfo.color;
			}
			
			
			Style.normal.background = null;
			Style.active.background = null;
			Style.alignment = mAlignment;
			Style.padding = new RectOffset(0,0,0,0);
			
			Style.clipping = TextClipping.Clip;
			
			Style.border = new RectOffset(0,0,0,0);
			
			// The width is reduced by a scaled padding and the rectangle is centred on Position. A
			// 200x40 field at (100,50) with a padding of 20 gets a 180x40 text area at x 110,
			// leaving 10 on each side.
			int paddingSize = Game.ResourceManager.AdjustWidthDimention(20);
			
			mDraw = new Rect(paddingSize,0,Position.width - paddingSize,Position.height);
			mDraw.center = Position.center;
			
			mClip = mDraw;
			mClip.x = mClip.y = 0;
			
		}
		
		public override string GUIType {
			get {
				return "Field";
			}
		}
		
		/// <summary>
		/// Sets the background first, then the font; SetFontInfo requests a fresh layout.
		/// </summary>
		public void ApplyStyle(AppGUIStyle style)
		{
			BackgroundDrawableName = style.BackgroundDrawable;
			SetFontInfo(style.Font);
		}
	}
}
