using Autodesk.Revit.DB;
using LanmeNo.Global;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class VirtualGridTypeTests
    {
        private static FamilySymbol GridSymbol(Document doc, string name, string value)
        {
            var fs = doc.AddElement(new FamilySymbol { Name = "Grid", Category = Category.GetCategory(doc, BuiltInCategory.OST_GenericModel) });
            fs.AddParameter(new Parameter(new InternalDefinition(name, SpecTypeId.String.Text), StorageType.String)).Set(value);
            return fs;
        }

        [Fact]
        public void Grid_type_follows_the_classification_parameter_then_the_old_sprinkler_marker_else_return()
        {
            var doc = new Document("Project");
            Assert.Equal(VirtualGridType.Supply, VirtualGridTypeUtilities.GetGridType(
                GridSymbol(doc, GlobalParametersVG.VirtualGridClassificationTypeParameter, GlobalParametersVG.VirtualGridSubComponentParameterValueSupply)));
            Assert.Equal(VirtualGridType.Sprinkler, VirtualGridTypeUtilities.GetGridType(
                GridSymbol(doc, GlobalParametersVG.VirtualGridSubComponentParameter, GlobalParametersVG.VirtualGridSubComponentParameterValueSprinkler)));
            Assert.Equal(VirtualGridType.Return, VirtualGridTypeUtilities.GetGridType(
                GridSymbol(doc, GlobalParametersVG.VirtualGridClassificationTypeParameter, "Other")));
            Assert.Equal(VirtualGridType.Return, VirtualGridTypeUtilities.GetGridType(null));
        }
    }
}
