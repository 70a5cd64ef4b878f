// Stands in for Revit's Autodesk.Revit.DB.CurtainGrid: the grid of a curtain wall, system or roof.
using System.Linq;
using System.Collections.Generic;
namespace Autodesk.Revit.DB
{
    public class CurtainGrid
    {
        /// <summary>Stand-in only: the cells returned by GetCurtainCells.</summary>
        public ICollection<CurtainCell> Cells { get; set; } = new List<CurtainCell>();

        public ICollection<ElementId> MullionIds { get; set; } = new List<ElementId>();

        public ICollection<ElementId> PanelIds { get; set; } = new List<ElementId>();

        public ICollection<ElementId> UGridLineIds { get; set; } = new List<ElementId>();

        public ICollection<ElementId> VGridLineIds { get; set; } = new List<ElementId>();

        /// <summary>The stand-in grid knows no outline: the new line has no curve and no segments.</summary>
        public CurtainGridLine AddGridLine(bool isUGridLine, XYZ position, bool oneSegmentOnly) => new CurtainGridLine { IsUGridLine = isUGridLine };

        public ICollection<CurtainCell> GetCurtainCells() => Cells.ToList();

        public ICollection<ElementId> GetMullionIds() => MullionIds.ToList();

        public ICollection<ElementId> GetPanelIds() => PanelIds.ToList();

        public ICollection<ElementId> GetUGridLineIds() => UGridLineIds.ToList();

        public ICollection<ElementId> GetVGridLineIds() => VGridLineIds.ToList();
    }
}
