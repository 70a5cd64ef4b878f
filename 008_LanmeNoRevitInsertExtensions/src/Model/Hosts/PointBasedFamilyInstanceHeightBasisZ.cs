/*
 * Point-based family instance host with location-line calculation fixed off, otherwise keeping all
 * FamilyInstanceHost behaviour.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions.Model.Hosts
{
    /// <inheritdoc />
    public class PointBasedFamilyInstanceHeightBasisZ : FamilyInstanceHost
    {
        public PointBasedFamilyInstanceHeightBasisZ(FamilyInstance element, Document currentProjectDocument) : base(
            element, currentProjectDocument, false, calcByLocationLine: false)
        {
        }
    }
}
