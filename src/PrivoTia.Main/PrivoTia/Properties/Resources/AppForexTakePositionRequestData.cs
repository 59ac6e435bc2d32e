/*
 * Empty class; it declares no members and carries no data.
 */
namespace AssemblyCSharp
{
    public class AppForexTakePositionRequestData
    {
    }
}
