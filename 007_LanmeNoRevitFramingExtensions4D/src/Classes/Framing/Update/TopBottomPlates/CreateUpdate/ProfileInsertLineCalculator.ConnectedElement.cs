/*
 * The member a stud meets on a plate segment: of the beams placed on the segment, the one nearest
 * the frame's inside. Written from its caller (ReconnectStudToPlateSolidInSteeped).
 */
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public static partial class ProfileInsertLineCalculator
    {
        /// <summary>
        /// The beam on the segment a stud of studType connects to, with the middle of the segment: a bottom
        /// stud meets the highest beam, any other the lowest (along the frame's bottom-to-top direction).
        /// Null when no beam is placed on the segment.
        /// </summary>
        public static PointAndElement GetConnectedElement(TotalFrame frame, Document doc, ProfileSegment segment, StudType studType)
        {
            Curve curve = segment?.ProfileCurve?.GetCurve();
            var beams = segment?.GetAllBeams(doc).Where(b => b?.Location is LocationCurve).ToList();
            if (curve == null || beams == null || beams.Count == 0)
            {
                return null;
            }
            XYZ up = frame.CommonWallFrameInfo.FrameV.BottomToTop;
            var ordered = beams.OrderBy(b => ((LocationCurve)b.Location).Curve.Evaluate(0.5, true).DotProduct(up)).ToList();
            FamilyInstance beam = studType == StudType.BottomStud ? ordered.Last() : ordered.First();
            return new PointAndElement(curve.Evaluate(0.5, true), beam);
        }
    }
}
