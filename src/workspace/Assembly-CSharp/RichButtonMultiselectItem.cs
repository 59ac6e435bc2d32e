/*
 * Multi-select entry that stores a term, a layout and the normal and selected drawable names, and
 * on CreateComponent builds a GUIRichButton from them. The app passed in must be a
 * PrivotiaApplication, because it is cast to one, and the name argument is ignored.
 */
namespace AssemblyCSharp {
    public class RichButtonMultiselectItem : IGUIMultiSelectItem {
        private string mDrawableName;

        private string mDrawableNameSelected;

        private string mLayoutName;

        private string mTerm;

        public RichButtonMultiselectItem(string id, string term, string layoutName, string drawableName, string drawableNameSelected) {
            this.Id = id;
            this.mTerm = term;
            this.mLayoutName = layoutName;
            this.mDrawableName = drawableName;
            this.mDrawableNameSelected = drawableNameSelected;
        }

        public string Id { get; set;}

        public GUIComponent CreateComponent(PrivotiaApplicationBase app, string name) {
            return new GUIRichButton((PrivotiaApplication)app, this.mLayoutName, this.mDrawableName, this.mDrawableNameSelected, this.mTerm);
        }
    }
}
