/*
 * Asks the platform to change a limit on an existing forex position. It posts the limit type, the
 * position id and the added option cost. When the reply arrives, it attaches the transport error
 * to the request and hands the request back through the callback.
 */
using System;

namespace AssemblyCSharp
{
	public class ForexUpdatePositionLimitAction: TakePlatformActionBase
	{
		System.Action<AppForexUpdatePositionLimitRequestData> mCallback;
		AppForexUpdatePositionLimitRequestData mRequest;
		public ForexUpdatePositionLimitAction(AppForexUpdatePositionLimitRequestData request, System.Action<AppForexUpdatePositionLimitRequestData> callback, IPlatformConnection connection):
		base(connection)
		{
			mRequest = request;
			mCallback = callback;
		}

		public static string ActionID
		{
			get
			{
				return "ForexUpdateLimit";
			}
		}

		public override string ActionName { get { return ActionID; } }

		public override bool ProccessResponse (object result, string errors)
		{
			// The reply body is not read. Errors is null on success, and the callback runs whether
			// or not there was an error.
			mRequest.Errors = errors;
			mCallback(mRequest);
			return true;
		}

		public override string FormatUrl(string baseUrl, string toFormat, IPlatformConnection connection)
		{
			return string.Format(toFormat, baseUrl);
		}

		public override bool FillPostForm (HttpEnabledConnection.PlatformRequest form, IPlatformConnection connection)
		{
			form.AddField("ofType", mRequest.OfType);
			form.AddField ("positionId", mRequest.Position.id);
			// optionAddedCost is nullable, so .Value throws InvalidOperationException if the
			// caller left it unset.
			form.AddField("optionAddedCost", mRequest.optionAddedCost.Value);
			return true;
		}

		public override bool ForceSecure {
			get {
				return false;
			}
		}
	}
}
