/*
 * Posts an exception, its trace, and account and device details as a form to a logging URL.
 * SendExceptionLog builds the form synchronously and hands the upload to a coroutine run by the
 * application object; Send waits for the request and logs its outcome.
 */
using System;
using System.Collections;
using AssemblyCSharp;
using LitJson;
using UnityEngine;

namespace AssemblyCSharp
{
	public class ExceptionSender
	{
		public ExceptionSender ()
		{
		}
		
		
		public void SendExceptionLog(string exception, string trace, PrivotiaApplicationBase app, string logUrl)
		{
			WWWForm form = new WWWForm();
			form.AddField("Label", app.Model.Connection.LabelName);
			form.AddField("AccountNumber", app.Model.CustomerSpecificData.id.ToString());
			form.AddField("Processor", SystemInfo.processorType);
			form.AddField("Graphics", SystemInfo.graphicsDeviceName);
			form.AddField("Graphics Memory", SystemInfo.graphicsMemorySize.ToString());
			form.AddField("OS", SystemInfo.operatingSystem);
			form.AddField("System Memory", SystemInfo.systemMemorySize.ToString());
			form.AddField("Resolution", Screen.width.ToString() + "/" + Screen.height.ToString());
			form.AddField("DateTime", DateTime.UtcNow.ToString());
			form.AddField("ExceptionLog", exception);
			form.AddField("ExceptionTrace", trace);

			// The coroutine needs a MonoBehaviour host, so the application runs it; this method
			// returns before the post finishes.
			app.StartCoroutine(Send(logUrl, form));
		}
		
		System.Collections.IEnumerator Send(string logUrl, WWWForm form)
		{
			
			WWW www = new WWW(logUrl, form);
			yield return www;
			
			if (!string.IsNullOrEmpty(www.error))
			{
				GameLogger.ErrorLog(www.error);
			}
			else
			{
				GameLogger.ErrorLog("Finished www post");
			}
		}
	}
}
