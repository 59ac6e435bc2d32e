/*
 * Long-term binary game: it names itself longTerm, builds its GUI container and a long-term option
 * filter, decides whether a position may be sold early, never allows rollover, keeps only valid
 * long-term expired positions, and reads its abuse-cancel flag from customer data.
 */
using System;

using System.Collections.Generic;

namespace AssemblyCSharp
{
    public class AppLongTermGame : AppBinaryGame
    {
        public AppLongTermGame(AppMainModel mainModel)
            : base(mainModel)
        {
        }

        public override string GameName
        {
            get 
            {
                return "longTerm";
            }
        }

        public override string GetTerm(AppPlatformTerms terms)
        {
            return "longTerm";
        }

        public override GUIAbstractPlatformContainer CreatePlatformComponent(PrivotiaApplicationBase app, string name)
        {
            return new GUIContainerLongTerm(app, name, this);
        }

        public override bool CanSell(AppPlatformPositionBase position, decimal currentRate)
        {
            AppBinaryPlatformPosition binPosition = position as AppBinaryPlatformPosition;
            // Looks the option up through the game's option filter, using the position's option id
            // rendered as a string; a result that is null or not a binary option blocks the sale.
            AppPlatformBinaryOption option = (OptionFilter.OptionById(binPosition.optionId.Value.ToString())) as AppPlatformBinaryOption;

            if (option == null)
                return false;
            
            if (!option.IsValid())
                return false;
            
            var asset = mConnection.GetAssetDataById(option.assetId.Value);
            if (asset == null || asset.AssetData == null)
                return false;

             // When the suspension flag is present, a true value or any missing timing field
             // blocks the sale.
             if (option.bmoSuspended != null)
            {
                if (true == option.bmoSuspended || null == option.noPositionTime || null == option.endDate || null == option.maxBuyOutTime || null == option.endDateTimestamp)
                    return false;
            }
            
            // An absent bmoEnabled flag counts as enabled; only an explicit false blocks the sale.
            if (asset.AssetData.bmoEnabled != null)
                if (asset.AssetData.bmoEnabled == false)
                    return false;
                
            DateTime currentTime = mConnection.Time.UtcNow;
            
            // The sale is allowed only if now plus the no-position window stays within the end
            // time: at 12:00 with a 30-minute window, an end of 12:20 returns false and an end of
            // 12:45 returns true.
            DateTime buyoutTime = currentTime.AddMinutes((double)option.noPositionTime);
           
            if (buyoutTime > GameCommon.UnixTimeStampToDateTime((int)option.endDateTimestamp))
                return false;
            
            return true;
        }

        public override bool CanRollover(AppPlatformPositionBase position, decimal currentRate)
        {
            // Rollover is never offered for long-term positions.
            return ((false));
        }

        protected override BinaryOptionFilter CreateOptionFilter()
        {
            return new BinaryOptionFilter(mConnection, BinaryMode.LongTerm);
        }

        /// <summary>
        /// Lazy iterator: nothing runs until the result is enumerated, and each valid position and
        /// its expired option are stamped with this game's name as they are yielded.
        /// </summary>
        protected override IEnumerable<AppExpiredPositionBase> FilterExpired(ExpiredPositionsEventsArgs args)
        {
            //check for error
            if (args.Error != null || args.Result == null || args.Result.data == null) yield break;
            if (args.Result.data.expiredLongTerm == null) yield break;
            foreach (AppExpiredBinaryPosition pos in args.Result.data.expiredLongTerm) 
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
        /// Walks from the connection through customer data, specific data and the abuse-cancel
        /// block; any null along the way, or a null longTerm value, gives false.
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

                var value = specific.abuseCancel.longTerm;

                if (value == null)
                    return false;

                return value.Value;
            }
        }

    }
}
