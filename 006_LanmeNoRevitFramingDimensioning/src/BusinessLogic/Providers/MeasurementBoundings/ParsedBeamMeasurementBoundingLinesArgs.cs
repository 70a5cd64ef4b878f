/*
 * Carries a parsed beam and the drawing view it appears in. This is the argument form the bounding
 * provider accepts.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers.MeasurementBoundings
{
    public class ParsedBeamMeasurementBoundingLinesArgs : IMeasurementBoundingLinesArgs
    {
        public IParsedBeam B { get; set; }
        public View V { get; set; }
    }
}
