/*
 * Declares a validator bound to a holder component, with an untyped set of valid values, normal
 * and error drawable names, an Apply step and a validity check.
 */
using System;

namespace AssemblyCSharp
{
	/// <summary>
	/// I input validator.
	/// </summary>
	public interface IInputValidator {
		void SetHolder( GUIComponent holder );
		GUIComponent GetHolder();
		void Apply();
		bool IsValid();
		void SetValids( object valids );
		void SetDrawableNames( String normal, String error );
	}
}
