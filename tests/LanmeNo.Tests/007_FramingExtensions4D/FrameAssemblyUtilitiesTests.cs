/*
 * Checks that FrameAssemblyUtilities.GetAllFrameElementsAsInFramingAssembly leaves out a stud
 * carrying the exclude-from-assembly parameter only when its last argument asks for filtering. It
 * uses a framed wall built by the shared ProviderModel helper.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Tests.CncWood;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    [Collection("Core saw type")]
    public class FrameAssemblyUtilitiesTests
    {
        [Fact]
        public void A_stud_marked_to_be_excluded_stays_among_the_frame_elements_when_no_filtering_is_asked()
        {
            var doc = new Document("Walls");
            var (wall, studs) = ProviderModel.FramedWall(doc);
            wall.AddParameter(new Parameter(new InternalDefinition("Top Constraint", null, BuiltInParameter.WALL_HEIGHT_TYPE), StorageType.ElementId)).Set(ElementId.InvalidElementId);
            // The second stud is marked with 1, the integer form of true for a Yes/No parameter.
            studs[1].AddParameter(new Parameter(new InternalDefinition(GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE, SpecTypeId.Boolean.YesNo), StorageType.Integer)).Set(1);

            // Only the last argument differs between the two calls: true removes the marked stud,
            // false keeps it.
            Assert.DoesNotContain(studs[1], FrameAssemblyUtilities.GetAllFrameElementsAsInFramingAssembly(new FramingHost(wall), true, true));
            Assert.Contains(studs[1], FrameAssemblyUtilities.GetAllFrameElementsAsInFramingAssembly(new FramingHost(wall), true, false));
        }
    }
}
