/*
 * A container that places each child by looking up its UniqueName in a named layout configuration,
 * scaled into the panel's Position. Adding a child positions it at once and flags a relayout,
 * which the next OnGUI performs before drawing. Repaint and layout events reach children in
 * insertion order, so later children draw on top. Other events and Update run in reverse, so the
 * topmost child sees input first. When IsTabEndPoint is set, the panel builds a flat tab order of
 * nested fields and cycles focus with the Tab key; mDefaultEnter is pressed on Return or keypad
 * Enter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUILayoutPanel : GUIComponent, IGUIContainer,IGUIDefaultSizeable
	{
		protected GUIButton mDefaultEnter;

		/// <summary>
		/// Uses the layout name as the component name too.
		/// </summary>
		public GUILayoutPanel(PrivotiaApplicationBase game, string layoutName)
			: this(game, layoutName, layoutName)
		{
		}

		private List<GUIComponent> mChildren = new List<GUIComponent>();
		private GameLayoutConfiguration mLayoutConfiguration;
		private string mLayoutName;
		/// <summary>
		/// Set while a child's Parent is being changed; nested AddChild or RemoveChild calls on
		/// this panel during that time return false.
		/// </summary>
		private bool mSuspendChildren;
		private bool mLayoutRequired;

		public GUILayoutPanel(PrivotiaApplicationBase game, string name, string layoutName)
			: base(name, game)
		{
			mLayoutName = layoutName;
			mLayoutConfiguration = game.ResourceManager.GetLayoutByName(layoutName);
			XMirror = false;
		}

		  public override string GUIType
		  {
			get { return "LayoutPanel"; }
		}

		public List<GUIComponent> TabList { get; set; }

		public bool XMirror { get; set; }

		/// <summary>
		/// Only the name changes here; the new configuration is loaded by the requested OnLayout.
		/// </summary>
		protected void ChangeLayout(string newLayout)
		{
			mLayoutName = newLayout;
			RequestLayout();
		}

		public override bool ProccessEvent(EventType type)
		{
			return true;
		}


		public void NotifyChildrenAncestorChanged()
		{
			foreach(GUIComponent comp in mChildren)
			{
				comp.NotifyAncestorChanged(EventArgs.Empty);
			}
		}


		public void ReduceTo(Rect to)
		{
			mLayoutConfiguration = mLayoutConfiguration.ReduceTo(to);
		}


		public override void RefreshData ()
		{
			base.RefreshData ();
			foreach(GUIComponent comp in mChildren)
			{
				comp.RefreshData();
			}
		}

		public float OriginalWidth { get { return mLayoutConfiguration.OriginalConfiguration.PixelsX; } }

		public virtual int DefaultSizeX { get { return mLayoutConfiguration.OriginalConfiguration.PixelsX; } }

		public virtual int DefaultSizeY { get { return mLayoutConfiguration.OriginalConfiguration.PixelsY; } }



		/// <summary>
		/// The offset is taken before base.Collapse moves Position, and every child is shifted by
		/// the same amount.
		/// </summary>
		public override void Collapse(float x, float y)
		{
			float dX = -Position.x + x, dY = -Position.y + y;
			base.Collapse(x, y);
			foreach(GUIComponent comp in mChildren)
			{
				comp.Collapse(comp.Position.x + dX, comp.Position.y + dY);
			}
		}

		/// <summary>
		/// Index 0 is drawn first, so it sits underneath, and it receives input last.
		/// </summary>
		protected void BringToBottom(GUIComponent comp)
		{
			int index =  mChildren.IndexOf(comp);
			if(index != -1)
			{
				mChildren.RemoveAt(index);
				mChildren.Insert(0, comp);
			}
		}


		/// <summary>
		/// Returns true without any change if the component already has this panel as its parent.
		/// </summary>
		public virtual bool AddChild(GUIComponent comp)
		{
			if(mSuspendChildren)
				return false;
			if(comp.Parent == this)
				return true;
			
                  Rect pos = GetComponentPosition(comp);
			comp.Position = pos;
			mSuspendChildren = true;
			comp.Parent = this;
			mSuspendChildren = false;
			mChildren.Add(comp);
			mLayoutRequired = true;
			return true;
		}

		
		public bool RemoveChild(GUIComponent comp)
		{
			if(mSuspendChildren)
				return false;
			mSuspendChildren = true;
			comp.Parent = null;
			mSuspendChildren = false;
			mLayoutRequired = true;
			return mChildren.Remove(comp);
		}


		public bool ContainsChild(GUIComponent comp)
		{
			return mChildren.Contains(comp);
		}

		public GameLayoutConfiguration LayoutConfiguration
		{
			get
			{
				return mLayoutConfiguration;
			}
		}

		public IEnumerable<GUIComponent> Children
		{
			get 
			{
				foreach(GUIComponent comp in mChildren)
				{
					yield return comp;
				}
			}
		}
		
		public Rect GetComponentOriginalPosition(string name)
		{
			return mLayoutConfiguration.GetOriginalPosition(name);
		}

		public Rect GetComponentPosition(GUIComponent comp, Rect Within)
		{
			// The child is mirrored if either the panel or the child asks for it.
			return mLayoutConfiguration.GetComponentPosition(comp.UniqueName, Within, comp.OverrideMatcher, DefaultMatcher, XMirror || comp.MirrorInParent);
		}

		public Rect GetComponentPosition(GUIComponent comp)
		{
			return GetComponentPosition(comp, Position);
		}


		public IGameLayoutScreenMatcher DefaultMatcher { get; set; }


		public IGUIContainer GetParent ()
		{
			return Parent;
		}


		/// <summary>
		/// Reloads the configuration by name each time, so the name last set by ChangeLayout takes
		/// effect here.
		/// </summary>
		public override void OnLayout (Rect newPosition)
		{
			base.OnLayout (newPosition);
			mLayoutConfiguration = Game.ResourceManager.GetLayoutByName(mLayoutName);

			foreach(GUIComponent comp in mChildren)
			{
				Rect pos = GetComponentPosition(comp);
				comp.Position = pos;
			}
			mLayoutRequired = false;
			if(IsTabEndPoint)
			{
				TabList = BuildTabList(this);
			}
		}



		/// <summary>
		/// Children are visited in TabIndex order and a negative TabIndex leaves a child out.
		/// Nested containers add their own ordered lists in place, and every GUIField found gets
		/// OnTabFocused attached.
		/// </summary>
		private List<GUIComponent> BuildTabList(GUIComponent gui)
		{
			List<GUIComponent> tabList = new List<GUIComponent>();
			var children = ((IGUIContainer)gui).Children.OrderBy(GUIComponent => GUIComponent.TabIndex);
			foreach(GUIComponent child in children)
			{
				if(child.TabIndex > -1)
				{
					if(child is IGUIContainer)
                              {
                                    tabList.AddRange(BuildTabList(child));
                              }
                              else
                              {
                                    tabList.Add(child);
                                    if (child is GUIField)
                                    {
                                          (child as GUIField).Focused += OnTabFocused;
                                    }
                              }
				}
			}
			return tabList;
		}

		/// <summary>
		/// Keeps the tab position in step with a field that was focused some other way, so the next
		/// Tab moves on from it.
		/// </summary>
		private void OnTabFocused(object sender, EventArgs e)
		{
			int index = 0;
			foreach(GUIComponent comp in TabList)
			{
				if(sender == comp)
				{
					mTabPointer = index;
					break;
				}
				index++;
			}
		}

		  protected override void Update ()
		{
			base.Update();
			for(int i = mChildren.Count - 1; i >= 0; i--)
                        {
                              mChildren[i].DoUpdate();
                        }
		    if (IsTabEndPoint)
		    {
		        if (Input.GetKeyDown(KeyCode.Tab))
		        {

                        // Tab is handled only while the mouse is over this panel.
                        if(ScreenPosition.Contains(GUIComponent.MousePosition))
		            DoTab();

		        }
		    }
			if(mDefaultEnter != null)
			{
				if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
				{
					mDefaultEnter.DoPress();
				}
			}
		}

		int mTabPointer = 0;
		/// <summary>
		/// Walks forward with wrap-around, skipping entries that are not visible fields, and stops
		/// after one full circle without a match. Example: with three entries and the pointer at 2,
		/// the next candidate is 0.
		/// </summary>
		private void DoTab()
		{
			int prePointer = mTabPointer;
			mTabPointer ++;
			if(mTabPointer == TabList.Count) mTabPointer = 0;
			while(mTabPointer != prePointer)
			{
				GUIComponent component = TabList[mTabPointer];
				if(component.InheritedVisible && component is GUIField)
				{
					(component as GUIField).Focus();
					return;
				}
				mTabPointer ++;
				if(mTabPointer == TabList.Count) mTabPointer = 0;
			}
		}


		protected override void OnInheritedVisiblityChanged ()
		{
			base.OnInheritedVisiblityChanged ();
			foreach(var comp in mChildren)
			{
				comp.NotifiyInhertitedVisibilty(InheritedVisible);
			}
		}

		  	protected override void OnGUI ()
		{
			if(mLayoutRequired)
			{
				OnLayout(Position);
				mLayoutRequired = false;
			}

                  if (Event.current.type != EventType.Repaint && Event.current.type != EventType.Layout)
                  {
                        for (int i = mChildren.Count - 1; i >= 0; i--)
                        {
                              mChildren[i].DoGUI();
                        }
                  }
                  else
                  {
                        foreach (var comp in mChildren)
                        {
                              comp.DoGUI();
                        }
                  }
		}

        public bool IsTabEndPoint { get; set; }
	}
}
