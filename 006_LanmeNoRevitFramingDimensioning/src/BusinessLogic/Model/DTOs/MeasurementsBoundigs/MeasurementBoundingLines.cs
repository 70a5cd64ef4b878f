/*
 * Holds four Revit lines for the bottom, top, left and right bounds, plus an untyped dictionary
 * for extra values; all start null.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs.MeasurementsBoundigs
{
    public class MeasurementBoundingLines
    {
        public Line Bottom { get; set; }

        public Line Top { get; set; }

        public Line Left { get; set; }

        public Line Right { get; set; }

        public Dictionary<string, object> AdditionalInfo { get; set; }
    }
}
