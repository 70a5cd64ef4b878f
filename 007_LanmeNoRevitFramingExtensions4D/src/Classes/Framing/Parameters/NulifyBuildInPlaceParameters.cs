/*
 * Gives the "Build in Place" flag of a frame's members a value where it has none: a member whose flag
 * is empty (null) gets false, a member its custom join made build-in-place keeps true. Written from
 * FramingUpdater (after the members are made) and OpeningModifyer ("Build-in-place parameters are set
 * to false before the short update").
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Parameters
{
    public class NulifyBuildInPlaceParameters
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public NulifyBuildInPlaceParameters(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        public void SetBuildInPlaceToFalse()
        {
            if (_frame == null) return;
            foreach (var beam in _frame.GetAllFrameBeams(_doc))
            {
                var parameter = beam.LookupParameter(GLOBAL_PARAMETERS.BUILD_IN_PLACE);
                if (parameter != null && !parameter.HasValue) beam.SetBuildInPlace(false);
            }
        }
    }
}
