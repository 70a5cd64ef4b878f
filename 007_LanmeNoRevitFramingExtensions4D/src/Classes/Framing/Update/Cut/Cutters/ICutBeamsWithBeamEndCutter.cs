/*
 * A way of cutting (or uncutting) a beam against the beams around it. Cut reports whether any of
 * the given beams was cut.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters
{
    public interface ICutBeamsWithBeamEndCutter
    {
        bool Cut<T>(T beam, IEnumerable<T> allVertical) where T : Element;
    }
}
