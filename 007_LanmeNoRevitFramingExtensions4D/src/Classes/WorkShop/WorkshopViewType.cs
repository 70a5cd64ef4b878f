namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    // a workshop view made by Revit for an assembly, or a free section view.
    public enum WorkshopViewType
    {
        AssemblyView,
        FreeSectionView
    }
}
