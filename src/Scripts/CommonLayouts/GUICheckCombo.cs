namespace AssemblyCSharp
{
    // A combobox of a form with its check mark and error line; unless another validator is set it asks for a chosen item.
    public class GUICheckCombo : GUICheckWidget<GUICombobox>
    {
        public GUICheckCombo(PrivotiaApplicationBase app, string name)
            : base(app, name, AppLayoutNames.Unity_Container_Input_Row)
        {
        }

        protected override GUICombobox CreateField(PrivotiaApplicationBase app, string name)
        {
            return GUICombobox.CreateOpenAccount(app, name);
        }

        protected override IInputValidator CreateDefaultValidator()
        {
            return new GUIComboboxValidator(Game, Field, Error);
        }

        protected override void Update()
        {
            base.Update();
            UpdateCheck(Field.SelectedIndex >= 0);
        }
    }
}
