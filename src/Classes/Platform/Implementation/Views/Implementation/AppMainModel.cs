/*
 * Acts as the application's central model, holding the connection, app, view and controller.
 * InnerInitialize, called from the base Initialize, builds every sub-model, and UpdateDerived
 * updates each game logic. Queries about positions, options, assets, balance and customer data are
 * answered by looking up game logics by name or by delegating to Connection. Expired-rate requests
 * are tracked in a dictionary from action to the caller's callback until ExpiredRatesFinished
 * removes the entry, filters the data and invokes the callback. Protected virtual Create methods
 * let subclasses replace individual sub-models.
 */
using System;
using System.Linq;

using System.Collections.Generic;
using LitJson;

namespace AssemblyCSharp
{
    public class AppMainModel : AppMainModelBase
    {
        /// <summary>
        /// Controller whose input objects the Create factories pass to sub-models, alongside the
        /// matching view parts.
        /// </summary>
        private IAppMainController mInput;
        /// <summary>
        /// View used by the Create factories for sub-model views and by ShowNotification for the
        /// general notification.
        /// </summary>
        private IAppMainView mView;

        /// <summary>
        /// Only stores dependencies, so every sub-model property stays null until Initialize calls
        /// InnerInitialize. The base constructor has already created the task scheduler by the time
        /// this body runs.
        /// </summary>
        public AppMainModel(PrivotiaApplicationBase app, IPlatformConnection connection, IAppMainView view, IAppMainController input)
        {
            App = app;
            Connection = connection;
            mView = view;
            mInput = input;
        }

        /// <summary>
        /// Each sub-model property below is assigned once, in InnerInitialize or AddGameLogics, and
        /// is null before then.
        /// </summary>
        public AppPutCallModel AppPutCallModel { get; private set; }
        public SimpleDoubleUpModel SimpleDoubleupModel { get; private set; }
        public AppSimpleRolloverModel SimpleRolloverModel { get; private set; }
        public AppTakePositionConfirmation TakePositionModel { get; private set; }
        public AppPositionDataModel PositionDataModel { get; private set; }
        public AppFavoriteAssetModel MainFavoriteAssetModel { get; private set; }
        
        public IPlatformConnection Connection { get; private set; }
        public PrivotiaApplicationBase App { get; private set; }

        public AppSimpleSellModel SellModel { get; private set; }
        /// <summary>
        /// These five game properties point at the same objects stored in mGameLogics and are
        /// assigned by AddGameLogics.
        /// </summary>
        public AppBinaryGame BinaryGameModel { get; private set; }
        public AppForexGame ForexGameModel { get; private set; }
        public AppLongTermGame LongTermGameModel { get; private set; }
        public AppPairsGame PairsGameModel { get; private set; }
        public App60SecondGame SixtySecondGameModel { get; private set; }
        public AppGameSelectionModelBase GameSelectionModel { get; private set; }

        public AppGraphDataModel GraphDataModel { get; private set; }
        public AppAssetSelectionModelBase AssetSelectionModel { get; private set; }
        public AppUserModel UserModel { get; private set; }
        public AppConncetionQualityModel QualityModel { get; private set; }
        public AppGameBankingModel BankingModel { get; private set; }
        public AppMyAccountModel MyAccountModel { get; private set; }
        public AppSyndicationReaderModel SyndicationReaderModel { get; private set; }
        public AppLanguageModel LangaugeModel { get; private set; }
        public AppScreenPermissionModel ScreenPermission { get; private set; }

        /// <summary>
        /// Game logics keyed by GameName. Lookups go through GetGameLogic, and the enumeration
        /// order of Values decides the order of UpdateDerived and of registration with the
        /// connection.
        /// </summary>
        private Dictionary<string, GameLogicBase> mGameLogics = new Dictionary<string, GameLogicBase>();
        /// <summary>
        /// Pending expired-rate requests, mapping each action to its caller's callback. An entry
        /// lives from GetExpiredRates until ExpiredRatesFinished handles that action.
        /// </summary>
        private Dictionary<GetExpiredRatesAction, System.Action<ExpiredRatesEventArgs>> mExpiredRatesActinos =
            new Dictionary<GetExpiredRatesAction, System.Action<ExpiredRatesEventArgs>>();

        /// <summary>
        /// The action's constructor takes assetId before date, the reverse of this method's
        /// parameters. The callback is stored before TakeAction so that a completion raised during
        /// TakeAction still finds it. Returns the action itself, typed as object.
        /// </summary>
        public object GetExpiredRates(int from, int limit, DateTime? date, int? assetId, System.Action<ExpiredRatesEventArgs> callback)
        {
            GetExpiredRatesAction act = new GetExpiredRatesAction(from, limit, assetId, date, ExpiredRatesFinished, Connection);
            mExpiredRatesActinos.Add(act, callback);

            this.Connection.TakeAction(act);
            return act;
        }

        /// <summary>
        /// Public delegate field invoked by RaiseCallPutClickPreProcedure; any code can assign or
        /// combine handlers on it.
        /// </summary>
        public System.Action OnCallPutClickPreProcedure;

        public void RaiseCallPutClickPreProcedure()
        {
            // Reading the field once into a local means the null check and the call use the same
            // delegate, even if the field changes between them.
            var handler = OnCallPutClickPreProcedure;

            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Completion handler given to every GetExpiredRatesAction. An action with no entry, such
        /// as one already handled, is ignored. Removing the entry before calling back means each
        /// request's callback runs at most once.
        /// </summary>
        private void ExpiredRatesFinished(ExpiredRatesEventArgs args)
        {
            System.Action<ExpiredRatesEventArgs> callback = null;
            if (!mExpiredRatesActinos.TryGetValue(args.Action, out callback))
            {
                return;
            }

            mExpiredRatesActinos.Remove(args.Action);

            // FilterExpiredRates is an iterator, so this stores a lazy sequence: nothing is
            // filtered until the callback enumerates args.Data, and each enumeration reads
            // args.Result again.
            args.Data = FilterExpiredRates(args);
            if (callback != null)
            {
                callback(args);
            }
        }

        /// <summary>
        /// Yields nothing when the request reported an error, or returned no result or no
        /// InnerData. Otherwise it yields, in their original order, the non-null rates whose
        /// IsValid is true.
        /// </summary>
        private IEnumerable<AppExpiredRatesInnerObject> FilterExpiredRates(ExpiredRatesEventArgs args)
        {
            if (args.Error != null)
            {
                yield break;
            }

            if (args.Result == null)
            {
                yield break;
            }

            if (args.Result.InnerData == null)
            {
                yield break;
            }

            if (args.Result.InnerData == null)
            {
                yield break;
            }

            foreach (AppExpiredRatesInnerObject rate in args.Result.InnerData)
            {
                if (rate == null)
                {
                    continue;
                }

                if (rate.IsValid())
                {
                    yield return rate;
                }
            }
        }

        /// <summary>
        /// Set runs before Open, so the notification is opened after receiving the type and term;
        /// the method is virtual, so subclasses may replace it.
        /// </summary>
        public virtual void ShowNotification(string type, string term)
        {
            mView.GenralNotification.Set(type, term);
            mView.GenralNotification.Open();
        }

        /// <summary>
        /// Returns null when the connection has no entry for the id; otherwise returns the entry's
        /// AssetData.
        /// </summary>
        public AppPlatformAssetData GetAssetById(int id)
        {
            AppPlatformAssetEntry entry = Connection.GetAssetDataById(id);
            if (entry == null)
            {
                return null;
            }

            return entry.AssetData;
        }

        public int GetAssetIdFromName(string name)
        {
            return Connection.GetAssetIdFromName(name);
        }

        /// <summary>
        /// Iterator: the login and game checks run when enumeration starts, not at call time, so
        /// the result reflects login state at enumeration. A null or unknown game id yields
        /// nothing.
        /// </summary>
        public IEnumerable<AppPlatformPositionBase> GetPositionsByGameId(string GameId)
        {
            if (!Connection.IsLoggedIn)
            {
                yield break;
            }

            GameLogicBase logic = GetGameLogic(GameId);
            if(logic == null)
            {
                yield break;
            }

            foreach(AppPlatformPositionBase pos in logic.PositionFilter.OpenPositions)
            {
                yield return pos;
            }
        }

        /// <summary>
        /// Counts open positions over every registered game logic; for example, 3 open in one game
        /// and 2 in another give 5. Unlike GetPositionsByGameId, it does not check IsLoggedIn.
        /// </summary>
        public int CountOpenPositions()
        {
            int sum = 0;
            foreach (GameLogicBase logic in GameModels)
            {
                if (logic == null)
                {
                    continue;
                }

                foreach (AppPlatformPositionBase pos in logic.PositionFilter.OpenPositions)
                {
                    ++sum;
                }
            }

            return sum;
        }

        /// <summary>
        /// Returns null for a null or unknown game name; otherwise whatever the game's OptionFilter
        /// returns for the id.
        /// </summary>
        public AppPlatformOptionBase GetOptionByOptionId(string gameName, string optionId)
        {
            GameLogicBase logic = GetGameLogic(gameName);

            if(logic == null)
            {
                return null;
            }

            return logic.OptionFilter.OptionById(optionId);
        }
        
        /// <summary>
        /// pos must be non-null, since its GameId is read first. An unknown game yields an empty
        /// array rather than null.
        /// </summary>
        public IEnumerable<AppPresentableData> GetDataFromPosition(AppPlatformPositionBase pos)
        {
            GameLogicBase logic = GetGameLogic(pos.GameId);
            if(logic == null)
            {
                return new AppPresentableData[] { };
            }

            return logic.PresentableDataFromPosition(pos);
        }

        /// <summary>
        /// Null while the connection has no StreamingAssets, so callers must handle a missing
        /// balance.
        /// </summary>
        public decimal? Balance
        {
            get
            {
                if (Connection.StreamingAssets == null)
                {
                    return null;
                }
                return Connection.StreamingAssets.Balance;
            }
        }

        /// <summary>
        /// Walks CustomerData down to data.customers and returns the first customer. Any null link,
        /// or an empty customers array, gives null.
        /// </summary>
        public AppPlatfromCustomerSpecificData CustomerSpecificData
        {
            get
            {
                var data = Connection.CustomerData;
                if (data == null || data.data == null || data.data.customers == null)
                {
                    return null;
                }

                if (data.data.customers.Length <= 0)
                {
                    return null;
                }

                return data.data.customers[0];
            }
        }

        public AppPlatformCustomerData CustomerData
        {
            get
            {
                return Connection.CustomerData;
            }
        }

        public IAppConfig Config
        {
            get
            {
                return App.Config;
            }
        }

        /// <summary>
        /// Names of the registered games; Dictionary.Keys is a live view, so it reflects later
        /// additions.
        /// </summary>
        public IEnumerable<string> SupportedGames
        {
            get
            {
                return mGameLogics.Keys;
            }
        }

        public IEnumerable<GameLogicBase> GameModels { get { return mGameLogics.Values; } }

        /// <summary>
        /// A null name returns null here because Dictionary.TryGetValue would throw
        /// ArgumentNullException on it; unknown names also give null.
        /// </summary>
        public GameLogicBase GetGameLogic(string gameName)
        {
            if (gameName == null)
            {
                return null;
            }

            GameLogicBase logic;
            if (!mGameLogics.TryGetValue(gameName, out logic))
            {
                return null;
            }

            return logic;
        }

        public void OnApplicationPause(bool pause)
        {
            Connection.ApplicationPause(pause);
        }

        /// <summary>
        /// Keyed by logic.GameName: a second logic with the same name throws ArgumentException, and
        /// a null GameName throws ArgumentNullException.
        /// </summary>
        protected void AddGameLogic(GameLogicBase logic)
        {
            mGameLogics.Add(logic.GameName, logic);
        }

        /// <summary>
        /// Registers the five games and sets their typed properties; it runs from InnerInitialize
        /// after all other sub-models exist. An override that skips the base call leaves those
        /// properties null and those games unregistered.
        /// </summary>
        public virtual void AddGameLogics()
        {
            AppBinaryGame binary = new AppBinaryGame(this);
            BinaryGameModel = binary;
            AddGameLogic(binary);

            AppLongTermGame longterm = new AppLongTermGame(this);
            LongTermGameModel = longterm;
            AddGameLogic(longterm);

            AppPairsGame pairs = new AppPairsGame(this);
            PairsGameModel = pairs;
            AddGameLogic(pairs);

            AddGameLogic(SixtySecondGameModel = new App60SecondGame(this));

            AddGameLogic(ForexGameModel = new AppForexGame(this));
        }

        /// <summary>
        /// The Create methods are virtual factories, each called once from InnerInitialize; a
        /// subclass overrides one to substitute a sub-model. Those that read mView or mInput wire
        /// the sub-model to the matching view and input parts.
        /// </summary>
        protected virtual AppScreenPermissionModel CreateScreenPermmisionModel()
        {
            return new AppScreenPermissionModel(this);
        }

        protected virtual AppAssetSelectionModelBase CreateAssetSelectionModel()
        {
            return new AppSingleAssetSelectionModel(this, mView.AssetSelectionView, mInput.AssetSelectionInput);
        }

        protected virtual AppMyAccountModel CreateMyAccountModel()
        {
            return new AppMyAccountModel(this, mView.PasswordChange);
        }

        protected virtual AppSyndicationReaderModel CreateSyndicationModel()
        {
            return new AppSyndicationReaderModel(this);
        }

        protected virtual AppGameBankingModel CreateBankingModel()
        {
            return new AppGameBankingModel(this);
        }

        protected virtual AppGraphDataModel CreateGraphDataModel()
        {
            return new AppGraphDataModel(this);
        }

        protected virtual AppFavoriteAssetModel CreateFavoriteAssetModel()
        {
            // The favorite model is a LocalFavoriteAssetModel built with the fixed name "main".
            return new LocalFavoriteAssetModel(this, "main");
        }

        protected virtual AppGameSelectionModelBase CreateSelectionModel()
        {
            return new AppSingleGameSelectionModel(this, mInput.GameSelectionInput, mView.GameSelectionView);
        }

        protected virtual AppLanguageModel CreateLangaugeModel()
        {
            return new AppLanguageModel(this);
        }

        protected virtual AppTakePositionConfirmation CreateTakePositionModel()
        {
            return new AppTakePositionConfirmation(this);
        }

        protected virtual AppPositionDataModel CreatePositionDataModel()
        {
            return new AppPositionDataModel(this, mView.PositionDataView, mInput.PositionDataInput);
        }

        protected virtual AppSimpleSellModel CreateSimpleSellModel()
        {
            return new AppSimpleSellModel(this, mView.SellView, mInput.SellViewInput);
        }

        protected virtual AppSimpleRolloverModel CreateRolloverModel()
        {
            return new AppSimpleRolloverModel(this, mView.RolloverView, mInput.RolloverViewInput);
        }

        protected virtual SimpleDoubleUpModel CreateSimpleDoubleUpModel()
        {
            return new SimpleDoubleUpModel(this, mView.DoubleUpView, mInput.DoubleupInput);
        }

        protected virtual AppUserModel CreateLoginModel()
        {
            return new AppUserModel(this, mView.LoginView, mInput.Login);
        }

        protected virtual AppConncetionQualityModel CreateConnectionQualityModel()
        {
            return new AppConncetionQualityModel(this);
        }


        /// <summary>
        /// Runs from the base Initialize, before registered models are initialized and before
        /// PostInitialize. Sub-models are built in this order, so one whose constructor reads
        /// another through this model sees null for any created later. AppPutCallModel is
        /// constructed directly, so no factory override can replace it. Game logics are added last.
        /// </summary>
        public override void InnerInitialize()
        {
            MainFavoriteAssetModel = CreateFavoriteAssetModel();
            
            AssetSelectionModel = CreateAssetSelectionModel();
            GameSelectionModel = CreateSelectionModel();
            GraphDataModel = CreateGraphDataModel();
            TakePositionModel = CreateTakePositionModel();
            PositionDataModel = CreatePositionDataModel();

            AppPutCallModel = new AppPutCallModel(this);

            SellModel = CreateSimpleSellModel();
            SimpleRolloverModel = CreateRolloverModel();
            SimpleDoubleupModel = CreateSimpleDoubleUpModel();
            BankingModel = CreateBankingModel();
            LangaugeModel = CreateLangaugeModel();
            UserModel = CreateLoginModel();
            MyAccountModel = CreateMyAccountModel();
            SyndicationReaderModel = CreateSyndicationModel();
            QualityModel = CreateConnectionQualityModel();
            ScreenPermission = CreateScreenPermmisionModel();

            AddGameLogics();

            // Each game logic receives the connection before it is registered with that
            // connection.
            foreach (GameLogicBase logic in mGameLogics.Values)
            {
                logic.SetConnection(Connection);
                Connection.RegisterGameLogic(logic);
            }
        }

        public IPlatformTime Time
        {
            get
            {
                return Connection.Time;
            }
        }
        
        /// <summary>
        /// Called by the base Update after the task scheduler runs and before the registered inner
        /// models update.
        /// </summary>
        public override void UpdateDerived()
        {
            foreach(GameLogicBase logic in mGameLogics.Values)
            {
                logic.Update();
            }
        }
        
        /// <summary>
        /// Forwards application quit to the connection.
        /// </summary>
        public void OnEnd()
        {
            Connection.ApplicationQuit();
        }

        public string FormatCurrency(decimal currency, string currencyName)
        {
            return Connection.FormatCurrency(currency, currencyName);
        }

        /// <summary>
        /// Passes null as the currency name; how that is formatted is decided by
        /// Connection.FormatCurrency.
        /// </summary>
        public string FormatCurrency(decimal currency)
        {
            return Connection.FormatCurrency(currency, null);
        }

        /// <summary>
        /// The base URL for "Captcha" is used as a composite format string: {0} takes ApiBaseUrl,
        /// {1} SessionID and {2} the current UTC time as a Unix timestamp. A placeholder index
        /// above 2 makes string.Format throw FormatException.
        /// </summary>
        public string GetNewCaptcahUrl()
        {
            string baseUrl = Connection.GetBaseUrl("Captcha");
            string url = string.Format(
                            baseUrl,
                            new Object[]{
                                this.Connection.ApiBaseUrl,
                                this.Connection.SessionID,
                                GameCommon.DateTimeToUnixTimeStamp(DateTime.UtcNow)
                                });

            return url;
        }

        /// <summary>
        /// Uses only id, converted to its decimal string (42 gives "42"), as the name passed to
        /// GetSkinDrawable with the given type.
        /// </summary>
        public string GetAssetDrawable(int id, int size, string type)
        {
            string realName = id.ToString();

            return GetSkinDrawable(realName, type);
        }

        /// <summary>
        /// Only "assetIcon" and "languageIcon" build a path under ApiBaseUrl; any other type passes
        /// an empty path on. Slashes become underscores in the first argument only, so name "a/b"
        /// gives "a_b" there while the path keeps "a/b.png".
        /// </summary>
        public string GetSkinDrawable(string name, string type)
        {
            string path = string.Empty;
            
            if (type == "assetIcon")
            {
                path = string.Format("{0}/sysProxy/platform.v2/assetsLogos/iphone/retina/{1}.png", this.Connection.ApiBaseUrl, name);
            }
            else if (type == "languageIcon")
            {
                path = string.Format("{0}/desktop_app/skins/Default/language_flags/{1}.png", this.Connection.ApiBaseUrl, name);
            }

            return GamePersistantData.CreateDonwloadDrawableUrl(name.Replace('/', '_'), path);
        }

        /// <summary>
        /// The three label getters return resource names from App.Resources; a null resource entry
        /// makes .Name throw NullReferenceException.
        /// </summary>
        public string GetLabelBackgroundName()
        {
            return App.Resources.LabelBackground.Name;
        }
        public string GetSideLogoDrawable()
        {
            return App.Resources.LabelSideLogo.Name;
        }
        public string GetLabelLogoDrawable()
        {
            return App.Resources.LabelAccountLogo.Name;
        }
    }
}
