/*
 * A currency input whose parsing, formatting, plus/minus steps and typed input all go to a
 * money-change policy reached through a proxy link. With no linked policy object these steps do
 * nothing, parsing fails and the text is empty. The control keeps one RefreshRequired subscription
 * on the current policy object in prev, so it can detach when the link or its target changes, and
 * on refresh it reloads Value from the policy. Update also checks the connection's currency sign
 * about once a second and forces a refresh when the sign changes.
 */
using System;
using UnityEngine;
namespace AssemblyCSharp
{
  public class GUICurrencyInput_Policy : GUICurrencyInputBase
  {
    private GameObjectLink<IGameMoneyChangePolicy>._Proxy mPolicy;
    /// <summary>
    /// The policy object that currently has RefreshRequired subscribed; it is tracked apart from
    /// the link so the handler can be removed after the link's target changes.
    /// </summary>
    private IGameMoneyChangePolicy prev;
    /// <summary>
    /// Starts null, so the first check after the interval sees a different sign and refreshes,
    /// unless the sign is also null.
    /// </summary>
    private string mLastCurrency;
    private float mLastTimePolicy;
    private float mTimeToUpdatePolicy;

    public GameObjectLink<IGameMoneyChangePolicy>._Proxy Policy
    {
      get
      {
        return this.mPolicy;
      }
      // Assigning the same link does nothing. Otherwise the setter detaches from the old link and
      // the old object, then subscribes to the new link and, if it already points at an object, to
      // that object's refresh. Value is not reloaded here; that happens in PolicyChanged or
      // RefreshRequired.
      set
      {
        if ((object) this.mPolicy == (object) value)
          return;
        if (this.mPolicy != null)
          this.mPolicy.OnObjectChanged -= new EventHandler(this.PolicyLinkChanged);
        if (this.prev != null)
        {
          this.prev.RefreshRequired -= new Action(this.RefreshRequired);
          this.prev = (IGameMoneyChangePolicy) null;
        }
        this.mPolicy = value;
        if (this.mPolicy == null)
          return;
        this.mPolicy.OnObjectChanged += new EventHandler(this.PolicyLinkChanged);
        if (this.mPolicy.ProxiedObject == null)
          return;
        this.mPolicy.ProxiedObject.RefreshRequired += new Action(this.RefreshRequired);
        this.prev = this.mPolicy.ProxiedObject;
      }
    }

    public GUICurrencyInput_Policy(string name, string layoutName, PrivotiaApplicationBase app)
      : base(name, layoutName, app)
    {
      this.mTimeToUpdatePolicy = 1f;
    }

    public GUICurrencyInput_Policy(string name, PrivotiaApplicationBase app)
      : base(name, name, app)
    {
      this.mTimeToUpdatePolicy = 1f;
    }

    private void PolicyLinkChanged(object sender, EventArgs args)
    {
      this.PolicyChanged();
    }

    private void RefreshRequired()
    {
      if (this.Policy == null || this.Policy.ProxiedObject == null)
        return;
      this.Value = this.Policy.ProxiedObject.GetValue();
    }

    /// <summary>
    /// Runs when the link's target changes. It unhooks the old object first so a replaced policy
    /// cannot still push values, then loads the value from the new object and hooks it. With no
    /// object, Value becomes 0.
    /// </summary>
    protected virtual void PolicyChanged()
    {
      GameLogger.DebugLog((object) "policy changed");
      if (this.prev != null)
      {
        this.prev.RefreshRequired -= new Action(this.RefreshRequired);
        this.prev = (IGameMoneyChangePolicy) null;
      }
      if (this.Policy != null && this.Policy.ProxiedObject != null)
      {
        this.Value = this.Policy.ProxiedObject.GetValue();
        this.Policy.ProxiedObject.RefreshRequired += new Action(this.RefreshRequired);
        this.prev = this.Policy.ProxiedObject;
      }
      else
        this.Value = new decimal(0);
    }

    /// <summary>
    /// With no policy object, parsing reports failure and res is 0.
    /// </summary>
    protected override bool TryParseString(string value, out decimal res)
    {
      if (this.Policy != null && this.Policy.ProxiedObject != null)
        return this.Policy.ProxiedObject.TryParseString(value, out res);
      res = new decimal(0);
      return false;
    }

    protected override void PlusClick()
    {
      if (this.Policy == null || this.Policy.ProxiedObject == null)
        return;
      this.Value = this.Policy.ProxiedObject.Add();
    }

    protected override void MinusClick()
    {
      if (this.Policy == null || this.Policy.ProxiedObject == null)
        return;
      this.Value = this.Policy.ProxiedObject.Decrease();
    }

    protected override string ValueToString(decimal value)
    {
      if (this.Policy != null && this.Policy.ProxiedObject != null)
        return this.Policy.ProxiedObject.ValueToString(value);
      return string.Empty;
    }

    protected override void Input(decimal value)
    {
      if (this.Policy == null || this.Policy.ProxiedObject == null)
        return;
      this.Value = this.Policy.ProxiedObject.Input(value);
    }

    /// <summary>
    /// The currency check runs only once more than mTimeToUpdatePolicy (1 second) of real time has
    /// passed since the last check. Time.realtimeSinceStartup is not scaled by Time.timeScale.
    /// </summary>
    protected override void Update()
    {
      base.Update();
      if ((double) Time.realtimeSinceStartup - (double) this.mLastTimePolicy <= (double) this.mTimeToUpdatePolicy)
        return;
      this.mLastTimePolicy = Time.realtimeSinceStartup;
      if (!(this.mLastCurrency != this.Game.Model.Connection.CurrencySign))
        return;
      this.mLastCurrency = this.Game.Model.Connection.CurrencySign;
      this.RefreshRequired();
    }
  }
}
