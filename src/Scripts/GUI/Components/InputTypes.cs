namespace AssemblyCSharp
{
	/// <summary>
	/// Input types passed to GUIFieldInputValidator by the regulation forms.
	/// </summary>
	public static class InputTypes
	{
		public const int General = ClientInputValidator.InputType_NoValidation;
		public const int Zip = ClientInputValidator.InputType_ZipCode;
	}
}
