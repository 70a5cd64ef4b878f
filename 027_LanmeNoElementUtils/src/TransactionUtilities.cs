/*
 * Null-tolerant transaction steps: Start opens a named transaction on a document, Commit and
 * RollBack end one only while it is still running, so a catch block may roll back whatever state
 * the transaction is in.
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

        public static TransactionStatus GetStatus(Transaction transaction) =>
            transaction == null ? TransactionStatus.Uninitialized : transaction.GetStatus();

        public static void Commit(Transaction transaction)
        {
            if (GetStatus(transaction) == TransactionStatus.Started)
            {
                transaction.Commit();
            }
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
