using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.AnalyticalModel
{
    /// <summary>
    /// This class is used to set Analytical framing elements .
    /// That will help for users to dimension correct assmbly dimension in type view
    /// It is a fail save class the nothing will be done if and error or somethins unwanted happends
    /// </summary>
    public class FrameElementsAnalyticalLinesOnFramePlane
    {
        private readonly TotalFrame _frame;
        private readonly FrameDatumPlane _frameDatumPlane;
        private readonly Document _doc;

        public FrameElementsAnalyticalLinesOnFramePlane(TotalFrame frame, FrameDatumPlane frameDatumPlane, Document doc)
        {
            _frame = frame;
            _frameDatumPlane = frameDatumPlane;
            _doc = doc;
        }

        /// <summary>
        /// Will change the orientation of the analytical curve in a such way that it will a projection of Framing element main avis, not wall main axis
        /// </summary>
        public void SetAnalyticalCurvesOnFramePlane()
        {
            if (_frame != null && _doc != null && _frameDatumPlane != null)
            {
                foreach (var item in _frame.GetAllFrameBeams(_doc, false))
                {
                    OffsetAnalyticalCurveToFrameCenterIfNeeded(item);
                }
            }
        }

        private void OffsetAnalyticalCurveToFrameCenterIfNeeded(FamilyInstance beam)
        {
            try
            {
                //IF single we do it, if multi curve we ignore it
                if (AnalyticalModelUtilities.GetAnalyticalElement(beam) is AnalyticalMember anl)
                {
                    if (anl.IsSingleCurve())
                    {
                        var curve = anl.GetCurve();
                        var directionToOffset = CurveUtils.GetMiddlePointOfCurve(_frameDatumPlane.PushCurveOnPlane(curve)) - CurveUtils.GetMiddlePointOfCurve(curve);
                        if (!PointUtils.IsTwoPointsEqual(directionToOffset, XYZ.Zero))
                        {
                            var trans = Transform.CreateTranslation(directionToOffset);
                            curve = curve.CreateTransformed(trans);
                            anl.SetCurve(curve);
                        }
                    }
                }
            }
            catch { }
        }
    }
}
