/*
 * Requires a selection in a combobox. The check runs on every ItemSelected and on Apply. With no
 * selection (SelectedIndex -1) it flags the selected inner item as an error and shows
 * "missingFields". Otherwise it clears both.
 */
namespace AssemblyCSharp
{
    public class GUIComboboxValidator : IInputValidator
    {
        private GUIComponent mHolder;
        private GUICombobox mBox;
        private GUILabel mError;
        private PrivotiaApplicationBase mApp;

        public GUIComboboxValidator(PrivotiaApplicationBase app, GUICombobox box, GUILabel error)
        {
            mApp = app;
            mBox = box;
            mError = error;

            // Revalidates on every selection change, so the error clears as soon as an item is
            // picked.
            box.ItemSelected += (sender, e) =>
            {
                CheckValidity();
            };
        }

        public GUIComponent GetHolder()
        {
            return mHolder;
        }

        public void SetHolder (GUIComponent holder)
        {
            mHolder = holder;
        }
        public void Apply()
        {
            CheckValidity();
        }

        public void CheckValidity()
        {
            if (mBox.SelectedIndex == -1)
            {                
                mBox.InnerItem.Selected.HasError = true;
                mError.SetResourceText("missingFields");
            }
            else
            {                
                mBox.InnerItem.Selected.HasError = false;
                mError.Text = string.Empty;
            }
        }

        public void SetValids(object valids)
        {
            
        }

        /// <summary>
        /// Validity is read back from the error label, so it reflects the last CheckValidity run,
        /// or whatever else wrote to that label.
        /// </summary>
        public bool IsValid()
        {
            return mError.Text.Length == 0;
        }
        
        public void SetDrawableNames(string normal, string error)
        {
        }
    }
}
