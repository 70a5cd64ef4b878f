using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    // width (B) and height (H) of a framing member or its type, and the spec of the parameters they are read from.
    public static class FramingBeamUtils
    {
        public static double GetB(Element beam)
        {
            return BeamUtils.GetB(beam);
        }

        public static double GetH(Element beam)
        {
            return BeamUtils.GetH(beam);
        }

        public static ForgeTypeId GetBParameterUnitType(this Element beam)
        {
            return BeamUtils.GetBParameter(beam)?.Definition?.GetDataType() ?? SpecTypeId.Length;
        }

        public static ForgeTypeId GetHParameterUnitType(this Element beam)
        {
            return BeamUtils.GetHParameter(beam)?.Definition?.GetDataType() ?? SpecTypeId.Length;
        }
    }
}
