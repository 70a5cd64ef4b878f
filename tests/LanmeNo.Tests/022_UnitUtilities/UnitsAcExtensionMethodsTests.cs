/*
 * Tests the extension methods that map the UnitTypeAc, DisplayUnitTypeAc and ParameterTypeAc enums
 * to Revit ForgeTypeId values, including what comes back for values that have no mapping.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.UnitUtilities.Enums;
using LanmeNo.Revit.UnitUtilities.HelperUtilities;
using Xunit;

namespace LanmeNo.Tests.UnitUtilities
{
    public class UnitsAcExtensionMethodsTests
    {
        [Fact]
        public void Display_unit_converts_millimeters_to_internal_feet()
        {
            ForgeTypeId mm = DisplayUnitTypeAc.DUT_MILLIMETERS.DisplayUnitTypeAcToRevit();
            Assert.Equal(UnitTypeId.Millimeters, mm);
            // Revit's internal length unit is the foot of 304.8 mm, so 1000 mm becomes about 3.28
            // feet; the check holds to 9 decimal places.
            Assert.Equal(1000 / 304.8, UnitUtils.ConvertToInternalUnits(1000, mm), 9);
        }

        [Fact]
        public void Unit_type_maps_to_its_spec()
        {
            Assert.Equal(SpecTypeId.Length, UnitTypeAc.UT_Length.UnitTypeAcToRevit());
        }

        [Fact]
        public void Parameter_type_maps_to_its_spec()
        {
            Assert.Equal(SpecTypeId.String.Text, ParameterTypeAc.Text.ParameterTypeAcToRevit());
        }

        [Fact]
        public void Undefined_and_unknown_values_map_to_an_empty_id()
        {
            Assert.True(UnitTypeAc.UT_Undefined.UnitTypeAcToRevit().Empty());
            // -1 is not a member of the enum; it maps to an empty id rather than throwing, just as
            // the Undefined and Invalid members do.
            Assert.True(((DisplayUnitTypeAc)(-1)).DisplayUnitTypeAcToRevit().Empty());
            Assert.True(ParameterTypeAc.Invalid.ParameterTypeAcToRevit().Empty());
        }
    }
}
