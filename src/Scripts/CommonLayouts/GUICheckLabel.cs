using UnityEngine;

namespace AssemblyCSharp
{
    // A label of a form (a question, a file name) with a mark its owner sets (SetCheck, HideV) and an error line.
    public class GUICheckLabel : GUICheckWidget<GUILabel>
    {
        public GUICheckLabel(PrivotiaApplicationBase app, string name)
            : base(app, name, AppLayoutNames.Unity_Container_Input_Row)
        {
        }

        protected override GUILabel CreateField(PrivotiaApplicationBase app, string name)
        {
            GUILabel label = new GUILabel(app, name, string.Empty, app.Resources.CheckFieldFont);
            label.Alignment = TextAnchor.MiddleLeft;
            label.Text = string.Empty;
            return label;
        }
    }
}
