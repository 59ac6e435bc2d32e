/*
 * Builds a drop-down combobox from an editable inner item (a text field plus a button) and a popup
 * scroll list of items. Picking from the list closes it, copies the item's text into the field and
 * raises ItemSelected. Typing fires TextChanged, which opens and filters the list when AutoList is
 * set. Finishing an edit calls SelectText, which matches the typed text to an item ignoring case.
 * Edits mark the selection dirty, so SelectedIndex looks up the index again from the field text on
 * its next read.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUICombobox : GUIDropdownControlBase
	{
		public event EventHandler<GameItemSelectedEventArgs> ItemSelected;
		public GUIComboboxInnerItem InnerItem{get; private set;}

		/// <summary>
		/// Cached selection, -1 for none; only valid while mSelectionDirty is false.
		/// </summary>
		private int mSelectedIndex = -1;
		public GUIScrollList Items{get; private set;}

		/// <summary>
		/// Lower-cased field text used by OnFilter; null or empty means no filtering.
		/// </summary>
		private string mFilter;
		/// <summary>
		/// Set on every text change and cleared when an item is picked, so the index follows typed
		/// text only when it is next read.
		/// </summary>
		private bool mSelectionDirty;

		public GUICombobox (PrivotiaApplicationBase app, string name) : this(app, name, name) 
		{
		}

		/// <summary>
		/// Uses the default setup, then swaps the field and list backgrounds for the open-account
		/// sprite and uses a white caret.
		/// </summary>
		public static GUICombobox CreateOpenAccount(PrivotiaApplicationBase app, string name)
		{
			GUICombobox combo = CreateDefault (app, name);

			combo.InnerItem.BackgroundDrawable = app.Resources.SpriteSheetCommon.Unity_Image_OpenAccount_Field.Name;
			combo.Items.BackgroundDrawable = app.Resources.SpriteSheetCommon.Unity_Image_OpenAccount_Field.Name;
			combo.InnerItem.Selected.SetCaretColor (Color.white);
			return combo;
		}

		public static GUICombobox CreateDefaultWhite(PrivotiaApplicationBase app, string name)
		{
			GUICombobox combo = CreateDefault (app, name);
			combo.InnerItem.Selected.SetFontInfo (app.Resources.ComboFontWhite);
			combo.Items.BackgroundDrawable = app.Resources.SpriteSheetCommon.Unity_Field_Regular.Name;
			combo.InnerItem.Selected.SetCaretColor (Color.black);
			combo.InnerItem.BackgroundDrawable = app.Resources.SpriteSheetCommon.Unity_Field_Regular.Name;
			combo.InnerItem.Selected.ErrorBackgroundDrawableName = app.Resources.SpriteSheetCommon.Unity_Field_Highlighted.Name;
			return combo;
		}

		/// <summary>
		/// Starts from CreateForm instead of CreateDefault, so the inner item keeps its caption but
		/// has its label turned off.
		/// </summary>
		public static GUICombobox CreateDefaultFormWhite(PrivotiaApplicationBase app, string name)
		{
			GUICombobox combo = CreateForm (app, name);
			combo.InnerItem.BackgroundDrawable = app.Resources.SpriteSheetCommon.Unity_Field_Regular.Name;
			combo.InnerItem.Selected.SetFontInfo (app.Resources.ComboFontWhite);
			combo.Items.BackgroundDrawable = app.Resources.SpriteSheetCommon.Unity_Field_Regular.Name;
			combo.InnerItem.Selected.ErrorBackgroundDrawableName = app.Resources.SpriteSheetCommon.Unity_Field_Highlighted.Name;
			combo.InnerItem.Selected.ToogleLabel (false);
			combo.InnerItem.Selected.SetCaretColor (Color.black);
			return combo;
		}

		public bool AutoList{get;set;}
		public bool AutoClose{get;set;}

		private void TextEdited(object sender, EventArgs args)
		{
			SelectText (InnerItem.SelectedText, true);
		}

		private void TextChanged(object sender, EventArgs args)
		{
			DoFilter ();
		}

		/// <summary>
		/// AutoClose wins over AutoList: when it is set, the list is only closed and never
		/// filtered. With neither flag set, nothing happens. Otherwise the list is popped open if
		/// needed, the filter is refreshed from the field text, and the list is asked to filter
		/// again.
		/// </summary>
		private void DoFilter()
		{
			if (AutoList && !AutoClose)
			{
				if (!Items.IsPopped && !Items.IsPopping) 
				{
					DropDownCombobox ();
				}

				mFilter = InnerItem.Selected.Text;
				if(mFilter != null)
				{
					mFilter = mFilter.ToLower();
				}

				Items.InvokeFilter ();
			}
			if (AutoClose) 
			{
				CloseCombobox ();
			}
		}

		public static GUICombobox CreateFlat(PrivotiaApplicationBase app, string name)
		{
			GUICombobox combo = new GUICombobox (app, name, name, AppLayoutNames.Unity_Layout_Combo_Flat);
			return combo;
		}

		/// <summary>
		/// Puts the drop-down layout on the whole control, removes the caption from the inner item,
		/// then uses stretch matchers and shrinks the control to the inner item's original
		/// rectangle.
		/// </summary>
		public static GUICombobox CreateDefault(PrivotiaApplicationBase app, string name)
		{
			GUICombobox combo = new GUICombobox (app, name, AppLayoutNames.Unity_Layout_Dropdown);
			combo.InnerItem.DefaultMatcher = new GameProportionalStrechLayoutMatcher ();
			combo.InnerItem.RemoveCaption (AppLayoutNames.Unity_Combo_Default);
			combo.InnerItem.DropDownDrawable = app.Resources.SpriteSheetCommon.Unity_Dropdown_Arrows.Name;
			Rect originalPos = combo.GetComponentOriginalPosition (combo.InnerItem.UniqueName);
			combo.InnerItem.OverrideMatcher = new GameStretchMatcher ();
			combo.DropDownItem.OverrideMatcher = new GameStretchMatcher ();
			combo.ReduceTo (originalPos);
			return combo;
		}

		public static GUICombobox CreateForm(PrivotiaApplicationBase app, string name)
		{
			GUICombobox combo = new GUICombobox (app, name, AppLayoutNames.Unity_Layout_Dropdown, AppLayoutNames.Unity_Calendar_InnerItem);
			combo.InnerItem.DropDownDrawable = app.Resources.SpriteSheetCommon.Unity_Dropdown_Arrows.Name;
			Rect originalPos = combo.GetComponentOriginalPosition (combo.InnerItem.UniqueName);
			combo.InnerItem.OverrideMatcher = new GameStretchMatcher ();
			combo.DropDownItem.OverrideMatcher = new GameStretchMatcher ();
			combo.ReduceTo (originalPos);
			return combo;
		}

		public GUICombobox (PrivotiaApplicationBase app, string name, string layoutName) : this(app, name, layoutName, null)
		{
		}

		public GUICombobox (PrivotiaApplicationBase app, string name, string layoutName, string innerLayout) :
		    base(app, name, layoutName)
		{
			// Assigning SelectedIndex to itself reruns its setter, which rewrites the field text
			// through the string resource lookup once terms are loaded.
			Game.TermsLoaded += () => 
			{
				SelectedIndex = SelectedIndex;
			};

			if (innerLayout == null) 
			{
				InnerItem = new GUIComboboxInnerItem (app, AppLayoutNames.Unity_Combo);
			}
			else 
			{
				InnerItem = new GUIComboboxInnerItem (app, AppLayoutNames.Unity_Combo, innerLayout);
			}

			Items = new GUIScrollList (app, AppLayoutNames.Unity_Dropdown, null, app.Resources.SpriteSheetCommon.Unity_Scroller.Name, app.Resources.DefaultListProperties);
			Items.BackgroundDrawable = app.Resources.SpriteSheetCommon.Unity_Image_Dropdown_BG.Name;
			Items.MakePopup (Game.Resources.DefultComoboPopup);
			Items.Wrap = true;
			InnerItem.DropDownDrawable = Game.Resources.SpriteSheetCommon.Unity_Button_DropdownNObg.Name;

			// The list stays hidden until the drop-down button is clicked.
			Items.Visible = false;

			AddChild (InnerItem);
			AddChild (Items);
			
			InnerItem.OnDropdownClick += dropDownClick;
			Items.OnItemSelected += selected;

			// TextChanged has two handlers: one filters the list and the other marks the selection
			// dirty.
			InnerItem.Selected.TextChanged += TextChanged;
			InnerItem.Selected.DoneEditing += TextEdited;

			Items.Filter += OnFilter;

			InnerItem.Selected.TextChanged += Edited;
			InnerItem.Selected.Focused +=OnFocused;
		}

		private void OnFocused(object sender, EventArgs e)
		{
			if (Items != null && !Items.IsPopped && !Items.IsPopping)
			{
				DropDownCombobox ();
			}
		}

		/// <summary>
		/// Tab, Return and keypad Enter close the list on whichever frame they are pressed.
		/// </summary>
		protected override void Update ()
		{
			base.Update ();
			if (Input.GetKeyDown (KeyCode.Tab) || Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
			{
				CloseCombobox();
			}
		}

		private void Edited(object sender, EventArgs e)
		{
			mSelectionDirty = true;
		}

		/// <summary>
		/// Leaves res unchanged when there is no filter. An item with no text interface and no Tag
		/// gets Value false. Otherwise Value is set to true when the item's lower-cased text does
		/// not contain the filter. For example, with filter "ab", "Cab" is left alone and "Xyz" is
		/// set to true.
		/// </summary>
		private void OnFilter(GUIScrollList.FilterItemResult res)
		{
			if (mFilter == null)
			{
				return;
			}

			if (mFilter.Length == 0)
			{
				return;
			}

			string currentValue = string.Empty;
			if (res.Component is IGUITextEnabled) 
			{
				currentValue = ((IGUITextEnabled)res.Component).Text;
				if (currentValue == null)
				{
					currentValue = string.Empty;
				}
				currentValue = currentValue.ToLower();
			}
			else
			{
				if (res.Component.Tag == null)
				{
					res.Value = false;
					return;
				}
				
				currentValue = res.Component.Tag.ToString().ToLower();
			}

			if (!currentValue.Contains(mFilter))
			{
				res.Value = true;
			}
		}

		public override void OnLayout (Rect newPosition)
		{
			base.OnLayout (newPosition);
			MatchDropDown ();
		}

		/// <summary>
		/// Lines the popup list up horizontally with the inner item's background, keeping the
		/// list's own y and height.
		/// </summary>
		protected virtual void MatchDropDown()
		{
			Rect pos = DropDownItem.Position;
			pos.x = InnerItem.mBackground.Position.x;
			pos.width = InnerItem.mBackground.Position.width;
			DropDownItem.Position = pos;
		}

		private void dropDownClick(object sender, EventArgs args)
		{
			Items.Visible = true;
			DropDownCombobox ();
		}

		/// <summary>
		/// Picks an item's text in this order: SelectionText when the item has it, then Text, then
		/// Tag.ToString(). A null item, or one with none of these, gives an empty string.
		/// </summary>
		private string TextFromComp(GUIComponent comp)
		{
			string result = string.Empty;

			if (comp != null)
			{
				if (comp is IGUITextEnabled)
				{
					if (comp is IGUISelectionText) 
					{
						result = ((IGUISelectionText) comp).SelectionText;
					}
					else
					{
						result = ((IGUITextEnabled) comp).Text;
					}
				} 
				else if (comp.Tag != null) 
				{
					result = comp.Tag.ToString ();			
				}
			}

			return result;
		}

		/// <summary>
		/// The filter is cleared first so the list is not left filtered once it closes. Clearing
		/// the dirty flag keeps the next SelectedIndex read from replacing args.Index with a text
		/// lookup.
		/// </summary>
		private void selected(object sender, GameItemSelectedEventArgs args)
		{
			mFilter = null;

			CloseCombobox ();

			mSelectedIndex = args.Index;
			mSelectionDirty = false;
			string text = string.Empty;

			GUIComponent comp = args.Item;
			text = TextFromComp (comp);

			InnerItem.Selected.Text = text;
			
			if (ItemSelected != null) {
				ItemSelected (this, args);
			}
		}

		/// <summary>
		/// Exact, case-sensitive match on item text. Returns the first matching index, or -1.
		/// </summary>
		public int FindComponentIndex(string data)
		{
			for (int i = 0; i < Items.Count; i++) {
				GUIComponent comp = Items.GetItem (i);
				string text = null;
				text = TextFromComp (comp);
				if (text == data) {
					return i;
				}
			}

			return -1;
		}

		public object SelectedTag
		{
			get
			{
				GUIComponent comp = SelectedItem;
				if(comp == null)
				{
					return null;
				}

				return comp.Tag;
			}
		}

		public GUIComponent SelectedItem
		{
			get
			{
				int index = SelectedIndex;
				if(index < 0)
				{
					return null;
				}

				return Items.GetItem(index);
			}
		}

		private string GetItemText(int index)
		{
			string result = null;

			if (index >= 0 && index < Items.Count) 
			{
				GUIComponent comp = Items.GetItem(index);
				result = TextFromComp (comp);
			}
			
			return result;
		}
		
		public int SelectedIndex
		{	
			// An index past the end is clamped to Count - 1, so an empty list gives -1. For
			// example, a cached 5 with three items becomes 2.
			get
			{
				if (mSelectionDirty) 
				{
					mSelectionDirty = false;
					mSelectedIndex = FindComponentIndex (InnerItem.SelectedText);
				}
			
				if (mSelectedIndex >= Items.Count) 
				{
					mSelectedIndex = Items.Count - 1;
				}

				return mSelectedIndex;
			}

			// The value is clamped the same way as in the getter; then the field shows the item's
			// text, or an empty string when there is no selection.
			set
			{
				mSelectedIndex = value;
				if (mSelectedIndex >= Items.Count) 
				{
					mSelectedIndex = Items.Count - 1;
				}

				if (mSelectedIndex >= 0)
				{
					string text = null;
					text = TextFromComp(SelectedItem);

					InnerItem.SelectedText = text;
				}
				else
				{
					InnerItem.SelectedText = String.Empty;
				}
			}
		}

		public override GUIComponent DropDownItem {
			get {
				return Items;
			}
		}

		/// <summary>
		/// Raises ItemSelected with the clamped index, even when it did not change.
		/// </summary>
		public void SelectAndInvoke(int index)
		{
			SelectedIndex = index;

			GUIComponent component = SelectedItem;

			if (ItemSelected != null) {
				ItemSelected (this, new GameItemSelectedEventArgs (index, component));
			}
		}

		/// <summary>
		/// Clears the selection, then looks for an item whose text equals the given text, ignoring
		/// case. Text that is empty or only whitespace just clears the field. On a match, the
		/// item's original casing is written back to the field. The filter is rerun and
		/// ItemSelected fires only when invoke is true and the index differs from the cached one.
		/// </summary>
		public void SelectText(string text, bool invoke)
		{
			int oldselected = mSelectedIndex;

			SelectedIndex = -1;
			if (text == null || text.Trim ().Length == 0) {
				InnerItem.Selected.Text = string.Empty;
			} else {
				string lowertext = text.ToLower ();
				for (int i = 0; i < Items.Count; i++) {
					string newtext = GetItemText (i);
					string oldtext = newtext;
					if (newtext != null)
						newtext = newtext.ToLower ();
					if (newtext == lowertext) {
						SelectedIndex = i;
						// Overwrites the text set by the SelectedIndex setter with the item's
						// exact text.
						InnerItem.Selected.Text = oldtext;
						break;
					}
				}
			}

			if ((oldselected != mSelectedIndex) && invoke) 
			{
				DoFilter ();

				if(ItemSelected != null)
				{
					if(mSelectedIndex == -1)
						ItemSelected (this, new GameItemSelectedEventArgs (mSelectedIndex, null));
					else
						ItemSelected (this, new GameItemSelectedEventArgs (mSelectedIndex, Items.GetItem(mSelectedIndex)));
				}
			}
		}

		private void CloseCombobox()
		{
			CloseDropDown ();
		}

		private void DropDownCombobox()
		{
			DropDown ();
		}

		/// <summary>
		/// With AutoList on and AutoClose off, DoFilter reads the filter back from the now empty
		/// field, which leaves OnFilter with nothing to filter on.
		/// </summary>
		protected override void ClearInput ()
		{
			InnerItem.SelectedText = string.Empty;
			mFilter = string.Empty;
			DoFilter ();
		}
	}
}
