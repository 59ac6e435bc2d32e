namespace AssemblyCSharp {
	// A class that handles multiple children, and two pages
	//  there might be two implementation, one for leftright or topbottom swipes,
	//  or one that acts like the privotia platform, android form page swipes.
	
	
	
	
	public abstract class GUITabComponentBase : GUIComponent {
		
		
		
		
		abstract protected UnityEngine.Rect GetTabRect(UnityEngine.Rect Position);

		
		int mCurrentTab = 0;
		
		

		UnityEngine.Rect mTabRect;
		
		// Below is a Pattern (Custom), its fun.
		// but in java, this doesn't exist, so we will not be able to be
		// copy that version of code without adding extra library
		abstract protected GUIComponent[] Tabs { get; }
		abstract protected void DoButtonGUI();
		
		
		public GUITabComponentBase (PrivotiaApplicationBase game, string name) : base(name, game) {
			
		}



		/// <summary>
		/// The index is not checked here. OnGUI simply draws no tab for values outside the Tabs
		/// range.
		/// </summary>
		public virtual void Select(int index) {
			mCurrentTab = index;
		}
		
		
		
		/// <summary>
		/// The buttons are always drawn first, then only the selected tab. An index such as -1
		/// leaves just the buttons.
		/// </summary>
		protected override void OnGUI ()
		{
			DoButtonGUI();
			if (mCurrentTab >= 0 && mCurrentTab < Tabs.Length) {
				Tabs[mCurrentTab].DoGUI();
				
			}
		}
		


		/// <summary>
		/// Every tab is updated, not only the visible one.
		/// </summary>
		protected override void Update ()
		{
			base.Update ();
			foreach (GUIComponent item in Tabs) {
				item.DoUpdate();
				
			}
		}
		



		public override void OnLayout (UnityEngine.Rect newPosition)
		{
			base.OnLayout (newPosition);
			
			// All tabs share the single rect returned by GetTabRect.
			mTabRect = GetTabRect(newPosition);

			foreach (GUIComponent item in Tabs) {
				
				item.Position = mTabRect;
			}
		}
		
		
		
		public override string GUIType {
			get {
				return "TabArea";
			}
		}
		
		
	}
}
