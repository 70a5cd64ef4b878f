/*
 * A frame member as the opening intersection checks take it: the instance, its location line and
 * the stud type it stands in the frame as. Written from its caller (OpeningUpdaterSupportNoggingsOnTop,
 * which hands the support noggings above openings to the opening intersector).
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Intersect
{
    public class LineAndFamilyInstance
    {
        public LineAndFamilyInstance(FamilyInstance familyInstance, StudType studType)
        {
            FamilyInstance = familyInstance;
            StudType = studType;
            Line = familyInstance?.GetLocationCurveLine();
        }

        public FamilyInstance FamilyInstance { get; }

        /// <summary>The location line of the instance; null for an instance without one.</summary>
        public Line Line { get; }

        public StudType StudType { get; }
    }
}
