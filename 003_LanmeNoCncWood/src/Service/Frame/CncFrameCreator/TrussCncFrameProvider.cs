/*
 * Turns selected trusses into frames, one for each truss that has non-empty members, working in
 * level-and-id order and reporting progress as it goes. Each frame is hosted by its truss, holds
 * the members as elements and no parts, and gets the configured host type. When a frame's first
 * layer has elements, the injected factory builds a collector for that layer. The collector
 * gathers structural connection elements from the document, and they are stored on the layer.
 * Trusses with no non-empty members, and frames that come back null, are skipped.
 */
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.ProgressMessages;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CncWood.Service.Frame.CncFrameCreator
{
    /// <summary>
    /// Provides a frame viewModel from truss elements
    /// </summary>
    public class TrussCncFrameProvider : ICncFrameStructureFactory<Autodesk.Revit.DB.Structure.Truss>
    {
        private readonly DocumentContainer _docH;
        private readonly HostType _exportedHostType;

        /// <summary>
        /// Builds, for a given layer, the provider that collects structural connection elements
        /// from a document; a fresh one is built for each qualifying frame.
        /// </summary>
        public IFactory<IValueProvider<Autodesk.Revit.DB.Document, List<Element>>, FrameLayerM> StructuralConnectorCollectorForFrameElementsFactory { get; private set; }

        public TrussCncFrameProvider(DocumentContainer docH,
            IFactory<IValueProvider<Autodesk.Revit.DB.Document, List<Element>>, FrameLayerM> structuralConnectorCollectorForFrameElementsFactory

            , HostType exportedHostType)
        {
            _docH = docH;
            StructuralConnectorCollectorForFrameElementsFactory = structuralConnectorCollectorForFrameElementsFactory;
            _exportedHostType = exportedHostType;
        }

        /// <summary>
        /// The configuration is ignored, so both overloads give the same result.
        /// </summary>
        public List<ICncFrame> CreateLayeredFrame(List<Truss> selectedTrusses, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            return CreateLayeredFrame(selectedTrusses);
        }

        public List<ICncFrame> CreateLayeredFrame(List<Truss> selectedTrusses)
        {
            var frames = new List<ICncFrame>();
            // Null or empty input returns an empty list without touching the current selection.
            if (!selectedTrusses.IsNullOrEmptyIList())
            {
                SelectionUtils.ClearSelection(_docH.ActiveUiDocument);

                selectedTrusses = selectedTrusses.SortByLevelAndId();

                var counter = 0;
                foreach (Truss selectedTruss in selectedTrusses)
                {
                    // The counter is pre-incremented, so with three trusses the status reads 1 of
                    // 3, then 2 of 3, then 3 of 3.
                    ProgressUtilities.SetStatus(string.Format(ProgressMessagesService.GetMessage("CollectingData"),
                        ++counter, selectedTrusses.Count, selectedTruss.Id.IntOrLong()));
                    List<FamilyInstance> allNonEmptyTrussMembers = selectedTruss.GetAllNonEmptyTrussMembers();

                    if (!allNonEmptyTrussMembers.IsNullOrEmptyIList())
                    {
                        var frame = CncElementFrame
                            .Init(_docH, selectedTruss, allNonEmptyTrussMembers.Cast<Element>().ToList(), new List<Part>())
                            .Set(_exportedHostType);

                        if (frame != null)
                        {
                            // The comparison with true makes a null layer list count as having no
                            // elements, so only a non-null, non-empty first layer gets connectors.
                            if (!frame.GetLayers()?[0].LayerElements.IsNullOrEmptyIList() == true)
                            {
                                var structuralConnectorCollectorForFrameElements = StructuralConnectorCollectorForFrameElementsFactory.Construct(frame.GetLayers()[0]);
                                frame.GetLayers()[0].LayerStrucutralConnectionElements = structuralConnectorCollectorForFrameElements.Provide(_docH.Doc);
                            }

                            frames.Add(frame);
                        }
                    }
                }
            }

            return frames;
        }
    }
}
