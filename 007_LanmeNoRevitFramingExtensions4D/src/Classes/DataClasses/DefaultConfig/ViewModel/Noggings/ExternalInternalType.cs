/*
 * Orientation options whose captions differ from the member names: ByHostNormal shows Diagonal,
 * Vertically shows Vertical, and ObsoleteOldNoggings shows as Previous.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum ExternalInternalType
    {
        [LocalizationKey("labelDiagonal", "Diagonal")]
        ByHostNormal=0,
        [LocalizationKey("globalCaptionVertical", "Vertical")]
        Vertically=1,
        [LocalizationKey("labelAsPrevious", "as Previous")]
        ObsoleteOldNoggings=2,
    }
}
