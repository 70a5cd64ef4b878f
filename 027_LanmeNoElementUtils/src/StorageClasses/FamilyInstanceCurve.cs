using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.ElementUtils.StorageClasses
{
    public class FamilyInstanceCurve
    {
        public FamilyInstanceCurve() { }
        public FamilyInstanceCurve(FamilyInstance instance, Curve curve, Plane trussLocationLinePlane)
        {
            _trussLocationLinePlane = trussLocationLinePlane;
            InstanceElement = instance;
            CurveOfInstance = curve;
        }

        public FamilyInstance InstanceElement;

        /// <summary>
        /// Кривая на семействе.
        /// </summary>
        public Curve CurveOfInstance;

        /// <summary>
        /// Точка на семействе.
        /// </summary>
        public XYZ PointOfInstance;

        /// <summary>
        /// Угол наклона семейства.
        /// </summary>
        public double HorizontalSlopeAngle;

        /// <summary>
        /// Плоскость по отношению к которой рассчитывается угол наклона.
        /// </summary>
        private Plane _trussLocationLinePlane;

        /// <summary>
        /// Задать угол наклона для InstanceElement относительно плоскости.
        /// </summary>
        public bool SetSlopeAngleForInstanceByHorizontalPlane()
        {
            try
            {
                if (CurveOfInstance != null && InstanceElement != null)
                {
                    return ParameterUtilsAc.SetParameterValue(InstanceElement, "Slope", AngleUtils.GetAngleWithPlain(CurveOfInstance as Line, _trussLocationLinePlane, true));
                }
            }
            catch
            {
                //ignore
            }
            return false;
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
