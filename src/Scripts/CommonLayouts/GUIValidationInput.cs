/*
 * Base for input panels that carry an IInputValidator: subclasses build their fields and then call
 * SetInputValidator, and callers read the validator back through InputValidator.
 */
namespace AssemblyCSharp
{
    public abstract class GUIValidationInput : GUILayoutPanel
    {
        public GUIValidationInput(PrivotiaApplicationBase game, string name, string layoutName) : base(game, name, layoutName)
        {
        }

        public IInputValidator InputValidator
        {
            get;
            private set;
        }

        public void SetInputValidator(IInputValidator inputValidator)
        {
            InputValidator = inputValidator;
        }
    }
}
