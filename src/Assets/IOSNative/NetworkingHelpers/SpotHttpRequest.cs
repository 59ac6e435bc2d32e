using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Spot.Http
{
	/**
	 * One HTTP request on HttpClient. Send returns at once; the callback (data, error, state) runs on a worker
	 * thread, error is null unless the transport failed or the status is not 2xx. A body is sent form-encoded.
	 * All requests share one cookie container, so the platform's session cookie lives from request to request.
	 * Certificates are checked only when DontValidateCertificate is set to false; one that fails the check (the TLS
	 * handshake fails) gives the error CertificateError.
	*/
	public class Request
	{
		static readonly CookieContainer sCookies = new CookieContainer();
		static readonly HttpClient sValidating = CreateClient(true);
		static readonly HttpClient sTrusting = CreateClient(false);

		readonly string mMethod;
		readonly Uri mUrl;
		readonly byte[] mBody;
		readonly List<KeyValuePair<string, string>> mHeaders = new List<KeyValuePair<string, string>>();
		bool mDontValidate = true;

		public const string CertificateError = "certificate not valid";

		public Request(string method, string url) : this(method, url, null)
		{
		}

		public Request(string method, string url, byte[] body)
		{
			mMethod = method;
			mUrl = new Uri(url);
			mBody = body;
		}

		public static CookieContainer Cookies
		{
			get
			{
				return sCookies;
			}
		}

		public bool DontValidateCertificate
		{
			set
			{
				mDontValidate = value;
			}
		}

		public void SetHeader(string name, string value)
		{
			mHeaders.Add(new KeyValuePair<string, string>(name, value));
		}

		public void Send(Action<string, string, object> callback, object state)
		{
			Task.Run(async delegate
			{
				string data = null;
				string error = null;
				try
				{
					HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(mMethod), mUrl);
					if (mBody != null)
					{
						message.Content = new ByteArrayContent(mBody);
						message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
					}
					foreach (KeyValuePair<string, string> header in mHeaders)
					{
						message.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}
					using (HttpResponseMessage response = await (mDontValidate ? sTrusting : sValidating).SendAsync(message))
					{
						data = await response.Content.ReadAsStringAsync();
						if (!response.IsSuccessStatusCode)
						{
							error = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
					}
				}
				catch (HttpRequestException e) when (!mDontValidate && e.HttpRequestError == HttpRequestError.SecureConnectionError)
				{
					error = CertificateError;
				}
				catch (Exception e)
				{
					error = e.Message ?? e.GetType().Name;
				}
				callback(data, error, state);
			});
		}

		static HttpClient CreateClient(bool validate)
		{
			SocketsHttpHandler handler = new SocketsHttpHandler();
			handler.CookieContainer = sCookies;
			handler.AutomaticDecompression = DecompressionMethods.All;
			if (!validate)
			{
				handler.SslOptions.RemoteCertificateValidationCallback = delegate { return true; };
			}
			return new HttpClient(handler);
		}
	}
}
