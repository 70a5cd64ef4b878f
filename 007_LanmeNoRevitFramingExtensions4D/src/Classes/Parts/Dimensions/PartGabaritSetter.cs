using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Dimensions
{
    /// <summary>
    ///     Writes a part's overall dimensions (its gabarit), measured along the frame's vectors, into the part's
    ///     parameters. Revit computes a part's length and height only for wall parts: the splitter and the sheathing
    ///     manager call this for the parts of floors and roofs.
    /// </summary>
    public class PartGabaritSetter
    {
        public const string ParameterLength = "Framing Member Length";
        public const string ParameterWidth = "Framing Member Width";
        public const string ParameterThickness = "Framing Member Thickness";

        public void SetDimensions(List<Part> parts, FrameVectorBase fv)
        {
            parts?.ForEach(part => SetDimensions(part, fv));
        }

        public void SetDimensions(Part part, FrameVectorBase fv)
        {
            if (part == null || fv == null)
            {
                return;
            }

            List<XYZ> points = part.GetAllPointsInGeometry();

            if (points.Count == 0)
            {
                return;
            }

            part.SetParameterValue(ParameterLength, points.GetDimensionInVector(fv.LeftToRight));
            part.SetParameterValue(ParameterWidth, points.GetDimensionInVector(fv.BottomToTop));
            part.SetParameterValue(ParameterThickness, points.GetDimensionInVector(fv.Normal));
        }
    }
}
