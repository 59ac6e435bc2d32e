using System;
using UnityEngine;

namespace AssemblyCSharp
{
	// Token: 0x020004BF RID: 1215
	public abstract class GUICurrencyInputBase : GUILayoutPanel
	{
		// Token: 0x060030B4 RID: 12468 RVA: 0x0010ABA0 File Offset: 0x00108DA0
		public GUICurrencyInputBase(string name, PrivotiaApplicationBase app) : this(name, name, app)
		{
		}

		// Token: 0x060030B5 RID: 12469 RVA: 0x0010ABE0 File Offset: 0x00108DE0
		public GUICurrencyInputBase(string name, string layoutName, PrivotiaApplicationBase app) : base(app, name, layoutName)
		{
			mBackground = new GUIImage(app, AppLayoutNames.Unity_Field_Regular, app.Resources.SpriteSheetCommon.Unity_Image_FieldBG.Name);
			mBackground.HorizontalStretch = true;
			mPlusButton = new GUIButton(app, AppLayoutNames.Unity_Button_Plus, app.Resources.SpriteSheetCommon.Unity_Button_Plus.Name);
			mMinusButton = new GUIButton(app, AppLayoutNames.Unity_Button_Minus, app.Resources.SpriteSheetCommon.Unity_Button_Minus.Name);
			mField = new GUIField(app, AppLayoutNames.Unity_Label_Selected, app.Resources.CurrencyInputBaseFont);
			Caption = new GUILabel(app, AppLayoutNames.Unity_Label_Caption, string.Empty, app.Resources.ComboCaptionFont);
			Caption.Alignment = TextAnchor.MiddleLeft;
			AddChild(Caption);
			AddChild(mBackground);
			AddChild(mPlusButton);
			AddChild(mMinusButton);
			AddChild(mField);
			mField.Numeric = true;
			// Before the model's call/put click procedure runs, this commits whatever is typed in
			// the field.
			app.Model.OnCallPutClickPreProcedure += OnCallPutClickPreProcedure;
			mField.DoneEditing += TextEdit;
			mPlusButton.OnClick += PlusClick;
			mMinusButton.OnClick += MinusClick;
		}

		// Token: 0x060030B7 RID: 12471
		protected abstract void Input(decimal value);

		// Token: 0x060030B8 RID: 12472
		protected abstract bool TryParseString(string value, out decimal res);

		// Token: 0x060030B9 RID: 12473
		protected abstract string ValueToString(decimal value);

		// Token: 0x060030BA RID: 12474
		protected abstract void PlusClick();

		// Token: 0x060030BB RID: 12475
		protected abstract void MinusClick();

		// Token: 0x14000105 RID: 261
		// (add) Token: 0x060030BC RID: 12476 RVA: 0x0010AC74 File Offset: 0x00108E74
		// (remove) Token: 0x060030BD RID: 12477 RVA: 0x0010ACAC File Offset: 0x00108EAC
		public event EventHandler ValueChanged;

		// Token: 0x170008A1 RID: 2209
		// (get) Token: 0x060030BE RID: 12478 RVA: 0x000110FF File Offset: 0x0000F2FF
		// (set) Token: 0x060030BF RID: 12479 RVA: 0x00011107 File Offset: 0x0000F307
		protected GUIButton mPlusButton { get; private set; }

		// Token: 0x170008A2 RID: 2210
		// (get) Token: 0x060030C0 RID: 12480 RVA: 0x00011110 File Offset: 0x0000F310
		// (set) Token: 0x060030C1 RID: 12481 RVA: 0x00011118 File Offset: 0x0000F318
		protected GUIButton mMinusButton { get; private set; }

		// Token: 0x170008A3 RID: 2211
		// (get) Token: 0x060030C2 RID: 12482 RVA: 0x00011121 File Offset: 0x0000F321
		// (set) Token: 0x060030C3 RID: 12483 RVA: 0x00011129 File Offset: 0x0000F329
		protected GUIField mField { get; private set; }

		// Token: 0x170008A0 RID: 2208
		// (get) Token: 0x060030C0 RID: 12480 RVA: 0x00011110 File Offset: 0x0000F310
		// (set) Token: 0x060030C1 RID: 12481 RVA: 0x00011118 File Offset: 0x0000F318
		public TextAnchor Alignment
		{
			get
			{
				return mField.Alignment;
			}
			set
			{
				mField.Alignment = value;
			}
		}

		// Token: 0x060030C9 RID: 12489 RVA: 0x00011136 File Offset: 0x0000F336
		public void SetFontInfo(GameFontInfo info)
		{
			mField.SetFontInfo(info);
		}

		// Token: 0x060030CA RID: 12490 RVA: 0x00011081 File Offset: 0x0000F281
		public void ToogleFieldAsLabel(bool toogle)
		{
			mField.ToogleLabel(toogle);
		}

		// Token: 0x170008A4 RID: 2212
		// (get) Token: 0x060030CB RID: 12491 RVA: 0x00011144 File Offset: 0x0000F344
		// (set) Token: 0x060030CC RID: 12492 RVA: 0x0001114C File Offset: 0x0000F34C
		public GUILabel Caption { get; set; }

		// Token: 0x060030CD RID: 12493 RVA: 0x000111C4 File Offset: 0x0000F3C4
		private void OnCallPutClickPreProcedure()
		{
			TextEdit(this, EventArgs.Empty);
		}

		// Token: 0x060030CE RID: 12494 RVA: 0x0010ACE4 File Offset: 0x00108EE4
		private void TextEdit(object sender, EventArgs args)
		{
			decimal num;
			// Unparseable text is thrown away and the field reverts to the last valid value. Input
			// runs only after a successful parse.
			if (TryParseString(mField.Text, out num))
			{
				mValue = num;
				Input(mValue);
			}
			// Only the field text is rewritten here. ValueChanged is raised only by the Value
			// setter.
			mField.Text = ValueToString(mValue);
		}

		// Token: 0x060030CF RID: 12495 RVA: 0x0001083F File Offset: 0x0000EA3F
		public override void OnLayout(Rect newPosition)
		{
			base.OnLayout(newPosition);
		}

		// Token: 0x170008A5 RID: 2213
		// (get) Token: 0x060030D0 RID: 12496 RVA: 0x0001115B File Offset: 0x0000F35B
		// (set) Token: 0x060030D1 RID: 12497 RVA: 0x00011163 File Offset: 0x0000F363
		public decimal Value
		{
			get
			{
				return mValue;
			}
			set
			{
				// Raises ValueChanged on every set but does not call Input.
				mValue = value;
				mField.Text = ValueToString(mValue);
				if (ValueChanged != null)
				{
					ValueChanged(this, EventArgs.Empty);
				}
			}
		}

		// Token: 0x0400207C RID: 8316
		private decimal mValue;

		// Token: 0x0400207D RID: 8317
		private GUIImage mBackground;
	}
}
