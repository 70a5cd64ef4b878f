/*
 * Creates or updates the king studs on both sides of a single opening. The constructors capture
 * the host, its document, the frame, level, intersection provider, framing manager, opening uid
 * and deleted-element manager; the FrameOpening overload takes the uid from the opening's info.
 * CreateUpdateKingStuds reads the opening's king stud manager and handles each side that has
 * segments. For that side it passes the custom king type, the side's segment, a push vector and
 * the side offset to CreateUpdateKingStudsBySide. The left side uses the negated start-to-end wall
 * direction and the right side the negated end-to-start direction, so the two sides push in
 * opposite directions along the wall.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters {
    public partial class KingUpdater {
        private readonly FramingHost _frameHost;
        private readonly Document _doc;
        private readonly TotalFrame _frame;
        private readonly Level _frameHostLevel;
        private readonly IProfileIntersectionProvider _intersectManager;
        private readonly WallFramingManager _frameManager;
        private readonly string _openingUid;
        /// <summary>
        /// Kept for the side-update step; it is only stored here.
        /// </summary>
        readonly IDeletedVerticalOpeningElementsManager _deletedElementManager;
        public KingUpdater(FramingHost frameHost, TotalFrame frame, FrameOpening fOpening, Level frameHostLevel, IProfileIntersectionProvider intersectManager,
                           WallFramingManager frameManager, IDeletedVerticalOpeningElementsManager deletedElementManager) : this(frameHost, frame, fOpening.OpeningInfo.OpeningUID, frameHostLevel, intersectManager, frameManager, deletedElementManager) { }

        public KingUpdater(FramingHost frameHost, TotalFrame frame, string openingUid, Level frameHostLevel, IProfileIntersectionProvider intersectManager,
                           WallFramingManager frameManager, IDeletedVerticalOpeningElementsManager deletedElementManager) {
            _frameHost = frameHost;
            // The document always comes from the host, so it matches the document the host
            // elements live in.
            _doc = frameHost.Document;
            _frame = frame;
            _frameHostLevel = frameHostLevel;
            _intersectManager = intersectManager;
            _frameManager = frameManager;
            _openingUid = openingUid;
            _deletedElementManager = deletedElementManager;
        }

        /// <summary>
        /// Does nothing when the opening or its king stud manager is null, and skips a side whose
        /// stud list has no segments. Any exception is swallowed, so a failing opening leaves the
        /// call silent rather than stopping the caller.
        /// </summary>
        public void CreateUpdateKingStuds(FrameOpening fOpening) {
            try {
                KingStudManager kingStudManager = fOpening?.KingStudsManager;
                if (kingStudManager != null) {

                    // LEFT SIDE
                    if (kingStudManager.LeftStuds?.Segments != null  && kingStudManager.LeftStuds.Segments.Count > 0) {
                        VerticalFrameSegment leftSegment = kingStudManager.GetLeftSegment();
                        // Negating the start-to-end direction gives the left push vector, which
                        // points toward the wall start.
                        XYZ pushVectorLeft = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ().Negate();
                        // Left-side custom king type and left side offset go together with
                        // FrameSide.Left; mixing in the right-side settings would frame the wrong
                        // side.
                        CreateUpdateKingStudsBySide(fOpening.OpeningSettings.CustomKingType.CustomKingTypeLeft, leftSegment, pushVectorLeft, fOpening.GetSideOffsetForKingLeft(), FrameSide.Left);
                    }

                    // RIGHT SIDE
                    if (kingStudManager.RightStuds?.Segments != null  && kingStudManager.RightStuds.Segments.Count > 0) {
                        VerticalFrameSegment rightSegment = kingStudManager.GetRightSegment();
                        // Negating end-to-start makes the right push vector point toward the wall
                        // end, opposite to the left one.
                        XYZ pushVectorRight = _frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ().Negate();
                        CreateUpdateKingStudsBySide(fOpening.OpeningSettings.CustomKingType.CustomKingTypeRight, rightSegment, pushVectorRight, fOpening.GetSideOffsetForKingRight(), FrameSide.Right);
                    }
                }
            }
            catch { }
        }


    }
}
