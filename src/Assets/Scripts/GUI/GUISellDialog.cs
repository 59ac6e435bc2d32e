/*
 * Sell confirmation dialog that shows a position's data in a four-cell grid and a counting payout
 * panel above approve and cancel buttons. Data, reload, message and processing modes change which
 * parts are visible and what the approve button means; in reload mode it raises Reload instead of
 * Approve. The cancel button and the caption close button both raise Cancel, but only the cancel
 * button also pops the dialog back.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUISellDialog:GUICaptionDialog, IDataView<SellDialogModelData>, IReloadableDataView<SellDialogModelData>, IReloadableDataViewInput
	{
		public event Action Approve;
		public event Action Cancel;
		public event Action Reload;
		
		public GUIHorizontalGrid Data{get; private set;}
		
		private GUIDialogButtonLayout mButtons;
		public GUISellDialogLayout SellLayout{get; private set;}
		
		public GUISellDialog(PrivotiaApplicationBase app)
			:base(app, AppLayoutNames.Unity_Popup_Confirmation, "sell")
		{
			HasFill = true;
			
			Caption.CloseButton.OnClick += RaiseClose;
		}
		
		public void EnterDataMode(SellDialogModelData data)
		{
			ReloadMode = false;
			// Counting stops before the panel is refilled and restarts afterwards, so it runs from
			// the new payout.
			SellLayout.StopCounting();
			mButtons.ApproveButton.SetTextResources(Game.Resources.SellDialogFont, TextAnchor.MiddleCenter, "sell");
			mButtons.CancelButton.SetTextResources(Game.Resources.SellDialogFont, TextAnchor.MiddleCenter, "cancel");
			mButtons.Visible = true;
			SellLayout.Visible = true;
			Data.Visible = true;
			Data.FillData(Game.Model.GetDataFromPosition(data.Position));
			// Price must be an AppBinaryBMOGetPriceResponse; any other type throws
			// InvalidCastException.
			SellLayout.FillFromPayout((AppBinaryBMOGetPriceResponse)data.Price);
			SellLayout.StartCounting();
		}
		
		/// <summary>
		/// Set only by EnterReloadMode and cleared by data and message modes. It decides whether
		/// approve raises Reload or Approve.
		/// </summary>
		private bool ReloadMode = false;
		
		private void ApproveClick()
		{
			if(ReloadMode)
			{
				if(Reload != null)
				{
					Reload();
				}
				
				return;
			}
			
			if(Approve != null)
			{
				Approve();
			}
		}
		
		private void RaiseClose()
		{
			if(Cancel != null)
			{
				Cancel();
			}
		}
		
		private void CancelClick()
		{
			PopBack();
			RaiseClose();
		}
		
		protected override void AddChildren ()
		{
			base.AddChildren ();
			
			ListPanel.AddChild(Data = new GUIHorizontalGrid(Game, string.Empty));
			Data.ActiveCells = 4;
			ListPanel.AddChild(SellLayout = new GUISellDialogLayout(Game, string.Empty));
			ListPanel.AddChild(mButtons = new GUIDialogButtonLayout(Game, string.Empty));
            mButtons.ApproveButton.OnClick += ApproveClick;
            mButtons.CancelButton.OnClick += CancelClick;
		}
		
		public override void SetFill ()
		{
			// The fill covers only the data grid.
			FillStart = Data.Position.yMin;
			FillEnd = Data.Position.yMax;
		}

		public override string GUIType 
		{
			get
			{
				return "SellDialog";
			}
		}

		public void EnterReloadMode (string term)
		{
			SellLayout.StopCounting();
			// The shown message is always the sell-confirmation description. The approve button is
			// relabelled for reload and raises Reload while ReloadMode is true.
			SellLayout.ShowMesasge("sellConfirmationPopupDescription");
			mButtons.ApproveButton.SetTextResources(Game.Resources.SellDialogFont, TextAnchor.MiddleCenter, "TradeScreenPositionSellReload");

			mButtons.CancelButton.SetTextResources(Game.Resources.SellDialogFont, TextAnchor.MiddleCenter, "cancel");
			Caption.CloseButton.Visible = true;
			SellLayout.Visible = true;
			mButtons.Visible = true;
			Data.ClearData ();
			ReloadMode = true;
		} 

		public void EnterMessageMode (string term)
		{
			ReloadMode = false;
			Data.Visible = false;
			SellLayout.StopCounting();
			SellLayout.ShowMesasge(term);
			mButtons.Visible = false;
			Caption.CloseButton.Visible = true;
		}

		public void MessageAndClose(string term, float delay)
		{
			ReloadMode = false;
			EnterMessageMode(term);
			
			// The message stays on screen until the delayed PopBack.
			PopBack(delay);
		}

		public void EnterProcessingMode (string term)
		{
			SellLayout.Visible = true;
			SellLayout.StartProcessing();
			Data.Visible = false;
			mButtons.Visible = false;
			Caption.CloseButton.Visible = true;
		}

		public void Initialize ()
		{
		}

		public void Open ()
		{
			Pop();
			// The grid is cleared after Pop, so it stays empty until EnterDataMode fills it.
			Data.ClearData ();
		}

		public void Close ()
		{
			PopBack();
		}
	}
}
