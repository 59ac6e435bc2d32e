/*
 * Notification dialog set up through Set with "error" and "SecureCheck". Pressing approve hides
 * the caption's close button and pops the dialog back after 0.5 seconds.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class GUISSLCheckNotification : GUINotificationDialog
    {
        public GUISSLCheckNotification(PrivotiaApplicationBase app)
            : base(app)
        {
            HasFill = false;
			Set("error", "SecureCheck");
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
			MessageAndClose(" ", 0.5f);
		}
		
		/// <summary>
		/// PopBack runs with the delay, and the close button is hidden so the dialog cannot also be
		/// closed that way during the delay.
		/// </summary>
		public void MessageAndClose(string term, float delay)
		{ 
			HasFill = false;
			RequestLayout();
			PopBack(delay);	
			Caption.CloseButton.Visible = false;			
		}
    }
}
