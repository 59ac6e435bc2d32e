/*
 * Builds HTTP requests for a connection, sends them, and hands each outcome to a subclass's
 * ProccessRequest. PlatformRequest holds the URL, method and form fields: adding a field switches
 * it to POST, and forcing secure rewrites the URL to https. HttpRequest wraps the request and the
 * caller's data, callback and user data in an InnerRequestData with a running id and sends it
 * through Spot.Http.Request. When the send completes, SpotRequestEnded copies the body and a fixed
 * error code into the request and queues ProccessRequestOnMainThread. A WWW coroutine and a
 * WebRequest callback chain (RequestStream, DoneWrite, Response, DoneRead) also end in the same
 * ProccessRequest.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.IO;
using LitJson;
using System.Collections.Generic;
using System.Collections.Specialized;
using ApplicationCache = Spot.ApplicationCache;


namespace AssemblyCSharp
{
	public abstract class HttpEnabledConnection : ThreadedConnection
	{

		public class PlatformRequest
		{
            readonly NameValueCollection mPostData = new NameValueCollection();

			public PlatformRequest(string url, bool forceSecure, bool forceValidate = false)
			{
				Method = "GET";
                ForceValidate = forceValidate;
				if (forceSecure)
				{
                    try
                    {
                        Uri uri = new Uri(url);
                        var uriBuilder = new UriBuilder(uri);
                        uriBuilder.Scheme = "https";
                        uri = uriBuilder.Uri;
                        url = uri.ToString();
                    }
                    catch
                    {
                        // A URL that Uri can't parse, such as a relative one, becomes empty
                        // instead of throwing.
                        url = string.Empty;
                    }
				}
                Url = url;
			}

            public bool ForceValidate
            {
                get;
                private set;
            }
			public string Url
			{
				get;
				private set;
			}
			public string Method 
			{
				get;
				private set;
			}
			public string Error 
			{
				get;
				set;
			}
			
			public string Text 
			{
				get;
				set;
			}
			
			public NameValueCollection PostData
			{
				get
				{
					 return mPostData;
				}
			}
			
			

            public void AddField(string key, object val)
            {
                // Converts with ToString, e.g. the int -1 is posted as "-1".
                AddField(key, val.ToString());
            }

            /// <summary>
            /// Replaces every value stored under the key and, unlike AddField, leaves Method
            /// unchanged, so it alone never turns a request into a POST.
            /// </summary>
            public void OverrideField(string key, string val)
            {
                mPostData[key] = val;
            }

			public void AddField(string key, string val)
			{
				Method = "POST";
				// Add appends, so a repeated key keeps both values, and the indexer in GetValues
				// returns them comma-joined, e.g. "a" with "1" and "2" posts "a=1%2C2".
				mPostData.Add(key, val);
			}
		}

        UnityEngine.MonoBehaviour mApplication;
        long mRequestCounter;
        readonly System.Random mR = new System.Random();
		
		public HttpEnabledConnection(MonoBehaviour app)
		{
			mApplication =  app;
		}

		protected void HttpRequest(PlatformRequest request, Action<object> callback, object userData)
		{
			HttpRequest(request, null, callback, userData);
		}

		protected void HttpRequest(PlatformRequest request, object data, Action<object> callback, object userData)
		{

            InnerRequestData inner = new InnerRequestData();
            inner.Data = data;
            inner.Callback = callback;
            inner.UserData = userData;
            inner.Request = request;
            // The id pairs the TimeMeasurement sent and responded calls for this request.
            inner.Id = mRequestCounter++;
            GameLogger.DebugLog("http request", "entry" + request.Url);
            Spot.Http.Request requestToMake;
            String urltoRequest = request.Url;
            
            if (request.Method == "POST")
            {
                GameLogger.DebugLog("downloading with post", request.Url);
                requestToMake = new Spot.Http.Request("POST", urltoRequest, GetValues(request.PostData));
            }
            else
            {
                GameLogger.DebugLog("downloading", urltoRequest);
                requestToMake = new Spot.Http.Request("GET", urltoRequest);

            }
            requestToMake.SetHeader("User-Agent", "spot_download_app");
            // Certificates are checked only when the request set ForceValidate and
            // Config.SkipSSLCheck is false; either condition failing turns the check off.
            requestToMake.DontValidateCertificate = !request.ForceValidate || Config.SkipSSLCheck;

            // SpotRequestEnded receives inner back as its state; the send time is recorded after
            // Send returns.
            requestToMake.Send(SpotRequestEnded, inner);
            TimeMeasurement.ServerRequestSent(inner.Id);



        }

        void SpotRequestEnded(string data, string error, object state)
        {
            InnerRequestData inner = state as InnerRequestData;
            TimeMeasurement.ServerResponsed(inner.Id);
            inner.Request.Text = data;
            // Any transport error is replaced by the fixed code "errorNetworkError", while Text
            // still receives whatever data came back.
            if (error != null)
            {
                inner.Request.Error = "errorNetworkError";
            }

            // Processing is queued through Post instead of running inside the HTTP callback.
            Post(ProcessRequestOnMainThread, state);
            // told after the request's own failure, so its notice pops over the one the failure may pop
            if (error == Spot.Http.Request.CertificateError)
            {
                Post(s => RaiseError(new PlatformErrorEventArgs("SecureCheck", inner.Request.Url)), null);
            }

        }

        void ProcessRequestOnMainThread(object state)
        {
            InnerRequestData inner = state as InnerRequestData;
            ProccessRequest(inner.Request, inner.Data, inner.Callback, inner.UserData);
        }

        /// <summary>
        /// Waits for the WWW download; a failure leaves Text empty with the network error code, and
        /// a success clears Error.
        /// </summary>
        IEnumerator DoRequestCoroutine(PlatformRequest state, InnerRequestData inner, WWW request)
		{
			yield return request;
			if (request.error != null) 
			{
                state.Text = string.Empty;
				state.Error = "errorNetworkError";
				
			}else
			{
				state.Text = request.text;
				state.Error = null;
			}
			
	
			ProccessRequest(state, inner.Data, inner.Callback, inner.UserData);
		}


		protected abstract void ProccessRequest(PlatformRequest request, object data, Action<object> callback, object userData);
        


#region HttpRequest

        /// <summary>
        /// Builds a form-encoded body, escaping keys and values as UTF-8, e.g. {"a b":"x&amp;y",
        /// "c":null} gives "a%20b=x%26y&amp;c="; only the key names are logged.
        /// </summary>
        byte[] GetValues(NameValueCollection data)
        {
            string sep = String.Empty;
            StringBuilder sb = new StringBuilder();
            foreach (string key in data.AllKeys)
            {
                sb.Append(sep);
                sb.Append(Uri.EscapeDataString(key));
                sb.Append("=");
                var val = data[key];
                if (val == null)
                {
                    val = String.Empty;
                }
                sb.Append(Uri.EscapeDataString(val));
                sep = "&";
            }
            String values = sb.ToString();
            GameLogger.DebugLog("post data on time "+Time.UtcNow, string.Join(",", data.AllKeys));
            byte[] binaryData = Encoding.UTF8.GetBytes(values);
            return binaryData;
        }

      

     
        void RequestStream(IAsyncResult result)
        {
            InnerRequestData innerdata = (InnerRequestData)result.AsyncState;
            try
            {
                innerdata.webRequestStream = innerdata.webReqeust.EndGetRequestStream(result);
                // The body write continues in DoneWrite; an exception at either step goes to
                // NetworkError.
                innerdata.webRequestStream.BeginWrite(innerdata.toSend, 0, innerdata.toSend.Length, DoneWrite, innerdata);
            } catch (Exception e)
            {
                NetworkError(innerdata, e);
            }

        }

        void DoneWrite(IAsyncResult result)
        {
            InnerRequestData innerdata = (InnerRequestData)result.AsyncState;
            try
            {
                innerdata.webRequestStream.EndWrite(result);
                // The request stream is closed before the response is requested.
                innerdata.webRequestStream.Close();
                innerdata.webReqeust.BeginGetResponse(Response, innerdata);
            } catch (Exception e) {
                NetworkError(innerdata, e);
            }
        }

        void NetworkError(InnerRequestData state, Exception e)
        {

            // Logs the exception, keeps its message as the request error with a fallback text,
            // hands the request on, and only then closes the streams.
            string msg = e.Message == null ? "null message": e.Message;
   
            GameLogger.ErrorLog("error" + e.GetType().ToString() + " " + msg + " " + e.StackTrace);
            state.Request.Error = e.Message;
            if (state.Request.Error == null)
            {
                state.Request.Error = "Network Error" + msg;
            }
            ProccessRequest(state.Request, state.Data, state.Callback, state.UserData);
            CloseStreams(state);

        }

        /// <summary>
        /// Each Close has its own try, so a null or failing stream doesn't stop the other from
        /// closing.
        /// </summary>
        void CloseStreams(InnerRequestData state)
        {
            try
            {
                state.webRequestStream.Close();
            }
            catch (Exception)
            {
            }

            try
            {
                state.webResponeStream.Close();
            }
            catch (Exception)
            {
            }
        }

        void Response(IAsyncResult result)
        {
            InnerRequestData innerdata = (InnerRequestData)result.AsyncState;
            try
            {
                innerdata.webRespone = innerdata.webReqeust.EndGetResponse(result);
                innerdata.webResponeStream = innerdata.webRespone.GetResponseStream();

            } catch (Exception e)
            {
                NetworkError(innerdata, e);
                return;
            }

            innerdata.ReturnedBytes = new MemoryStream();
            // The body is read in chunks the size of ReciveArray (1024 bytes) into ReturnedBytes.
            innerdata.webResponeStream.BeginRead(innerdata.ReciveArray, 0, innerdata.ReciveArray.Length, DoneRead, innerdata);

        }


        void DoneRead(IAsyncResult result)
        {
            InnerRequestData innerdata = (InnerRequestData)result.AsyncState;
            int bytesread = -1;
            GameLogger.ErrorLog("done read 0 ");
            try
            {
                bytesread = innerdata.webResponeStream.EndRead(result);
                // A read of zero or fewer bytes means the end, and the collected bytes are decoded
                // as UTF-8. For example, a 2500-byte body reads 1024, 1024 and 452 bytes, then 0.
                if (bytesread <= 0)
                {
                    innerdata.Request.Error = null;
                    GameLogger.ErrorLog("done read 1");
                    innerdata.Request.Text = Encoding.UTF8.GetString(innerdata.ReturnedBytes.ToArray());
                }
                else
                {

                    innerdata.ReturnedBytes.Write(innerdata.ReciveArray, 0, bytesread);
                    innerdata.webResponeStream.BeginRead(innerdata.ReciveArray, 0, innerdata.ReciveArray.Length, DoneRead, innerdata);
                    return;
                }
            } catch (Exception e)
            {
                NetworkError(innerdata, e);
                return;
            }

            // The streams are closed before the result is handed to ProccessRequest.
            CloseStreams(innerdata);
            ProccessRequest(innerdata.Request, innerdata.Data, innerdata.Callback, innerdata.UserData);
        }

        /// <summary>
        /// Per-request state carried as the async state through every callback of one request.
        /// </summary>
        class InnerRequestData
        {
            public long Id;
            public object Data = null;
            public Action<object> Callback = null;
            public object UserData = null;
            public PlatformRequest Request = null;
            public System.Net.WebRequest webReqeust = null;
            public System.Net.WebResponse webRespone = null;
            public System.IO.Stream webResponeStream = null;
            public System.IO.Stream webRequestStream = null;
            public byte[] toSend = null;
            public System.IO.MemoryStream ReturnedBytes = null;
            public int CurrentOffset = 0;
            public byte[] ReciveArray = new byte[1024];
            
        }


        public override void Update()
        {
            base.Update();
        }

#endregion
    }
}
