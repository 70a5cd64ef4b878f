/*
 * Allows an insertion only where its location lies on the face it was found on: the location
 * projects onto the face, and onto the very point.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.InsertExtensions.Model.DTOs;

namespace LanmeNo.Revit.InsertExtensions.Insertion.Validators
{
    public class OnSideValidator : IInsertionValidator
    {
        public bool IsValid(InsertInfo insertInfo, SDRule rule)
        {
            var location = insertInfo?.InsertLocation;
            var projected = location == null ? null : insertInfo.InsertFace?.GetPointProjected(location);
            return projected != null && projected.IsAlmostEqualTo(location);
        }
    }
}
