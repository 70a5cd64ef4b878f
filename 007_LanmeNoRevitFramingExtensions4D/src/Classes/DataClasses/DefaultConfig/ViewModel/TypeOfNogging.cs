/*
 * Nogging kinds (short, long, vertical, free vertical, opening-cut and additional horizontal),
 * numbered 0 to 5.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public enum TypeOfNogging
    {
        ShortNogging = 0,
        LongNogging = 1,
        VerticalNogging = 2,
        VerticalFreeNogging = 3,
        CutOpeningsNogging = 4,
        HorizontalAdditionalNogging = 5,
    }
}
