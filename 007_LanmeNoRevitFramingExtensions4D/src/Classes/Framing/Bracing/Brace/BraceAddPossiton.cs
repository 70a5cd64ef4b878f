/*
 * Side a brace is added on, with NONE as the default value 0.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace
{
    public enum BraceAddPossiton
    {
        NONE = 0,
        ToExternalSide = 1,
        ToInternalSide = 2,
        ToCenter =3,
        ToCenterSided =4,
    }
}
