/*
 * Computes insertion lines for the studs under a window sill. Placement data comes from the top or
 * the bottom cripple manager. The manager's left segments are then synced with
 * BottomCrippleSegmentsCalculator. For each segment, every stud block item is offset from the
 * segment's end point and turned into a line running from the opening's bottom connection down by
 * the sill's offset. The result holds one analyzed item with its line for each block item of each
 * segment.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
    using LanmeNo.Revit.FramingExtensions4D.Frame;
    using Autodesk.Revit.DB;

    using LanmeNo.Geometry;

    public class BottomCrippleLineCalculator: IBottomCrippleInsertLineProvider
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly OpeningTrimmerCalculationData _openingData;
        protected readonly SharedSegmentAndSill _openingSill;
        protected readonly CrippleStudManager _crippleStudsManager;
        private double _topOffset;
        private bool _useVerticalSegments;
        private readonly List<VerticalFrameSegment> _verticalSegments;
        private CustomConnectionBase _block;
        private FrameOpening _fOpening;


        /// <summary>
        /// The constructor is private, so instances are built only through this factory.
        /// </summary>
        public static BottomCrippleLineCalculator GetVirtualCalculator(Document doc, TotalFrame frame, FrameOpening fOpening,
            OpeningTrimmerCalculationData openingData, CrippleStudManager topCrippleStudsManager, CustomConnectionBase block)
        {
            return new BottomCrippleLineCalculator(doc, frame, fOpening, openingData, topCrippleStudsManager,  block);
        }

        private BottomCrippleLineCalculator(Document doc, TotalFrame  frame, FrameOpening fOpening, OpeningTrimmerCalculationData openingData, CrippleStudManager crippleStudsManager, CustomConnectionBase block)
        {
            this._doc = doc;
            this._frame = frame;
            this._openingData = openingData;
            _crippleStudsManager = crippleStudsManager;
            // The sill is cached here; it supplies the bottom segment UID and the downward offset.
            this._openingSill = openingData.Sill;
            _fOpening = fOpening;
            this._block = block;
        }

        public List<AnalyzedCustomJoinItemWithLine> CalculatePlacement()
        {
            // The top cripple length is used here too. AlignBottomCripplesWithTopCripples decides
            // which manager lays out the placement data.
            var l = TopCrippleUpdater.GetTopCrippleLength(this._doc,this._frame,_fOpening);
            CripplePlacementData placementData = null;
            if (_fOpening.BottomCrippleStudsManager.AlignBottomCripplesWithTopCripples)
            {
                placementData = _fOpening.TopCrippleStudsManager.GetCripplePlacementData(l, _frame, this._doc, _fOpening, true);
            }
            else
            {
                placementData = _fOpening.BottomCrippleStudsManager.GetCripplePlacementData(l, _frame, this._doc, _fOpening, true);
            }

            return this.CalculatePlacement(placementData);
        }

        public List<AnalyzedCustomJoinItemWithLine> CalculatePlacement(CripplePlacementData placementData) 
        {
            List <AnalyzedCustomJoinItemWithLine> linesToPlace = new ();
            var preLoadData = this;

            // The segments calculator works against the sill's bottom segment line.
            var segmentCalculator = new CrippleSegmentSyncWithNeeded(this._crippleStudsManager, new BottomCrippleSegmentsCalculator(this._frame, preLoadData, this._openingData.Sill.Sill.BottomSegment.ProfileCurve.GetLine(), this._useVerticalSegments, this._verticalSegments), this._doc);
            // Sync must run before the loop, because the loop reads the synced LeftStuds.Segments.
            segmentCalculator.Sync(placementData);

            List<VerticalFrameSegment> list = new List<VerticalFrameSegment>();
            try
            {
                // Any exception ends the loop, and the lines collected so far are still returned.
                this._crippleStudsManager.Length = placementData.Length;
                foreach (var x in this._crippleStudsManager.LeftStuds.Segments)
                {
                    if (x?.ProfileCurve != null)
                    {
                        // Each segment is tied above to the sill's bottom segment and to nothing
                        // below.
                        x.BottomUID = "";
                        x.TopUID = this._openingSill.Sill.BottomSegment.UID;
                    

                        var startPoint = x.ProfileCurve.GetEndPoint();
                        
                        var s = startPoint;

                        var insertLineData = this.GetBottomCrippleInsertLine(ref startPoint);

                        // Sets the segment's beams to the block's total beam count before a line
                        // is added for each item.
                        UtilsWallPlus.RemoveAddSegmentFramingBeams(x.ProfileCurve, this._block.Definition.GetTotalBeamCount(), this._doc);
                        
                        foreach (var item in GetItemsToPlace(this._doc))
                        {
                            // Item offsets come from analyzing the block at the origin, so
                            // translating the segment end point s by them gives that item's start
                            // point. For example, an offset of (0.1, 0, 0) moves s by 0.1 along X
                            // before the line is rebuilt.
                            var transform = Transform.CreateTranslation(item.TranslationFromZeroXAxis);

                            var line = (insertLineData.Transform(transform) as CrippleInsertLineData);

                            var newStartPoint = transform.OfPoint(s);
                            line = this.GetBottomCrippleInsertLine(ref newStartPoint);
                            if (line == null) continue;

                            // A second translation moves the rebuilt line by the item's X-to-Y
                            // offset.
                            line = line.Transform(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis)) as CrippleInsertLineData;


                            // The top flange value is taken from the line computed for the
                            // untranslated point.
                            linesToPlace.Add(new AnalyzedCustomJoinItemWithLine(item, line.InsertLine, 0, insertLineData.TopFlange));
                        }

                        list.Add(new VerticalFrameSegment((Curve)insertLineData.InsertLine, 0, FrameSide.Undefined));
                    }

                }
            }
            catch
            {

            }

            return linesToPlace;
        }

        public List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc)
        {

            // The origin and a zero start length make every item's translation relative to a
            // single stud position.
            var startPoint = XYZ.Zero;
            double startLength = 0;
            var block = new CustomJoinAnalyzer(this._block, this._frame.GetCurrentLayerWidth(), doc, null, null, this._frame.GetIFamilySymbolAndDimensionDataProvider());
            var item = block.AnalyzeT(startPoint, this._frame.CommonWallFrameInfo.FrameV.LeftToRight,
                    this._frame.CommonWallFrameInfo.FrameV.Normal, this._frame.CommonWallFrameInfo.FrameV.Normal, startLength);

            return item;
        }

        /// <summary>
        /// The start is the opening data's bottom-stud connection at the given profile point. The
        /// end is that profile point moved down by the sill's top offset for a bottom trimmer; the
        /// same call also returns the topOffset stored in the result.
        /// </summary>
        public CrippleInsertLineData GetBottomCrippleInsertLine(ref XYZ startPointOnOpeningProfile)
        {
            CrippleInsertLineData data = new CrippleInsertLineData();

            double topOffset;

            data.TopUID = this._openingSill.Sill.BottomSegment.UID;
            data.BottomUID = "";
            var startPoint = this._openingData.GetConnectionWithVirtual(startPointOnOpeningProfile, StudType.BottomStud);
            var calculatedEndPoint = startPointOnOpeningProfile + this._frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate() * this._openingSill.GetTopOffsetForBottomTrimmer(this._openingData.Offsets.BottomOffset, out topOffset);
        
            var line = LineUtils.NewLineBound(startPoint, calculatedEndPoint);
            return new CrippleInsertLineData(line, 0, topOffset, null, null);
        }
    }
}
