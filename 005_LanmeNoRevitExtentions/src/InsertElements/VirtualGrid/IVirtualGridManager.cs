using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Binding;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Schemas;

namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid
{
    /// <summary>
    /// What the parameter form, the grid info, the grouping schema and the binding controllers
    /// read from and ask of the manager of one virtual grid (VirtualGridManager).
    /// </summary>
    public interface IVirtualGridManager
    {
        /// <summary>While set, the grid is not regenerated and CheckBinding returns null.</summary>
        bool IsLocked { get; set; }

        VirtualGridInfo GridInfo { get; }

        VirtualGrid VGrid { get; }

        LockedGroupExtendInfo ExtendedInfo { get; }

        GroupToGroupBinding Binding { get; }

        Document Doc { get; }

        SpatialElement Space { get; }

        FamilyInstance VgSubComponent { get; }

        FamilySymbol GridFs { get; }

        string VGridID { get; }

        bool CanChangeElementElevation { get; }

        int RealSubComponentCount { get; }

        IElementInsertion InsertManager { get; }

        bool CheckRule(string ruleName, double value);

        XYZ[,] GetCoords();

        List<InsertedElement> GetGroupElementsXY(List<FamilyInstance> groupElements);

        List<InsertedElement> CheckBinding(GroupToGroupBinding groupToGroupBinding);

        void UpdateVirtualGridProxy(VirtualGridInfo gridInfo, string groupID = "", GroupToGroupBinding binding = null, bool overideWidthLength = true);
    }
}
