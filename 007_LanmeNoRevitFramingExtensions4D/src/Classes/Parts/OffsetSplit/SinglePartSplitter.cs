/*
 * Splits one part by splitting curves: the part is divided on the sketch plane through the host's
 * origin, square to the frame's normal, as PartSplitter divides the sheathing parts.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.OffsetSplit;

public class SinglePartSplitter
{
    private readonly FramingHost _frameHost;

    public SinglePartSplitter(FramingHost frameHost)
    {
        _frameHost = frameHost;
    }

    public PartMaker Split(Part part, List<SplittingCurve> splittingCurves)
    {
        Document doc = _frameHost.Document;
        var sketchPlane = PartUtilities.GetPartDivisionSketchPlane(
            doc,
            PlaneUtils.NewPlane(_frameHost.Fv.Normal, _frameHost.ParentHost.GetHostObjectOrigin()));
        var partMaker = PartUtils.DivideParts(doc, new List<ElementId> { part.Id }, new List<ElementId>(),
            splittingCurves.Select(x => x.SplitCurve).ToList(), sketchPlane.Id);
        DocumentRefreshUtils.RegenerateDocument(doc);
        return partMaker;
    }
}
