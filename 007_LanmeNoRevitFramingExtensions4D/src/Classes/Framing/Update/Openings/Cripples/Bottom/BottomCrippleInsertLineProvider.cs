/*
 * Computes the insert line of one short stud below a sill, from its bottom support up to the sill.
 * The bottom end is taken, in order of preference, from an element or opening edge found downward,
 * then from the connected bottom profile segment, then from the intersection provider. The top end
 * is lowered by the sill offset and then checked against the sill framing. The resulting line data
 * also carries the join targets and the end flanges that are used later for cut-length checks.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom
{
    public class BottomCrippleInsertLineProvider : IBottomCrippleInsertLineProvider

    {

        private readonly TotalFrame _frame;
        private readonly Document _doc;
        protected readonly SharedSegmentAndSill _openingSill;
        protected readonly OpeningOverlayManager _overlayManagerSingleton;
        protected readonly IProfileIntersectionProvider _intersectManager;
        private readonly string openingUid;
        private readonly FrameOpening _fOpening;
        private readonly double _openingBottomOffset;
        private Line? _nonOffsetHeaderLine;

        public BottomCrippleInsertLineProvider(TotalFrame frame, Document doc,
            SharedSegmentAndSill openingSill,
            OpeningOverlayManager overlayManagerSingleton,
            IProfileIntersectionProvider intersectManager,
            string openingUid,
            FrameOpening fOpening,
            double openingBottomOffset
            )
        {
            _frame = frame;
            _doc = doc;
            _openingSill = openingSill;
            _overlayManagerSingleton = overlayManagerSingleton;
            _intersectManager = intersectManager;
            this.openingUid = openingUid;
            _fOpening = fOpening;
            _openingBottomOffset = openingBottomOffset;
        }

        /// <summary>
        /// Takes the point under the sill by reference and, on return, leaves it at the final top
        /// end; the returned line runs from the bottom support up to that point.
        /// </summary>
        public Top.CrippleInsertLineData GetBottomCrippleInsertLine(ref XYZ end)
        {

            var dir = _frame.CommonWallFrameInfo.FrameV.BottomToTop;

            Top.CrippleInsertLineData crippleInsertLineData = new Top.CrippleInsertLineData();

            // The cripple's top always joins the sill's bottom segment; a top flange is set only
            // when sill beams exist.
            crippleInsertLineData.TopUID = _openingSill.Sill.BottomSegment.UID;
            if (_openingSill.Sill.HasSillBeams(_doc))
            {
                _openingSill.GetTopOffsetForBottomTrimmer(0, out var newTopFlange);
                crippleInsertLineData.TopFlange = newTopFlange;
            }

            XYZ? endUpdated = null; 
            // Looks downward from the point for an element or an opening edge header that the
            // bottom cripple can stand on.
            crippleInsertLineData.BottomIntersectCustom =
                OpeningUpdater.OverlayManagerSingelton.Intersector.IntersectWithElementOrOpeningEdgeHeader(
                    end, dir.Negate(),
                    openingUid, StudType.BottomCripleStud,
                    _frame.CommonWallFrameInfo.FrameV.Normal,
                    false
                    );



            if (crippleInsertLineData.BottomIntersectCustom != null)
            {
                endUpdated = crippleInsertLineData.BottomIntersectCustom.Point;
                try
                {
                    crippleInsertLineData.JoinsOnStart = crippleInsertLineData.BottomIntersectCustom;
                    crippleInsertLineData.BottomFlange =
                        BeamCreator.GetFlange(crippleInsertLineData.BottomIntersectCustom.Element as FamilyInstance,
                            dir.Negate());
                }
                catch
                {
                }
            }

            // Remembers whether the downward search missed, because only a bottom-segment end is
            // lifted by the profile bottom offset below.
            bool isBottomNullDidNotIntersect = endUpdated == null;

            if (endUpdated == null)
            {
               // Fallback: the connected bottom profile segment supplies the end point, its UID
               // and the flange of its last connectable element.
               var bottomSegment = ConnectsToTopBottomProfileHelper.GetFromFrame(_frame, 0)
                    .GetConnectedBottomSegment(end, out endUpdated);
                crippleInsertLineData.BottomUID = bottomSegment?.UID;
                crippleInsertLineData.BottomFlange = BottomProfileInsertLineCalculator.GetLastConnectableElementFlange(_frame,
                    _doc, bottomSegment, true);

            }
            var bottomOffset = ProfileBottomOffsetCalculator.GetBottomOffset(_frame, _frame.FindBottomProfileSegment(crippleInsertLineData.BottomUID));

            var endNew = end;
            if (endUpdated != null)
            {
                // The top end is lowered by the sill's offset for bottom trimmers, measured from
                // the original point.
                end = endNew +
                      dir.Negate() * _openingSill.GetTopOffsetForBottomTrimmer(_openingBottomOffset, out _);

                if (isBottomNullDidNotIntersect)
                {
                    // A bottom-segment end is raised by the profile bottom offset; for example, an
                    // offset of 0.1 lifts the start 0.1 along bottom-to-top.
                    endNew = endUpdated + (dir * bottomOffset);
                }
                else
                {
                    endNew = endUpdated;
                }
            }
            else
            {
                end = endNew + dir.Negate() * _openingSill.GetTopOffsetForBottomTrimmer(_openingBottomOffset, out _);

                // With no end found at all, the intersection provider is probed upward from the
                // original point, and the bottom flange is zeroed.
                _intersectManager.ProvideIntersection(_doc, endNew,
                    dir, out var intersection, out var joinsToTopSegment);
                if (intersection != null)
                {
                    endNew = intersection;
                }

                crippleInsertLineData.BottomFlange = 0;
            }


            // This temporary beam only collects the end join that the sill check sets.
            FramingBeam fb = new FramingBeam();

            // The sill framing may move the top end and decides whether opening protection boxes
            // may delete an element at this position.
            var endIntersect = OpeningUpdater.GetEndIntersectionWithSillFrameIfNeeded(_doc,_fOpening,end,_frame.CommonWallFrameInfo.FrameV, 
                fb, 
                _openingSill, openingUid, _frame);
            crippleInsertLineData.DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes = endIntersect.DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes;
            end = endIntersect.Point;
            crippleInsertLineData.JoinsOnEnd = fb.JoinstoOnEnd;
            var lineBetweenEndAndIntersection = LineUtils.NewLineBound(endNew, end);


            crippleInsertLineData.InsertLine = lineBetweenEndAndIntersection;



            return crippleInsertLineData;
        }
    }
}
