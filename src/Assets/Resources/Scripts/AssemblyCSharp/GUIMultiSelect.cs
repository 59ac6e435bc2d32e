using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
  /// <summary>
  /// Class will present list of IGUIMultiSelectItems as buttons.
  /// </summary>
  public class GUIMultiSelect : GUIBackgroundLayoutPanel
  {
    private List<IGUIMultiSelectItem> mItems = new List<IGUIMultiSelectItem>();
    private List<GUIComponent> Components = new List<GUIComponent>();
    private Dictionary<string, int> mIdToIndex = new Dictionary<string, int>();
    private IGUIMultiSelectItem mSelected = null;
    private MeasureAndMatcher measurer;
    public GUIMultiSelect(PrivotiaApplicationBase app, string name, string layout, IEnumerable<IGUIMultiSelectItem> items)
      : base(app, name, layout, null)
    {
      // Items are built before measurer exists, so OnLayout must not depend on measurer until the
      // constructor finishes.
      ResetItems(items);
      measurer = new MeasureAndMatcher(app);
    }

    public GUIMultiSelect(PrivotiaApplicationBase app, string layout, IEnumerable<IGUIMultiSelectItem> items)
      : this(app, layout, layout, items)
    {
    }

    public event EventHandler<MultiSelectItemSelectedEventArgs> OnItemSelected;

    /// <summary>
    /// Gets the largest position that covers all children.
    /// can be very useful for GUI that need background image.
    /// </summary>
    /// <returns></returns>
    public Rect BoundComponents()
    {
      // With no components, an empty rect at the origin is returned.
      if (Components.Count == 0)
      {
        return new Rect();
      }
      Rect p = Components[0].Position;
      foreach(GUIComponent comp in Components)
      {
        p = p.Union(comp.Position);
      }
      return p;
    }
    /// <summary>
    /// Called to replace items presented in multi select.
    /// previous items are destroyed.
    /// </summary>
    /// <param name="items"></param>
    public void ResetItems(IEnumerable<IGUIMultiSelectItem> items)
    {
      foreach (GUIComponent comp in Components)
      {
        RemoveChild(comp);
      }
      Components.Clear();
      mItems.Clear();
      mIdToIndex.Clear();
      mItems.AddRange(items);
      // i counts only the buttons actually created. mIdToIndex therefore maps each Id to its index
      // in Components. Buttons are named Unity_Button_1, Unity_Button_2 and so on.
      int i = 1;
      // Create buttons for each item, with images.
      foreach (IGUIMultiSelectItem item in mItems)
      {
        string unityname = "Unity_Button_" + i;
        // When Ids repeat, only the first item gets a button; later duplicates are skipped but
        // remain in mItems.
        if (mIdToIndex.ContainsKey(item.Id))
        {
          continue;
        }
        mIdToIndex.Add(item.Id, i - 1);
        i++;
        GUIComponent comp = item.CreateComponent(Game, unityname);
        Components.Add(comp);
        AddChild(comp);
        // ButtonClick and SelectedItem find the item again through Tag.
        comp.Tag = item;
        IGUIToogleClickable toggle = comp as IGUIToogleClickable;
        if (toggle != null)
        {
          // Every button starts untoggled, and its clicks are routed to ButtonClick.
          toggle.Toogle(false);
          toggle.OnClickWithArgs += ButtonClick;
        }
      }
      RequestLayout();
    }

    /// <summary>
    /// Arranges the buttons to usual list (scaled! not stretched).
    /// </summary>
    /// <param name="newPosition"></param>
    public override void OnLayout(Rect newPosition)
    {
      base.OnLayout(newPosition);
      // Without Wrap, only the base layout applies.
      if (!Wrap)
      {
        return;
      }
      if (Components == null || Components.Count == 0 || !(Components[0] is IWidthMeasurable))
      {
        return;
      }      
      // Every component must implement IWidthMeasurable here, because Cast throws on the first
      // that does not. The results are assigned to components in order.
      measurer.Match(Position, Components.Cast<IWidthMeasurable>().ToArray(), 25);
      int i = 0;
      foreach (GUIComponent comp in Components)
      {
        comp.Position = measurer.Result[i];
        i++;
      }      
    }

    /// <summary>
    /// Gets the item by name.
    /// it will return null if no id found.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GUIComponent GetItem(string name)
    {
      int index;
      if (mIdToIndex.TryGetValue(name, out index))
      {
        return Components[index];
      }
      return null;
    }

    public void SetEnabled(string name, bool enabled)
    {
      int index;
      if (mIdToIndex.TryGetValue(name, out index))
      {
        if (index < 0 || index > mItems.Count)
        {
          return;
        }
        IGUIDisable comp = Components[index] as IGUIDisable;
        comp.SetEnabled(enabled);
      }
    }

    private void ButtonClick(object sender, EventArgs args)
    {
      GUIComponent comp = (GUIComponent)sender;
      IGUIMultiSelectItem sel = (IGUIMultiSelectItem)comp.Tag;
      // Select the button, 
      SelectAndInvoke(sel.Id);
    }
    public bool AutoArrange
    {
      get;
      set;
    }

    /// <summary>
    /// Toogles buttons to select item
    /// all others will be untoggled.
    /// </summary>
    public string SelectedItem
    {
      get
      {
        if (mSelected == null)
        {
          return null;
        }
        return mSelected.Id;
      }
      set
      {
        string item = value;        
        // Exactly the child whose item has this Id is toggled on, and all others are toggled off.
        // An unknown or null Id leaves everything off with no selection. This setter never raises
        // OnItemSelected.
        mSelected = null;
        foreach (GUIComponent comp in Children)
        {
          IGUIMultiSelectItem mitem = comp.Tag as IGUIMultiSelectItem;
          if (mitem == null)
          {
            //does not control item.
            continue;
          }

          IGUIToogleClickable toogle = comp as IGUIToogleClickable;
          if (mitem.Id == item)
          {            
            if (toogle != null)
            {
              toogle.Toogle(true);
            }
            mSelected = mitem;
          }
          else
          {
            if (toogle != null)
            {
              toogle.Toogle(false);
            }
          }
        }
      }
    }
    /// <summary>
    /// Selectes the item basic on index.
    /// </summary>
    /// <param name="index"></param>
    public void SelectAndInvoke(int index)
    {
      // Indexes past the end of mItems are ignored.
      if (index >= mItems.Count)
      {
        return;
      }
      string item = mItems[index].Id;
      SelectedItem = item;
      // notify invokee
      if (OnItemSelected != null)
      {
        OnItemSelected(this, new MultiSelectItemSelectedEventArgs(item, index));
      }
    }
    public void SelectAndInvoke(string item)
    {
      int index;
      // Unknown Ids are ignored and raise no event. A known Id raises OnItemSelected even if it
      // was already selected.
      if (!mIdToIndex.TryGetValue(item, out index))
      {
        return;
      }
      SelectedItem= item;
      // notify invokee
      if (OnItemSelected != null)
      {
        OnItemSelected(this, new MultiSelectItemSelectedEventArgs(item, index));
      }
    }

    public bool Wrap { get; set; }

  }
}
