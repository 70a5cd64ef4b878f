/*
 * Sets the left and right side flags on a plate beam from where openings cut its segment. The
 * three-argument overload runs first and may clear one flag when an uncut line shares an endpoint
 * with the split plate. The document is then regenerated, and each flag is set again for any
 * segment end an opening cuts. Exceptions are caught and ignored.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public static class PlateUpdateMiscUtils
    {
        public static void SetLeftRightParameter(Element beam, ProfileSegment segment, Curve unCutLine= null, DataClasses.FramingBeam splitFramingBeam= null)
        {
            // Clearing runs before the flags are set, so a cut-by-opening end wins. For example,
            // RIGHT_SIDE is cleared here but set back to true below if EndIsCuttedByOpening is
            // true.
            SetLeftRightParameter(beam, unCutLine, splitFramingBeam);
            try
            {
                DocumentRefreshUtils.RegenerateDocument(beam.Document);
                if (segment.StartIsCuttedByOpening)
                {
                    beam.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, true);
                }
                if (segment.EndIsCuttedByOpening)
                {
                    beam.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, true);
                }
            }
            catch
            {

            }
        }


        public static void SetLeftRightParameter(Element beam, Curve unCutLine, DataClasses.FramingBeam splitFramingBeam)
        {
            try
            {
                if (beam != null && unCutLine != null && splitFramingBeam != null)
                {
                    var plateLine = splitFramingBeam.LocationCurve.GetLine();
                    // At most one flag is cleared. Matching start points clear RIGHT_SIDE, and the
                    // end points are checked only when the start points differ.
                    if (PointUtils.IsTwoPointsEqual(CurveUtils.GetEndPoint(unCutLine, 0), CurveUtils.GetEndPoint(plateLine, 0)))
                    {
                        beam.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, false);
                    }
                    else if (PointUtils.IsTwoPointsEqual(CurveUtils.GetEndPoint(unCutLine, 1), CurveUtils.GetEndPoint(plateLine, 1)))
                    {
                        beam.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, false);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
