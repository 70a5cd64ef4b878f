// Stands in for Revit's Autodesk.Revit.DB.FootPrintRoof.
namespace Autodesk.Revit.DB
{
    public class FootPrintRoof : RoofBase
    {
        /// <summary>Stand-in only: the footprint's model curves returned by GetProfiles.</summary>
        public ModelCurveArrArray Profiles { get; set; } = new ModelCurveArrArray();

        public ModelCurveArrArray GetProfiles() => Profiles;
    }
}
