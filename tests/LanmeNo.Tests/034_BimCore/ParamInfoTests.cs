/*
 * Tests of ParamInfoProvider and the parameter-info extensions. The provider is built over the
 * class's document and the value-provider and equality-comparer factories. It turns a Parameter
 * and a requested source into an IParamInfo whose source, Uid, values and value type are asserted.
 * Further tests check how calculated sources correspond to element sources, how integer storage
 * maps to a value type, and how same-named infos are merged into one alternative entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Enums;
using LanmeNo.BimCore.ExtensionMethods;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimCore.Services.Parameters;
using LanmeNo.BimCore.Services.Parameters.ParameterValues;
using Xunit;
using static LanmeNo.Tests.BimCore.Model;

namespace LanmeNo.Tests.BimCore
{
    public class ParamInfoTests
    {
        private readonly Document _doc = new Document();

        /// <summary>
        /// Each call makes a new provider, but all of them share the same _doc.
        /// </summary>
        private ParamInfoProvider Provider() =>
            new ParamInfoProvider(_doc, new ParameterValueProviderFactory(), new ParameterValueEqaulityComparerFactory());

        [Fact]
        public void Provider_describes_a_shared_instance_parameter_and_reads_it_on_any_element()
        {
            var guid = Guid.NewGuid();
            // Both walls carry a "Zone" parameter with the same GUID, so an info described from
            // the first wall is used to read the second.
            var p = Param(Add(_doc, BuiltInCategory.OST_Walls), "Zone", StorageType.String, "Z1", shared: guid);
            var other = Add(_doc, BuiltInCategory.OST_Walls);
            Param(other, "Zone", StorageType.String, "Z2", shared: guid);

            var info = Provider().Provide(new ParamInfoProviderArgs(p, ParameterSource.Instance));

            // The caller asked for Instance, but the shared GUID makes the provider report
            // InstanceShared.
            Assert.Equal(ParameterSource.InstanceShared, info.Source);
            // The Uid joins name, source, GUID and built-in id with hyphens; the last slot reads
            // -1 because this parameter has no built-in id.
            Assert.Equal($"Zone-InstanceShared-{guid}--1", info.Uid);
            Assert.Equal("Z2", info[other, true, true, false]);
            // The same value is reached through an ElementAndDocInstance built with a null second
            // argument.
            Assert.Equal("Z2", ElementAndDocInstance.Create(other, null)[info]);
        }

        [Fact]
        public void Provider_reads_a_built_in_type_parameter_through_the_element_type()
        {
            var fi = Instance(_doc, BuiltInCategory.OST_StructuralFraming);
            var p = Param(fi.Symbol, "Description", StorageType.String, "Glulam", BuiltInParameter.ALL_MODEL_DESCRIPTION);

            var info = Provider().Provide(new ParamInfoProviderArgs(p, ParameterSource.Type));

            // For a built-in parameter, the Uid uses the enum name instead of the display name
            // "Description", and the GUID slot reads -1.
            Assert.Equal($"ALL_MODEL_DESCRIPTION-Type--1-{(long)BuiltInParameter.ALL_MODEL_DESCRIPTION}", info.Uid);
            Assert.Equal("Glulam", info[fi, true, true, false]);
            Assert.True(info.IsFamilyCommonParameter());
        }

        [Fact]
        public void Provider_turns_enumeration_parameters_into_enum_descriptors_with_members()
        {
            var p = Param(Add(_doc, BuiltInCategory.OST_Walls), "Structural Usage", StorageType.Integer, 1, BuiltInParameter.WALL_STRUCTURAL_USAGE_PARAM);

            // A built-in parameter with integer storage comes back as an IEnumParamInfo rather
            // than a plain info.
            var info = Assert.IsAssignableFrom<IEnumParamInfo>(Provider().Provide(new ParamInfoProviderArgs(p, ParameterSource.Instance)));

            Assert.Equal(ParameterValueType.EnumerationAsInt, info.GetValueTypeByStorageType());
            Assert.Equal("Non Bearing", info.Members[0].Description);
            // Member 0 is "Non Bearing", and the API value 1 converts to "Bearing".
            Assert.Equal("Bearing", info.ValueConverterFromApi.Convert(1));
        }

        /// <summary>
        /// Calculated sources match both the plain and the shared form of their own level (type
        /// with Type, instance with InstanceShared), but not the other level, and HostType does not
        /// match Type.
        /// </summary>
        [Theory]
        [InlineData(ParameterSource.CalculatedTypeShared, ParameterSource.Type, true)]
        [InlineData(ParameterSource.CalculatedInstance, ParameterSource.InstanceShared, true)]
        [InlineData(ParameterSource.CalculatedType, ParameterSource.Instance, false)]
        [InlineData(ParameterSource.HostType, ParameterSource.Type, false)]
        public void Calculated_sources_correspond_to_both_forms_of_their_own_level(ParameterSource calculated, ParameterSource other, bool expected)
        {
            Assert.Equal(expected, calculated.CorrespondsToElementSource(other));
        }

        [Fact]
        public void Integer_storage_maps_to_yes_no_before_enumeration_and_plain_integer()
        {
            // Only storage, spec and built-in id are set, because those are what the value type is
            // derived from.
            ParamInfo Int(ForgeTypeId type, BuiltInParameter bip) => new ParamInfo { ParamStorageType = StorageType.Integer, Type = type, BiP = bip };

            // Checks run in order: a Yes/No spec wins even with a built-in id present, any other
            // built-in id gives EnumerationAsInt, and INVALID gives a plain Integer.
            Assert.Equal(ParameterValueType.Boolean, Int(SpecTypeId.Boolean.YesNo, BuiltInParameter.FUNCTION_PARAM).GetValueTypeByStorageType());
            Assert.Equal(ParameterValueType.EnumerationAsInt, Int(SpecTypeId.Int.Integer, BuiltInParameter.FUNCTION_PARAM).GetValueTypeByStorageType());
            Assert.Equal(ParameterValueType.Integer, Int(SpecTypeId.Int.Integer, BuiltInParameter.INVALID).GetValueTypeByStorageType());
        }

        [Fact]
        public void Grouping_by_name_and_value_type_joins_same_named_parameters_into_one_alternative_entry()
        {
            var fi = Instance(_doc, BuiltInCategory.OST_StructuralFraming);
            var provider = Provider();
            // Each parameter's value is its source's name, so the type and instance "Grade" infos
            // stay distinct.
            IParamInfo Info(Element e, string name, ParameterSource source) =>
                provider.Provide(new ParamInfoProviderArgs(Param(e, name, StorageType.String, source.ToString()), source));
            var instance = Info(fi, "Grade", ParameterSource.Instance);
            var type = Info(fi.Symbol, "Grade", ParameterSource.Type);
            var other = Info(fi, "Zone", ParameterSource.Instance);

            var grouped = new List<IParamInfo> { instance, type, other }.GroupParamsByNameAndValueType();

            // The two "Grade" infos merge into one entry and "Zone" stays alone, giving 2 entries.
            Assert.Equal(2, grouped.Count);
            var joined = Assert.IsAssignableFrom<IAlternativeParamInfo>(grouped[0]);
            // Inside the merged entry the type Uid comes before the instance Uid, even though the
            // instance info was listed first.
            Assert.Equal(new[] { type.Uid, instance.Uid }, joined.GetAllUniqueIdentifiers());
            Assert.True(ParamInfoUidDto.Create(joined).Contains(instance));
            // An ungrouped info is passed through as the same object.
            Assert.Same(other, grouped[1]);
        }
    }
}
