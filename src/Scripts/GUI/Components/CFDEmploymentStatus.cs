namespace AssemblyCSharp
{
	/// <summary>
	/// Employment status, as the index of the server's employmentStatuses list in the regulation form.
	/// </summary>
	public enum CFDEmploymentStatus
	{
		Employed = 0,
		SelfEmployed = 1,
		Retired = 2,
		Student = 3,
		UnEmployed = 4
	}
}
