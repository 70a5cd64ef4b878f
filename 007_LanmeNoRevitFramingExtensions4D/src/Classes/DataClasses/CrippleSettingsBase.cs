/*
 * What the top and bottom cripple blocks of an opening share: how their studs are spaced (by
 * spacing or by count), where the first one starts, and whether the trimmer family is used for
 * them. The defaults are those of the opening configuration: spaced 2 ft apart, one stud.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

public class CrippleSettingsBase
{
    public CrippleSpacingType SpacingType { get; set; }

    public double StartOffset { get; set; }

    public bool DistributeBySpacing { get; set; } = true;

    public int StudCount { get; set; } = 1;

    public double Spacing { get; set; } = 2d;

    public bool UseTrimmerFamilyForTopCripples { get; set; }
}
