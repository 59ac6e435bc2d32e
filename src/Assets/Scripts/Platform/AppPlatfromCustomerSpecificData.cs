/*
 * Holds one customer's profile with nullable fields that only the class can set. SetAsCache fills
 * just email, first and last name, phone and country, and leaves every other field as it was, so a
 * new record filled this way keeps id, settings and abuseCancel null.
 */
using System;
using LitJson;

namespace AssemblyCSharp
{
	public class AppPlatfromCustomerSpecificData: IJsonParsable
	{
		public AppPlatfromCustomerSpecificData()
		{
		}

		public void SetAsCache(string _email, string _firstName, string _lastName, string _Phone, string _countryCode)
		{
			email = _email;
			FirstName = _firstName;
			LastName = _lastName;
			Phone = _Phone;
			// The country code argument is stored in Country as given, with no conversion.
			Country = _countryCode;
		}

		public string City { get; private set;}
		public string Country { get; private set;}
		public string FirstName { get; private set;}
		public string LastName { get; private set;}
		public string  Phone { get; private set;}
		public string State { get; private set;}
		public string VIPGroup { get; private set;}
		public AppPlatfromAbuseCancelObject abuseCancel { get; private set;}
		public string aptNumber { get; private set;}
		public DateTime? birthday { get; private set;}
		public long? campaignId { get; private set;}
		public string currency { get; private set;}
		public string email { get; private set;}
		public string employmentStatus { get; private set;}
		public DateTime? firstDepositDate { get; private set;}
		public long? firstDepositDateTimestamp { get; private set;}
		public string houseNumber { get; private set;}
		public long? id { get; private set;}
		public string multiReferToken { get; private set;}
		public string nationality { get; private set;}
		public string postCode { get; private set;}
		public string regStatus { get; private set;}
		/// <summary>
		/// regulation stays raw JSON rather than a typed object.
		/// </summary>
		public JsonData regulation { get; private set;}
		public AppPlatfromDepositSettings settings { get; private set;}
		public string street { get; private set;}
	}
}
