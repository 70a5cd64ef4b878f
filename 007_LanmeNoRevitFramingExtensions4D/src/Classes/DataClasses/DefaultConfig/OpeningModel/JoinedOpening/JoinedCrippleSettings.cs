/*
 * Extends TopCrippleSettings with a start offset and a placement flag, and can be built from an
 * existing TopCrippleSettings instance.
 */
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;

public class JoinedCrippleSettings : TopCrippleSettings
{
  public double StartOffset { get; set; }
  public bool TopCripplesPlacingByVirtualHeader { get; set; }
  /// <summary>
  /// Leaves StartOffset at 0 and the flag false.
  /// </summary>
  public JoinedCrippleSettings(){}

  public JoinedCrippleSettings(TopCrippleSettings settings)
  {
    ReflectionUtils.CopyBaseClassValuesToDerivedClass(settings, this);
  }
}
