/*
 * A window that holds a single inner GUILayoutPanel built from the same layout name. It forwards
 * child management, visibility, updates and drawing to that panel. On layout the panel takes the
 * window's new rectangle, and it is drawn inside the window callback.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUILayoutWindow : GUIWindow, IGUIContainer
	{
		private bool mTabEndPoint;

		public GUILayoutWindow(PrivotiaApplicationBase game, string layoutName)
			: base(game, layoutName)
		{
			mPanel = new GUILayoutPanel(game, layoutName);
			mPanel.Parent = this;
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

		private GUILayoutPanel mPanel;

		public override string GUIType
		{
			get { return "LayoutWindow"; }
		}

		public IGUIContainer GetParent()
		{
			return Parent;
		}


		public bool AddChild(GUIComponent comp)
		{
			// The inner panel is never put on its own child list.
			if(comp == mPanel)
				return true;
			return mPanel.AddChild(comp);
		}

		public bool RemoveChild(GUIComponent comp)
		{
			return mPanel.RemoveChild(comp);
		}


		public bool ContainsChild(GUIComponent comp)
		{
			return mPanel.ContainsChild(comp);
		}

		protected override void OnInheritedVisiblityChanged()
		{
			base.OnInheritedVisiblityChanged();

			mPanel.NotifiyInhertitedVisibilty(InheritedVisible);
		}


		public void NotifyChildrenAncestorChanged()
		{
			mPanel.NotifyChildrenAncestorChanged();
		}


		protected override void DoWindow(int id)
		{
			mPanel.DoGUI();
		}

		public override void OnLayout(UnityEngine.Rect newPosition)
		{
			base.OnLayout(newPosition);
			// The panel gets the same rectangle after the base layout has run.
			mPanel.Position = newPosition;
		}

		protected override void Update()
		{
			base.Update();
			mPanel.DoUpdate();
		}


		public IEnumerable<GUIComponent> Children
		{
			get { return mPanel.Children; }
		}
	}
}
