/*
 * Boxes around a frame's own members that limit where other members may go: one box to a member,
 * so a caller that finds a box crossing a new member knows exactly which member is in the way.
 * The members are read with the limiting-boxes options, which leave vertical blocks out of the
 * additional studs.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits
{
    public static class LimiitingFrameBoxesUtils
    {
        /// <summary>
        /// A box for each member of the frame of one of the given kinds.
        /// </summary>
        public static List<OrientedBoundingBoxFromElements> GetBoxes(TotalFrame frame, Document doc, List<StudType> studTypes)
        {
            return GetBoxes(frame, doc, studTypes, new List<string>());
        }

        /// <summary>
        /// The top and bottom plates: noggings stop at them and are never laid across them.
        /// </summary>
        public static List<OrientedBoundingBoxFromElements> GetProtectionBoxesCantOverlapPlates(TotalFrame frame, FramingHost frameHost)
        {
            return GetBoxes(frame, frameHost.Document, new List<StudType> { StudType.TopStud, StudType.BottomStud, StudType.BottomPlate });
        }

        /// <summary>
        /// The studs a top cripple ridge member may not stand beside: regular studs and top cripples, and the
        /// ridge cripples themselves (a member's own box is skipped by the caller).
        /// </summary>
        public static List<OrientedBoundingBoxFromElements> GetProtectionBoxesCantAddCripples(TotalFrame frame, FramingHost frameHost)
        {
            return GetBoxes(frame, frameHost.Document, new List<StudType> { StudType.RegularStud, StudType.TopCrippleStud, StudType.TopCrippleRidgeStud });
        }

        /// <summary>
        /// The secondary vertical members (cripples, kings, trimmers, wall ends, additional and
        /// ridge studs, or the kinds given) that a nogging row splitting studs must respect; the
        /// row's own members are left out.
        /// </summary>
        public static List<OrientedBoundingBoxFromElements> GetProtectionBoxesCantSecondaryVerticalStud(NoggingsManager nm, TotalFrame frame, FramingHost frameHost, List<StudType> studTypes)
        {
            var ownBeams = nm?.GetAllBeams(frameHost.Document).Select(x => x.UniqueId).ToList() ?? new List<string>();
            return GetBoxes(frame, frameHost.Document, studTypes ?? VerticalFreeNoggingsFromHorSplitter.GetVerticalAdditionalStudsFroSplit(), ownBeams);
        }

        private static List<OrientedBoundingBoxFromElements> GetBoxes(TotalFrame frame, Document doc, List<StudType> studTypes, List<string> skippedUids)
        {
            var boxes = new List<OrientedBoundingBoxFromElements>();
            try
            {
                foreach (FamilyInstance beam in frame.GetBeams(doc, studTypes, FrameBeamsOptions.GetLimitingFrameBoxesOptions()))
                {
                    if (beam == null || skippedUids.Contains(beam.UniqueId))
                        continue;

                    var box = new OrientedBoundingBoxFromElements(frame.CommonWallFrameInfo.FrameV);
                    box.Add(new List<FamilyInstance> { beam });
                    boxes.Add(box);
                }
            }
            catch
            {
                // whatever was collected before the failure is returned
            }
            return boxes;
        }
    }
}
