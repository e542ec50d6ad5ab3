using System.Collections.Generic;

namespace Belsavel.CurrencyShop
{
    /// <summary>
    /// Defines methods for retrieving, storing, and writing cached transctions.
    /// </summary>
    public interface ICachedTransactionList
    {
        /// <summary>
        /// Gets the cached transaction from the cached transaction list.
        /// </summary>
        /// <param name="transactionId">The transaction identifier for the cached transaction being requested.</param>
        /// <returns>The cached transaction with the provided transaction identifier.</returns>
        ICachedTransaction GetCachedTransaction(string transactionId);

        /// <summary>
        /// Adds a cached transaction to the cache transaction list.
        /// </summary>
        /// <param name="cachedTransaction">The cached transaction being added to the cache transaction list.</param>
        void AddCachedTransaction(ICachedTransaction cachedTransaction);

        /// <summary>
        /// Removes the cached transaction with the provided transaction identifier.
        /// 
        /// It is not considered an exceptional situation when a cached transaction cannot be removed.
        /// </summary>
        /// <param name="transactionId">The transaction identifier of the cached transaction being removed.</param>
        void RemoveCachedTransaction(string transactionId);

        /// <summary>
        /// Reads all cached transactions within the list from some intermediate data storage. This function
        /// should be called with caution since it will overwrite existing items in the list.
        /// </summary>
        /// <returns>The list of cached transactions which have been read.</returns>
        IEnumerable<ICachedTransaction> ReadCachedTransactions();

        /// <summary>
        /// Writes all cached transactions within the list to some intermediate data storage.
        /// </summary>
        void WriteCachedTransactions();
    }
}
