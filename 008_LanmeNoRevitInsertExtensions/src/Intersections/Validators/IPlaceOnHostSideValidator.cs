/*
 * Decides whether an insert may go on a given side of its host, and tells on which side of the
 * host the connected element was found.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions.Intersections.Validators
{
    public interface IPlaceOnHostSideValidator
    {
        bool IsAllowedToPlaceOnHostSide(XYZ hostSide);

        XYZ GetConnectedElementFoundOnHostSide();

        XYZ GetVectorToConnectedElement();
    }
}
