/*
 * Collapsed state of the strategy widget: a single icon button, plus a MouseIn flag refreshed by
 * hit-testing every Update, which the container polls to decide when to open.
 */
using UnityEngine;


namespace AssemblyCSharp {
	public class GUICalculatorClosedLayout : GUILayoutPanel {
		
		public bool MouseIn { get; private set; }
		public GUIButton Button { get; private set; }
		
		public GUICalculatorClosedLayout (PrivotiaApplicationBase app, string layout) : base(app, layout) {
			AddChild(Button = new GUIButton(app, AppLayoutNames.Unity_Strategy_Icon, app.Resources.SpriteSheetCommon.Unity_Strategy_Icon.Name));			
		}

		protected override void Update() {
			base.Update ();
			MouseIn = Pick(MousePosition);
		}
	}
	
	
}
