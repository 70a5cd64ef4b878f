using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Bounding
{
    // bounding box of an opening's members (kings, trimmers, cripples, headers, sills), with the opening and stud type they belong to.
    public partial class OrientedBoundingBoxFromElementsWithOpeningInfo : OrientedBoundingBoxFromElements
    {
        public string OpeningUid;

        public StudType StudType = StudType.INVALID;

        public List<FamilyInstance> Beams = new List<FamilyInstance>();

        public OrientedBoundingBoxFromElementsWithOpeningInfo(XYZ boxFacingDirection, XYZ boxWidthDirection, XYZ boxTopDirection, string tag = null)
            : base(boxFacingDirection, boxWidthDirection, boxTopDirection, tag)
        {
        }

        public void AddBeamsWithType(List<FamilyInstance> beams, StudType studType, bool useEndAlso = false)
        {
            StudType = studType;
            if (beams != null)
            {
                Beams.AddRange(beams);
            }
            Add(beams, useEndAlso);
        }

        // extent of the box along its top direction.
        public double GetHeight()
        {
            return GetDistanceInVector(boxTopDirection);
        }
    }
}
