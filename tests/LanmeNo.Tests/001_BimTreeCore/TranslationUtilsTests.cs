/*
 * GetString returns the caller's default text unchanged, double slash included, when a key has no
 * translation.
 */
using LanmeNo.BimTreeCore.Resources;
using Xunit;

namespace LanmeNo.Tests.BimTreeCore
{
    public class TranslationUtilsTests
    {
        [Fact]
        public void A_key_without_translation_gives_the_callers_default_text()
        {
            Assert.Equal("Add//Remove Columns", TranslationUtils.GetString("buttonAddRemoveColumns", "Add//Remove Columns"));
        }
    }
}
