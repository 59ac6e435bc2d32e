/*
 * Adds JSON handling on top of HttpEnabledConnection. ProccessRequest takes each finished request
 * and either calls back at once (on an error, or when the caller passed true as data to ask for
 * raw handling) or queues JsonParseTask on Executer to parse the body into LitJson data.
 * JsonToObject queues a second task that fills a given object from parsed data through
 * PlatfromJsonParser. Both tasks catch failures, set an error code, and deliver their state object
 * to the callback through Post, so callbacks receive the state and not just the parsed value.
 */
using UnityEngine;
using System;
using LitJson;


namespace AssemblyCSharp
{
	public abstract class JsonEnabledConnection : HttpEnabledConnection
	{

        public class ParseJsonTaskState
        {
            public object userData;
            public PlatformRequest request;
            public string errors;
            public string text;
            public LitJson.JsonData data;
            public Action<object> callback;
        }

		protected class JsonToObjectTaskState
		{
			public object userData;
			public LitJson.JsonData data;
			public object toObject;
			public Action<object> callback;
			public string errors;
		}

        public JsonEnabledConnection(MonoBehaviour app) : base(app) {
        }
		readonly PlatfromJsonParser mParser = new PlatfromJsonParser();


		public PlatfromJsonParser JsonParser
		{
			get 
			{
				return mParser;
			}
		}



		private void JsonParseTask(object state)
		{
            ParseJsonTaskState inState = state as ParseJsonTaskState;
            if (inState == null)
            {
                return;
            }
			LitJson.JsonData data = null;
            GameLogger.DebugLog("data",inState.text);
			try
			{
                // Parsing is skipped when an error is already set, which leaves data null.
                if (inState.errors == null)
                {
                    data = JsonMapper.ToObject(inState.text);
                }
			}
			catch (Exception e)
			{
				GameLogger.DebugLog("json error!!!!!", e.ToString());
                // When parsing fails on a body wrapped in double quotes, the text inside becomes
                // the error, e.g. "x" (length 3) gives x. A body of just two quotes is too short
                // and falls through to the generic code.
                if (inState.text != null && inState.text.StartsWith("\"") && inState.text.EndsWith("\"") && inState.text.Length >= 3)
                {
                    inState.errors = inState.text.Substring(1, inState.text.Length - 2);
                }else if (e.Message != null)
                {
					// This branch and the next set the same code; they differ only in what is
					// logged.
					inState.errors = "errorNetworkError";
				}
				else
                {
                    GameLogger.DebugLog("parse error");
                    inState.errors = "errorNetworkError";
				}
				
			}
            // Data is null whenever parsing was skipped or failed.
            inState.data = data;
            
            
            Post(inState.callback, inState);
		}

		private void JsonToObjectTask(object state)
		{
			JsonToObjectTaskState toObjectState =  state as JsonToObjectTaskState;
			if (toObjectState == null)
			{
				return;
			}
			try
			{
				// Fills toObject in place; on failure the object may be partly filled, and the
				// error code is set.
				mParser.ParseToObject(toObjectState.toObject, toObjectState.data);
			}
			catch (Exception e)
			{
				if (e.Message != null)
				{
		
					GameLogger.ErrorLog("json error " + e.ToString() + " "+e.StackTrace);
					toObjectState.errors = "errorNetworkError";
				}
				else
				{
					GameLogger.ErrorLog("json error");
					toObjectState.errors = "errorNetworkError";
				}
			}
			Post(toObjectState.callback, toObjectState);
			
		}

		protected void JsonToObject(object toObject, LitJson.JsonData data, Action<object> callback, object userData)
		{
			JsonToObjectTaskState state = new JsonToObjectTaskState();
			state.toObject = toObject;
			state.data = data;
			state.callback = callback;
			state.userData = userData;
			Executer.EnqueueItem(JsonToObjectTask, state);
		

		}
		
		protected override void ProccessRequest(PlatformRequest request, object data, Action<object> callback, object userData)
		{

            ParseJsonTaskState state = new ParseJsonTaskState();
			state.request = request;
			state.callback = callback;
            
			state.errors = request.Error;
			state.userData = userData; 
			bool isRaw = false;
			// Only a boxed true selects raw handling; any other data, including null, leads to
			// parsing.
			if (data is bool)
			{
				isRaw = (bool)data;
			}
			
			if(request.Error != null || isRaw)
			{
                state.text = null;
                state.data = null;
                // This path calls the callback directly, without Post, with both text and data
                // null.
                state.callback(state);
			}else{
                state.text = request.Text;
                Executer.EnqueueItem(JsonParseTask, state);
			}

		}
	}
}
