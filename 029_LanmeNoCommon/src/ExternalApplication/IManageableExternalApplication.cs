/*
 * Revit external application that exposes its application manager to other code.
 */
using Autodesk.Revit.UI;
using LanmeNo.Common.Authorization;

namespace LanmeNo.Common.ExternalApplication {
    public interface IManageableExternalApplication<T>: IExternalApplication {
        IApplicationManager<T> ExternalApplicationManager { get; }
    }
}
