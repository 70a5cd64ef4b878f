namespace LanmeNo.Revit.Extentions.Common.FormulaCalculator
{
    using Autodesk.Revit.DB;
    using System.Xml.Serialization;

    /// <summary>
    /// One named input of a formula. Element and Project items read their value from the parameter
    /// named Name (or from BuiltInParameter when set); Normative items carry Value themselves.
    /// </summary>
    public class NormativeDataItem
    {
        public string Name;

        public NormativeDataItemSource Source;

        public BuiltInParameter? BuiltInParameter;

        /// <summary>Unit the formula works in, as a unit type id; read through CalculationDisplayUnitType.</summary>
        public string CalculationDisplayUnitTypeId;

        /// <summary>Unit name shown to the user next to the value.</summary>
        public string CalculationUnit;

        /// <summary>Document explaining a normative value, opened from the normatives grid.</summary>
        public string FileName;

        public double? Value;

        [XmlIgnore]
        public ForgeTypeId CalculationDisplayUnitType
        {
            get { return new ForgeTypeId(CalculationDisplayUnitTypeId); }
            set { CalculationDisplayUnitTypeId = value?.TypeId; }
        }

        public NormativeDataItem Clone()
        {
            return (NormativeDataItem)MemberwiseClone();
        }
    }
}
