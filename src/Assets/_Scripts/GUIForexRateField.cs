using UnityEngine;


using AssemblyCSharp;

/** @brief Contains some clear user input elements. */
public class GUIForexRateField : GUILayoutPanel
{
    /** @brief The caption such as "Inputting amount". */
    public GUILabel Caption { get; private set; }

    /** @brief The data the user entered. */
    public GUILabel Data { get; private set; }

    /**
     * @brief Constructor.
     *
     * @param app The Application this GUI interacts with.
     * @param name Name of this GUI element.
     */
    public GUIForexRateField(PrivotiaApplicationBase app, string name)
        : base(app, AppLayoutNames.Unity_Layout_Currency_Input)
    {
        // Both labels start with empty text; callers fill them through the Caption and Data
        // properties after construction.
        AddChild(Caption = new GUILabel(app, AppLayoutNames.Unity_Label_Caption, string.Empty, app.Resources.ComboCaptionFont));
        AddChild(Data = new GUILabel(app, AppLayoutNames.Unity_Field_Regular, string.Empty, app.Resources.CurrencyInputBaseFont));
    }
}
