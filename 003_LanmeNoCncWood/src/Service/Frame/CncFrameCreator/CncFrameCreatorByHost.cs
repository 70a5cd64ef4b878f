/*
 * Turns a list of wall-and-frame selections into CNC frames one at a time and reports progress as
 * each host is collected. Both overloads run the same loop. The overload without a configuration
 * builds a FrameAnalyzerConfiguration from the held document container and passes it on, so every
 * frame from one call shares a single configuration object.
 */
using System.Collections.Generic;
using System.Linq;

using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.ProgressMessages;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Utilities;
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

namespace LanmeNo.CncWood.Service.Frame.CncFrameCreator;

public class CncFrameCreatorByHost : ICncFrameStructureFactory<WallAndFrames>
{
    private readonly DocumentContainer _docH;
    private readonly CncFrameFactory _cncFrameFactory;

    public CncFrameCreatorByHost(DocumentContainer docH, CncFrameFactory cncFrameFactory)
    {
        _docH = docH;
        _cncFrameFactory = cncFrameFactory;
    }

    public List<ICncFrame> CreateLayeredFrame(List<WallAndFrames> selectedFrames)
    {
        // A new configuration is built on each call, so frames from separate calls never share
        // one.
        var frameAnalyzerConfig = new FrameAnalyzerConfiguration(_docH, true);
        return CreateLayeredFrame(selectedFrames, frameAnalyzerConfig);
    }

    public List<ICncFrame> CreateLayeredFrame(List<WallAndFrames> selectedFrames, FrameAnalyzerConfiguration frameAnalyzerConfig)
    {
        var frames = new List<ICncFrame>();

        // A null or empty list skips the loop and returns an empty list, and the progress status
        // is left as it was.
        if (!CollectionUtils.IsNullOrEmptyIList(selectedFrames))
        {
            var pos = 0;
            foreach (var hostFrame in selectedFrames)
            {
                // The status shows the one-based position, the total count and the id of the
                // host's parent; for the third of five hosts, pos is 3 and the count is 5.
                ProgressUtilities.SetStatus(string.Format(ProgressMessagesService.GetMessage("CollectingData"), ++pos, selectedFrames.Count, hostFrame.FrameHost.ParentHost.Id.IntOrLong()));
                var frame = _cncFrameFactory.CreateCncFrame(frameAnalyzerConfig, hostFrame);

                // Hosts for which the factory returns null are dropped, so the result can be
                // shorter than the input.
                if (frame != null)
                {
                    frame.FrameAnalyzerConfig = frameAnalyzerConfig;
                    frames.Add(frame);
                }
            }
            // Clears the status once every host has been handled.
            ProgressUtilities.SetStatus("");
        }

        return frames;
    }
}
