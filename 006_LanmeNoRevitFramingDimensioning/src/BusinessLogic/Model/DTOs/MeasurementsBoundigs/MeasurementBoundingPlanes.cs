/*
 * Holds the view plane and four bounding planes, bottom, top, left and right, plus an untyped
 * dictionary for extra data; none are created by default.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs.MeasurementsBoundigs
{
    public class MeasurementBoundingPlanes
    {
        public Plane ViewPlane { get; set; }

        public Plane Bottom { get; set; }

        public Plane Top { get; set; }

        public Plane Left { get; set; }

        public Plane Right { get; set; }

        public Dictionary<string, object> AdditionalInfo { get; set; }
    }
}
