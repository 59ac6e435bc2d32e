/*
 * Wraps one list panel inside a popup window and passes container operations, visibility changes,
 * drawing and updates on to it. The panel is created and parented in the constructor before the
 * subclass's AddChildren runs, so children added there go into the panel. The popup height is
 * derived from its width and the panel's default size.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// A pop up that holds a list panel, its height kept proportional to the panel's default size
	/// </summary>
	public abstract class GUITablePopupBase : GUIAbstractPopupWindow, IGUIContainer
	{
		private GUIListPanel mPanel;

		private bool mTabEndPoint;

		protected abstract void AddChildren();

		public GUITablePopupBase(PrivotiaApplicationBase app,string name, GUIPopupInfo info,bool top) : base(app,name,info,top)
		{
			mPanel = new GUIListPanel(app,"Fill");
			mPanel.Parent = this;
			AddChildren();
		}

		public bool IsTabEndPoint
		{
			get
			{
				return mTabEndPoint;
			}
			
			set
			{
				mTabEndPoint = value;
			}
		}
		
		public GUIListPanel ListPanel
		{
			get
			{
				return mPanel;
			}
		}
		
		public IGUIContainer GetParent()
		{
			return Parent;
		}
		
		protected override void OnInheritedVisiblityChanged()
		{
			base.OnInheritedVisiblityChanged();
			mPanel.NotifiyInhertitedVisibilty(InheritedVisible);
		}
		
		public bool AddChild (GUIComponent comp)
		{
			// Accepting the panel itself without forwarding keeps it from being added into its own
			// child list.
			if(comp == mPanel)
			{
				return true;
			}
			return mPanel.AddChild(comp);
		}
		
		public bool RemoveChild (GUIComponent comp)
		{
			return mPanel.RemoveChild(comp);
		}
		
		public bool ContainsChild (GUIComponent comp)
		{
			return mPanel.ContainsChild(comp);
		}
		
		public void NotifyChildrenAncestorChanged()
		{
			mPanel.NotifyChildrenAncestorChanged();
		}
		
		protected override Rect ProccessPosition (Rect position)
		{
			position = base.ProccessPosition (position);
			// Height comes from the width and the panel's default size; the result is re-centered
			// on the center of the processed position.
			float height = GameCommon.GetHeightProportionalStrech(position.width, new Rect(0,0,mPanel.DefaultWidth,mPanel.DefaultHeight));
			return new Rect(0,0,position.width,height){center = position.center};
		}
		
		public override void OnLayout (Rect newPosition)
		{
			base.OnLayout (newPosition);
			// A flat window draws the panel in the popup's own position; otherwise the panel is
			// drawn inside DoWindow, so it sits at the window's local origin with the window's
			// size.
			if(FlatWindow)
			{
				mPanel.Position = Position;
			}
			else
			{
				mPanel.Position = new Rect(0,0,newPosition.width,newPosition.height);
			}
		}
		
		protected override void OnGUI ()
		{
			base.OnGUI();
		}
		
		protected override void DoWindow (int id)
		{
			base.DoWindow(id);
			mPanel.DoGUI();
		}

		protected override void Update()
		{
			base.Update ();
			mPanel.DoUpdate();
		}
		
		public IEnumerable<GUIComponent> Children
		{
			get
			{
				return mPanel.Children;
			}
		}
		
		
	}
}
