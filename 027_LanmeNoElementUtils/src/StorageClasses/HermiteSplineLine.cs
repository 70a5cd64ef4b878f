/*
 * Keeps a Hermite spline's control points and periodic flag as plain XYZPoint data and can rebuild
 * a Revit HermiteSpline from them. The constructor copies the points out of the spline.
 * GetHermiteSpline converts the points back to XYZ values and creates a new spline.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.ElementUtils.StorageClasses
{
    /// <summary>
    /// Данные эрмитова сплайна.
    /// </summary>
    public class HermiteSplineLine
    {
        public bool IsPeriodic;

        public List<XYZPoint> ControlPoints;

        public HermiteSplineLine() { }

        public HermiteSplineLine(HermiteSpline hermiteSpline)
        {
            if (hermiteSpline != null)
            {
                // If the spline or its control points are null, IsPeriodic stays false and
                // ControlPoints stays null.
                if (hermiteSpline.ControlPoints != null)
                {
                    IsPeriodic = hermiteSpline.IsPeriodic;


                    ControlPoints = new List<XYZPoint>();
                    foreach (var item in hermiteSpline.ControlPoints)
                    {
                        ControlPoints.Add(new XYZPoint(item));
                    }
                }
            }
        }

        private IList<XYZ> GetXYZArray()
        {
            // Null ControlPoints gives null here, not an empty list.
            IList<XYZ> arrayXYZ = null;
            if(ControlPoints != null)
            {
                arrayXYZ = new List<XYZ>();
                foreach (var item in ControlPoints)
                {
                    arrayXYZ.Add(new XYZ(item.X,item.Y, item.Z));
                }
            }
            return arrayXYZ;
        }

        public HermiteSpline GetHermiteSpline(UIApplication uiApp)
        {
            // Each call creates a new spline from the stored points and the periodic flag.
            return HermiteSpline.Create(GetXYZArray(), IsPeriodic);
        }
    }
}
