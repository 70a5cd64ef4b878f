/*
 * The settings of the cripple studs below an opening: besides the shared spacing, whether the
 * first one is turned 180° and whether they line up with the top cripples.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

public class BottomCrippleSettings : CrippleSettingsBase
{
    public bool Rotate180First { get; set; }

    public bool AlignBottomCripplesWithTopCripples { get; set; }
}
