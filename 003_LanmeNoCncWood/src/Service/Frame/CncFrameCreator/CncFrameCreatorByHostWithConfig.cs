/*
 * Builds CNC frames from wall-and-frame selections that each carry their own analyzer
 * configuration. When that configuration asks for assembly grouping, walls in the same multi-host
 * assembly are merged into one frame. The main loop asks CollectAdditionalFramesBySelected for the
 * selected host plus any compatible assembly partners and records them, so that later selections
 * already covered are skipped. It then hands the whole group to the factory as one assembly frame,
 * or builds one frame per host.
 */
using System.Collections.Generic;
using System.Linq;

using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.ProgressMessages;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.Extentions;
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using static LanmeNo.Utilities.Extensions.ElementIdExtensions;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.CompoundStructureExtensions.Classes;

namespace LanmeNo.CncWood.Service.Frame.CncFrameCreator;

/// <summary>
/// Pairs a host selection with the analyzer configuration used for it, so one batch can mix
/// configurations.
/// </summary>
public class WallAndFramesWithConfig
{
    public WallAndFramesWithConfig(WallAndFrames hostFrame, FrameAnalyzerConfiguration frameAnalyzerConfig)
    {
        HostFrame = hostFrame;
        FrameAnalyzerConfig = frameAnalyzerConfig;
    }

    public WallAndFrames HostFrame { get; private set; }
    public FrameAnalyzerConfiguration FrameAnalyzerConfig { get; set; }
}

public class CncFrameCreatorByHostWithConfig : ICncFrameStructureFactory<WallAndFramesWithConfig>
{
    private readonly DocumentContainer _docH;
    private readonly CncFrameFactory _cncFrameFactory;

    public CncFrameCreatorByHostWithConfig(DocumentContainer docH, CncFrameFactory cncFrameFactory)
    {
        _docH = docH;
        _cncFrameFactory = cncFrameFactory;
    }

    /// <summary>
    /// The configuration argument is ignored; each item's own FrameAnalyzerConfig is used instead.
    /// </summary>
    public List<ICncFrame> CreateLayeredFrame(List<WallAndFramesWithConfig> selectedFrames, FrameAnalyzerConfiguration frameAnalyzerConfig)
    {
        return CreateLayeredFrame(selectedFrames);
    }

    public List<ICncFrame> CreateLayeredFrame(List<WallAndFramesWithConfig> selectedFrames)
    {
        var frames = new List<ICncFrame>();

        if (!CollectionUtils.IsNullOrEmptyIList(selectedFrames))
        {
            var pos = 0;
            // Holds every host already turned into a frame, including assembly partners pulled in
            // by earlier selections.
            var allFrames = new List<WallAndFrames>();
            foreach (var selectedFrame in selectedFrames)
            {
                // A selection is skipped when its direct frame host, compared by UniqueId, was
                // already covered by an earlier group, so that wall does not produce a second
                // frame; exact duplicates in the input are dropped the same way.
                if (allFrames.Any(fr => fr.FrameHost.DirectFrameHost.UniqueId == selectedFrame.HostFrame.FrameHost.DirectFrameHost.UniqueId))
                {
                    continue;
                }

                ProgressUtilities.SetStatus(
                    string.Format(ProgressMessagesService.GetMessage("CollectingData"), ++pos, selectedFrames.Count, selectedFrame.HostFrame.FrameHost.ParentHost.Id.IntOrLong()));

                var framesWithAssembly = CollectAdditionalFramesBySelected(selectedFrame);

                if (!CollectionUtils.IsNullOrEmptyIList(framesWithAssembly))
                {
                    var frameHostList = framesWithAssembly.Select(x => x.Item1).ToList();
                    allFrames.AddRange(frameHostList);
                    // Every tuple in a group carries the same assembly value, so this holds only
                    // when an assembly was found, and the first tuple's assembly then stands for
                    // the whole group.
                    if (framesWithAssembly.All(x => x.Item2 != null))
                    {
                        var frame = GenerateFrameForAssembly(framesWithAssembly[0].Item2, frameHostList, selectedFrame.FrameAnalyzerConfig);

                        if (frame != null)
                        {
                            frames.Add(frame);
                        }
                    }
                    else
                    {
                        // Without an assembly, each host in the group gets its own frame from the
                        // factory.
                        var framesResult =
                            GenerateCncFrames(
                               framesWithAssembly.Select(x => x.Item1).ToList(),
                               selectedFrame.FrameAnalyzerConfig);

                        frames.AddRange(framesResult);
                    }
                }
            }
            ProgressUtilities.SetStatus("");
        }

        return frames;
    }

    /// <summary>
    /// Returns the selected host first, followed by other hosts from its multi-host assembly. Each
    /// is paired with that assembly, or with null when grouping by assembly is off or no assembly
    /// is found.
    /// </summary>
    private List<(WallAndFrames, AssemblyInstance)> CollectAdditionalFramesBySelected(WallAndFramesWithConfig selectedFrame)
    {
        var framesWithAssembly         = new List<(WallAndFrames, AssemblyInstance)>();
        var frames                     = new List<WallAndFrames> { selectedFrame.HostFrame };
        MultiHostAssemblyInstanceInfo multiHostAssembly = null;

        // The selected host's layer list is the reference that every candidate partner is compared
        // against.
        var compoundStructureLayerInfos = selectedFrame.HostFrame.GetFrameCompoundStructureLayerInfos();
        if (selectedFrame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.CollectFramesBy == CollectMemberBy.Assembly)
        {
            multiHostAssembly = MultiHostAssemblyInstanceInfo.GetFromWallAndFrame(selectedFrame.HostFrame, FrameAssemblyType.Frame);

            if (!CollectionUtils.IsNullOrEmptyIList(multiHostAssembly?.FrameHostAndFrames))
            {
                // Candidates whose parent host UniqueId matches a host already in the list,
                // including the selected one, are left out.
                foreach (var frame in multiHostAssembly.FrameHostAndFrames.FindAll(frame => frames.All(x => x.FrameHost.ParentHost.UniqueId != frame.FrameHost.ParentHost.UniqueId)))
                {
                    var frameCompounds = frame.GetFrameCompoundStructureLayerInfos();

                    // A partner is taken only if it has layers and exactly as many as the selected
                    // host; with a three-layer selected wall, a two-layer wall in the same
                    // assembly stays out of the group.
                    if (frameCompounds.IsNotEmpty() && frameCompounds.Count == compoundStructureLayerInfos.Count)
                    {
                        frames.Add(frame);
                    }
                }
            }
        }

        frames.ForEach(frame => framesWithAssembly.Add((frame, multiHostAssembly?.Assembly)));

        return framesWithAssembly;
    }

    private ICncFrame GenerateFrameForAssembly(AssemblyInstance inAssembly, List<WallAndFrames> frames, FrameAnalyzerConfiguration frameAnalyzerConfig)
    {
        return _cncFrameFactory.CreateCncAssemblyFrame(frameAnalyzerConfig, inAssembly, frames);
    }

    private List<ICncFrame> GenerateCncFrames(List<WallAndFrames> selectedFrames, FrameAnalyzerConfiguration frameAnalyzerConfig)
    {
        var frames = new List<ICncFrame>();

        selectedFrames.ForEach(fr => { frames.Add(GenerateInitialFrame(fr, frameAnalyzerConfig)); });

        return frames;
    }

    private ICncFrame GenerateInitialFrame(WallAndFrames selectedFrame, FrameAnalyzerConfiguration frameAnalyzerConfig)
    {
        return _cncFrameFactory.CreateCncFrame(frameAnalyzerConfig, selectedFrame);
    }

}
