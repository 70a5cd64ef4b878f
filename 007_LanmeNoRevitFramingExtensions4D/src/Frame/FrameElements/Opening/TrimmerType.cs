/*
 * Where a trimmer stud of an opening starts and ends: on the bottom frame (bottom plate), on the
 * sill (or on the lowest member of a split sill), on the header (or on the upper member of a split
 * header), on the top support header or on the top frame. Configurations store it by name.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening
{
    public enum TrimmerType
    {
        BottomFrameToTopFrame,
        HeaderToTopFrame,
        BottomFrameToTopSupportHeader,
        BottomFrameToHeader,
        SillToHeader,
        SplittedSillToHeader,
        SillToSplittedHeader,
        SplittedSillToSplittedHeader,
        BottomFrameToSill,
        SillToTopFrame
    }
}
