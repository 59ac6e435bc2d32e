/*
 * Account model that forwards password, credit card, deposit, withdrawal and personal-details
 * requests to the platform connection, each wrapped in an action object and passed to TakeAction.
 * It also resolves a credit card name to its numeric id from the platform settings. For delete and
 * add, an internal completion handler is chained ahead of the caller's callback, so a successful
 * result raises CreditCardDataRefresh before the caller is notified.
 */
using System;

namespace AssemblyCSharp
{
	public class AppMyAccountModel : AppInnerModelBase
	{
		/// <summary>
		/// Password view opened by StartChangePasswordFlow; it is opened here and never closed.
		/// </summary>
		IView mPasswordView;
		
		public event Action CreditCardDataRefresh;
		
		public AppMyAccountModel (AppMainModel mainModel, IView passwordView) : base (mainModel)
		{
			mPasswordView = passwordView;
		}
		
		
		public override void InnerInitialize ()
		{
		}
		
		/// <summary>
		/// Scans the settings' creditCards object, whose keys are id strings and whose values are
		/// names, comparing names in lower case. The first match in enumeration order has its key
		/// parsed as an int; for example {"3":"Visa"} with "visa" gives 3. Returns -1 when the
		/// settings or the map are missing, the map is not an object, no name matches, or the
		/// matching key is not numeric.
		/// </summary>
		public int GetCreditCardId(string name)
		{
			AppPlatformSettings settings = MainModel.Connection.Settings;
			if (settings == null || settings.creditCards == null)
			{
				return -1;
			}
			
			name = name.ToLower();
			
			if (!settings.creditCards.IsObject)
			{
				return -1;
			}
			
			var dd = settings.creditCards.AsDictionary();
			foreach (var kvp in dd)
			{
				// Only string entries are compared; null or non-string values are skipped.
				if (kvp.Value == null || !kvp.Value.IsString)
				{
					continue;
				}
				var val = (string)kvp.Value;
				if (val != null && val.ToLower() == name)
				{
					int id = 0;
					if (int.TryParse(kvp.Key, out id))
					{
						return id;
					}
					else
					{
						// error
						return -1;
					}
				}
			}
			
			return -1;
		}
		
		void InvokeCreditChange()
		{
			if (CreditCardDataRefresh != null)
			{
				CreditCardDataRefresh();
			}
		}
		
		void deleteCreditCardDone (AppDeleteCreditCardRequestData request)
		{
			GameLogger.DebugLog("delete credit card", "done");
			if (!request.HasErrors)
			{
				InvokeCreditChange();
			}
		}

		void addCreditCardDone (AppAddCreditCardRequestData request)
		{
			GameLogger.DebugLog("add credit card", "done");
			if (!request.HasError)
			{
				InvokeCreditChange();
			}
		}
		
		public void StartChangePasswordFlow()
		{
			mPasswordView.Open();
		}
		
		
		public void ChangePassword(AppChangePasswordRequestData request, Action<AppChangePasswordRequestData> callback)
		{
			ChangePasswordAction action = 
                new ChangePasswordAction(request, callback, this.MainModel.Connection);
			MainModel.Connection.TakeAction(action);
		}
		
		public void DeleteRequest(AppDeleteCreditCardRequestData request, Action<AppDeleteCreditCardRequestData> callback)
		{
			// Delegate combination puts deleteCreditCardDone first in the invocation list, so the
			// refresh event fires before the caller's callback runs. A null callback leaves only
			// the internal handler.
			callback = new Action<AppDeleteCreditCardRequestData>(deleteCreditCardDone) + callback;
			DeleteCreditCardAction action = 
                new DeleteCreditCardAction(request, callback, this.MainModel.Connection);
			MainModel.Connection.TakeAction(action);
		}
		
		public void DepositeRequest(AppDepositeRequestData request, Action<AppDepositeRequestData> callback)
		{	
			DepositeCreditCardAction action = 
                new DepositeCreditCardAction(request, callback, this.MainModel.Connection);
			MainModel.Connection.TakeAction(action);
		}
		
		public void AddCreditRequest(AppAddCreditCardRequestData request, Action<AppAddCreditCardRequestData> callback)
		{
			// Same chaining as DeleteRequest: addCreditCardDone runs first and raises the refresh
			// event on success.
			callback = new Action<AppAddCreditCardRequestData>(addCreditCardDone) + callback;
			var action = new AddCreditCardAction(request, callback, this.MainModel.Connection);
			MainModel.Connection.TakeAction(action);
		}

		public void WithdrawlRequest(AppWithdrawalRequestData request, Action<AppWithdrawalRequestData> callback)
		{
			var action = 
                new WithdrawlRequestAction(request, callback, this.MainModel.Connection);
			MainModel.Connection.TakeAction(action);
		}
		
		public void UpdatePersonalDetails(AppCustomerDetailsDataRequest request, Action<AppCustomerDetailsDataRequest> callback)
		{
			var action = new EditCustomerDetailsAction(request, callback, this.MainModel.Connection);
			this.MainModel.Connection.TakeAction(action);
		}
	}
}
