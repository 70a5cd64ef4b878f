/*
 * For each real sheathing layer that is a CLT layer, the location curves of the glue-line studs in
 * all its sublayers are turned into straight bound lines and appended to the layer's GlueLines.
 * The ends of each line are ordered consistently along the frame's combined bottom-to-top and
 * left-to-right direction.
 */
using Autodesk.Revit.DB;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis
{
    public class SheathingLayerGluer
    {
        public static IParsedHost CalculateGlueLinesForSheathingLayers(IParsedHost parsedFrame)
        {
            var sheathingLayers = parsedFrame.ParsedLayers.FindAll((IParsedLayer layer) => !layer.IsVirtualByCompoundLayerStructureInfo && layer.FirstLayer().IsSheating());
            // Sorting the two endpoints with this comparer gives every glue line the same
            // orientation, whatever the direction the stud curve was drawn in.
            var comparer = new XYZ_ByDirectionComparer(parsedFrame.FrameVectors.BottomToTop + parsedFrame.FrameVectors.LeftToRight); ;
            foreach (IParsedLayer layer in sheathingLayers)
            {
                // Sheathing layers that are not CLT layers get no glue lines.
                if (layer is ParsedLayerCLT cltLayer)
                {
                    foreach (var curve in cltLayer.GetLayers().SelectMany(l => l.GetAllGlueLineStuds()).Select(fi => fi.GetLocationCurveCurve()).ToList())
                    {
                        // Only the two endpoints are used, so a curved location becomes its
                        // straight chord. Lines are appended, so running this twice adds
                        // duplicates.
                        List<XYZ> newPoints = new List<XYZ> { curve.EndPoint(0), curve.EndPoint(1) };
                        newPoints.Sort(comparer);
                        cltLayer.GlueLines.Add(Line.CreateBound(newPoints[0], newPoints[1]));
                    }
                }
            }
            return parsedFrame;
        }
    }
}
