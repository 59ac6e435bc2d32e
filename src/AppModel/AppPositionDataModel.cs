/*
 * Connects position updates from the connection to the position data view. After InnerInitialize
 * subscribes, both a position data refresh and a position result make the view redraw.
 */
using System;

namespace AssemblyCSharp
{
	public class AppPositionDataModel : AppInnerModelBase
	{
		private IPositionDataView mView;
		
		private IPositionDataInput mInput;

		public AppPositionDataModel (AppMainModel model, IPositionDataView view, IPositionDataInput input) : base (model)
		{
			mView = view;
			mInput = input;
		}
		
		public override void InnerInitialize ()
		{
			MainModel.Connection.OnPositionDataRefresh += positionDataRefresh;
			MainModel.Connection.OnPositionResult += positionDataRefresh;
		}

		private void positionDataRefresh (object sender, System.EventArgs args)
		{
			mView.PositionDataRefresh();
		}
	}
}
