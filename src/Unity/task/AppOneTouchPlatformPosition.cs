/*
 * Part of a partial one-touch position class holding a timestamp, an id, a status and units left.
 * It supplies GameId and PositionIdString, which returns null when the id is missing and its text
 * otherwise.
 */
using System;

namespace AssemblyCSharp
{
	public partial class AppOneTouchPlatformPosition : AppPlatformPositionBase, IJsonParsable
	{
        public AppOneTouchPlatformPosition()
		{
		}

		#region implemented abstract members of AppPlatformPositionBase

		public override string GameId { get; set; }

		public override string PositionIdString { 
			get{ 
				if (!id.HasValue) {
					return null;
				}
				return id.Value.ToString ();
			}
		}

		#endregion
		
		public System.Int64? dateTimestamp
		{ 
			get;
			private set;
		}
		public System.Int64? id
		{ 
			get;
			private set;
		}
		public System.String status
		{ 
			get;
			private set;
		}
		public System.Decimal? unitsLeft
		{ 
			get;
			private set;
		}
	}
}
