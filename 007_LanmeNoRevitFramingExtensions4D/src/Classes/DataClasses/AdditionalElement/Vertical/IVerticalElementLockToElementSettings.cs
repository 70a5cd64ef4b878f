/*
 * Settings for locking a vertical element to a reference: the measuring reference, the insert side
 * from a selected element, an offset and the distance from the lock.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    public interface IVerticalElementLockToElementSettings
    {
        MeasureDirection LockDirectionForm { get; set; }
        InsertDirection DirectionFromSelected { get; set; }
        double Offset { get; set; }
        double DistanceFromLock { get; set; }
    }
}
