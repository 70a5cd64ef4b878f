/*
 * The Revit transaction behind SmartConnectionsTransaction: the MEP splitter (008) commits what it
 * has done so far and starts the transaction again to go on; the gravity point calculation (005)
 * does the same through ITransaction.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.Infrastructure.Common;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public partial class SmartConnectionsTransaction : ITransaction
    {
        private readonly Transaction _transaction;

        public SmartConnectionsTransaction(Transaction transaction)
        {
            _transaction = transaction;
        }

        public void Start() => _transaction.Start();

        public void Commit() => _transaction.Commit();
    }
}
