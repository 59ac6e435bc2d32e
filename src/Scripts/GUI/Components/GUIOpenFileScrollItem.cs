/*
 * Builds one row of a file dialog from a FileSystemInfo. The constructor adds three children in
 * order: an image whose sprite depends on isDir, a left-aligned, truncated label with the entry's
 * name, and a tap-only button. A tap on that button runs click, which raises OnClickWithArgs with
 * the row itself as sender. A handler can then cast the sender and call IsDir, GetFullName or
 * GetFileInfo.
 */
using System;
using System.IO;
using UnityEngine;

namespace AssemblyCSharp
{
	// A row of the file dialog: a folder (or drive) or a file, with its icon and name.
	public class GUIOpenFileScrollItem : GUILayoutPanel, IGUIClickable
	{
		private FileSystemInfo mInfo;
		private bool mIsDir;

		public GUIOpenFileScrollItem (PrivotiaApplicationBase app, FileSystemInfo info, bool isDir)
			: base(app, string.Empty, AppLayoutNames.Unily_Label_Path_Container)
		{
			mInfo = info;
			mIsDir = isDir;

			var sprites = app.Resources.SpriteSheetCommon;
			AddChild (new GUIImage (app, AppLayoutNames.Unity_Go_Back_Folder, isDir ? sprites.Unity_Scroller_Folder_Icon.Name : sprites.Unity_Scroller_Document_Icon.Name));
			AddChild (Label = new GUILabel (app, AppLayoutNames.Unity_Path_Name, string.Empty, app.Resources.CreateAccountDialogTextFieldFont));
			Label.Alignment = TextAnchor.MiddleLeft;
			Label.Truncate = true;
			Label.Text = info.Name;

			GUIButton all = new GUIButton (app, "Fill", null);
			AddChild (all);
			all.TapOnly = true;
			all.OnClick += click;
		}

		public event EventHandler OnClickWithArgs;

		public GUILabel Label { get; private set; }

		public bool IsDir ()
		{
			return mIsDir;
		}

		public string GetFullName ()
		{
			return mInfo.FullName;
		}

		// The file of this row; null for a folder.
		public FileInfo GetFileInfo ()
		{
			return mInfo as FileInfo;
		}

		private void click ()
		{
			// With no handler attached, the tap is simply dropped.
			if (OnClickWithArgs != null)
			{
				OnClickWithArgs (this, EventArgs.Empty);
			}
		}
	}
}
