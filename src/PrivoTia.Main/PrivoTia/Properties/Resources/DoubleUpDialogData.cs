/*
 * Immutable input for a double-up dialog: the position, a direction string and the current rate.
 */
namespace AssemblyCSharp
{
    public class DoubleUpDialogData
    {
        public AppPlatformPositionBase Position { get; private set; }

        public string Direction { get; private set; }

        public decimal CurrentRate { get; private set; }

        public DoubleUpDialogData(AppPlatformPositionBase position, string direction, decimal currentRate)
        {
            Direction = direction;
            Position = position;
            CurrentRate = currentRate;
        }
    }
}
