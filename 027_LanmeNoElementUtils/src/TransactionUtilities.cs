/*
 * Null-tolerant transaction steps: Start opens a named transaction on a document, Commit and
 * RollBack end one only while it is still running, so a catch block may roll back whatever state
 * the transaction is in. Commit hands back the transaction's failure handling options, so that
 * the same transaction can be started again with them.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils
{
    public static class TransactionUtilities
    {
        public static Transaction Start(Document document, string name)
        {
            var transaction = new Transaction(document, name);
            transaction.Start();
            return transaction;
        }

        /// <summary>Starts a named transaction and lets the caller set it up (failure handling and the like).</summary>
        public static Transaction Start(Document document, string name, System.Action<Transaction> initialize)
        {
            Transaction transaction = Start(document, name);
            initialize?.Invoke(transaction);
            return transaction;
        }

        public static TransactionStatus GetStatus(Transaction transaction) =>
            transaction == null ? TransactionStatus.Uninitialized : transaction.GetStatus();

        public static FailureHandlingOptions Commit(Transaction transaction)
        {
            FailureHandlingOptions options = transaction?.GetFailureHandlingOptions();
            if (GetStatus(transaction) == TransactionStatus.Started)
            {
                transaction.Commit();
            }
            return options;
        }

        public static void Start(Transaction transaction, FailureHandlingOptions options)
        {
            if (transaction == null || GetStatus(transaction) == TransactionStatus.Started)
            {
                return;
            }
            transaction.Start();
            if (options != null)
            {
                transaction.SetFailureHandlingOptions(options);
            }
        }

        /// <summary>Commits the running transaction and starts it again with the same failure handling options.</summary>
        public static void CommitAndStartAgain(this Transaction transaction)
        {
            FailureHandlingOptions options = Commit(transaction);
            Start(transaction, options);
        }

        public static void RollBack(Transaction transaction)
        {
            if (GetStatus(transaction) == TransactionStatus.Started)
            {
                transaction.RollBack();
            }
        }
    }
}
