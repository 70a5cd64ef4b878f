/*
 * Transaction contract with a start step and a commit step.
 */
using Autodesk.Revit.UI;

namespace LanmeNo.Common.Infrastructure.Common
{
    public interface ITransaction
    {
        void Start();
        void Commit();
    }
}
