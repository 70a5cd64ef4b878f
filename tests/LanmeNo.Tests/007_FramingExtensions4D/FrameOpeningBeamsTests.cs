/*
 * Builds a TotalFrame whose first FrameOpening has no header frame and whose second has one
 * holding a single plate beam. It then checks that GetBeams for StudType.HeaderFrameBottom still
 * returns that plate.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using LanmeNo.Tests.CncWood;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>The header frame beams of a frame's openings, where the first opening has no header frame.</summary>
    [Collection("Core saw type")]
    public class FrameOpeningBeamsTests
    {
        [Fact]
        public void HeaderFrameBeamsOfLaterOpeningAreFoundAfterOpeningWithoutHeaderFrame()
        {
            var doc = ExportModel.Project();
            var timber = ExportModel.Timber(doc, "45x145");
            // The plate runs 4 units along X at height 6, from (3,0,6) to (7,0,6), with the stud
            // width and depth from ExportModel.
            var plate = ExportModel.Member(doc, timber, new XYZ(3, 0, 6), new XYZ(7, 0, 6), XYZ.BasisY, ExportModel.StudWidth, ExportModel.StudDepth);
            // The segment is made from the plate's own location curve, and the beam is registered
            // on that segment's profile curve beam manager. That manager is where GetBeams is
            // expected to find it.
            var segment = new BottomProfileSegment((plate.Location as LocationCurve).Curve, 0);
            segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(plate));
            var headerFrame = new OpeningHeaderFrame();
            headerFrame.Segments.Segments = new List<BottomProfileSegment> { segment };
            var frame = new TotalFrame
            {
                FrameOpenings = new List<FrameOpening> { new FrameOpening(), new FrameOpening { HeaderFrame = headerFrame } }
            };

            var beams = frame.GetBeams(doc, new List<StudType> { StudType.HeaderFrameBottom });

            // Beams are matched by UniqueId, not by reference.
            Assert.Contains(beams, b => b.UniqueId == plate.UniqueId);
        }
    }
}
