 /*
  * Registers a new account without a logged-in session. FillPostForm posts the fields of an
  * AppCreateAccountRequestData, laying out the birthday as the app config asks. ProccessResponse
  * casts the reply, which CreateResponseObject creates as a PlatformCreateAccountResult, and
  * writes Errors, Message, HasError, NewCustomerId and IsRegulation back into that same request
  * object. OnDone runs the base OnDone and then passes the request to the callback. CustomerId and
  * IsRegulation only read values that ProccessResponse stored, so they mean something only after a
  * reply.
  */
 using System;
using System.Collections.Generic;
using LitJson;
 
 namespace AssemblyCSharp
{
	public class CreateAccountAction : TakePlatformActionBase, ICreateAccountAction
	{
		private AppCreateAccountRequestData mRequest;
		/// <summary>
		/// Receives mRequest itself from OnDone, so the outcome travels back through the request
		/// object rather than through a separate result.
		/// </summary>
		private Action<AppCreateAccountRequestData> mCallaback;
		/// <summary>
		/// Read only for its Config: the forced birthday format and the campaign ids posted in
		/// FillPostForm.
		/// </summary>
		private PrivotiaApplicationBase mApp;
		
		public CreateAccountAction (AppCreateAccountRequestData request, Action<AppCreateAccountRequestData> callback, PrivotiaApplicationBase app, IPlatformConnection connection)
			: base(connection)
		{
			mApp = app;
			mRequest = request;
			mCallaback = callback;
		}
		
		public override bool RequiresLogin {
			get {
				return false;
			}
		}

		public override string FormatUrl (string baseUrl, string toFormat, IPlatformConnection connection)
		{
			// Takes the language from the base Connection, not from the connection argument. The
			// template takes {0} as the base URL and {1} as the language.
			string lang = Connection.CurrentLanguage;
			return String.Format (toFormat, 
			                      baseUrl,
			                      lang);
		}
	
		public override bool FillPostForm (HttpEnabledConnection.PlatformRequest form, IPlatformConnection connection)
		{
			form.AddField("FirstName", mRequest.FirstName);
			form.AddField("LastName", mRequest.LastName);
			form.AddField("email", mRequest.Email);
			form.AddField("password", mRequest.Password);
			form.AddField("repeatPassword", mRequest.RepeatPassword);
			form.AddField("Country", mRequest.CountryCode);
			form.AddField("Phone", mRequest.Phone);
			form.AddField("phone_area", mRequest.PhoneArea);
			form.AddField("phone_prefix", mRequest.PhonePrefix);
			form.AddField("personalId", mRequest.PersonalId);
			form.AddField("currency", mRequest.Currency);
			form.AddField("captcha", mRequest.Captcha);
			
			if (mRequest.Gender != null)
			{
				form.AddField("gender", mRequest.Gender.ToLower());
			}
			// Sends a birth date only when day, month and year are all non-null; otherwise no date
			// field is posted at all.
			if (mRequest.Day != null && mRequest.Month != null && mRequest.Year != null)
			{
				// A null format or "threefields" in any letter case sends three separate fields.
				// Any other value sends one combined birthday field.
				if (mApp.Config.ForcedBirthdayFormat == null || mApp.Config.ForcedBirthdayFormat.ToLower() == "threefields")
				{
					form.AddField("day", mRequest.Day);
					form.AddField("month", mRequest.Month);
					form.AddField("year", mRequest.Year);
				}
				else
				{
					string day = mRequest.Day;
					string month = mRequest.Month;
					// Pads single-digit parts: day "5" and month "3" become "05" and "03". The
					// year is used exactly as given.
					if (day.Length == 1)
					{
						day = "0" + day;
					}
					if (month.Length == 1)
					{
						month = "0" + month;
					}
					// build date picker format : yyyy-mm-dd
					form.AddField("birthday", (mRequest.Year + "-" + month + "-" + day));
				}
			}
			// Sent as 1 on every request, whatever the request data holds.
			form.AddField("promotionalEmails", 1);
			form.AddField("acceptTerms", mRequest.AccpetTerms ? "1" : "0");
			form.AddField("campaignId", mApp.Config.CampaignId);
			form.AddField("subCampaign", mApp.Config.SubCampaignId);
			form.AddField("newAccount", "Apply");
			form.AddField("lang", mRequest.Language);
			
			// Appended after all the standard fields. A key that repeats a standard name is added
			// again; this loop does not skip it.
			foreach (KeyValuePair<string, string> toAdd  in mRequest.ForcedFields)
			{
				form.AddField(toAdd.Key, toAdd.Value);
			}
			return true;
		}
		
		public override IJsonParsable CreateResponseObject ()
		{
			return new PlatformCreateAccountResult();
		}
	
		public override bool ParseErrors
		{
			get
			{
				return true;
			}
		}
	
		public override void OnDone ()
		{
			base.OnDone();
			if (mCallaback != null)
			{
				mCallaback(mRequest);
			}
		}
	
		public override bool ProccessResponse (object result, string errors)
		{
			PlatformCreateAccountResult resultParsed = (PlatformCreateAccountResult)result;
			// No parsed body: every outcome field is reset and the raw errors text becomes the
			// message.
			if (resultParsed == null)
			{
				mRequest.Errors = null;
				mRequest.Message = errors;
				mRequest.IsRegulation = false;
				mRequest.NewCustomerId = null;
				mRequest.HasError = true;
				return false;
			}
			mRequest.Errors = resultParsed.errors;

			mRequest.NewCustomerId = resultParsed.customerId;
			try {
				// Any exception while reading regulation["isActive"] as a string is swallowed, and
				// IsRegulation then keeps its previous value.
				mRequest.IsRegulation = (((string)resultParsed.regulation["isActive"]) == "true");
			} catch {}

			// Any one of these counts as failure: errors text, a field-error object or status
			// "false". The message comes from the result text first, then from Errors if it is a
			// non-empty JSON string, then from the errors text, and last the literal "error".
			if(errors != null || mRequest.Errors != null || resultParsed.status == "false")
			{
				if (resultParsed.result != null)
				{
					mRequest.Message = resultParsed.result;
				}
				else if (mRequest.Errors != null && mRequest.Errors.IsString && mRequest.Errors.ToString().Length > 0) {
					mRequest.Message = mRequest.Errors.ToString();
				}
				else if (errors != null && errors.Length > 0) {
					mRequest.Message = errors;
				}
				else {
					mRequest.Message = "error";
				}
				mRequest.HasError = true;
			}
			else
			{
				if (resultParsed.result != null)
				{
					mRequest.Message = resultParsed.result;
				}
				mRequest.HasError = false;
			}
			// False on both the success and the failure path.
			return false;
		}
		
		protected override bool IsDerivedValid {
			get {
				return true;
			}
		}
		
		public override string PlatformName {
			get { return String.Empty; }
		}
		
		public static string ActionId { get { return "CreateAccount"; } }
		
		public override string ActionName {
			get {
				return ActionId;
			}
		}
		
		/// <summary>
		/// Mirrors NewCustomerId as ProccessResponse left it; a reply with no parsed body sets it
		/// to null.
		/// </summary>
		public int? CustomerId {
			get {
				return mRequest.NewCustomerId;
			}
		}
		
		public bool IsRegulation {
			get {
				return mRequest.IsRegulation;
			}
		}
		
		/// <summary>
		/// True here and in the card deposit action; the other actions in this set return false.
		/// </summary>
		public override bool ForceSecure {
			get {
				return true;
			}
		}
	}

}
