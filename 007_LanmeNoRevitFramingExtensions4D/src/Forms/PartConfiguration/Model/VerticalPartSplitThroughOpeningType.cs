/*
 * How vertical sheathing splits run at an opening: through everything, or through everything except
 * the opening's own members (cripples and trimmers above and below it).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public enum VerticalPartSplitThroughOpeningType
    {
        Throughtout,
        ThroughtoutExecptOpening
    }
}
