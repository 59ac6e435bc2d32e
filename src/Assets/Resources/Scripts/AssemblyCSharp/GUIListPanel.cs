/*
 * Stacks child components in one column, or in one row when Horizontal is set, and scales them to
 * fill the panel's rectangle. The panel's natural size comes from the children's default sizes:
 * summed along the stacking axis and the largest value across it, recomputed whenever a child is
 * added or removed. AddChild and RemoveChild set a pending-layout flag, and OnGUI clears it by
 * running OnLayout on the current Position. Update, data refresh, visibility and collapse calls
 * are passed to every child.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
  public class GUIListPanel : GUIComponent, IGUIContainer, IGUIDefaultSizeable
  {
    public GUIListPanel(PrivotiaApplicationBase game, string name) : base(name, game)
    {
      XMirror = false;
    }

    private bool mTabEndPoint;
    public bool IsTabEndPoint
    {
      get { return mTabEndPoint; }
      set { mTabEndPoint = value; }
    }

    public override string GUIType
    {
      get { return "LayoutPanel"; }
    }

    public bool XMirror { get; set; }

    public bool Horizontal { get; set; }
    /// <summary>
    /// Vertical example: children of 100x20 and 80x30 give DefaultHeight 50 and DefaultWidth 100,
    /// while horizontally the same children give DefaultWidth 180 and DefaultHeight 30. The cast
    /// holds because AddChild rejects other components. With no children both sizes become 0.
    /// </summary>
    private void CalcDefaultSize()
    {
      if (!Horizontal)
      {
        float sumY = 0;
        float maxWidth = 0;

        foreach (GUIComponent comp in mChildren)
        {
          IGUIDefaultSizeable defSize = (IGUIDefaultSizeable)comp;
          sumY += defSize.DefaultSizeY;
          maxWidth = Mathf.Max(defSize.DefaultSizeX, maxWidth);
        }

        DefaultHeight = sumY;
        DefaultWidth = maxWidth;
      }
      else
      {
        float sumX = 0;
        float maxHeight = 0;

        foreach (GUIComponent comp in mChildren)
        {
          IGUIDefaultSizeable defSize = (IGUIDefaultSizeable)comp;
          sumX += defSize.DefaultSizeX;
          maxHeight = Mathf.Max(defSize.DefaultSizeY, maxHeight);
        }

        DefaultWidth = sumX;
        DefaultHeight = maxHeight;
      }
    }

    protected override void OnInheritedVisiblityChanged()
    {
      base.OnInheritedVisiblityChanged();
      foreach (GUIComponent comp in mChildren)
      {
        comp.NotifiyInhertitedVisibilty(InheritedVisible);
      }
    }

    public bool Proportional { get; set; }

    private List<GUIComponent> mChildren = new List<GUIComponent>();
    public float DefaultHeight { get; private set; }

    public float DefaultWidth { get; private set; }

    public int DefaultSizeX
    {
      get { return (int)DefaultWidth; }
    }

    public int DefaultSizeY
    {
      get { return (int)DefaultHeight; }
    }

    public override bool ProccessEvent(EventType type)
    {
      return true;
    }

    public void NotifyChildrenAncestorChanged()
    {
      foreach (GUIComponent comp in mChildren)
      {
        comp.NotifyAncestorChanged(EventArgs.Empty);
      }
    }
    public override void RefreshData()
    {
      base.RefreshData();
      foreach (GUIComponent comp in mChildren)
      {
        comp.RefreshData();
      }
    }

    /// <summary>
    /// The offset is taken before base.Collapse runs, so it is measured from the panel's position
    /// before the call, and each child moves by the same amount. Example: a panel at (10,10)
    /// collapsing to (0,5) gives (-10,-5), which moves a child at (30,40) to (20,35).
    /// </summary>
    public override void Collapse(float x, float y)
    {
      float diffx = -Position.x + x;
      float diffy = -Position.y + y;

      base.Collapse(x, y);
      foreach (GUIComponent comp in mChildren)
      {
        comp.Collapse(comp.Position.x + diffx, comp.Position.y + diffy);
      }
    }

    /// <summary>
    /// Set while a child's Parent is assigned, so that if the assignment calls back into AddChild
    /// or RemoveChild, the nested call returns false and leaves the list unchanged.
    /// </summary>
    private bool mSuspendChildren;
    /// <summary>
    /// Components without IGUIDefaultSizeable throw because sizing and layout read their default
    /// sizes. There is no duplicate check, so adding a component twice lists it twice.
    /// </summary>
    public virtual bool AddChild(GUIComponent comp)
    {
      if (mSuspendChildren)
      {
        return false;
      }
      if (!(comp is IGUIDefaultSizeable))
      {
        throw new NotImplementedException();
      }
      mSuspendChildren = true;
      comp.Parent = this;
      mSuspendChildren = false;
      mChildren.Add(comp);
      mLayoutRequired = true;
      CalcDefaultSize();
      return true;
    }

    /// <summary>
    /// The parent is cleared and layout is flagged even when comp was not a child, but the default
    /// size is recomputed only when something was removed.
    /// </summary>
    public bool RemoveChild(GUIComponent comp)
    {
      if (mSuspendChildren)
      {
        return false;
      }
      mSuspendChildren = true;
      comp.Parent = null;
      mSuspendChildren = false;
      mLayoutRequired = true;
      bool success = mChildren.Remove(comp);
      if (success)
      {
        CalcDefaultSize();
      }

      return success;
    }

    public bool ContainsChild(GUIComponent comp)
    {
      return mChildren.Contains(comp);
    }

    public IEnumerable<GUIComponent> Children
    {
      get
      {
        foreach (GUIComponent comp in mChildren)
        {
          yield return comp;
        }
      }
    }

    public IGUIContainer GetParent()
    {
      return Parent;
    }

    /// <summary>
    /// Example, vertical: a 200x100 rect with default size 100x50 gives both scales 2, so a 100x20
    /// child gets 200x40 and an 80x30 child gets 160x60, stacked from the top. With Proportional,
    /// each child takes the full width and keeps its own aspect ratio. No child is positioned when
    /// either default dimension is 0, which avoids dividing by zero.
    /// </summary>
    public override void OnLayout(Rect newPosition)
    {
      base.OnLayout(newPosition);
      CalcDefaultSize();
      if (!Horizontal)
      {
        float currentY = newPosition.y;
        if (DefaultHeight > 0 && DefaultWidth > 0)
        {
          float scale = newPosition.height / DefaultHeight;
          float scaleX = newPosition.width / DefaultWidth;
          foreach (GUIComponent comp in mChildren)
          {
            IGUIDefaultSizeable defSize = (IGUIDefaultSizeable)comp;
            float currScale = scale * defSize.DefaultSizeY;
            float currScaleX = scaleX * defSize.DefaultSizeX;
            if (Proportional)
            {
              float defRatio = (float)defSize.DefaultSizeY / (float)defSize.DefaultSizeX;
              currScaleX = newPosition.width;
              currScale = currScaleX * defRatio;
            }
            Rect position = new Rect(0, currentY, currScaleX, currScale);
            // Setting center keeps the rect's size and moves it so its horizontal center matches
            // the panel's.
            position.center = new Vector2(newPosition.center.x, position.center.y);
            comp.Position = position;
            currentY += currScale;
          }
        }
      }
      else
      {
        float currentX = newPosition.x;
        if (DefaultHeight > 0 && DefaultWidth > 0)
        {
          float scale = newPosition.height / DefaultHeight;
          float scaleX = newPosition.width / DefaultWidth;
          foreach (GUIComponent comp in mChildren)
          {
            IGUIDefaultSizeable defSize = (IGUIDefaultSizeable)comp;
            float currScale = scale * defSize.DefaultSizeY;
            float currScaleX = scaleX * defSize.DefaultSizeX;
            if (Proportional)
            {
              currScale = newPosition.height;
              float defRatio = (float)defSize.DefaultSizeX / (float)defSize.DefaultSizeY;
              currScaleX = currScale * defRatio;
            }
            Rect position = new Rect(currentX, 0, currScaleX, currScale);
            position.center = new Vector2(position.center.x, newPosition.center.y);
            comp.Position = position;
            currentX += currScaleX;
          }
        }
      }
    }

    protected override void Update()
    {
      base.Update();
      foreach (GUIComponent comp in mChildren)
      {
        comp.DoUpdate();
      }
    }
    
    bool mLayoutRequired = false;

    protected override void OnGUI()
    {
      if (mLayoutRequired)
      {
        OnLayout(Position);
        mLayoutRequired = false;
      }

      // Input events visit children last to first, the reverse of the Layout and Repaint order, so
      // the child painted last, on top, handles the event first. Each pass runs every child's
      // normal GUI before any top-layer GUI.
      if (Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint)
      {
        for (int i = mChildren.Count - 1; i >= 0; i--)
        {
          mChildren[i].DoGUI();
        }

        for (int i = mChildren.Count - 1; i >= 0; i--)
        {
          mChildren[i].DoTopLayerGUI();
        }
      }
      else
      { 
        foreach (GUIComponent comp in mChildren)
        {
          comp.DoGUI();
        }

        foreach (GUIComponent comp in mChildren)
        {
          comp.DoTopLayerGUI();
        }
      }
    }
  }
}
