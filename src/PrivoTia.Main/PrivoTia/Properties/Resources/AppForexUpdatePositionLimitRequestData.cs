namespace AssemblyCSharp
{
    /// <summary>
    /// Used for sending requests to update the limits of forex positions.
    /// </summary>
    public class AppForexUpdatePositionLimitRequestData
    {
        /// <summary>
        /// Only Errors can be assigned from outside this class.
        /// </summary>
        public string Errors { get; set; }

        public AppPlatfromForexPosition Position { get; private set; }
        public string OfType { get; private set; }
        public decimal? optionRate { get; private set; }
        public decimal? optionAddedCost { get; private set; }

    }
}
