using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp {
	/// <summary>
	/// This is a greatly simplified version of Android sannable.
	/// Some of the imaginable SpanTypes might not fit our target
	/// Although there might be better methods, this class is along with its usage from PrivoTia UI code
	/// </summary>
	public class GUISpannableLabel :GUIComponent {
		
		List<ISpanableItem> mItems = new List<ISpanableItem>();
		List<Rect> mItemRects = new List<Rect>();

		public GUISpannableLabel(PrivotiaApplicationBase app, string name) : base(name, app) {
		}



		/// <summary>
		/// The distance between two objects
		/// </summary>
		public float Gap {get; set; }
		
		public TextAnchor Align { get;set; }


		/// <summary>
		/// Only text items can return a link, so each text link is updated every frame.
		/// </summary>
		protected override void Update() {
			base.Update ();
			foreach(ISpanableItem item in mItems) {
				if ( item is TextSpannableItem ) {
					if ( item.GetLink() != null ) {
						item.GetLink().Update();
						
					}
				}
				
			}

		}
		
	

		protected override void OnGUI ()
		{
			// Only repaint events measure and draw. Layout and input events return early, so the
			// item rects are rebuilt once per repaint.
			if ( Event.current.type != EventType.repaint) {
				return ;
			}
			// at this stage I need to find the size of this object
			
			float width = 0;
			bool first = true;

			// stores the rects after messurement step
			mItemRects.Clear();
			// The total width is the sum of the item widths plus one Gap between each pair. For
			// example, widths 20 and 30 with Gap 4 give 54.
			foreach(ISpanableItem item in mItems) {
				if ( !first ) {
					// add gap between each two items
					width += Gap;
				} else {
					first = false;
				}
				
				Rect pos = item.Messure(Position);

				mItemRects.Add(pos);
				width += pos.width;
				
			}
		
			// Left anchors and any other value keep x at Position.x. For example, a width of 100
			// with content 54 shifts right-aligned items by 46 and centred items by 23. Content
			// wider than the label gives a negative shift.
			float x = Position.x;
			// calculate the x
			if ( Align == TextAnchor.LowerRight || Align == TextAnchor.MiddleRight || Align == TextAnchor.UpperRight) {
				x += this.Position.width -width;
			} else if ( Align == TextAnchor.LowerCenter|| Align == TextAnchor.MiddleCenter || Align == TextAnchor.UpperCenter ) {
				x += (Position.width-width) * 0.5f;
			}
			// Draw
			for (int i = 0; i < mItems.Count; ++i ) {
				// Get the item
				Rect rect = mItemRects[i];

				// Each item keeps its measured width but takes the label's y and full height.
				rect.x = x;
				// Don't change the size
				// Move first to the correct local position
				rect.y = Position.y;
				
				rect.height = Position.height;
				
				ISpanableItem item = mItems[i];
				item.Draw(rect);
				
				
				// Move to the next position
				x += rect.width + Gap;
			}

		}
		
		
		

		/// <summary>
		/// Non-text items fall back to the plain Set, so _params is ignored for them.
		/// </summary>
		public void SetItemValue(int index, string value, params object[] _params) {
			TextSpannableItem textItem = mItems[index] as TextSpannableItem;
			if ( textItem != null ) {
				textItem.Set(value, Game, _params);
			} else {
				SetItemValue(index, value);
			}
		}
		
		public void SetItemValue(int index, string value) {
			mItems[index].Set(value, Game);
			
		}
		
		public void SetItemAnchor(int index, TextAnchor anchor) {
			
			
		}
	
		public void ClearSpans() {
			mItems.Clear();
			
		}
		public void AddImageSpan(string drawableName) {
			ImageSpannableItem item = new ImageSpannableItem();
			item.OnLayout(Game);
			item.Set(drawableName, Game);
			
			mItems.Add (item);
		}
		
		
		
		

		public void AddStringSpan(string value, GameFontInfo info, params object[] _params) {
			//  maybe we can cache this object by font?
			TextSpannableItem item = new TextSpannableItem(info);
			// OnLayout runs before Set so the font style exists when the link assignment triggers
			// LinkChanged and the text gets measured.
			item.OnLayout(Game);
			item.Set(value, Game, _params);
			mItems.Add (item);
		}
		
		public void AddStringSpan (string value, GameFontInfo info) {
			TextSpannableItem item = new TextSpannableItem(info);
			item.OnLayout(Game);
			item.Set(value, Game);
			mItems.Add (item);
		}
		
		public override void OnLayout (Rect newPosition)
		{
			base.OnLayout (newPosition);
			
			// Messure 
			int size = mItems.Count;
			for (int i = 0; i < size; ++i ) {
				ISpanableItem item = mItems[i];
				// Recalculate messurments first
				if ( item != null )
				{
					item.OnLayout(Game);
				}
			}
		}
		
		
		

		public override string GUIType {
			get {
				return "spannable";
			}
		}
		
		class ImageSpannableItem : ISpanableItem {

			string drawableName = null;
			IGameDrawable drawable = null;

			public ImageSpannableItem ()
			{
				
				
			}

			public void Set (string value, PrivotiaApplicationBase app)
			{
				drawableName = value;
				if ( drawableName != null )
					drawable = app.ResourceManager.GetDrawable(drawableName, new Rect());
			}

			public void OnLayout(PrivotiaApplicationBase app) {
			}

			public IGameLanguageResourceLink GetLink ()
			{
				return null;
			}


			public void Draw (Rect rect)
			{
				if ( drawableName != null )
				drawable.Draw(rect);
			}

			public Rect Messure(Rect parent) {
				// A dirty fix to the drawable being null
				if ( drawable != null ) {
					if ( drawable.Width == 1 ) {
						// Color representation assuming width was 1
						return new Rect(0,0,1,1);
					}
					
					float messuredWidth = GameCommon.GetWidthProportionalStrech(parent.height, drawable);
					return new Rect(0,0,messuredWidth,parent.height);
				} else {
					// A missing drawable measures as an empty rect, but OnGUI still adds Gap on
					// either side of it.
					return new Rect();
				}
			}

		}
		
		
		// This could be a completely separate class if it grew larger)
		class TextSpannableItem : ISpanableItem {
			Rect Messurement = new Rect();

			GameFontInfo font;
			
			/// <summary>
			/// The Text string to be drawn.
			/// </summary>
			string text = string.Empty;
			
			/// <summary>
			/// The font StyleManger
			/// </summary>
			GUIStyle mFontStyle = null;
			
			
			
			public TextSpannableItem(GameFontInfo f) {
				font = f;
				
			}
			IGameLanguageResourceLink __mLink = null;

			IGameLanguageResourceLink mLink {
				get { return __mLink; }
				
				// The handler is removed from the old link first, so a replaced link no longer
				// rewrites this item's text. A new link is applied at once, so the text is filled
				// in on assignment.
				set {
					if (__mLink != null) {
						// Remove this items Callback first.
						__mLink.Changed -= LinkChanged;
					}
					
					__mLink = value;
					
					if (__mLink != null) {
						// add new callback
						__mLink.Changed += LinkChanged;
						
						// run it directly to get new data.
						LinkChanged();
					}
				}
			}
			
			void LinkChanged() {

				
				
				this.text = mLink.Data;
				if (this.text == null) {
					// oh well, we don't really have data?.... and just pretend its an empty string.
					this.text = string.Empty;
				}
				// A placeholder index beyond the length of mParams makes string.Format throw.
				if (mParams != null ) {
					this.text = string.Format(this.text, mParams);
					
				}
				
				// The RTL parse uses the current Messurement and mFontStyle. These may still hold
				// the previous text's size, or be null before OnLayout.
				if ( RTL.HasRTLChars(text) ) {
					text = RTL.Parse(text, Messurement, mFontStyle);
				}
				
				// We have some changes
				// Calculate the size
				Messure();
			}
			
			
			
			public IGameLanguageResourceLink GetLink() {
				return mLink;
			}



			// For parametrized strings
			object[] mParams = null;


			/// <summary>
			/// mParams is stored before the link is assigned, because the assignment runs
			/// LinkChanged, which formats with it.
			/// </summary>
			public void Set (string value, PrivotiaApplicationBase app, object[] _params)
			{
				mParams = _params;
				Set (value, app);
			}




			public void Set (string value, PrivotiaApplicationBase app)
			{
				mLink = app.ResourceManager.GetStringResource(value);
			}
		
			private void Messure() {
				// Do this only if we already have a font instance.
				// It might be late at this stage.
				if (text != null && mFontStyle != null) {
					// Before OnLayout supplies mFontStyle, the size stays at its old value, so
					// text set earlier is measured only once OnLayout runs.
					Vector2 cal = mFontStyle.CalcSize(new GUIContent(text));
					
					Messurement = new Rect(0,0,cal.x, cal.y);
				}
				
			}


			

			/// <summary>
			/// Called when the there is a visual change.<br/>
			/// For example, when a text is replaced font,position, or any attribute of this thing
			/// </summary>
			public void OnLayout(PrivotiaApplicationBase app)
			{
				// The returned style is changed in place. Turning off wordWrap keeps the measured
				// size to a single line.
				mFontStyle = app.ResourceManager.GetLabelFont( font.FontName, font.Size);
				mFontStyle.wordWrap = false;
				mFontStyle.alignment = TextAnchor.MiddleLeft;
				mFontStyle.normal.textColor = font.color;
				Messure ();
			}

			public void Draw(Rect rect) {
				// The label font is not provided as a game font.
				GLRenderer.Label(rect, text, mFontStyle);
				
			}
			
			/// <summary>
			/// The parent rect is ignored, and the cached size from the last Messure call is
			/// returned.
			/// </summary>
			public Rect Messure(Rect parent) {
				return Messurement;
			}
		}
		
		interface ISpanableItem {
			
			// This might be wrong here, might be  unwanted dependancy, but I don't think there is a way to keep it any other way
			void Set (string value, PrivotiaApplicationBase app);
			
			void OnLayout(PrivotiaApplicationBase app);
			
			void Draw(Rect rect);
			
			// For selecting a value
			IGameLanguageResourceLink GetLink();
			
			Rect Messure(Rect parent);
		}
	}
}
