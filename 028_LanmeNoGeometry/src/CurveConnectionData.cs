/*
 * Records a pair of curves, whether they meet and, if they do, which end (0 or 1) of each lies at
 * the meeting point. From that it yields each curve's direction leading away from the shared end.
 * Callers set IsConnected and ConnectionInfo after construction, and GetVectorsFromConnectionPoint
 * reads both.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry
{
    public class CurveConnectionData
    {
        /// <summary>
        /// First curve for will compare connection ====> 
        /// </summary>
        public Curve FirstCurve { get; set; }
        /// <summary>
        /// Secound curve for will compare connection <====
        /// </summary>
        public Curve SecondCurve { get; set; }
        /// <summary>
        /// Starts false, and GetVectorsFromConnectionPoint returns vectors only when it is true and
        /// ConnectionInfo is set.
        /// </summary>
        public bool IsConnected { get; set; }
        /// <summary>
        /// If connect exist
        /// </summary>
        public CurveConnectionInfo ConnectionInfo { get; set; }

        public CurveConnectionData(Curve firstCurve, Curve secondCurve)
        {
            FirstCurve = firstCurve;
            SecondCurve = secondCurve;
        }

        public void GetVectorsFromConnectionPoint(out XYZ firstCurveVector,out XYZ secondCurveVector)
        {
            // Both outputs start null and stay null when the curves are not connected or the
            // lookup throws. If only the second lookup throws, the first vector is still returned.
            firstCurveVector = null;
            secondCurveVector = null;

            try
            {
                if (IsConnected && ConnectionInfo != null)
                {
                    firstCurveVector = VectorUtils.GetVectorOfCurveFromEndPoint(FirstCurve, ConnectionInfo.FirstCurveEndPointInConnection);
                    secondCurveVector = VectorUtils.GetVectorOfCurveFromEndPoint(SecondCurve, ConnectionInfo.SecondCurveEndPointInConnection);
                }
            }
            catch { }
        }
    }
    /// <summary>
    /// If curves connected, it help indicate from witch point start, endIndex = 0 or endIndex = 1
    /// </summary>
    public class CurveConnectionInfo
    {
        /// <summary>
        /// End index of FirstCurve at the shared point, 0 or 1.
        /// </summary>
        public int FirstCurveEndPointInConnection { get; set; }
        public int SecondCurveEndPointInConnection { get; set; }
        public CurveConnectionInfo(int firstCurveEndPointInConnection, int secondCurveEndPointInConnection)
        {
            FirstCurveEndPointInConnection = firstCurveEndPointInConnection;
            SecondCurveEndPointInConnection = secondCurveEndPointInConnection;
        }
    }
}
