/*
 * Null-tolerant sub-transaction steps, as TransactionUtilities does for transactions: Commit and
 * RollBack end a sub-transaction only while it is still running.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils
{
    public static class SubTransactionUtilities
    {
        public static void Commit(SubTransaction subTransaction)
        {
            if (subTransaction != null && subTransaction.GetStatus() == TransactionStatus.Started)
            {
                subTransaction.Commit();
            }
        }

        public static void RollBack(SubTransaction subTransaction)
        {
            if (subTransaction != null && subTransaction.GetStatus() == TransactionStatus.Started)
            {
                subTransaction.RollBack();
            }
        }
    }
}
