using System;
using UnityEngine;

namespace AssemblyCSharp
{
	// The general notice: an icon by its type ("ok" or "error"), the text of a term, and one button that closes it.
	public class GUINotificationDialog : GUISimpleDialogBase, INotificationView
	{
		private string mType;
		private bool mShown;

		public new event Action OnClose;

		public GUINotificationDialog(PrivotiaApplicationBase app)
			: base(app, AppLayoutNames.Unity_Popup_Confirmation, string.Empty)
		{
		}

		protected override void AddChildren()
		{
			base.AddChildren();
			mButtons.SetOneButtonLayout();
			mButtons.CancelButton.Visible = false;
			SetAproveTerm("ok");
		}

		public override string GUIType
		{
			get { return "NotificationDialog"; }
		}

		public void Set(string type, string term)
		{
			mType = type;
			Caption.SetCaptionTerm(type == "error" ? "error" : "notification");
			mLayout.FillNotification(TypeIcon(), term);
		}

		private string TypeIcon()
		{
			if (mType == "error")
			{
				return Game.Resources.SpriteSheetCommon.Unity_Image_X.Name;
			}
			return Game.Resources.SpriteSheetCommon.Unity_Image_V.Name;
		}

		public override void Open()
		{
			mButtons.Visible = true;
			base.Open();
			mShown = true;
		}

		public override void OpenModal(string param)
		{
			mButtons.Visible = true;
			base.OpenModal(param);
			mShown = true;
		}

		// every way of closing (button, X, outside click, another notice taking its place) ends here
		public override void AnimatePopBack(GUIComponentAnimation animation)
		{
			base.AnimatePopBack(animation);
			if (mShown)
			{
				mShown = false;
				if (OnClose != null)
				{
					OnClose();
				}
			}
		}

		public override void SetFill()
		{
		}

		protected override void ApproveClick()
		{
			Close();
		}

		protected override void CancelClick()
		{
			Close();
		}
	}
}
