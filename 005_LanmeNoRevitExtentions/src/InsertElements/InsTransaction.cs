using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.InsertElements
{
    /// <summary>
    /// A transaction opened only where the document has none running, so grid updates work both
    /// inside a command's transaction and on their own.
    /// </summary>
    public static class InsTransaction
    {
        /// <summary>Starts a transaction unless the document is already modifiable; returns the one started, or null.</summary>
        public static Transaction StartTransaction(Document doc)
        {
            if (doc == null || doc.IsModifiable) return null;
            var transaction = new Transaction(doc, "Update placement grid");
            transaction.Start();
            return transaction;
        }

        /// <summary>Commits the transaction StartTransaction returned, if it is still running.</summary>
        public static void CommitTransaction(Document doc, Transaction transaction)
        {
            if (transaction != null && transaction.HasStarted())
                transaction.Commit();
        }
    }
}
