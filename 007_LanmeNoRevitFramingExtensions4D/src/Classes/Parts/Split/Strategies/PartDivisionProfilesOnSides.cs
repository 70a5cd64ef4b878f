/*
 * Reworks a part's existing division so that each curve takes the division profile of the stud it
 * was laid along. ApplyDifferentDivisionProfilesOnSides reads each curve's profile data through
 * GetDivisionProfileData and groups equal data. With one group it sets that data on the existing
 * maker. Otherwise it deletes that maker and divides again once per group through GetCurvesInside
 * and Divide, committing and re-collecting the pieces after each group. The part, frame vectors
 * and host origin given to the constructor are shared by every step.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;

/// <summary>
///     Gives the divisions of a part along studs the division profile each stud carries (its "Division Profile"
///     parameter and the two flips). One part maker takes one profile, so where the studs carry different profiles the
///     part's first division is taken back and the part is divided again, one division (part maker) a profile: the
///     first on the part, each next on the pieces the one before gave, with the curves inside each piece.
/// </summary>
public class PartDivisionProfilesOnSides
{
    /// <summary>
    /// Stud parameter names, read from the instance or else its type: an element id for the
    /// profile, and two integer flags where 1 means flipped.
    /// </summary>
    public const string ParameterDivisionProfile = "Division Profile";
    public const string ParameterDivisionProfileFlipAcross = "Division Profile Flip Across";
    public const string ParameterDivisionProfileFlipAlong = "Division Profile Flip Along";

    private readonly Part _part;
    /// <summary>
    /// Its normal orients the sketch plane and the profile intersector; _hostOrigin places the
    /// sketch plane.
    /// </summary>
    private readonly FrameVectors _fv;
    private readonly XYZ _hostOrigin;

    public PartDivisionProfilesOnSides(Part part, FrameVectors fv, XYZ hostOrigin)
    {
        _part = part;
        _fv = fv;
        _hostOrigin = hostOrigin;
    }

    public void ApplyDifferentDivisionProfilesOnSides(List<SplittingCurve> splitCurves)
    {
        try
        {
            var doc = _part.Document;
            // No associated maker means the part is not divided, so there is nothing to give
            // profiles to.
            var maker = PartUtils.GetAssociatedPartMaker(doc, _part.Id);
            if (maker == null)
            {
                return;
            }

            // The candidate studs are every family instance in the document with a location curve,
            // not only those of the part's host.
            var studs = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(x => x.Location is LocationCurve).ToList();

            // Curves are grouped by the four profile values, and curves with no matching stud all
            // share the default group. Example: two curves on studs with profile P and one on a
            // plain stud give two groups, P first, in the order each group first appears.
            var groups = splitCurves
                .Select(curve => (Curve: curve, Data: GetDivisionProfileData(studs, curve)))
                .GroupBy(x => (x.Data.ApplyDivisionProfile, x.Data.DivisionProfile, x.Data.FlipAcross, x.Data.FlipAlong))
                .Select(x => (Curves: x.Select(y => y.Curve).ToList(), Data: x.First().Data))
                .ToList();

            // This is reached only when splitCurves is empty.
            if (groups.Count == 0)
            {
                return;
            }

            // One profile for all curves fits on the existing maker, so the division itself stays
            // as it is.
            if (groups.Count == 1)
            {
                PartSplittingUtils.SetDivisionProfile(maker, groups[0].Data);
                return;
            }

            // Deleting the maker takes back the division, and the regenerate makes the part whole
            // again before it is divided anew.
            doc.Delete(maker.Id);
            DocumentRefreshUtils.RegenerateDocument(doc);

            // The first group divides the original part alone.
            var partsToDivide = new List<Part> { _part };
            foreach (var group in groups)
            {
                foreach (var part in partsToDivide)
                {
                    // The original part takes the group's curves as given; later pieces take them
                    // cut to their own outline.
                    var curves = part.Id == _part.Id ? group.Curves : GetCurvesInside(part, group.Curves);
                    var partMaker = Divide(part, curves);
                    // Null means no curve of the group falls in this piece, so the piece is left
                    // whole.
                    if (partMaker != null)
                    {
                        PartSplittingUtils.SetDivisionProfile(partMaker, group.Data);
                    }
                }

                // The commit comes after each group; then every host part whose top-most parent is
                // the original part is collected, so the next group divides what this one made.
                GlobalTransaction.CommitTransactionWallPlus();
                partsToDivide = _part.GetParentHostObject().GetAllParts()
                    .Where(x => x.GetPartsMostParentPart().Id == _part.Id).ToList();
            }
        }
        catch
        {
            // ignored: the part keeps its first division
        }
    }

    /// <summary>The division profile of the stud the curve was taken along; none where no stud stands on it.</summary>
    private static BeamWithDivisionProfile.DivisionProfileData GetDivisionProfileData(List<FamilyInstance> studs, SplittingCurve curve)
    {
        // The defaults mean a straight cut: no profile, an invalid id and no flips.
        var data = new BeamWithDivisionProfile.DivisionProfileData();
        var location = curve.SegmentBeamLocationCurve;
        // The stud is the first whose location curve matches the curve's beam segment location in
        // either direction; a curve without that location matches none.
        var stud = location == null
            ? null
            : studs.FirstOrDefault(x => ((LocationCurve)x.Location).Curve.AreEqualInAnyDirection(location));
        if (stud == null)
        {
            return data;
        }

        var profileId = ParameterUtilsAc.GetParameter_InstanceOrType(stud, ParameterDivisionProfile)?.AsElementId();
        // A profile applies only with a valid element id; a missing parameter or an unset id
        // leaves it off.
        data.ApplyDivisionProfile = profileId != null && profileId != ElementId.InvalidElementId;
        data.DivisionProfile = profileId ?? ElementId.InvalidElementId;
        // A flip is true only when the integer is 1; a missing parameter gives false.
        data.FlipAcross = ParameterUtilsAc.GetParameter_InstanceOrType(stud, ParameterDivisionProfileFlipAcross)?.AsInteger() == 1;
        data.FlipAlong = ParameterUtilsAc.GetParameter_InstanceOrType(stud, ParameterDivisionProfileFlipAlong)?.AsInteger() == 1;
        return data;
    }

    private List<SplittingCurve> GetCurvesInside(Part part, List<SplittingCurve> curves)
    {
        var result = new List<SplittingCurve>();
        // Exceptions here are not caught: they reach the catch in
        // ApplyDifferentDivisionProfilesOnSides and stop the remaining groups.
        var intersector = new PartPofileIntersector(part, _fv);
        foreach (var curve in curves)
        {
            // Kept curves are clones with their ends moved to this piece's outline; curves not
            // crossing it on both sides of their middle are dropped.
            if (intersector.IsCurveInsideProfile(curve.SplitCurve, out var start, out var end))
            {
                var cut = curve.CloneSplittingCurve();
                cut.SplitCurve = CurveUtils.LenthenCurve(curve.SplitCurve, start, end);
                result.Add(cut);
            }
        }

        return result;
    }

    private PartMaker Divide(Part part, List<SplittingCurve> curves)
    {
        // With no curves this returns null without touching the document.
        if (curves.Count == 0)
        {
            return null;
        }

        var doc = part.Document;
        var sketchPlane = PartUtilities.GetPartDivisionSketchPlane(doc, PlaneUtils.NewPlane(_fv.Normal, _hostOrigin));
        var maker = PartUtils.DivideParts(doc, new List<ElementId> { part.Id }, new List<ElementId>(),
            PartSplitter.GetDivisionCurves(curves), sketchPlane.Id);
        // The regenerate lets the new pieces exist before the next group collects them.
        DocumentRefreshUtils.RegenerateDocument(doc);
        return maker;
    }
}
