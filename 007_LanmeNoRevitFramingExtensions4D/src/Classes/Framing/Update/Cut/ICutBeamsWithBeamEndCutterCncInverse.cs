/*
 * Cuts beams with a beam's end, leaving those whose end cut was turned into its CNC inverse by the
 * separate command.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    public interface ICutBeamsWithBeamEndCutterCncInverse
    {
        bool Cut<T>(T beam, IEnumerable<T> allVertical) where T : Element;

        bool ElementIsInversedWithSeparateCommandDoNotAllowToCut(FamilyInstance beam, EndPointType cutEndPoint);
    }
}
