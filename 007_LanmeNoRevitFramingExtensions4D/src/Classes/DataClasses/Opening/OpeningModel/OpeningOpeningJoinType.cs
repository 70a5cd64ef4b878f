/*
 * Kinds of opening-to-opening join, with Invalid placed at 1 between them.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel
{
    public enum OpeningOpeningJoinType
    {
        WindowToWindow = 0,
        Invalid = 1,
        DoorToWindow = 2
    }
}
