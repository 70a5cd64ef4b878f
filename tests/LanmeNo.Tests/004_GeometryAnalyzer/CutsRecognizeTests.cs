using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using Xunit;

namespace LanmeNo.Tests.GeometryAnalyzer
{
    /// <summary>
    /// A beam 10 ft long, 0.5 ft wide and 1 ft high along X, its side profile (in the XZ plane)
    /// extruded across its width, so that whatever the profile cuts away goes through the width. The
    /// cut handed to the predicates is made as the cut collectors make it: the faces on no bounding
    /// plane, placed on the side they resolve to, with that side's largest face as main face.
    /// </summary>
    public class CutsRecognizeTests
    {
        private static CutInfo CutOf(params List<Curve>[] loops)
        {
            Solid solid = GeometryCreationUtilities.CreateExtrusionGeometry(loops.Select(CurveLoop.Create).ToList(), XYZ.BasisY, 0.5);
            IParsedBeam parsed = TestBeams.Parse(solid);

            var cut = new CutInfo { HostSolidData = parsed };
            cut.CutFaces = TestBeams.CutFaces(parsed);
            cut.Position = CutInfo.GetCutPosition(cut);
            cut.MainFace = parsed.BF.GetFacesByPosition(cut.Position)?.OrderBy(x => x.F.Area).LastOrDefault();
            return cut;
        }

        /// <summary>The side profile through the points, closed back to the first.</summary>
        private static List<Curve> Profile(params double[] xz)
        {
            var points = Enumerable.Range(0, xz.Length / 2).Select(i => new XYZ(xz[2 * i], -0.25, xz[2 * i + 1])).ToList();
            return points.Select((p, i) => (Curve)Line.CreateBound(p, points[(i + 1) % points.Count])).ToList();
        }

        private static readonly List<Curve> Box = Profile(0, -0.5, 10, -0.5, 10, 0.5, 0, 0.5);

        private static bool Is(Func<IParsedElement, CutInfo, bool> predicate, CutInfo cut) => predicate(cut.HostSolidData, cut);

        [Fact]
        public void A_round_hole_is_told_from_a_rectangular_one()
        {
            var circle = new List<Curve>
            {
                Arc.Create(new XYZ(5, -0.25, 0), 0.2, 0, Math.PI, XYZ.BasisX, XYZ.BasisZ),
                Arc.Create(new XYZ(5, -0.25, 0), 0.2, Math.PI, 2 * Math.PI, XYZ.BasisX, XYZ.BasisZ),
            };
            var round = CutOf(Box, circle);
            var rectangular = CutOf(Box, Profile(4.8, -0.2, 5.2, -0.2, 5.2, 0.2, 4.8, 0.2));

            Assert.True(Is(CutsRecognizeUtils.IsPosibleRoundOpening, round));
            Assert.False(Is(CutsRecognizeUtils.IsPosibleRectangularOpening, round));
            Assert.True(Is(CutsRecognizeUtils.IsPosibleRectangularOpening, rectangular));
            Assert.False(Is(CutsRecognizeUtils.IsPosibleRoundOpening, rectangular));
            Assert.False(Is(CutsRecognizeUtils.IsPosibleMortise, rectangular));
        }

        [Fact]
        public void A_v_notch_through_the_top_is_a_bird_mouth_and_no_end_cut()
        {
            var notch = CutOf(Profile(0, -0.5, 10, -0.5, 10, 0.5, 5.5, 0.5, 5, 0, 4.5, 0.5, 0, 0.5));

            Assert.Equal(2, notch.CutFaces.Count);
            Assert.True(Is(CutsRecognizeUtils.IsPosibleLapOrBirdCutTypeByFaces, notch));
            Assert.False(Is(CutsRecognizeUtils.IsPossibleVEndCut, notch));
            Assert.False(Is(CutsRecognizeUtils.IsPosibleCutoutOnEndWup, notch));
            Assert.False(Is(CutsRecognizeUtils.IsPosibleRoundOpening, notch));
        }

        [Fact]
        public void A_v_into_the_end_is_a_v_end_cut_and_a_square_step_on_the_end_a_cutout()
        {
            var vEnd = CutOf(Profile(0, -0.5, 10, -0.5, 9.5, 0, 10, 0.5, 0, 0.5));
            var step = CutOf(Profile(0, -0.5, 10, -0.5, 10, 0, 9, 0, 9, 0.5, 0, 0.5));

            Assert.True(Is(CutsRecognizeUtils.IsPossibleVEndCut, vEnd));
            Assert.False(Is(CutsRecognizeUtils.IsPosibleCutoutOnEndWup, vEnd));
            Assert.True(Is(CutsRecognizeUtils.IsPosibleCutoutOnEndWup, step));
            Assert.False(Is(CutsRecognizeUtils.IsPossibleVEndCut, step));
        }
    }
}
