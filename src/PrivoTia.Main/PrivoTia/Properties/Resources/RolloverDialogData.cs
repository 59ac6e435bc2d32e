/*
 * Immutable input for a rollover dialog: the position, a direction string and the current rate.
 */
namespace AssemblyCSharp
{
    public class RolloverDialogData
    {
        public AppPlatformPositionBase Position { get; private set; }

        public string Direction { get; private set; }

        public decimal CurrentRate { get; private set; }

        public RolloverDialogData(AppPlatformPositionBase position, string direction, decimal currentRate)
        {
            CurrentRate = currentRate;
            Position = position;
            Direction = direction;
        }
    }
}
