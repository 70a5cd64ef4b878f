/*
 * The volume of a beam as the log export lists it (002 CncExporter): its section b x h times its
 * cut length, in API units.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils
{
  public static partial class BeamUtils
  {
    public static double GetBeamVolume(this Element beam)
    {
      return beam.GetBeamB() * beam.GetBeamH() * GetCutLength(beam);
    }
  }
}
