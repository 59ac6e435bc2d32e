/*
 * Sends a new credit card to the platform as a POST form and turns the reply into a fund entry for
 * the payment-method cache. The connection takes the URL from FormatUrl and the fields from
 * FillPostForm, parses the reply into the PlatformFundResponse from CreateResponseObject, and
 * passes it to ProccessResponse; OnDone then hands the same request object back to the caller.
 * ProccessResponse writes Errors, Message and HasError onto that shared request. Only on success
 * does it store a masked fund in mData, which AddedFunds then yields.
 */
using System;
using System.Collections.Generic;
namespace AssemblyCSharp
{
    public class AddCreditCardAction : TakePlatformActionBase, IPaymentMethodCacheAction
    {
        AppAddCreditCardRequestData mRequest;
        Action<AppAddCreditCardRequestData> mCallback;
		/// <summary>
		/// Stays null until a successful response, and while it is null AddedFunds yields nothing.
		/// </summary>
		AppFundData mData = null;


        public AddCreditCardAction(AppAddCreditCardRequestData request,  Action<AppAddCreditCardRequestData> callback, IPlatformConnection connection)
            :base(connection)
        {
            mRequest = request;
            mCallback = callback;
			
        }



        public override string FormatUrl(string baseUrl, string toFormat, IPlatformConnection connection)
        {
            return string.Format(toFormat, baseUrl);
		}

        public override bool FillPostForm(HttpEnabledConnection.PlatformRequest form, IPlatformConnection connection)
        {
            // A missing amount is still posted as an empty field, so the form always carries the
            // "amount" key.
            if (!mRequest.Amount.HasValue)
            {
                form.AddField("amount", string.Empty);
            }
            else
            {
                form.AddField("amount", PrivotiaApplicationBase.FormatSimpleDecimalDeposit(
                    mRequest.Amount.Value));
            }
            form.AddField("cardType", mRequest.CardType);
            form.AddField("cardNum", mRequest.CardNum);
            form.AddField("CVV2/PIN", mRequest.CVV);
            form.AddField("ExpYear", mRequest.ExpYear);
            form.AddField("ExpMonth", mRequest.ExpMonth);
            form.AddField("Country", mRequest.CountryCode);
            form.AddField("State", mRequest.State);
            form.AddField("FirstName", mRequest.FirstName);
            form.AddField("LastName", mRequest.LastName);
            form.AddField("Address",mRequest.Address);
            form.AddField("City",mRequest.City);
            form.AddField("postCode",mRequest.PostalCode);
            form.AddField("Phone", mRequest.Phone);

			// Always posted as -1; the object overload of AddField sends it as the text "-1".
			form.AddField("fundId", -1);


            return true;
        }





        public override IJsonParsable CreateResponseObject()
        {
            return new PlatformFundResponse();

        }

        public override bool ProccessResponse(object result, string errors)
        {
            PlatformFundResponse res = (PlatformFundResponse)result;
            // A null result means nothing was parsed, so the error string becomes the Message and
            // server errors are cleared.
            if (res == null)
            {
                mRequest.Errors = null;
                mRequest.Message = errors;
                mRequest.HasError = true;
                return false;
            }
            if (!res.IsValid())
            {
                // An invalid response is only reported; processing continues with whatever fields
                // it has.
                GameLogger.ReportToServer("invalid response", res.ValidToString(), 2, true);
            }
            mRequest.Errors = res.errors;

            // Failure is any of: an error string, server errors, a missing fundId, or status
            // "false". Message prefers the server's result text, then the error string, then
            // empty, so Message is never null on this path.
            if (errors != null || mRequest.Errors != null || res.fundId == null || res.status == "false")
            {
                if (res.result != null)
                {
                    mRequest.Message = res.result;
                }else
                {
                    mRequest.Message = errors;
                }
                if (mRequest.Message == null)
                {
                    mRequest.Message = string.Empty;
                }
                mRequest.HasError = true;
                return false;

            }
            // Keeps the last four digits, e.g. "1234567812345678" gives "xxxx-xxxx-5678"; Math.Max
            // keeps a short number whole, e.g. "12" gives "xxxx-xxxx-12".
            string fundName = "xxxx-xxxx-" + mRequest.CardNum.Substring(Math.Max(0, mRequest.CardNum.Length - 4));
            if (res.result != null)
            {
                mRequest.Message = res.result;
            }
            mData = new AppFundData(res.fundId.Value, fundName);
            mRequest.HasError = false;
            // Returns false on the success path as well as on failure; callers learn the outcome
            // from HasError.
            return false;
        }

        public override void OnDone()
        {
            // The base handling runs before the caller's callback, and a null callback is allowed.
            base.OnDone();
            if (mCallback != null)
            {
                mCallback(mRequest);
            }
        }

        public override bool ParseErrors
        {
            get { return true; }
        }

        protected override bool IsDerivedValid
        {
            get { return mRequest.IsValid(); }
        }

        public override string PlatformName
        {
            get { return string.Empty; }
        }
        public static string ActionId
        {
            get
            {
                return "AddNewCreditCard";
            }
        }
        public override string ActionName
        {
            get { return ActionId; }
        }


		#region IPaymentMethodCacheAction implementation
		/// <summary>
		/// Never yields anything, because adding a card removes no fund.
		/// </summary>
		public IEnumerable<int> RemovedFundIds {
			get {
				yield break;
			}
		}
		
		public IEnumerable<AppFundData> AddedFunds {
			get {
				if (mData != null)
				{
					yield return mData;
				}
			}
		}
		
		#endregion

        public override bool ForceValidation
        {
            get
            {
                return true;
            }
        }
        public override bool ForceSecure
        {
            get
            {
                return true;
            }
        }
    }
}
