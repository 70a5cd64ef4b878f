/*
 * The settings of the cripple studs above an opening: besides the shared spacing, their panel
 * type, diagonal placing with its offset, a 180° rotation, verticals in the header and sill, and
 * whether the cripples below the opening are made the same as these.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

public class TopCrippleSettings : CrippleSettingsBase
{
    public CrippleType PanelType { get; set; }

    public bool DiagonalPlacing { get; set; }

    public double DiagonalOffset { get; set; }

    public bool Rotate180 { get; set; }

    public bool CreateVerticalsInHeaderSill { get; set; }

    /// <summary>Whether the bottom cripples are made the same as the top ones.</summary>
    public bool TopAndBottomCripplesAreSame { get; set; }
}
