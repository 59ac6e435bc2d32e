/*
 * Lays out a set of tab pages together with a layout panel that holds their tab buttons, where
 * clicking a button selects its tab. Update, OnGUI and RefreshData run the base tab handling first
 * and then the panel. The buttons are put into the panel and hooked up on the first OnLayout call,
 * not in the constructor.
 */
namespace AssemblyCSharp {
	using System;
	using System.Collections.Generic;
	
	public abstract class GUITabLayout : GUITabComponentBase, IGUIContainer {
		
		GUILayoutPanel mPanel;
		bool mButtonsConsumed = false;

		public bool IsTabEndPoint {
			get {
				return this.mTabEndPoint;
			}
			set {
				mTabEndPoint = value;
			}
		}
		
		
		
		
		
		bool mTabEndPoint = false;
		
		protected abstract GUIButton[] TabButtons { get; }
		
		
		public GUITabLayout (PrivotiaApplicationBase  app,string name ,string layoutName) : base(app,name)
		{
			mPanel= new GUILayoutPanel(app, layoutName);
		}


		protected override void Update() {
			base.Update();
			mPanel.DoUpdate();
		}
		
		
		
		/// <summary>
		/// Reports every event type as handled by this component.
		/// </summary>
		public override bool ProccessEvent (UnityEngine.EventType type)
		{
			return true;
		}
		
		/// <summary>
		/// The base draws the selected tab (its DoButtonGUI does nothing here), and then the panel
		/// draws the tab buttons over the same area.
		/// </summary>
		protected override void OnGUI ()
		{
			base.OnGUI ();
			
			mPanel.DoGUI();
		}
		
		public override void RefreshData ()
		{
			base.RefreshData ();
			
			mPanel.RefreshData();
		}
		
	
		
		public override  void OnLayout(UnityEngine.Rect newPosition) {
			base.OnLayout (newPosition);
			// The flag makes the buttons get added and their click handlers attached only once,
			// however many times layout runs.
			if(!mButtonsConsumed)
			{
				// We can't read most of these items in OnLayout inside constructor
				mButtonsConsumed = true;
				
				for (int i = 0; i < TabButtons.Length; ++i) {
					GUIButton button = TabButtons[i];
					
					// The copy is needed because a for loop variable is shared by every lambda;
					// without it, every button would select TabButtons.Length.
					int closure = i;
					mPanel.AddChild(button);
					button.OnClick += () => {this.Select(closure);};
					
				}
			}
			// The panel covers the whole component, while the tab pages get only the rect that
			// GetTabRect returned in the base.
			mPanel.Position = newPosition;
		}

		protected override void DoButtonGUI ()
		{
			// Do literally nothing 
			// It is bad coding style, but due to design calling delegate function inside overriden function
		}
		
		
		public IGUIContainer GetParent ()
		{
			return Parent;
			
		}
		
		/// <summary>
		/// Children can't be added or removed from outside; only the tabs and buttons given by the
		/// subclass count.
		/// </summary>
		public bool AddChild (GUIComponent comp)
		{
			// do not support 
			return false;
		}
		
		public bool RemoveChild (GUIComponent comp)
		{
			// do not support
			return false;
		}
		
		public bool ContainsChild (GUIComponent comp)
		{
			foreach (GUIComponent item in Tabs) {
				if (comp == item) {
					return true;
				}
			}
			foreach (GUIButton button in TabButtons) {
				if (comp == button) {
					return true;
				}
			}
			return false;
		}
		
		protected override void OnInheritedVisiblityChanged ()
		{
			base.OnInheritedVisiblityChanged ();
			
			mPanel.NotifiyInhertitedVisibilty(InheritedVisible);
		}
		
		public void NotifyChildrenAncestorChanged ()
		{
			foreach (GUIComponent item in Tabs) {
				item.NotifyAncestorChanged(EventArgs.Empty);
			}
			foreach (GUIButton button in TabButtons) {
				button.NotifyAncestorChanged(EventArgs.Empty);
			}
		}
		
		public IEnumerable<GUIComponent> Children {
			get {
				return mPanel.Children;
			}
		}
		
	}
}
