/*
 * Runs a strategy-advisor widget through five string states (closed, open, process, end and
 * nodata) by toggling the visibility of four child layouts in ChangeState. Hovering the widget
 * while it is closed opens it, and moving the mouse away closes it, except in end and nodata,
 * which stay until a real-time timeout expires. Choosing a strategy sends a rate request for the
 * selected asset and shown option, then shows a countdown. The response callback computes a call
 * or put suggestion into the end layout, or switches to nodata, and the countdown's OnEnd switches
 * to end. Clicking the call/put button raises OnCallClick or OnPutClick and closes the widget.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using LitJson;

namespace AssemblyCSharp {
	public class GUICalculatorContainer : GUILayoutPanel {
		
		private GUICalculatorClosedLayout mClosed;
		private GUICalculatorOpenLayout mOpen;
		private GUICalculatorProcessLayout mProcess;
		private GUICalculatorEndLayout mEnd;
		
		/// <summary>
		/// Holds one of "closed", "open", "process", "end" or "nodata", and only ChangeState
		/// assigns it. Any other string would leave the children's visibility as it was.
		/// </summary>
		private string mState;
		
        public event Action OnCallClick;
        public event Action OnPutClick;
		
		/// <summary>
		/// Real time at which end or nodata was shown. Update compares it against mTimeToShowEnd.
		/// </summary>
		private float mTimeBeganShowEnd;
		private float mTimeToShowEnd = 15f;



		
		public GUICalculatorContainer (PrivotiaApplicationBase app, string layout) : base (app, AppLayoutNames.Unity_Strategy) {
			AddChild(mOpen = new GUICalculatorOpenLayout(app, AppLayoutNames.Open));
			AddChild(mProcess = new GUICalculatorProcessLayout(app, AppLayoutNames.in_process));
			AddChild(mEnd = new GUICalculatorEndLayout(app, AppLayoutNames.ending));
			AddChild(mClosed = new GUICalculatorClosedLayout(app, AppLayoutNames.Closed));
			
			ChangeState("closed");
			
			mClosed.Button.OnClick += HandleOnClickClosedIcon;
			mOpen.RSI.OnClick += HandleOnClickRSI;
			mOpen.MovingAverage.OnClick += HandleOnClickMovingAverage;
			mOpen.BollingerBands.OnClick += HandleOnClickBollingerBands;
			
			mProcess.OnEnd += HandleOnEndProcess;
			
			mEnd.CallPutButton.OnClick += HandleOnClickCallPutButton;
		}

		/// <summary>
		/// ButtonState comes from the end layout's SetCallButton or SetPutButton. The widget closes
		/// whichever branch runs, including when no subscriber is attached.
		/// </summary>
		void HandleOnClickCallPutButton () {
			if (mEnd.ButtonState == "call") {
				if (OnCallClick != null) {
					OnCallClick();
				}
			} else if (mEnd.ButtonState == "put") {
				if (OnPutClick != null) {
					OnPutClick();
				}
			}
			ChangeState("closed");
		}

		void HandleOnEndProcess () {
			ChangeState("end");
		}

		public void Close() {
			ChangeState("closed");
		}
		
		protected override void Update() {
			base.Update ();
			
			// The process layout sets its MouseIn to true every frame, so while it is visible this
			// branch is always taken and process is never closed by moving the mouse away. In
			// nodata, hovering the end panel does not count, so its timeout keeps running.
			if ((mClosed.MouseIn && mClosed.Visible) || 
			    (mOpen.MouseIn && mOpen.Visible) || 
			    (mProcess.MouseIn && mProcess.Visible) || 
			    (mEnd.MouseIn && mEnd.Visible && mState != "nodata")) {
				// Hovering in open, process or end changes nothing. End therefore stays open while
				// hovered, regardless of the timeout.
				if (mState == "closed") {
					ChangeState("open");
				}
			} else {
				if (mState == "end" || mState == "nodata") {
					// Uses real time, so the timeout is independent of Unity's time scale. End
					// closes 15 seconds after it was shown.
					if (Time.realtimeSinceStartup - mTimeBeganShowEnd > mTimeToShowEnd) {
						ChangeState("closed");
					}
				} else {
					// Open and closed close as soon as the mouse leaves.
					ChangeState("closed");
				}
			}
		}
		
		private void HandleOnClickBollingerBands () {
			// The request is sent first, then the countdown starts. Init resets the countdown to
			// 10 each time a strategy is chosen. RSI and Bollinger ask for 11 frames and moving
			// average asks for 13.
			RequestAdvisor(11, GUIContainerPlatformBinary.ShownOption.endDateTimestamp.Value, CalcBollingerBonds);
			ChangeState("process");
			mProcess.Init("strategyBollingerBands", Game.Resources.SpriteSheetCommon.Unity_Strategy_Icon_img.Name);
		}
		
		private void HandleOnClickMovingAverage () {
			RequestAdvisor(13, GUIContainerPlatformBinary.ShownOption.endDateTimestamp.Value, CalcMovingAverage);
			ChangeState("process");
			mProcess.Init("strategyMovingAverage", Game.Resources.SpriteSheetCommon.Unity_Strategy_Icon_img1.Name);
		}
		
		private void HandleOnClickRSI () {
			RequestAdvisor(11, GUIContainerPlatformBinary.ShownOption.endDateTimestamp.Value, CalcRSI);
			ChangeState("process");
			mProcess.Init("strategyRSI", Game.Resources.SpriteSheetCommon.Unity_Strategy_Icon_img2.Name);
		}
		
		private void HandleOnClickClosedIcon () {
			ChangeState("closed");
		}
		
		/// <summary>
		/// Every state keeps the closed icon visible. End also restarts the progress bar, while
		/// nodata does not, because SetNoData hides the bar.
		/// </summary>
		private void ChangeState(string newState) {
			mState = newState;
			if (mState == "closed") {
				mClosed.Visible = true;
				mOpen.Visible = false;
				mProcess.Visible = false;
				mEnd.Visible = false;
			} else if (mState == "open") {
				mClosed.Visible = true;
				mOpen.Visible = true;
				mProcess.Visible = false;
				mEnd.Visible = false;
			} else if (mState == "process") {
				mClosed.Visible = true;
				mOpen.Visible = false;
				mProcess.Visible = true;
				mEnd.Visible = false;
			} else if (mState == "end") {
				mTimeBeganShowEnd = Time.realtimeSinceStartup;
				mClosed.Visible = true;
				mOpen.Visible = false;
				mProcess.Visible = false;
				mEnd.Visible = true;
				mEnd.InitProgressBar();
			} else if (mState == "nodata") {
				// Starting the clock 10 seconds early means that, with the 15-second limit, nodata
				// closes about 5 seconds after the mouse is away.
				mTimeBeganShowEnd = Time.realtimeSinceStartup - 10f;
				mClosed.Visible = true;
				mOpen.Visible = false;
				mProcess.Visible = false;
				mEnd.Visible = true;
			}
		}
		
		/// <summary>
		/// The URL joins the base URL, the id of the first selected asset, the frame count and the
		/// option's end timestamp, and uses the same movingAverage path for all three strategies.
		/// First() throws if no asset is selected. The callback receives the connection's response
		/// state.
		/// </summary>
		private void RequestAdvisor(int numOfFrames, long optionEndTimestamp, Action<System.Object> callback) {
			string url = string.Format(
				"{0}/PlatformAjax/getJsonFile/TradingStrategyData/movingAverage/{1}/{2}/{3}",
				((PrivotiaApplication)Game).BaseUrl, 
				Game.Model.AssetSelectionModel.SelectedAssets.First().Data.id.ToString (),
				numOfFrames.ToString (),
				optionEndTimestamp.ToString ()
			);
			var pr = new HttpEnabledConnection.PlatformRequest (url, false, false);
			
			Game.Model.Connection.RequestStrategyAdvisor(pr, callback);
		}
		
		/// <summary>
		/// The callback silently returns unless the state is a ParseJsonTaskState. Empty text, a
		/// missing isValid key, or an isValid other than "true" all end in NotEnoughData. Each rate
		/// is parsed with the invariant culture and keyed by its position.
		/// </summary>
		private void CalcRSI (System.Object state) {
			JsonEnabledConnection.ParseJsonTaskState parsedState = state as JsonEnabledConnection.ParseJsonTaskState;
			if (parsedState == null) return;
			var resp = parsedState.text;
			if (resp != null && resp.Length > 0) {
				var dict = JsonMapper.ToObject (resp).AsDictionary ();
				if (dict.Keys.Contains ("isValid")) {
					if (dict["isValid"].ToString () == "true") {
						Dictionary<int,float> rates = new Dictionary<int, float>(); //key is index and value is rate
						if (dict.Keys.Contains ("data")) {
							JsonData dataRates = dict["data"]["rates"];
							for (int i=0;i<dataRates.Count;i++) { //ciklshi gadaatrialebt gamovitvlit villi chanacerebis ricxvi rac mortga
								var rate = dataRates[i]["rate"].ToString ();
								var timestamp = dataRates[i]["timestamp"].ToString ();
								rates.Add (i,float.Parse(rate, System.Globalization.CultureInfo.InvariantCulture));
							}
						}
						// Eleven rates are needed so the loop can compare ten consecutive pairs.
						if (rates.Count < 11) {
							NotEnoughData("RSI less than 11 rates");
							return;
						}
						
						//macapcvdeli gadaebri vpoulobt ramdeni +1 da ramdeni -1;; racxveft dainitebs zemolskenit
						int count = 0;
						// Walks the last ten pairs from newest to oldest. A rise or an unchanged
						// rate adds 1 and a fall subtracts 1, so count is an even number from -10
						// to 10.
						for (int i=rates.Count-1;i>rates.Count-11;i--) {
							count += ((rates[i] - rates[i-1]) < 0) ? -1 : 1;
						}
						
						// countFloat takes one of the values -1, -0.8, …, 1. Example: 7 rises and
						// 3 falls give 4/10 = 0.4, which leads to put. Values of 0.2 or less and
						// 0.6 to 0.8 lead to call, and 0.4 and 1.0 lead to put.
						float countFloat = (float)count/10 ;
						if (countFloat <= 0.2f) {
							mEnd.SetCallButton("strategyRSI", Game.Resources.SpriteSheetCommon.Unity_Strategy_Icon_img2.Name);
						} else if (countFloat <= 0.5f) {
							mEnd.SetPutButton("strategyRSI", Game.Resources.SpriteSheetCommon.Unity_Strategy_Icon_img2.Name);
						} else if (countFloat <= 0.8f) {
							mEnd.SetCallButton("strategyRSI", Game.Resources.SpriteSheetCommon.Unity_Strategy_Icon_img2.Name);
						} else {
							mEnd.SetPutButton("strategyRSI", Game.Resources.SpriteSheetCommon.Unity_Strategy_Icon_img2.Name);
						}
					} else {
						NotEnoughData("invalid data");
					}
				} else {
					NotEnoughData("parse json");
				}
			}
				else {
					NotEnoughData("parse json");
			}
		}
		
		void CalcMovingAverage (System.Object state) {
			JsonEnabledConnection.ParseJsonTaskState parsedState = state as JsonEnabledConnection.ParseJsonTaskState;
			if (parsedState == null) return;
			var resp = parsedState.text;
			if (resp != null && resp.Length > 0) {
				var dict = JsonMapper.ToObject (resp).AsDictionary ();
				if (dict.Keys.Contains ("isValid")) {
					if (dict["isValid"].ToString () == "true") {
						Dictionary<int,float> rates = new Dictionary<int, float>(); //key is index and value is rate
						if (dict.Keys.Contains ("data")) {
							JsonData dataRates = dict["data"]["rates"];
							for (int i=0;i<dataRates.Count;i++) { //ciklshi gadaatrialebt gamovitvlit villi chanacerebis ricxvi rac mortga
								var rate = dataRates[i]["rate"].ToString ();
								var timestamp = dataRates[i]["timestamp"].ToString ();
								rates.Add (i,float.Parse(rate, System.Globalization.CultureInfo.InvariantCulture));
							}
						}
						// Thirteen rates are needed because the third window reaches back to the
						// thirteenth-newest rate.
						if (rates.Count < 13) { 
							NotEnoughData("moving average less than 13 rates");
							return;
						}
						float sum = 0;
						// Three 11-rate windows ending at the newest, second-newest and
						// third-newest rate. Each average is its window's sum divided by 11.
						for (int i=rates.Count-1;i>=rates.Count-11;i--) {
							sum += rates[i];
						}
						float average = sum/11;
						
						float sum2 = 0;
						for (int i=rates.Count-2;i>=rates.Count-12;i--) {
							sum2 += rates[i];
						}
						float average2 = sum2/11;
						
						float sum3 = 0;
						for (int i=rates.Count-3;i>=rates.Count-13;i--) {
							sum3 += rates[i];
						}
						float average3 = sum3/11;
						
						// Each sign is +1 when that rate is at or above the average of its own
						// window, which includes the rate itself. The sum of three signs is odd
						// and never 0: two or more below gives put, otherwise call.
						int m1 = ((rates[rates.Count-1] - average) < 0) ? -1 : 1;
						int m2 = ((rates[rates.Count-2] - average2) < 0) ? -1 : 1;
						int m3 = ((rates[rates.Count-3] - average3) < 0) ? -1 : 1;
						
						if (m1+m2+m3 < 0) {
							mEnd.SetPutButton("strategyMovingAverage", Game.Resources.SpriteSheetCommon.Unity_Strategy_Icon_img1.Name);
						} else {
							mEnd.SetCallButton("strategyMovingAverage", Game.Resources.SpriteSheetCommon.Unity_Strategy_Icon_img1.Name);
						}
					} else {
						NotEnoughData("invalid data");
					}
				} else {
					NotEnoughData("parse json");
				}
			}
				else {
					NotEnoughData("parse json");
			}
		}
		
		void CalcBollingerBonds (System.Object state) {
			JsonEnabledConnection.ParseJsonTaskState parsedState = state as JsonEnabledConnection.ParseJsonTaskState;
			if (parsedState == null) return;
			var resp = parsedState.text;
			if (resp != null && resp.Length > 0) {

				var dict = JsonMapper.ToObject (resp).AsDictionary ();
				if (dict.Keys.Contains ("isValid")) {
					if (dict["isValid"].ToString () == "true") {
						Dictionary<int,float> rates = new Dictionary<int, float>(); //key is index and value is rate
						if (dict.Keys.Contains ("data")) {
							JsonData dataRates = dict["data"]["rates"];
							for (int i=0;i<dataRates.Count;i++) { //ciklshi gadaatrialebt gamovitvlit villi chanacerebis ricxvi rac mortga
								var rate = dataRates[i]["rate"].ToString ();
								var timestamp = dataRates[i]["timestamp"].ToString ();
								rates.Add (i,float.Parse(rate, System.Globalization.CultureInfo.InvariantCulture));
							}
						}
						// Ten rates are required although eleven are requested. Only the newest
						// ten are used.
						if (rates.Count < 10) { 
							NotEnoughData("bollinger less than 10 rates");
							return;
						}
						
						float sum = 0;
						// Mean of the newest ten rates. The next loop sums their squared
						// deviations, and dividing by 9 (n−1) gives the sample standard deviation
						// qm.
						for (int i=rates.Count-1;i>rates.Count-11;i--) {
							sum += rates[i];
						}
						float average = sum/10;
						
						float sum2 = 0;
						for (int i=rates.Count-1;i>rates.Count-11;i--) {
							sum2 += Mathf.Pow(rates[i] - average,2);
						}
						
						float qm = Mathf.Sqrt(sum2 / 9);
						
						float current = rates[rates.Count-1];
						
						float upperBand = average + 2 * qm;
						
						// upperBand − average is 2·qm, so deviationFinal is qm/2 and the step
						// measures distance from the mean in half standard deviations. Example:
						// mean 100, qm 2 and current 103 give a step of 3.
						float deviationFinal = (upperBand - average) * (0.25f);
						
						float bandPositionStep = ((current - average)/deviationFinal);
						
						// Steps from -6 to -4 give call, -4 to 0 give put, 0 to 4 give call, and 4
						// to 6 give put, each including the lower end. Anything outside ±6 is
						// nodata. If all ten rates are equal, qm is 0 and the step is NaN, which
						// fails every comparison and reaches the last branch.
						if (bandPositionStep < -6) {
							NotEnoughData("bollinger less than min band" + "\ncurrent step=" + bandPositionStep + "\nmin band=-6");
						} else if (bandPositionStep < -4) {
							mEnd.SetCallButton("strategyBollingerBands", Game.Resources.SpriteSheetCommon.Unity_Strategy_Icon_img.Name);
						} else if (bandPositionStep < 0) {
							mEnd.SetPutButton("strategyBollingerBands", Game.Resources.SpriteSheetCommon.Unity_Strategy_Icon_img.Name);
						} else if (bandPositionStep < 4) {
							mEnd.SetCallButton("strategyBollingerBands", Game.Resources.SpriteSheetCommon.Unity_Strategy_Icon_img.Name);
						} else if (bandPositionStep < 6) {
							mEnd.SetPutButton("strategyBollingerBands", Game.Resources.SpriteSheetCommon.Unity_Strategy_Icon_img.Name);
						} else {
							NotEnoughData("bollinger more than max band" + "\ncurrent step=" + bandPositionStep + "\nmax band=6");
						}
					} else {
						NotEnoughData("invalid data");
					}
				} else {
					NotEnoughData("parse json");
				}
			}
				else {
					NotEnoughData("parse json");
			}
		}

		/// <summary>
		/// Logs the reason, puts the end panel into its no-data look and enters nodata at once,
		/// without waiting for the countdown.
		/// </summary>
		private void NotEnoughData(string error) {
			GameLogger.ErrorLog("strategy error: " + error);
			mEnd.SetNoData();
			ChangeState("nodata");
		}
	}		
}
