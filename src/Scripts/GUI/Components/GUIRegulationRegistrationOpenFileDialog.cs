/*
 * File picker panel. It lists the directories and accepted document or image files of CurrentPath
 * in a scroll list. Clicking a directory navigates into it, and clicking a file highlights it and
 * records its FileInfo. An empty CurrentPath is the top level, which lists the logical drives. The
 * back button moves to the parent or to the drive list. Start must be called to begin in the
 * working directory. SelectFileButtons is public so the owner can react to the selection.
 */
using UnityEngine;
using System.IO;
using System;
using System.Linq;

namespace AssemblyCSharp
{
	public class GUIRegulationRegistrationOpenFileDialog:GUILayoutPanel
	{
		private GUILabel mCaption;
		private GUIFilePathLayout mPathContainer;
		private GUIScrollList mScrollList;
		private GUIImage mScrollBg;
		public GUISelectFileButtonLayout SelectFileButtons;

		public GUIRegulationRegistrationOpenFileDialog (PrivotiaApplicationBase app, string name)
			: base(app, name, AppLayoutNames.Unity_Open_File_Dialog)
		{
			CreateForm();

			mPathContainer.FolderBack.OnClick += HandleOnClickFolderBack;
			mPathContainer.Path.Alignment = TextAnchor.MiddleLeft;
			mScrollList.OnItemSelected += HandleOnItemSelected;
		}

		/// <summary>
		/// Path shown in the path bar; string.Empty means the drive list is shown.
		/// </summary>
		public string CurrentPath {
			get;
			set;
		}

		/// <summary>
		/// Set on every item click, so after clicking a directory it describes that directory
		/// rather than a file.
		/// </summary>
		public FileInfo CurrentFileInfo {
			get;
			set;
		}


		public void Start(){
			CurrentPath = Directory.GetCurrentDirectory();
			RefreshScrollList(mScrollList);
		}

		/// <summary>
		/// At a drive root GetParent returns null, so the view moves to the drive list. From the
		/// drive list, the empty path makes GetParent throw; that exception is swallowed and the
		/// path stays empty.
		/// </summary>
		void HandleOnClickFolderBack ()
		{

			DirectoryInfo info = null;
			try 
			{
				info = Directory.GetParent(CurrentPath); 
			} 
			catch (Exception){}

			if (info != null) { CurrentPath = Directory.GetParent (CurrentPath).FullName;}
			else { CurrentPath = string.Empty; }

			RefreshScrollList (mScrollList);
		}

		void HandleOnItemSelected (object sender, GameItemSelectedEventArgs e)
		{
			var item = (GUIOpenFileScrollItem)e.Item;
			CurrentPath = item.GetFullName();
			CurrentFileInfo = item.GetFileInfo();
			mPathContainer.Path.Text = CurrentPath;

			// A directory click reloads the list for the new path. A file click keeps the list and
			// recolours it: the chosen item gets the link font colour and every other item turns
			// white.
			if (item.IsDir()) {
				RefreshScrollList (mScrollList);
			} else {
				foreach (var comp in mScrollList) {
					if (comp is GUIOpenFileScrollItem) {
						if (comp.Equals (item)) {
							((GUIOpenFileScrollItem)comp).Label.TextColor =  Game.Resources.PersonalDetailsEditLinkFont.color;
						} else {
							((GUIOpenFileScrollItem)comp).Label.TextColor = new Color(1,1,1,1);
						}
					}
				}
			}

			RequestLayout ();
		}

		private void RefreshScrollList(GUIScrollList scrollList){
			mPathContainer.Path.Text = CurrentPath;
			scrollList.Clear (false);

			// Top level: one entry per logical drive, each treated as a directory.
			if (CurrentPath == string.Empty) {
				var drives = Directory.GetLogicalDrives();
				foreach (var drive in drives)
				{
					var item = new GUIOpenFileScrollItem (scrollList.Game,new DirectoryInfo (drive), true);
					scrollList.AddItem (item, false);
				}
			} else {
				try
				{
					var dir = new DirectoryInfo(CurrentPath);
					var dirs = dir.GetDirectories();
					// Keeps files whose lowercased extension occurs in the pattern string and
					// whose size is under 5,000,000 bytes. Directories are added first, then the
					// files.
					var files =  dir.GetFiles().Where(s => ("*.jpg;*.jpeg;*.gif;*.doc;*.docx;*.rtf;*.pdf;*.png;*.tiff;*.tif").Contains(Path.GetExtension(s.FullName).ToLower()) && s.Length < 5000000);
					foreach (var d in dirs) 
					{
						var item = new GUIOpenFileScrollItem (scrollList.Game,d, true);
						scrollList.AddItem (item, false);
					}
					foreach (var f in files) 
					{
						var item = new GUIOpenFileScrollItem (scrollList.Game,f, false);
						scrollList.AddItem (item, false);
						item.Label.TextColor = new Color(1,1,1,1);
					}
				} 
				catch (Exception)
				{

				}
			}
			RequestLayout ();
		}

		private void CreateForm(){
			AddChild (mCaption = new GUILabel (Game, AppLayoutNames.Unity_Label_Caption,
				AppLayoutNames.Unity_Label_Caption,
				Game.Resources.CreateAccountDialogCaptionFont));

			mCaption.Alignment = TextAnchor.MiddleLeft;
			mCaption.SetResourceText ("SelectFile");
			AddChild(mPathContainer = new GUIFilePathLayout(Game));

			AddChild(mScrollBg = new GUIImage(Game, AppLayoutNames.Unity_Scroll_Area,
				Game.Resources.SpriteSheetCommon.Unity_Image_OpenAccount_Field.Name));
			mScrollBg.HorizontalStretch = true;
			mScrollBg.VerticalStretch = true;

			AddChild(mScrollList = new GUIScrollList(Game, AppLayoutNames.Unity_Scroll_Area));
			AddChild (SelectFileButtons = new GUISelectFileButtonLayout(Game));

		}
	}
}
