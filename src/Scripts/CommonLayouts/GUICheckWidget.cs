using UnityEngine;

namespace AssemblyCSharp
{
    // A form row: an input (a field, a combobox or a label), the mark beside it (a V when it is right, the error sign when
    // not) and the error line that its validator writes.
    public abstract class GUICheckWidget<T> : GUILayoutPanel where T : GUIComponent
    {
        private IInputValidator mInputValidator;
        private GUIImage mMark;
        private bool mChecked;

        protected GUICheckWidget(PrivotiaApplicationBase app, string name, string layoutName)
            : base(app, name, layoutName)
        {
            DefaultMatcher = new GameStretchMatcher();

            AddChild(Field = CreateField(app, AppLayoutNames.Unity_Input_field));
            Field.TabIndex = 0;
            AddChild(mMark = new GUIImage(app, AppLayoutNames.Unity_Label_Checkbox, app.Resources.SpriteSheetCommon.Unity_Image_V.Name));
            mMark.Visible = false;
            AddChild(Error = new GUILabel(app, AppLayoutNames.Unity_Field_Input_Row_Error, string.Empty, app.Resources.CheckWidgetErrorFont));
            Error.Alignment = TextAnchor.MiddleLeft;
            Error.Text = string.Empty;
        }

        protected abstract T CreateField(PrivotiaApplicationBase app, string name);

        // The validator a row has when none is set; null if the row checks nothing by itself.
        protected virtual IInputValidator CreateDefaultValidator()
        {
            return null;
        }

        public T Field { get; private set; }

        public GUILabel Error { get; private set; }

        public IInputValidator InputValidator
        {
            get
            {
                if (mInputValidator == null)
                {
                    mInputValidator = CreateDefaultValidator();
                }
                return mInputValidator;
            }
        }

        public void SetInputValidator(IInputValidator inputValidator)
        {
            mInputValidator = inputValidator;
        }

        public void ClearError()
        {
            Error.Text = string.Empty;
        }

        public void SetCheck(bool check)
        {
            if (mMark.Visible && mChecked == check)
            {
                return;
            }
            mChecked = check;
            mMark.DrawableName = check ? Game.Resources.SpriteSheetCommon.Unity_Image_V.Name : Game.Resources.SpriteSheetCommon.Unity_Image_Error.Name;
            mMark.Visible = true;
        }

        public bool IsVChecked()
        {
            return mMark.Visible && mChecked;
        }

        public void HideV()
        {
            if (mMark.Visible)
            {
                mMark.Visible = false;
            }
        }

        // For inputs the user fills in: the mark shows once there is input, V while the error line is empty.
        protected void UpdateCheck(bool filled)
        {
            if (filled)
            {
                SetCheck(string.IsNullOrEmpty(Error.Text));
            }
            else
            {
                HideV();
            }
        }
    }
}
