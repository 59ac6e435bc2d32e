/*
 * Declares the class Logic, which has no members.
 */
namespace AssemblyCSharp
{
    public class Logic
    {
    }
}
