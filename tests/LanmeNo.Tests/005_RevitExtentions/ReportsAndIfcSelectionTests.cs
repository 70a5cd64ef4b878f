/*
 * Checks two unrelated pieces. IfcFilter is a selection filter built from a list of built-in
 * categories. The gravity point error log is a static logger whose entries are read back through
 * GravityPointErrorLogerVM, with separate counts of created assemblies and warnings.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using LanmeNo.Revit.Extentions.GravityPoint;
using LanmeNo.Revit.Extentions.IFC;
using Tallenex.Revit.Extensions.Forms.GravityPointErrorReport;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class ReportsAndIfcSelectionTests
    {
        [Fact]
        public void Ifc_selection_takes_elements_of_the_allowed_categories_but_not_types_nor_native_mep_curves()
        {
            var doc = new Document("Ifc");
            var imported = doc.AddElement(new FamilyInstance { Category = Category.GetCategory(doc, BuiltInCategory.OST_PipeCurves) });
            var pipe = doc.AddElement(new Pipe { Category = Category.GetCategory(doc, BuiltInCategory.OST_PipeCurves) });
            var type = doc.AddElement(new PipeType { Category = Category.GetCategory(doc, BuiltInCategory.OST_PipeCurves) });
            var wall = doc.AddElement(new Wall { Category = Category.GetCategory(doc, BuiltInCategory.OST_Walls) });
            var filter = new IfcFilter(new[] { BuiltInCategory.OST_PipeCurves });

            // A family instance carrying the pipe category is allowed. A native Pipe and a
            // PipeType of the same category are refused, and so is a wall outside the list.
            Assert.True(filter.AllowElement(imported));
            Assert.False(filter.AllowElement(pipe));
            Assert.False(filter.AllowElement(type));
            Assert.False(filter.AllowElement(wall));
        }

        [Fact]
        public void The_gravity_point_report_counts_created_assemblies_apart_and_warnings_once_per_element()
        {
            var doc = new Document("Assemblies");
            var assembly = doc.AddElement(new FamilyInstance());
            var beam = doc.AddElement(new FamilyInstance());
            // Init and then InitCurrent with the assembly are called before any Log call. Only the
            // last Log call below passes its own element, beam.
            GravityPointErrorLoger.Init();
            GravityPointErrorLoger.InitCurrent(assembly);

            GravityPointErrorLoger.Log(ReportItemType.AssemblyCreated);
            GravityPointErrorLoger.Log(ReportItemType.MainElementHasNoMaterial, "first");
            GravityPointErrorLoger.Log(ReportItemType.SheetNumberWasNotUnique, "second");
            GravityPointErrorLoger.Log(ReportItemType.CalculateAssemblyWeightFailed,
                Tuple.Create(beam.Id, (Element)beam, GravityPointManager.GravityPointMissinCommponent.UnitWeight,
                    new GravityPointManager.GravityPointErroLogItemTextData { MaterialName = "Oak" }), beam);
            var report = new GravityPointErrorLogerVM();

            // The AssemblyCreated entry is counted apart and not listed, leaving three listed
            // items. WarningCount is 2, which matches counting the assembly's two entries once and
            // the beam's entry once.
            Assert.Equal(1, report.CreatedUpdatedCount);
            Assert.Equal(3, report.LogItems.Count);
            Assert.Equal(2, report.WarningCount);
            // Items keep log order. Index 1 is the SheetNumberWasNotUnique entry, ending with its
            // text, and index 2 is the weight failure, whose message includes the material name.
            Assert.EndsWith("second", report.LogItems[1].Message);
            Assert.Contains("Oak", report.LogItems[2].Message);
        }
    }
}
