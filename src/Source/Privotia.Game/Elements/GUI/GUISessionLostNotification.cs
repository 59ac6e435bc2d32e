/*
 * Notification dialog set up through Set with "ok" and "KeepOnline". Approving calls
 * PreserveSession on the model's connection, then hides the close button and pops the dialog back
 * after 0.5 seconds.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class GUISessionLostNotification : GUINotificationDialog
    {
        public GUISessionLostNotification(PrivotiaApplicationBase app)
            : base(app)
        {
            HasFill = false;
			Set("ok", "KeepOnline");
		 
        }

        public override string GUIType
        {
            get { return "notificationDialog"; }
        }

        private void XClick()
        {
            MessageAndClose("cancel", 0.5f);
        }

        /// <summary>
        /// The approve handler is attached only after base.AddChildren, because mButtons is
        /// available to this class only after that call.
        /// </summary>
        protected override void AddChildren()
        {
            base.AddChildren();
			
			mButtons.ApproveButton.OnClick += ApproveClick;			
        }
		
		private void ApproveClick()
		{
			// The session request is issued before the dialog starts closing.
			Game.Model.Connection.PreserveSession();
				
            MessageAndClose("successfulOperation", 0.5f);
		}

		
		public void MessageAndClose(string term, float delay)
		{ 
			HasFill = false;
			RequestLayout();
			PopBack(delay);	
			Caption.CloseButton.Visible = false;			
		}
    }
}
