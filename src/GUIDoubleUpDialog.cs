/*
 * Double-up confirmation popup with three display modes. EnterDataMode shows the rate, data grid,
 * description and approve/cancel buttons for a position; EnterProcessingMode hides the buttons and
 * close button while work runs; EnterMessageMode shows only the description text and close button.
 * The Approve and Cancel events are raised from the buttons, and the caption's close button also
 * raises Cancel. A streaming asset taken from the position's game logic is held while data is
 * shown and is ended on Close and MessageAndClose.
 */
using System;
using UnityEngine;


namespace AssemblyCSharp
{
    public class GUIDoubleUpDialog : GUICaptionDialog, IDataView<DoubleUpDialogData>, IDataViewInput
    {
        public GUIDoubleUpDialog (PrivotiaApplicationBase app) : base (app, AppLayoutNames.Unity_Popup_Confirmation, "doubleup")
        {
            HasFill = true;
            Caption.CloseButton.OnClick += cancel;



        }

        public event Action Approve;

        public event Action Cancel;

        private void approve ()
        {
            if (Approve != null)
            {
                Approve ();
            }
        }

        private void cancel ()
        {
            if (Cancel != null)
            {
                Cancel ();

            }
        }

        public void EnterMessageMode (string term)
        {
            mRate.Visible = false;
            mGridData.Visible = false;
            mButtons.Visible = false;
            mDescription.Visible = true;
            Caption.CloseButton.Visible = true;
            mDescription.EnterMessageMode (term);
        }

        private GameLogicBase mCurrentGameLogics;
        private DoubleUpDialogData mData;

        /// <summary>
        /// Looks up the game logic by the position's game id; with no data it resets to null, which
        /// makes EnterDataMode stop early.
        /// </summary>
        private void ResolveGameLogic ()
        {
            if (mData == null)
            {
                mCurrentGameLogics = null;
                return;
            }
            mCurrentGameLogics = Game.Model.GetGameLogic (mData.Position.GameId);

        }

        /// <summary>
        /// Shows the message, schedules the popup to close after the delay, and ends the streaming
        /// asset right away.
        /// </summary>
        public void MessageAndClose (string term, float delay)
        {
            EnterMessageMode (term);
            PopBack (delay);
            closeStreamingAsset ();
        }

        /// <summary>
        /// Ends the held asset once and drops the reference, so a second call does nothing.
        /// </summary>
        private void closeStreamingAsset ()
        {
            if (mAsset != null)
            {
                mAsset.OnEnd ();
                mAsset = null;
            }
        }

        private GameStreamingAsset mAsset;


        /// <summary>
        /// Returns without changing visibility when no game logic or no asset is found; in the
        /// second case the earlier asset has already been ended. The new asset drives the rate
        /// display with the given direction.
        /// </summary>
        public void EnterDataMode (DoubleUpDialogData data)
        {
            mData = data;
            ResolveGameLogic ();
            if (mCurrentGameLogics == null)
            {
                return;
            }
            closeStreamingAsset ();

            GameStreamingAsset asset = mCurrentGameLogics.StreamingAssetFromPosition (data.Position);
            if (asset == null)
            {
                return;
            }
            mAsset = asset;
            mRate.Visible = true;
            mGridData.Visible = true;
            mDescription.Visible = true;
            mButtons.Visible = true;
            Caption.CloseButton.Visible = true;

            mRate.FillFromData (asset, data.Direction);
            mGridData.FillData (mCurrentGameLogics.PresentableDataFromPosition (data.Position));
            mDescription.EnterDescriptionMode ("DoubleYourInvestment", "doubleupCOnfirmationPopupDescription");

        }

        /// <summary>
        /// Hides the buttons and the close button so the user cannot approve, cancel or close while
        /// processing.
        /// </summary>
        public void EnterProcessingMode (string term)
        {
            mRate.Visible = true;
            mGridData.Visible = true;
            mDescription.Visible = true;
            mButtons.Visible = false;
            mDescription.EnterProcessingMode ();
            Caption.CloseButton.Visible = false;
        }

        public void Open ()
        {
            Pop ();
        }

        public void Close ()
        {
            PopBack ();
            closeStreamingAsset ();
        }

        public void Initialize ()
        {
        }




        #region Layout

        GUIRateLayout mRate;
        GUIHorizontalGrid mGridData;
        GUIDialogButtonLayout mButtons;
        GUIDialogDescriptionLayout mDescription;



        /// <summary>
        /// The base children come first; SetFill depends on mGridData and mRate being created here.
        /// </summary>
        protected override void AddChildren ()
        {
            base.AddChildren ();
            ListPanel.AddChild (mGridData = new GUIHorizontalGrid (Game, string.Empty));
            ListPanel.AddChild (mRate = new GUIRateLayout (Game, string.Empty));
            ListPanel.AddChild (mDescription = new GUIDialogDescriptionLayout (Game, string.Empty));
            ListPanel.AddChild (mButtons = new GUIDialogButtonLayout (Game, string.Empty));
            mButtons.ApproveButton.SetTextResources (Game.Resources.DoubleUpDialogFont, TextAnchor.MiddleCenter, "approve");
            mButtons.CancelButton.SetTextResources (Game.Resources.DoubleUpDialogFont, TextAnchor.MiddleCenter, "cancel");

            mButtons.ApproveButton.OnClick += approve;
            mButtons.CancelButton.OnClick += cancel;

        }

        /// <summary>
        /// The fill area runs from the top of the data grid to the bottom of the rate layout.
        /// </summary>
        public override void SetFill ()
        {
            FillStart = mGridData.Position.y;
            FillEnd = mRate.Position.yMax;
        }

        public override void OnLayout (UnityEngine.Rect newPosition)
        {
            base.OnLayout (newPosition);

        }

        #endregion

        public override string GUIType
        {
            get { return "Double up dialog";}
        }



    }
}
