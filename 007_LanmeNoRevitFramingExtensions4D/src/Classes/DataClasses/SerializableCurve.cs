/*
 * Stores a Revit curve as start and end points of the serialization XYZ type, plus a midpoint when
 * the curve is an Arc, and rebuilds a Line or Arc from them. GetXYZ converts each point back to a
 * Revit XYZ. Conversion errors are swallowed, which leaves points null, and the getters then fall
 * back to null, Zero or 0.
 */
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Serialization;
using Arc = Autodesk.Revit.DB.Arc;
using XYZ = LanmeNo.Revit.Extentions.Serialization.XYZ;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class SerializableCurve
    {
        XYZ startPoint;
        XYZ endPoint;
        private XYZ midPoint;

        public XYZ StartPoint
        {
            get
            {
                return startPoint;
            }
            set
            {
                startPoint = value;
            }
        }

        public XYZ EndPoint
        {
            get
            {
                return endPoint;
            }
            set
            {
                endPoint = value;
            }
        }

        public XYZ MidPoint
        {
            get
            {
                return midPoint;
            }
            set
            {
                midPoint = value;
            }
        }

        public SerializableCurve()
        {
        }

        /// <summary>
        /// Keeps parameter ends 0 and 1, and the midpoint only for arcs. Any other curve kind keeps
        /// only its endpoints. A null curve leaves every point null.
        /// </summary>
        public SerializableCurve(Curve curve)
        {
            if (curve != null)
            {
                try
                {
                    startPoint = new XYZ(CurveUtils.GetEndPoint(curve, 0));
                    endPoint = new XYZ(CurveUtils.GetEndPoint(curve, 1));
                    if (curve is Arc)
                    {
                        midPoint = new XYZ(CurveUtils.GetMiddlePointOfCurve(curve));
                    }
                }
                catch  { }
            }
        }

        /// <summary>
        /// A curve built from two points has no midpoint, so GetArc cannot be used on it.
        /// </summary>
        public SerializableCurve(Autodesk.Revit.DB.XYZ start, Autodesk.Revit.DB.XYZ end)
        {
            try
            {
                startPoint = new XYZ(start);
                endPoint = new XYZ(end);
            }
            catch { }
        }

        /// <summary>
        /// Returns null when either endpoint is missing or line creation throws.
        /// </summary>
        public Line GetLine()
        {
            Line line = null;
            try
            {
                if (startPoint != null && endPoint != null)
                {
                    line = LineUtils.NewLineBound(startPoint.GetXYZ(), endPoint.GetXYZ());
                }
            }
            catch { }
            return line;
        }

        /// <summary>
        /// Returns XYZ.Zero when either endpoint is missing or the call throws.
        /// </summary>
        public Autodesk.Revit.DB.XYZ GetVector()
        {
            Autodesk.Revit.DB.XYZ vector = Autodesk.Revit.DB.XYZ.Zero;
            try
            {
                if (startPoint != null && endPoint != null)
                {
                    vector = VectorUtils.GetVector(startPoint.GetXYZ(), endPoint.GetXYZ());
                }
            }
            catch { }
            return vector;
        }

        /// <summary>
        /// Gives the straight distance between the endpoints, even for arcs: a half circle of
        /// radius 1 returns 2, not π. Missing points return 0.
        /// </summary>
        public double GetLength()
        {
            try
            {
                return StartPoint.GetXYZ().DistanceTo(EndPoint.GetXYZ());
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// Every point is rebuilt through Revit XYZ, so the clone shares no point objects with the
        /// source.
        /// </summary>
        public SerializableCurve Clone()
        {
            SerializableCurve clone = new SerializableCurve(startPoint.GetXYZ(), endPoint.GetXYZ());
            clone.midPoint = midPoint != null ? new XYZ(midPoint.GetXYZ()) : null;
            return clone;
        }

        /// <summary>
        /// Builds the arc through start, end and midpoint, so MidPoint must be set, as it is when
        /// the source curve was an Arc.
        /// </summary>
        internal Arc GetArc()
        {
            return Autodesk.Revit.DB.Arc.Create(StartPoint.GetXYZ(), EndPoint.GetXYZ(), MidPoint.GetXYZ());
        }
    }
}
