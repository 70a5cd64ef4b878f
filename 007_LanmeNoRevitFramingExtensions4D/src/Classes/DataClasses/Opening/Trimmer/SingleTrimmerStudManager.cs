/*
 * The trimmers on the two sides of an opening (or one in-between trimmer of a joined opening),
 * placed by a trimmer join: the join, the analyzer that measures it, and the pass-through answers
 * (how far a header or sill runs over the trimmers and which trimmer stops it) read from it.
 * Frames with several trimmer layers keep the further layers as children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer
{
    public class SingleTrimmerStudManager : TrimmerStudManager
    {
        private CustomTypeLeftRightSideAnalyzer _analyzer;

        internal CustomTypeLeftRightSideAnalyzer Analyzer => _analyzer;

        public CustomTrimmerType CustomTrimmerType { get; set; }

        public string InBetweenUid { get; set; }

        public string AttachedToOpeningUid { get; set; }

        public List<SingleTrimmerStudManager> Children { get; set; }

        public SingleTrimmerStudManager()
        {
        }

        public SingleTrimmerStudManager(int count) : base(count)
        {
        }

        public void InitCustomTypeAnalyzer(double currentLayerWidth, Document doc, FrameVectorBase fv,
            IFamilySymbolAndDimensionDataProvider familySymbolAndDimensionProvider = null)
        {
            _analyzer = CustomTrimmerType == null ? null : new CustomTypeLeftRightSideAnalyzer(CustomTrimmerType, currentLayerWidth, doc, fv, familySymbolAndDimensionProvider);
        }

        public bool HasTrimmers()
        {
            return CustomTrimmerType?.HasTrimmers() == true;
        }

        /// <summary>
        /// The width the trimmers of the side take along the wall.
        /// </summary>
        public double GetOffsetWidth(FrameSide side)
        {
            return _analyzer?.GetWidth(side) ?? 0;
        }

        /// <summary>The width the trimmers of the left side take along the wall.</summary>
        public double GetWidthLeft()
        {
            return GetOffsetWidth(FrameSide.Left);
        }

        public double GetFirstItemDimension(FrameSide side)
        {
            return _analyzer?.GetFirstItemDimension(side) ?? 0;
        }

        public double GetLastItemDimension(FrameSide side)
        {
            return _analyzer?.GetLastItemDimension(side) ?? 0;
        }

        /// <summary>
        /// True when a header runs over all trimmers of the side. stoppingElement is the trimmer
        /// beam where it stops (or the outermost one when it passes).
        /// </summary>
        public bool GetPassThroughDistanceTop(Document doc, out double distance, out FamilyInstance stoppingElement, StudType headerStudType, FrameSide side)
        {
            distance = 0;
            int index = -1;
            var passes = _analyzer == null || _analyzer.GetPassThroughDistanceTop(doc, out distance, out _, out index, headerStudType, side);
            stoppingElement = GetBeamAt(doc, side, index);
            return passes;
        }

        /// <summary>
        /// As GetPassThroughDistanceTop, for a sill.
        /// </summary>
        public bool GetPassThroughDistanceBottom(Document doc, out double distance, out FamilyInstance stoppingElement, FrameSide side)
        {
            distance = 0;
            int index = -1;
            var passes = _analyzer == null || _analyzer.GetPassThroughDistanceBottom(doc, out distance, out _, out index, side);
            stoppingElement = GetBeamAt(doc, side, index);
            return passes;
        }

        /// <summary>
        /// Whether a header (passedElementsAreOnTopOfOpening) or a sill passes over all trimmers of the side;
        /// firstIntersectingElement is the trimmer beam where it stops, or the outermost one when it passes.
        /// </summary>
        public bool PassThroughGetFirstIntersectingElement(Document doc, out FamilyInstance firstIntersectingElement,
            bool passedElementsAreOnTopOfOpening, StudType headerStudType, FrameSide side)
        {
            return passedElementsAreOnTopOfOpening
                ? GetPassThroughDistanceTop(doc, out _, out firstIntersectingElement, headerStudType, side)
                : GetPassThroughDistanceBottom(doc, out _, out firstIntersectingElement, side);
        }

        public bool TopCanPassThrough(Document doc, StudType headerStudType, FrameSide side)
        {
            return Analyzer == null || Analyzer.GetPassThroughDistanceTop(doc, out _, out _, headerStudType, side);
        }

        public bool BottomCanPassThrough(Document doc, FrameSide side)
        {
            return Analyzer == null || Analyzer.GetPassThroughDistanceBottom(doc, out _, out _, side);
        }

        private FamilyInstance GetBeamAt(Document doc, FrameSide side, int index)
        {
            var beams = side == FrameSide.Right ? GetRightBeams(doc) : GetLeftBeams(doc);
            return index >= 0 && index < beams.Count ? beams[index] : beams.LastOrDefault();
        }

        /// <summary>
        /// Leaves the side's trimmer join in place but lets it place no trimmer.
        /// </summary>
        public void ClearStudCount(FrameSide side)
        {
            if (side == FrameSide.Left || side == FrameSide.LeftAndRight)
            {
                CountLeft = 0;
                CustomTrimmerType?.CustomTypeLeft?.NullifyBeamCount();
            }
            if (side == FrameSide.Right || side == FrameSide.LeftAndRight)
            {
                CountRight = 0;
                CustomTrimmerType?.CustomTypeRight?.NullifyBeamCount();
            }
        }

        /// <summary>
        /// The beams of this manager and of its child layers that the filter lets through (all when
        /// it is null).
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc, Predicate<TrimmerStudManager> filter)
        {
            var beams = new List<FamilyInstance>();
            if (filter == null || filter(this))
            {
                beams.AddRange(GetAllBeams(doc));
            }
            foreach (var child in Children ?? new List<SingleTrimmerStudManager>())
            {
                beams.AddRange(child.GetAllBeams(doc, filter));
            }
            return beams;
        }

        /// <summary>
        /// Each trimmer beam of this layer with its framing beam and the join item that placed it:
        /// on each side the framing beams stand in the order of the side join's items, an item
        /// placing as many as its count.
        /// </summary>
        public List<Tuple<FamilyInstance, Tuple<FramingBeam, ItemInJoinVm>>> GetAllBeamsAndFramingBeamsOnlyCurrentLayer(Document doc)
        {
            var result = new List<Tuple<FamilyInstance, Tuple<FramingBeam, ItemInJoinVm>>>();
            AddBeamsAndItems(doc, GetLeftSegments(), CustomTrimmerType?.CustomTypeLeft, result);
            AddBeamsAndItems(doc, GetRightSegments(), CustomTrimmerType?.CustomTypeRight, result);
            return result;
        }

        private static void AddBeamsAndItems(Document doc, List<VerticalFrameSegment> segments, CustomConnectionBase connection,
            List<Tuple<FamilyInstance, Tuple<FramingBeam, ItemInJoinVm>>> result)
        {
            var items = connection?.Definition?.Items?
                .Where(x => x?.JoinItemDefinition?.Count > 0)
                .SelectMany(x => Enumerable.Repeat(x.JoinItemDefinition, x.JoinItemDefinition.Count))
                .ToList() ?? new List<ItemInJoinVm>();
            foreach (var segment in segments.Where(x => x?.ProfileCurve != null))
            {
                var framingBeams = segment.ProfileCurve.GetAllFramingBeams();
                for (int i = 0; i < framingBeams.Count && i < items.Count; i++)
                {
                    if (framingBeams[i]?.GetBeam(doc) is FamilyInstance beam)
                    {
                        result.Add(Tuple.Create(beam, Tuple.Create(framingBeams[i], items[i])));
                    }
                }
            }
        }
    }
}
