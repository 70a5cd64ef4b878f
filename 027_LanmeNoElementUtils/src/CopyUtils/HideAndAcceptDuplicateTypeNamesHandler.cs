/*
 * Answers Revit's duplicate type names question during a copy without showing it: the types
 * already in the destination document are used.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.CopyUtils
{
    public class HideAndAcceptDuplicateTypeNamesHandler : IDuplicateTypeNamesHandler
    {
        public DuplicateTypeAction OnDuplicateTypeNamesFound(DuplicateTypeNamesHandlerArgs args)
        {
            return DuplicateTypeAction.UseDestinationTypes;
        }
    }
}
