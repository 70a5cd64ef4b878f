/*
 * Trims a Revit part by splitting off bands at its top and bottom, sized by a sheathing layout's
 * offsets, and returns the piece left between them. ApplyOffsetAsCutOff measures the part's height
 * and width bounds along the frame host's direction vectors, builds two split lines inset from the
 * top and bottom, and passes them to SinglePartSplitter. GetMainPartAfterSplitOff then sorts the
 * resulting parts by which side of each cut plane they reach. Split-off pieces are hidden unless
 * the layout says to keep them, and any exception is swallowed so the current result is returned.
 */
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Utilities;
using LanmeNo.WorkshopDrawings.Model;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.OffsetSplit;

public class OffsetAsSplitOfParts
{
    /// <summary>
    /// Direction vectors taken from the host once at construction; they orient the bounds, the
    /// split lines and the cut-plane normals.
    /// </summary>
    private readonly FrameVectorBase _fv;
    private readonly FramingHost _frameHost;

    public OffsetAsSplitOfParts(FramingHost frameHost)
    {
        _frameHost = frameHost;
        _fv = _frameHost.Fv;
    }

    public Part ApplyOffsetAsCutOff(Part part, SheathingLayout sheathingLayout)
    {
        var resultPart = part;

        try
        {
            if (part != null)
            {
                //Get bounding planes
                HeightAndWidthBoundingPlanes bounds = PartAnalyzer.GetPartProfile(part, _fv, out _)
                    .GetEndPoints(true)
                    .GetFromPointsByDirection(_fv.BottomToTop, _fv.LeftToRight);

                List<SplittingCurve> splittingCurves = new List<SplittingCurve>();
                var topOffset = sheathingLayout.TopSplitOffOffset;
                var buttomOffset = sheathingLayout.BottomSplitOffOffset;

                // With both offsets zero nothing is split and the input part comes back. If only
                // one is zero, both lines are still built and the zero one lies on the part's
                // edge.
                if (!(topOffset.IsZero() && buttomOffset.IsZero()))
                {
                    // The top line moves down from the upper height plane; for example, a top
                    // plane origin at height 3000 with an offset of 100 puts the line at 2900.
                    var topInPoint = bounds.Height.Plane2.Origin + _fv.BottomToTop.Negate() * topOffset;
                    Line topLine = bounds.Width.GetLineBetweenBounds(topInPoint, true);

                    var bottomInPoint = bounds.Height.Plane1.Origin + _fv.BottomToTop * buttomOffset;
                    Line botLine = bounds.Width.GetLineBetweenBounds(bottomInPoint, true);

                    splittingCurves.Add(new SplittingCurve(topLine, string.Empty, false, false, null));
                    splittingCurves.Add(new SplittingCurve(botLine, string.Empty, false, false, null));
                    new SinglePartSplitter(_frameHost).Split(part, splittingCurves);

                    List<Part> splitOffParts;
                    // Each plane's normal points outward, up at the top and down at the bottom, so
                    // pieces beyond a cut test as lying on the normal's side.
                    resultPart = GetMainPartAfterSplitOff(part.GetAllParts(), new List<Plane>()
                    {
                        Plane.CreateByNormalAndOrigin(_fv.BottomToTop, topInPoint),
                        Plane.CreateByNormalAndOrigin(_fv.BottomToTop.Negate(), bottomInPoint)
                    }, out splitOffParts);

                    if (!sheathingLayout.DoNotExcludeSplitOffParts)
                    {
                        splitOffParts.ForEach(p => { p.HidePart(true); });
                    }

                    // Regenerating applies the split and hiding before the validity check below.
                    _frameHost.Document.RegenerateDocument();

                    //To validate after hide
                    if (resultPart == null)
                    {
                        // resultPart is null only when the part list was empty, so the original
                        // part is used if it still exists.
                        if (part.IsValidElement())
                        {
                            resultPart = part;
                        }
                    }
                }
            }
        }
        catch
        {
        }

        return resultPart;
    }

    private Part GetMainPartAfterSplitOff(List<Part> allParts, List<Plane> splitOffPlanes, out List<Part> splitOffParts)
    {
        splitOffParts = new List<Part>();
        // A single part means the split produced no extra pieces.
        if (allParts.Count == 1)
        {
            return allParts.FirstOrDefault();
        }

        var allPartsData = allParts.Select(x => new
            {
                Part = x,
                Profile = PartAnalyzer.GetPartProfile(x, _fv, out _)
            })
            .ToList();
        // A part counts as split off if any profile curve starts beyond a plane by more than the
        // tolerance.
        foreach (var splitOffPlane in splitOffPlanes)
        {
            //Find parts beyond the plane
            splitOffParts.AddRange(allPartsData.FindAll(x => x.Profile.Any(c =>
                    VectorUtils.GetVector(splitOffPlane.Origin, c.GetEndPoint(0))
                        .IsVectorPointingToSide(splitOffPlane.Normal, 1e-6)))
                .Select(x => x.Part));
        }

        // If every part was flagged, the first part is returned anyway.
        return allParts.Except(splitOffParts).FirstOrDefault() ?? allParts.FirstOrDefault();
    }
}
