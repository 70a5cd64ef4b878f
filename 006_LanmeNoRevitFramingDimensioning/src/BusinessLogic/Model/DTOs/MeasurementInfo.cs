using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingDimensioning.Common.Comparers.Equality;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using LanmeNo.WorkshopDrawings.Model;
using LanmeNo.WorkshopDrawings.TextNote;
using LanmeNo.Geometry.Comparers;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class MeasurementInfo
    {
        public NearElementMeasureInfo Nearest { get; set; }

        public MeasurementInfo(
            IEnumerable<ElementWithFaceMeasure> measurables,
            ElementMeasureBase wholeSystem,
            IMeasurementStrategy measurementStrategy,
            IMeasurementJoinStrategy measurementJoinStrategy,
            IEqualityComparer<Element> elementEqualityComparer,
            DimensionType dimensionType,
            SplitDimensionOnEqualitySettings splitSettings,
            FamilySymbol tagType,
            TextNoteText textNoteText,
            bool createTextNotes,
            MainTextNoteSettings mainTextNoteSettings,
            HorizontalDirection horizontalSide,
            VerticalDirection verticalSide,
            bool joinMeasures,
            bool includeToTotals,
            ElementViewType elementPositionInView,
            bool onlyMeasureTwoReferencesClosestToStartEnd,
            AddTotalMeasurementMode addTotalMeasurementsMode,
            IncludeToMeasureSettings includeToMeasureSettings,
            string ruleUid,
            long ruleCategory,
            int ruleGroupId,
            bool flipDimension)
        {
            this.Measurables = measurables.ToList();
            this.WholeSystem = wholeSystem;
            this.DimensionType = dimensionType;
            this.SplitSettings = splitSettings;
            this.TagType = tagType;
            this.TextNoteText = textNoteText;
            this.CreateTextNotes = createTextNotes;
            this.MainTextNoteSettings = mainTextNoteSettings;
            this.HorizontalSide = horizontalSide;
            this.VerticalSide = verticalSide;
            this.MeasurementStrategy = measurementStrategy;
            this.MeasurementJoinStrategy = measurementJoinStrategy;
            this.ElementEqualityComparer = elementEqualityComparer;
            this.JoinMeasures = joinMeasures;
            this.IncludeToTotals = includeToTotals;
            this.ElementPositionInView = elementPositionInView;
            this.OnlyMeasureTwoReferencesClosestToStartEnd = onlyMeasureTwoReferencesClosestToStartEnd;
            this.AddTotalMeasurementsMode = addTotalMeasurementsMode;
            this.FlipDimension = flipDimension;
            this.IncludeToMeasureSettings = includeToMeasureSettings;
            this.Measurements = new List<Measurement>();
            this.RuleUid = ruleUid;
            this.RuleCategory = ruleCategory;
            this.RuleGroupId = ruleGroupId;
        }

        public long RuleCategory { get; set; }

        public int RuleGroupId { get; set; }

        public string RuleUid { get; set; }

        public ElementViewType ElementPositionInView { get; set; }

        public List<Measurement> Measurements { get; set; }

        /// <summary>
        /// Gets the type of the dimension.
        /// </summary>
        /// <value>
        /// The type of the dimension.
        /// </value>
        public string DimensionTypeId { get; private set; }

        /// <summary>
        /// Gets the measurables.
        /// </summary>
        /// <value>
        /// The measurables.
        /// </value>
        public List<ElementWithFaceMeasure> Measurables { get; private set; }

        /// <summary>
        /// Gets the whole system.
        /// </summary>
        /// <value>
        /// The whole system.
        /// </value>
        public ElementMeasureBase WholeSystem { get; private set; }

        /// <summary>
        /// Gets the type of the dimension.
        /// </summary>
        /// <value>
        /// The type of the dimension.
        /// </value>
        public DimensionType DimensionType { get; private set; }

        public SplitDimensionOnEqualitySettings SplitSettings { get; set; }

        public FamilySymbol TagType { get; private set; }

        /// <summary>
        /// Gets the type of the main text.
        /// </summary>
        /// <value>
        /// The type of the main text.
        /// </value>
        public TextNoteText TextNoteText { get; private set; }

        /// <summary>
        /// Gets if the main text should be created.
        /// </summary>
        /// <value>
        /// The create text.
        /// </value>
        public bool CreateTextNotes { get; set; }

        public MainTextNoteSettings MainTextNoteSettings { get; private set; }

        public HorizontalDirection HorizontalSide { get; private set; }

        public VerticalDirection VerticalSide { get; private set; }

        /// <summary>
        /// Gets the measurement strategy.
        /// </summary>
        /// <value>
        /// The measurement strategy.
        /// </value>
        public IMeasurementStrategy MeasurementStrategy { get; private set; }

        /// <summary>
        /// Gets the measurement join strategy.
        /// </summary>
        /// <value>
        /// The measurement join strategy.
        /// </value>
        public IMeasurementJoinStrategy MeasurementJoinStrategy { get; private set; }

        /// <summary>
        /// Gets the element comparer.
        /// </summary>
        /// <value>
        /// The element comparer.
        /// </value>
        public IEqualityComparer<Element> ElementEqualityComparer { get; private set; }

        public bool JoinMeasures { get; private set; }

        public bool JoinMeasuresBetweenSameRuleDifferentTabs { get; set; }

        public bool IncludeToTotals { get; private set; }

        public IncludeToMeasureSettings IncludeToMeasureSettings { get; set; }

        public bool OnlyMeasureTwoReferencesClosestToStartEnd { get; set; }

        public AddTotalMeasurementMode AddTotalMeasurementsMode { get; set; }

        public bool FlipDimension { get; set; }

        public JoinMeasurementsBetweenSameRuleTabsInfo JoinBetweenSameRuleTabsInfo { get; set; }

        public bool GroupingApplied()
        {
            var compositeComparer = this.ElementEqualityComparer as AndCompositeEqualityComparer<Element>;
            return compositeComparer?.EqualityComparers.Any(x => !(x is ElementEmptyEqualityComparer)) == true;
        }

        /// <summary>
        /// Gets the measurement boundaries depending on the direction passes. Based only on the
        /// measurements' coordinates.
        /// </summary>
        /// <param name="direction">The direction based on which the measurements' boundaries should be calculated.</param>
        /// <returns>The bounding planes of the measurements (first plane of the returned TwoBoundingPlanes object
        /// is the one that is closest to the origin), or <c>null</c> when there are no measured points.</returns>
        public TwoBoundingPlanes GetBounds(XYZ direction)
        {
            (XYZ bottomMostPoint, XYZ topMostPoint) = this.GetTotalBounds(direction);

            if (bottomMostPoint == null || topMostPoint == null)
            {
                return null;
            }

            var resultPlanes = new List<XYZ>(){ bottomMostPoint, topMostPoint}
                .GetFromPointsByDirection(direction);

            return resultPlanes;
        }

        public (XYZ start, XYZ end) GetTotalBounds(XYZ direction)
        {
            if (this.Measurements != null)
            {
                var allMeasureResultMeasures = this.Measurements
                    .SelectMany(
                        m =>
                        {
                            return new List<XYZ>()
                            {
                                m.FirstMeasure,
                                m.LastMeasure
                            };
                        })
                    .Where(p => p != null)
                    .OrderBy(p => p, new XYZ_ByDirectionComparer(direction))
                    .ToList();

                var bottomMostPoint = allMeasureResultMeasures
                    .FirstOrDefault();

                var topMostPoint = allMeasureResultMeasures
                    .LastOrDefault();

                return (bottomMostPoint, topMostPoint);
            }

            return (null!, null!);
        }
    }
}
