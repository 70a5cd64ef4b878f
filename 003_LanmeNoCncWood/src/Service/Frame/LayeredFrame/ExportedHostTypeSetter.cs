/*
 * The step a new export frame's Init returns: the frame is handed on only once the host type it is
 * exported as has been given to Set.
 */
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame
{
    public interface ExportedHostTypeSetter
    {
        ICncFrame Set(HostType exportedHostType);
    }
}
