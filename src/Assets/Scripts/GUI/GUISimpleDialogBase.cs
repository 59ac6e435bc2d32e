/*
 * Base class for captioned two-button dialogs. It adds a notification panel, an icon with a
 * word-wrapped label, and an approve/cancel button row, and subclasses supply ApproveClick and
 * CancelClick. Open and OpenModal store the modality in IsModal, which subclasses read to decide
 * whether to close themselves. SetAproveTerm and SetCancelTerm relabel the buttons in the shared
 * dialog font.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public abstract class GUISimpleDialogBase:GUICaptionDialog, IModalView
	{
		public AppNotificationLayout mLayout { get; private set; }
		public GUIDialogButtonLayout mButtons { get; private set; }

		bool mIsModal;
		#region IModalView implementation

		public bool IsModal 
		{
			get
			{
				return mIsModal;
			}
		}

		#endregion

		public GUISimpleDialogBase (PrivotiaApplicationBase app, string name, string captionTerm)
			: base (app, name, captionTerm)
		{
		}
		
		protected override void AddChildren ()
		{
			base.AddChildren();
			
			ListPanel.AddChild(mLayout = new AppNotificationLayout(Game, string.Empty));
			ListPanel.AddChild(mButtons = new GUIDialogButtonLayout(Game, string.Empty));
			mButtons.ApproveButton.OnClick += ApproveClick;
			mButtons.CancelButton.OnClick += CancelClick;
			// The caption close button calls Close directly and skips CancelClick.
			Caption.CloseButton.OnClick += Close;
		}
		
		protected abstract void ApproveClick();
		
		protected abstract void CancelClick();

		#region IDialog implementation

		public virtual void OpenModal(string param)
		{
			// Modal mode turns off dismissal by outside click and hides the caption close button,
			// so the dialog leaves through its buttons or a call to Close.
			mIsModal = true;
			ExitOnOutsideClick = false;
			Caption.CloseButton.Visible = false;
			Pop ();
			
		}

		public virtual void Open ()
		{
			mIsModal = false;
			ExitOnOutsideClick = true;
			Caption.CloseButton.Visible = true;
			Pop ();
		}

		

		public virtual void Close ()
		{
			PopBack ();
		}

		public virtual void Initialize ()
		{
		}

		public void SetAproveTerm(string term)
		{
			mButtons.ApproveButton.SetTextResources(Game.Resources.SimpleDialogBaseFont, TextAnchor.MiddleCenter, term);
		}

		public void SetCancelTerm(string term)
		{
			mButtons.CancelButton.SetTextResources(Game.Resources.SimpleDialogBaseFont, TextAnchor.MiddleCenter, term);
		}

		#endregion
	}

	public class AppNotificationLayout:GUILayoutPanel
	{
		private GUIImage mIcon;
		private GUILabel mLabel;
		
		public AppNotificationLayout(PrivotiaApplicationBase app, string name)
			:base(app, name, AppLayoutNames.Unity_Image_Notification)
		{
			// The icon starts with no drawable until FillNotification sets one.
			AddChild(mIcon = new GUIImage(app, AppLayoutNames.Unity_Image_Icon, null, true));
			AddChild(mLabel = new GUILabel(app, AppLayoutNames.Unity_Label_Data, string.Empty, app.Resources.AppNotificationLayoutFont));
			mLabel.WordWrap = true;
		}
		
		public void FillNotification(string drawable, string term)
		{
			mIcon.DrawableName = drawable;
			mLabel.SetResourceText(term);
		}
		
		public void SetText(string text)
		{
			// Sets raw text, unlike FillNotification, which resolves a resource term.
			mLabel.Text = text;
		}
	}
}
