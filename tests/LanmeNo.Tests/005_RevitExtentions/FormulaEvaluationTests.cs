/*
 * Follows a formula from parameter names to a value. Formula.CreateFormula parses the expression
 * against a name-to-ParameterInfo map, GenerateTextFormula puts one element's parameter values
 * into source text, and JITCalculator.CompileFormula compiles and runs that text, reporting
 * success and passing the value out through its ref argument. The tests also cover a text value
 * holding a quote, the math functions offered, and how error text builds up across failed
 * compiles.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.CalculateValue;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class FormulaEvaluationTests
    {
        [Fact]
        public void A_text_formula_takes_each_elements_parameter_values_and_is_compiled_to_their_joined_text()
        {
            var doc = new Document("Formulas");
            var wall = doc.AddElement(new Wall { Category = Category.GetCategory(doc, BuiltInCategory.OST_Walls) });
            wall.AddParameter(new Parameter(new InternalDefinition("Mark", SpecTypeId.String.Text), StorageType.String)).Set("W-7");
            var parameters = new Dictionary<string, ParameterInfo>
            {
                { "Mark", new ParameterInfo("Mark", StorageType.String) },
                { "Comments", new ParameterInfo("Comments", StorageType.String) },
            };

            // Mark is used twice with a "/" literal between, so with Mark set to W-7 the compiled
            // result should be W-7/W-7.
            Formula formula = Formula.CreateFormula(parameters["Mark"], "Mark + \"/\" + Mark", parameters);
            string text = formula.GenerateTextFormula(parameters["Mark"], wall);
            object result = null;

            Assert.True(new JITCalculator { ShowMessages = false }.CompileFormula(text, ref result));
            Assert.Equal("W-7/W-7", result);
            // Comments is in the map but was never added to the wall, so generating text for this
            // formula gives null instead of source text.
            Assert.Null(Formula.CreateFormula(parameters["Mark"], "Comments + Mark", parameters).GenerateTextFormula(parameters["Mark"], wall));
        }

        [Fact]
        public void A_text_value_holding_a_double_quote_is_compiled_unchanged_into_the_text_formula()
        {
            var doc = new Document("Formulas");
            var wall = doc.AddElement(new Wall { Category = Category.GetCategory(doc, BuiltInCategory.OST_Walls) });
            // The stored value holds a double quote. The assertion below requires it back
            // unchanged, with the "!" literal appended.
            wall.AddParameter(new Parameter(new InternalDefinition("Mark", SpecTypeId.String.Text), StorageType.String)).Set("3/4\" pipe");
            var mark = new ParameterInfo("Mark", StorageType.String);
            string text = Formula.CreateFormula(mark, "Mark + \"!\"", new Dictionary<string, ParameterInfo> { { "Mark", mark } }).GenerateTextFormula(mark, wall);
            object result = null;

            Assert.True(new JITCalculator { ShowMessages = false }.CompileFormula(text, ref result));
            Assert.Equal("3/4\" pipe!", result);
        }

        [Fact]
        public void The_offered_math_functions_evaluate_and_a_broken_formula_fails_with_its_errors_kept()
        {
            var calculator = new JITCalculator { ShowMessages = false, ConcatanateErrorMessages = true };
            object result = null;

            // The expected 10.0 holds only if round(2.5) gives 3 (halves away from zero, not to
            // even), sqrt(16.0) gives 4 and rounddown(pi()) gives 3.
            Assert.True(calculator.CompileFormula("round(2.5) + sqrt(16.0) + rounddown(pi())", ref result));
            Assert.Equal(10.0, result);
            Assert.False(calculator.CompileFormula("2.0 *", ref result));
            // With ConcatanateErrorMessages set, a later failure appends to errors, so the first
            // failure's text stays at its start and the unknown function's name follows.
            string firstErrors = calculator.errors;
            Assert.False(calculator.CompileFormula("nosuch(1.0)", ref result));
            Assert.StartsWith(firstErrors, calculator.errors);
            Assert.Contains("nosuch", calculator.errors);
        }
    }
}
