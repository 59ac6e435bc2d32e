/*
 * Holds the application's serializable UI resources as public fields on a GameResources subclass,
 * along with a non-serialized table of string keys. The fields cover font sets and per-widget font
 * infos, popup and animation settings, textures, materials, a sprite sheet and graph drawing
 * numbers. GetFontList uses reflection to gather every public field declared exactly as
 * GameFontInfo, so a new font field is picked up without changing that method. The nested
 * StringResources gives each public string field its own field name as its starting value, and the
 * AppResources constructor is where that table is built. Nothing here loads or checks the values,
 * so any serialized field may be null if it was never assigned.
 */
namespace AssemblyCSharp
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;

	using UnityEngine;

	/// <summary>
	/// Serializable so the public fields can be stored and restored with the object; String opts
	/// out and gets its value from the constructor instead.
	/// </summary>
	[Serializable]
	public class AppResources : GameResources
	{
		/// <summary>
		/// Excluded from serialization, so its value never comes from stored data; the constructor
		/// assigns a fresh StringResources.
		/// </summary>
		[NonSerialized]
		public StringResources String;
		public GameAtlas AtlasGUI;
		/// <summary>
		/// These fields, like the GameAtlas above, are not typed GameFontInfo, so GetFontList skips
		/// them.
		/// </summary>
		public GUIAnimationInfo PositionEnd;
		public GUIPopupInfo LoadingAnimation;
		public GUIPopupInfo PopupShade;
		public GUIPopupInfo GraphApear;
		public GUIPopupInfo LoadingAnimationPop;
		//
		// Commons
		//
		public GameFontSet FontMain;
		/// <summary>
		/// FontMain, these three and FontMainChinese are GameFontSet fields, not GameFontInfo, so
		/// GetFontList leaves them out of its result.
		/// </summary>
		public GameFontSet FontMainSemiBold;
		public GameFontSet FontMainBold;
		public GameFontSet FontMainUnderLine;
		/// <summary>
		/// From here on, every field typed GameFontInfo is returned by GetFontList. A public field
		/// of that exact type is included automatically, while one declared as any other type, even
		/// a derived one, is not.
		/// </summary>
		public GameFontInfo VersionNumberFont;
		public GameFontInfo AssetItemDefaultFont;
		public GameFontInfo NotificationFont;
		public GameFontInfo FaqCaptionFont;
		public GameFontInfo FaqInputFont;
		public GameFontInfo FaqListItemFont;
		public GameFontInfo FaqCollapseItemFont;
		public GameFontInfo GraphGridFont;

		public GameFontInfo PlatformAssetPromptFont;
		public GameFontInfo RollOverDialogComboCaptionFont;
		public GameFontInfo RollOverDialogComboFont;

		public GameFontInfo DefaultFont;
		public GameFontInfo AssetTypeSelectedFont;
		public GameFontInfo TabItemFont;
		public GameFontInfo NoTradingTimeFont;
		public GameFontInfo NoTradingDateFont;
		public GameFontInfo NoTradingCaptionFont;
		public GameFontInfo NoTradingGMTFont;

		public GameFontInfo LoginDialogCaptionFont;
		public GameFontInfo LoginDialogButtonFont;
		public GameFontInfo LoginDialogForgotPasswordButtonFont;
		public GameFontInfo LoginDialogTextFieldFont;
		public GameFontInfo LoginDialogTextFieldErrorFont;

		public GameFontInfo ForgotPasswordDialogCaptionFont;
		public GameFontInfo ForgotPasswordDialogTextFieldFont;
		public GameFontInfo ForgotPasswordDialogTextFieldErrorFont;
		public GameFontInfo ForgotPasswordDialogButtonFont;
		public GameFontInfo ForgotPasswordDialogRememberPasswordButtonFont;

		public GameFontInfo CreateAccountDialogCaptionFont;
		public GameFontInfo CreateAccountDialogSubCaptionFont;
		public GameFontInfo CreateAccountDialogTextFieldFont;
		public GameFontInfo CreateAccountDialogTextFieldErrorFont;
		public GameFontInfo CreateAccountDialogAcceptTermsFont;
		public GameFontInfo CreateAccountComboFontWhite;

		public GameFontInfo ChangePasswordDialogCaptionFont;
		public GameFontInfo ChangePasswordDialogSubCaptionFont;
		public GameFontInfo ChangePasswordDialogTextFieldFont;
		public GameFontInfo ChangePasswordDialogTextFieldErrorFont;
		public GameFontInfo ChangePasswordDialogButtonFont;

		public GameFontInfo MyAccountSelectionButtonFont;

		public GameFontInfo PersonalDetailsCaptionFont;
		public GameFontInfo PersonalDetailsLabelFont;
		public GameFontInfo PersonalDetailsSecondaryFont;
		public GameFontInfo PersonalDetailsEditLinkFont;
		public GameFontInfo PersonalDetailsChangePasswordLinkFont;
		public GameFontInfo PersonalDetailsComboBoxFont;
		public GameFontInfo PersonalDetailsTextFieldFont;
		public GameFontInfo PersonalDetailsButtonFont;

		public GameFontInfo DepositFundsCaptionFont;
		public GameFontInfo DepositFundsItemCaptionFont;
		public GameFontInfo DepositFundsItemLabelFont;
		public GameFontInfo DepositFundsItemInputFont;
		public GameFontInfo DepositFundsItemButtonDepositFont;
		public GameFontInfo DepositFundsItemErrorFont;
		public GameFontInfo DepositFundsItemAddCardFont;
		public GameFontInfo CreditCardInputFont;
		public GameFontInfo WithdrawalRequestLabelFont;
		public GameFontInfo WithdrawalRequestButtonFont;
		public GameFontInfo WithdrawalRequestInputFont;
		public GameFontInfo CreditCardInputErrorFont;
		public GameFontInfo AddNewCardComboFont;
		public GameFontInfo CardExpirationComboFont;
		public GameFontInfo AddNewCardFont;

		public GameFontInfo PositionButtonFont;
		public GameFontInfo CallPutAssetFont;
		public GameFontInfo CurrencyBigFont;
		public GameFontInfo CurrencySmallFont;

		public GameFontInfo BankingHistoryCaption;
		public GameFontInfo BankingHistorySelectionComboFont;
		public GameFontInfo BankingHistorySelectionComboFontWhite;
		public GameFontInfo BankingHistoryComboCaptionFont;
		public GameFontInfo BankingHistoryComboSelectedFont;
		public GameFontInfo BankingHistoryListItemFont;
		public GameFontInfo BankingHistoryListItemAmountFont;
		public GameFontInfo GraphPipFont;
		public GameFontInfo GraphUnpricedPipFont;

		public GameFontInfo CaptchaContainerFont;
		public GameFontInfo CaptchaContainerErrorFont;
		public GameFontInfo CheckFieldFont;
		public GameFontInfo DefaultLoginFieldFont;
		public GameFontInfo DefaultLoginErrorFont;
		public GameFontInfo FormInputErrorFont;
		public GameFontInfo CardExpirationInputErrorFont;
		public GameFontInfo FindCardErrorFont;
		public GameFontInfo CheckWidgetErrorFont;
		public GameFontInfo DefaultFieldFont;
		public GameFontInfo DefaultComboFont;
		public GameFontInfo StringNameablesFont;
		public GameFontInfo ComboCaptionFont;
		public GameFontInfo ComboFontWhite;
		public GameFontInfo GridComboFontWhite;
		public GameFontInfo CalendarComboFontWhite;

		public GameFontInfo ExpiredPositionComboCaptionFont;
		public GameFontInfo ExpiredPositionComboSelectedFont;

		public GameFontInfo AssetRowFadeFont;
		public GameFontInfo AssetRowFont;
		public GameFontInfo AssetRowCaptionFont;
		public GameFontInfo GridItemCaptionFont;
		public GameFontInfo RateLayoutFont;
		public GameFontInfo RateLayoutAssetFont;
		public GameFontInfo DefaultGridFont;

		public GameFontInfo TimeRemainingCaption;
		public GameFontInfo TimeRemainingCountDown;

		public GameFontInfo ErrorNotificationFont;

		public GameFontInfo GuiAlignedComponentErrorFont;

		public GameFontInfo AppNotificationLayoutFont;

		public GameFontInfo CalendarDayFont;
		public GameFontInfo CalendarMonthFont;
		public GameFontInfo CalendarDisabledFont;
		public GameFontInfo CalendarNormalFont;

		public GameFontInfo AssetIndexCategoryFont;

		public GameFontInfo BottomPositionContainerFont;
		public GameFontInfo MainPositionsContainerFont;
		public GameFontInfo PositionInfoOptionsFont;
		public GameFontInfo NewsContainerCaptionFont;
		public GameFontInfo TradersChoiceCaptionFont;
		public GameFontInfo TradersChoiceFont;
		public GameFontInfo GraphMultiSelectTimeFont;
		public GameFontInfo MainCaptionFont;
		public GameFontInfo FormCaptionFont;
		public GameFontInfo AlignedFieldFont;
		public GameFontInfo FormInputErrorFieldFont;
		public GameFontInfo CreditCradInputFont;
		public GameFontInfo FindCardFieldFont;
		public GameFontInfo AlignedLabelFont;
		public GameFontInfo AlignedComponentFont;
		public GameFontInfo PasswordInputLineFont;
		public GameFontInfo FormClickableLabelFont;
		public GameFontInfo SyndicationCaptionFont;
		public GameFontInfo SyndicationSourceFont;
		public GameFontInfo SyndicationContentFont;
		public GameFontInfo AssetIndexDescriptionFont;
		public GameFontInfo FormInputErrorCaptionFont;
		public GameFontInfo ExpirationInputCaptionFont;
		public GameFontInfo FindCardFont;
		public GameFontInfo DepositeListItemFont;
		public GameFontInfo DepositeCaptionFont;
		public GameFontInfo ChangePasswordFont;
		public GameFontInfo AddNewCardSmallButtonFont;
		public GameFontInfo BinaryListItemFont;
		public GameFontInfo ExpiredPositionItemFont;
		public GameFontInfo LongTermListItemFont;
		public GameFontInfo PairsListItemFont;
		public GameFontInfo SixtySecListItemFont;
		public GameFontInfo PositionListCaptionFont;
		public GameFontInfo CollapseItemCaptionFont;
		public GameFontInfo CollapseItemDescFont;
		public GameFontInfo AssetIndexListItemFont;
		public GameFontInfo PaymentListItemFont;
		public GameFontInfo ComboboxInnerItemSelectedFont;
		public GameFontInfo CurrencyInputBaseFont;
		public GameFontInfo LabelPadItemFont;

		public GameFontInfo ExpiryMultiSelectFont;

		public GameFontInfo BottomContainerButtonFont;
		public GameFontInfo WithdrawalContainerFont;
		public GameFontInfo ConfirmationDialogFont;
		public GameFontInfo DoubleUpDialogFont;
		public GameFontInfo PasswordDialogFont;
		public GameFontInfo RollOverDialogFont;
		public GameFontInfo SellDialogFont;
		public GameFontInfo SellDialogLayoutPriceFont;
		public GameFontInfo SellDialogLayoutCountDownFont;
		public GameFontInfo SellDialogLayoutFont;
		public GameFontInfo SimpleDialogBaseFont;
		public GameFontInfo SubmitLayoutFont;
		public GameFontInfo PlatformBinaryTopViewFont;
		public GameFontInfo PlatformLongTermTopViewFont;
		public GameFontInfo SixtySecondsTopViewFont;
		public GameFontInfo ForexPositionButtonTitleFont;
		public GameFontInfo ForexPositionButtonRateFont;
		public GameFontInfo ForexAddBalanceCaptionFont;
		public GameFontInfo ForexAddBalanceTabFont;
		public GameFontInfo ForexPayoutPercent;
		public GameFontInfo ForexPayoutCaption;
		public GameFontInfo ForexIndicatorCaption;
		public GameFontInfo ForexIndicatorRate;
		public GameFontInfo ForexPositionButtonDataCaptionFont;
		public GameFontInfo ForexPositionButtonDataValueFont;
		public GameFontInfo ForexTopViewFont;
		public GameFontInfo ForexContractFont;

		public GameFontInfo PlatformMultiselectFont;
		public GameFontInfo PlatformCaptionFont;
		public GameFontInfo PlatformAssetCaptionFont;

		/// <summary>
		/// These two popup settings sit among the fonts but are GUIPopupInfo, so GetFontList does
		/// not return them.
		/// </summary>
		public GUIPopupInfo DefultComoboPopup;
		public GUIPopupInfo DefultPopup;
		public GameFontInfo DialogCaptionLayputFont;
		public GameFontInfo DialogDescriptionLayoutFont;
		public GameFontInfo ConfirmationDialogMassageFont;
		public GameFontInfo ConfirmationDialogCountDownFont;
		public GameFontInfo DialogDescriptionLayoutMassageFont;
		public GameFontInfo GridComboLayoutFont;
		public GameFontInfo DialogDescriptionLayoutCaptionFont;
		public GameFontInfo GridComboLayoutCaptionFont;

		public GameFontInfo IconButtonFont;
		public GameFontInfo BalanceContainerFont;
		public GameFontInfo ContainerUserFont;
		public GameFontInfo ProfitsContainerFont;
		public GameFontInfo TimeContainerDateFont;
		public GameFontInfo TimeContainerTimeFont;
		public GameFontInfo BalanceContainerBalanceFont;
		public GameFontInfo ContainerUserNameFont;
		public GameFontInfo ProfitsContainerTotalFont;
		public GameFontInfo ProfitsContainerTotalCurrencyFont;
		/// <summary>
		/// Also skipped by GetFontList, because its type is GUIInterpolatorInfo.
		/// </summary>
		public GUIInterpolatorInfo ListCollapseInterpolator;


		public GameFontInfo NextOptionContainerFont;
		public GameFontInfo PayoutContainerBinaryFont;
		public GameFontInfo PayoutContainerBinaryPayoutFont;
		public GameFontInfo NextOptionContainerNextOptionFont;
		public GameFontInfo PayoutPotentialPayoutFont;

		public GameListProperties DefaultListProperties;

		//
		// Textures
		//
		public GameTextureSet SolidTexture;
		/// <summary>
		/// None of the texture, material or sprite-sheet fields below is touched by GetFontList.
		/// The GUI classes in this document read image names from SpriteSheetCommon, for example
		/// Unity_Image_Sep and Unity_Field_Regular.
		/// </summary>
		public GameTextureSet FieldBack;
		public GameTextureSet DeskBackground;
		public GameTextureSet ScreenBackground;
		public GameTextureSet SecondrayBackground;

		//
		// Material
		//
		public GameMaterialSet LineMaterial;
		public GameMaterialSet CountMaterial;
		public GameMaterialSet CountRedMaterial;

		//
		// SpriteSheets
		//
		public Sprite_spritesheet SpriteSheetCommon;

		public float GraphThickness;
		public float CandleGraphThickness;

		public float CandleGraphSpacePercent;
		public Color GridLineColor;
		public Color GridDivisionColor;

		public int MouseWheelMultiplier;

		public GameTextureSet LabelSideLogo;
		public GameTextureSet LabelAccountLogo;
		public GameTextureSet LabelBackground;

		public GameTextureSet NoTradingBackground;

		public GameTextureSet en;
		public GameTextureSet cn;
		public GameTextureSet zh;

		/// <summary>
		/// Both are GameFontInfo, so GetFontList returns them even though they are declared after
		/// the non-font fields.
		/// </summary>
		public GameFontInfo GraphGridFontMain;
		public GameFontInfo ConfirmationDialogCaptionFont;

		/// <summary>
		/// A GameFontSet, so it is not part of GetFontList.
		/// </summary>
		public GameFontSet FontMainChinese;

		/// <summary>
		/// These calculator and password fonts are GameFontInfo and are included in GetFontList.
		/// </summary>
		public GameFontInfo CalculatorCaptionFont;
		public GameFontInfo CalculatorCounterFont;
		public GameFontInfo CalculatorStratehyCaptionFont;
		public GameFontInfo CalculatorCallPutFont;
		public GameFontInfo SavePasswordFont;

		public AppResources()
		{
			// Needed because String is NonSerialized and nothing else in this class gives it a
			// value; without this line, every access through String would hit null.
			String = new StringResources();
		}

		/// <summary>
		/// Returns the current values of all public fields whose declared type is exactly
		/// GameFontInfo, including any such public fields inherited from GameResources. An
		/// unassigned field is added as a null entry rather than skipped, so callers that use each
		/// font should check for null. The list is rebuilt on every call. Its order follows
		/// reflection, which does not promise declaration order, so callers should not rely on
		/// index positions.
		/// </summary>
		public List<GameFontInfo> GetFontList()
		{
			var result = new List<GameFontInfo>();

			// GetFields with no binding flags returns only public instance and static fields, so a
			// private or protected GameFontInfo field would not be found.
			foreach (FieldInfo field in this.GetType().GetFields())
			{
				if (field.FieldType == typeof(GameFontInfo))
				{
					result.Add((GameFontInfo)field.GetValue(this));
				}
			}

			return result;
		}

		/// <summary>
		/// Table of string keys in which each public string field starts out holding its own name,
		/// so an entry nobody set still yields a usable key rather than null.
		/// </summary>
		public class StringResources
		{
			public string CountDown_StringFormat;

			public StringResources()
			{
				// Like GetFontList, this loop sees only public fields, here those declared exactly
				// as string. It runs in the constructor, so any value assigned later replaces
				// these defaults.
				foreach (FieldInfo field in this.GetType().GetFields())
				{
					if (field.FieldType == typeof(string))
					{
						// For example, CountDown_StringFormat starts as "CountDown_StringFormat";
						// a new public string field gets the same treatment with no extra code.
						field.SetValue(this, field.Name);
					}
				}
			}
		}
	}
}
