/*
 * Builds a card-entry panel with numeric card number and CVV fields, their labels, a help icon,
 * and an error label that is attached only while an error is shown. Errors reach it in two ways. A
 * validator set with SetInputValidator raises and clears errors through events that switch the
 * panel between the error and normal layouts. FillError takes a server error dictionary and does
 * the same switch. Each frame, Update tests the mouse against the help icon and fires
 * ToogleCVVHelp only when the hover state flips.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUICreditCardInput : GUILayoutPanel, IErrorClearable
	{
		public 		GUICreditCardInput( PrivotiaApplicationBase app, string name )
			:base( app, name, AppLayoutNames.Unity_Container_Input_Card )
		{	
			DefaultMatcher = new GameProportionalStrechLayoutMatcher();
			
			AddChild( Help 				= new GUIImage 	( app, AppLayoutNames.Unity_Button_Help 		, app.Resources.SpriteSheetCommon.Unity_Button_Help.Name 	) );
			AddChild( CardNumber 		= new GUILabel 	( app, AppLayoutNames.Unity_Layout_Input_Row 	, string.Empty, app.Resources.CreditCardInputFont ) );
			AddChild( CVV 				= new GUILabel 	( app, AppLayoutNames.Unity_Layout_Input_Row_2	, string.Empty, app.Resources.CreditCardInputFont ) ); 
			
			CardNumber.Alignment = CVV.Alignment = TextAnchor.MiddleLeft;
			CardNumber.SetResourceText("creditCardNumber");
			CVV.SetResourceText("cvv");
			
			AddChild( CardNumberInput 	= new GUIField 	( app, AppLayoutNames.Unity_Input_field			, app.Resources.CreditCradInputFont ) );
			AddChild( CVVInput 			= new GUIField	( app, AppLayoutNames.Unity_Input_field_2		, app.Resources.CreditCradInputFont ) );
			// Error is created here but not added as a child; MakeError attaches it and MakeNormal
			// detaches it, so it only takes part in the error layout.
			Error = new GUILabel( app, AppLayoutNames.Unity_Field_Input_Row_Error, string.Empty, app.Resources.CreditCardInputErrorFont );
			
			Error.Alignment = TextAnchor.MiddleLeft;
			CardNumberInput.BackgroundDrawableName 	= app.Resources.SpriteSheetCommon.Unity_Field_Regular.Name;
			CVVInput.BackgroundDrawableName 		= app.Resources.SpriteSheetCommon.Unity_Field_Regular.Name;
			
			CVVInput.SetCaretColor		( Color.black );
			CardNumberInput.SetCaretColor	( Color.black );
			
			CardNumberInput.Numeric	= true;
			CVVInput.Numeric = true;
			
			// Tabbing moves from the card number (0) to the CVV (1).
			CardNumberInput.TabIndex = 0;
			CVVInput.TabIndex		= 1;
		}
		
		/// <summary>
		/// Last hover state over Help that was reported; comparing against it makes ToogleCVVHelp
		/// fire once per change instead of every frame.
		/// </summary>
		private bool mCVV;
		
		
		
		public event Action<bool> ToogleCVVHelp;
		
		public GUILabel CardNumber{
			get;
			private set;
		}
		
		public GUILabel CVV{
			get;
			private set;
		}
		
		public GUIImage Help{
			get;
			private set;
		}
		
		public GUIField CardNumberInput{
			get;
			private set;
		}
		
		public GUIField CVVInput{
			get;
			private set;
		}
		
		public GUILabel Error{
			get;
			private set;
		}
		
		
		public GUICreditCardInputValidator InputValidator;
		
		public void SetInputValidator ( GUICreditCardInputValidator validator )
		{
			InputValidator = validator;
			
			// The validator's two events drive the panel from now on: raised switches to the error
			// layout, cleared switches back to the normal one.
			InputValidator.ErrorRaised += ErrorRaised;
			InputValidator.ErrorCleard += ErrorCleared;
		}
		
		private void ErrorRaised( object sender, EventArgs e )
		{
			// Expects the validator to raise ErrorEventArgs; with any other args type the as-cast
			// yields null and reading Message throws. The message is used as a resource key, not
			// as display text.
			MakeError( (e as ErrorEventArgs).Message );
		}
		
		private void ErrorCleared( object sender, EventArgs e )
		{
			MakeNormal();
		}
		
		public void Clear()
		{
			ClearError();
			
			CardNumberInput.Text	= string.Empty;
			CVVInput.Text = string.Empty;
		}
		
		/// <summary>
		/// Only empties the text; the error layout and the attached label stay until MakeNormal
		/// runs.
		/// </summary>
		public void ClearError ()
		{
			Error.Text = string.Empty;
		}
		
		public void FillError( IDictionary<string, JsonData> errors )
		{
			JsonData data;
			// A card number error wins over a CVV error, and only the first message in that
			// field's array is shown; with neither key the panel returns to the normal layout.
			if (errors.TryGetValue("cardNum", out data))
			{
				MakeError((string)data[0]);
			}
			else if (errors.TryGetValue("CVV2/PIN", out data))
			{
				MakeError((string)data[0]);
			}
			else
			{
				MakeNormal();
			}
		}
		
		private void MakeError( string term)
		{
			// The layout is switched before Error is added, so the label is placed by the error
			// layout.
			ChangeLayout( AppLayoutNames.Unity_Container_Input_Card_error );
			
			AddChild( Error );
			Error.SetResourceText(term);
		}
		
		private void MakeNormal()
		{
			RemoveChild( Error );
			
			ChangeLayout( AppLayoutNames.Unity_Container_Input_Card );
		}
		
		protected override void Update ()
		{
			base.Update ();
			bool help = Help.ScreenPosition.Contains( GUIComponent.MousePosition );
			if(help != mCVV)
			{	
				mCVV = help;
				
				if(ToogleCVVHelp != null){
					ToogleCVVHelp( help );
				}
			}
		}
	}
}
