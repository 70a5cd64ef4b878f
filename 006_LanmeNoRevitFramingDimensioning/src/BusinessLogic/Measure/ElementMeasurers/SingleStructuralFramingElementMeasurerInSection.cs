/*
 * Builds Revit dimensions for one structural framing family instance in a view that looks straight
 * at one of its sides. The beam is parsed with its cuts, its references and bounding planes and
 * lines are gathered, and measurements are made for the overall totals, for each of the four
 * sides, for the faces of cuts and for openings. The public Measure method drives all of it and
 * fills the shared _referencesLookup field first, because the total and side helpers query it.
 * Total and side measurements pass through a MeasurementManager that yields unique measurements,
 * while cut-face and opening measurements skip it and become a second batch of dimensions. Each
 * measurement is moved away from the beam by an offset built from the rule, the dimension type's
 * snap distance and the view scale, and then the injected dimensioner creates the dimensions.
 * Failures are caught at each level, so callers get whatever dimensions were produced, possibly
 * none.
 */
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.Providers;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Dimensioning;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurer;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Enums;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Manager;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.ReferencesProviders;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs.MeasurementsBoundigs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers.MeasurementBoundings;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using static LanmeNo.CollectionExtensions.EnumerableExtensions;
using static LanmeNo.ElementUtils.DimensionsUtils.DimensionTypeExtensions;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    /// <summary>
    /// Measures one element per Measure call; an instance is bound to one view and one rule, and
    /// its two total offset counters keep their values across calls.
    /// </summary>
    public class SingleStructuralFramingElementMeasurerInSection : IElementMeasurer<Element>
    {
        /// <summary>
        /// Document wrapper handed to the beam parser provider, the two value providers and each
        /// new reference lookup.
        /// </summary>
        DocumentContainer _docH;
        View _view;
        double _viewScale;
        ElementMeasureRule _measureRule;
        IBeamParserForCuts _beamParser;
        DimensionTypesRepository _dimensionTypeProvider;
        /// <summary>
        /// Injected dimension creator; CreateDimensions sets its DimensionType before every batch,
        /// so it is changed as a side effect.
        /// </summary>
        IDimensioner _dimensionsCreator;
        /// <summary>
        /// Shared face measurer built for this view; cut-face and opening measurements both go
        /// through it.
        /// </summary>
        IMeasurer _generalFacesMeasurer;
        /// <summary>
        /// Extra offset steps for the horizontal total. Measure raises it by one when another
        /// measurement shares the total's plane, and nothing here resets it, so the count builds up
        /// over every beam measured by the same instance.
        /// </summary>
        int _totalHorizontalBaseOffsetMultiplier = 0;
        /// <summary>
        /// Same as the horizontal counter, but for the vertical total.
        /// </summary>
        int _totalVerticalBaseOffsetMultiplier = 0;
        IValueProvider<IParsedBeamWithCuts, ParsedBeamWithCutsAndReferences> _parsedBeamWithCutsAndReferencesProvider;
        IValueProvider<IMeasurementBoundingLinesArgs, MeasurementBoundingInfo> _measurementBoundingInfoByParsedBeamAndViewProvider;
        /// <summary>
        /// Rebuilt in each Measure call from the current beam's references; MeasureTotalDimension
        /// and MeasureSideDimensions query it, so they depend on it being set first.
        /// </summary>
        PointAndReferenceEdgeFaceInfoSearcher _referencesLookup;
        /// <summary>
        /// Keeps the collaborators and builds the parser and providers once, so one instance can
        /// measure many beams in the same view with the same rule.
        /// </summary>
        public SingleStructuralFramingElementMeasurerInSection(
            DocumentContainer docH,
            View view,
            ElementMeasureRule rule,
            IDimensioner dimensionsCreator,
            DimensionTypesRepository dimensionTypeProvider)
        {
            _docH = docH;
            _view = view;
            // Cached here and used by GetOffsetCoeficient, so every offset grows in proportion to
            // the view scale.
            _viewScale = view.Scale;
            _measureRule = rule;
            _dimensionsCreator = dimensionsCreator;
            _generalFacesMeasurer = new Measurer(view);
            _dimensionTypeProvider = dimensionTypeProvider;
            // Splits a beam into its body and cuts; the two providers below turn that result into
            // references and into the bounding planes and lines for this view.
            _beamParser = new BeamParserForCutsHundegerProvider(_docH).Provide();
            _parsedBeamWithCutsAndReferencesProvider =
                new ParsedBeamWithCutsAndReferencesProvider(_docH);
            _measurementBoundingInfoByParsedBeamAndViewProvider =
                new MeasurementBoundingInfoByParsedBeamAndViewProvider(_docH);
        }
        /// <summary>
        /// Returns an empty list for anything that isn't a family instance, when parsing gives
        /// null, when no side plane faces the view, when no references or bounding info are found,
        /// or when no reference lies on the view plane. After an exception it returns whatever had
        /// already been assigned to dims.
        /// </summary>
        public IEnumerable<Dimension> Measure(Element beam)
        {
            List<Dimension> dims = new List<Dimension>();
            try
            {
                // Only family instances are parsed, and the identity transform means no extra
                // transform is applied to the geometry.
                if (beam != null && beam is FamilyInstance)
                {
                    IParsedBeamWithCuts parsedBeamWithCuts =
                        _beamParser.Parse(beam, Transform.Identity);
                    // The beam goes on only when some side plane's normal is parallel to the view
                    // direction, in either sense, so that the view looks straight at that side.
                    if (parsedBeamWithCuts != null &&
                        parsedBeamWithCuts.ParsedBeam.BP.SidePlanes.Any(sp => IsPlaneFacingView(sp)))
                    {
                        // The references collected here are the pool that every later measurement
                        // draws its points from.
                        ParsedBeamWithCutsAndReferences parsedBeam =
                        _parsedBeamWithCutsAndReferencesProvider.Provide(parsedBeamWithCuts);
                        if (parsedBeam?.AllReferences?.Any() == true)
                        {
                            // The provider gives six planes (view, left, right, top, bottom) and
                            // matching lines, which the side and total measurements use as the
                            // planes and lines to dimension along.
                            MeasurementBoundingInfo mbi =
                                _measurementBoundingInfoByParsedBeamAndViewProvider.Provide(
                                    new ParsedBeamMeasurementBoundingLinesArgs()
                                    {
                                        V = _view,
                                        B = parsedBeamWithCuts.ParsedBeam
                                    });
                            if (mbi != null)
                            {
                                // Must be set before any total or side measurement, since those
                                // helpers read this field rather than take it as a parameter.
                                _referencesLookup = new PointAndReferenceEdgeFaceInfoSearcher(
                                    _docH, parsedBeam.AllReferences);
                                var sorter = new MeasurementSorter(_measureRule.BaseOffset, 1, _view.Scale);
                                // The manager receives the view's right and up directions together
                                // with the sorter, and later exposes the deduplicated result
                                // through UniqueMeasurements.
                                var manager = new MeasurementManager(
                                _view.RightDirection,
                                _view.UpDirection,
                                sorter,
                                _view);
                                // Totals are added before the sides; a total whose two end
                                // references can't be found comes back null and is left out.
                                if (_measureRule.MeasureHorizontalTotal)
                                {
                                    var total = MeasureTotalDimension(mbi, MeasurementCategory.TotalHorizontal);
                                    if (total != null)
                                    {
                                        manager.Add(total);
                                    }
                                }
                                if (_measureRule.MeasureVerticalTotal)
                                {
                                    var total = MeasureTotalDimension(mbi, MeasurementCategory.TotalVertical);
                                    if (total != null)
                                    {
                                        manager.Add(total);
                                    }
                                }
                                // Only references whose edges lie on the view plane are used from
                                // here on; if there are none, nothing below runs.
                                List<PointAndReferenceEdgeFaceInfo> referencesOnViewPlane = 
                                    _referencesLookup.FindEdgesOnPlane(mbi.Planes.ViewPlane);
                                if (!CollectionUtils.IsNullOrEmptyIList(referencesOnViewPlane))
                                {
                                    // Changes and returns the same list, removing reference points
                                    // at the joints of connected parallel edges so that a straight
                                    // run keeps only its ends.
                                    referencesOnViewPlane = 
                                        RemoveConnectionReferencePointsFromConnectedEdgesOnOneLine(referencesOnViewPlane);
                                    // This runs before the openings are taken off parsedBeam.Cuts,
                                    // so references on opening faces or edges are excluded here as
                                    // well. Cuts without CutData are filtered out first because
                                    // the check reads it.
                                    List<PointAndReferenceEdgeFaceInfo> notInteferingReferences =
                                        FindAllReferencesWhichAreNotInsideAnyCut(
                                            referencesOnViewPlane, parsedBeam.Cuts.FindAll(x => x.CutData != null));
                                    // Openings are set aside and removed from the beam's cut list,
                                    // so the side and cut-face steps below see only ordinary cuts;
                                    // openings return only through MeasureOpeningDimensions.
                                    List<ICut> openingCuts = 
                                        parsedBeam.Cuts.FindAll(c => CutParsingHelperUtils.IsOpeningCut(c));
                                    parsedBeam.Cuts.RemoveAll(c => CutParsingHelperUtils.IsOpeningCut(c));
                                    // Each side pairs its bounding plane with its bounding line.
                                    // The four sides are handled the same way, in the order left,
                                    // right, bottom, top, and each yields at most one chain.
                                    var mbileft = 
                                        new MeasurementBoundingInfoPair() { P = mbi.Planes.Left, L = mbi.Lines.Left };
                                    List<Measurement> leftMeasurements =
                                        MeasureSideDimensions(
                                        mbi, 
                                        mbileft, 
                                        parsedBeam,
                                        referencesOnViewPlane,
                                        notInteferingReferences);
                                    // An empty side result, when no two end references were found
                                    // or the side threw, is skipped.
                                    if (!CollectionUtils.IsNullOrEmptyIList(leftMeasurements))
                                    {
                                        manager.AddRange(leftMeasurements);
                                    }
                                    var mbiright = 
                                        new MeasurementBoundingInfoPair() { P = mbi.Planes.Right, L = mbi.Lines.Right };
                                    List<Measurement> rightMeasurements =
                                        MeasureSideDimensions(
                                            mbi,
                                            mbiright,
                                            parsedBeam,
                                            referencesOnViewPlane,
                                            notInteferingReferences);
                                    if (!CollectionUtils.IsNullOrEmptyIList(rightMeasurements))
                                    {
                                        manager.AddRange(rightMeasurements);
                                    }
                                    var mbibottom = 
                                        new MeasurementBoundingInfoPair() { P = mbi.Planes.Bottom, L = mbi.Lines.Bottom };
                                    List<Measurement> bottomMeasurements =
                                        MeasureSideDimensions(
                                            mbi,
                                            mbibottom,
                                            parsedBeam,
                                            referencesOnViewPlane,
                                            notInteferingReferences);
                                    if (!CollectionUtils.IsNullOrEmptyIList(bottomMeasurements))
                                    {
                                        manager.AddRange(bottomMeasurements);
                                    }
                                    var mbitop =
                                        new MeasurementBoundingInfoPair() { P = mbi.Planes.Top, L = mbi.Lines.Top };
                                    List<Measurement> topMeasurements =
                                        MeasureSideDimensions(
                                            mbi,
                                            mbitop,
                                            parsedBeam,
                                            referencesOnViewPlane,
                                            notInteferingReferences);
                                    if (!CollectionUtils.IsNullOrEmptyIList(topMeasurements))
                                    {
                                        manager.AddRange(topMeasurements);
                                    }
                                    // UniqueMeasurements is copied into a list so that the total
                                    // checks and CreateDimensions work on the same fixed set.
                                    List<Measurement> allMeasurements = 
                                        manager.UniqueMeasurements.ToList();
                                    // When any other measurement lies on the horizontal total's
                                    // plane, the total gets one more offset step so it is drawn
                                    // beyond that chain. For example, with BaseOffset 2 and the
                                    // counter going from 0 to 1, its coefficient becomes 3 instead
                                    // of 2.
                                    if (_measureRule.MeasureHorizontalTotal)
                                    {
                                        Measurement total = 
                                            allMeasurements.Find(x => x.MeasurementCategoryType ==
                                            MeasurementCategory.TotalHorizontal);
                                        if(total != null && allMeasurements.Any(x =>
                                        x.MeasurementCategoryType != MeasurementCategory.TotalHorizontal &&
                                        x.Mbi.P.ArePlanesEqual(total.Mbi.P)))
                                        {
                                            _totalHorizontalBaseOffsetMultiplier++;
                                        }
                                    }
                                    // The same check for the vertical total and its own counter.
                                    if (_measureRule.MeasureVerticalTotal)
                                    {
                                        Measurement total =
                                            allMeasurements.Find(x => x.MeasurementCategoryType ==
                                            MeasurementCategory.TotalVertical);
                                        if (total != null && allMeasurements.Any(x =>
                                        x.MeasurementCategoryType != MeasurementCategory.TotalVertical &&
                                        x.Mbi.P.ArePlanesEqual(total.Mbi.P)))
                                        {
                                            _totalVerticalBaseOffsetMultiplier++;
                                        }
                                    }
                                    // First batch: totals and side chains are offset and created
                                    // now, using the counters as they stand after the checks
                                    // above.
                                    dims = CreateDimensions(allMeasurements);
                                    // Second batch: per-cut face measurements, plus opening
                                    // measurements when the rule enables openings and there are
                                    // any. These bypass the manager, so they are not deduplicated
                                    // against the first batch.
                                    List<Measurement> secondDims = new List<Measurement>();
                                    secondDims.AddRange(MeasureCutsSeparateFaces(
                                        mbi,
                                        parsedBeam,
                                        referencesOnViewPlane,
                                        notInteferingReferences));
                                    if (_measureRule.OpeningSettings.IncludeOpenings &&
                                        !CollectionUtils.IsNullOrEmptyIList(openingCuts))
                                    {
                                        secondDims.AddRange(
                                            MeasureOpeningDimensions(mbi, parsedBeam, openingCuts));
                                    }
                                    // Dimensions for the second batch are created separately and
                                    // added after the first, so a failure here leaves the first
                                    // batch intact.
                                    List<Dimension> secondListOfDims = CreateDimensions(secondDims);
                                    if (!CollectionUtils.IsNullOrEmptyIList(secondListOfDims))
                                    {
                                        dims.AddRange(secondListOfDims);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return dims;
        }
        /// <summary>
        /// Collects the curves of all references that have an edge, asks CurveArrayUtils for the
        /// points where connected parallel curves meet, and removes each reference whose point
        /// matches one of those points within 0.0001. The input list itself is changed and
        /// returned, and if anything throws it is returned as it stood.
        /// </summary>
        List<PointAndReferenceEdgeFaceInfo> RemoveConnectionReferencePointsFromConnectedEdgesOnOneLine(
            List<PointAndReferenceEdgeFaceInfo> referencesOnViewPlane)
        {
            try
            {
                var connectionPoints = 
                    CurveArrayUtils.CollectAllConnectionPointsFromConnectedParallelCurves(
                        referencesOnViewPlane
                        .Where(x => x.E != null).Select(x => x.E.AsCurve()).ToList());
                // Example: two collinear edges that meet at one point give one connection point,
                // and the reference at that shared point is removed while the references at the
                // two outer ends stay.
                referencesOnViewPlane.RemoveAll(x => connectionPoints.Any(
                    p => p.IsTwoPointsEqualByDoubleComparison(x.PointReference.Point, 0.0001)));
            }
            catch (Exception)
            {
            }
            return referencesOnViewPlane;
        }
        /// <summary>
        /// Keeps a reference only when no cut owns its face (same GUID) and no cut face edge
        /// matches its edge in either direction within 0.0001. With an empty cut list every
        /// reference is kept. When there are cuts, a reference with a null face or edge can make
        /// the check throw, which ends the loop and returns only the references accepted before it.
        /// </summary>
        List<PointAndReferenceEdgeFaceInfo> FindAllReferencesWhichAreNotInsideAnyCut(
            List<PointAndReferenceEdgeFaceInfo> referencesOnViewPlane,
            List<ICut> cuts)
        {
            List<PointAndReferenceEdgeFaceInfo> allReferencesNotUsedByCuts = new List<PointAndReferenceEdgeFaceInfo>();
            try
            {
                foreach (var rf in referencesOnViewPlane)
                {
                    // The face test is by GUID and the edge test is geometric, so a reference is
                    // excluded if either its face or its edge belongs to a cut.
                    if (!cuts.Any(x => x.CutData.AllFaces.Any(fi => fi.GUID == rf.FI.GUID))
                        && !cuts.Any(x => x.CutData.AllFacesEdges.Any(e => e.AsCurve().AreEqualInAnyDirection(rf.E.AsCurve(), 0.0001))))
                    {
                        allReferencesNotUsedByCuts.Add(rf);
                    }
                }
            }
            catch
            {

            }
            return allReferencesNotUsedByCuts;
        }
        /// <summary>
        /// Picks the side that the rule names for this total and measures along that side's line.
        /// </summary>
        Measurement MeasureTotalDimension(MeasurementBoundingInfo mbi, MeasurementCategory measurementCategory)
        {
            MeasurementBoundingInfoPair total = 
                GetTotalMeasurementBoundInfoByRule(_measureRule, mbi, measurementCategory);
            return MeasureTotalDimension(total, measurementCategory);
        }
        /// <summary>
        /// Builds a total from the two references farthest apart along the side line, looked up
        /// with the side plane's normal. Any count other than exactly two gives null.
        /// </summary>
        Measurement MeasureTotalDimension(MeasurementBoundingInfoPair measurementboundingInfo, MeasurementCategory measurementCategory)
        {
            Measurement measurement = null;
            if (measurementboundingInfo != null)
            {
                List<PointAndReference> references = _referencesLookup.FindFarestReferences(
                    measurementboundingInfo.L.Direction, measurementboundingInfo.P.Normal);
                // Exactly two references, the two ends, are needed for a total chain; fewer or
                // more leave the result null.
                if (!CollectionUtils.IsNullOrEmptyIList(references) && references.Count == 2)
                {
                    measurement = new Measurement(measurementboundingInfo.L.Direction, measurementboundingInfo.P.Normal)
                    {
                        MeasurementCategoryType = measurementCategory
                    };
                    references.ForEach(r => { measurement.Add(r.Point, r.ReferenceAPI); });
                    measurement.MeasureLine = measurementboundingInfo.L;
                    // The stored side pair is what Measure compares by plane when it decides
                    // whether the total needs an extra offset step.
                    measurement.Mbi = measurementboundingInfo;
                }
            }
            return measurement;
        }
        /// <summary>
        /// A horizontal total goes on the bottom when the rule says Bottom and on the top
        /// otherwise; a vertical total goes on the left when the rule says Left and on the right
        /// otherwise. Only the two total categories are passed in, and for any other category the
        /// pair would hold a null plane and line.
        /// </summary>
        MeasurementBoundingInfoPair GetTotalMeasurementBoundInfoByRule(
            ElementMeasureRule rule,
            MeasurementBoundingInfo mbi,
            MeasurementCategory measurementCategory)
        {
            Plane mbiPlane = null;
            Line mbiLine = null;
            switch (measurementCategory)
            {
                case MeasurementCategory.TotalHorizontal:
                    mbiPlane =
                        rule.HorizontalTotalDimensionSide == Model.Enumerations.VerticalDirection.Bottom ?
                        mbi.Planes.Bottom : mbi.Planes.Top;
                    mbiLine =
                        rule.HorizontalTotalDimensionSide == Model.Enumerations.VerticalDirection.Bottom ?
                        mbi.Lines.Bottom : mbi.Lines.Top;
                    break;
                case MeasurementCategory.TotalVertical:
                    mbiPlane =
                        rule.VerticalTotalDimensionSide == Model.Enumerations.HorizontalDirection.Left ?
                        mbi.Planes.Left : mbi.Planes.Right;
                    mbiLine =
                        rule.VerticalTotalDimensionSide == Model.Enumerations.HorizontalDirection.Left ?
                         mbi.Lines.Left : mbi.Lines.Right;
                    break;
            }
            return new MeasurementBoundingInfoPair() { P = mbiPlane, L = mbiLine };
        }
        /// <summary>
        /// Produces at most one chain for the given side. It starts from the two farthest
        /// references along the side line, like a total, then appends points for the faces of
        /// ordinary cuts and for each reference that lies outside all cuts. Because the chain is
        /// added to the list only at the end, an exception or missing end references give an empty
        /// list.
        /// </summary>
        List<Measurement> MeasureSideDimensions(
            MeasurementBoundingInfo mbi,
            MeasurementBoundingInfoPair sideMbi,
            ParsedBeamWithCutsAndReferences parsedBeam,
            List<PointAndReferenceEdgeFaceInfo> referencesOnViewPlane,
            List<PointAndReferenceEdgeFaceInfo> notUsedReferencesByCuts)
        {
            List<Measurement> measurements = new List<Measurement>();
            try
            {
                List<PointAndReference> references = _referencesLookup.FindFarestReferences(
                    sideMbi.L.Direction, sideMbi.P.Normal);
                if (!CollectionUtils.IsNullOrEmptyIList(references) && references.Count == 2)
                {
                    // Side chains are tagged Sloped, which GetOffsetCoeficient offsets by the
                    // plain BaseOffset.
                    Measurement measurement = new Measurement(sideMbi.L.Direction, sideMbi.P.Normal)
                    {
                        MeasurementCategoryType = MeasurementCategory.Sloped,
                    };
                    references.ForEach(r => { measurement.Add(r.Point, r.ReferenceAPI); });
                    measurement.MeasureLine = sideMbi.L;
                    measurement.Mbi = sideMbi;
                    // Only when the rule includes cuts. Each positioned, non-opening cut with data
                    // adds the references that the lookup reports as non-interfering among the
                    // view-plane references on that cut's faces.
                    if (_measureRule.CutsSettings.IncludeCuts)
                    {
                        foreach (ICut cut in parsedBeam.Cuts)
                        {
                            if (cut.Position != CutPosition.None && IsValidCutForSide(
                                parsedBeam, cut, mbi, sideMbi) && cut.CutData != null)
                            {
                                // A reference collides with the cut when its face shares a GUID
                                // with any face of the cut; a reference without a face never
                                // collides.
                                var collided = referencesOnViewPlane.FindAll(x =>
                                    cut.CutData.AllFaces.Any(
                                        fi => x.FI != null && fi.GUID == x.FI.GUID));
                                if (collided.Any())
                                {
                                    // The lookup gets the colliding subset and the full view-plane
                                    // set, so it can weigh these points against all the others on
                                    // the same side.
                                    List<PointAndReference> reference =
                                        _referencesLookup.FindNonIterferingReferences(
                                        sideMbi.L.Direction, sideMbi.P.Normal,
                                        collided, referencesOnViewPlane,
                                        true);
                                    if (!CollectionUtils.IsNullOrEmptyIList(reference))
                                    {
                                        reference.ForEach(r => { measurement.Add(r.Point, r.ReferenceAPI); });
                                    }
                                }
                            }
                        }
                    }
                    // Each reference outside all cuts is passed to the lookup on its own, and
                    // whatever comes back is added to the same chain.
                    if (!CollectionUtils.IsNullOrEmptyIList(notUsedReferencesByCuts))
                    {
                        foreach (var notUsedCuts in notUsedReferencesByCuts)
                        {
                            List<PointAndReference> reference =
                                _referencesLookup.FindNonIterferingReferences(
                                sideMbi.L.Direction, sideMbi.P.Normal,
                                new List<PointAndReferenceEdgeFaceInfo>() { notUsedCuts }, referencesOnViewPlane,
                                true);
                            if (!CollectionUtils.IsNullOrEmptyIList(reference))
                            {
                                reference.ForEach(r => { measurement.Add(r.Point, r.ReferenceAPI); });
                            }
                        }
                    }
                    measurements.Add(measurement);
                }
            }
            catch (Exception)
            {
            }
            return measurements;
        }
        /// <summary>
        /// Accepts every cut that isn't an opening, and returns false if the opening check throws.
        /// </summary>
        private bool IsValidCutForSide(
            ParsedBeamWithCutsAndReferences parsedBeam,
            ICut cut,
            MeasurementBoundingInfo mbi,
            MeasurementBoundingInfoPair sideMbi)
        {
            try
            {
                if(CutParsingHelperUtils.IsOpeningCut(cut))
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// Measures the faces of each ordinary cut apart from the side chains, only when the rule
        /// includes cuts. Faces that pass the normal test below are measured by the general
        /// measurer and tagged CutMeasurement. After an exception it returns whatever had already
        /// been gathered.
        /// </summary>
        IEnumerable<Measurement> MeasureCutsSeparateFaces(
            MeasurementBoundingInfo mbi,
            ParsedBeamWithCutsAndReferences parsedBeam,
            List<PointAndReferenceEdgeFaceInfo> referencesOnViewPlane,
            List<PointAndReferenceEdgeFaceInfo> notUsedReferencesByCuts)
        {
            List<Measurement> measurements = new List<Measurement>();
            try
            {
                if (_measureRule.CutsSettings.IncludeCuts)
                {
                    foreach (ICut cut in parsedBeam.Cuts)
                    {
                        if (cut.Position != CutPosition.None &&
                            !CutParsingHelperUtils.IsOpeningCut(cut) && cut.CutData != null)
                        {
                            // The beam's bounding plane on the cut's side; cuts whose position
                            // maps to no plane are skipped.
                            Plane boundingPlane =
                                parsedBeam.BP.GetBoundingPlaneByPosition(cut.Position);
                            if (boundingPlane != null)
                            {
                                // Every reference in this list has a face, because the filter
                                // requires FI to be non-null, so FI.N can be read below.
                                var collided = referencesOnViewPlane.FindAll(x =>
                                    cut.CutData.AllFaces.Any(
                                        fi => x.FI != null && fi.GUID == x.FI.GUID));
                                List<PointAndReferenceEdgeFaceInfo> facesNotOnSidePlane =
                                    new List<PointAndReferenceEdgeFaceInfo>();
                                foreach (var collidedReference in collided)
                                {
                                    // The face normal is projected onto the view plane. A face is
                                    // kept when the projection is non-null, not zero, and not
                                    // equal to the bounding plane normal. The comparison is
                                    // point-wise, so a normal equal to the bounding plane normal
                                    // is dropped but one pointing the opposite way is kept.
                                    XYZ perp = VectorUtils.GetVectorOnPlane(
                                        collidedReference.FI.N, mbi.Planes.ViewPlane);
                                    if (perp != null &&
                                        !perp.IsTwoPointsEqualByDoubleComparison(Autodesk.Revit.DB.XYZ.Zero, 0.0001) &&
                                        !perp.IsTwoPointsEqualByDoubleComparison(boundingPlane.Normal, 0.0001))
                                    {
                                        facesNotOnSidePlane.Add(collidedReference);
                                    }
                                    
                                }
                                if (facesNotOnSidePlane.Any())
                                {
                                    // Only the faces that passed the test are converted, with
                                    // their transforms, for the general measurer.
                                    List<FaceAndTransfom> facesAndTransfoms = 
                                        FaceInfo.ConvertToFaceAndTransfoms(
                                            facesNotOnSidePlane.Select(x => x.FI).ToList());
                                    if (!CollectionUtils.IsNullOrEmptyIList(facesAndTransfoms))
                                    {
                                        var res = MeasureFacesByGeneralMeasurer(facesAndTransfoms);
                                        if (!CollectionUtils.IsNullOrEmptyIList(res))
                                        {
                                            res.ForEach(x => { x.MeasurementCategoryType = MeasurementCategory.CutMeasurement; });
                                            measurements.AddRange(res);
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return measurements;
        }
        /// <summary>
        /// Measures only openings whose bounding plane, at the opening's position, has a normal
        /// parallel in either sense to the view plane normal, meaning openings through the side the
        /// view looks at. All faces of each such opening are measured and tagged Opening. After an
        /// exception it returns what had already been gathered.
        /// </summary>
        List<Measurement> MeasureOpeningDimensions(
            MeasurementBoundingInfo mbi,
            ParsedBeamWithCutsAndReferences parsedBeam,
            List<ICut> openingCuts)
        {
            List<Measurement> res = new List<Measurement>();
            try
            {
                foreach (var openingCut in openingCuts)
                {
                    Plane openingPlane =
                        parsedBeam.BP.GetBoundingPlaneByPosition(openingCut.Position);
                    if (openingPlane != null && 
                        openingPlane.Normal.AreEqualInAnyDirection(mbi.Planes.ViewPlane.Normal, 0.0001))
                    {
                        // Unlike cut faces, opening faces are not filtered by their normals; the
                        // whole face set of the opening is measured.
                        List<FaceAndTransfom> facesAndTransfoms =
                            FaceInfo.ConvertToFaceAndTransfoms(openingCut.CutData?.AllFaces);
                        if (!CollectionUtils.IsNullOrEmptyIList(facesAndTransfoms))
                        {
                            var measurements = MeasureFacesByGeneralMeasurer(facesAndTransfoms);
                            if (!CollectionUtils.IsNullOrEmptyIList(measurements))
                            {
                                measurements.ForEach(x => { x.MeasurementCategoryType = MeasurementCategory.Opening; });
                                res.AddRange(measurements);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return res;
        }
        /// <summary>
        /// Runs the shared Measurer over the faces and removes duplicates with
        /// MeasurementEqualityComparer. If any face is cylindrical, the arc-only comparer is used
        /// for the whole set instead. Gives an empty list when nothing is measured or an exception
        /// occurs.
        /// </summary>
        List<Measurement> MeasureFacesByGeneralMeasurer(List<FaceAndTransfom> facesAndTransfoms)
        {
            List<Measurement> res = new List<Measurement>();
            try
            {
                var facesMeasurement = _generalFacesMeasurer.MeasureFaces(facesAndTransfoms);
                if (facesMeasurement.Measurements.Any())
                {
                    var uniqueMeasurements = new HashSet<Measurement>(new MeasurementEqualityComparer());
                    // A single cylindrical face in the input switches the comparer for all
                    // measurements of this call, not just for the arcs.
                    if(facesAndTransfoms.Any(f=> f.Face is CylindricalFace))
                    {
                        uniqueMeasurements = new HashSet<Measurement>(new MeasurementOnlyArcsEqualityComparer());
                    }
                    facesMeasurement.Measurements.ForEachExt(m => { uniqueMeasurements.Add(m); });
                    res.AddRange(uniqueMeasurements.ToList());
                }
            }
            catch (Exception)
            {
            }
            return res;
        }
        /// <summary>
        /// Sets the dimensioner's type from the rule before creating anything, then moves each
        /// measurement by its offset and hands it to the dimensioner. A failure on one measurement
        /// skips only that one, and null dimensions are dropped.
        /// </summary>
        List<Dimension> CreateDimensions(List<Measurement> allMeasurements)
        {
            List<Dimension> dims = new List<Dimension>();
            try
            {
                _dimensionsCreator.DimensionType =
                    _dimensionTypeProvider.GetDimensionType(_measureRule.DimensionType.Id);
                // Stays 0 when no snap distance is read, which makes every offset vector zero so
                // the measurements are not moved.
                double snapDist = 0;
                Maybe<DimensionType>.Some(_dimensionsCreator.DimensionType).
                   Do(d =>
                   {
                       snapDist = d.GetSnapDistance();
                   });
                foreach (Measurement measurement in allMeasurements)
                {
                    try
                    {
                        XYZ offsetCoef = GetOffsetCoeficient(measurement, snapDist);
                        // The offset is applied to the measurement itself before the dimensioner
                        // sees it, so the dimension is created at the moved position.
                        measurement.Move(offsetCoef);
                        foreach (Dimension dim in _dimensionsCreator.CreateDimension(_view, measurement))
                        {
                            if (dim != null)
                            {
                                dims.Add(dim);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            return dims;
        }
        /// <summary>
        /// Multiplies the measurement's direction by the snap distance, a per-category coefficient
        /// and the view scale. Example: snap distance 0.01, BaseOffset 2, horizontal counter 1 and
        /// view scale 50 give 0.01 × 3 × 50 = 1.5 along Direction for a horizontal total.
        /// </summary>
        XYZ GetOffsetCoeficient(Measurement measurement, double snapDist)
        {
            double coef = 1;
            switch (measurement.MeasurementCategoryType)
            {
                case MeasurementCategory.TotalHorizontal:
                    coef = _measureRule.BaseOffset + _totalHorizontalBaseOffsetMultiplier;
                    break;
                case MeasurementCategory.TotalVertical:
                    coef = _measureRule.BaseOffset + _totalVerticalBaseOffsetMultiplier;
                    break;
                case MeasurementCategory.Opening:
                    // Opening offsets are negated, so openings move the opposite way along
                    // Direction from every other category.
                    coef = -_measureRule.OpeningSettings.BaseOffset;
                    break;
                case MeasurementCategory.CutMeasurement:
                    // Cut-face measurements use the cut settings' own offset instead of the rule's
                    // BaseOffset.
                    coef = _measureRule.CutsSettings.BaseOffset;
                    break;
                case MeasurementCategory.Sloped:
                    coef = _measureRule.BaseOffset;
                    break;
                case MeasurementCategory.Standard:
                default:
                    // Standard and any unlisted category fall back to the plain BaseOffset, the
                    // same as Sloped side chains.
                    coef = _measureRule.BaseOffset;
                    break;
            }
            return measurement.Direction * snapDist * coef * _viewScale;
        }
        /// <summary>
        /// True when the plane's normal matches the view direction in either sense within 0.0001;
        /// Measure uses it to require that some side of the beam faces the view.
        /// </summary>
        bool IsPlaneFacingView(Plane sp) => sp.Normal.IsVectorsEqualAnySideByPointCompare(_view.ViewDirection, 0.0001);
    }
}
