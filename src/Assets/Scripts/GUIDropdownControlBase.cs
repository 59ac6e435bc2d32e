using System;
using UnityEngine;

namespace AssemblyCSharp
{
	// Token: 0x020004C4 RID: 1220
	public abstract class GUIDropdownControlBase : GUILayoutPanel
	{
		// Token: 0x170008AE RID: 2222
		// (get) Token: 0x060030EC RID: 12524
		public abstract GUIComponent DropDownItem { get; }

		// Token: 0x060030ED RID: 12525 RVA: 0x00011249 File Offset: 0x0000F449
		public GUIDropdownControlBase(PrivotiaApplicationBase app, string name, string layout) : base(app, name, layout)
		{
		}

		// Token: 0x060030EE RID: 12526 RVA: 0x0001128E File Offset: 0x0000F48E
		public void CloseDropDown()
		{
			if (DropDownItem != null)
			{
				DropDownItem.PopBack();
			}
		}

		// Token: 0x060030EF RID: 12527 RVA: 0x0010B088 File Offset: 0x00109288
		public void DropDown()
		{
			// Toggles the dropdown, but ignores the request while a pop animation is running.
			if (DropDownItem.IsPopping)
			{
				return;
			}
			if (DropDownItem != null)
			{
				if (!DropDownItem.IsPopped)
				{
					DropDownItem.Pop();
				}
				else
				{
					DropDownItem.PopBack();
				}
			}
		}

		// Token: 0x060030F0 RID: 12528 RVA: 0x000112A5 File Offset: 0x0000F4A5
		protected override void Update()
		{
			base.Update();
			// A press outside both this control and the opened item clears the input and closes
			// the item.
			if (DropDownItem != null && GUIComponent.JustDown && !ScreenPosition.Contains(GUIComponent.MousePosition) && !DropDownItem.ScreenPosition.Contains(GUIComponent.MousePosition) && DropDownItem.IsPopped)
			{
				ClearInput();
				DropDownItem.PopBack();
			}
		}

		// Token: 0x060030F1 RID: 12529
		protected abstract void ClearInput();

		// Token: 0x04002085 RID: 8325
		private string mLayout;
	}
}
