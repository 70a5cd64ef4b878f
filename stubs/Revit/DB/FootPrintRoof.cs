// Stands in for Revit's Autodesk.Revit.DB.FootPrintRoof.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FootPrintRoof : RoofBase
    {
        /// <summary>Stand-in only: the footprint's model curves returned by GetProfiles.</summary>
        public ModelCurveArrArray Profiles { get; set; } = new ModelCurveArrArray();

        private readonly Dictionary<ModelCurve, bool> _definesSlope = new Dictionary<ModelCurve, bool>();
        private readonly Dictionary<ModelCurve, double> _slopeAngle = new Dictionary<ModelCurve, double>();

        public ModelCurveArrArray GetProfiles() => Profiles;

        /// <summary>Keeps whether the footprint curve defines a slope (the stand-in does not reshape the roof).</summary>
        public void set_DefinesSlope(ModelCurve profileCurve, bool value) => _definesSlope[profileCurve] = value;

        /// <summary>Keeps the slope of the footprint curve, as rise over run.</summary>
        public void set_SlopeAngle(ModelCurve profileCurve, double value) => _slopeAngle[profileCurve] = value;

        public bool get_DefinesSlope(ModelCurve profileCurve) => _definesSlope.TryGetValue(profileCurve, out var value) && value;

        public double get_SlopeAngle(ModelCurve profileCurve) => _slopeAngle.TryGetValue(profileCurve, out var value) ? value : 0;
    }
}
