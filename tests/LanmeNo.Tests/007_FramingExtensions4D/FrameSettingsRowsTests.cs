/*
 * Tests the settings rows held in an ObservableCollectionEx of RuleParameterExtended, the
 * framing-type lists that DefaultSettingsUtilities fills, and the vertical-hole and nogging
 * settings. The length test runs against a document whose length unit is millimetres, so typed
 * text is read in that unit and converted to internal units. The type tests build structural
 * framing symbols with FramingType, cache them with ResetThenInitMaterialClassTypes and pass that
 * cache to the Fill methods. One test sets static GLOBAL_SETTINGS values and restores them in a
 * finally block, because other tests share them.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.CommonControls.UI.ItemsSelection;
using LanmeNo.Common.Filtering.Implementations.CriteriaComparers.DoubleComparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>
    /// The rows of the frame settings pages as the settings read them back, and the framing types
    /// the type rows offer.
    /// </summary>
    public class FrameSettingsRowsTests
    {
        /// <summary>
        /// Makes a document whose length format is millimetres, so length rows show and read their
        /// text in mm.
        /// </summary>
        private static Document MetricDocument()
        {
            var doc = new Document();
            doc.GetUnits().SetFormatOptions(SpecTypeId.Length, new FormatOptions(UnitTypeId.Millimeters));
            return doc;
        }

        /// <summary>
        /// Adds a curve-based family of the given structural material with one type in the
        /// structural framing category. The type gets a length parameter named b, set to width,
        /// which the types-filter test compares against.
        /// </summary>
        private static FamilySymbol FramingType(Document doc, string family, string name, StructuralMaterialType material, double width = 0)
        {
            var f = doc.AddElement(new Family { Name = family, StructuralMaterialType = material, FamilyPlacementType = FamilyPlacementType.CurveBased });
            var symbol = doc.AddElement(new FamilySymbol { Family = f, Name = name });
            symbol.Category = Category.GetCategory(doc, BuiltInCategory.OST_StructuralFraming);
            symbol.AddParameter(new Parameter(new InternalDefinition("b", SpecTypeId.Length, BuiltInParameter.INVALID), StorageType.Double)).Set(width);
            return symbol;
        }

        [Fact]
        public void A_length_row_shows_the_documents_unit_and_reads_back_what_the_user_typed()
        {
            var doc = MetricDocument();
            // 600 mm converted to Revit's internal length unit, feet; the row is expected to print
            // it back as 600.
            var spacing = UnitUtils.ConvertToInternalUnits(600, UnitTypeId.Millimeters);
            var rows = new ObservableCollectionEx<RuleParameterExtended>
            {
                RuleParameterExtended.CreateLength(doc, "ruleSpacing", "Spacing", spacing, "")
            };

            Assert.Equal("600", rows.GetValueStringForParameter("ruleSpacing"));
            // UpdateDoubleLength returns the row's value in internal units, and its last argument
            // is the fallback. The 9 is the number of decimal places the comparison checks.
            Assert.Equal(spacing, rows.UpdateDoubleLength("ruleSpacing", doc, 0), 9);

            // A comma decimal separator is accepted: 406,4 reads as 406.4 mm.
            rows.SetValueStringForParameter("ruleSpacing", "406,4");
            Assert.Equal(UnitUtils.ConvertToInternalUnits(406.4, UnitTypeId.Millimeters), rows.UpdateDoubleLength("ruleSpacing", doc, 0), 9);
            // A fraction is accepted too: 1 1/2 reads as 1.5 mm.
            rows.SetValueStringForParameter("ruleSpacing", "1 1/2");
            Assert.Equal(UnitUtils.ConvertToInternalUnits(1.5, UnitTypeId.Millimeters), rows.UpdateDoubleLength("ruleSpacing", doc, 0), 9);
            // Text that is not a number makes UpdateDoubleLength return the fallback, here the
            // starting spacing. An unknown row name likewise returns its fallback, 7.0.
            rows.SetValueStringForParameter("ruleSpacing", "abc");
            Assert.Equal(spacing, rows.UpdateDoubleLength("ruleSpacing", doc, spacing));
            Assert.Equal(7.0, rows.UpdateDoubleLength("missing", doc, 7.0));
        }

        [Fact]
        public void Rows_in_groups_and_columns_are_found_and_their_edits_reach_the_page()
        {
            // The boolean row sits inside a group and the enum row inside the second column of a
            // two-column group, so lookups by name must search nested rows.
            var group = new RuleParameterGroup("baysGroup", "Bays");
            group.Add(RuleParameterExtended.CreateBooleanParameter("UseAlternating", "Alternating", true));
            var columns = new RuleParametersTwoColumnsGroup("", "");
            columns.ColumnTwo.Add(RuleParameterExtended.CreateEnumParameter("PlateCut", "Cut", ConfigurationType.Steel));
            var rows = new ObservableCollectionEx<RuleParameterExtended> { group, columns };
            var edited = new List<string>();
            // The handler records the Name of each row that raises PropertyChanged.
            rows.SetPropertyChangedEventHandler((sender, e) => edited.Add(((RuleParameterExtended)sender).Name));

            // UpdateBoolean and UpdateEnum return the row's current value, not the fallbacks false
            // and Wood.
            Assert.True(rows.UpdateBoolean("UseAlternating", false));
            Assert.Equal(ConfigurationType.Steel, rows.UpdateEnum("PlateCut", ConfigurationType.Wood));
            // PlateCut reports index 1, the top-level position of the two-column group that holds
            // it.
            Assert.Equal(1, rows.GetIndexOfParameter("PlateCut"));

            // Changing the read-only state and then the value string each raise one change, in
            // that order, as the edited list checks.
            rows.SetReadOnlyForParameter("UseAlternating", true);
            rows.SetValueStringForParameter("PlateCut", "Wood");

            Assert.Equal(new[] { "UseAlternating", "PlateCut" }, edited);
            // Setting the value string to Wood changes what UpdateEnum reads back.
            Assert.Equal(ConfigurationType.Wood, rows.UpdateEnum("PlateCut", ConfigurationType.Steel));
        }

        [Fact]
        public void A_type_row_offers_the_framing_types_of_the_tools_material_sorted_with_its_type_chosen_and_a_wood_tool_no_steel()
        {
            var doc = new Document();
            // Four framing types are added: three wood types across the Stud and Beam families,
            // and one steel C-Section that the wood tool must not offer.
            FramingType(doc, "Stud", "45x145", StructuralMaterialType.Wood);
            var chosen = FramingType(doc, "Stud", "45x095", StructuralMaterialType.Wood);
            FramingType(doc, "C-Section", "C150", StructuralMaterialType.Steel);
            FramingType(doc, "Beam", "90x240", StructuralMaterialType.Wood);
            var cache = DefaultSettingsUtilities.ResetThenInitMaterialClassTypes(doc);
            // The row's ValueString holds the UniqueId of the type that should end up selected.
            var row = new RuleParameterExtended { Name = "ruleBeamType", ValueString = chosen.UniqueId, ComboBoxRevitVMDataContext = new ComboBoxRevitVM() };

            DefaultSettingsUtilities.FillBeamTypesWithFamilySymbols(doc, null, cache, StructuralMaterialType.Wood, row, new List<string>(), ConfigurationType.Wood);

            // Items are ordered by family name, then by type name, and each is shown as family :
            // type. The steel C150 is absent.
            Assert.Equal(new[] { "Beam : 90x240", "Stud : 45x095", "Stud : 45x145" },
                row.ComboBoxRevitVMDataContext.Items.Select(x => x.FamilyName + " : " + x.Name));
            Assert.Equal(chosen.UniqueId, row.ComboBoxRevitVMDataContext.SelectedItem.TypeUID);

            var materials = new RuleParameterExtended();
            // Asking for Concrete yields a material list with the single key Wood, which also
            // becomes the row's value.
            DefaultSettingsUtilities.FillMaterialClass(materials, cache, StructuralMaterialType.Concrete);
            Assert.Equal(new[] { "Wood" }, materials.KeyValues.Select(x => x.Key));
            Assert.Equal("Wood", materials.ValueString);
        }

        [Fact]
        public void An_active_types_filter_offers_only_the_types_whose_parameter_passes_its_rule()
        {
            var doc = new Document();
            FramingType(doc, "Stud", "45x145", StructuralMaterialType.Wood, 0.15);
            FramingType(doc, "Stud", "45x095", StructuralMaterialType.Wood, 0.1);
            var cache = DefaultSettingsUtilities.ResetThenInitMaterialClassTypes(doc);
            var filter = new TypesFilter();
            // The one filter rule names b, the parameter FramingType gives each type, and requires
            // it to be greater than 0.12. The 45x145 type has 0.15 and passes; 45x095 has 0.1 and
            // fails.
            filter.Filters.Add(new PersistedFilterWithBooleanOperation
            {
                FilterByGuid = "b",
                FilterCriteriaGuid = new IsDoubleGreater<Element, Parameter>().Guid,
                CriteriaApi = "0.12"
            });
            var row = new RuleParameterExtended();
            var wasActive = LanmeNo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ActivateTypesFilter;
            var wasCache = LanmeNo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.GlobalBeamsCache;
            try
            {
                LanmeNo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.GlobalBeamsCache = cache;

                // With ActivateTypesFilter off, both types are offered even though the filter is
                // passed in.
                LanmeNo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ActivateTypesFilter = false;
                DefaultSettingsUtilities.FillBeamTypes(doc, filter, cache, StructuralMaterialType.Wood, row, null, ConfigurationType.Wood);
                Assert.Equal(2, row.KeyValues.Count);

                LanmeNo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ActivateTypesFilter = true;
                DefaultSettingsUtilities.FillBeamTypes(doc, filter, cache, StructuralMaterialType.Wood, row, null, ConfigurationType.Wood);
                Assert.Equal("Stud : 45x145", Assert.Single(row.KeyValues).Value);
                // The cache remembers the filter it was last filled with.
                Assert.Same(filter, cache.LastSeenTypesFilter);
            }
            finally
            {
                LanmeNo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ActivateTypesFilter = wasActive;
                LanmeNo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.GlobalBeamsCache = wasCache;
            }
        }

        [Fact]
        public void Details_of_a_wood_tool_drop_the_steel_only_face_locations_and_their_cut_flags_follow()
        {
            var settings = new VerticalHolesInfo
            {
                TopInsertLocation = InsertLocation.OpenFace,
                BottomInsertLocation = InsertLocation.TopAndRearEdge,
                SillInsertLocation = InsertLocation.ClosedFace,
                OffsetFrom = OffsetFromType.FromClosedFace,
            };

            // After FixOpenClosed runs on both settings, the open-face and closed-face locations
            // become None and the offset moves to FromCenter, while TopAndRearEdge stays.
            // UpdateOnOffByNone then turns CutTop off and keeps CutBottom on, following which
            // locations are None.
            InsertLocationUtils.FixOpenClosed(settings, StudType.DetailsOnHorizontal);
            OffsetFromTypeUtils.FixOpenClosed(settings);
            settings.UpdateOnOffByNone();

            Assert.Equal(InsertLocation.None, settings.TopInsertLocation);
            Assert.Equal(InsertLocation.TopAndRearEdge, settings.BottomInsertLocation);
            Assert.Equal(InsertLocation.None, settings.SillInsertLocation);
            Assert.Equal(OffsetFromType.FromCenter, settings.OffsetFrom);
            Assert.False(settings.CutTop);
            Assert.True(settings.CutBottom);
            // IsAnythingToCut reports the bottom cut. Once UseAddDetailsCommand is set, it returns
            // true only when its argument is true.
            Assert.True(settings.IsAnythingToCut(false));
            settings.UseAddDetailsCommand = true;
            Assert.False(settings.IsAnythingToCut(false));
            Assert.True(settings.IsAnythingToCut(true));
        }

        [Fact]
        public void A_second_nogging_group_started_from_the_first_keeps_its_own_limits_and_diagonal_placement()
        {
            // The second nogging group is changed and the first is checked afterward, so the two
            // must not share their Limits or DiagonalSettings objects. The value 10 is the first
            // group's AllowedLengthTo on a fresh DefaultFrameInfo.
            var config = new DefaultFrameInfo();
            var first = config.DefaultNoggingInfo;
            var second = config.DefaultNoggingInfo2;

            second.Limits.AllowedLengthTo = 3;
            second.DiagonalSettings.PlacementType = DiagonalNoggingPlacementType.OnlySloped;

            Assert.Equal(10, first.Limits.AllowedLengthTo);
            Assert.NotEqual(DiagonalNoggingPlacementType.OnlySloped, first.DiagonalSettings.PlacementType);
        }
    }
}
