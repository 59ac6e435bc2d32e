namespace AssemblyCSharp
{
	/// <summary>
	/// Input types of validators that only report their own general errors (the birthday of the regulation form).
	/// </summary>
	public static class InputErrors
	{
		public const int Geniral = ClientInputValidator.InputType_NoValidation;
	}
}
