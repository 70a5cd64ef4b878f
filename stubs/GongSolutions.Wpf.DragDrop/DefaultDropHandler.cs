// Stands in for GongSolutions.Wpf.DragDrop.DefaultDropHandler: the plain drop handler, which moves the dropped item to the insert
// index of the target collection (an item dropped below its own place lands one earlier, as the item is taken out first).
using System.Collections;

namespace GongSolutions.Wpf.DragDrop
{
    public class DefaultDropHandler : IDropTarget
    {
        public virtual void DragOver(IDropInfo dropInfo)
        {
        }

        public virtual void Drop(IDropInfo dropInfo)
        {
            if (dropInfo?.Data == null || !(dropInfo.TargetCollection is IList list))
                return;

            var insertIndex = dropInfo.InsertIndex;
            var oldIndex = list.IndexOf(dropInfo.Data);
            if (oldIndex >= 0)
            {
                list.RemoveAt(oldIndex);
                if (oldIndex < insertIndex)
                    insertIndex--;
            }
            if (insertIndex < 0 || insertIndex > list.Count)
                insertIndex = list.Count;
            list.Insert(insertIndex, dropInfo.Data);
        }
    }
}
