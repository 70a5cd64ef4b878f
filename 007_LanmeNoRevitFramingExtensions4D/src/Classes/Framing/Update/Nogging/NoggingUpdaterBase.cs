/*
 * Gathers the state shared by nogging updaters from a framing manager and the nogging settings:
 * the document, frame and host, siding side flags, protection boxes near frame ends or elements,
 * the join policy and, when studs are being split, a snapshot of frame segments. The constructor
 * computes all of this once, so derived updaters read fields and call the protected helpers while
 * they update beams. One helper removes an original split stud in one specific case, and the other
 * copies parameters from a joined element.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.CompoundStructureExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;
using System.Collections.Generic;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    public class NoggingUpdaterBase
    {
        protected readonly WallFramingManager FrameManager;
        protected readonly FramingHost _frameHost;
        protected readonly Document _doc;
        protected readonly TotalFrame _frame;
        protected readonly FamilySymbol _verticalSymbol;
        private readonly List<OrientedBoundingBoxFromElements> _protectionBoxesCantSecondaryVerticalStud;
        protected readonly NoggingInfo _noggingInfo;
        protected readonly bool _isCutOpenings;
        /// <summary>
        /// At most one of _isLeft and _isRight is true, and only for siding configurations on
        /// frames that have layer info; otherwise both stay false.
        /// </summary>
        protected readonly bool _isLeft;
        protected readonly bool _isRight;

        /// <summary>
        /// The constructor always creates both box lists, so they are empty rather than null when
        /// no boxes apply.
        /// </summary>
        protected readonly List<OrientedBoundingBoxFromElements> _frameHostSideBoxes;
        protected readonly List<OrientedBoundingBoxFromElements> _protectionBoxesDeleteOrMove;
        /// <summary>
        /// This stays false unless the frame's tool settings give a value.
        /// </summary>
        protected readonly bool _disallowJoins;
        protected bool _setLeftRightParameters;

        protected readonly bool _copySlope = true;

        /// <summary>
        /// This stays null unless the constructor finds that studs are being split, and
        /// DeleteOriginalStudIfSplitInstanceIsUpdated does nothing while it is null.
        /// </summary>
        protected List<VerticalFrameSegment> _segmentsHackToFixSplitedStudProblemWhenBothInstancesAreMovedToSide;

        public NoggingUpdaterBase(WallFramingManager frameManager, NoggingInfo noggingInfo, FamilySymbol verticalSymbol, List<OrientedBoundingBoxFromElements> protectionBoxesCantSecondaryVerticalStud, bool isCutOpenings)
        {
            FrameManager = frameManager;
            _doc = frameManager.FrameHost.Document;
            _frameHost = frameManager.FrameHost;
            _frame = frameManager.Frame;

            _verticalSymbol = verticalSymbol;
            _protectionBoxesCantSecondaryVerticalStud = protectionBoxesCantSecondaryVerticalStud;
            _noggingInfo = noggingInfo;
            _isCutOpenings = isCutOpenings;

            _setLeftRightParameters = Config.ConfigurationTypeUtils.IsSidingConfiguration(_noggingInfo.GetConfigurationType(_frame));
            if (_setLeftRightParameters && _frame.LayerInfo != null)
            {
                // Layers that are exterior from the core get the right flag, and all others get
                // the left flag.
                if (_frame.LayerInfo.IsExteriorFromCore)
                {
                    _isRight = true;
                }
                else
                {
                    _isLeft = true;
                }
            }

            // When frame end elements are to be deleted, neither box list is filled below.
            bool deleteFrameEndElements = ShouldDeleteFrameEndElements(_noggingInfo);

            _frameHostSideBoxes = new List<OrientedBoundingBoxFromElements>();
            _protectionBoxesDeleteOrMove = new List<OrientedBoundingBoxFromElements>();
            // Free nogging studs collect wall end boxes, and plain nogging studs collect element
            // boxes at the current layer width, but only outside siding configurations. Any other
            // stud type leaves both lists empty, and in both branches a resolve type of
            // NoneForReal also skips the boxes.
            if (_noggingInfo.StudsType == StudType.VerticalFreeNoggingStud)
            {
                if (!deleteFrameEndElements && _noggingInfo.DeleteOtherIntersectedElementsOptions.DeleteOtherElementsThenNoggingIntersectsThemResolveType != ElementIntersectsBoundingBoxResolveType.NoneForReal)
                {
                    _frameHostSideBoxes = OrientedBoundingBoxFromElements.GetWallEndBoxes(_frame, _doc, false);
                }
            }
            else if (_noggingInfo.StudsType == StudType.VerticalNoggingStud)
                if (!Config.ConfigurationTypeUtils.IsSidingConfiguration(_noggingInfo.GetConfigurationType(_frame)))
                    if (!deleteFrameEndElements && _noggingInfo.DeleteOtherIntersectedElementsOptions.DeleteOtherElementsThenNoggingIntersectsThemResolveType != ElementIntersectsBoundingBoxResolveType.NoneForReal)
                    {
                        _protectionBoxesDeleteOrMove.AddRange(OrientedXyzBoxUtils.GetBoxesFromElements(_frame, _doc, _frame.GetCurrentLayerWidth(), true, true));
                    }

            if(_frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.HasValue)
            {
                _disallowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
            }

            // Segments are read once here so that later calls can match a split instance back to
            // its original segment.
            if (NoggingsUpdater.IsSplitingStuds(_frame, noggingInfo))
                _segmentsHackToFixSplitedStudProblemWhenBothInstancesAreMovedToSide = SearchInFrameUtils.GetSegments(_frame, _doc, true, true, true);

        }

        /// <summary>
        /// Returns true only in roof state with the Delete resolve type; outside roof state, or
        /// with any other resolve type, it returns false.
        /// </summary>
        public static bool ShouldDeleteFrameEndElements(NoggingInfo settings)
        {
            return GLOBAL_STATE.IsRoof() && settings.DeleteOtherIntersectedElementsOptions.DeleteOtherElementsThenNoggingIntersectsThemResolveType == ElementIntersectsBoundingBoxResolveType.Delete;
        }

        /// <summary>
        /// Looks up the original vertical segment that the beam was split from. A non-blank mark
        /// other than "0" keeps that segment; otherwise all of its beams are deleted. Any exception
        /// is swallowed, so the call never throws.
        /// </summary>
        protected void DeleteOriginalStudIfSplitInstanceIsUpdated(FamilyInstance beam)
        {
            try
            {
                if (_segmentsHackToFixSplitedStudProblemWhenBothInstancesAreMovedToSide != null)
                {
                    string mark;
                    var split_original_segment = VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(_frame, _doc, beam.UniqueId, out mark, _segmentsHackToFixSplitedStudProblemWhenBothInstancesAreMovedToSide);
                    if (split_original_segment != null)
                    {
                        if (!string.IsNullOrWhiteSpace(mark) && mark != "0")
                            return;

                        // It's original split stud becaues it is not remvoed in VerticalFreeNoggingsFromHorSplitter. We want to fix situation when both instances are moved to same side.

                        DocumentUtils.DeleteElements(split_original_segment.GetAllBeams(_doc), _doc);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// The start join is used whenever it is set and the end join is only a fallback, so a
        /// segment joined at both ends copies from its start element.
        /// </summary>
        protected void CopyParametersFromJoinedElementsAndAnyStud(FamilyInstance beam, HorizontalFrameSegment segment)
        {
            NoggingUpdaterUtils.CopyParameterFromJoinedElement(beam, segment.JoinsToOnStart ?? segment.JoinsToOnEnd);
        }
    }
}
