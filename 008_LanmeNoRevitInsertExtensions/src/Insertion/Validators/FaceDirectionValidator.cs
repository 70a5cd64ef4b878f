/*
 * Allows an insertion only on a face met head-on by the search: the face's normal runs along the
 * line the face was searched on (either way).
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.InsertExtensions.Model.DTOs;

namespace LanmeNo.Revit.InsertExtensions.Insertion.Validators
{
    public class FaceDirectionValidator : IInsertionValidator
    {
        public bool IsValid(InsertInfo insertInfo, SDRule rule)
        {
            var normal = insertInfo?.InsertFace?.GetNormal();
            var searchingLine = insertInfo?.FaceSearchingLine;
            return normal != null && searchingLine != null && normal.IsVectorsEqualAnySide(searchingLine.Direction);
        }
    }
}
