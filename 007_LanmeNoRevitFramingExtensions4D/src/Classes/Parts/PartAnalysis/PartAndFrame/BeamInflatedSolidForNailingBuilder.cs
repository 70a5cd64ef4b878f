/*
 * Builds a Revit solid around a beam by extruding, both ways along a set direction and depth,
 * every edge loop of the beam faces that FaceUtils picks for a given direction, then uniting the
 * extrusions. Create returns the builder typed as ISetDirection, so callers must call
 * SetDirection, then SetExtrusionData, then Build, and the fields carry those values between
 * calls. Build returns null when no face or solid results, or when any step throws.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;

using Autodesk.Revit.DB;
using LanmeNo.Common.Infrastructure;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;

public class BeamInflatedSolidForNailingBuilder : ISetDirection<ISetExtrusionData<BeamInflatedSolidForNailingBuilder>>,
    ISetExtrusionData<BeamInflatedSolidForNailingBuilder>,
    IBuilder<Element, Solid>
{
    private BeamInflatedSolidForNailingBuilder()
    {
    }

    private XYZ _directionFromFrame;
    private XYZ _extrusionDirection;
    private double _extrusionDepth;

    public static ISetDirection<ISetExtrusionData<BeamInflatedSolidForNailingBuilder>> Create()
    {
        return new BeamInflatedSolidForNailingBuilder();
    }

    public ISetExtrusionData<BeamInflatedSolidForNailingBuilder> SetDirection(XYZ direction)
    {
        _directionFromFrame = direction;
        return this;
    }

    public BeamInflatedSolidForNailingBuilder SetExtrusionData(XYZ extrusionDirection, double extrusionDepth)
    {
        _extrusionDirection = extrusionDirection;
        _extrusionDepth = extrusionDepth;
        return this;
    }

    public Solid Build(Element beam)
    {
        try
        {
            var facesAndTrans = FaceUtils.GetFacesOnBiggestFacePlaneAndTransformByDirection(beam, _directionFromFrame);
            // With no faces found for the direction there is nothing to extrude.
            if (facesAndTrans.IsNullOrEmptyIList())
            {
                return null;
            }

            var allSolids = new List<Solid>();
            foreach (var multiFace in facesAndTrans)
            {
                foreach (EdgeArray edgearr in multiFace.Face.EdgeLoops)
                {
                    // Each loop's curves are moved by the transform paired with its face, so the
                    // extrusion is placed by that transform rather than by the face's own
                    // coordinates.
                    var curves = edgearr
                        .GetEdgesAsCurves()
                        .Select(x => x.CreateTransformed( multiFace.T))
                        .ToList();
                    var extrudedSolid = curves.GetSolidByExtrudingBothSides(_extrusionDirection, _extrusionDepth);
                    // A loop that fails to extrude is skipped and the other loops still
                    // contribute.
                    if (extrudedSolid != null)
                    {
                        allSolids.Add(extrudedSolid);
                    }
                }
            }

            if (!allSolids.IsNullOrEmptyIList())
            {
                var solidToClipOn = allSolids.First();
                // Unions fold left to right from the first solid: three solids give (s0 ∪ s1) ∪
                // s2, and a single solid is returned unchanged.
                for (int i = 1; i < allSolids.Count; i++)
                {
                    var rest = allSolids[i];
                    solidToClipOn = BooleanOperationsUtils.ExecuteBooleanOperation(solidToClipOn, rest, BooleanOperationsType.Union);
                }
                return solidToClipOn;
            }
        }
        catch
        {
        }

        return null;
    }
}
