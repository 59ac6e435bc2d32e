/*
 * Manages popups. Add registers a component with its popup info, an optional window and flags, and
 * Display schedules a registered popup to appear after a delay. Update plays the pop animation
 * once a start time passes and pops the popup back when its display time runs out, while OnGUI
 * draws popups flagged UpdateGUI. Showing a popup first closes one already showing popup of the
 * same group. Each drawing pass counts shaded popups and raises OnPop or OnClear when that count
 * moves between zero and nonzero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
  public class GUIPopupController : GUIComponent
  {
    /// <summary>
    /// Registration record kept in mPopups. UpdateGUI decides whether Update and DoPopups drive the
    /// popup, and Shade decides whether it counts toward OnPop and OnClear.
    /// </summary>
    private class PopupItem
    {
      public int Group;
      public bool OnTop;
      public GUIComponent mComponent;
      public GUIWindow mWindow;
      public GUIPopupInfo mInfo;
      public bool UpdateGUI;
      public bool Shade;
    }

    /// <summary>
    /// One scheduled showing in mCurrent. mStarted makes the pop animation play only once, at the
    /// first Update after mStartTime.
    /// </summary>
    private class PopupDisplayEntry
    {
      public bool mStarted;
      public float mStartTime;
      public PopupItem item;
    }

    public GUIPopupController(PrivotiaApplicationBase game) : base("Fill", game)
    {
    }

    private int mCurrentGroup;
    private bool mPopBack;
    private int mPrevShadeCount;

    private Dictionary<GUIComponent, PopupItem> mPopups = new Dictionary<GUIComponent, PopupItem>();
    private Dictionary<GUIComponent, PopupDisplayEntry> mCurrent = new Dictionary<GUIComponent, PopupDisplayEntry>();

    public event Action OnPop;
    public event Action OnClear;

    void Add(GUIComponent comp, GUIPopupInfo info)
    {
      Add(comp, info, null, false, false, false);
    }

    /// <summary>
    /// The component stays hidden until it is displayed. Adding the same component again replaces
    /// its record, but a showing entry in mCurrent keeps the old record.
    /// </summary>
    public void Add(GUIComponent comp, GUIPopupInfo info, GUIWindow window, bool alwaysOnTop, bool updateGUI, bool shade)
    {
      PopupItem item = new PopupItem();
      comp.Visible = false;
      item.mComponent = comp;
      item.mWindow = window;
      item.mInfo = info;
      item.Group = info.Group;
      item.UpdateGUI = updateGUI;
      item.OnTop = alwaysOnTop;
      item.Shade = shade;

      mPopups[comp] = item;
    }
    /// <summary>
    /// Unlike ClearAll, this drops the component from both dictionaries, so it must be added again
    /// before Display. A component that is not registered returns false.
    /// </summary>
    public bool Remove(GUIComponent comp)
    {
      PopupItem item = null;
      if (mPopups.TryGetValue(comp, out item))
      {        
          item.mComponent.Visible = false;
          item.mComponent.AnimatePopBack(Game.CreateAnimation(item.mInfo.PopBackAnimation, new GUILinearInterpolator(0)));
        mCurrent.Remove(comp);
        mPopups.Remove(comp);        
         return true;
      }

      return false;
    }
    /// <summary>
    /// Dissmisses all popups no matter the group.
    /// </summary>
    public void ClearAll()
    {
      foreach(PopupItem item in mPopups.Values)
      {
        item.mComponent.Visible = false;
        item.mComponent.AnimatePopBack(Game.CreateAnimation(item.mInfo.PopBackAnimation, new GUILinearInterpolator(0)));
      }
      mCurrent.Clear();
    }

    /// <summary>
    /// A GUIPopupBase's own popup info takes precedence over the info it was registered with, and
    /// PopBackItem does the same.
    /// </summary>
    private void PopItem(PopupItem item)
    {
      
          item.mComponent.Visible = true;
      GUIPopupBase popBase = item.mComponent as GUIPopupBase;
      if (popBase != null)
      {
        popBase.AnimatePop(Game.CreateAnimation(popBase.mPopupInfo.PopAnimation));
      }
      else
      {
        item.mComponent.AnimatePop(Game.CreateAnimation(item.mInfo.PopAnimation));
      }
    }

    private void PopBackItem(PopupItem item)
    {
      // if popup param is used, use it.
      GUIPopupBase popBase = item.mComponent as GUIPopupBase;
      if (popBase != null)
      {
        popBase.AnimatePopBack(Game.CreateAnimation(popBase.mPopupInfo.PopBackAnimation));
      }
      else
      {
        item.mComponent.AnimatePopBack(Game.CreateAnimation(item.mInfo.PopBackAnimation));
      }
    }

    public void Display(GUIComponent comp)
    {
      Display(comp, 0);
    }

    /// <summary>
    /// Throws KeyNotFoundException for a component that was never added. Example: a delay of 0.5 at
    /// realtime 10 sets the start to 10.5, and the first Update after that pops the popup.
    /// </summary>
    public void Display(GUIComponent comp, float delay)
    {
      PopupItem item = mPopups[comp];
      CloseCurrent(item.Group);
      PopupDisplayEntry entry = new PopupDisplayEntry();
      entry.item = item;
      entry.mStartTime = Time.realtimeSinceStartup + delay;
      mCurrent[comp] = entry;

      
    }

    /// <summary>
    /// The end time counts from the start time, so a delay does not shorten the display: a start of
    /// 10.5 with DisplayTime 3 pops back after 13.5. With DisplayTime left at float.MaxValue the
    /// sum stays at float.MaxValue, so the popup never times out.
    /// </summary>
    private bool UpdateAndCheckRemove(PopupDisplayEntry entry)
    {
      if (!entry.mStarted && entry.mStartTime < Time.realtimeSinceStartup)
      {
        entry.item.mComponent.Visible = true;
        PopItem(entry.item);
        entry.mStarted = true;
      }
      float endTime = entry.mStartTime + entry.item.mInfo.DisplayTime;
      if (Time.realtimeSinceStartup > endTime)
      {
        PopBackItem(entry.item);
        return true;
      }
      return false;
    }

    private bool RemoveAll(PopupDisplayEntry entry)
    {
      PopBackItem(entry.item);
      return true;
    }

    private bool Remove(PopupDisplayEntry entry)
    {
      if (entry.item.Group == mCurrentGroup)
      {
        if (mPopBack)
        {
          PopBackItem(entry.item);
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Pops back every showing entry regardless of group and forgets them all, while registrations
    /// stay.
    /// </summary>
    public void CloseAll()
    {
      foreach (PopupDisplayEntry entry in mCurrent.Values)
      {
        RemoveAll(entry);
      }

      mCurrent.Clear();
    }

    /// <summary>
    /// Closes the current.
    /// </summary>
    public void CloseCurrent(GUIComponent comp)
    {
      PopupDisplayEntry entry = null;
      foreach (PopupDisplayEntry e in mCurrent.Values)
      {
        if (e.item.mComponent == comp)
        {
          entry = e;
          break;
        }
      }
      if (entry == null)
      {
        return;
      }
      entry.item.mComponent.AnimatePopBack(Game.CreateAnimation(entry.item.mInfo.PopBackAnimation));
      mCurrent.Remove(entry.item.mComponent);
    }

    public override bool ProccessEvent(EventType type)
    {
      return true;
    }


    /// <summary>
    /// Closes the current.
    /// </summary>
    public void CloseCurrent(int group)
    {
      // The group and the pop-back flag are recorded even when no entry matches. Only the first
      // matching entry is closed, and it is removed after the loop because changing a Dictionary
      // while enumerating it throws.
      mCurrentGroup = group;
      mPopBack = true;
      PopupDisplayEntry entry = null;
      foreach (PopupDisplayEntry e in mCurrent.Values)
      {
        if (e.item.Group == group)
        {
          entry = e;
          break;
        }
      }
      if (entry == null)
      {
        return;
      }
      mCurrent.Remove(entry.item.mComponent);
      entry.item.mComponent.AnimatePopBack(Game.CreateAnimation(entry.item.mInfo.PopBackAnimation));
    }

    /// <summary>
    /// Holds finished entries during Update so they leave mCurrent only after its enumeration ends.
    /// </summary>
    private List<GUIComponent> mToRemove = new List<GUIComponent>();

    protected override void Update()
    {
      base.Update();
      mToRemove.Clear();      
      foreach (PopupDisplayEntry e in mCurrent.Values)
      {
        if (UpdateAndCheckRemove(e))
        {
          mToRemove.Add(e.item.mComponent);
        }
      }

      foreach(GUIComponent c in mToRemove)
      {
        mCurrent.Remove(c);
      }

      foreach (PopupItem item in mPopups.Values)
      {
        if (item.UpdateGUI)
        {
          item.mComponent.DoUpdate(true);
        }
      }
    }

    List<PopupItem> mReversePopups = new List<PopupItem>();

    IEnumerable<PopupItem> Reverse()
    {
      int size = mReversePopups.Count;
      for (int i = size - 1; i >= 0; i--)
      {
        yield return mReversePopups[i];
      }
    }
   
    /// <summary>
    /// Non-Repaint events, such as input, walk the popups in reverse of the Repaint order, so the
    /// popup painted last, on top, sees input first.
    /// </summary>
    private void DoPopups()
    {
      if (Event.current.type != EventType.Repaint)
      {
        foreach (PopupItem item in mPopups.Values)
        {
          mReversePopups.Add(item);
        }
        DoPopups(Reverse());
        mReversePopups.Clear();
      }
      else
      {
        DoPopups(mPopups.Values);
      }
    }

    private void DoPopups(IEnumerable<PopupItem> popups)
    {
      int shadeCount = 0;
      foreach (PopupItem item in popups)
      {
        // A hidden popup, or one with alpha under 0.05, is not drawn. A shaded one still counts
        // while IsPopping is true, so the shade stays through its animation.
        if (!item.mComponent.InheritedVisible || item.mComponent.Alpha < .05f)
        {
          if (item.mComponent.IsPopping && item.Shade)
          {
            shadeCount++;
          }
          continue;
        }

        if (item.Shade)
        {
          shadeCount++;
        }

        if (item.UpdateGUI)
        {
          if (item.mWindow == null)
          {
            // Shifts drawing by ScreenPosition minus Position, floored to whole pixels: a screen
            // position of (105.7, 40.2) with a position of (5, 10) gives a (100, 30) translation.
            // The matrix is restored afterward.
            Vector2 offset = new Vector2(item.mComponent.ScreenPosition.x, item.mComponent.ScreenPosition.y);
            offset -= new Vector2(item.mComponent.Position.x, item.mComponent.Position.y);
            offset.x = Mathf.Floor(offset.x);
            offset.y = Mathf.Floor(offset.y);
            Matrix4x4 backup = GLRenderer.matrix;
            GLRenderer.matrix *= Matrix4x4.TRS(offset, Quaternion.identity, new Vector3(1, 1, 1));
            item.mComponent.DoGUI(true);
            GLRenderer.matrix = backup;
          }
          else
          {
            item.mWindow.DoGUIOnWindow(item.mComponent, true);
          }
          // A mouse press inside a drawn popup is consumed so controls beneath it do not react.
          if (Event.current.type == EventType.MouseDown)
          {
            if (item.mComponent.ScreenPosition.Contains(GUIComponent.MousePosition))
            {
              Event.current.Use();
            }
          }
        }
      }
      // The XOR is true only on a transition: going from 0 to 2 raises OnPop, from 2 to 0 raises
      // OnClear, and from 1 to 3 raises nothing.
      if ((mPrevShadeCount == 0) ^ (shadeCount == 0))
      {
        if (shadeCount == 0)
        {
          if (OnClear != null)
          {
            OnClear();
          }
        }
        else
        {
          if (OnPop != null)
          {
            OnPop();
          }
        }
      }
      mPrevShadeCount = shadeCount;
    }
    protected override void OnGUI()
    {
      DoPopups();
    }

    public override string GUIType
    {
      get { return "PopupController"; }
    }
  }
}
