/*
 * Path bar made of a horizontally stretched background image, a back-folder button and a truncated
 * path label. FolderBack and Path are set once in the constructor and exposed with private
 * setters, so callers can attach click handlers and write the path text.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class GUIFilePathLayout : GUILayoutPanel
    {

        public GUIFilePathLayout (PrivotiaApplicationBase app)
            : base (app, AppLayoutNames.Unily_Label_Path_Container)
        {

            var spriteSheetCommon = app.Resources.SpriteSheetCommon;
            mBg = new GUIImage (app, "Fill", spriteSheetCommon.Unity_Image_OpenAccount_Field.Name);
            AddChild (mBg );
            mBg.HorizontalStretch = true;

            FolderBack = new GUIButton (app, AppLayoutNames.Unity_Go_Back_Folder, app.Resources.SpriteSheetCommon.Unity_Go_Back_Folder_icon.Name);

            AddChild (FolderBack);
            AddChild (Path = new GUILabel (app, AppLayoutNames.Unity_Path_Name, string.Empty, app.Resources.CreateAccountDialogTextFieldFont));
            Path.Truncate = true ;

        }

        public GUIButton FolderBack
        {
            get;
            private set;
        }

        public GUILabel Path
        {
            get;
            private set;
        }

        GUIImage mBg;


    }
}
