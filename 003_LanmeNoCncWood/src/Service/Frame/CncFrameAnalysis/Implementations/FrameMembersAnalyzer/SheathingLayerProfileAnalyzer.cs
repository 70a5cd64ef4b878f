/*
 * Derives one machining profile for a sheathing layer from the solids of its sheets. Analyse
 * gathers the visible solids of every sheet, joins them, and asks ProfileByVectorsAnalyzer for
 * candidate profiles aligned to the frame's position vectors; a single candidate is returned as
 * is. Otherwise CombineProfiles merges all candidates: it builds bounding planes over their
 * curves, sorts curves onto the left, top, right and bottom sides in one walking rotation, and
 * splices open inner loops that touch a side into that side's chain. Option.None means the layer
 * had no usable solids or the join failed.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CollectionExtensions;
using LanmeNo.CollectionExtensions.OptionalObjects;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.Utils;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer
{
    /// <summary>
    /// Instances come only from Create, and the only state is the document container, which Analyse
    /// never changes.
    /// </summary>
    public class SheathingLayerProfileAnalyzer
    {
        /// <summary>
        /// Supplies ShortCurveTolerance for the plane tests and Doc for profile extraction.
        /// </summary>
        private DocumentContainer _docH;
        private SheathingLayerProfileAnalyzer(DocumentContainer docH)
        {
            _docH = docH;
        }
        public static SheathingLayerProfileAnalyzer Create(DocumentContainer docH)
        {
            return new SheathingLayerProfileAnalyzer(docH);
        }
        public Option<SheathingProfileAnalysisResult> Analyse(IParsedHost parsedFrame, ParsedLayerPaneling parsedLayer)
        {
            List<Solid> sheatSolids = new List<Solid>();
            foreach (IParsedSheat sheat in parsedLayer.Sheets)
            {
                // A sheet without visible non-empty solids is skipped instead of failing the whole
                // layer.
                List<Solid> visibleNotEmptySolids = SolidUtilities.GetVisibleNotEmptySolids(sheat.E, Transform.Identity);

                if (visibleNotEmptySolids.IsNotEmpty())
                {
                    sheatSolids.AddRange(visibleNotEmptySolids);
                }
            }
            if (sheatSolids.IsEmpty())
            {
                return Option.None<SheathingProfileAnalysisResult>();
            }
            sheatSolids = sheatSolids.OrderByDescending(solid => solid.Volume).ToList();
            Solid joinedSolids = sheatSolids.Join();
            // A failed join yields None instead of an exception.
            if (joinedSolids == null)
            {
                return Option.None<SheathingProfileAnalysisResult>();
            }
            // Position vectors are taken relative to the normal of the layer's external plane;
            // their Top, Right, Bottom and Left directions drive the side sorting in
            // CombineProfiles.
            PositionVectors pv = ((FrameVectorBase)parsedFrame.Frame.GetFrameVectors()).GetPV(parsedLayer.ExternalFromCoreP.Normal);
            List<ProfileByVectors> posibleProfiles = ProfileByVectorsAnalyzer.GetPosibleProfilesFromSolid(joinedSolids, parsedLayer.ExternalFromCoreP, pv, _docH.ShortCurveTolerance, true, _docH.Doc);
            // Only exactly one candidate is returned directly; zero or several candidates both go
            // on to CombineProfiles.
            if (posibleProfiles.IsNotEmpty() && posibleProfiles.Count == 1)
            {
                return Option.Some(SheathingProfileAnalysisResult.Create(
                    posibleProfiles[0]));
            }
            return CombineProfiles(parsedLayer, pv, joinedSolids, posibleProfiles);
        }
        private Option<SheathingProfileAnalysisResult> CombineProfiles(ParsedLayerPaneling parsedLayer, PositionVectors pv, 
            Solid joinedSolid, List<ProfileByVectors> possibleProfiles)
        {
            // The planes enclose the curves of every candidate, so they describe the outline of
            // the whole layer, not of one sheet.
            BoundingPlanes bp = BoundingPlanesUtils.CreateBoundingPlanes(possibleProfiles.SelectMany(profileCurves => profileCurves.AllProfileCurves).ToList(), pv);
            ProfileByVectors mainProfile = new ProfileByVectors()
            {
                PV = pv,
                BP = bp,
                RoundLoops = possibleProfiles.SelectMany(round => round.RoundLoops).ToList(),
                OtherClosedLoops = possibleProfiles.SelectMany(otherClosed => otherClosed.OtherClosedLoops).ToList(),
            };
            // Candidates whose contour lies inside the side planes become closed loops of the
            // merged profile.
            List<ProfileByVectors> otherThenSidePlanes = possibleProfiles.FindAll((ProfileByVectors subProfile) => bp.AreCurvesInsideSidePlanes(subProfile.ContourLoop))?.ToList();
            if (otherThenSidePlanes.IsNotEmpty())
            {
                mainProfile.OtherClosedLoops.AddRange(otherThenSidePlanes.Select(insideProfile => insideProfile.ContourLoop));
            }

            mainProfile.InnerContourCurves = possibleProfiles.SelectMany(otherClosed => otherClosed.InnerContourCurves).ToList();

            List<Curve> leftCurves = possibleProfiles.SelectMany(
                    curves => curves.AllProfileCurves.FindAll(c => bp.Left.IsOnPlane(c, _docH.ShortCurveTolerance)))
                .ToList();
            // Open inner chains are taken out of the merged profile here, so that the side steps
            // below can splice them into the outer contour.
            List<List<Curve>> notClosedInnerLoops = mainProfile.InnerContourCurves
                .FindAll(loop => !loop.IsClosedLoop()).ToList();
            if (notClosedInnerLoops.IsNotEmpty())
            {
                mainProfile.InnerContourCurves.RemoveAll(loop => !loop.IsClosedLoop());
            }
            // Each side is oriented and ordered in one rotation (left goes toward Top, top toward
            // Right, right toward Bottom, bottom toward Left), so each chain runs on in the order
            // the outline is walked.
            if (leftCurves.IsNotEmpty())
            {
                leftCurves = leftCurves.Select(c => c.MakeCurveGoDirection(pv.Top)).ToList();
                leftCurves = leftCurves.OrderCurvesByDirection(pv.Top);
                leftCurves = IncludeContourCutoutLinesFromInnerLoops(leftCurves, ref notClosedInnerLoops);
            }

            List<Curve> topCurves = possibleProfiles.SelectMany(
                    curves => curves.AllProfileCurves.FindAll(c => bp.Top.IsOnPlane(c, _docH.ShortCurveTolerance)))
                .ToList();
            if (topCurves.IsNotEmpty())
            {
                topCurves = topCurves.Select(c => c.MakeCurveGoDirection(pv.Right)).ToList();
                topCurves = topCurves.OrderCurvesByDirection(pv.Right);
                topCurves = IncludeContourCutoutLinesFromInnerLoops(topCurves, ref notClosedInnerLoops);
            }

            List<Curve> rightCurves = possibleProfiles.SelectMany(
                    curves => curves.AllProfileCurves.FindAll(c =>
                        bp.Right.IsOnPlane(c, _docH.ShortCurveTolerance)))
                .ToList();
            if (rightCurves.IsNotEmpty())
            {
                rightCurves = rightCurves.Select(c => c.MakeCurveGoDirection(pv.Bottom)).ToList();
                rightCurves = rightCurves.OrderCurvesByDirection(pv.Bottom);
                rightCurves = IncludeContourCutoutLinesFromInnerLoops(rightCurves, ref notClosedInnerLoops);
            }

            List<Curve> bottomCurves = possibleProfiles.SelectMany(
                    curves => curves.AllProfileCurves.FindAll(c => bp.Bottom.IsOnPlane(c, _docH.ShortCurveTolerance)))
                .ToList();
            if (bottomCurves.IsNotEmpty())
            {
                bottomCurves = bottomCurves.Select(c => c.MakeCurveGoDirection(pv.Left)).ToList();
                bottomCurves = bottomCurves.OrderCurvesByDirection(pv.Left);
                bottomCurves = IncludeContourCutoutLinesFromInnerLoops(bottomCurves, ref notClosedInnerLoops);
            }

            // Leftover open chains go back as inner contour curves. Spliced ones go back as well,
            // because their slots now hold the ordered copy, which is still open.
            if (notClosedInnerLoops.IsNotEmpty())
            {
                mainProfile.InnerContourCurves.AddRange(notClosedInnerLoops);
            }
            // The constructor takes the sides in the order bottom, left, right, top.
            mainProfile.Profile = new ProfileCurveModel(bottomCurves, leftCurves, rightCurves, topCurves);
            return Option.Some(SheathingProfileAnalysisResult.Create(mainProfile));
        }
        /// <summary>
        /// Внутор есть задвоение линий, т.к. короба с одной оков записаны, а закрыты внешние и внетренние контура. 
        /// Метод возвращает список кривых внутренего контура для добавления в сторонние кривые
        /// </summary>
        private List<Curve> IncludeContourCutoutLinesFromInnerLoops(List<Curve> sideCurves,
            ref List<List<Curve>> notClosedInnerLoops)
        {
            // With no open loops the side list is returned untouched.
            if (notClosedInnerLoops.IsEmpty())
            {
                return sideCurves;
            }

            // Any exception ends the pass quietly. Splices made before it stay in sideCurves,
            // which is changed in place and also returned. For example, a loop with no side curve
            // ending on it makes FindIndex return -1, and the indexer then throws.
            try
            {
                // These points are gathered once, so points of loops spliced in earlier are not
                // matched against later loops.
                List<XYZ> sideCurvesPoints = sideCurves.SelectMany(x => x.EndPoints()).ToList().GetDistinctPoints()
                    .ToList();
                for (int i = 0; i < notClosedInnerLoops.Count; i++)
                {
                    List<Curve> loop = notClosedInnerLoops[i];
                    // Loops that are closed by now are skipped.
                    if (loop.IsClosedLoop())
                        continue;
                    List<XYZ> loopPoints = loop.SelectMany(x => x.EndPoints()).ToList().GetDistinctPoints().ToList();
                    List<XYZ> equalPoints = sideCurvesPoints.FindAll((XYZ sidePoint) => loopPoints.Any(loopPoint => sidePoint.ArePointsEqual(loopPoint)));
                    // Only a cutout that starts and ends on this side, meeting it at exactly two
                    // distinct points, is spliced.
                    if (equalPoints.IsEmpty() || equalPoints.Count != 2)
                        continue;

                    // Since the side is ordered in walking direction, the first curve whose end
                    // lies on the loop is where the walk reaches the cutout. Example: side A (0→2)
                    // and B (3→5), notch touching at 2 and 3; A ends at 2, so the notch is
                    // inserted between A and B.
                    int sideCurveIndex = sideCurves.FindIndex((Curve sideCurve) => loopPoints.Any(loopPoint => sideCurve.EndPoint(1).ArePointsEqual(loopPoint)));
                    var sideEndPoint = sideCurves[sideCurveIndex].EndPoint(1);
                    // The loop is reordered starting from its curve that touches that end point
                    // (tolerance 0.001), so it continues the side chain without a gap.
                    List<Curve> orderedAdditionLoop = CurvesAnalyzer.FindContourLoop(loop.Find(x => x.IsEndPoint(sideEndPoint)),
                        loop, 0.001);
                    sideCurves.InsertRange(sideCurveIndex + 1, orderedAdditionLoop);
                    // The ordered copy replaces the original so the caller sees the reordered
                    // loop.
                    notClosedInnerLoops[i] = orderedAdditionLoop;
                }
            }
            catch
            {

            }

            return sideCurves;
        }
    }

    /// <summary>
    /// Класс служит для хранения обьекта SheatingProfileAnalizer.
    /// Данной класс был создан, т.к. листы обшивки, могут комбинироваться, в общий обьект.
    /// При условии, что один профиль выделить не получается.
    /// В этом классе сделана эта попытка.
    /// </summary>
    public class SheathingProfileAnalysisResult
    {
        /// <summary>
        /// Holds the merged or single profile; it is null only on Empty.
        /// </summary>
        public ProfileByVectors MainProfile { get; private set; }
        /// <summary>
        /// Never null: a null argument keeps this empty default.
        /// </summary>
        public List<ProfileByVectors> AdditionalProfiles { get; private set; } = new List<ProfileByVectors>();
        /// <summary>
        /// Пустой обьект. Использовать при обработки множества обьектов как отдельных
        /// </summary>
        public static SheathingProfileAnalysisResult Empty => new SheathingProfileAnalysisResult();

        /// <summary>
        /// Construction goes only through Create or Empty.
        /// </summary>
        private SheathingProfileAnalysisResult()
        {
        }
        private SheathingProfileAnalysisResult(ProfileByVectors mainProfile, 
            List<ProfileByVectors> additionalProfiles)
        {
            MainProfile = mainProfile;
            if (additionalProfiles != null)
            {
                AdditionalProfiles = additionalProfiles;
            }
        }

        /// <summary>
        /// Omitting additionalProfiles leaves the result with an empty list, as in every call made
        /// by the analyser.
        /// </summary>
        public static SheathingProfileAnalysisResult Create(
            ProfileByVectors mainProfile,
            List<ProfileByVectors> additionalProfiles = null)
        {
            return new SheathingProfileAnalysisResult(mainProfile, additionalProfiles);
        }
    }
}
