using UnityEngine;

namespace AssemblyCSharp
{
	// Token: 0x020004EB RID: 1259
	public class GUICounter : GUIComponent
	{
		// Token: 0x060032A6 RID: 12966 RVA: 0x000114DF File Offset: 0x0000F6DF
		public GUICounter(PrivotiaApplicationBase game, string name, string[] drawable, int firstIndex) : base(name, game)
		{
			FirstIndex = firstIndex;
			DrawableNames = drawable;
		}

		// Token: 0x170008A8 RID: 2216
		// (get) Token: 0x060032A7 RID: 12967 RVA: 0x0001150B File Offset: 0x0000F70B
		// (set) Token: 0x060032B0 RID: 12976 RVA: 0x00011531 File Offset: 0x0000F731
		public string[] DrawableNames { get; private set; }

		// Token: 0x170008B0 RID: 2224
		// (get) Token: 0x060032A9 RID: 12969 RVA: 0x00011514 File Offset: 0x0000F714
		// (set) Token: 0x060032B2 RID: 12978 RVA: 0x00011534 File Offset: 0x0000F734
		public int FirstIndex { get; private set; }

		// Token: 0x170008AB RID: 2219
		// (get) Token: 0x060032AC RID: 12972 RVA: 0x0001151D File Offset: 0x0000F71D
		// (set) Token: 0x060032B4 RID: 12980 RVA: 0x00011537 File Offset: 0x0000F737
		public int DrawIndex
		{
			get
			{
				return mDrawIndex;
			}
			set
			{
				mDrawIndex = value;
				UpdateDrawable();
			}
		}

		// Token: 0x060032B6 RID: 12982 RVA: 0x000115BB File Offset: 0x0000F7BB
		public override void OnLayout(Rect newPosition)
		{
			base.OnLayout(newPosition);
			// The drawable is looked up again on every layout as well as on DrawIndex changes.
			UpdateDrawable();
		}

		// Token: 0x060032B8 RID: 12984 RVA: 0x00011640 File Offset: 0x0000F840
		private void UpdateDrawable()
		{
			// DrawIndex is clamped to FirstIndex through FirstIndex+Length-1. For example, with
			// FirstIndex 1 and three names, 0 maps to names[0] and 5 to names[2]. DrawableNames
			// must not be empty.
			var num = mDrawIndex;
			if (num < FirstIndex)
			{
				num = FirstIndex;
			}
			if (num - FirstIndex >= DrawableNames.Length)
			{
				num = DrawableNames.Length - 1 + FirstIndex;
			}
			mDrawable = Game.ResourceManager.GetDrawable(DrawableNames[num - FirstIndex], default(Rect));
		}

		// Token: 0x060032B9 RID: 12985 RVA: 0x0010F3C4 File Offset: 0x0010D5C4
		protected override void OnGUI()
		{
			if (mDrawable == null)
			{
				return;
			}
			// Drawn best-fit inside Position rather than stretched to it.
			var position = GameCommon.BestFit(Position, mDrawable);
			mDrawable.Draw(position);
		}

		// Token: 0x170008B9 RID: 2233
		// (get) Token: 0x060032BA RID: 12986 RVA: 0x000116C6 File Offset: 0x0000F8C6
		public override string GUIType
		{
			get
			{
				return "counter";
			}
		}

		// Token: 0x04002118 RID: 8472
		private IGameDrawable mDrawable;

		// Token: 0x04002119 RID: 8473
		private int mDrawIndex;
	}
}
