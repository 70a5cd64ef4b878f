/*
 * Builds an in-memory frame from a host's beam family instances and adds links and markings to
 * each parsed member. GenerateFrame parses each instance with the injected parser in identity
 * coordinates and fills FrameBeams. The two collector passes then set each member's ConnectedBeams
 * and IntersectingBeams against that same list, and CollectMarkingInfo caches a markings list
 * under the "Markings" key. CollectMarkingInfoForTopPlates appends onto that cached list, so it
 * runs last. Every pass reads FrameBeams, so GenerateFrame must run first.
 */
#region

using LanmeNo.Common;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

#endregion

namespace LanmeNo.GeometryAnalyzer.FrameModel;

public class FrameModelNew
{
  public Element? Host { get; set; }
  public IBeamParserWithMarkingCollector? BeamGeometryParser { get; set; }
  public IConnectedParsedBeamsCollector? ConnectedElementsCollector { get; set; }
  public IConnectedParsedBeamsCollector? IntersectingElementsCollector { get; set; }
  public IMarkingInfoCollector? TopPlatesExternalIntersectionsMarkingsProvider { get; set; }
  public List<IParsedBeam> FrameBeams { get; set; } = [];

  /// <summary>
  /// Every dependency except the top-plate provider is required, and a null one throws before any
  /// property is set. A null top-plate provider makes CollectMarkingInfoForTopPlates return without
  /// doing anything.
  /// </summary>
  public FrameModelNew(IBeamParserWithMarkingCollector beamGeometryParser,
    IConnectedParsedBeamsCollector connectedParsedBeamsCollector,
    IConnectedParsedBeamsCollector intersectingElementsCollector,
    IMarkingInfoCollector? topPlatesExternalIntersectionsMarkingsProvider,
    Element frameHost)
  {
    if (beamGeometryParser == null ||
        connectedParsedBeamsCollector == null ||
        intersectingElementsCollector == null ||
        frameHost == null)
    {
      throw new ArgumentNullException();
    }

    Host = frameHost;
    BeamGeometryParser = beamGeometryParser;
    ConnectedElementsCollector = connectedParsedBeamsCollector;
    IntersectingElementsCollector = intersectingElementsCollector;
    TopPlatesExternalIntersectionsMarkingsProvider = topPlatesExternalIntersectionsMarkingsProvider;
  }

  /// <summary>
  /// Leaves Host and all dependencies null, so they must be assigned through the properties before
  /// any Generate or Collect method runs.
  /// </summary>
  public FrameModelNew()
  {
  }

  /// <summary>
  /// Returns false only for a null or empty list, and true even when no instance parses, because
  /// null parse results are skipped. A second call appends to FrameBeams again without clearing it.
  /// </summary>
  public bool GenerateFrame(List<FamilyInstance> frameBeams)
  {
    if (CollectionUtils.IsNullOrEmptyIList(frameBeams))
    {
      return false;
    }

    foreach (var beam in frameBeams)
    {
      var parsedBeam = BeamGeometryParser.Parse(beam, Transform.Identity);
      if (parsedBeam != null)
      {
        FrameBeams.Add(parsedBeam);
      }
    }

    return true;
  }

  public void CollectConnectedFrameBeams()
  {
    // Each member is checked against the whole FrameBeams list, which includes the member itself;
    // the collector decides what counts as connected.
    FrameBeams.ForEach(x => { x.ConnectedBeams = ConnectedElementsCollector.CollectConnectedBeams(x, FrameBeams); });
  }

  public void CollectIntersectingFrameBeams()
  {
    FrameBeams.ForEach(x => { x.IntersectingBeams = IntersectingElementsCollector.CollectConnectedBeams(x, FrameBeams); });
  }

  public void CollectMarkingInfo()
  {
    FrameBeams.ForEach(x =>
    {
      // Replaces whatever is under the key, so running this after the top-plate pass would drop
      // the appended top-plate markings.
      x.AdditionalCachedProperties["Markings"] = BeamGeometryParser.MarkingCollector.CalculateBeamMarkings(x);
    });
  }

  //always after collecting markings and intersections
  public void CollectMarkingInfoForTopPlates(List<FamilyInstance> topPlates)
  {
    try
    {
      if (CollectionUtils.IsNullOrEmptyIList(topPlates) || TopPlatesExternalIntersectionsMarkingsProvider == null)
      {
        return;
      }

      foreach (var frameBeam in FrameBeams)
      {
        // Top plates are matched to parsed members by the Revit UniqueId of the underlying
        // element, not by reference.
        var isframeBeamTopPlate = topPlates.Any(x => x.UniqueId == frameBeam.E.UniqueId);

        if (!isframeBeamTopPlate)
        {
          continue;
        }

        var topPlateMarkings = TopPlatesExternalIntersectionsMarkingsProvider?.CalculateBeamMarkings(frameBeam);
        if (CollectionUtils.IsNullOrEmptyIList(topPlateMarkings))
        {
          continue;
        }

        var markings = new List<MarkingInfo>();
        // A missing key, or a value that is not a List<MarkingInfo>, starts a fresh list;
        // otherwise the cached list is reused and extended in place.
        var markingsInfo = frameBeam.AdditionalCachedProperties?.ContainsKey("Markings") ?? false;
        if (markingsInfo)
        {
          markings = frameBeam.AdditionalCachedProperties["Markings"] is List<MarkingInfo> markingsTopPlate
            ? markingsTopPlate
            : new List<MarkingInfo>();
        }

        markings.AddRange(topPlateMarkings);
        // The write-back matters when a fresh list was started; for a reused list it stores the
        // same instance again.
        frameBeam.AdditionalCachedProperties["Markings"] = markings;
      }
    }
    catch (Exception ex)
    {
    }
  }
}
