/*
 * Groups one side's processing results: trim operations, blocked-area boundaries as curve loops,
 * and the operations for those blocked areas.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.Service.CncDataFormat;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    internal class SideProcessingResult
    {
        public List<ComponentOperation> TrimOperations { get; set; }
        public List<List<Curve>> BlockedAreasLoops { get; set; }
        public List<ComponentOperation> BlockedAreaOperations { get; set; }

    }
}
