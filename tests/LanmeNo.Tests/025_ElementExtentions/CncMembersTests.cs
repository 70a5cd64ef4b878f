/*
 * Checks CNC framing members. Each test adds plates and studs to its own document as family
 * instances, wraps them as CNC elements, and checks how connections between two members are found
 * and named, which machine commands each connection type gives, how commands reach the Comments
 * parameter or a file, and how repeated commands are dropped. The comments test runs the whole
 * chain in order: it finds the plate's intersecting members and adds them as its connections,
 * collects the commands, then exports. The export needs a DocumentContainer and a command-info
 * lookup set on the collection. The failure tests expect the exception to reach the caller.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses.Connections;
using LanmeNo.ElementUtils.StorageClasses;
using Xunit;

namespace LanmeNo.Tests.ElementExtentions
{
    /// <summary>
    /// A bottom plate along X from 0 to 10 ft, its open side facing up, and a stud standing on it
    /// at x = 5 ft.
    /// </summary>
    public class CncMembersTests
    {
        /// <summary>
        /// Passes nulls and an identity command function to the base constructor; each test then
        /// sets only the properties it needs through an initializer.
        /// </summary>
        private class FrameCollection : CNCElementCollection
        {
            public FrameCollection() : base(null, null, null, command => command, false) { }
        }

        /// <summary>
        /// xUnit builds a new test class instance for each test, so each test starts with an empty
        /// document.
        /// </summary>
        private readonly Document _doc = new Document("Frame");

        private CNCElement Member(XYZ start, XYZ end, CNCElementType type, XYZ facing)
        {
            // The Comments parameter is bound to ALL_MODEL_INSTANCE_COMMENTS, the one the comments
            // export writes into and the test reads back.
            var instance = _doc.AddElement(new FamilyInstance { Location = new LocationCurve(Line.CreateBound(start, end)), FacingOrientation = facing });
            instance.AddParameter(new Parameter(new InternalDefinition("Comments", SpecTypeId.String.Text, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS), StorageType.String));
            return new CNCElement(instance, Line.CreateBound(start, end), type);
        }

        private CNCElement Plate(XYZ facing) => Member(XYZ.Zero, new XYZ(10, 0, 0), CNCElementType.plate, facing);

        /// <summary>
        /// Studs stand upright at x = 5, the plate's midpoint, between the given heights, always
        /// facing +Y.
        /// </summary>
        private CNCElement Stud(double bottom, double top) => Member(new XYZ(5, 0, bottom), new XYZ(5, 0, top), CNCElementType.stud, XYZ.BasisY);

        [Fact]
        public void Commands_worked_out_for_a_plate_are_written_into_its_comments()
        {
            var plate = Plate(XYZ.BasisZ);
            var stud = Stud(0, 8);
            plate.ConnectedElements.AddRange(CncElementUtils.GetIntersectingMembers(plate, new List<CNCElement> { plate, stud }, CncType.Howick, XYZ.BasisZ));
            // Only Dimple and Straight_Cut have codes; TryGetValue gives an empty code for any
            // other command.
            var codes = new Dictionary<CncCommand, string> { [CncCommand.Dimple] = "DIMPLE", [CncCommand.Straight_Cut] = "CUT" };
            var frame = new FrameCollection
            {
                DocHolder = new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(_doc) }),
                CncExportDestination = TypeOfCncExport.CommentsParameter,
                GetCncCommandInfo = command => new CncCommandInfo(command, codes.TryGetValue(command, out var code) ? code : "", 0, 0, 0)
            };

            frame.CollectTrussFramingElementCommands(new List<CNCElement> { plate });
            string path = "";
            frame.ExportData(new List<CNCElement> { plate }, ref path, "Frame", CncType.Howick);

            // Distances are written in millimetres as five digits: the stud at 5 ft gives 5 ×
            // 304.8 = 1524, and the cut at the plate's 10 ft end gives 3048. Each entry ends with
            // a semicolon.
            Assert.Equal("01524 DIMPLE;03048 CUT;", plate.InstanceElement.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS).AsString());
            Assert.Equal(new[] { "01524 DIMPLE", "03048 CUT" }, plate.Commands);
            // The document is no longer modifiable afterwards, so whatever transaction the export
            // opened has been closed.
            Assert.False(_doc.IsModifiable);
        }

        [Fact]
        public void A_members_file_that_cannot_be_written_fails_the_export()
        {
            var frame = new FrameCollection { CncExportDestination = TypeOfCncExport.File };
            // The path names a directory that now exists, so the members file can't be written
            // there, and the access error is expected to leave ExportData.
            string path = System.IO.Directory.CreateTempSubdirectory("cnc").FullName;

            Assert.Throws<System.UnauthorizedAccessException>(() => frame.ExportData(new List<CNCElement> { Plate(XYZ.BasisZ) }, ref path, "Frame"));
        }

        [Theory]
        [InlineData(0, 8, 1, CncConnectionType.SBE_PML)]
        [InlineData(0, 8, -1, CncConnectionType.SBE_PMN)]
        [InlineData(-8, 0, -1, CncConnectionType.STE_PML)]
        public void A_stud_meeting_a_plate_is_named_by_its_end_and_the_plate_side(double bottom, double top, int facingZ, CncConnectionType expected)
        {
            // A stud from 0 to 8 meets the plate with its bottom end, and one from -8 to 0 meets
            // it with its top end. facingZ turns the plate's open side up or down, which changes
            // the connection type.
            var plate = Plate(new XYZ(0, 0, facingZ));
            var stud = Stud(bottom, top);

            var found = CncElementUtils.GetIntersectingMembers(stud, new List<CNCElement> { plate, stud }, CncType.Howick, XYZ.BasisZ);

            var connection = Assert.Single(found);
            Assert.Same(plate.InstanceElement, connection.InstanceElement);
            Assert.Equal(expected, connection.TypeOfConnection);
            // The stud, passed first, meets with its end, while the plate is met at its middle, x
            // = 5.
            Assert.True(new XYZ(5, 0, 0).IsAlmostEqualTo(connection.PointOfInstance));
            Assert.True(connection.HostMemberConnectsWithEndPoint);
            Assert.False(connection.ThisIntersectingMemberConnectsWithEndPoint);
        }

        [Fact]
        public void A_member_that_cannot_be_made_fails_the_member_list_instead_of_cutting_it_short()
        {
            // A thin curved member set off its face: its arc can't be moved like a line.
            var curved = _doc.AddElement(new FamilyInstance { Location = new LocationCurve(Arc.Create(XYZ.Zero, new XYZ(10, 0, 0), new XYZ(5, 2, 0))), FacingOrientation = XYZ.BasisY });
            curved.AddParameter(new Parameter(new InternalDefinition("Face Offset", SpecTypeId.Length), StorageType.Double)).Set(0.1);
            // The failing member sits between two good studs, and the whole call is expected to
            // throw rather than return a list without it.
            var members = new List<FamilyInstance> { Stud(0, 8).InstanceElement, curved, Stud(0, 8).InstanceElement };

            Assert.Throws<System.NullReferenceException>(() => CncElementUtils.ExtractLocationCurvesForTrussMembers(members, CNCElementType.stud));
        }

        /// <summary>
        /// Command lists depend on the connection type and on whether they are asked for the stud.
        /// The same SBE_PEL connection gives Swage for the stud and Lip_Cut otherwise, and INVALID
        /// gives no commands.
        /// </summary>
        [Theory]
        [InlineData(CncConnectionType.SBE_PEL, true, new[] { CncCommand.Dimple, CncCommand.Swage, CncCommand.End_Truss })]
        [InlineData(CncConnectionType.SBE_PEL, false, new[] { CncCommand.Dimple, CncCommand.Lip_Cut, CncCommand.End_Truss })]
        [InlineData(CncConnectionType.SBE_PML, false, new[] { CncCommand.Dimple, CncCommand.Lip_Cut })]
        [InlineData(CncConnectionType.STE_PEN, false, new[] { CncCommand.Dimple, CncCommand.Notch })]
        [InlineData(CncConnectionType.SM_SML, true, new[] { CncCommand.Dimple, CncCommand.Swage })]
        [InlineData(CncConnectionType.EESS, true, new[] { CncCommand.Dimple })]
        [InlineData(CncConnectionType.INVALID, true, new CncCommand[0])]
        public void A_connection_gives_the_stud_and_the_plate_their_commands(CncConnectionType connection, bool isStud, CncCommand[] expected)
        {
            var commands = CncConnectionTypeUtils.GetCncCommandsFromConnection(connection, isStud, null, null, XYZ.BasisX, XYZ.BasisZ, false);

            Assert.Equal(expected, commands);
        }

        [Fact]
        public void Commands_at_distances_equal_within_tolerance_are_kept_once()
        {
            var commands = new List<System.Tuple<double, string>>
            {
                System.Tuple.Create(1.0, "DIMPLE"),
                System.Tuple.Create(1.00001, "DIMPLE"),
                System.Tuple.Create(1.0, "SWAGE")
            };

            // The DIMPLE entries at 1.0 and 1.00001 fall within the comparer's tolerance and count
            // once. SWAGE at 1.0 differs by its text, which leaves 2.
            Assert.Equal(2, commands.Distinct(new TupleDoubleStringComparer()).Count());
        }

        [Fact]
        public void Connection_groups_overlap()
        {
            // A connection type can belong to several groups at once, as SM_SML does.
            // HowickMetrollLog counts as Howick but not as HowickNoLog.
            Assert.True(CncConnectionType.SM_SML.IsStudWithStudConnection());
            Assert.True(CncConnectionType.SM_SML.IsMiddleToMiddleConnection());
            Assert.True(CncConnectionType.SM_SEEL.IsPlateEndToMiddleConnection());
            Assert.True(CncConnectionType.EEPP.IsEndToEndConnection());
            Assert.False(CncConnectionType.SBE_PML.IsPlateEndPointParticipatingInConnection());
            Assert.True(CncType.HowickMetrollLog.IsHowick());
            Assert.False(CncType.HowickMetrollLog.IsHowickNoLog());
        }
    }
}
