/*
 * Holds one expired rate entry whose nullable fields can only be set inside the class. IsValid
 * accepts the entry only when all 22 properties are non-null, so a record missing any single field
 * is rejected as a whole.
 */
using System;

namespace AssemblyCSharp
{
	public class AppExpiredRatesInnerObject: IJsonParsable
	{
		public AppExpiredRatesInnerObject()
		{
		}

		/// <summary>
		/// Only null is checked, so empty strings and zero numbers pass; e.g. an empty assetName
		/// with every other field set still returns true.
		/// </summary>
		public bool IsValid()
		{
			if( startDateFormatted == null)
			{
				return false;
			}

			if( endDateFormatted == null)
			{
				return false;
			}

			if( isActive == null)
			{
				return false;
			}

			if( hasEnded == null)
			{
				return false;
			}

			if( id == null)
			{
				return false;
			}

			if( ownedBy == null)
			{
				return false;
			}

			if( startDate == null)
			{
				return false;
			}

			if( endDate == null)
			{
				return false;
			}

			if( profit == null)
			{
				return false;
			}

			if( loss == null)
			{
				return false;
			}

			if( color == null)
			{
				return false;
			}

			if( suspended == null)
			{
				return false;
			}

			if( lastPositionTime == null)
			{
				return false;
			}

			if( noPositionTime == null)
			{
				return false;
			}

			if( pricePer == null)
			{
				return false;
			}

			if( noRolloverTime == null)
			{
				return false;
			}

			if( maxBuyOutTime == null)
			{
				return false;
			}

			if( optionType == null)
			{
				return false;
			}

			if( endRate == null)
			{
				return false;
			}

			if( tailDigits == null)
			{
				return false;
			}

			if( assetName == null)
			{
				return false;
			}

			if( assetId == null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// The formatted dates and the time fields below are plain strings and are not parsed or
		/// checked for format here.
		/// </summary>
		public string startDateFormatted { get; private set; }
		public string endDateFormatted { get; private set; }
		public bool? isActive { get; private set; }
		public bool? hasEnded { get; private set; }
		public long? id { get; private set; }
		public string ownedBy { get; private set; }
		/// <summary>
		/// These are nullable so a missing date can be detected, and IsValid requires both start
		/// and end.
		/// </summary>
		public DateTime? startDate { get; private set; }
		public DateTime? endDate { get; private set; }
		public int? profit { get; private set; }
		public int? loss { get; private set; }
		public string color { get; private set; }
		public bool? suspended { get; private set; }
		public string lastPositionTime { get; private set; }
		public string noPositionTime { get; private set; }
		public string pricePer { get; private set; }
		public string noRolloverTime { get; private set; }
		public string maxBuyOutTime { get; private set; }
		public string optionType { get; private set; }
		/// <summary>
		/// endRate is a decimal and tailDigits an int, and IsValid only checks that both are
		/// present.
		/// </summary>
		public decimal? endRate { get; private set; }
		public int? tailDigits { get; private set; }
		public string assetName { get; private set; }
		public int? assetId { get; private set; }
	}
}
