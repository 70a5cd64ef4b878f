using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Binding;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Schemas;

namespace LanmeNo.Revit.Extentions.InsertElements.Grouping
{
    /// <summary>
    /// What a grid member keeps as XML in its schema entity (the ElementInfo field of VGridSchema,
    /// the TypeName field of GroupingSchema): its 1-based place in the grid, the group it is bound
    /// to and, when written through a grid manager, the grid's settings and lock state.
    /// XIndex and YIndex are -1 when the element has no place in a grid.
    /// </summary>
    public class MepSchemaSubclass
    {
        public int XIndex = -1;
        public int YIndex = -1;
        public bool IsMaster;
        public GroupToGroupBinding binding;
        public VirtualGridInfo GridInfo;
        public LockedGroupExtendInfo ExtendInfo;

        public MepSchemaSubclass() { }

        public MepSchemaSubclass(int x, int y, bool isMaster, VirtualGridInfo gridInfo, LockedGroupExtendInfo extendInfo)
        {
            XIndex = x;
            YIndex = y;
            IsMaster = isMaster;
            GridInfo = gridInfo;
            ExtendInfo = extendInfo;
        }
    }
}
