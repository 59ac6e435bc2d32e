namespace AssemblyCSharp {
	
	/// <summary>
	/// A one way object that has no function, but to encapsolate values
	/// to be used when calling onLayoutGUIStyle
	/// </summary>
	public class AppGUIStyle {
		/// <summary>
		/// Initializes a new instance of the <see cref="AssemblyCSharp.AppGUIStyle"/> class.
		/// </summary>
		/// <param name='drawable'>
		/// The drawable image for the foreaground
		/// </param>
		/// <param name='backgroundDrawable'>
		/// The drawable image for the background
		/// </param>
		/// <param name='font'>
		/// The font.
		/// </param>
		public AppGUIStyle(string drawable, string backgroundDrawable, GameFontInfo font) {
			// All three values are set only here, since the setters are private, so a style never
			// changes after construction. Null or empty names are stored as given, without any
			// check.
			this.BackgroundDrawable = backgroundDrawable;
			this.Drawable = drawable;
			this.Font = font;
		}
		
		/// <summary>
		/// Gets the background drawable.
		/// </summary>
		/// <value>
		/// The background drawable.
		/// </value>
		public string BackgroundDrawable {
			get; private set;
		}
		
		/// <summary>
		/// The drawable image for the foreground.
		/// </summary>
		public string Drawable {
			get; private set;
		}
		
		/// <summary>
		/// Gets the font.
		/// </summary>
		/// <value>
		/// The font.
		/// </value>
		public GameFontInfo Font { get; private set; }
		
	}
}
