using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Common.Controls.DataReader
{
    /// <summary>
    /// What a data file's column header says about its values ("Name##SPEC##UNIT"): the spec of
    /// the parameter to create for it (parameterType), the spec its numbers are measured in
    /// (unitType) and the unit they are written in (displayUnitType; null for text columns).
    /// </summary>
    public class DataReaderParameterInfo
    {
        public string Name;
        public ForgeTypeId parameterType;
        public ForgeTypeId unitType;
        public ForgeTypeId displayUnitType;
    }
}
