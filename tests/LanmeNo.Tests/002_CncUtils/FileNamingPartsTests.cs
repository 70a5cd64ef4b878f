/*
 * Builds a document with two walls, each carrying a text Zone and an integer Course, and a project
 * info carrying a text Project Number. It then reads what FileNamingPartsFiller offers for the
 * active document. FindSplitByParameter looks up a split option by its Uid.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.CncUtils.BuisnessLogic.Providers;
using LanmeNo.ElementExtentions;
using Xunit;
using static LanmeNo.Tests.BimCore.Model;

namespace LanmeNo.Tests.CncUtils
{
    /// <summary>
    /// The text parameters offered for naming export files (walls' and the project's, each name
    /// once, by source and name) and for splitting the export into files (walls' only, after None).
    /// </summary>
    public class FileNamingPartsTests
    {
        [Fact]
        public void Naming_offers_wall_and_project_texts_and_splitting_offers_none_then_wall_texts()
        {
            var doc = new Document("Project");
            foreach (var zone in new[] { "Z1", "Z2" })
            {
                var wall = doc.AddElement(new Wall { Category = Category.GetCategory(doc, BuiltInCategory.OST_Walls) });
                // Zone is on both walls yet is offered only once. Course is an integer, so it is
                // offered in neither list.
                Param(wall, "Zone", StorageType.String, zone);
                Param(wall, "Course", StorageType.Integer, 2);
            }
            var project = doc.AddElement(new ProjectInfo());
            project.Category = Category.GetCategory(doc, BuiltInCategory.OST_ProjectInformation);
            Param(project, "Project Number", StorageType.String, "P-7");

            var filler = new FileNamingPartsFiller(new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(doc) }));

            // Project Number comes ahead of Zone in the naming list.
            Assert.Equal(new[] { "Project Number", "Zone" }, filler.FileNamingParams.Select(p => p.Name));
            Assert.Equal(new[] { "None", "Zone" }, filler.SplitToFilesParams.Select(p => p.Name));
            Assert.Equal("Zone", filler.FindSplitByParameter(filler.SplitToFilesParams[1].Uid).Name);
            // An unknown Uid resolves to the None option rather than to nothing.
            Assert.Equal("None", filler.FindSplitByParameter("unknown").Name);
        }
    }
}
