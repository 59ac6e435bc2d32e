/*
 * Lays out a fixed number of GUIGridItem cells in one row and lets callers show only the first N
 * of them. Each cell gets its own CellMatcher holding its index and the cell counts. The
 * ActiveCells setter keeps those matchers, the cells' visibility and their separators in step.
 * FillData writes term/value pairs into cells from the left and hides the labels of cells it does
 * not reach, while ClearData hides every label.
 */
using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
    public class GUIHorizontalGrid : GUILayoutPanel
    {
        private GUIGridItem[] mItems;
        private CellMatcher[] mMatchers;

        public GUIHorizontalGrid(PrivotiaApplicationBase app, string name) : this(app, name, true)
        {
        }

        /// <summary>
        /// wordWrap is applied to the data label of every one of the four default cells.
        /// </summary>
        public GUIHorizontalGrid(PrivotiaApplicationBase app, string name, bool wordWrap) : this(app, name, wordWrap, AppLayoutNames.Unity_Layout_GridRow, AppLayoutNames.Unity_Layout_Grid_Item, "Unity_Item_", 4)
        {
        }

        /// <summary>
        /// Field initialisers run before the constructor body, so mActiveCells is 4 when the loop
        /// copies it into each matcher; mCount is then replaced by itemcount.
        /// </summary>
        int mCount = 4;
        private int mActiveCells = 4;
        public GUIHorizontalGrid(
            PrivotiaApplicationBase app, 
            string name, 
            bool wordWrap, 
            string gridLayout,
            string itemLayout,
            string itemPrefix,
            int itemcount)
            : base(app, name, gridLayout)
        {
            mCount = itemcount;
            mItems = new GUIGridItem[mCount];
            mMatchers = new CellMatcher[mCount];
            for (int i = 0; i < mCount; i++)
            {
                // Child names are one-based: with prefix "Unity_Item_" and i = 0 the child is
                // named "Unity_Item_1".
                string index = itemPrefix + (i + 1);
                AddChild(mItems[i] = new GUIGridItem(app, index, itemLayout));
                mItems[i].Data.WordWrap = wordWrap;
                mMatchers[i] = new CellMatcher();
                mMatchers[i].TotalCells = mCount;
                mMatchers[i].ActiveCells = mActiveCells;
                mMatchers[i].Index = i;
                mItems[i].OverrideMatcher = mMatchers[i];
            }
            // Re-applying the value through the setter sets visibility and separators; for
            // example, itemcount 6 with mActiveCells 4 shows items 0–3 and hides items 4–5.
            ActiveCells = mActiveCells;
        }

        public GUIGridItem GetItemAt(int index)
        {
            return mItems[index];
        }

        public int Count
        {
            get
            {
                return mItems.Length;
            }
        }

        public int ActiveCells
        {
            get
            {
                return mActiveCells;
            }
            set
            {
                // TotalCells is set to the active count rather than the item count, so each
                // matcher treats only the visible cells as the total.
                mActiveCells = value;
                for (int i = 0; i < mItems.Length; i++)
                {
                    mMatchers[i].ActiveCells = mActiveCells;
                    mMatchers[i].TotalCells = mActiveCells;
                    // Cells before the last active one show their separator and the last active
                    // one hides it, so with ActiveCells = 2 only item 0 shows one. A value above
                    // the item count shows every item with a separator, and zero or less hides
                    // every item.
                    if (i < mActiveCells)
                    {
                        if (i == mActiveCells - 1)
                        {
                            mItems[i].Seperator.Visible = false;
                        }
                        else
                        {
                            mItems[i].Seperator.Visible = true;
                        }
                        mItems[i].Visible = true;
                    }
                    else
                    {
                        mItems[i].Visible = false;
                    }
                }
            }
        }

        public void ClearData()
        {
            for (int i = 0; i < mItems.Length; i++)
            {
                mItems[i].Caption.Visible = false;
                mItems[i].Data.Visible = false;
            }
        }

        public void FillData(IEnumerable<AppPresentableData> data)
        {
            int i = 0;
            // Entries beyond the item count are ignored. Cells the data does not reach have both
            // labels hidden but stay visible, so two entries in a four-item grid leave items 2 and
            // 3 blank.
            foreach (AppPresentableData item in data)
            {
                if (i >= mItems.Length)
                {
                    break;
                }
                mItems[i].Caption.Visible = true;
                mItems[i].Data.Visible = true;
                mItems[i].Caption.SetResourceText(item.Term);
                mItems[i].Data.Text = item.Data;
                i++;
            }
            for (; i < mItems.Length; i++)
            {
                mItems[i].Caption.Visible = false;
                mItems[i].Data.Visible = false;
            }
        }
    }
}
