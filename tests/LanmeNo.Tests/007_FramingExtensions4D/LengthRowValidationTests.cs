/*
 * Checks Validator.ValidateDoubleValuePossitive and Validator.ValidateDouble on one millimetre
 * length row. Each returns null when the text is accepted, or else a localized message that the
 * test looks up through Text.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>The checks the spacing and offset rows of the frame settings run on what the user typed.</summary>
    public class LengthRowValidationTests
    {
        /// <summary>
        /// Reads the localized message for key from the assembly that defines Validator, giving the
        /// same text the validators return.
        /// </summary>
        private static string Text(string key) => Localization.GetString(typeof(Validator).Assembly, key);

        [Fact]
        public void A_spacing_row_takes_a_positive_length_and_refuses_a_negative_one_or_text()
        {
            var doc = new Document();
            doc.GetUnits().SetFormatOptions(SpecTypeId.Length, new FormatOptions(UnitTypeId.Millimeters));
            var row = RuleParameterExtended.CreateDoubleLengthParameter("spacing", "Spacing", 0.5, doc);

            row.ValueString = "600";
            Assert.Null(Validator.ValidateDoubleValuePossitive(doc, row));

            row.ValueString = "-600";
            Assert.Equal(Text("messageEnterPossitiveNumericValue"), Validator.ValidateDoubleValuePossitive(doc, row));
            // A negative number is still numeric, so ValidateDouble accepts it while the positive
            // check refuses it.
            Assert.Null(Validator.ValidateDouble(doc, row));

            row.ValueString = "six hundred";
            Assert.Equal(Text("messageEnterNumericValue"), Validator.ValidateDoubleValuePossitive(doc, row));
            Assert.Equal(Text("messageEnterNumericValue"), Validator.ValidateDouble(doc, row));
        }
    }
}
