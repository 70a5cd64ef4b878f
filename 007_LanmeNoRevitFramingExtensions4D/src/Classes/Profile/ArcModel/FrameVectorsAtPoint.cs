/*
 * Gives the two base-plane vectors for a frame at a point. When the parent host's location curve
 * is an Arc, both vectors come from that arc at the point, so they follow the curve. Otherwise the
 * given length direction and frame normal are returned unchanged.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile.ArcModel;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile.ArcModel;

public class FrameVectorsAtPoint
{
      internal static FrameBasePlaneVectors GetVectorsAtPointWhenConnectedToOtherFrame(FramingHost frameHost,
            XYZ point,
            XYZ directionInFrameLengthAnySide,
            XYZ frameNormalDirection)
      {
            // Only the parent host's curve is checked here, not the frame host's own curve, so
            // frames on a curved wall all take their vectors from that wall's arc.
            if (LocationUtils.GetLocationCurveCurve(frameHost.ParentHost) is Arc arc)
            {
                  var tangentVector = arc.GetArcTangetVectorAtPoint(point);
                  var pointOnArc = arc.GetArcNormalAtPoint(point);
                  return new FrameBasePlaneVectors(tangentVector, pointOnArc);
            }

            return new FrameBasePlaneVectors(directionInFrameLengthAnySide, frameNormalDirection);
      }
}
