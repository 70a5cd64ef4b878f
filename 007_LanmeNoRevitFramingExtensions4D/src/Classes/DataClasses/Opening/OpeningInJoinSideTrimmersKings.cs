/*
 * What stands on each side of one opening of a joined opening: the joined opening's outer
 * trimmers and kings for the outermost openings, the in-between trimmers otherwise.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class OpeningInJoinSideTrimmersKings
    {
        public MainTrimmerStudManager LeftMainTrimmerStudsManager { get; set; }
        public SingleTrimmerStudManager LeftTrimmerManager { get; set; }
        public KingStudManager LeftKingManager { get; set; }

        public MainTrimmerStudManager RightMainTrimmerStudsManager { get; set; }
        public SingleTrimmerStudManager RightTrimmerManager { get; set; }
        public KingStudManager RightKingManager { get; set; }

        /// <summary>The beams of the kings next to the opening, on its left and right.</summary>
        public void GetMostInsideKingStuds(Document doc, out List<FamilyInstance> leftBeams, out List<FamilyInstance> rightBeams)
        {
            leftBeams = LeftKingManager?.GetLeftSegment()?.GetAllBeams(doc) ?? new List<FamilyInstance>();
            rightBeams = RightKingManager?.GetRightSegment()?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        /// <summary>
        /// The beams of the trimmers next to the opening, on its left and right: the outer trimmers
        /// of the joined opening or the trimmers between openings, those the filter lets through.
        /// </summary>
        public void GetMostInsideTrimmerStuds(Document doc, out List<FamilyInstance> leftBeams, out List<FamilyInstance> rightBeams,
            Predicate<TrimmerStudManager> filter = null)
        {
            leftBeams = new List<FamilyInstance>();
            rightBeams = new List<FamilyInstance>();

            if (LeftMainTrimmerStudsManager != null && (filter == null || filter(LeftMainTrimmerStudsManager)))
            {
                leftBeams.AddRange(LeftMainTrimmerStudsManager.GetLeftBeams(doc));
            }

            if (LeftTrimmerManager != null && (filter == null || filter(LeftTrimmerManager)))
            {
                leftBeams.AddRange(LeftTrimmerManager.GetAllBeams(doc));
            }

            if (RightMainTrimmerStudsManager != null && (filter == null || filter(RightMainTrimmerStudsManager)))
            {
                rightBeams.AddRange(RightMainTrimmerStudsManager.GetRightBeams(doc));
            }

            if (RightTrimmerManager != null && (filter == null || filter(RightTrimmerManager)))
            {
                rightBeams.AddRange(RightTrimmerManager.GetAllBeams(doc));
            }
        }
    }
}
