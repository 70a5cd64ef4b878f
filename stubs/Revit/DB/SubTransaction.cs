// Stands in for Revit's Autodesk.Revit.DB.SubTransaction: tracks its status inside an open transaction.
// The stand-in keeps no undo record: RollBack ends it but does not undo the changes made in it.
using System;

namespace Autodesk.Revit.DB
{
    public class SubTransaction : IDisposable
    {
        private readonly Document _document;
        private TransactionStatus _status = TransactionStatus.Uninitialized;

        public SubTransaction(Document document) { _document = document; }

        public TransactionStatus GetStatus() => _status;

        public bool HasStarted() => _status == TransactionStatus.Started;

        public bool HasEnded() => _status == TransactionStatus.Committed || _status == TransactionStatus.RolledBack;

        public TransactionStatus Start()
        {
            if (_document != null && !_document.IsModifiable)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("A sub-transaction needs an open transaction.");
            return _status = TransactionStatus.Started;
        }

        public TransactionStatus Commit() => End(TransactionStatus.Committed);

        public TransactionStatus RollBack() => End(TransactionStatus.RolledBack);

        public void Dispose()
        {
            if (HasStarted()) RollBack();
        }

        private TransactionStatus End(TransactionStatus status)
        {
            if (!HasStarted()) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The sub-transaction has not been started.");
            return _status = status;
        }
    }
}
