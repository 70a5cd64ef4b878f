// Stands in for Revit's Autodesk.Revit.DB.Mullion.
namespace Autodesk.Revit.DB
{
    public class Mullion : FamilyInstance
    {
        /// <summary>
        /// This is settable here but read-only in Revit.
        /// </summary>
        public Curve LocationCurve { get; set; }

        public MullionType MullionType
        {
            get => Document?.GetElement(GetTypeId()) as MullionType;
            set => ChangeTypeId(value?.Id);
        }
    }
}
