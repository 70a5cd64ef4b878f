/*
 * Runtime data for one placed sleeper: an index starting at 1, its curve, its instance and its
 * host model.
 */
using Autodesk.Revit.DB;
using LanmeNo.SplitExtentions.Models;

namespace  LanmeNo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.DTO
{
    public class InsertedSleeperData
    {
        public int SleeperIndex { get; set; } = 1;
        public Curve LC { get; set; }
        public FamilyInstance Sleeper { get; set; }
        public HostSplitM HostModel { get; set; } 
        /// <summary>
        /// Invalid when the sleeper, its symbol or its family is null.
        /// </summary>
        public FamilyPlacementType PlacementType => Sleeper?.Symbol?.Family?.FamilyPlacementType ?? FamilyPlacementType.Invalid;
    }
}
