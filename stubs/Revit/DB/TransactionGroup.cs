// Stands in for Revit's Autodesk.Revit.DB.TransactionGroup: tracks its status; the transactions inside it make the changes.
using System;

namespace Autodesk.Revit.DB
{
    public class TransactionGroup : IDisposable
    {
        private TransactionStatus _status = TransactionStatus.Uninitialized;

        public TransactionGroup(Document document) : this(document, string.Empty) { }

        public TransactionGroup(Document document, string name) { Name = name; }

        private string Name { get; set; }

        public TransactionStatus GetStatus() => _status;

        public bool HasStarted() => _status == TransactionStatus.Started;

        public bool HasEnded() => _status == TransactionStatus.Committed || _status == TransactionStatus.RolledBack;

        public TransactionStatus Start()
        {
            if (HasStarted()) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The group has already been started.");
            return _status = TransactionStatus.Started;
        }

        public TransactionStatus Start(string transactionGroupName)
        {
            Name = transactionGroupName;
            return Start();
        }

        public TransactionStatus Commit() => End(TransactionStatus.Committed);

        /// <summary>
        /// Only the status changes here. Revit's Assimilate also merges the transactions committed
        /// inside the group into one undo entry under the group's name.
        /// </summary>
        public TransactionStatus Assimilate() => End(TransactionStatus.Committed);

        public TransactionStatus RollBack() => End(TransactionStatus.RolledBack);

        public void Dispose()
        {
            if (HasStarted()) RollBack();
        }

        private TransactionStatus End(TransactionStatus status)
        {
            if (!HasStarted()) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The group has not been started.");
            return _status = status;
        }
    }
}
