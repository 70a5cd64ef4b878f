/*
 * The Revit transaction behind SmartConnectionsTransaction: the MEP splitter (008) commits what it
 * has done so far and starts the transaction again to go on.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public partial class SmartConnectionsTransaction
    {
        private readonly Transaction _transaction;

        public SmartConnectionsTransaction(Transaction transaction)
        {
            _transaction = transaction;
        }

        public TransactionStatus Start() => _transaction.Start();

        public TransactionStatus Commit() => _transaction.Commit();
    }
}
