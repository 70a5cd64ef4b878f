/*
 * Turns each schedule view in a list into one CNC element frame built from the elements that
 * schedule lists. The elements pass through ElementsFilter and are split into Parts and other
 * elements. The resulting frame's first layer then gets fixed planes, a thickness, the analyzer
 * configuration and structural connectors gathered by a provider built for that layer. The
 * single-argument overload uses whatever configuration the field holds, which stays null until the
 * two-argument overload has been called on this instance.
 */
using System.Collections.Generic;
using System.Linq;

using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.ProgressMessages;
using LanmeNo.Common;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry.Models;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using LanmeNo.Revit.Extentions;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Common.Filtering.Interfaces;

namespace LanmeNo.CncWood.Service.Frame.CncFrameCreator;

public class ScheduleViewCncFrameProvider : ICncFrameStructureFactory<View>
{
    /// <summary>
    /// Supplies the BIM elements that a schedule view lists; every frame here is built from its
    /// output.
    /// </summary>
    private IValueProvider<ViewSchedule, IEnumerable<IBimElement>> _scheduleVieweElementsProvider;
    private FrameAnalyzerConfiguration _frameAnalyzerConfig;
    private DocumentContainer _docH;
    /// <summary>
    /// Host type stamped on every frame through Set.
    /// </summary>
    private readonly HostType _exportedHostType;
    public IFilter<Element> ElementsFilter { get; private set; }
    /// <summary>
    /// Builds, for a given frame layer, the provider that gathers structural connectors for that
    /// layer.
    /// </summary>
    public IFactory<IValueProvider<Document, List<Element>>, FrameLayerM> StructuralConnectorCollectorForFrameElementsFactory { get; private set; }
    
    public ScheduleViewCncFrameProvider(DocumentContainer docH,
        IValueProvider<ViewSchedule, IEnumerable<IBimElement>> scheduleVieweElementsProvider, IFilter<Element> elementsFilter,
        IFactory<IValueProvider<Document, List<Element>>, FrameLayerM> structuralConnectorCollectorForFrameElementsFactory, HostType exportedHostType)
    {
        _docH = docH;
        _scheduleVieweElementsProvider = scheduleVieweElementsProvider;
        ElementsFilter = elementsFilter;
        StructuralConnectorCollectorForFrameElementsFactory = structuralConnectorCollectorForFrameElementsFactory;
        _exportedHostType = exportedHostType;
    }

    public List<ICncFrame> CreateLayeredFrame(List<View> scheduleViews, FrameAnalyzerConfiguration frameAnalyzerConfig)
    {
        // The configuration is stored in a field, so it also applies to later single-argument
        // calls on this instance.
        _frameAnalyzerConfig = frameAnalyzerConfig;
        return CreateLayeredFrame(scheduleViews);
    }

    public List<ICncFrame> CreateLayeredFrame(List<View> scheduleViews)
    {
        var frames = new List<ICncFrame>();
        var pos = 0;
        foreach (var view in scheduleViews)
        {
            // Views other than schedules are passed over and produce no frame.
            if (view.ViewType == ViewType.Schedule)
            {
                ProgressUtilities.SetStatus(string.Format(ProgressMessagesService.GetMessage("CollectingData"), ++pos, scheduleViews.Count, view.Id.IntOrLong()));
                var bimElements = _scheduleVieweElementsProvider.Provide(view as ViewSchedule);

                if (bimElements != null && bimElements.Any())
                {
                    var bimElementsList= bimElements.ToList();

                    // Elements rejected by the filter are removed before the frame is built; if
                    // none remain, the view yields no frame.
                    bimElementsList.RemoveAll(x => !ElementsFilter.Belongs(x.E));

                    if (!CollectionUtils.IsNullOrEmptyIList(bimElementsList))
                    {
                        // The document's active view, not the schedule, is given to Init, together
                        // with the non-Part elements and the Parts as two separate lists.
                        var frame = CncElementFrame.Init(_docH, _docH.Doc.ActiveView, bimElementsList.FindAll(x => !(x.E is Part)).Select(x => x.E).ToList(), 
                            bimElementsList.FindAll(x => x.E is Part).Select(x => x.E as Part).ToList()).Set(_exportedHostType);

                        if (frame != null)
                        {
                            // The first layer is filled in only when it has elements; a frame
                            // whose first layer is empty is still added, but without planes,
                            // configuration or connectors.
                            if (CollectionUtils.IsNullOrEmptyIList(frame.GetLayers()?[0].LayerElements) == false)
                            {
                                // The PI and PE planes are both the XY plane through the origin,
                                // not derived from element geometry.
                                frame.GetLayers()[0].PI = XYZ.Zero.NewPlane(XYZ.BasisZ);
                                frame.GetLayers()[0].PE = XYZ.Zero.NewPlane(XYZ.BasisZ);
                                frame.FrameAnalyzerConfig = _frameAnalyzerConfig;
                                // A new connector provider is built for this layer and run against
                                // the whole document; its result replaces the layer's structural
                                // connection elements.
                                IValueProvider<Document, List<Element>> structureConnectionProvider = StructuralConnectorCollectorForFrameElementsFactory.Construct(frame.GetLayers()[0]);
                                frame.GetLayers()[0].LayerStrucutralConnectionElements = structureConnectionProvider.Provide(_docH.Doc);
                                // Thickness is set to a constant here, not measured from the
                                // elements.
                                frame.GetLayers()[0].Thickness = 100;
                            }

                            frames.Add(frame);
                        }
                    }
                }
            }
        }

        return frames;
    }
}
