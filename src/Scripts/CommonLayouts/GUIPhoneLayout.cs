/*
 * Collects a phone number in three styled fields (country prefix, prefix and number) with an error
 * label, and registers a GUIPhoneInputValidator over those four widgets through the base class.
 * Clear empties the three fields, ClearError and SetError manage the error text, and SetFontInfo
 * styles the fields and the error label separately.
 */
namespace AssemblyCSharp
{
	public class GUIPhoneLayout : GUIValidationInput
	{
		private GUILabel Error;

        public GUIPhoneLayout(PrivotiaApplicationBase app, string name) : base(app, name, AppLayoutNames.Unity_Field_popup_phone)
        {
            DefaultMatcher = new GameStretchMatcher();

            AddChild(CountryPrefix = new GUIField(app, AppLayoutNames.Unity_Image_Field_Popup1));
            CountryPrefix.ApplyStyle(app.Styles.UserPopupFieldStyle);
            AddChild(Prefix = new GUIField(app, AppLayoutNames.Unity_Image_Field_Popup2));
            Prefix.ApplyStyle(app.Styles.UserPopupFieldStyle);
            AddChild(Number = new GUIField(app, AppLayoutNames.Unity_Image_Field_Popup3));
            Number.ApplyStyle(app.Styles.UserPopupFieldStyle);
			AddChild(Error = new GUILabel(app, AppLayoutNames.Unity_Label_Error, string.Empty, app.Resources.DefaultFont));
            Error.Alignment = UnityEngine.TextAnchor.MiddleLeft;
            CountryPrefix.TabIndex = 0;
            Prefix.TabIndex = 1;
            Number.TabIndex = 0;
            // Created last, after every field and the error label exist, because it is handed
            // those same instances.
            SetInputValidator(new GUIPhoneInputValidator(Game, CountryPrefix, Prefix, Number, Error, 5));
        }

		public GUIField CountryPrefix
        {
            get;
            private set;
        }

		public GUIField Prefix
        {
            get;
            private set;
        }
        public GUIField Number
        {
            get;
            private set;
        }

        public void Clear()
        {
            CountryPrefix.Text = string.Empty;
            Prefix.Text = string.Empty;
            Number.Text = string.Empty;
        }

        public void ClearError()
        {
            // Sets the text directly to empty instead of through a resource term, unlike SetError,
            // which looks up str as a term.
            Error.Text = string.Empty;
        }

        public void SetError(string str)
        {
            Error.SetResourceText(str);
        }

        public void SetFontInfo(GameFontInfo info, GameFontInfo errorInfo)
        {
			CountryPrefix.SetFontInfo(info);
			Prefix.SetFontInfo(info);
            Number.SetFontInfo(info);
            Error.SetFontInfo(errorInfo);
        }
    }
}
