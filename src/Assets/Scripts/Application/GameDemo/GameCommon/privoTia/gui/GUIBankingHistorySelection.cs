/*
 * Filter bar for banking history made of a From date, a To date and a transaction-type combobox.
 * Each of them raises Requery when its selection changes, so a listener can reload results. The
 * date handlers keep From no later than To by pulling back whichever date the user just moved past
 * the other. Transaction types are loaded only once the model's connection reports that it is
 * initialized.
 */
namespace AssemblyCSharp
{
	using System.Collections.Generic;

	using UnityEngine;

	public class GUIBankingHistorySelection : GUILayoutPanel
	{
		public GUIBankingHistorySelection(PrivotiaApplicationBase app, string name)
			: base(app, name, AppLayoutNames.Unity_Combo_Container_expired)
		{
			DefaultMatcher = new GameCustomAnchorMatcher(new Vector2(1f, 0f), true);

			AddChild(this.From = GUICalendarDropDown.CreateDefaultWhite(app, AppLayoutNames.Unity_Calendar_Dropdown));

			From.InnerItem.Caption.SetResourceText("BankingHistoryFrom");
			From.InnerItem.Caption.Alignment = TextAnchor.MiddleCenter;
			From.InnerItem.Caption.WordWrap = true;
			From.InnerItem.Caption.TextClip = true;

			From.ItemSelected += FromItemSelect;

			AddChild(this.To = GUICalendarDropDown.CreateDefaultWhite(app, AppLayoutNames.Unity_Combo2));
			To.InnerItem.Caption.SetResourceText("BankingHistoryTo");

			To.ItemSelected += ToItemSelected;

			To.InnerItem.Caption.Alignment = TextAnchor.MiddleCenter;
			To.InnerItem.Caption.WordWrap = true;
			To.InnerItem.Caption.TextClip = true;

			AddChild(this.Transaction = GUICombobox.CreateDefaultFormWhite(app, AppLayoutNames.Unity_Combo_dropdown));
			Transaction.InnerItem.Caption.Alignment = TextAnchor.MiddleCenter;
			Transaction.InnerItem.Caption.WordWrap = true;
			Transaction.InnerItem.Caption.TextClip = true;

			Transaction.InnerItem.Caption.SetResourceText("BankingHistoryType");

			this.Transaction.InnerItem.Selected.Alignment = TextAnchor.MiddleLeft;
			this.Transaction.InnerItem.Selected.SetFontInfo(app.Resources.BankingHistorySelectionComboFontWhite);
			this.Transaction.InnerItem.Selected.ToogleLabel(true);

			Transaction.ItemSelected += itemSelected;
			Transaction.AutoList = false;

			// Until this event fires, the Transaction combobox has no items.
			app.Model.Connection.OnInitialized += initialized;

			// These calls come after the SetFontInfo on Transaction's selected label above, so
			// BankingHistoryComboSelectedFont is the last font given to that label.
			From.InnerItem.Caption.SetFontInfo(app.Resources.BankingHistoryComboCaptionFont);
			From.InnerItem.Selected.SetFontInfo(app.Resources.BankingHistoryComboSelectedFont);
			To.InnerItem.Caption.SetFontInfo(app.Resources.BankingHistoryComboCaptionFont);
			To.InnerItem.Selected.SetFontInfo(app.Resources.BankingHistoryComboSelectedFont);
			Transaction.InnerItem.Caption.SetFontInfo(app.Resources.BankingHistoryComboCaptionFont);
			Transaction.InnerItem.Selected.SetFontInfo(app.Resources.BankingHistoryComboSelectedFont);

		}

		public event System.Action Requery;
        
		public GUICalendarDropDown From { get; private set; }

		public GUICalendarDropDown To { get; private set; }

		public GUICombobox Transaction { get; private set; }

		/// <summary>
		/// Any change of transaction type goes straight to Requery; with no subscriber, nothing
		/// happens.
		/// </summary>
		void itemSelected(object sender, GameItemSelectedEventArgs e)
		{
			if (Requery != null)
			{
				Requery();
			}
		}

		/// <summary>
		/// Only the calendar day is compared, so the same day at different times is accepted.
		/// Picking a From day three days after the chosen To day re-selects From to the To value.
		/// When either date is unset no check is made, and Requery fires in every case.
		/// </summary>
		private void FromItemSelect(System.DateTime? t)
		{
			if (t.HasValue)
			{
				if (To.Selection.HasValue)
				{
					if (t.Value.Date > To.Selection.Value.Date)
					{
						From.Select(To.Selection.Value);
					}
				}
			}

			if (Requery != null)
			{
				Requery();
			}
		}

		/// <summary>
		/// Mirror of FromItemSelect: a To day earlier than From is moved up to From's value before
		/// Requery fires.
		/// </summary>
		private void ToItemSelected(System.DateTime? t)
		{
			if (t.HasValue)
			{
				if (From.Selection.HasValue)
				{
					if (t.Value.Date < From.Selection.Value.Date)
					{
						To.Select(From.Selection.Value);
					}
				}
			}

			if (Requery != null)
			{
				Requery();
			}
		}

		/// <summary>
		/// Rebuilds the transaction list from the model's types and selects the first one; an empty
		/// list leaves no selection.
		/// </summary>
		private void initialized(object sender, System.EventArgs e)
		{
			List<GUIComponent> items = ListItemCreator.FromTransactionTypes(Game, Game.Model.BankingModel.TransactionTypes, Game.Resources.BankingHistorySelectionComboFont);
			Transaction.Items.SetItems(items, true);

			if(items.Count > 0)
			{
				Transaction.SelectedIndex = 0;
			}
		}

		public override void RefreshData()
		{
			base.RefreshData();
		}
	}
}
