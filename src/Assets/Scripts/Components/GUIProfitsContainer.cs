/*
 * Shows total estimated profits as a caption and a two-span label: the first span holds the
 * formatted amount and the second the currency type.
 */
using UnityEngine;

namespace AssemblyCSharp
{
public class GUIProfitsContainer : GUIBackgroundLayoutPanel
{
	GUILabel mCaption;
	GUISpannableLabel mTotal;
	GUIImage mIcon;
	public GUIProfitsContainer (PrivotiaApplicationBase app, string name) : 
		base(app, name, AppLayoutNames.Unity_Container_Profits, null)
	{
		OverrideMatcher = new GameRelativeDistanceMatcher(app.ResourceManager);
		
		AddChild(mCaption = new GUILabel(app, AppLayoutNames.Unity_Btm_TotalCaption, string.Empty, app.Resources.ProfitsContainerFont));
		mCaption.SetResourceText("totalEstimatedProfits");
		mCaption.Alignment = TextAnchor.MiddleRight;
		
		AddChild(mTotal = new GUISpannableLabel(app, AppLayoutNames.Unity_Btm_Total));
		mTotal.Align = TextAnchor.MiddleCenter;
		// Both spans are created empty here so that SetProfits can address them as indexes 0 and
		// 1.
		mTotal.AddStringSpan(string.Empty, app.Resources.ProfitsContainerTotalFont);
		mTotal.AddStringSpan(string.Empty, app.Resources.ProfitsContainerTotalCurrencyFont );
	}
	
	public void SetProfits(string game, decimal amount)
	{
        mTotal.SetItemValue(0, Game.Model.FormatCurrency(amount));
        
        // Without a currency type, the second span is set to empty instead of keeping its previous
        // text.
        if(Game.Model.Connection.CurrencyType != null)
        {
            mTotal.SetItemValue(1, " " + Game.Model.Connection.CurrencyType);
        }
        else
        {
            mTotal.SetItemValue(1, string.Empty);
        }
	}

	public override void RefreshData ()
	{
		base.RefreshData ();
	}
}
}
