namespace LanmeNo.Revit.Extentions.Common.FormulaCalculator
{
    using Autodesk.Revit.DB;
    using LanmeNo.ElementUtils;
    using LanmeNo.Utilities.SerializationUtils;
    using System.Linq;

    /// <summary>
    /// A formula that calculates parameter ParameterName from its normative data. The formula with
    /// the values used is kept, serialized as xml, in the element's text parameter
    /// FormulaDataParameterName.
    /// </summary>
    public class FormulaData
    {
        public string ParameterName;

        public string FormulaDataParameterName;

        public string Formula;

        public NormativeData NormativeData = new NormativeData();

        /// <summary>
        /// The formula data stored on the element, or null when the parameter is missing, empty or unreadable.
        /// </summary>
        public static FormulaData Deserialize(Element element, string formulaDataParameterName)
        {
            var xml = ParameterUtilsAc.GetParameterValueString(element, formulaDataParameterName);

            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }

            try
            {
                return Serializer.DeserializeXml(xml, typeof(FormulaData), true) as FormulaData;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Stores this formula data on the element, in its FormulaDataParameterName parameter.
        /// </summary>
        public void Serialize(Element element)
        {
            ParameterUtilsAc.SetParameterValue(element, FormulaDataParameterName, Serializer.SerializeXml(this));
        }

        /// <summary>
        /// A copy; the normative items are copied too when withNormativeData, else the copy has none.
        /// </summary>
        public FormulaData Clone(bool withNormativeData)
        {
            var clone = (FormulaData)MemberwiseClone();

            clone.NormativeData = new NormativeData();

            if (withNormativeData && NormativeData?.NormativeDataItems != null)
            {
                clone.NormativeData.NormativeDataItems = NormativeData.NormativeDataItems.Select(item => item.Clone()).ToList();
            }

            return clone;
        }

        public NormativeDataItem GetItem(string name)
        {
            return NormativeData?.NormativeDataItems?.FirstOrDefault(item => item.Name == name);
        }
    }
}
