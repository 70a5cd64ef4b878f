/*
 * Rebuilds the beams of the frame's additional vertical blocks so that they follow the current
 * frame geometry. Update() goes through the block list from last to first and rebuilds each block.
 * A block whose zero point cannot be found has its beams removed and is dropped from the list.
 * Once all blocks are done, intersections with other frame elements are resolved. For each block,
 * Update(block) runs a custom join analyzer that yields one item per beam, and CreateUpdate moves
 * or creates the beam in the slot with the same index. Exceptions are swallowed at every level.
 */
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalBlock;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;

public class AdditionalBlockUpdater : VerticalBlockBase
{
    private readonly Document _doc;
    private readonly TotalFrame _frame;
    private readonly FramingHost _frameHost;
    private readonly FrameVectorBase _fv;
    private readonly Level _level;
    private readonly double _currentLayerWidth;

    public AdditionalBlockUpdater(WallFramingManager frameManager, FramePolygon framePolygon) : base(frameManager,
        framePolygon)
    {
        _frame = _frameManager.Frame;
        _frameHost = _frameManager.FrameHost;
        _doc = _frameHost.Document;
        _level = _frameManager.FrameHostLevel;
        _currentLayerWidth = _frame.GetCurrentLayerWidth();
        _fv = _frame.CommonWallFrameInfo.FrameV;
    }

    public void Update()
    {
        try
        {
            // Walking backwards lets RemoveAt(i) run without shifting blocks not yet visited; with
            // three blocks, removing index 2 leaves indices 0 and 1 unchanged.
            for (var i = _frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Blocks.Count - 1; i >= 0; i--)
            {
                var block = _frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Blocks[i];
                if (!Update(block)) 
                {
                    // The block's beams are deleted before the block is dropped, so they do not
                    // stay in the document once the block is no longer tracked.
                    block.CreatedSegment.ProfileCurve.RemoveAllBeams(_doc);
                    _frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Blocks.RemoveAt(i);
                }
            }

            // In a full update, this runs once after all blocks are rebuilt rather than once per
            // block.
            DeleteIntersectedFrameElements();
        }
        catch
        {
        }
    }

    private void DeleteIntersectedFrameElements()
    {
        var analyzer = new VerticalBlockIntersectsFrameElementResolver(_frame, _doc);
        analyzer.Resolve();
    }

    /// <summary>
    /// Returns false only when no zero point exists; an exception thrown partway through still
    /// returns true. Pass isFullUpdate false for a single-block edit, which then also resolves
    /// intersections, sets the mark, regenerates and precomputes formulas.
    /// </summary>
    public bool Update(AdditionalVerticalBlock block, bool isFullUpdate = true)
    {
        try
        {
            // Runs first with the definition's total beam count, because CreateUpdate addresses
            // the segment's beams by the analyzer's item index.
            UtilsWallPlus.RemoveAddSegmentFramingBeams(block.CreatedSegment,
                block.Settings.Block.Definition.GetTotalBeamCount(), _doc);
            var zero = GetZeroPoint(block, block.Settings.LockToElementSettings);
            if(zero == null)
                return false;
            // Always zero here, so the analyzer offsets items only by its own translations.
            var translationX = 0d;
            var index = 0;
            var analyzer = new CustomJoinAnalyzer(block.Settings.Block, _currentLayerWidth, _doc);
            // Each analyzed item's position in this sequence becomes the beam slot index it
            // updates.
            foreach (var item in analyzer.AnalyzeT(zero, _fv.LeftToRight, _fv.Normal, _fv.Normal, translationX))
            {
                CreateUpdate(item, block, index, zero);
                index++;
            }

            CustomJoinUpdaterUtils.SetBuildInPlaceParameter(block.CreatedSegment, _doc, block.Settings.Block);

            if (!isFullUpdate)
            {
                DeleteIntersectedFrameElements();
                FrameMarker.GetFrameMarker(_frame, _frameHost).SetFramingMark(block);
                // Regeneration comes before the formula calculation so that the formulas see the
                // updated beam geometry.
                DocumentRefreshUtils.RegenerateDocument(_doc);

                //preliminary calculation of formulas, so that when you click ok the start size of the beam is already correct
                BeamAutoParameterFiller.AutoCalculateFormulas(_doc, _frame, block.CreatedSegment.GetAllBeams(_doc),
                    _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ());
            }
        }
        catch
        {
          
        }

        return true;
    }

    /// <summary>
    /// The insertion point is zero plus the item's X-axis translation. The line from GetInsertLine
    /// is then shifted by the item's Y-axis translation when that translation is non-zero. A locked
    /// beam is left as it is. Otherwise an existing instance gets the new location curve, and an
    /// empty slot gets a newly created beam.
    /// </summary>
    private void CreateUpdate(CustomJoinItemAnalyzed item, AdditionalVerticalBlock block, int index, XYZ zero)
    {
        try
        {
            var segment = block.CreatedSegment;
            var insertionPoint = zero.Add(item.TranslationFromZeroXAxis);
            VerticalFrameSegment segmentType;
            var line = GetInsertLine(insertionPoint, out segmentType, item.Symbol.Symbol);

            if (line != null && !item.TranslationFromXAxisToYAxis.IsZeroLength())
                line = line.CreateTransformed(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis)) as Line;

            var fInstance = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index].GetBeam(_doc) as FamilyInstance;
            if (!BeamCreator.IsBeamLocked(fInstance))
            {
                // A null DissallowJoins setting counts as false.
                var disAllJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.HasValue && _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
                if (fInstance is not null)
                    UtilsWallPlus.AssignLocationCurve(fInstance, line, item.Symbol.Symbol,
                        segment.ProfileCurve.FramingBeamsMngr, disAllJoins);
                else
                {
                    fInstance = BeamCreator.CreateBeam(_frame.GetCreateBeamData(),_frameHost.UniqueId, _doc, item.Symbol.Symbol, _level,
                        line, disAllJoins);
                    // The new beam is stored in its slot so that later updates at this index find
                    // it and move it instead of creating another.
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index] = new FramingBeam(fInstance, "");
                }

                UpdateParameters(fInstance, item, segmentType, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index],
                    block.Settings.LockToElementSettings);
            }
        }
        catch
        {
        }
    }
}
