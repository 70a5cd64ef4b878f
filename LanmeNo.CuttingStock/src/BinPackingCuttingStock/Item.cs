/*
 * One piece to cut: its place in the export order, the log it is and the length it takes from a
 * stock (saw kerf included). Written from its callers in 002 LanmeNo.CncUtils.
 */
using LanmeNo.ElementExtentions.StorageClasses.CNC;

namespace LanmeNo.CuttingStock.BinPackingCuttingStock
{
    public class Item
    {
        public Item(int index, WallFrameElement cncElement, double length)
        {
            Index = index;
            CNCELEMENT = cncElement;
            Length = length;
        }

        public int Index { get; }

        public WallFrameElement CNCELEMENT { get; }

        public double Length { get; }
    }
}
