/*
 * Abstract container that keeps its child components in a fixed number of indexed slots and lets a
 * subclass divide its area between them with a draggable handle. On layout it looks up each
 * occupied slot's rect in a named layout configuration. It then passes the whole array to
 * CalculateRects, with null for each empty slot. Each Update turns mouse presses inside the handle
 * rect into grab, move and release callbacks, then updates the children. Drawing, data refresh,
 * visibility changes and ancestor notices are forwarded to every non-null child in slot order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace AssemblyCSharp
{
	public abstract class GUISplitPanel : GUIComponent, IGUIContainer
	{
		string mLayout;
		/// <summary>
		/// Count of occupied slots. The add and remove methods keep it in step with the non-null
		/// entries of mComponents.
		/// </summary>
		int mTotal;
		GUIComponent[] mComponents;
		/// <summary>
		/// Layout rect for each slot from the last OnLayout; null marks an empty slot.
		/// </summary>
		Rect?[] mOriginals;
		Rect[] mModifiedRects;
		Rect mHandle;
		/// <summary>
		/// Set by a press inside mHandle and cleared by the next release; while it is set, every
		/// Update reports a move.
		/// </summary>
		bool mGrabed;
		/// <summary>
		/// Position of the grabbing press, passed unchanged to every move and release callback so a
		/// subclass can measure the drag from it.
		/// </summary>
		Vector2 mStart;
		bool mTabEndPoint;
		
		
		/// <summary>
		/// Number of slots. The base constructor reads it before a subclass constructor body runs,
		/// so it must not depend on fields set in that body.
		/// </summary>
		protected abstract int Capacity {
			get;
		}
		
		public GUISplitPanel(PrivotiaApplicationBase app, string name, string layout) : base(name,app)
		{
			mComponents = new GUIComponent[Capacity];
			mModifiedRects = new Rect[Capacity];
			mOriginals = new Rect?[Capacity];
			mLayout = layout;
		}
		
		public bool IsTabEndPoint {
			get {
				return mTabEndPoint;
			}
			set {
				mTabEndPoint = value;
			}
		}
		
		/// <summary>
		/// Reports every event type as handled.
		/// </summary>
		public override bool ProccessEvent (EventType type)
		{
			return true;
		}
		
		public IGUIContainer GetParent ()
		{
			return Parent;
		}
			
		protected abstract void OnGrabHandle(Vector2 position);
		protected abstract void OnMoveHandle(Vector2 start, Vector2 current);
		protected abstract void OnReleaseHandle(Vector2 start, Vector2 current);
		protected abstract void CalculateRects(Rect?[] originals);
		
		/// <summary>
		/// Sets the area that must be pressed to start a drag. Until this is called it is a
		/// zero-size rect, so Contains fails and no drag can start.
		/// </summary>
		public void SetHandleRect(Rect handle)
		{
			mHandle = handle;
		}
		
		protected Rect GetComponentPosition(GameLayoutConfiguration conf, GUIComponent comp)
		{
			return conf.GetComponentPosition(comp.UniqueName, Position,comp.OverrideMatcher, null);
		}
		
		public void SetModifiedRect(int index, Rect rect)
		{
			mModifiedRects[index] = rect;
		}
		
		protected override void OnGUI ()
		{
			for (int i =0; i < mComponents.Length; i++) {
				if (mComponents[i] != null) {
					mComponents[i].DoGUI();
				}
			}
		}
		
		protected override void Update ()
		{
			base.Update ();
			
			// A press outside the handle is ignored. While grabbed, a frame with JustUp ends the
			// drag, and any other frame counts as a move.
			if (JustDown) {
				if (mHandle.Contains(MousePosition)) {
					mGrabed = true;
					mStart = MousePosition;
					OnGrabHandle(mStart);
				}
			}
			else {
				if (mGrabed) {
					if (JustUp) {
						mGrabed = false;
						OnReleaseHandle(mStart, MousePosition);
					}
					else {
						OnMoveHandle(mStart, MousePosition);
					}
				}
			}
			
			for (int i =0; i < mComponents.Length; i++) {
				if (mComponents[i] != null) {
					mComponents[i].DoUpdate();
				}
			}
		}
		
		public override void RefreshData ()
		{
			base.RefreshData ();
			for (int i =0; i < mComponents.Length; i++) {
				if (mComponents[i] != null) {
					mComponents[i].RefreshData();
				}
			}
		}
		
		
		#region implemented abstract members of AssemblyCSharp.GUIComponent

		public override void OnLayout (Rect newPosition)
		{
			base.OnLayout (newPosition);
			
			// Slot rects come from the layout named at construction, measured against this panel's
			// Position and each child's override matcher.
			var conf = Game.ResourceManager.GetLayoutByName (mLayout);
			
			for (int i =0; i < mComponents.Length; i++) {
				if (mComponents[i] != null) {
					mOriginals[i] = GetComponentPosition(conf, mComponents[i]);
				}
				else {
					mOriginals[i] = null;
				}
			}
			
			CalculateRects(mOriginals);
		}
		
		/// <summary>
		/// Puts comp in the given slot. It fails and leaves the panel unchanged when every slot is
		/// taken or that slot is already occupied.
		/// </summary>
		public bool AddChild (int index, GUIComponent comp)
		{
			if (mTotal >= mComponents.Length) {
				return false;
			}
			
			if (mComponents[index] != null) {
				return false;
			}
			
			mComponents[index] = comp;
			mTotal ++;
			return true;
		}
		
		public bool RemoveChild (int index)
		{
			if (mComponents[index] == null) {
				return false;
			}
			
			mComponents[index] = null;
			mTotal --;
			
			return true;
		}
		
		/// <summary>
		/// Puts comp in the lowest empty slot; for example, if slot 0 is taken and slot 1 is free,
		/// comp goes to slot 1.
		/// </summary>
		public bool AddChild (GUIComponent comp)
		{
			if (mTotal >= mComponents.Length) {
				return false;
			}
			
			for	(int i = 0; i < mComponents.Length; i++) {
				if (mComponents[i] == null) {
					mComponents[i] = comp;
					mTotal ++;
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Clears only the first slot that holds comp, compared by reference.
		/// </summary>
		public bool RemoveChild (GUIComponent comp)
		{
			for	(int i = 0; i < mComponents.Length; i++) {
				if (mComponents[i] == comp) {
					mComponents[i] = null;
					mTotal --;
					return true;
				}
			}
			return false;
		}
		
		public bool ContainsChild (GUIComponent comp)
		{
			for	(int i = 0; i < mComponents.Length; i++) {
				if (mComponents[i] == comp) {
					return true;
				}
			}
			
			return false;
		}
		#endregion

		#region implemented abstract members of AssemblyCSharp.GUIComponent
		protected override void OnInheritedVisiblityChanged ()
		{
			base.OnInheritedVisiblityChanged ();
			
			foreach (var comp in mComponents) {
				if (comp != null) {
					comp.NotifiyInhertitedVisibilty(InheritedVisible);
				}
			}
		}
		#endregion
		
		#region IGUIContainer implementation
		/// <summary>
		/// Yields the raw slot array, so callers also see null entries for empty slots.
		/// </summary>
		public IEnumerable<GUIComponent> Children {
			get {
				return mComponents;
			}
		}
		#endregion
		
		
		#region IGUIContainer implementation
		public void NotifyChildrenAncestorChanged ()
		{
			for (int i =0; i < mComponents.Length; i++) {
				if (mComponents[i] != null) {
					mComponents[i].NotifyAncestorChanged(EventArgs.Empty);
				}
			}
		}
		#endregion
		
	}
}
