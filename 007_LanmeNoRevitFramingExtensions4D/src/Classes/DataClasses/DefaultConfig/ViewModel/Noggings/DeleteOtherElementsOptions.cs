/*
 * Holds the single choice of how elements intersected by a nogging's bounding box are resolved.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public class DeleteOtherElementsOptions
    {
        public ElementIntersectsBoundingBoxResolveType DeleteOtherElementsThenNoggingIntersectsThemResolveType;
    }
}
