/*
 * Checks that a formula calculator deserialized from an XML definitions string hands out a formula
 * only when exactly one definition targets the requested parameter name. Names with two or no
 * definitions get null.
 */
using LanmeNo.Revit.Extentions.Common.FormulaCalculator;
using LanmeNo.Utilities.SerializationUtils;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class FormulaCalculatorTests
    {
        /// <summary>
        /// Three definitions. Area has one formula and one normative item named a. The other two
        /// both target Cost, so Cost has two candidates.
        /// </summary>
        private const string Definitions =
            "<FormulaCalculator><FormulaDataList>" +
            "<FormulaData><ParameterName>Area</ParameterName><FormulaDataParameterName>Area_F</FormulaDataParameterName><Formula>a*b</Formula>" +
            "<NormativeData><NormativeDataItems><NormativeDataItem><Name>a</Name><Source>Normative</Source><Value>2.5</Value></NormativeDataItem></NormativeDataItems></NormativeData></FormulaData>" +
            "<FormulaData><ParameterName>Cost</ParameterName><Formula>x</Formula></FormulaData>" +
            "<FormulaData><ParameterName>Cost</ParameterName><Formula>y</Formula></FormulaData>" +
            "</FormulaDataList></FormulaCalculator>";

        [Fact]
        public void A_column_is_calculated_only_when_exactly_one_formula_of_the_definition_file_targets_it()
        {
            var calculator = (FormulaCalculator)Serializer.DeserializeXml(Definitions, typeof(FormulaCalculator), true);

            FormulaData area = calculator.GetFormulaDataSingle("Area");
            Assert.Equal("a*b", area.Formula);
            Assert.Equal(NormativeDataItemSource.Normative, area.GetItem("a").Source);
            Assert.Equal(2.5, area.GetItem("a").Value);
            Assert.Equal(2, calculator.GetFormulaData("Cost").Count);
            // Cost has two definitions, as the count above shows, so the single lookup yields null
            // rather than either one. Volume has none and also yields null.
            Assert.Null(calculator.GetFormulaDataSingle("Cost"));
            Assert.Null(calculator.GetFormulaDataSingle("Volume"));
        }
    }
}
