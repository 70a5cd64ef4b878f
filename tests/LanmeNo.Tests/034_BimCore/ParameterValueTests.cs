/*
 * Tests of the name-based parameter lookups and the typed value providers built on them.
 * ParameterBy* providers pick a Parameter from an element or its type. String, double and
 * element-id providers read and write through them. ParameterValueProviderFactory picks a value
 * provider from the storage type. ElementFilterByFactory builds a filter whose criteria and value
 * provider follow the parameter's storage type and spec.
 */
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Filtering.FiltersBy;
using LanmeNo.BimCore.Services.Parameters;
using LanmeNo.BimCore.Services.Parameters.ParameterValues;
using LanmeNo.BimCore.Services.Parameters.ParameterValues.Double;
using LanmeNo.BimCore.Services.Parameters.ParameterValues.ElementId;
using LanmeNo.BimCore.Services.Parameters.ParameterValues.String;
using LanmeNo.Common.Filtering.Implementations.CriteriaComparers.BooleanComparers;
using LanmeNo.Common.Filtering.Implementations.CriteriaComparers.DoubleComparers;
using Xunit;
using static LanmeNo.Tests.BimCore.Model;

namespace LanmeNo.Tests.BimCore
{
    public class ParameterValueTests
    {
        private readonly Document _doc = new Document();

        [Fact]
        public void TypeProvider_finds_the_shared_or_plain_type_parameter_and_can_fall_back_to_the_instance()
        {
            var fi = Instance(_doc, BuiltInCategory.OST_StructuralFraming);
            var typeWidth = Param(fi.Symbol, "Width", StorageType.Double, 0.5);
            // Only the instance parameter is shared, which drives the three lookups below.
            var instanceWidth = Param(fi, "Width", StorageType.Double, 0.7, shared: System.Guid.NewGuid());

            Assert.Same(typeWidth, new ParameterByTypeParameterNameProviderAndSharedOrNot("Width", false).Provide(fi));
            // Asking for a shared type parameter finds nothing, because the type's "Width" is not
            // shared.
            Assert.Null(new ParameterByTypeParameterNameProviderAndSharedOrNot("Width", true).Provide(fi));
            // SearchByNameIfNone turns that miss into a name search, which here returns the shared
            // instance parameter.
            Assert.Same(instanceWidth, new ParameterByTypeParameterNameProviderAndSharedOrNot("Width", true).SearchByNameIfNone().Provide(fi));
        }

        [Fact]
        public void InstanceOrTypeProvider_prefers_the_instance_parameter()
        {
            var fi = Instance(_doc, BuiltInCategory.OST_StructuralFraming);
            var typeMark = Param(fi.Symbol, "CNC Config", StorageType.String, "type");
            var provider = new ParameterInstanceOrTypeByParameterNameProvider("CNC Config");

            // With no instance parameter yet, the provider returns the type's parameter.
            Assert.Same(typeMark, provider.Provide(fi));
            var instanceMark = Param(fi, "CNC Config", StorageType.String, "instance");
            // Once the instance gets its own parameter, the same provider object returns it, so
            // the lookup happens on every call.
            Assert.Same(instanceMark, provider.Provide(fi));
        }

        [Fact]
        public void StringProvider_reads_and_writes_text_and_refuses_read_only_parameters()
        {
            var e = Add(_doc, BuiltInCategory.OST_Walls);
            var p = Param(e, "CNC Part Position", StorageType.String, "P1");
            var provider = new StringByParamValueProvider(new ParameterByParameterNameProvider("CNC Part Position"));

            Assert.Equal("P1", provider.Provide(e));
            Assert.True(provider.SetValue(e, "P2"));
            Assert.Equal("P2", p.AsString());
            p.IsReadOnly = true;
            // SetValue returns false on a read-only parameter instead of writing to it.
            Assert.False(provider.SetValue(e, "P3"));
            // An element without the named parameter gives null.
            Assert.Null(provider.Provide(Add(_doc, BuiltInCategory.OST_Walls)));
        }

        [Fact]
        public void DoubleProvider_reads_internal_units_or_the_parameter_display_unit()
        {
            var e = Add(_doc, BuiltInCategory.OST_Walls);
            var p = Param(e, "Length", StorageType.Double, 1.0);
            p.UnitTypeId = UnitTypeId.Millimeters;
            var parameter = new ParameterByParameterNameProvider("Length");

            // With the flag off, the raw internal value 1.0 (feet) is returned.
            Assert.Equal(1.0, new DoubleByParamValueProvider(parameter, false).Provide(e));
            // With the flag on, the value is converted to the display unit: 1.0 ft × 304.8 = 304.8
            // mm.
            Assert.Equal(304.8, (double)new DoubleByParamValueProvider(parameter, true).Provide(e), 6);
            // Writing goes the other way: "609.6" mm is parsed and stored as 609.6 / 304.8 = 2.0
            // internal units, as the next line checks.
            Assert.True(new DoubleByParamValueProvider(parameter, true).SetValue(e, "609.6"));
            Assert.Equal(2.0, p.AsDouble(), 6);
        }

        [Fact]
        public void ValueProviderFactory_reads_element_ids_as_the_named_element()
        {
            var material = _doc.AddElement(new Element { Name = "Pine" });
            var e = Add(_doc, BuiltInCategory.OST_StructuralFraming);
            var p = Param(e, "Structural Material", StorageType.ElementId, material.Id);
            var provider = new ParameterValueProviderFactory().Construct(p);
            // Construct receives only the Parameter, so a name-based ParameterProvider is assigned
            // before reading.
            provider.ParameterProvider = new ParameterByParameterNameProvider("Structural Material");

            Assert.IsType<ElementIdAsElementByParamValueProvider>(provider);
            // The provider returns the element that the stored id points to, not the id itself.
            Assert.Same(material, provider.Provide(e));
            // Double storage selects DoubleByParamValueProvider even when no value was set.
            Assert.IsType<DoubleByParamValueProvider>(new ParameterValueProviderFactory().Construct(Param(e, "L", StorageType.Double)));
        }

        [Fact]
        public void FilterBy_for_a_parameter_offers_comparers_by_storage_type_and_reads_the_value()
        {
            var e = Add(_doc, BuiltInCategory.OST_Walls);
            var length = Param(e, "Length", StorageType.Double, 2.0);
            var yesNo = Param(e, "Is External", StorageType.Integer, 1, spec: SpecTypeId.Boolean.YesNo);

            var byLength = ElementFilterByFactory.GetParameterFilter(length, _doc);
            // For this plain, unshared parameter the filter's Guid is just the parameter name.
            Assert.Equal("Length", byLength.Guid);
            Assert.Contains(byLength.Criterias, c => c is IsDoubleEqual<Element, Parameter>);
            Assert.Equal(2.0, byLength.ValueProvider.Provide(e));
            // The first criterion accepts the comparison value 2.0 against the element's stored
            // 2.0.
            Assert.True(byLength.Criterias[0].MeetsCriteria(e, byLength.ValueProvider, 2.0));

            var byYesNo = ElementFilterByFactory.GetParameterFilter(yesNo, _doc);
            // A Yes/No spec on integer storage yields exactly two criteria: BooleanYes, then
            // BooleanNo.
            Assert.Collection(byYesNo.Criterias, c => Assert.IsType<BooleanYes<Element, Parameter>>(c), c => Assert.IsType<BooleanNo<Element, Parameter>>(c));
            // BooleanYes passes with a null comparison value, because the stored 1 counts as yes.
            Assert.True(byYesNo.Criterias[0].MeetsCriteria(e, byYesNo.ValueProvider, null));
        }

        [Fact]
        public void FilterBy_for_a_built_in_parameter_reads_it_and_not_a_same_named_one()
        {
            var e = Add(_doc, BuiltInCategory.OST_StructuralFraming);
            // An unrelated "Length" of 9.0 is added first, so a lookup by name would hit it.
            Param(e, "Length", StorageType.Double, 9.0);
            var length = Param(e, "Length", StorageType.Double, 2.0, BuiltInParameter.CURVE_ELEM_LENGTH);

            // Getting 2.0 shows the filter finds the parameter by its built-in id.
            Assert.Equal(2.0, ElementFilterByFactory.GetParameterFilter(length, _doc).ValueProvider.Provide(e));
        }
    }
}
