using System;
using UnityEngine;

namespace AssemblyCSharp
{
	// A control the user clicks: a press inside it and a release inside it make a click (OnClick, then OnClickWithArgs);
	// with TapOnly the pointer must also have stayed where it went down (so that dragging a list is no click). The press
	// takes the mouse-down event, so what lies under the button (or under a popup) does not get it. Toogle makes it a
	// toggle button, which each click turns over. Subclasses draw it (Draw) as State and the toggle say.
	public abstract class GUIButtonBase : GUIComponent, IGUIToogleClickable
	{
		// Buttons under the mouse in this frame's update (the screen shows the hand cursor while there are any).
		public static int MouseInCounter;

		// How far (pixels) the pointer may move between press and release of a TapOnly button.
		private const float TapDistance = 10f;

		protected bool mToggled;
		protected bool mTooglePress;

		private readonly string mSoundName;
		private bool mHorizontalStretch;
		private bool mPressed;
		private Vector2 mPressedAt;

		protected GUIButtonBase(PrivotiaApplicationBase game, string name, string soundName) : base(name, game)
		{
			mSoundName = soundName;
			Enabled = true;
		}

		public event Action OnClick;

		public event EventHandler OnClickWithArgs;

		public bool TapOnly { get; set; }

		public bool Enabled { get; set; }

		public string Text { get; set; }

		// 0: normal; 1: pressed (the pointer went down on it and has not been released).
		public int State
		{
			get { return mPressed ? 1 : 0; }
		}

		public bool IsToggled
		{
			get { return mTooglePress; }
		}

		// Whether the images stretch horizontally (taken again from the resources when it changes after layout).
		public bool HorizontalStretch
		{
			get { return mHorizontalStretch; }
			set
			{
				if (mHorizontalStretch == value)
				{
					return;
				}
				mHorizontalStretch = value;
				if (Position.width > 0f && Position.height > 0f)
				{
					RequestLayout();
				}
			}
		}

		public override string GUIType
		{
			get { return "Button"; }
		}

		public void Toogle(bool toogleState)
		{
			mToggled = true;
			mTooglePress = toogleState;
		}

		// A click, as when the user clicks it; a disabled button does nothing.
		public void DoPress()
		{
			if (!Enabled)
			{
				return;
			}
			if (mToggled)
			{
				mTooglePress = !mTooglePress;
			}
			if (mSoundName != null)
			{
				Game.PlayAudioClip(Game.ResourceManager.GetAudioClip(mSoundName));
			}
			if (OnClick != null)
			{
				OnClick();
			}
			if (OnClickWithArgs != null)
			{
				OnClickWithArgs(this, EventArgs.Empty);
			}
		}

		public virtual void Draw()
		{
		}

		// The named image for the button's position, stretching horizontally if asked; null if there is none.
		protected IGameDrawable tryGetDrawable(string name, bool horizontalStretch)
		{
			if (name == null)
			{
				return null;
			}
			IGameDrawable drawable = Game.ResourceManager.TryGetDrawable(name, Position);
			if (drawable == null || !horizontalStretch)
			{
				return drawable;
			}
			return Game.ResourceManager.GetHorizontalStrechDrawable(name, Position, 0.5f, false);
		}

		public override bool ProccessEvent(EventType type)
		{
			return type == EventType.Repaint || type == EventType.MouseDown || type == EventType.MouseUp;
		}

		protected override void OnGUI()
		{
			Event e = Event.current;
			switch (e.type)
			{
			case EventType.Repaint:
				Draw();
				break;

			case EventType.MouseDown:
				if (Enabled && Position.Contains(e.mousePosition))
				{
					mPressed = true;
					mPressedAt = GUIUtility.GUIToScreenPoint(e.mousePosition);
					e.Use();
				}
				break;

			case EventType.MouseUp:
				if (mPressed)
				{
					mPressed = false;
					Vector2 moved = GUIUtility.GUIToScreenPoint(e.mousePosition) - mPressedAt;
					if (Position.Contains(e.mousePosition) && (!TapOnly || moved.magnitude <= TapDistance))
					{
						e.Use();
						DoPress();
					}
				}
				break;
			}
		}

		protected override void Update()
		{
			base.Update();

			// released where this button did not see it (hidden meanwhile, or the event went elsewhere)
			if (!IsDown && !JustUp)
			{
				mPressed = false;
			}

			if (Enabled && ScreenPosition.Contains(MousePosition))
			{
				MouseInCounter++;
			}
		}
	}
}
