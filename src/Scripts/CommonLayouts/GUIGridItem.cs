/*
 * Builds one grid cell: a caption label and a data label, plus a thin separator image, each placed
 * by its own matcher. GUIHorizontalGrid creates these cells and switches their separator and label
 * visibility.
 */
namespace AssemblyCSharp
{
    public class GUIGridItem : GUILayoutPanel
    {
        public GUIGridItem(PrivotiaApplicationBase app, string name) : this(app, name, AppLayoutNames.Unity_Layout_Grid_Item)
        {
        }

        public GUIGridItem(PrivotiaApplicationBase app, string name, string layout) : base(app, name, layout)
        {
            // Separator creation is wrapped so that an exception there does not stop the caption
            // and data labels from being added.
            try
            {
                AddChild(Seperator = new GUIImage(app, AppLayoutNames.Unity_Image_Separator, app.Resources.SpriteSheetCommon.Unity_Image_Popup_Ver_Sep.Name));
            }
            catch
            {}
            AddChild(Caption = new GUILabel(app, AppLayoutNames.Unity_Label_Caption, string.Empty, app.Resources.GridItemCaptionFont));
            AddChild(Data = new GUILabel(app, AppLayoutNames.Unity_Label_Data, string.Empty, app.Resources.DefaultGridFont));
            Caption.OverrideMatcher = new GameProportionalStrechLayoutMatcher();
            Data.OverrideMatcher = new GameProportionalStrechLayoutMatcher();
            // Data text is centred and wraps by default; GUIHorizontalGrid may override WordWrap
            // per item after construction.
            Data.Alignment = UnityEngine.TextAnchor.MiddleCenter;
            Seperator.DrawThin = true;
            Data.WordWrap = true;
            Seperator.OverrideMatcher = new GameSeperatorMatcher();
            Seperator.CutImageVertical = true;
        }

        public GUILabel Caption { get; private set; }
        public GUILabel Data { get; private set; }
        public GUIImage Seperator { get; private set; }
    }
}
