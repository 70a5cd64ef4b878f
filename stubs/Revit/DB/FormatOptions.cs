// Stands in for Revit's Autodesk.Revit.DB.FormatOptions: the unit and rounding a value is shown with.
namespace Autodesk.Revit.DB
{
    public class FormatOptions
    {
        /// <summary>
        /// This stub's parameterless form leaves UseDefault false, while Revit's builds options
        /// that stand for default formatting.
        /// </summary>
        public FormatOptions() { }

        public FormatOptions(ForgeTypeId unitTypeId) { _unitTypeId = unitTypeId; }

        public FormatOptions(FormatOptions other)
        {
            _unitTypeId = other._unitTypeId;
            Accuracy = other.Accuracy;
            UseDefault = other.UseDefault;
        }

        private ForgeTypeId _unitTypeId = new ForgeTypeId(string.Empty);

        public bool UseDefault { get; set; }

        public double Accuracy { get; set; } = 0.01;

        public ForgeTypeId GetUnitTypeId() => _unitTypeId;

        public void SetUnitTypeId(ForgeTypeId unitTypeId) => _unitTypeId = unitTypeId;
    }
}
