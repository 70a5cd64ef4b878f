/*
 * Revit command availability check paired with the permission it is tied to.
 */
using Autodesk.Revit.UI;

namespace LanmeNo.Common.Authorization {
    public interface ICommandStartEnabler : IExternalCommandAvailability {
        IPermission Permission { get; set; }
    }
}
