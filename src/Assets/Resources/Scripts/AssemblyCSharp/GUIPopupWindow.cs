using System;
using System.Collections;
using UnityEngine;

namespace AssemblyCSharp
{
  public abstract class GUIAbstractPopupWindow : GUIWindow
  {
    public event EventHandler OnAccept;
    public event EventHandler OnDecline;
    public event EventHandler OnClose;

    public GUIAbstractPopupWindow(PrivotiaApplicationBase game, string name, GUIPopupInfo popupInfo, bool top)
      : base(game, name)
    {
      mTopPopup = top;
      mPopupInfo = popupInfo;
      FlatWindow = true;
      ExitOnOutsideClick = false;
    }

    protected void Closed()
    {
      AnimatePopBack(Game.CreateAnimation(mPopupInfo.PopBackAnimation));
      if (OnClose != null)
      {
        OnClose(this, EventArgs.Empty);
      }
    }

    protected void Accepted()
    {
      AnimatePopBack(Game.CreateAnimation(mPopupInfo.PopBackAnimation));
      if (OnAccept != null)
      {
        OnAccept(this, EventArgs.Empty);
      }
    }

    protected void Declined()
    {
      AnimatePopBack(Game.CreateAnimation(mPopupInfo.PopBackAnimation));
      if (OnDecline != null)
      {
        OnDecline(this, EventArgs.Empty);
      }
    }

    IGameDrawable mBackground;
    bool mMirrorBack;

    public GUIPopupInfo mPopupInfo;

    protected override void Update()
    {
      base.Update();
    }

    bool mTopPopup;

    protected bool PopBackOnAnyClick
    {
      get;
      set;
    }

    protected override void OnGUI()
    {
      if (ExitOnOutsideClick && Game.Input.IsJustDown)
      {
        if (!Position.Contains(Game.Input.Position) || PopBackOnAnyClick)
        {
          if (!IsPopping)
          {
            AnimatePopBack(Game.CreateAnimation(mPopupInfo.PopBackAnimation));
          }
        }
      }
      base.OnGUI();
    }

    protected override void DoWindow(int id)
    {
      if (mBackground != null)
      {
        if (FlatWindow)
        {
          mBackground.Draw(Position);
        }
        else
        {
          mBackground.Draw(new Rect(0, 0, Position.width, Position.height));
        }
      }
    }

    public override void OnLayout(Rect newPosition)
    {
      base.OnLayout(newPosition);
      UpdateDrawables();
    }

    protected virtual void UpdateDrawables()
    {
      mBackground = LoadBackground(MirrorBackground);
    }

    protected abstract IGameDrawable LoadBackground(bool mirror);

    public bool MirrorBackground
    {
      get
      {
        return mMirrorBack;
      }
      set
      {
        mMirrorBack = value;
        UpdateDrawables();
      }
    }
  }

  /// <summary>
  /// Takes Layout Name as for layout, specifies everything from layout; background, positon etc..
  /// </summary>
  public abstract class GUIPopupBase : GUIAbstractPopupWindow, IGUIContainer
  {
    private GUILayoutPanel mPanel;

    bool mTabEndPoint;
    public bool IsTabEndPoint
    {
      get { return mTabEndPoint; }
      set { mTabEndPoint = value; }
    }

    public GUIPopupBase(PrivotiaApplicationBase game, string layoutname, GUIPopupInfo popupInfo)
      : this(game, layoutname, layoutname, popupInfo, false)
    {
    }

    public GUIPopupBase(PrivotiaApplicationBase game, string name, string layoutname, GUIPopupInfo popupInfo, bool top)
      : base(game, name, popupInfo, top)
    {
      mPanel = new GUILayoutPanel(game, layoutname);
      mPanel.Parent = this;
      AddChildren();
    }

    public GUILayoutPanel Layout
    {
      get
      {
        return mPanel;
      }
    }

    protected override void Update()
    {
      base.Update();
      mPanel.DoUpdate();
    }

    protected bool PopBackOnAnyClick
    {
      get;
      set;
    }

    protected override void OnGUI()
    {
      base.OnGUI();

    }
    public abstract void AddChildren();
    protected override void DoWindow(int id)
    {
      base.DoWindow(id);
      mPanel.DoGUI();
    }
    public override void OnLayout(Rect newPosition)
    {
      base.OnLayout(newPosition);
      if (FlatWindow)
      {
        mPanel.Position = Position;
      }
      else
      {
        mPanel.Position = new Rect(0, 0, Position.width, Position.height);
      }
      UpdateDrawables();
    }

    /// <summary>
    /// The Underlying background layout mirrors, not the background itself (as of v1.2)
    /// </summary>
    public bool Mirror
    {
      get
      {
        return mPanel.XMirror;
      }
      set
      {
        mPanel.XMirror = value;
        UpdateDrawables();
      }
    }


    public IGUIContainer GetParent()
    {
      return Parent;
    }

    public bool AddChild(GUIComponent comp)
    {
      if (comp == mPanel)
      {
        // ignore
        return true;
      }
      return mPanel.AddChild(comp);
    }

    protected override void OnInheritedVisiblityChanged()
    {
      base.OnInheritedVisiblityChanged();
      mPanel.NotifiyInhertitedVisibilty(InheritedVisible);
    }

    public bool RemoveChild(GUIComponent comp)
    {
      return mPanel.RemoveChild(comp);
    }

    public bool ContainsChild(GUIComponent comp)
    {
      return mPanel.ContainsChild(comp);
    }

    public void NotifyChildrenAncestorChanged()
    {
      mPanel.NotifyChildrenAncestorChanged();
    }

    public System.Collections.Generic.IEnumerable<GUIComponent> Children
    {
      get { return mPanel.Children; }
    }
  }
}
