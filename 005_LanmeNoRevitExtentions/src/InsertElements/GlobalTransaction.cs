using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.InsertElements
{
    /// <summary>
    /// The one transaction a running command shares with the code it calls, so that code can
    /// close it (to show a dialog or refresh the view on committed changes) and open it again.
    /// Without a transaction set, both calls do nothing.
    /// </summary>
    public static class GlobalTransaction
    {
        public static Transaction Transaction;

        /// <summary>The failure handling options the shared transaction was given.</summary>
        public static FailureHandlingOptions FailOpt;

        /// <summary>Starts the shared transaction again unless it is running.</summary>
        public static void StartTransaction()
        {
            if (Transaction != null && !Transaction.HasStarted())
                Transaction.Start();
        }

        /// <summary>Commits the shared transaction if it is running.</summary>
        public static void CommitTransaction()
        {
            if (Transaction != null && Transaction.HasStarted())
                Transaction.Commit();
        }

        /// <summary>Commits the shared transaction and leaves it closed, so that a transaction group can be opened next.</summary>
        public static void CommitOnlyTransaction() => CommitTransaction();

        /// <summary>
        /// Commits what the command has done so far and starts the shared transaction again, so the
        /// changes are in the model (for a group, a dialog or a refreshed view) and the command goes on
        /// changing it.
        /// </summary>
        public static void CommitTransactionWallPlus()
        {
            CommitTransaction();
            StartTransaction();
        }
    }
}
