using UnityEngine;

namespace AssemblyCSharp
{
	// Token: 0x020004C8 RID: 1224
	public class GUIDummy : GUIComponent
	{
		// Token: 0x060030FA RID: 12538 RVA: 0x0010B0E4 File Offset: 0x001092E4
		public GUIDummy(PrivotiaApplicationBase game, string name) : base(name, game)
		{
		}

		// Token: 0x060030FB RID: 12539 RVA: 0x0000D478 File Offset: 0x0000B678
		protected override void OnGUI()
		{
		}

		// Token: 0x170008B8 RID: 2232
		// (get) Token: 0x060030FC RID: 12540 RVA: 0x00011373 File Offset: 0x0000F573
		public override string GUIType
		{
			get
			{
				// OnGUI draws nothing, so this component only occupies a position in layout.
				return "GUIDummy";
			}
		}
	}
}
