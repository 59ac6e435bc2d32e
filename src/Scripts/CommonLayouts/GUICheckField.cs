/*
 * This fills the generic check row with a GUIField. CreateField styles the text input, and the
 * default validator is a GUIFieldInputValidator. Each Update hands UpdateCheck whether the field
 * has text, so the mark appears once something is typed.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    // A text field of a form with its check mark and error line; unless another validator is set it asks for any text.
    public class GUICheckField : GUICheckWidget<GUIField>
    {
        /// <summary>
        /// The two-argument form uses the standard input row layout.
        /// </summary>
        public GUICheckField(PrivotiaApplicationBase app, string name)
            : this(app, name, AppLayoutNames.Unity_Container_Input_Row)
        {
        }

        public GUICheckField(PrivotiaApplicationBase app, string name, string layoutName)
            : base(app, name, layoutName)
        {
        }

        public static GUICheckField CreateCheckPassword(PrivotiaApplicationBase app, string name)
        {
            GUICheckField field = new GUICheckField(app, name);
            // The factory builds an ordinary check field and only then masks its input.
            field.Field.Password = true;
            return field;
        }

        protected override GUIField CreateField(PrivotiaApplicationBase app, string name)
        {
            GUIField field = new GUIField(app, name, app.Resources.CheckFieldFont);
            field.ApplyStyle(app.Styles.UserPopupFieldStyle);
            field.Alignment = TextAnchor.MiddleLeft;
            return field;
        }

        protected override IInputValidator CreateDefaultValidator()
        {
            return new GUIFieldInputValidator(Game, Field, Error, -1);
        }

        protected override void Update()
        {
            base.Update();
            // Null or empty text hides the mark rather than showing the error sign.
            UpdateCheck(!string.IsNullOrEmpty(Field.Text));
        }
    }
}
