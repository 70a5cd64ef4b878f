/*
 * How inserts split a host: for windows, doors, system (and profile) openings and other inserts,
 * the distance a split keeps from the insert and the width below which an insert is not split
 * around. Openings of other kinds (mixed, dependent, unknown) don't split.
 */
using LanmeNo.GeometryAnalyzer.DataClasses;

namespace LanmeNo.SplitExtentions.Persistance
{
    public class SplitByElementsSettings
    {
        public bool SplitByOpenings { get; set; }

        public double WindowSplitDistance { get; set; }

        public double MinSplittingWindowWidth { get; set; }

        public double DoorSplitDistance { get; set; }

        public double MinSplittingDoorWidth { get; set; }

        public double GenericSplitDistance { get; set; }

        public double MinSplittingGenericWidth { get; set; }

        public double SystemSplitDistance { get; set; }

        public double MinSplittingSystemWidth { get; set; }

        public bool IsOpeningPropperForCategory(InsertCategory category) =>
            category is InsertCategory.Window or InsertCategory.Door or InsertCategory.Generic or InsertCategory.Opening or InsertCategory.System;

        public double GetMinimalOpeningWidthForCategory(InsertCategory category) => category switch
        {
            InsertCategory.Window => MinSplittingWindowWidth,
            InsertCategory.Door => MinSplittingDoorWidth,
            InsertCategory.Opening or InsertCategory.System => MinSplittingSystemWidth,
            _ => MinSplittingGenericWidth
        };

        public double GetOpeningOffsetForCategory(InsertCategory category) => category switch
        {
            InsertCategory.Window => WindowSplitDistance,
            InsertCategory.Door => DoorSplitDistance,
            InsertCategory.Opening or InsertCategory.System => SystemSplitDistance,
            _ => GenericSplitDistance
        };
    }
}
