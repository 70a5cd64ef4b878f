/*
 * A parameter the add-in calculates, possibly in place of a built-in parameter (OriginalBiP).
 */
using Autodesk.Revit.DB;

namespace LanmeNo.BimCore.Models.Parameters
{
    public interface IParamInfoCustom : IParamInfo
    {
        BuiltInParameter OriginalBiP { get; }
    }
}
