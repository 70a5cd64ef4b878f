/*
 * Reports whether a parsed beam, a parsed element or a Revit element is a nailing-free-zone
 * member, read from its Boolean "Nailing Free Zone" instance or type parameter. The wrapper
 * overloads unwrap down to the element and return false when any link is null.
 */
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.ExtensionMethods;

public static class IParsedBeamExtensions
{
  public static bool IsNailingFreeZoneMember(this IParsedBeamWithCuts parsedBeam)
  {
    return parsedBeam?.ParsedBeam?.IsNailingFreeZoneMember() == true;
  }

  public static bool IsNailingFreeZoneMember(this IParsedBeam parsedBeam)
  {
    return parsedBeam?.E?.IsNailingFreeZoneMember() == true;
  }

  public static bool IsNailingFreeZoneMember(this IParsedElement parsedBeam)
  {
    return parsedBeam?.E?.IsNailingFreeZoneMember() == true;
  }

  public static bool IsNailingFreeZoneMember(this Element elem)
  {
    return elem.GetParameterValueInstaceOrTypeBooleanNotNulable("Nailing Free Zone");
  }
}
