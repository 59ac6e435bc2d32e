/*
 * Binds a confirmation model to one view and one input at a time. Each new Set closes the previous
 * view and moves the Approve and Cancel handlers from the old input to the new one, and the
 * cancel-capable subclass moves OperationCancelled the same way.
 */
namespace AssemblyCSharp
{
	public abstract class AppCancelConfirmationModelBase : AppConfirmationModelBase
	{
		public abstract void OperationCancelled();

		public AppCancelConfirmationModelBase(AppMainModel mainMode)
			: base(mainMode)
		{
		}

		protected override void Set(IConfirmationView view, IConfirmationViewInput input)
		{
			// Reads the old input before base.Set replaces mInput; otherwise the handler would
			// stay attached to the previous input and fire again after rebinding.
			ICancelConfirmationViewInput viewInput = mInput as ICancelConfirmationViewInput;
			if (viewInput != null)
			{
				viewInput.OperationCancelled -= OperationCancelled;
			}

			base.Set(view, input);

			viewInput = mInput as ICancelConfirmationViewInput;
			if (viewInput != null)
			{
				viewInput.OperationCancelled += OperationCancelled;
			}
		}
	}

	public abstract class AppConfirmationModelBase : AppInnerModelBase
	{
		protected IConfirmationView	mView { get; private set; }
		protected IConfirmationViewInput mInput { get; private set; }

		public abstract void Confirm();
		public abstract void Cancel();

		public AppConfirmationModelBase(AppMainModel mainMode)
			: base(mainMode)
		{
		}

		protected virtual void Set(IConfirmationView view, IConfirmationViewInput input)
		{
			if (mView != null)
			{
				mView.Close();
			}

			if (mInput != null)
			{
				mInput.Approve -= Confirm;
				mInput.Cancel -= Cancel;
			}

			mView = view;	
			mInput = input;

			mInput.Approve += Confirm;
			mInput.Cancel += Cancel;
		}
	}
}
