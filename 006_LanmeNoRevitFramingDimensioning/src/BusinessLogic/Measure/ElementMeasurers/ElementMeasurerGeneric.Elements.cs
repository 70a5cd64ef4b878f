/*
 * Dimensions a set of elements in a view by a dimensioning configuration. The configuration's
 * factory turns the elements into measurement infos (one per rule tab) and the element measures
 * that feed the totals. Each info's strategy measures its elements, its join strategy joins the
 * result, and its nearest-element measures are added. The totals of all the elements frame the
 * view: every measurement takes the total end points its AddTotalMeasurementsMode asks for and is
 * moved to the side its rule names, stacked with the others going the same way (shorter lines
 * nearer to the elements). The totals are dimensioned as well when the configuration asks for them.
 * Tags are placed on the measured elements of the rules that create tags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementUtils.DimensionsUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Manager;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Tag;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
using LanmeNo.WorkshopDrawings.Model;
using LanmeNo.WorkshopDrawings.TextNote.TextNotePossition;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    public partial class ElementMeasurerGeneric
    {
        public IList<Dimension> MeasureElements(IEnumerable<ElementOrLinkedElement> elements,
            IFactory<SystemMeasurementInfo, IEnumerable<ElementOrLinkedElement>> measurementInfoFactory,
            MeasurementManager manager,
            ISmartDimensionsAvailableParameterFilters parametersProvider,
            out IList<TextNote> textNotes,
            out IList<DimensionAndTag> tags,
            bool createTextNotes,
            bool createTags,
            bool joinToHost,
            Func<View, FourBoundingPlanes, FourBoundingPlanes, ITextNotePossitionStrategy> positionStrategyProvider,
            bool moveOutIntersectedDimensionText)
        {
            textNotes = new List<TextNote>();
            tags = new List<DimensionAndTag>();
            return MeasureElementsInner(elements, measurementInfoFactory, manager, parametersProvider,
                    ref textNotes, ref tags, createTextNotes, createTags, joinToHost, positionStrategyProvider,
                    moveOutIntersectedDimensionText)
                .Select(x => x.Item1).ToList();
        }

        /// <summary>
        /// Text notes: the TextNoteText of a rule carries no text in this build, so no note is
        /// placed and the position strategy and the move-out flag are not reached; the list is
        /// handed back as it came (empty when it came null).
        /// </summary>
        public IEnumerable<Tuple<Dimension, DimensionMeasure>> MeasureElementsInner(
            IEnumerable<ElementOrLinkedElement> elements,
            IFactory<SystemMeasurementInfo, IEnumerable<ElementOrLinkedElement>> measurementInfoFactory,
            MeasurementManager manager,
            ISmartDimensionsAvailableParameterFilters parametersProvider,
            ref IList<TextNote> textNotes,
            ref IList<DimensionAndTag> tags,
            bool createTextNotes,
            bool createTags,
            bool joinToHost,
            Func<View, FourBoundingPlanes, FourBoundingPlanes, ITextNotePossitionStrategy> positionStrategyProvider,
            bool moveOutIntersectedDimensionText)
        {
            textNotes ??= new List<TextNote>();
            tags ??= new List<DimensionAndTag>();
            var view = _viewProvider?.Provide() ?? _uiDoc.ActiveView;
            var info = measurementInfoFactory.Create(elements);

            foreach (var total in info.TotalMeasurables)
            {
                manager.AddTotal(total.GetHorizontalTotal(view));
                manager.AddTotal(total.GetVerticalTotal(view));
            }

            foreach (var measureInfo in info.MeasureInfos)
            {
                FillMeasurements(measureInfo, view, joinToHost);
                manager.AddRange(measureInfo.Measurements);
            }

            manager.JoinAllToTotals();

            var groups = info.MeasureInfos
                .SelectMany(i => i.Measurements.Select(m => (m, i.HorizontalSide, i.VerticalSide)))
                .ToList();
            var horizontalTotal = info.AddHorizontalTotal ? manager.GetHorizontalTotal() : null;
            var verticalTotal = info.AddVerticalTotal ? manager.GetVerticalTotal() : null;
            if (horizontalTotal != null)
            {
                horizontalTotal.DimensionType = info.HorizontalDimensionType;
                groups.Add((horizontalTotal, info.VerticalTotalDirection, info.HorizontalTotalDirection));
            }

            if (verticalTotal != null)
            {
                verticalTotal.DimensionType = info.VerticalDimensionType;
                groups.Add((verticalTotal, info.VerticalTotalDirection, info.HorizontalTotalDirection));
            }

            // Vertical lines stack by the side they go to left or right, horizontal ones by bottom or top.
            foreach (var group in groups.Where(g => g.m.OrderDirection.IsParallel(manager._verticalDirection))
                         .GroupBy(g => g.HorizontalSide))
            {
                manager.MoveToSides(group.Select(g => g.m).ToList(), group.First().m.DimensionType,
                    group.Key, VerticalDirection.Bottom);
            }

            foreach (var group in groups.Where(g => g.m.OrderDirection.IsParallel(manager._horizontalDirection))
                         .GroupBy(g => g.VerticalSide))
            {
                manager.MoveToSides(group.Select(g => g.m).ToList(), group.First().m.DimensionType,
                    HorizontalDirection.Left, group.Key);
            }

            manager.OffsetDiagonal(info.DiagonalDimensionType?.GetSnapDistance() ?? 0);

            var toDimension = manager.FilterUniqueMeasurements(groups.Select(g => g.m)).ToList();
            var result = new List<Tuple<Dimension, DimensionMeasure>>();
            foreach (var measurement in toDimension)
            {
                Dimensioner.DimensionType = measurement.DimensionType;
                Dimensioner.SplitSettings = measurement.SplitSettings;
                foreach (var dimension in Dimensioner.CreateDimension(view, measurement).Where(d => d != null))
                {
                    result.Add(Tuple.Create(dimension, new DimensionMeasure(measurement, measurement.DimensionType,
                        measurement.TagType, measurement.SplitSettings)));
                }
            }

            if (createTags)
            {
                foreach (var measureInfo in info.MeasureInfos.Where(i =>
                             i.MainTextNoteSettings?.TextNoteSettings?.CreateTags == true))
                {
                    var dimension = result.FirstOrDefault(r => measureInfo.Measurements.Contains(r.Item2.Measurement))?.Item1;
                    var measured = measureInfo.Measurables.Select(m => m.Element.Instance).Distinct().ToList();
                    foreach (var tag in SmartDimensionsTagCreator.TagElements(measured, view, measureInfo.TagType, false))
                    {
                        tags.Add(new DimensionAndTag(dimension, tag));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Fills the info's measurements: its strategy's measurements joined by its join strategy,
        /// then those of its nearest elements, each carrying the rule's dimension settings.
        /// </summary>
        private static void FillMeasurements(MeasurementInfo measureInfo, View view, bool joinToHost)
        {
            var measurements = measureInfo.MeasurementStrategy.Measure(measureInfo.Measurables).ToList();
            if (measureInfo.MeasurementJoinStrategy != null)
            {
                measurements = measureInfo.MeasurementJoinStrategy
                    .JoinMeasurements(measurements, measureInfo.WholeSystem).ToList();
            }

            if (measureInfo.Nearest?.Near != null)
            {
                foreach (var near in measureInfo.Nearest.Near)
                {
                    measurements.AddRange(near.MeasurementStrategy.Measure(new[] { near.Measurable }));
                }
            }

            foreach (var measurement in measurements)
            {
                measurement.DimensionType = measureInfo.DimensionType;
                measurement.TagType = measureInfo.TagType;
                measurement.SplitSettings = measureInfo.SplitSettings;
                measurement.AddTotalMeasurementsMode = measureInfo.AddTotalMeasurementsMode;
                measurement.FlipDimension = measureInfo.FlipDimension;
                measurement.MeasurementSettingsFromDimensionConfig = new MeasurementSettingsFromDimensionConfig
                {
                    HorizontalDirection = measureInfo.HorizontalSide,
                    VerticalDirection = measureInfo.VerticalSide,
                    JoinMeasures = measureInfo.JoinMeasures
                };
            }

            measureInfo.Measurements = measurements;
            if (joinToHost)
            {
                new MeasurementJoinerToHost(view).JoinToHost(measureInfo);
            }
        }
    }
}
