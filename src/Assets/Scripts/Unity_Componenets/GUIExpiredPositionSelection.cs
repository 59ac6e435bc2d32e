/*
 * A filter bar made of a date dropdown and an asset combobox. Any selection in either raises
 * Requery so the owner can reload its data. The asset list starts with an "allAssets" entry,
 * followed by the connection's assets for the game last passed to SelectGame. The list is rebuilt
 * on SelectGame, on RefreshData, and when the connection reports it is initialized or the platform
 * is ready.
 */
using System;
using System.Linq;
using UnityEngine;
namespace AssemblyCSharp
{
  public class GUIExpiredPositionSelection : GUILayoutPanel
  {
    /// <summary>
    /// Game last given to SelectGame; it is null until then and is passed unchanged to
    /// GetAllAssets.
    /// </summary>
    private string mGame;

    /// <summary>
    /// Raised with no arguments; listeners read From and Asset to see the current filters.
    /// </summary>
    public event Action Requery;

    public GUICalendarDropDown From { get; private set; }

    public GUICombobox Asset { get; private set; }

    public GUIExpiredPositionSelection(PrivotiaApplicationBase app, string name)
      : base(app, name, AppLayoutNames.Unity_Combo_Container_expired)
    {
      this.DefaultMatcher = (IGameLayoutScreenMatcher) new GameCustomAnchorMatcher(new Vector2(1f, 0.0f), true);
      this.AddChild((GUIComponent) (this.From = GUICalendarDropDown.CreateDefaultWhite(app, AppLayoutNames.Unity_Calendar_Dropdown)));
      this.From.InnerItem.Caption.SetResourceText("expiredPositionDate");
      this.From.ItemSelected += new Action<DateTime?>(this.FromItemSelect);
      this.AddChild((GUIComponent) (this.Asset = GUICombobox.CreateDefaultFormWhite(app, AppLayoutNames.Unity_Combo2)));
      this.Asset.InnerItem.Caption.SetResourceText("asset");
      this.Asset.InnerItem.Selected.Alignment = TextAnchor.MiddleLeft;
      this.Asset.InnerItem.Selected.EmptyText = "allAssets";
      this.Asset.ItemSelected += new EventHandler<GameItemSelectedEventArgs>(this.itemSelected);
      this.Asset.AutoList = true;
      // Both connection events go to the same handler, which reloads the asset list.
      app.Model.Connection.OnInitialized += new EventHandler(this.initialized);
      app.Model.Connection.OnPlatformReady += new EventHandler(this.initialized);
      this.From.InnerItem.Caption.Alignment = TextAnchor.MiddleLeft;
      this.Asset.InnerItem.Caption.SetFontInfo(app.Resources.ExpiredPositionComboCaptionFont);
      this.Asset.InnerItem.Selected.SetFontInfo(app.Resources.ExpiredPositionComboSelectedFont);
      this.From.InnerItem.Caption.SetFontInfo(app.Resources.ExpiredPositionComboCaptionFont);
      this.From.InnerItem.Selected.SetFontInfo(app.Resources.ExpiredPositionComboSelectedFont);
    }

    /// <summary>
    /// Overrides the MiddleLeft caption alignment set for From in the constructor.
    /// </summary>
    public void AlignCenter()
    {
      this.From.InnerItem.Caption.Alignment = TextAnchor.MiddleCenter;
      this.Asset.InnerItem.Caption.Alignment = TextAnchor.MiddleCenter;
    }

    private void itemSelected(object sender, GameItemSelectedEventArgs e)
    {
      GameLogger.DebugLog((object) "combo item select");
      // With no subscriber the selection is only logged.
      if (this.Requery == null)
        return;
      this.Requery();
    }

    private void FromItemSelect(DateTime? t)
    {
      GameLogger.DebugLog((object) "From item select");
      if (this.Requery == null)
        return;
      this.Requery();
    }

    private void initialized(object sender, EventArgs e)
    {
      this.RefreshData();
    }

    public void SelectGame(string game)
    {
      this.mGame = game;
      this.refreshAssets();
    }

    /// <summary>
    /// Clears the list and builds it again. The first entry has a null Tag and shows the allAssets
    /// term, and the game's assets follow it.
    /// </summary>
    private void refreshAssets()
    {
      this.Asset.Items.Clear(false);
      GUIButton guiButton = new GUIButton(this.Game, string.Empty, (string) null);
      guiButton.Tag = (object) null;
      guiButton.TapOnly = true;
      guiButton.Truncate = true;
      guiButton.SetTextResources(this.Game.Resources.StringNameablesFont, TextAnchor.MiddleCenter, "allAssets");
      this.Asset.Items.AddItem((GUIComponent) guiButton, true);
      // Cast<INameString> throws InvalidCastException if an asset does not implement INameString.
      this.Asset.Items.AddItems(ListItemCreator.FromStringNameables(this.Game, this.Game.Model.Connection.GetAllAssets(this.mGame).Cast<INameString>()), true);
    }

    public override void RefreshData()
    {
      base.RefreshData();
      this.refreshAssets();
    }
  }
}
