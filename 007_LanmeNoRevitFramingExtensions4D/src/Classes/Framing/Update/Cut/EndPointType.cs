/*
 * Which end of a member a cut or its CNC inversion applies to: none, the start, the end or both.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    public enum EndPointType
    {
        None,
        Start,
        End,
        Both
    }
}
