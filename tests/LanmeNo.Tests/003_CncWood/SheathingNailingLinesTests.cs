using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.CncWood;
using LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.NailingLines;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// J12: cGenerateSheathingNailingLines runs SheathingNailingLinesFromFamilyGenerator.Generate. Its first step
    /// finds the nailing-line family symbol (that method names WPF: its message dialog takes a Window); then it
    /// collects the frames and lets the user pick their export configurations in a WPF window
    /// (ExportConfigurationSelector.Select), which can't open on Linux. So this test runs the last step, the
    /// placing of the nailing lines on a sheathing layer's analysed nail curves, as Generate runs it (private:
    /// reached by reflection, Generate itself can't run here), and reads the placed instances back through the
    /// generator's own helpers, as NailingByNailLinesFamily reads them.
    /// Create can't run here either: its ExportConfigurationSelector saves an export configuration, which
    /// XmlSerializer rejects (002's CncExportCommonConfiguration names WPF types). So the generator is made by its
    /// own parameterless constructor with its document set,.
    /// </summary>
    public class SheathingNailingLinesTests
    {
        private static object Run(SheathingNailingLinesFromFamilyGenerator generator, string step, params object[] args) =>
            typeof(SheathingNailingLinesFromFamilyGenerator).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(generator, args);

        /// <summary>A loaded nailing-line family as its .rfa defines it: the CNC command on its type, End Nail, Index and Spacing per instance.</summary>
        private static FamilySymbol NailLineSymbol(Document doc, string name)
        {
            var family = doc.AddElement(new Family { Name = name });
            family.InstanceParameters.Add(new Parameter(new InternalDefinition("End Nail", SpecTypeId.Boolean.YesNo), StorageType.Integer));
            family.InstanceParameters.Add(new Parameter(new InternalDefinition("Index", SpecTypeId.Int.Integer), StorageType.Integer));
            family.InstanceParameters.Add(new Parameter(new InternalDefinition("Spacing", SpecTypeId.Length), StorageType.Double));
            var symbol = doc.AddElement(new FamilySymbol { Name = name, Family = family });
            symbol.AddParameter(new Parameter(new InternalDefinition("CNC Command", SpecTypeId.String.Text), StorageType.String)).Set("Nail Line");
            return symbol;
        }

        private static SheathingNailingLinesFromFamilyGenerator Generator(Document doc)
        {
            var type = typeof(SheathingNailingLinesFromFamilyGenerator);
            var generator = (SheathingNailingLinesFromFamilyGenerator)System.Activator.CreateInstance(type, nonPublic: true);
            type.GetField("_docH", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(generator, new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(doc) }));
            return generator;
        }

        [Fact]
        public void A_nailing_line_is_placed_along_each_nail_curve_with_the_layers_end_nail_tool_index_and_spacing()
        {
            var doc = new Document("Sheathed wall") { DisplayUnitSystem = DisplayUnit.METRIC };
            var symbol = NailLineSymbol(doc, "M_Nail_Line");
            // A sheathing part 8 ft long and 4 ft high, its front face the plane y = 0.
            var part = doc.AddElement(new Part());
            var front = new PlanarFace(XYZ.Zero, XYZ.BasisX, XYZ.BasisZ, new List<List<Edge>>()) { Reference = new Reference(part) };
            var partInfo = new PartAnalysisInfo(part, null, front, null);
            // The second sheathing layer from the core: tool 5, 0.4 ft interior and 0.25 ft exterior spacing there.
            var nailing = new CncNailingConfiguration
            {
                ConfigItems =
                {
                    new CncNailingConfigItem { NailingOffsetType = NailingLineOffsetType.ToolIndex, LayerValues = { 3, 5 } },
                    new CncNailingConfigItem { NailingOffsetType = NailingLineOffsetType.OutSide, LayerValues = { 0, 1 } },
                    new CncNailingConfigItem { NailingOffsetType = NailingLineOffsetType.NailingSpacingInterior, LayerValues = { 0.5, 0.4 } },
                    new CncNailingConfigItem { NailingOffsetType = NailingLineOffsetType.NailingSpacingExterior, LayerValues = { 0.3, 0.25 } },
                },
            };
            var stud = Line.CreateBound(new XYZ(2, 0, 0), new XYZ(2, 0, 4));
            var plate = Line.CreateBound(new XYZ(0, 0, 0.1), new XYZ(8, 0, 0.1));
            var layer = ParsedLayerPaneling.Create(new List<FrameLayerM>());
            layer.SheathingNailing = new NailingLinesProviderResult
            {
                AppliedCncNailingConfiguration = new CurrentCncNailingConfiguration(nailing, 2),
                AppliedConfig = new SheatingNailingConfig { SheatNailsLayout = SheatNailingLayoutType.AddEndNail },
                NailCurves = new List<NailingCurve>
                {
                    new NailingCurve(stud, NailingLineOffsetType.NailingSpacingInterior, partInfo, null),
                    new NailingCurve(plate, NailingLineOffsetType.NailingSpacingExterior, partInfo, null),
                },
            };
            var host = new ParsedHost { ParsedLayers = { layer } };

            var placed = Run(Generator(doc), "GenerateNailingLines", new List<IParsedHost> { host }, symbol);

            Assert.Equal(true, placed);
            var lines = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().ToList();
            Assert.Equal(2, lines.Count);
            Assert.All(lines, line => Assert.True(SheathingNailingLinesFromFamilyGenerator.IsNailingLineElement(line)));
            Assert.All(lines, line => Assert.Same(part, line.Host));
            var alongStud = Assert.Single(lines, line => ((LocationCurve)line.Location).Curve.GetEndPoint(0).IsAlmostEqualTo(stud.GetEndPoint(0)));
            var alongPlate = Assert.Single(lines, line => ((LocationCurve)line.Location).Curve.GetEndPoint(0).IsAlmostEqualTo(plate.GetEndPoint(0)));
            Assert.All(lines, line => Assert.True(SheathingNailingLinesFromFamilyGenerator.AddEndNail(line)));
            Assert.All(lines, line => Assert.Equal(5, SheathingNailingLinesFromFamilyGenerator.GetToolIndex(line)));
            Assert.Equal(0.4, SheathingNailingLinesFromFamilyGenerator.GetSpacing(alongStud), 9);
            Assert.Equal(0.25, SheathingNailingLinesFromFamilyGenerator.GetSpacing(alongPlate), 9);
        }

        /// <summary>
        /// The export's SheathingLayerNailer asks NailerProvider for each sheathing layer's nailing: the first layer is
        /// set to contour nailing (IsContour 1), the second not, both nailed completely to the beams.
        /// </summary>
        [Fact]
        public void A_layer_set_to_contour_nailing_is_nailed_along_its_sheets_and_the_other_to_the_beams()
        {
            var settings = new SheatingNailingConfig
            {
                SheatNailing = SheatNailingType.Complete,
                ConfigItems = { new CncNailingConfigItem { NailingOffsetType = NailingLineOffsetType.IsContour, LayerValues = { 1, 0 } } },
            };
            var nailer = new NailerProvider(new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(new Document("Sheathed wall")) }));

            Assert.IsType<NailingBySheatsContourProvider>(nailer.Provide(new NailerProviderArgs(1, settings)));
            Assert.IsType<NailingToBeamsProvider>(nailer.Provide(new NailerProviderArgs(2, settings)));
        }
    }
}
