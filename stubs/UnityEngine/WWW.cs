// Stand-in for UnityEngine (Unity's engine is not available here): WWW and WWWForm, real HTTP on HttpClient.
// Like the rest of this stand-in engine it does not validate server certificates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Each WWW starts its request on a background task as soon as it is built. The accessors
	/// report empty bytes, empty headers and no error until the volatile done flag is set. WWWForm
	/// joins URL-encoded fields with '&amp;' and sends them as a form-urlencoded POST.
	/// </summary>
	public class WWW
	{
		private static readonly HttpClient sClient = new HttpClient(new SocketsHttpHandler
		{
			SslOptions = { RemoteCertificateValidationCallback = delegate { return true; } },
			AutomaticDecompression = DecompressionMethods.All,
		});

		private volatile bool mDone;
		private string mError;
		private byte[] mBytes;
		private Dictionary<string, string> mHeaders;

		public WWW(string url) : this(url, null, (Dictionary<string, string>)null) { }

		public WWW(string url, WWWForm form) : this(url, form.data, form.Headers) { }

		// postData null means a GET.
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			List<KeyValuePair<string, string>> h = new List<KeyValuePair<string, string>>();
			if (headers != null) h.AddRange(headers);
			Task.Run(() => Fetch(postData, h));
		}

		public WWW(string url, byte[] postData, Hashtable headers)
			: this(url, postData, ToDictionary(headers)) { }

		private static Dictionary<string, string> ToDictionary(Hashtable headers)
		{
			if (headers == null) return null;
			Dictionary<string, string> d = new Dictionary<string, string>();
			foreach (DictionaryEntry e in headers) d[e.Key.ToString()] = e.Value == null ? string.Empty : e.Value.ToString();
			return d;
		}

		/// <summary>
		/// The version is ignored and nothing is cached in this stub, unlike Unity, which reuses a
		/// cached download of the same version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public string url { get; private set; }
		public bool isDone { get { return mDone; } }
		public string error { get { return mDone ? mError : null; } }
		public byte[] bytes { get { return mDone && mBytes != null ? mBytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
		public Dictionary<string, string> responseHeaders { get { return mDone && mHeaders != null ? mHeaders : new Dictionary<string, string>(); } }
		/// <summary>
		/// Always null in this stub, unlike Unity, where it gives the bundle built from the
		/// downloaded data.
		/// </summary>
		public AssetBundle assetBundle { get { return null; } }

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2, TextureFormat.ATC_RGBA8, false);
				t.LoadImage(bytes);
				return t;
			}
		}

		private async Task Fetch(byte[] postData, List<KeyValuePair<string, string>> headers)
		{
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					req.Content = new ByteArrayContent(postData);
					req.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
				}
				foreach (KeyValuePair<string, string> kv in headers)
				{
					if (string.Equals(kv.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
					{
						if (req.Content != null) req.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(kv.Value);
					}
					else
					{
						req.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
					}
				}
				using (HttpResponseMessage resp = await sClient.SendAsync(req).ConfigureAwait(false))
				{
					byte[] body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					Dictionary<string, string> h = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					h["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> kv in resp.Headers) h[kv.Key] = string.Join(", ", kv.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> kv in resp.Content.Headers) h[kv.Key] = string.Join(", ", kv.Value);
					mBytes = body;
					mHeaders = h;
					if (!resp.IsSuccessStatusCode) mError = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				Exception inner = e;
				while (inner.InnerException != null) inner = inner.InnerException;
				mError = inner.Message;
			}
			mDone = true;
		}
	}

	public class WWWForm
	{
		private readonly StringBuilder mData = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (mData.Length > 0) mData.Append('&');
			mData.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value ?? string.Empty));
		}

		// The fields, form-urlencoded (UTF-8).
		public byte[] data { get { return Encoding.UTF8.GetBytes(mData.ToString()); } }

		internal Dictionary<string, string> Headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}
}
