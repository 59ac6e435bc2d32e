using System.Text;

namespace AssemblyCSharp {
	public class GUITextSpan {
		public GameFontInfo FontInfo;
		public string Text;
		
		public GUITextSpan (GameFontInfo fontInfo, string text) {
			this.FontInfo = fontInfo;
			this.Text = text;
		}
		
		
		/// <summary>
		/// This is the capacity estimate for the wrapper with an 8-digit colour and a 4-digit size.
		/// Larger sizes just make the builder grow.
		/// </summary>
		private static int _RtfSize = "<color=#00000000><size=2223></size></color>".Length;
		
		
		/// <summary>
		/// Expects a channel in the range 0..1 and writes two hex digits. For example, 0.5 becomes
		/// 127 after truncation, giving nibbles 7 and 15.
		/// </summary>
		private void WriteHex(StringBuilder build , float value) {
			value *= 255;
			int num =  (int)value;
			int high = num >> 4;
			build.Append(GameCommon.GetHex(high) );
			int low = (num & 0x0F);
			build.Append(GameCommon.GetHex(low) );
		}
		
		public int GetRtfSize () {
			return Text.Length + _RtfSize;
		}
		
		/// <summary>
		/// Format the span string as &lt;color&gt; ....
		///
		/// Note Native Unity equvalent of FontStyle&lt;Bold, Italic ....
		/// not supported.
		/// 
		/// 
		/// 
		/// Make sure native language resource wrapper un-wraps it correctly 
		/// </summary>
		/// <returns>
		/// The rt.
		/// </returns>
		public string ToRtf (GameResourceManager res) {
			StringBuilder builder = new StringBuilder(GetRtfSize());
			WriteRtf(builder, res);
			return builder.ToString();
		}
		
		/// <summary>
		/// Writes the rt.
		/// </summary>
		/// <param name='builder'>
		/// Builder.
		/// </param>
		/// <param name='res'>
		/// Res.
		/// </param>
		public void WriteRtf (StringBuilder builder, GameResourceManager res) {
			int size = res.AdjustFontSize(FontInfo.Size);
			
			// The channel order r, g, b, a produces #RRGGBBAA.
			builder.Append("<color=#");
			WriteHex(builder, FontInfo.color.r);
			WriteHex(builder, FontInfo.color.g);
			WriteHex(builder, FontInfo.color.b);
			WriteHex(builder, FontInfo.color.a);
			builder.Append("><size=");
			builder.Append(size);
			builder.Append(">");
			// Text is appended unescaped, so any tags inside it are kept as tags.
			builder.Append(Text);
			builder.Append("</size></color>");
		}
	}
}
