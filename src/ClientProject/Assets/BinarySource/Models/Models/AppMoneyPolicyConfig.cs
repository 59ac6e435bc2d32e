/*
 * Immutable pair of a money step and a number of decimal places, both fixed at construction.
 */
namespace AssemblyCSharp
{
    public class AppMoneyPolicyConfig
    {
        public int DecimalPoints { get; private set; } 
        public decimal PolicyStep { get; private set;}

        public AppMoneyPolicyConfig(decimal step, int decimalPoints)
        {
            DecimalPoints = decimalPoints;
            PolicyStep = step;
        }
    }
}
