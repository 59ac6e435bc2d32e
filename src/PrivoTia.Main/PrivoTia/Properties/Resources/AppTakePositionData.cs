/*
 * Take-position order: the game name, option, asset, amount and direction are fixed at
 * construction, while the result, position, errors, cancel time and take time are filled in later
 * through setters.
 */
using System;


namespace AssemblyCSharp
{
    public class AppTakePositionData
    {
        public string GameName { get; private set; }

        public AppPlatformOptionBase Option { get; private set; }

        public decimal Amount { get; private set; }

        public object[] AdditionalData { get; set; }

        public GamePositionDirection Direction { get; private set; }

        public AppPlatformAssetData Asset { get; private set; }

        public AppPositionResultBase Result { get; set; }

        // platform take position data
        public AppPlatformPositionBase Position { get; set; }

        // error messages
        public string Errors { get; set; }

        // cancel time is used to CancelUntill operation.
        public int CancelTime { get; set; }

        // Take order's utc time
        public DateTime TakeTime { get; set; }

        /// <summary>
        /// Sets only the five fixed inputs; the other members keep their defaults, such as a zero
        /// CancelTime and DateTime.MinValue for TakeTime.
        /// </summary>
        public AppTakePositionData(string game, AppPlatformOptionBase option, AppPlatformAssetData asset, decimal amount, GamePositionDirection direction)
        {
            Direction = direction;
            Amount = amount;
            GameName = game;
            Option = option;
            Asset = asset;
        }
    }
}
