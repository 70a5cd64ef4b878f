/*
 * Tests the parameter helpers. These include a lookup that tries the instance before its type and
 * reports where it found the parameter, writes that go by the parameter's storage type and fail on
 * read-only or missing parameters, and reads that turn yes/no integers into booleans or into 1 and
 * 0 and element ids into element names. NewInstanceOfType links an instance to a type in the same
 * document so the fallback to the type has something to find.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using Xunit;

namespace LanmeNo.Tests.ElementUtils
{
    public class ParameterHelperTests
    {
        private readonly Document _doc = new Document();

        /// <summary>
        /// spec and bip are optional; tests set them only when the helper under test checks them.
        /// </summary>
        private static Parameter Add(Element element, string name, StorageType storageType, ForgeTypeId spec = null, BuiltInParameter bip = BuiltInParameter.INVALID) =>
            element.AddParameter(new Parameter(new InternalDefinition(name, spec, bip), storageType));

        /// <summary>
        /// Adds a type named "400x200" and an instance, moves the instance onto that type with
        /// ChangeTypeId, and returns both.
        /// </summary>
        private FamilyInstance NewInstanceOfType(out FamilySymbol type)
        {
            type = _doc.AddElement(new FamilySymbol { Name = "400x200" });
            var instance = _doc.AddElement(new FamilyInstance());
            instance.ChangeTypeId(type.Id);
            return instance;
        }

        [Fact]
        public void A_parameter_is_taken_from_the_instance_before_its_type()
        {
            var instance = NewInstanceOfType(out var type);
            Add(type, "Width", StorageType.Double).Set(0.4);
            Add(type, "Mark", StorageType.String).Set("type");
            // "Mark" is on both instance and type, so the instance value wins and the out flag is
            // false; "Width" is only on the type, so the flag is true; "Height" is on neither, so
            // the result is null.
            Add(instance, "Mark", StorageType.String).Set("instance");

            Assert.Equal("instance", instance.GetParameter_InstanceOrType("Mark", out bool markIsType).AsString());
            Assert.False(markIsType);
            Assert.Equal(0.4, instance.GetParameter_InstanceOrType("Width", out bool widthIsType).AsDouble());
            Assert.True(widthIsType);
            Assert.Null(instance.GetParameter_InstanceOrType("Height", out _));
        }

        [Fact]
        public void A_value_is_written_by_the_parameters_storage_type_unless_it_is_read_only()
        {
            var wall = _doc.AddElement(new Wall());
            Add(wall, "Comments", StorageType.String);
            Add(wall, "Offset", StorageType.Double);
            // A read-only parameter must make SetParameterValue return false, the same result as a
            // name the wall does not have.
            Add(wall, "Locked", StorageType.Double).IsReadOnly = true;

            Assert.True(ParameterUtilsAc.SetParameterValue(wall, "Comments", (object)"east wall"));
            Assert.True(ParameterUtilsAc.SetParameterValue(wall, "Offset", (object)1.5));
            Assert.False(ParameterUtilsAc.SetParameterValue(wall, "Locked", (object)2.0));
            Assert.False(ParameterUtilsAc.SetParameterValue(wall, "Missing", (object)2.0));

            Assert.Equal("east wall", ParameterUtilsAc.GetParameterValue(wall, "Comments"));
            Assert.Equal(1.5, ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(wall, "Offset"));
            // The NotNullable getter returns 0 for a missing parameter instead of null.
            Assert.Equal(0, ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(wall, "Missing"));
        }

        [Fact]
        public void Yes_no_values_read_as_booleans_and_element_ids_as_names()
        {
            var level = _doc.AddElement(new Level { Name = "Level 1" });
            var wall = _doc.AddElement(new Wall());
            // An integer parameter with the YesNo spec, set to 1, reads back from
            // GetParameterValue as the boolean true.
            Add(wall, "Structural", StorageType.Integer, SpecTypeId.Boolean.YesNo).Set(1);
            // The element-id parameter has the WALL_BASE_CONSTRAINT identity, so the string read
            // by built-in parameter returns the level's name, "Level 1", not its id.
            Add(wall, "Base Constraint", StorageType.ElementId, null, BuiltInParameter.WALL_BASE_CONSTRAINT).Set(level.Id);

            Assert.Equal(true, ParameterUtilsAc.GetParameterValue(wall, "Structural"));
            Assert.Equal("Level 1", ParameterUtilsAc.GetParameterValueString(wall, BuiltInParameter.WALL_BASE_CONSTRAINT));
        }

        [Fact]
        public void Yes_no_values_read_as_integers_are_one_or_zero()
        {
            var instance = NewInstanceOfType(out var type);
            // The parameter has both a name and a built-in identity, so the name and built-in
            // integer overloads both find it; -1 is the fallback, so a result of 1 shows the value
            // was read.
            Add(instance, "Structural", StorageType.Integer, SpecTypeId.Boolean.YesNo, BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL).Set(1);
            // "Visible" exists only on the type, so only the instance-or-type integer getter can
            // reach it.
            Add(type, "Visible", StorageType.Integer, SpecTypeId.Boolean.YesNo).Set(1);

            Assert.Equal(1, instance.GetParameterValueAsInteger("Structural", -1));
            Assert.Equal(1, instance.GetParameterValueAsInteger(BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL, -1));
            Assert.Equal(1, instance.GetParameterValueInstaceOrTypeIntegerNotNulable("Visible"));
        }
    }
}
