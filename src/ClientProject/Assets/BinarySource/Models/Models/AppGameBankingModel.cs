/*
 * Builds banking requests for the connection: history and receipt requests are each wrapped in an
 * action object together with the caller's callback and handed to Connection.TakeAction, and a
 * fixed list of transaction type filters is exposed for display.
 */
using System;

using System.Collections.Generic;

namespace AssemblyCSharp
{
    /// <summary>
    /// Represent the banking operations on a game level.
    /// Holds the binding information between the request (model item)
    /// and the result (response).
    /// </summary>
    public class AppGameBankingModel : AppInnerModelBase
    {
        private TranscationTypeData[] mTranscationTypes;

        public AppGameBankingModel(AppMainModel main)
            : base(main)
        {
            // Each entry pairs a display term with the value posted to the server; the
            // all-transactions entry posts an empty string.
            mTranscationTypes = new TranscationTypeData[] 
            {
                new TranscationTypeData("AllTransactions", string.Empty),
                new TranscationTypeData("BankingHistoryDeposit", "deposit"),
                new TranscationTypeData("BankingHistoryWithdrawal", "withdrawal")
            };

        }

        /// <summary>
        /// Nothing to subscribe to here; the model only issues requests on demand.
        /// </summary>
        public override void InnerInitialize()
        {

        }

        public IEnumerable<TranscationTypeData> TransactionTypes
        {
            get
            {
                return mTranscationTypes;
            }
        }

        public void RequestBankingHistory(AppTransactionHistoryData data, Action<AppTransactionHistoryData> callback)
        {
            var action = new GetTransactionHistoryAction(data, callback, MainModel.Connection);
            MainModel.Connection.TakeAction(action);
        }

        public void RequestRecipt(AppTransactionReciptData data, Action<AppTransactionReciptData> callback)
        {
            var action = new GetTransactionReciptAction(MainModel.App, data, callback, MainModel.Connection);
            MainModel.Connection.TakeAction(action);
        }
    }
}
