 /*
  * Deletes a stored payment fund by its id. FillPostForm posts only fundId, ProccessResponse
  * records the outcome on the request object, and OnDone passes that object to the callback. A
  * successful reply also sets mRemoved, and that flag is what makes RemovedFundIds yield the id.
  * Through IPaymentMethodCacheAction, consumers therefore see a removal only after success;
  * AddedFunds never yields anything.
  */
 using System;
using LitJson;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class DeleteCreditCardAction : TakePlatformActionBase, IPaymentMethodCacheAction
	{
		private AppDeleteCreditCardRequestData mRequest;
		private Action<AppDeleteCreditCardRequestData> mCallback;
		/// <summary>
		/// Set only on a non-failing reply. It stays false before any reply and after a failure.
		/// </summary>
		private bool mRemoved;
		public DeleteCreditCardAction (AppDeleteCreditCardRequestData request, Action<AppDeleteCreditCardRequestData> callback, IPlatformConnection connection)
			: base(connection)
		{
			mRequest = request;
			mCallback = callback;
		}

		public override string FormatUrl (string baseUrl, string toFormat, IPlatformConnection connection)
		{
			// The template takes only {0}, the base URL; no language is inserted.
			return String.Format (toFormat, 
			                      baseUrl);
		}
	
		public override bool FillPostForm (HttpEnabledConnection.PlatformRequest form, IPlatformConnection connection)
		{
			form.AddField("fundId", mRequest.FundId);
			return true;
		}
		
		public override IJsonParsable CreateResponseObject ()
		{
			return new PlatformStringResult();
		}
	
		public override bool ProccessResponse (object result, string errors)
		{
			PlatformStringResult resultParsed = (PlatformStringResult)result;
			if (resultParsed == null)
			{
				mRequest.Message = errors;
				mRequest.HasErrors = true;
				return false;
			}
			
			// Fails when there is errors text or status is "false". The message prefers the
			// server's result text over the errors text.
			if(errors != null || resultParsed.status == "false")
			{
				if (resultParsed.result != null)
				{
					mRequest.Message = resultParsed.result;
				}
				else
				{
					mRequest.Message = errors;
				}
				// Keeps Message non-null on failure, for example when both the result text and the
				// errors text are null.
				if (mRequest.Message == null)
				{
					mRequest.Message = string.Empty;
				}
				mRequest.HasErrors = true;
			}
			else
			{
				if (resultParsed.result != null)
				{
					mRequest.Message = resultParsed.result;
				}
				mRemoved = true;
				mRequest.HasErrors = false;
			}
			return false;
		}
		
		public override void OnDone ()
		{
			base.OnDone ();
			if (mCallback != null)
			{
				mCallback (mRequest);
			}
		}
	
		protected override bool IsDerivedValid {
			get {
				return true;
			}
		}

		public override bool ParseErrors {
			get {
				return true;
			}
		}
		
		public override string PlatformName {
			get { return String.Empty; }
		}
		
		public static string ActionId { get { return "DeleteCreditCard"; } }
		
		public override string ActionName {
			get {
				return ActionId;
			}
		}
		
		/// <summary>
		/// Yields mRequest.FundId exactly once when mRemoved is true, and nothing otherwise.
		/// </summary>
		public IEnumerable<int> RemovedFundIds{
			get { 
				if (mRemoved) {
					yield return mRequest.FundId;
				}
				yield break;
			}
		}
		
		public IEnumerable<AppFundData> AddedFunds {
			get { 
				yield break;
			}
		}
		
		public override bool ForceSecure {
			get {
				return false;
			}
		}
	}
	
}
