/*
 * Two cripple patterns, Pratt (0) and Warren (1), each with a matching Description.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public enum CrippleType
    {
        [System.ComponentModel.Description("Pratt")]
        Pratt = 0,
        [System.ComponentModel.Description("Warren")]
        Warren = 1,
    }
}
