using Autodesk.Revit.DB;

namespace LanmeNo.Geometry
{
    public static class CurveConnectionUtils
    {
        #region Methods
        // Методы для анализа соединения двух кривых

        /// <summary>
        /// Служебный метод для анализа соединения двух кривых
        /// </summary>
        public static CurveConnectionData GetCurvesConnectionData(this Curve firstCurve, Curve secondCurve)
        {
            CurveConnectionData curvesConnectionData = new CurveConnectionData(firstCurve, secondCurve);

            try
            {
                if (firstCurve != null && secondCurve != null)
                {
                    XYZ firstCurveStartPoint = CurveUtils.GetEndPoint(firstCurve, 0);
                    XYZ firstCurveEndPoint = CurveUtils.GetEndPoint(firstCurve, 1);
                    XYZ secondCurveStartPoint = CurveUtils.GetEndPoint(secondCurve, 0);
                    XYZ secondCurveEndPoint = CurveUtils.GetEndPoint(secondCurve, 1);

                    if (firstCurveStartPoint.IsAlmostEqualTo(secondCurveStartPoint))
                    {
                        // Соединение 1-й начальной точки со 2-й начальной точкой
                        curvesConnectionData.IsConnected = true;
                        curvesConnectionData.ConnectionInfo = new CurveConnectionInfo(0, 0);
                    }

                    if (firstCurveStartPoint.IsAlmostEqualTo(secondCurveEndPoint))
                    {
                        // Соединение 1-й начальной точки со 2-й конечной точкой
                        curvesConnectionData.IsConnected = true;
                        curvesConnectionData.ConnectionInfo = new CurveConnectionInfo(0, 1);
                    }

                    if (firstCurveEndPoint.IsAlmostEqualTo(secondCurveStartPoint))
                    {
                        // Соединение 1-й конечной точки со 2-й начальной точкой
                        curvesConnectionData.IsConnected = true;
                        curvesConnectionData.ConnectionInfo = new CurveConnectionInfo(1, 0);
                    }

                    if (firstCurveEndPoint.IsAlmostEqualTo(secondCurveEndPoint))
                    {
                        // Соединение 1-й конечной точки со 2-й конечной точкой
                        curvesConnectionData.IsConnected = true;
                        curvesConnectionData.ConnectionInfo = new CurveConnectionInfo(1, 1);
                    }
                }
            }
            catch
            {
                // Если что-то не работает, переходим дальше без остановки
            }

            return curvesConnectionData;
        }
        #endregion

        #region Methods with tolerance
        // Методы для анализа соединения двух кривых с допуском

        /// <summary>
        /// Служебный метод для анализа соединения двух кривых с допуском
        /// </summary>
        public static CurveConnectionData GetCurvesConnectionData(Curve firstCurve, Curve secondCurve, double tolerance)
        {
            CurveConnectionData curveConnectionData = new CurveConnectionData(firstCurve, secondCurve);

            try
            {
                if (firstCurve != null && secondCurve != null)
                {
                    XYZ firstCurveStartPoint = CurveUtils.GetEndPoint(firstCurve, 0);
                    XYZ firstCurveEndPoint = CurveUtils.GetEndPoint(firstCurve, 1);
                    XYZ secondCurveStartPoint = CurveUtils.GetEndPoint(secondCurve, 0);
                    XYZ secondCurveEndPoint = CurveUtils.GetEndPoint(secondCurve, 1);

                    if (PointUtils.IsTwoPointsEqualByDoubleComparison(firstCurveStartPoint, secondCurveStartPoint, tolerance))
                    {
                        // Соединение 1-й начальной точки со 2-й начальной точкой
                        curveConnectionData.IsConnected = true;
                        curveConnectionData.ConnectionInfo = new CurveConnectionInfo(0, 0);
                    }

                    if (PointUtils.IsTwoPointsEqualByDoubleComparison(firstCurveStartPoint, secondCurveEndPoint, tolerance))
                    {
                        // Соединение 1-й начальной точки со 2-й конечной точкой
                        curveConnectionData.IsConnected = true;
                        curveConnectionData.ConnectionInfo = new CurveConnectionInfo(0, 1);
                    }

                    if (PointUtils.IsTwoPointsEqualByDoubleComparison(firstCurveEndPoint, secondCurveStartPoint, tolerance))
                    {
                        // Соединение 1-й конечной точки со 2-й начальной точкой
                        curveConnectionData.IsConnected = true;
                        curveConnectionData.ConnectionInfo = new CurveConnectionInfo(1, 0);
                    }

                    if (PointUtils.IsTwoPointsEqualByDoubleComparison(firstCurveEndPoint, secondCurveEndPoint, tolerance))
                    {
                        // Соединение 1-й конечной точки со 2-й конечной точкой
                        curveConnectionData.IsConnected = true;
                        curveConnectionData.ConnectionInfo = new CurveConnectionInfo(1, 1);
                    }
                }
            }
            catch
            {
                // Если что-то не работает, переходим дальше без остановки
            }

            return curveConnectionData;
        }
        #endregion
    }
}
