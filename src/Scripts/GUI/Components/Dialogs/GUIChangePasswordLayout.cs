/*
 * The layout builds three masked check fields with their hint terms, fonts and tab order, plus a
 * hidden message label. The dialog takes the three texts from CreateRequest, then calls SetError
 * with the server's JSON errors or SetMessage with its answer. SetInput returns to empty fields.
 * Fields and message are never visible together, because ShowFields sets them opposite to each
 * other.
 */
using LitJson;
using UnityEngine;

namespace AssemblyCSharp
{
	// The fields of the change password dialog (current, new and repeated password, each with its error line),
	// and the message that replaces them once the server has answered.
	public class GUIChangePasswordLayout : GUILayoutPanel
	{
		private GUILabel mMessage;

		public GUICheckField Password { get; private set; }
		public GUICheckField NewPassword { get; private set; }
		public GUICheckField RepeatPassword { get; private set; }

		public GUIChangePasswordLayout(PrivotiaApplicationBase app, string name)
			: base(app, name, AppLayoutNames.Unity_Label_Change_Password)
		{
			AddChild(Password = CreatePasswordField(AppLayoutNames.Unity_Image_Field_Popup1, "password"));
			AddChild(NewPassword = CreatePasswordField(AppLayoutNames.Unity_Image_Field_Popup2, "newPassword"));
			AddChild(RepeatPassword = CreatePasswordField(AppLayoutNames.Unity_Image_Field_Popup3, "repeatPassword"));
			AddChild(mMessage = new GUILabel(app, AppLayoutNames.Unity_Label_Message, string.Empty, app.Resources.ChangePasswordDialogSubCaptionFont));
			mMessage.Alignment = TextAnchor.MiddleCenter;
			mMessage.WordWrap = true;
			Password.TabIndex = 0;
			NewPassword.TabIndex = 1;
			RepeatPassword.TabIndex = 2;
			IsTabEndPoint = true;
			SetInput();
		}

		private GUICheckField CreatePasswordField(string name, string emptyTerm)
		{
			GUICheckField field = GUICheckField.CreateCheckPassword(Game, name);
			field.Field.EmptyText = emptyTerm;
			field.Field.SetFontInfo(Game.Resources.ChangePasswordDialogTextFieldFont);
			field.Error.SetFontInfo(Game.Resources.ChangePasswordDialogTextFieldErrorFont);
			return field;
		}

		public AppChangePasswordRequestData CreateRequest()
		{
			// Errors from the last attempt are wiped as each request is built, while the typed
			// texts stay.
			ClearErrors();
			return new AppChangePasswordRequestData(Password.Field.Text, NewPassword.Field.Text, RepeatPassword.Field.Text);
		}

		// the server's errors by the names the fields are posted under
		public void SetError(JsonData errors)
		{
			ClearErrors();
			// Anything but a JSON object, such as null, an array or a string, leaves all fields
			// without an error.
			if (errors == null || !errors.IsObject)
			{
				return;
			}
			var dic = errors.AsDictionary();
			// The current password is looked up under oldPassword and the new one under password,
			// so the keys differ from the field names.
			SetFieldError(Password, "oldPassword", dic);
			SetFieldError(NewPassword, "password", dic);
			SetFieldError(RepeatPassword, "repeatPassword", dic);
		}

		private void SetFieldError(GUICheckField field, string key, System.Collections.Generic.IDictionary<string, JsonData> dic)
		{
			JsonData e;
			if (!dic.TryGetValue(key, out e) || e == null)
			{
				return;
			}
			// A field's error may come as a list, and only its first entry is shown; an empty list
			// shows nothing. For example, ["tooShort","weak"] writes the term tooShort.
			if (e.IsArray)
			{
				e = e.Count > 0 ? e[0] : null;
			}
			if (e != null)
			{
				field.Error.SetResourceText(e.ToString());
			}
		}

		public void SetMessage(string term)
		{
			mMessage.SetResourceText(term);
			// All three fields are hidden, so the message stands alone until SetInput.
			ShowFields(false);
		}

		// ready for a new change: empty fields, no message
		public void SetInput()
		{
			Clear();
			ShowFields(true);
		}

		public void Clear()
		{
			Password.Field.Text = string.Empty;
			NewPassword.Field.Text = string.Empty;
			RepeatPassword.Field.Text = string.Empty;
			ClearErrors();
		}

		private void ClearErrors()
		{
			Password.ClearError();
			NewPassword.ClearError();
			RepeatPassword.ClearError();
		}

		private void ShowFields(bool visible)
		{
			Password.Visible = visible;
			NewPassword.Visible = visible;
			RepeatPassword.Visible = visible;
			mMessage.Visible = !visible;
		}
	}
}
