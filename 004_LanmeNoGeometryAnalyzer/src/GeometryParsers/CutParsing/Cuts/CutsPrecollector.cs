/*
 * Gathers the candidate cuts of a parsed element from its faces, before the cuts parser classifies
 * them. A face that passes through the element cleanly becomes a cut of its own: an along-side cut
 * when it runs along the element, else a start or end cut. The other faces that lie on no bounding
 * plane are grouped by joined faces, one cut to a group, its position the side it enters from. With possible drills extracted, a group of cylinders on one axis is a round hole.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

public class CutsPrecollector : ICutsPrecollector
{
    private readonly DocumentContainer _docH;
    private readonly bool _extractPossibleDrills;

    public CutsPrecollector(DocumentContainer docH, bool extractPossibleDrills = false)
    {
        _docH = docH;
        _extractPossibleDrills = extractPossibleDrills;
    }

    /// <summary>A possible drill may also hold faces across its axis (the flat bottom of a blind drill).</summary>
    public bool IncludeLinesOnPossibleDrillsExtraction { get; set; }

    /// <summary>The cuts of the last CollectPossibleCuts call.</summary>
    public List<CutInfo> Cuts { get; set; } = new List<CutInfo>();

    public List<CutInfo> CollectPossibleCuts(IParsedElement parsedElement, List<FaceInfo> allFacesCur)
    {
        Cuts = new List<CutInfo>();
        try
        {
            if (parsedElement?.BP != null && !allFacesCur.IsNullOrEmptyIList())
            {
                var bp = parsedElement.BP;
                // Faces on the four long sides and rounded corners are the element's own; a square
                // end face on its end plane is still a (right-angled) start or end cut.
                var candidates = allFacesCur.FindAll(fi => !new[] { bp.Top, bp.Bottom, bp.Front, bp.Back }.Any(p => PlaneUtils.IsFaceOnPlane(fi.F, p))
                    && parsedElement.BF?.CornerFaces.Any(c => c.GUID == fi.GUID) != true);
                var cleanCutFaces = CutInfo.FindCleanCutFaces(candidates, parsedElement.Faces, bp);
                cleanCutFaces.ForEach(fi => Cuts.Add(CreateCleanCut(parsedElement, fi)));

                var cutFaces = candidates.FindAll(fi => !cleanCutFaces.Any(c => c.GUID == fi.GUID)
                    && !PlaneUtils.IsFaceOnPlane(fi.F, bp.Left) && !PlaneUtils.IsFaceOnPlane(fi.F, bp.Right));

                foreach (var faces in FaceInfo.GroupByJoinedFaces(cutFaces))
                {
                    var cut = new CutInfo() { HostSolidData = parsedElement, CutFaces = faces };
                    cut.Position = CutInfo.GetCutPosition(cut);
                    var sideFaces = parsedElement.BF?.GetFacesByPosition(cut.Position) ?? new List<FaceInfo>();
                    cut.MainFace = sideFaces.FirstOrDefault(s => faces.Any(f => FaceInfo.IsConnectedToFace(s, f)))
                                   ?? sideFaces.OrderBy(x => x.F.Area).LastOrDefault()
                                   ?? faces.OrderBy(x => x.F.Area).Last();
                    if (_extractPossibleDrills && IsPossibleDrill(faces))
                    {
                        cut.Type = CutType.RoundHole;
                    }
                    Cuts.Add(cut);
                }
            }
        }
        catch
        {
        }

        return Cuts;
    }

    /// <summary>
    /// A clean face whose plane meets the table side along the element's length is an along-side
    /// cut, on the side its normal points to; any other is a start cut (Left) or, with its normal
    /// toward the end, an end cut (Right).
    /// </summary>
    private static CutInfo CreateCleanCut(IParsedElement parsedElement, FaceInfo fi)
    {
        var bp = parsedElement.BP;
        var cut = new CutInfo() { HostSolidData = parsedElement, MainFace = fi, CutFaces = new List<FaceInfo>() { fi } };
        var tableSideLine = fi.PlaneByCenter.Intersect(bp.TableSide);
        if (tableSideLine != null && tableSideLine.Direction.AreEqualInAnyDirection(bp.Right, 0.0001))
        {
            cut.Type = CutType.AlongSideCut;
            cut.Position = bp.FindPositionByNormal(fi.N.GetVectorOnPlane(bp.TableSide));
        }
        else if (fi.N.DotProduct(bp.Right.Normal) > 0)
        {
            cut.Type = CutType.EndCut;
            cut.Position = CutPosition.Right;
        }
        else
        {
            cut.Type = CutType.StartCut;
            cut.Position = CutPosition.Left;
        }

        return cut;
    }

    private bool IsPossibleDrill(List<FaceInfo> faces)
    {
        var cylinders = faces.Select(x => x.F).OfType<CylindricalFace>().ToList();
        return cylinders.Count > 0
               && cylinders.All(c => c.Axis.AreEqualInAnyDirection(cylinders[0].Axis, 0.0001))
               && (cylinders.Count == faces.Count || (IncludeLinesOnPossibleDrillsExtraction
                   && faces.All(x => x.F is CylindricalFace || x.N.AreEqualInAnyDirection(cylinders[0].Axis, 0.0001))));
    }
}
