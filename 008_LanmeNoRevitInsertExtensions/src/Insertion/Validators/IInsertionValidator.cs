/*
 * Decides whether a detail may be inserted as found (on the face, at the location, for the rule).
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.InsertExtensions.Model.DTOs;

namespace LanmeNo.Revit.InsertExtensions.Insertion.Validators
{
    public interface IInsertionValidator
    {
        bool IsValid(InsertInfo insertInfo, SDRule rule);
    }
}
