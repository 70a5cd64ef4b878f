/*
 * The boxes a frame's stud lines are worked out against: the frame's boxes (FrameBoxes.GetBoxes)
 * and, as StudMiddleBoxes, one solid box around each middle stud member that stands in the model,
 * as wide as the vertical stud type and as deep as the framed layer. The frame's T-join manager keeps
 * the T-join gap boxes found here. Written from its caller StudLineModifier.
 */
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public static class StudLinesFactory
    {
        public static FrameBoxes FrameStudsCreationBoxes(WallFramingManager frameManager)
        {
            var frameBoxes = FrameBoxes.GetBoxes(frameManager);
            if (frameManager.Frame?.TJoinsManger != null)
            {
                frameManager.Frame.TJoinsManger.TJoinGapBoxes = frameBoxes.TJoinBoxesFromGaps;
            }
            var segment = frameManager.Frame?.MiddleStudManager?.Segment;
            if (segment == null || !segment.HasFramingBeams())
            {
                return frameBoxes;
            }
            var doc = frameManager.FrameHost.Document;
            var leftToRight = frameManager.FrameHost.Fv.LeftToRight;
            var normal = frameManager.FrameHost.Fv.Normal;
            var studWidth = frameManager.FramingSymbols.VerticalStudSymbol.B;
            var layerWidth = frameManager.Frame.GetCurrentLayerWidth();
            foreach (var beam in segment.GetAllBeams(doc).Where(x => x != null))
            {
                if ((beam.Location as LocationCurve)?.Curve is Line line)
                {
                    var shift = leftToRight * (studWidth / 2);
                    var box = OrientedXyzBoxUtils.GetBox(doc, leftToRight, line.GetEndPoint(0) - shift, line.GetEndPoint(1) - shift,
                        studWidth, layerWidth / 2, normal);
                    if (box != null)
                    {
                        frameBoxes.StudMiddleBoxes.Add(box);
                    }
                }
            }
            return frameBoxes;
        }
    }
}
