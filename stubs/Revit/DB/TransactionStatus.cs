// Stands in for Revit's Autodesk.Revit.DB.TransactionStatus.
namespace Autodesk.Revit.DB
{
    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed, Pending, Error, Proceed }
}
