/*
 * An insert (window, door, opening) of a host as the split sees it: its location line projected
 * on the host's line, how far from it a split must stay, whether its ends are its own (or were
 * cut off where it overlaps another insert), whether it is wide enough to split around, and how
 * the host is split at it.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.DataClasses;
using LanmeNo.SplitExtentions.Enums;

namespace LanmeNo.SplitExtentions.Models
{
    public class HostInsert
    {
        public HostInsert(string guid, Curve locationLine, InsertCategory category, double splitDistance, bool isLeftSideOriginal, bool isRightSideOriginal, bool isProperWidth, InsertSplittingType splittingType)
        {
            Guid = guid;
            LocationLine = locationLine;
            Category = category;
            SplitDistance = splitDistance;
            IsLeftSideOriginal = isLeftSideOriginal;
            IsRightSideOriginal = isRightSideOriginal;
            IsProperWidth = isProperWidth;
            SplittingType = splittingType;
        }

        public string Guid { get; }

        public Curve LocationLine { get; }

        public InsertCategory Category { get; }

        public double SplitDistance { get; }

        public bool IsLeftSideOriginal { get; }

        public bool IsRightSideOriginal { get; }

        public bool IsProperWidth { get; }

        public InsertSplittingType SplittingType { get; }
    }
}
