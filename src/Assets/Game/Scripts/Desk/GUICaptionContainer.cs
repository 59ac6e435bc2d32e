/*
 * Shows a row of caption labels whose text comes from resource keys. ResetValues detaches every
 * existing label and switches to the given layout. Existing labels are then reattached and
 * retitled in order, and new ones are created for keys beyond them. Labels left over when the new
 * key list is shorter stay detached.
 */
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;
namespace AssemblyCSharp
{
    public class GUICaptionContainer : GUIBackgroundLayoutPanel
    {
        private IEnumerable<string> mData;
        private List<GUILabel> mLabels;
        private GameFontInfo mFontInfo;

        public GUICaptionContainer(PrivotiaApplicationBase app, string name, IEnumerable<string> data): this(app,name, AppLayoutNames.Unity_Layout_Captions_Binary, data)
        {
            
        }
        public GUICaptionContainer(PrivotiaApplicationBase app, string name, string layoutName, IEnumerable<string> data) : this(app, name, layoutName, data, app.Resources.PositionListCaptionFont)
        {
            
        }
        
        public GUICaptionContainer(PrivotiaApplicationBase app, string name,string layoutName, IEnumerable<string> data, GameFontInfo info) : base(app, name, layoutName, null)
        {
            mLabels = new List<GUILabel>();
            mFontInfo = app.Resources.PositionListCaptionFont;
            mFontInfo = info;
            ResetValues(data,layoutName);
        }
        public override void OnLayout(Rect newPosition)
        {
            base.OnLayout(newPosition);
            
        }
        public void ResetValues(IEnumerable<string> data, string layout)
        {
            mData = data;
            for (int i = 0; i < mLabels.Count; i++)
            {
                RemoveChild(mLabels[i]);
            }
            int currentLabelIndex = 0;
            ChangeLayout(layout);
            
            foreach (string cap in mData)
            {

                // New labels are named Unity_Caption_1, Unity_Caption_2 and so on by position, and
                // for "cn" or "zh" the font grows by 4, e.g. size 14 becomes 18. Any exception
                // while creating one stops the loop, so later keys get no label.
                if (currentLabelIndex >= mLabels.Count)
                {
                    try
                    {
                        string name = "Unity_Caption_" + (currentLabelIndex + 1);
                        GameFontInfo info = new GameFontInfo(mFontInfo);

                        if (Game.Model.LangaugeModel != null && (Game.Model.LangaugeModel.CurrentLanguage == "cn" || Game.Model.LangaugeModel.CurrentLanguage == "zh"))
                        {
                            info.Size += 4;
                        }
                        GUILabel item = new GUILabel(Game, name, string.Empty, info);
                        AddChild(item);
                        mLabels.Add(item);
                        item.SetResourceText(cap);
                        item.WordWrap = true;
                    }
                    catch
                    {
                        break;
                    }
                }
                else
                {
                    GUILabel label = mLabels[currentLabelIndex];
                    // All labels were removed at the top, so a reused label has to be added back.
                    if (!ContainsChild(label))
                    {
                        AddChild(label);
                    }
                    label.SetResourceText(cap);
                    label.Visible = true;
                }
                ++currentLabelIndex;
            }
        }
    }
}
