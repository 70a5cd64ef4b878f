/*
 * Keeps the top trimmer studs of one frame opening in step with the opening. For each beam slot of
 * a side segment, it decides whether to reuse and move the existing beam, create a new one, or
 * delete it. The decision rests on the insert line's direction, the presence of a header, a
 * minimum length and the shared overlay manager. Kept beams then get rotation, row, roof slope and
 * top slope parameters. They are registered with the overlay manager so later studs can check
 * against them.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
    public partial class TopTrimmerUpdaterCustom : IUpdater
    {
        protected readonly WallFramingManager _frameManager;
        protected readonly FramingHost _frameHost;
        protected readonly TotalFrame _frame;
        protected readonly Level _level;
        protected readonly Document _doc;
        protected readonly IProfileIntersectionProvider _intersectManager;

        /// <summary>
        /// Null when built through the joined-opening subclass; then only the overloads that take
        /// an explicit segment and header do real work.
        /// </summary>
        private readonly FrameOpening _fOpening;

        public TopTrimmerUpdaterCustom(WallFramingManager frameManager, FrameOpening fOpening,
            IProfileIntersectionProvider intersectManager)
        {
            _frameManager = frameManager;
            _frameHost = frameManager.FrameHost;
            _frame = frameManager.Frame;
            _level = frameManager.FrameHostLevel;
            _doc = frameManager.FrameHost.Document;
            _intersectManager = intersectManager;
            _fOpening = fOpening;
        }

        /// <summary>
        /// Handles both sides in turn. The left side pushes along LeftToRight and the right side
        /// along its negation, each with its own side offset from the opening.
        /// </summary>
        public void Update()
        {
            try
            {
                if (_fOpening?.TopTrimmerStudsManager != null)
                {
                    // left
                    Update(_fOpening.TopTrimmerStudsManager.GetLeftSegment(),
                        _fOpening.OpeningSettings.CustomTopTrimmerType.Left,
                        _frame.CommonWallFrameInfo.FrameV.LeftToRight, _fOpening.GetSideOffsetForTopTrimmerLeft(_doc, _frame, true));

                    // right
                    Update(_fOpening.TopTrimmerStudsManager.GetRightSegment(),
                        _fOpening.OpeningSettings.CustomTopTrimmerType.Right,
                        _frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(), _fOpening.GetSideOffsetForTopTrimmerRight(_doc, _frame));
                }
            }
            catch
            {
                // ignored
            }
        }

        #region private

        /// <summary>
        /// Settles one beam slot. The beam is placed only when every check passes; otherwise an
        /// existing beam is deleted, and whatever beam remains is registered with the overlay
        /// manager.
        /// </summary>
        protected void Update(VerticalFrameSegment segment, int totalCounter, bool skip, XYZ inserCurveVec,
            XYZ frameBottomToTopVector,
            bool headerExists, Line insertLine, CustomJoinItemAnalyzed item,
            PointAndElement topIntersectCustom, string openingUid, double elementCutLength,
            SharedSegmentAndHeader header = null)
        {
            // The slot may hold no live beam, for example after an earlier pass deleted it; that
            // null leads to creation below.
            var beam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].GetBeam(_doc);

            // A locked beam is left exactly as it is and is not registered with the overlay
            // manager either.
            if (BeamCreator.IsBeamLocked(beam))
            {
                return; //locked beam no props r to create, we are done 
            }
            // The unskipped insert line must point bottom to top, and a header must exist. Because
            // & binds tighter than &&, CanAddElement is asked only when both of those hold.
            if ((!skip && inserCurveVec.IsAlmostEqualTo(frameBottomToTopVector))
                & headerExists
                && OpeningUpdater.OverlayManagerSingelton.CanAddElement(insertLine, item.Symbol.Symbol, topIntersectCustom, StudType.TopTrimmerStud, openingUid, _frame.Get180()))
            {
                // The same join flag is used whether the beam is reused or newly created, so both
                // paths join alike.
                var disallowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;

                if (beam != null)
                {
                    //if no joins allowed change type not nec -can be JoinClass.JoinNOmodelLines
                    UtilsWallPlus.AssignLocationCurve(beam, insertLine, item.Symbol.Symbol,
                        segment.ProfileCurve.FramingBeamsMngr,
                        disallowJoins);
                }
                else
                {
                    beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId,
                        _doc,
                        item.Symbol.Symbol, _level, insertLine, disallowJoins, false, openingUid);
                    // Replaces the slot with a FramingBeam that wraps the new element and the
                    // previous slot entry, so the next pass finds and reuses this beam.
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter] = new
                        FramingBeam(beam, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter]);

                }
                // Runs for both reused and newly created beams, so parameters always follow the
                // current geometry.
                UpdateParameters(segment, beam, totalCounter, item, header);
            }
            else
            {
                if (beam != null)
                {
                    DocumentUtils.DeleteElement(beam);
                    // Clearing the local reference keeps the deleted element from being registered
                    // below.
                    beam = null;
                }
            }

            if (beam != null)
            {
                OpeningUpdater.OverlayManagerSingelton.Add(beam, StudType.TopTrimmerStud, openingUid, segment.TMP_TAG);
                // A beam shorter than the tool's minimal top trimmer cut is kept but marked out;
                // for example, a cut length of 0.05 against a minimum of 0.1 is marked.
                if (elementCutLength < _frame.CommonWallFrameInfo.ToolsSettings.MinimalTopTrimmerCutLength)
                {
                    OpeningUpdater.OverlayManagerSingelton.AddElementToMarkOut(beam);
                }
            }

        }

        /// <summary>
        /// Order matters: the common parameters come first, then rotation. The minus-rotate flag
        /// from the rotation step drives both the roof slope and the saved setting, and the top
        /// slope is applied last over the roof slope.
        /// </summary>
        protected void UpdateParameters(VerticalFrameSegment segment, Element beam,
            int totalCounter,
            CustomJoinItemAnalyzed item,
            SharedSegmentAndHeader header = null) //header nec cuz custom block nec so we apply slope to top wit it
        {
            if (beam != null)
            {
                BeamCreator.SetCenterAndOtherCommonParameters(beam, _frame.GetCreateBeamData(), false);

                var fb = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter];
                // The returned flag records whether the rotation reversed the sign of the top and
                // bottom slopes.
                var minusRotate = BeamRotator.RotateOpeningVertical(_frameManager, beam as FamilyInstance, fb,
                    item?.Item?.JoinItemDefinition, segment.Side);
                CustomJoinUpdaterUtils.SetRowParameter(beam, item);
                BeamCreator.SetRotatedParametersSpecialCase180(beam, item);
                //ok but need to chk overlap cuz now all right we have in top 2 slops - rotated one and roof one. but cleaned only after
                BeamCreator.SetRoofSlope(beam, segment, _frame, ExtendEndsData.GetDefault(), true, true, null, null, minusRotate, false, true);

                if (header == null)
                {
                    // With no header supplied, one is built from this updater's opening so the top
                    // slope can still be applied.
                    header = new SharedSegmentAndHeader(_fOpening, _doc, _frame);
                }

                OpeningUpdater.SetTopSlopeAndFlangeForTopOpening(header, beam, fb, _frame, true);
                // Stores the flag on the framing beam under this key so later slope updates can
                // read it.
                fb.SetSetting("setTopBottomSlopeWithMinusSign", minusRotate);

                if (_frame.CommonWallFrameInfo.ToolsSettings.WriteLeftRightToRightSideRotateType) // not disabled by super tool param:
                {
                    VerticalFrameSegment.SetSideParameterToBeam(beam, segment.Side);
                }
            }
        }

        #endregion
    }
}
