/*
 * Works out top cripple positions for a custom connection block, measured against a virtual
 * connection rather than real elements. CalculatePlacement syncs the cripple manager with the
 * placement data through a TopCrippleSegmentsCalculator, which calls back into this class. Then,
 * for each left stud segment of the manager, it analyzes the block's items and builds one line per
 * item, shifted by that item's translations. Here GetTopCrippleInsertLineData runs from the raised
 * header point straight to the virtual top stud connection.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top {
  /// <summary>
  /// Instances come only from GetVirtualCalculator, because the constructor is private.
  /// </summary>
  public class TopCrippleLineCalculator : ITopCrippleInsertLineProvider {
    private readonly TotalFrame _frame;
    private readonly Document _doc;
    private readonly OpeningTrimmerCalculationData _openingData;
    protected readonly SharedSegmentAndHeader _openingHeader;
    protected readonly CrippleStudManager _topCrippleStudsManager;
    private double _topOffset;
    private bool _useVerticalSegments;
    private readonly List<VerticalFrameSegment> _verticalSegments;
    private CustomConnectionBase _block;
    private FrameOpening _fOpening;
    public static TopCrippleLineCalculator GetVirtualCalculator(Document doc, TotalFrame frame, FrameOpening fOpening, OpeningTrimmerCalculationData openingData, CrippleStudManager topCrippleStudsManager, CustomConnectionBase block) {
      return new TopCrippleLineCalculator(doc, frame, fOpening, openingData, topCrippleStudsManager, block);
    }

    private TopCrippleLineCalculator(Document doc, TotalFrame frame, FrameOpening fOpening, OpeningTrimmerCalculationData openingData, CrippleStudManager topCrippleStudsManager, CustomConnectionBase block) {
      _doc = doc;
      _frame = frame;
      _openingData = openingData;
      _topCrippleStudsManager = topCrippleStudsManager;
      _openingHeader = openingData.Header;
      _fOpening = fOpening;
      _block = block;
    }

    public List<AnalyzedCustomJoinItemWithLine> CalculatePlacement() {
      // The placement data is built for the opening's top cripple length and then handed to the
      // overload below.
      var topLength = TopCrippleUpdater.GetTopCrippleLength(_doc, _frame, _fOpening);
      var placementData = _topCrippleStudsManager.GetCripplePlacementData(topLength, _frame, _doc, _fOpening, false, false);
      return CalculatePlacement(placementData);
    }
    public List<AnalyzedCustomJoinItemWithLine> CalculatePlacement(CripplePlacementData placementData) {
      var result = new List<AnalyzedCustomJoinItemWithLine>();
      var calculator = this;
      // This instance is passed as the line provider, so the segments calculator gets its lines
      // from GetTopCrippleInsertLineData in this class.
      var topCrippleSegmentsCalculator = new TopCrippleSegmentsCalculator(_frame, calculator, _useVerticalSegments, _verticalSegments);
      var syncWithNeeded = new CrippleSegmentSyncWithNeeded(_topCrippleStudsManager, topCrippleSegmentsCalculator, _doc);
      // Sync runs with the manager and this segments calculator before LeftStuds.Segments is read
      // below.
      syncWithNeeded.Sync(placementData);
      var resultSegments = new List<VerticalFrameSegment>();
      try {
        // The manager's Length is set from the placement data before its segments are used.
        _topCrippleStudsManager.Length = placementData.Length;
        foreach (var item in _topCrippleStudsManager.LeftStuds.Segments) {
          if (item?.ProfileCurve != null) {
            // Each segment is reset to sit on the header top segment with no top element.
            item.TopUID = "";
            item.BottomUID = _openingHeader.Header.TopSegment.UID;
            XYZ sp = item.ProfileCurve.GetStartPoint();
            // oldSp is the base point that each item's translation is applied to.
            var oldSp = sp;
            var data = GetTopCrippleInsertLineData(ref sp);
            var singleData = data;
            // Called with the segment curve and the block's total beam count before the block
            // items are placed.
            UtilsWallPlus.RemoveAddSegmentFramingBeams(item.ProfileCurve, _block.Definition.GetTotalBeamCount(), _doc);
            var itemsToPlace = GetItemsToPlace(_doc);
            foreach (var zeroTranslatedItem in itemsToPlace) {
              // The profile point is shifted by the item's TranslationFromZeroXAxis before the
              // line is computed, and the line is shifted by TranslationFromXAxisToYAxis
              // afterwards. For example, a first translation of (0.3, 0, 0) moves a profile point
              // at (1, 0, 2) to (1.3, 0, 2) before it is raised.
              var transform = Transform.CreateTranslation(zeroTranslatedItem.TranslationFromZeroXAxis);
              var currentLineData = singleData.Transform(transform) as CrippleInsertLineData;
              var newSp = transform.OfPoint(oldSp);
              var newData = (GetTopCrippleInsertLineData(ref newSp));
              if (newData != null) {
                newData = newData.Transform(Transform.CreateTranslation(zeroTranslatedItem.TranslationFromXAxisToYAxis)) as CrippleInsertLineData;
                // Every item takes the BottomFlange of the untranslated line and a last argument
                // of 0.
                result.Add(new AnalyzedCustomJoinItemWithLine(zeroTranslatedItem, newData.InsertLine, data.BottomFlange, 0));
              }
            }
            // resultSegments collects the untranslated lines, while the method returns only
            // result.
            resultSegments.Add(new VerticalFrameSegment(singleData.InsertLine, 0, FrameSide.Undefined));
          }
        }
      }
      catch {
      }
      return result;
    }
    /// <summary>
    /// Analyzes the block at the origin with zero angle, oriented by the frame's left-to-right and
    /// normal vectors, so each item's translations are measured from that origin.
    /// </summary>
    public List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc) {
      XYZ origin = XYZ.Zero;
      var angle = 0.0;
      var analyzer = new CustomJoinAnalyzer(_block, _frame.GetCurrentLayerWidth(), doc, null, null, _frame.GetIFamilySymbolAndDimensionDataProvider());
      return analyzer.AnalyzeT(origin, _frame.CommonWallFrameInfo.FrameV.LeftToRight, _frame.CommonWallFrameInfo.FrameV.Normal, _frame.CommonWallFrameInfo.FrameV.Normal, angle);
    }
    /// <summary>
    /// TopFlange, TopIntersectCustom and JoinsOnStart are left empty, and the ref point is not
    /// changed. The UIDs set on the first object are not carried over to the returned one.
    /// </summary>
    public CrippleInsertLineData GetTopCrippleInsertLineData(ref XYZ startPointOnOpeningProfile) {
      var result = new CrippleInsertLineData {
        TopUID = "",
        BottomUID = _openingHeader.Header.TopSegment.UID,
      };
      var bottomOffset = _openingHeader.GetBottomOffsetForTopTrimmer(_topOffset, out result.BottomFlange, out _, true, true);
      var start = startPointOnOpeningProfile + _frame.CommonWallFrameInfo.FrameV.BottomToTop * bottomOffset;
      // The virtual top stud connection is looked up from the raised start, not from the profile
      // point.
      var end = _openingData.GetConnectionWithVirtual(start, StudType.TopStud);
      var newData = new CrippleInsertLineData(LineUtils.NewLineBound(start, end), result.BottomFlange, 0, null, null);
      return newData;
    }
  }

}
