namespace LanmeNo.Revit.Extentions.Common.FormulaCalculator
{
    using System.Collections.Generic;

    /// <summary>
    /// The inputs a formula is calculated from.
    /// </summary>
    public class NormativeData
    {
        public List<NormativeDataItem> NormativeDataItems = new List<NormativeDataItem>();
    }
}
