// Stands in for Revit's Autodesk.Revit.DB.Transaction: tracks its status; while it is started the document is modifiable.
// The stand-in keeps no undo record: RollBack ends the transaction but does not undo the changes made in it.
using System;

namespace Autodesk.Revit.DB
{
    public class Transaction : IDisposable
    {
        private readonly Document _document;
        private TransactionStatus _status = TransactionStatus.Uninitialized;
        private string _name;

        public Transaction(Document document) : this(document, string.Empty) { }

        public Transaction(Document document, string name)
        {
            _document = document;
            _name = name;
        }

        /// <summary>
        /// Always true here, whereas in Revit it turns false once the transaction has been
        /// disposed.
        /// </summary>
        public bool IsValidObject => true;

        public string GetName() => _name;

        public void SetName(string name) => _name = name;

        public TransactionStatus GetStatus() => _status;

        private FailureHandlingOptions _failureHandlingOptions = new FailureHandlingOptions();

        public FailureHandlingOptions GetFailureHandlingOptions() => _failureHandlingOptions;

        public void SetFailureHandlingOptions(FailureHandlingOptions options) => _failureHandlingOptions = options;

        public bool HasStarted() => _status == TransactionStatus.Started;

        public bool HasEnded() => _status == TransactionStatus.Committed || _status == TransactionStatus.RolledBack;

        public TransactionStatus Start()
        {
            if (HasStarted()) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction has already been started.");
            _document?.OpenTransaction();
            return _status = TransactionStatus.Started;
        }

        public TransactionStatus Start(string name)
        {
            _name = name;
            return Start();
        }

        /// <summary>
        /// This always ends as Committed. In Revit, commit runs failure handling (these options are
        /// stored but never read) and can end RolledBack or Pending.
        /// </summary>
        public TransactionStatus Commit() => End(TransactionStatus.Committed);

        public TransactionStatus RollBack() => End(TransactionStatus.RolledBack);

        public void Dispose()
        {
            if (HasStarted()) RollBack();
        }

        private TransactionStatus End(TransactionStatus status)
        {
            if (!HasStarted()) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction has not been started.");
            _document?.CloseTransaction();
            return _status = status;
        }
    }
}
