/*
 * Turns the frame's end planes and the planes beside its openings into StudBounds pairs, each
 * marking one gap where spaced studs may go. Bounds are collected, nulls removed, and the list
 * sorted left to right along the frame. A scan then pairs each start bound with the next closing
 * bound; which bounds may close a gap depends on whether spacing is measured from the end.
 */
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Bounds;

public class StudBoundsInFrameCalculator
{
    protected readonly TotalFrame Frame;
    protected readonly WallFramingManager FrameManager;
    protected readonly HorizontalOpeningBoundsProvider OpeningBoundsProvider;

    protected readonly Config.SpacingType StudSpacingType;

    public StudBoundsInFrameCalculator(WallFramingManager frameManager,
        StudsBetweenOpeningOptions options, Config.SpacingType studSpacingType)
    {
        StudSpacingType = studSpacingType;
        FrameManager = frameManager;
        Frame = FrameManager.Frame;

        OpeningBoundsProvider =
            new HorizontalOpeningBoundsProvider(Frame, FrameManager.FrameHost.Document, options);
    }

    public List<StudBounds> CalculateBounds()
    {
        var result = new List<StudBounds>();

        // Either end plane may come back null and is dropped below.
        var frameStartPlane = TotalFrameUtils.GetFrameEndPlane(FrameManager, FrameSide.Left, false);

        var frameEndPlane =
            TotalFrameUtils.GetFrameEndPlane(FrameManager, FrameSide.Right, false);

        var openingsPlanes =
            OpeningBoundsProvider.GetOpeningPlanes();

        var bounds = new List<StudBound>() {frameStartPlane, frameEndPlane};

        bounds.AddRange(openingsPlanes);
        bounds.RemoveAll(x => x == null);

        // Sorting by origin along LeftToRight gives the order the pairing scan relies on.
        bounds = bounds.OrderBy(x => x.Plane.Origin,
                new XYZ_ByDirectionComparer(Frame.CommonWallFrameInfo.FrameV.LeftToRight)).
            ToList();

        if (StudSpacingType != Config.SpacingType.End)
        {
            // Pairs the current bound with the next Right-side bound. Bounds passed over move
            // i forward, so they never start a gap. Example with A(L) B(L) C(R) D(L) E(R): A
            // pairs with C, then C pairs with E.
            for (var i = 0; i < bounds.Count - 1; i++)
            {
                var b1 = bounds[i];
                for (var j = i + 1; j < bounds.Count; j++)
                {
                    if (bounds[j].Side == FrameSide.Right)
                    {
                        var b2 = bounds[j];
                        var sts = new StudBounds(b1, b2);
                        result.Add(sts);
                        break;
                    }

                    // Moving i past the skipped bound means the outer loop next starts from
                    // the bound that closed this pair.
                    i = j;
                }
            }
        }
        else
        {
            // With End spacing a gap closes at the next Left-side bound or at the right frame
            // end, so the remainder falls at the start of each gap.
            for (var i = 0; i < bounds.Count - 1; i++)
            {
                var b1 = bounds[i];
                for (var j = i + 1; j < bounds.Count; j++)
                {
                    if (bounds[j].Side == FrameSide.Left ||
                        (bounds[j].Side == FrameSide.Right && bounds[j].BoundIsFrameEnd()))
                    {
                        var b2 = bounds[j];
                        var sts = new StudBounds(b1, b2);
                        result.Add(sts);
                        break;
                    }

                    i = j;
                }
            }
        }


        return result;
    }
}
