// Stands in for GongSolutions.Wpf.DragDrop.IDropInfo: the dragged item, the collection it is dropped into and the index it is inserted at.
using System.Collections;

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDropInfo
    {
        object Data { get; }

        IEnumerable TargetCollection { get; }

        int InsertIndex { get; }
    }
}
