/*
 * Runs the third registration step: the user uploads an identity proof file and an address proof
 * file, and then submits the temporary names the server gave back. Start(fileInfo, submit) sends a
 * chosen file to PostFile, which marks the matching slot as the current upload target and POSTs
 * the raw bytes. It then waits for the response asynchronously. FinishWebRequest runs off the main
 * thread, so it only queues actions; Update drains those queues on the main thread, and each
 * action first restores the target slot through SetUploadTarget. ResponseOK then stores the
 * server's temporary file name in mResponseTempUploadDic, and every failure path clears it.
 * SubmitClick sends both names only when both captions are checked and both names are non-empty.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp
{
    public class GUIRegulationRegistrationPhase3Dialog : GUILayoutPanel, IMVCItem
    {
        //Reffernces
        protected GUILabel mCaption;
        protected List<IInputValidator> mValidators;
        protected GUIListPanel mForm;
        protected GUICheckLabel mOpenFileIdCaption;
        protected GUICheckLabel mOpenFileAddressCaption;
        public GUISubmitLayout OpenFileId
        {
            get;
            private set;
        }
        public GUISubmitLayout OpenFileAddress
        {
            get;
            private set;
        }
        protected GUISubmitLayout mSubmit;
        protected GUISubmitLayout mWebResponseCallbackButton;
        /// <summary>
        /// Holds the server's temporary file name for each slot under the keys "TempId" and
        /// "TempAddress"; an empty string means the slot has no successful upload.
        /// </summary>
        protected Dictionary<string, string> mResponseTempUploadDic;
        protected GUICheckLabel mWebResponseCallbackCaption;
        /// <summary>
        /// Callbacks from the response thread are queued here and run later in Update, so UI
        /// changes happen on the main thread.
        /// </summary>
        protected ConcurrentQueue<Action<Exception> > mResponseExceptionActionForMainThreadQueue;
        /// <summary>
        /// The last exception and response stream are passed into the queued actions, but those
        /// actions use the values they captured themselves and ignore the argument.
        /// </summary>
        protected Exception mExc;
        protected ConcurrentQueue<Action<Stream> > mResponseActionForMainThreadQueue;
        protected Stream mResponseStream;
        /// <summary>
        /// Selects which entry of mResponseTempUploadDic the current upload result is written to.
        /// </summary>
        protected string mResponseTempUploadKey;

        public GUIRegulationRegistrationPhase3Dialog(PrivotiaApplicationBase app, string name) : base(app, name, AppLayoutNames.Unity_Open_Account_Popup)
        {
            // Both keys are added in advance so that IsFormValid, ExposeErrors and SubmitClick can
            // index them before any upload without a missing-key error.
            mResponseTempUploadDic = new Dictionary<string, string>();
            mResponseTempUploadDic.Add("TempId", string.Empty);
            mResponseTempUploadDic.Add("TempAddress", string.Empty);

            mResponseExceptionActionForMainThreadQueue = new ConcurrentQueue<Action<Exception> >();
            mResponseActionForMainThreadQueue = new ConcurrentQueue<Action<Stream> >();
        }

        public void Initialize()
        {
            // Removing Initilize before adding it keeps a repeated Initialize call from
            // registering that handler twice.
            Game.Model.Connection.OnInitialized -= Initilize;
            Game.Model.Connection.OnLoggedIn -= (sender, e) => {
                ClearAll();
            };
            Game.Model.Connection.OnInitialized += Initilize;
            Game.Model.Connection.OnLoggedIn += (sender, e) => {
                ClearAll();
            };
        }

        private void Initilize(object sender, EventArgs e)
        {
            this.RefreshData();
            ClearAll();

        }

        /// <summary>
        /// Removes children back to front so that removals do not shift the positions still to be
        /// visited; form rows go first, then the dialog's own children.
        /// </summary>
        public void ClearAll()
        {
            if(mForm != null)
                for (int i = mForm.Children.Count() - 1; i >= 0; i--)
                {
                    mForm.RemoveChild(mForm.Children.ElementAt(i));
                }
            for (int i = this.Children.Count() - 1; i >= 0; i--)
            {
                this.RemoveChild(this.Children.ElementAt(i));
            }

        }

        /// <summary>
        /// Unlike the plain version of this helper, this one also adds the pair to mForm, so it
        /// needs CreateForm to have created mForm first.
        /// </summary>
        protected GUILayoutPanel AddAligned(GUIComponent left, GUIComponent right)
        {
            GUILayoutPanel aligner = new GUILayoutPanel(Game, AppLayoutNames.Unity_Field_Dual_popup_Layout);
            left.TabIndex = 0;
            right.TabIndex = 1;
            left.SetUniqeName(AppLayoutNames.Unity_Field_Dual_popup);
            right.SetUniqeName(AppLayoutNames.Unity_Field_Dual_popup2);
            aligner.AddChild(left);
            aligner.AddChild(right);
            mForm.AddChild(aligner);
            return aligner;
        }

        protected void CreateForm()
        {
            mValidators = new List<IInputValidator>();


            // Caption
            AddChild(mCaption = new GUILabel(Game, AppLayoutNames.Unity_Label_Caption, string.Empty, Game.Resources.CreateAccountDialogCaptionFont));
            mCaption.Alignment = TextAnchor.MiddleLeft;
            mCaption.SetResourceText("Step3");


            // Holds the two upload rows, a spacer and the Continue button; it is added to the
            // dialog only after it is filled.
            mForm = new GUIListPanel(Game, AppLayoutNames.Unity_List_Fields);
            mForm.Proportional = true;


            mForm.AddChild(mOpenFileIdCaption = new GUICheckLabel(Game, string.Empty));
            mOpenFileIdCaption.Field.SetResourceText("OpenFileProofId");

            mOpenFileIdCaption.Field.Alignment = TextAnchor.MiddleLeft;
            mOpenFileIdCaption.Field.Truncate = true;
            // The upload buttons' OnClick is not wired here; a chosen file comes in through
            // Start(fileInfo, submit), which matches the button against these properties.
            mForm.AddChild(OpenFileId = new GUISubmitLayout(Game, String.Empty, "OpenFileButton"));
            OpenFileId.Submit.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldFont);
            OpenFileId.ToogleLoading(false);

            mForm.AddChild(mOpenFileAddressCaption = new GUICheckLabel(Game, string.Empty));
            mOpenFileAddressCaption.Field.SetResourceText("OpenFileProofAddress");
            mOpenFileAddressCaption.Field.Alignment = TextAnchor.MiddleLeft;
            mOpenFileAddressCaption.Field.Truncate = true;
            mForm.AddChild(OpenFileAddress = new GUISubmitLayout(Game, String.Empty, "OpenFileButton"));
            OpenFileAddress.Submit.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldFont);
            OpenFileAddress.ToogleLoading(false);

            GUICheckLabel spaceBefore = new GUICheckLabel(Game, string.Empty);
            mForm.AddChild(spaceBefore);
            spaceBefore.Field.Text = " ";

            //Submit Button
            mForm.AddChild(mSubmit = new GUISubmitLayout(Game, string.Empty, "Continue"));
            mSubmit.Submit.SetFontInfo(Game.Resources.CreateAccountDialogTextFieldFont);
            mSubmit.Submit.OnClick += SubmitClick;
            mSubmit.ToogleLoading(false);

            AddChild(mForm);
        }

        /// <summary>
        /// A null file unchecks the caption and empties the slot, so an earlier successful upload
        /// no longer counts.
        /// </summary>
        private void FileSelectedCallbackId(FileInfo fileInfo)
        {
            if(fileInfo == null)
            {
                mOpenFileIdCaption.SetCheck(false);
                mResponseTempUploadDic["TempId"] = string.Empty;
                return;
            }
            OpenFileId.ToogleLoading(true);
            PostFile(string.Format("{0}/PlatformAjax/putUploadFile/regulation", (Game as PrivotiaApplication).BaseUrl), fileInfo.FullName, fileInfo.Name, fileInfo.Extension, OpenFileId);
        }

        private void FileSelectedCallbackAddress(FileInfo fileInfo)
        {
            if(fileInfo == null)
            {
                mOpenFileAddressCaption.SetCheck(false);
                mResponseTempUploadDic["TempAddress"] = string.Empty;
                return;
            }
            OpenFileAddress.ToogleLoading(true);
            PostFile(string.Format("{0}/PlatformAjax/putUploadFile/regulation", (Game as PrivotiaApplication).BaseUrl), fileInfo.FullName, fileInfo.Name, fileInfo.Extension, OpenFileAddress);
        }

        /// <summary>
        /// Both proofs are needed: each caption must be checked and each slot must hold a non-empty
        /// temporary name.
        /// </summary>
        private bool IsFormValid()
        {
            return  (
                        mOpenFileIdCaption.IsVChecked() &&
                        mOpenFileAddressCaption.IsVChecked() &&
                        mResponseTempUploadDic["TempId"] != string.Empty &&
                        mResponseTempUploadDic["TempAddress"] != string.Empty
                    );
        }

        /// <summary>
        /// Only the slots without a stored name are unchecked; checked slots are left alone.
        /// </summary>
        private void ExposeErrors()
        {

            if(mResponseTempUploadDic["TempId"] == string.Empty)
            {
                mOpenFileIdCaption.SetCheck(false);

            }
            if(mResponseTempUploadDic["TempAddress"] == string.Empty)
            {
                mOpenFileAddressCaption.SetCheck(false);
            }
        }

        /// <summary>
        /// Hides the base Start and rebuilds the form from scratch. Uploaded names in
        /// mResponseTempUploadDic are not reset here.
        /// </summary>
        public new void Start()
        {
            ClearAll();
            CreateForm();
        }

        /// <summary>
        /// The button decides the slot. Both checks run separately, so a button that matches
        /// neither property does nothing.
        /// </summary>
        public void Start(FileInfo fileInfo, GUISubmitLayout submit)
        {
            if(submit.Equals(OpenFileId))
            {
                FileSelectedCallbackId(fileInfo);
            }
            if(submit.Equals(OpenFileAddress))
            {
                FileSelectedCallbackAddress(fileInfo);
            }
        }

        /// <summary>
        /// ExposeErrors runs before the check so every missing proof is marked at once.
        /// </summary>
        protected void SubmitClick()
        {
            //Validate all fields
            ExposeErrors();
            if(IsFormValid() == false)
                return;

            string url = string.Format("{0}/PlatformAjax/getJsonFile/RunJsonMethod/OpenAccount/regulationCysecPhase3?lang={1}", (Game as PrivotiaApplication).BaseUrl, Game.Model.LangaugeModel.CurrentLanguage);
            HttpEnabledConnection.PlatformRequest request = new HttpEnabledConnection.PlatformRequest(url, false, false);

            // Sends the names returned by the upload responses, not the local file names.
            request.AddField("uploadIdFileName", mResponseTempUploadDic["TempId"]);
            request.AddField("uploadAddressFileName", mResponseTempUploadDic["TempAddress"]);
            request.AddField("submitInput", "true");

            mSubmit.ToogleLoading(true);
            Game.Model.Connection.RegulationPhase(request);
        }

        /// <summary>
        /// Checks run in order and a later match overrides an earlier one, so the result is the
        /// last substring found; with no match the default is PNG. Example: ".docx" matches "doc"
        /// and then "docx" and ends as the OpenXML type; ".tiff" ends as image/tiff. Contains is
        /// case-sensitive, so ".PDF" falls back to image/png.
        /// </summary>
        private string GetContentTypeByExtention(string ext)
        {
            string contentType="image/png";
            if(ext.Contains("jpg"))
                contentType="image/jpeg";
            if(ext.Contains("jpeg"))
                contentType="image/jpeg";
            if(ext.Contains("gif"))
                contentType="image/gif";
            if(ext.Contains("doc"))
                contentType="application/msword";
            if(ext.Contains("docx"))
                contentType="application/vnd.openxmlformats-officedocument.wordprocessingml.document";
            if(ext.Contains("rtf"))
                contentType="application/rtf";
            if(ext.Contains("pdf"))
                contentType="application/pdf";
            if(ext.Contains("png"))
                contentType="image/png";
            if(ext.Contains("tif"))
                contentType="image/tiff";
            if(ext.Contains("tiff"))
                contentType="image/tiff";
            return contentType;


        }

        /// <summary>
        /// Points the shared upload target at the slot for this button, shows the file name on its
        /// caption and reads the whole file into memory so ContentLength is known before writing.
        /// It then writes the body and starts an asynchronous response, which continues in
        /// FinishWebRequest. The body is the file's raw bytes, sent under the content type chosen
        /// from the extension.
        /// </summary>
        private void PostFile(string url, string filePath, string fileName, string fileExt, GUISubmitLayout button)
        {
            GameLogger.DebugLog("Uploading file: " + url + " " + filePath);
            // These target fields are shared by both slots; a later upload overwrites them, so
            // FinishWebRequest carries the button in its state and SetUploadTarget restores them.
            mWebResponseCallbackButton = button;
            if(button.Equals(OpenFileId))
            {
                mResponseTempUploadKey = "TempId";
                mWebResponseCallbackCaption = mOpenFileIdCaption;
                mWebResponseCallbackCaption.HideV();
            }
            if(button.Equals(OpenFileAddress))
            {
                mResponseTempUploadKey = "TempAddress";
                mWebResponseCallbackCaption = mOpenFileAddressCaption;
                mWebResponseCallbackCaption.HideV();
            }

            // The caption shows the chosen file's name while the upload is pending; HideV above
            // clears its earlier result mark.
            mWebResponseCallbackCaption.Field.Text = fileName;

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.ContentType = GetContentTypeByExtention(fileExt);
            request.Accept = "application/json, text/javascript, */*; q=0.01";
            request.Method = "POST";
            request.KeepAlive = true;
            request.Credentials = CredentialCache.DefaultCredentials;
            request.UserAgent = "docs_download_app";
            request.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None || Game.Config.SkipSSLCheck; // checked unless the settings skip the SSL check, as for a card
            
            // The multipart-style field name and file name are sent only in this header, not
            // inside the body.
            request.Headers["Content-Disposition"] = "form-data; name=\"files[]\"; filename=\"" + fileName + "\"";

            MemoryStream stream = new MemoryStream();
            FileStream fs = null;

            try
            {
                fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            }
            catch(Exception ex)
            {
                // If the file cannot be opened, the slot is reset: caption unchecked, loading
                // stopped and the temporary name cleared.
                GameLogger.ErrorLog(ex.Message + "\n" + ex.StackTrace);
                stream.Close();
                mWebResponseCallbackCaption.SetCheck(false);
                mWebResponseCallbackButton.ToogleLoading(false);
                mResponseTempUploadDic[mResponseTempUploadKey]=String.Empty;
                return;
            }

            byte[] buffer = new byte[1024];
            int bytesRead = 0;

            while ((bytesRead = fs.Read(buffer, 0, buffer.Length)) != 0)
            {
                stream.Write(buffer, 0, bytesRead);
            }


            fs.Close();

            // HttpWebRequest needs ContentLength set before GetRequestStream is called.
            request.ContentLength = stream.Length;

            Stream requestStream = null;
            try
            {
                requestStream = request.GetRequestStream();
            }
            catch(Exception ex)
            {
                GameLogger.ErrorLog(ex.Message + "\n" + ex.StackTrace);
                stream.Close();
                mWebResponseCallbackCaption.SetCheck(false);
                mWebResponseCallbackButton.ToogleLoading(false);
                mResponseTempUploadDic[mResponseTempUploadKey]=String.Empty;
                return;
            }

            stream.Position = 0;
            byte[] tempBuffer = new byte[stream.Length];
            stream.Read(tempBuffer, 0, tempBuffer.Length);
            stream.Close();


            requestStream.Write(tempBuffer, 0, tempBuffer.Length);
            requestStream.Close();

            // The request and the button travel together as the async state, so the callback knows
            // which slot the response belongs to.
            request.BeginGetResponse(new AsyncCallback(FinishWebRequest), new KeyValuePair<HttpWebRequest, GUISubmitLayout>(request, button));
            request = null;
        }

        /// <summary>
        /// Runs on the thread that completes the response, so it does not touch the UI. It queues a
        /// success or failure action instead, and Update runs that action on the main thread.
        /// </summary>
        private void FinishWebRequest(IAsyncResult result)
        {
            KeyValuePair<HttpWebRequest, GUISubmitLayout> state = (KeyValuePair<HttpWebRequest, GUISubmitLayout>)result.AsyncState;
            GUISubmitLayout button = state.Value;
            try
            {
                HttpWebResponse response = state.Key.EndGetResponse(result) as HttpWebResponse;
                Stream responseStream = response.GetResponseStream();
                mResponseStream = responseStream;
                // The lambda captures responseStream and button directly, so each queued action
                // works on its own response even if the shared fields change before Update runs.
                mResponseActionForMainThreadQueue.Enqueue(s => { SetUploadTarget(button); ResponseOK(responseStream); });
            }
            catch (WebException ex)
            {

                mExc = ex;
                mResponseExceptionActionForMainThreadQueue.Enqueue(e => { SetUploadTarget(button); ResponseWebException(ex); });
            }
            catch (Exception ex)
            {

                mExc = ex;
                mResponseExceptionActionForMainThreadQueue.Enqueue(e => { SetUploadTarget(button); ResponseException(ex); });
            }
        }

        /// <summary>
        /// Re-derives the shared target fields from the button. Any button other than OpenFileId is
        /// treated as the address slot.
        /// </summary>
        private void SetUploadTarget(GUISubmitLayout button)
        {
            mWebResponseCallbackButton = button;
            mResponseTempUploadKey = button.Equals(OpenFileId) ? "TempId" : "TempAddress";
            mWebResponseCallbackCaption = button.Equals(OpenFileId) ? mOpenFileIdCaption : mOpenFileAddressCaption;
        }

        /// <summary>
        /// Logs the exception, its inner exception, their Data entries and, when the server
        /// replied, the response body. It then resets the slot the same way the other failure paths
        /// do.
        /// </summary>
        private void ResponseWebException(Exception ex)
        {
            GameLogger.ErrorLog("void ResponseWebException(Exception ex) 0");

            GameLogger.ErrorLog(((WebException)ex).Message);
            GameLogger.ErrorLog(((WebException)ex).Source);
            GameLogger.ErrorLog(((WebException)ex).StackTrace);
            GameLogger.ErrorLog(((WebException)ex).Status.ToString());
            GameLogger.ErrorLog(((WebException)ex).TargetSite.ToString());
            if (((WebException)ex).InnerException != null)
            {
                GameLogger.ErrorLog(((WebException)ex).InnerException.Message);
                GameLogger.ErrorLog(((WebException)ex).InnerException.StackTrace);
            }

            foreach(DictionaryEntry item in ((WebException)ex).Data)
            {
                GameLogger.ErrorLog(item.Key + "," + item.Value);
            }

            if (((WebException)ex).InnerException != null)
            {
                foreach(DictionaryEntry item in ((WebException)ex).InnerException.Data)
                {
                    GameLogger.ErrorLog(item.Key + "," + item.Value);
                }
            }


            // A WebException may carry the server's reply, for example an error status page; its
            // body is read and logged.
            if (((WebException)ex).Response != null)
            {
                GameLogger.ErrorLog("void ResponseWebException(Exception ex) 1");
                using (Stream data = ((WebException)ex).Response.GetResponseStream())
                {
                    GameLogger.ErrorLog("void ResponseWebException(Exception ex) 2");
                    using (var reader = new StreamReader(data))
                    {
                        GameLogger.ErrorLog("void ResponseWebException(Exception ex) 3");
                        GameLogger.ErrorLog(reader.ReadToEnd());
                    }
                }
            }

            GameLogger.ErrorLog(ex.Message + "\n" + ex.StackTrace);
            // The reset leaves the slot empty, so IsFormValid stays false until the file is
            // uploaded again.
            mWebResponseCallbackCaption.SetCheck(false);
            mWebResponseCallbackButton.ToogleLoading(false);
            mResponseTempUploadDic[mResponseTempUploadKey]=String.Empty;
        }

        private void ResponseException(Exception ex)
        {
            GameLogger.ErrorLog(ex.Message + "\n" + ex.StackTrace);
            mWebResponseCallbackCaption.SetCheck(false);
            mWebResponseCallbackButton.ToogleLoading(false);
            mResponseTempUploadDic[mResponseTempUploadKey]=String.Empty;
        }

        /// <summary>
        /// Expects a JSON object whose "files" array holds, in its first element, a
        /// "tempUploadFile" value. That value becomes the slot's stored name, which SubmitClick
        /// later sends.
        /// </summary>
        private void ResponseOK(Stream stream)
        {
            StreamReader reader = new StreamReader(stream);
            string responseBody = reader.ReadToEnd();
            GameLogger.DebugLog(responseBody);
            IDictionary<string, JsonData> json = JsonMapper.ToObject(responseBody).AsDictionary() as IDictionary<string, JsonData>;
            // The caption is checked before the name is read; if the JSON lacks that path,
            // indexing throws after the check is set.
            mWebResponseCallbackCaption.SetCheck(true);
            mWebResponseCallbackButton.ToogleLoading(false);
            mResponseTempUploadDic[mResponseTempUploadKey]=json["files"][0].AsDictionary()["tempUploadFile"].ToString();
        }

        /// <summary>
        /// Runs queued upload results on the main thread each frame, failures first, then
        /// successes; each loop runs until its queue is empty.
        /// </summary>
        protected override void Update ()
        {
            base.Update ();
            Action<Exception> exceptionActionOut;
            while (mResponseExceptionActionForMainThreadQueue.TryDequeue(out exceptionActionOut))
            {
                GameLogger.ErrorLog("while (mResponseExceptionActionForMainThreadQueue.TryDequeue(out actionOut))");
                // The passed mExc is not read by the queued action, which uses its own captured
                // exception.
                exceptionActionOut(mExc);
            }
            Action<Stream> actionOut;
            while (mResponseActionForMainThreadQueue.TryDequeue(out actionOut))
            {
                actionOut(mResponseStream);
            }
        }
    }
}
