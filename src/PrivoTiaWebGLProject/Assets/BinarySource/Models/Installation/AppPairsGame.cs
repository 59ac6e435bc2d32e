/*
 * Pairs binary game: it names itself pairs, builds its GUI container and a pairs option filter,
 * keeps only valid expired pairs positions, and reads its abuse-cancel flag from customer data.
 */
using System.Collections.Generic;

namespace AssemblyCSharp
{
    /// <summary>
    /// Represent the pairs game, and used to create the GameLogic and GUIContainer objects.
    /// Also used to setup brands and game descriptors.
    /// </summary>
    public class AppPairsGame : AppBinaryGame
    {
        public AppPairsGame(AppMainModel mainModel)
            : base(mainModel)
        {
        }

        public override string GameName
        {
            get 
            {
                return "pairs";
            }
        }

        public override string GetTerm(AppPlatformTerms terms)
        {
            return "pairs";
        }

        public override GUIAbstractPlatformContainer CreatePlatformComponent(PrivotiaApplicationBase app, string name)
        {
            return new GUIContainerPairs(app, name, this);
        }

        /// <summary>
        /// Restricts option lookups to BinaryMode.Pairs through the shared filter type.
        /// </summary>
        protected override BinaryOptionFilter CreateOptionFilter()
        {
            return new BinaryOptionFilter(mConnection, BinaryMode.Pairs);
        }

        /// <summary>
        /// Evaluated lazily; an error, a missing result or missing data yields an empty sequence,
        /// null entries and invalid positions are skipped, and kept ones are stamped with the pairs
        /// game name on both the position and its expired option.
        /// </summary>
        protected override IEnumerable<AppExpiredPositionBase> FilterExpired(ExpiredPositionsEventsArgs args)
        {
            //check for error
            if (args.Error != null || args.Result == null || args.Result.data == null) yield break;
            if (args.Result.data.expiredPairs == null) yield break;
            
            foreach (AppExpiredBinaryPosition pos in args.Result.data.expiredPairs) 
            {
                if (pos == null) continue;
                if (pos.IsValid()) {
                    pos.GameId = this.GameName;
                    pos.ExpiredOption.GameId = this.GameName;
                    yield return pos;
                }
            }
        }

        /// <summary>
        /// Any null link from the connection down to the pairs value gives false; otherwise the
        /// stored flag is returned.
        /// </summary>
        public override bool AbuseCancel
        {
            get
            {
                if (mConnection == null)
                    return false;

                var data = mConnection.CustomerData;
                if (data == null)
                    return false;

                var specific = data.GetSpeicificData();
                if (specific == null)
                    return false;
                if (specific.abuseCancel == null)
                    return false;

                var value = specific.abuseCancel.pairs;

                if (value == null)
                    return false;

                return value.Value;
            }
        }
    }
}
