// Stands in for GongSolutions.Wpf.DragDrop.IDropTarget: what an element's drop handler does when items are dragged over and dropped on it.
namespace GongSolutions.Wpf.DragDrop
{
    public interface IDropTarget
    {
        void DragOver(IDropInfo dropInfo);

        void Drop(IDropInfo dropInfo);
    }
}
