using System;
using UnityEngine;

namespace AssemblyCSharp
{
	// Token: 0x020003DB RID: 987
	public abstract class GUIComponent
	{
		// Token: 0x06002A17 RID: 10775 RVA: 0x0000D32A File Offset: 0x0000B52A
		public GUIComponent(string uniqueName, PrivotiaApplicationBase game)
		{
			// Plain components start with TabIndex -1; any IGUIContainer starts at 0 instead.
			TabIndex = -1;
			mGame = game;
			mUniqueName = uniqueName;
			if (this is IGUIContainer)
			{
				TabIndex = 0;
			}
		}

		// Token: 0x14000081 RID: 129
		// (add) Token: 0x06002A18 RID: 10776 RVA: 0x000F3A54 File Offset: 0x000F1C54
		// (remove) Token: 0x06002A19 RID: 10777 RVA: 0x000F3A8C File Offset: 0x000F1C8C
		public static event Action<GUIComponent> OnComponentCreated;

		public event Action OnVisibleChanged;

		protected event EventHandler ParentChanged;

		protected event EventHandler AncestorChanged;

		public abstract string GUIType { get; }

		public int TabIndex { get; set; }

		public GUIPopupInfo PopupInfo { get; private set; }

		protected static Vector2 MousePosition { get; private set; }

		public IGameLayoutScreenMatcher OverrideMatcher
		{
			get
			{
				return mOverrideMatcher;
			}
			set
			{
				mOverrideMatcher = value;
			}
		}

		public object Tag { get; set; }

		public Rect? QuickClip { get; set; }

		public IGUIContainer Parent
		{
			get
			{
				return mParent;
			}
			set
			{
				// Re-entry guard. RemoveChild and AddChild on the parent may assign Parent again,
				// and those nested calls return here instead of recursing.
				if (mSuspendParent)
				{
					return;
				}
				if (mParent != value)
				{
					// While the old parent runs RemoveChild, mParent still holds the old parent.
					mSuspendParent = true;
					if (mParent != null)
					{
						mParent.RemoveChild(this);
					}
					// The old parent's visibility no longer applies. The new parent's value is
					// copied only after AddChild below.
					mParentVisiblity = true;
					mSuspendParent = false;
					mParent = value;
					// The popup container is looked up from mParent, so it can only be resolved
					// after mParent has changed.
					ResolvePopupController();
					if (this is IGUIContainer)
					{
						((IGUIContainer)this).NotifyChildrenAncestorChanged();
					}
					if (ParentChanged != null)
					{
						ParentChanged(this, EventArgs.Empty);
					}
					mSuspendParent = true;
					if (mParent != null)
					{
						mParent.AddChild(this);
						var parentComponent = mParent as GUIComponent;
						if (parentComponent != null)
						{
							// Only a parent that is a GUIComponent passes its visibility down. Any
							// other container leaves mParentVisiblity at true.
							mParentVisiblity = parentComponent.InheritedVisible;
						}
					}
					mSuspendParent = false;
					UpadteInheritedVisiblity();
				}
			}
		}

		public bool FilterData { get; set; }

		public float Rotation
		{
			get
			{
				return mRotation;
			}
			set
			{
				mRotation = value;
				// Clearing mSimple switches drawing to the full path. It is never set back to
				// true.
				mSimple = false;
			}
		}

		public GUIPopupController PopupController
		{
			get
			{
				if (mPopupContainer == null)
				{
					return null;
				}
				return mPopupContainer.Controller;
			}
		}

		public bool MakePopup(GUIPopupInfo info)
		{
			return MakePopup(info, false);
		}

		/// <summary>
		/// Hides the component before registering it. If no container is found yet, it returns
		/// false, and the lookup is retried when the parent or an ancestor changes.
		/// </summary>
		public bool MakePopup(GUIPopupInfo info, bool shade)
		{
			mPopupShade = shade;
			Visible = false;
			PopupInfo = info;
			return ResolvePopupController();
		}

		/// <summary>
		/// Returns false when there is no popup info or no container with a controller. The
		/// component is first removed from its previous controller, so it is never registered with
		/// two.
		/// </summary>
		private bool ResolvePopupController()
		{
			if (PopupInfo == null)
			{
				return false;
			}
			if (mPopupContainer != null)
			{
				mPopupContainer.Controller.Remove(this);
			}
			GUIWindow window;
			var container = FindPopupContainer(out window);
			if (container == null || container.Controller == null || PopupInfo == null)
			{
				return false;
			}
			mPopupContainer = container;
			// Once registered as a popup, normal updates stop and the screen position is no longer
			// refreshed on the full draw path. DoGUI then only refreshes ScreenPosition.
			mSuppressUpdates = true;
			mScreenSuprressed = true;
			var inWindow = false;
			if (window != null)
			{
				inWindow = true;
			}
			mPopupContainer.Controller.Add(this, PopupInfo, window, inWindow, true, mPopupShade);
			return true;
		}

		/// <summary>
		/// Walks up from mParent to the first IPopupContainer. Each GUIWindow passed overwrites
		/// window, so it ends up as the window nearest that container, or null if there is none.
		/// </summary>
		protected virtual IPopupContainer FindPopupContainer(out GUIWindow window)
		{
			window = null;
			for (var container = mParent; container != null; container = container.GetParent())
			{
				if (container is IPopupContainer)
				{
					return (IPopupContainer)container;
				}
				if (container is GUIWindow)
				{
					window = (GUIWindow)container;
				}
			}
			return null;
		}

		public Matrix4x4 Transform
		{
			get
			{
				return mTransfrom;
			}
			set
			{
				mTransfrom = value;
				// The identity flag is cached so that drawing can skip the matrix push.
				mIsTransformIdentity = mTransfrom.isIdentity;
				mSimple = false;
			}
		}

		public PrivotiaApplicationBase Game
		{
			get
			{
				return mGame;
			}
		}

		public Rect? AnimationStartRect
		{
			get
			{
				if (mAnimation != null && mAnimation.IsPlaying)
				{
					return mAnimationStartPosition;
				}
				return null;
			}
		}

		private void OnPopAnimationEnd(object sender, EventArgs args)
		{
			if (mPopState == PopState.Popping)
			{
				mPopState = PopState.Poped;
			}
			else if (mPopState == PopState.PoppingBack)
			{
				mPopState = PopState.Unpoped;
			}
		}

		public bool IsPopping
		{
			get
			{
				return mPopState == PopState.PoppingBack || mPopState == PopState.Popping;
			}
		}

		public bool IsPopped
		{
			get
			{
				return mPopState == PopState.Poped;
			}
		}

		public void Pop()
		{
			Pop(0f);
		}

		public virtual void Pop(float delay)
		{
			// A delay of -1 cancels any pending delayed pop-back.
			mPopBackDelay = -1f;
			var controller = PopupController;
			if (controller != null)
			{
				controller.Display(this, delay);
			}
		}

		public virtual void PopBack(float delay)
		{
			// This only records the delay. DoUpdate counts it down and then calls PopBack().
			mPopBackDelay = delay;
		}

		public void PopBack()
		{
			mPopBackDelay = 0f;
			var controller = PopupController;
			if (controller != null)
			{
				controller.CloseCurrent(this);
			}
		}

		public virtual void AnimatePopBack(GUIComponentAnimation animation)
		{
			// Only valid from Poped or Popping. Other states ignore the request.
			if (mPopState == PopState.Poped || mPopState == PopState.Popping)
			{
				mPopState = PopState.PoppingBack;
				// The state leaves PoppingBack only when this animation raises OnStop.
				animation.OnStop += OnPopAnimationEnd;
				StartAnimation(animation, true);
				IsPopupControllerShown = false;
			}
		}

		public virtual void AnimatePop(GUIComponentAnimation animation)
		{
			if (mPopState == PopState.Unpoped || mPopState == PopState.PoppingBack)
			{
				mPopState = PopState.Popping;
				animation.OnStop += OnPopAnimationEnd;
				StartAnimation(animation, true);
				IsPopupControllerShown = true;
			}
		}

		public Color Tint
		{
			get
			{
				return mColor;
			}
			set
			{
				mColor = value;
				mSimple = false;
			}
		}

		public float Alpha
		{
			get
			{
				return mColor.a;
			}
			set
			{
				mColor.a = value;
				mSimple = false;
			}
		}

		public void Destroy()
		{
		}

		public bool Pick(Vector2 position)
		{
			return mPosition.Contains(position);
		}

		// Token: 0x06002A1A RID: 10778 RVA: 0x0000D364 File Offset: 0x0000B564
		~GUIComponent()
		{
			Destroy();
		}

		public string UniqueName
		{
			get
			{
				return mUniqueName;
			}
		}

		public void SetUniqeName(string name)
		{
			mUniqueName = name;
		}

		public Rect Position
		{
			get
			{
				return mPosition;
			}
			set
			{
				// Setting Position from inside its own OnLayout throws LayoutLoopException.
				if (mIsOnLayout)
				{
					throw new LayoutLoopException();
				}
				mIsOnLayout = true;
				var position = ProccessPosition(value);
				mPosition = position;
				// mUncollapsed keeps the last laid-out rect. Collapse writes mPosition directly
				// and does not touch it.
				mUncollapsed = mPosition;
				OnLayout(position);
				mIsOnLayout = false;
			}
		}

		/// <summary>
		/// Moves the component without running layout, ProccessPosition or OnLayout.
		/// </summary>
		public virtual void Collapse(float x, float y)
		{
			var position = Position;
			position.x = x;
			position.y = y;
			mPosition = position;
		}

		public void RequestLayout()
		{
			if (mIsOnLayout)
			{
				throw new LayoutLoopException();
			}
			mIsOnLayout = true;
			OnLayout(mPosition);
			mIsOnLayout = false;
		}

		public void ClearAnimation()
		{
			if (mAnimation != null)
			{
				if (mAnimation.IsPlaying)
				{
					mAnimation.Stop(this);
				}
				mAnimation.OnStop -= OnAnimationStop;
			}
			mAnimation = null;
		}

		public void StartAnimation(GUIComponentAnimation animation)
		{
			StartAnimation(animation, false);
		}

		private void StartAnimation(GUIComponentAnimation animation, bool popanim)
		{
			// Any animation that is not a pop animation resets the pop state to Unpoped.
			if (!popanim)
			{
				mPopState = PopState.Unpoped;
			}
			if (mAnimation != null)
			{
				if (mAnimation.IsPlaying)
				{
					mAnimation.Stop(this);
				}
				mAnimation.OnStop -= OnAnimationStop;
			}
			mAnimation = animation;
			if (mAnimation != null)
			{
				// The start position is captured before Start, so Start and the first Update see
				// the pre-animation rect.
				mAnimationStartPosition = Position;
				mAnimation.OnStop += OnAnimationStop;
				mAnimation.Start(this);
				// Applies the first frame at once instead of waiting for the next DoUpdate.
				mAnimation.Update(this);
				// A zero-length animation has already ended at time 0, so it is stopped and
				// dropped right away.
				if (mAnimation.Interpolator.HasEnded(0d))
				{
					mAnimation.Stop(this);
					mAnimation.OnStop -= OnAnimationStop;
					mAnimation = null;
				}
			}
		}

		public bool MirrorInParent { get; set; }

		public Rect ScreenPosition
		{
			get
			{
				// Reading ScreenPosition also clears mSimple, so later draws keep the value
				// refreshed.
				mSimple = false;
				return mScreenPosition;
			}
			private set
			{
				mScreenPosition = value;
			}
		}

		public virtual Rect ModifiedPosition
		{
			get
			{
				return Position;
			}
		}

		private void OnAnimationStop(object sender, EventArgs args)
		{
		}

		// Token: 0x06002A60 RID: 10848
		protected abstract void OnGUI();

		// Token: 0x06002A61 RID: 10849 RVA: 0x0000D3F0 File Offset: 0x0000B5F0
		private void checkInvoke()
		{
			// OnComponentCreated fires once per instance, on its first layout rather than in the
			// constructor.
			if (!Invoked)
			{
				Invoked = true;
				if (OnComponentCreated != null)
				{
					OnComponentCreated(this);
				}
			}
		}

		public virtual void OnLayout(Rect newPosition)
		{
			checkInvoke();
		}

		public bool Visible
		{
			get
			{
				return mVisible;
			}
			set
			{
				mVisible = value;
				// OnVisibleChanged fires on every assignment, even when the value is unchanged.
				if (OnVisibleChanged != null)
				{
					OnVisibleChanged();
				}
				UpadteInheritedVisiblity();
			}
		}

		// Token: 0x06002A7E RID: 10878 RVA: 0x000F3AC4 File Offset: 0x000F1CC4
		public virtual bool ProccessEvent(EventType type)
		{
			// By default only Repaint events are drawn. Subclasses override this to take input
			// events.
			return type == EventType.Repaint;
		}

		// Token: 0x06002A7F RID: 10879 RVA: 0x000F3AF4 File Offset: 0x000F1CF4
		public void DoGUI()
		{
			if (!ProccessEvent(Event.current.type))
			{
				return;
			}
			if (mSuppressUpdates)
			{
				if (!mSimple)
				{
					// GUIToScreenPoint of the origin gives the current GUI group's screen offset.
					// For example, a group at (100,50) with Position (10,20) gives ScreenPosition
					// (110,70).
					var vector = GUIUtility.GUIToScreenPoint(default(Vector2));
					var rect = Position;
					rect.x += vector.x;
					rect.y += vector.y;
					ScreenPosition = rect;
				}
				return;
			}
			InternalDoGUI(OnGUI);
		}

		// Token: 0x06002A80 RID: 10880 RVA: 0x000F3B78 File Offset: 0x000F1D78
		public virtual void RefreshData()
		{
		}

		// Token: 0x06002A81 RID: 10881 RVA: 0x0000D444 File Offset: 0x0000B644
		public void DoGUI(bool force)
		{
			if (!force)
			{
				DoGUI();
				return;
			}
			// Lifts suppression for this one call and then restores the previous value.
			var mSuppressUpdates = this.mSuppressUpdates;
			this.mSuppressUpdates = false;
			DoGUI();
			this.mSuppressUpdates = mSuppressUpdates;
		}

		public bool DrawThin { get; set; }

		// Token: 0x06002A82 RID: 10882 RVA: 0x000F3B88 File Offset: 0x000F1D88
		private void InternalDoGUI(Action guiAction)
		{
			if (!mScreenSuprressed && !mSimple)
			{
				var vector = GUIUtility.GUIToScreenPoint(default(Vector2));
				var rect = Position;
				rect.x += vector.x;
				rect.y += vector.y;
				ScreenPosition = rect;
			}
			// With QuickClip set, the component is drawn only if it lies fully inside the clip
			// rect in screen space. Anything partly outside is skipped, not clipped.
			if (QuickClip != null)
			{
				var vector2 = GUIUtility.GUIToScreenPoint(default(Vector2));
				var value = QuickClip.Value;
				if (Position.x + vector2.x < value.xMin)
				{
					return;
				}
				if (Position.xMax + vector2.x > value.xMax)
				{
					return;
				}
				if (Position.y + vector2.y < value.yMin)
				{
					return;
				}
				if (Position.yMax + vector2.y > value.yMax)
				{
					return;
				}
			}
			// Components with alpha below 0.05 are treated as invisible and skip all drawing.
			if (mColor.a < 0.05f)
			{
				return;
			}
			// Anything under 2 pixels wide or high is skipped unless DrawThin is set.
			if (!DrawThin)
			{
				if (Position.width < 2f)
				{
					return;
				}
				if (Position.height < 2f)
				{
					return;
				}
			}
			if (InheritedVisible)
			{
				if (mSimple)
				{
					guiAction();
					return;
				}
				var flag = !mIsTransformIdentity;
				var num = Rotation != 0f;
				flag |= num;
				if (flag)
				{
					// The current matrix is saved and restored after drawing, so the transform
					// does not leak to siblings.
					trans = GLRenderer.matrix;
					GLRenderer.matrix = trans * mTransfrom;
					if (num)
					{
						// Rotation pivots on the centre of Position and is applied after the
						// transform.
						GLRenderer.RotateAroundPivot(Rotation, Position.center);
					}
				}
				if (Event.current.type == EventType.Repaint)
				{
					// Tint is applied only on Repaint. It is multiplied into the current
					// GUI.color, so nested tints compound; for example, alphas of 0.5 and 0.5 give
					// 0.25.
					var flag2 = mColor != Color.white;
					if (flag2)
					{
						prev = GUI.color;
						GUI.color = mColor * prev;
					}
					guiAction();
					if (flag2)
					{
						GUI.color = prev;
					}
				}
				else
				{
					guiAction();
				}
				if (flag)
				{
					GLRenderer.matrix = trans;
				}
			}
		}

		// Token: 0x06002A83 RID: 10883 RVA: 0x000F3E68 File Offset: 0x000F2068
		public Matrix4x4 PositionToTranslationMatrix()
		{
			// Floored to whole pixels. For example, x 10.7 gives 10 and -0.3 gives -1.
			return Matrix4x4.TRS(new Vector3((float)Math.Floor((double)ScreenPosition.x), (float)Math.Floor((double)ScreenPosition.y), 0f), Quaternion.identity, new Vector3(1f, 1f, 1f));
		}

		// Token: 0x06002A84 RID: 10884 RVA: 0x000F3EC4 File Offset: 0x000F20C4
		protected virtual Rect ProccessPosition(Rect position)
		{
			return position;
		}

		// Token: 0x14000086 RID: 134
		// (add) Token: 0x06002A85 RID: 10885 RVA: 0x000F3EE0 File Offset: 0x000F20E0
		// (remove) Token: 0x06002A86 RID: 10886 RVA: 0x000F3F30 File Offset: 0x000F2130
		protected event EventHandler OnTopLayerGUI;

		// Token: 0x06002A87 RID: 10887 RVA: 0x0000D478 File Offset: 0x0000B678
		public bool HasTopLayer
		{
			get
			{
				return OnTopLayerGUI != null;
			}
		}

		// Token: 0x06002A88 RID: 10888 RVA: 0x0000D45F File Offset: 0x0000B65F
		public void DoTopLayerGUI()
		{
			if (OnTopLayerGUI != null)
			{
				if (OnTopLayerGUI.GetInvocationList().Length != 0)
				{
					// Top-layer handlers pass through the same clip, alpha, size, visibility and
					// transform checks as OnGUI.
					InternalDoGUI(RunTopLayerHandler);
				}
			}
		}

		// Token: 0x06002A89 RID: 10889 RVA: 0x0000D48C File Offset: 0x0000B68C
		private void RunTopLayerHandler()
		{
			if (OnTopLayerGUI != null)
			{
				OnTopLayerGUI(this, EventArgs.Empty);
			}
		}

		// Token: 0x06002A8A RID: 10890 RVA: 0x0000D4A8 File Offset: 0x0000B6A8
		public void NotifyAncestorChanged(EventArgs args)
		{
			// A new ancestor may provide a popup container, so the lookup is redone and then
			// passed down to children.
			ResolvePopupController();
			if (this is IGUIContainer)
			{
				((IGUIContainer)this).NotifyChildrenAncestorChanged();
			}
			if (AncestorChanged != null)
			{
				AncestorChanged(this, args);
			}
		}

		private void UpadteInheritedVisiblity()
		{
			// Visible only when both this component and its parent chain are visible.
			if (mParentVisiblity && Visible)
			{
				InheritedVisible = true;
			}
			else
			{
				InheritedVisible = false;
			}
		}

		protected virtual void OnInheritedVisiblityChanged()
		{
		}

		public void NotifiyInhertitedVisibilty(bool visible)
		{
			mParentVisiblity = visible;
			UpadteInheritedVisiblity();
		}

		public virtual bool InheritedVisible
		{
			get
			{
				return mInheritedVisiblity;
			}
			private set
			{
				// OnInheritedVisiblityChanged runs only on an actual change.
				if (mInheritedVisiblity != value)
				{
					mInheritedVisiblity = value;
					OnInheritedVisiblityChanged();
				}
			}
		}

		// Token: 0x06002A8F RID: 10895 RVA: 0x0000D720 File Offset: 0x0000B920
		public void DoUpdate(bool force)
		{
			if (!force)
			{
				DoUpdate();
				return;
			}
			var mSuppressUpdates = this.mSuppressUpdates;
			this.mSuppressUpdates = false;
			DoUpdate();
			this.mSuppressUpdates = mSuppressUpdates;
		}

		// Token: 0x06002A90 RID: 10896 RVA: 0x000F4EE0 File Offset: 0x000F30E0
		public static void UpdateMouseData(GameBase game)
		{
			// Static, shared by all components, and meant to run once per frame. JustDown is true
			// only on the press frame and JustUp only on the release frame.
			var flag = true;
			IsDown = game.Input.IsDown;
			JustDown = (IsDown != mLastMouse && IsDown == flag);
			JustUp = (IsDown != mLastMouse && !IsDown);
			mLastMouse = IsDown;
			MousePosition = game.Input.Position;
		}

		// Token: 0x06002A91 RID: 10897 RVA: 0x000F3524 File Offset: 0x000F1724
		public void DoUpdate()
		{
			if (mSuppressUpdates)
			{
				return;
			}
			// A negative sentinel means no pop-back is pending. With a delay of 0.25 and 0.1 s
			// frames, it fires on the third update.
			if (mPopBackDelay > -0.5f)
			{
				mPopBackDelay -= Time.deltaTime;
				if (mPopBackDelay <= 0f)
				{
					mPopBackDelay = -1f;
					PopBack();
				}
			}
			// Animations advance even while hidden or transparent. Only Update() is skipped.
			if (mAnimation != null)
			{
				mAnimation.Update(this);
			}
			if (!mVisible || Alpha < 0.05f)
			{
				return;
			}
			Update();
		}

		// Token: 0x06002A92 RID: 10898 RVA: 0x0000D478 File Offset: 0x0000B678
		protected virtual void Update()
		{
		}

		// Token: 0x04001B30 RID: 6960
		private Matrix4x4 mTransfrom = Matrix4x4.identity;

		// Token: 0x04001B33 RID: 6963
		private Color mColor = Color.white;

		// Token: 0x04001B34 RID: 6964
		private float mPopBackDelay = -1f;

		// Token: 0x04001B37 RID: 6967
		private bool Invoked;

		// Token: 0x04001B3D RID: 6973
		private bool mParentVisiblity = true;

		// Token: 0x04001B3E RID: 6974
		private bool mInheritedVisiblity = true;

		// Token: 0x04001B3F RID: 6975
		private bool mIsTransformIdentity = true;

		// Token: 0x04001B40 RID: 6976
		private bool mSimple = true;

		// Token: 0x04001B42 RID: 6978
		private PrivotiaApplicationBase mGame;

		// Token: 0x04001B43 RID: 6979
		private GUIComponentAnimation mAnimation;

		// Token: 0x04001B44 RID: 6980
		private Rect mAnimationStartPosition;

		// Token: 0x04001B47 RID: 6983
		private bool mIsOnLayout;

		// Token: 0x04001B48 RID: 6984
		private GUITimedInterpolatorFactory mInterpolatorFactory;

		// Token: 0x04001B49 RID: 6985
		private IGameLayoutScreenMatcher mOverrideMatcher;

		// Token: 0x04001B4B RID: 6987
		private bool mPoppingIn;

		// Token: 0x04001B4C RID: 6988
		private bool mIsPopping;

		// Token: 0x04001B4D RID: 6989
		private bool mPopAnimationTakingPlace;

		// Token: 0x04001B55 RID: 6997
		private IGUIContainer mParent;

		// Token: 0x04001B56 RID: 6998
		private IPopupContainer mPopupContainer;

		// Token: 0x04001B5D RID: 7005
		private static bool mLastMouse;

		// Token: 0x04001B5E RID: 7006
		private bool mVisible = true;

		// Token: 0x04001B5F RID: 7007
		private bool mSuspendParent;

		// Token: 0x04001B60 RID: 7008
		private bool mIsPopup;

		// Token: 0x04001B61 RID: 7009
		private bool mScreenSuprressed;

		// Token: 0x04001B63 RID: 7011
		private Rect mUncollapsed;

		// Token: 0x04001B65 RID: 7013
		private float mRotation;

		// Token: 0x04001B67 RID: 7015
		private Rect mScreenPosition;

		// Token: 0x04001B68 RID: 7016
		private bool mPopupShade;

		// Token: 0x04001B6A RID: 7018
		public static bool IsPopupControllerShown;

		// Token: 0x020003DC RID: 988
		public enum PopState
		{
			// Token: 0x04001B6D RID: 7021
			Unpoped,
			// Token: 0x04001B6E RID: 7022
			Popping,
			// Token: 0x04001B6F RID: 7023
			Poped,
			// Token: 0x04001B70 RID: 7024
			PoppingBack
		}

		// Token: 0x020003DE RID: 990
		private class GUIComponentException : Exception
		{
		}

		// Token: 0x020003DF RID: 991
		private class LayoutLoopException : GUIComponentException
		{
		}

		// Token: 0x020003E2 RID: 994
		private GUIComponent.PopState mPopState;

		// Token: 0x04001B7A RID: 7034
		private string mUniqueName;

		// Token: 0x04001B7B RID: 7035
		protected bool mSuppressUpdates;

		// Token: 0x04001B7C RID: 7036
		private Rect mPosition;

		// Token: 0x04001B7D RID: 7037
		protected static bool IsDown = false;

		// Token: 0x04001B7E RID: 7038
		protected static bool JustDown;

		// Token: 0x04001B7F RID: 7039
		protected static bool JustUp;

		// Token: 0x04001B80 RID: 7040
		private Color prev;

		// Token: 0x04001B81 RID: 7041
		private Matrix4x4 trans;

		// Token: 0x020003DD RID: 989
		public enum Orientation
		{
			// Token: 0x04001B72 RID: 7026
			Horizontal,
			// Token: 0x04001B73 RID: 7027
			Vectical
		}
	}
}
