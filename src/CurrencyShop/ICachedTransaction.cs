using Belsavel.Core.API;
using Belsavel.Core.Protobuf;
using Belsavel.Shop;

namespace Belsavel.CurrencyShop
{
    /// <summary>
    /// Defines a cached transaction that is in the process of being submitted to the
    /// server. Cached transactions are necessary for transactions to be verified in the
    /// case of loss of network / game app close before an ack transaction can occur.
    /// </summary>
    public interface ICachedTransaction
    {
        /// <summary>
        /// Product identifier of the transaction.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Transaction identifier of the transaction.
        /// </summary>
        string TransactionId { get; }

        /// <summary>
        /// Constructs the API request message for the transaction. Timestamp should be calculated
        /// in the constructed API request message, not saved as a part of the transaction cache.
        /// </summary>
        SelfDescribingProtobufMessage ApiRequestMessage { get; }

        /// <summary>
        /// Processes the transaction, using the provided observer to make request for processing
        /// the transaction.
        /// </summary>
        /// <param name="observer">The observer used in processing the transaction.</param>
        void Process(IAPIRequestObserver observer);

        /// <summary>
        /// Handles what actions should occur after a transaction has been processed, usually after
        /// a processTransaction API request has retrieved a response.
        /// 
        /// This function should remove the cached transaction from the cached transaction list,
        /// but continue processing anyways if the cached transaction could not be removed.
        /// </summary>
        void HandleTransactionProcessed();
    }
}
