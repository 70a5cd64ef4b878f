/*
 * Adds a Mob2Optimization layer to a wup from the main frame's sheathing sheets, in the same way
 * as Mob2ComponentCreator but with a different component pair. Each sheet yields a "ZN" component
 * with no operations and a CorePanel component whose operations come from all of the sheet's cuts.
 * Neither component is moved. The layer is inserted ahead of the main frame without renumbering
 * the other layers.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
	public class Mob2ComponentCreatorZn0
	{
		private DocumentContainer _docH;

		private ComponentOperationsAnalyzer _operationsAnalyzer;

		private ComponentCreator _componentCreator;

		private Mob2ComponentCreatorZn0(DocumentContainer docH)
		{
			_docH = docH;
		}

		public static Mob2ComponentCreatorZn0 New(DocumentContainer docH)
		{
			return new Mob2ComponentCreatorZn0(docH);
		}

		public Mob2ComponentCreatorZn0 SetOperationsAnalyzer(ComponentOperationsAnalyzer analyzer)
		{
			_operationsAnalyzer = analyzer;
			return this;
		}

		public Mob2ComponentCreatorZn0 SetComponentCreator(ComponentCreator componentCreator)
		{
			_componentCreator = componentCreator;
			return this;
		}

		public void Generate(Service.CncDataFormat.Wup wup, FrameAnalyzerConfiguration frameAnalyzerConfig)
		{
			try
			{
				int mainFrameIndex = wup.FrameLayers.FindIndex((Service.CncDataFormat.HostLayer x) => x.LayerType == LayerDesignationType.MainFrame);
				if (mainFrameIndex < 0)
				{
					return;
				}
				Service.CncDataFormat.HostLayer hostLayer = wup.FrameLayers[mainFrameIndex];
				if (!(hostLayer.ParsedLayer is ParsedLayerCombined parsedLayerCombined) || parsedLayerCombined.Panels == null || parsedLayerCombined.Panels.Sheets.IsEmpty())
				{
					return;
				}
				IParsedPanelingLayer panels = parsedLayerCombined.Panels;
				Service.CncDataFormat.HostLayer mob2Layer = Service.CncDataFormat.HostLayer.CreateByInternalPlane(hostLayer.ParsedLayer.PI);
				mob2Layer.Components = new System.Collections.Generic.List<Service.CncDataFormat.Component>();
				// Fixed at 0 and never recalculated from the neighbouring layers.
				mob2Layer.RecalculatedLayerIndex = 0;
				mob2Layer.IsExteriorFromCore = false;
				mob2Layer.LayerType = LayerDesignationType.Mob2Optimization;
				foreach (IParsedSheat sheat in panels.Sheets)
				{
					Service.CncDataFormat.Component component = _componentCreator.CreateSheathing(panels, sheat);
					// The ZN component never receives operations; only the CorePanel built next
					// does.
					component.Name = "ZN";
					component.TypeOfComponent = ComponentType.ZN;
					component.ParentLayer = mob2Layer;
					mob2Layer.Components.Add(component);
					Service.CncDataFormat.Component corePanelComponent = _componentCreator.CreateSheathing(panels, sheat);
					corePanelComponent.TypeOfComponent = ComponentType.CorePanel;
					corePanelComponent.ParentLayer = mob2Layer;
					if (sheat.Cuts.IsNotEmpty())
					{
						// Passes the sheet's cuts unfiltered, with their positions unchanged,
						// unlike the filtered cut list in Mob2ComponentCreator.
						var operations = _operationsAnalyzer.Analyze(corePanelComponent, sheat, sheat.Cuts, wup.ParsedHost, panels, dimmensionsWereSwaped: false, frameAnalyzerConfig);
						if (operations.IsNotEmpty())
						{
							corePanelComponent.Operations = operations;
						}
					}
					mob2Layer.Components.Add(corePanelComponent);
				}
				// The new layer goes just before the layer in front of the main frame, or first
				// when the main frame is at 0. No other layer's RecalculatedLayerIndex is changed.
				int insertOffset = -1;
				int insertIndex = mainFrameIndex + insertOffset;
				if (insertIndex < 0)
				{
					wup.FrameLayers.Insert(0, mob2Layer);
				}
				else
				{
					wup.FrameLayers.Insert(insertIndex, mob2Layer);
				}
			}
			catch
			{
				throw;
			}
		}
	}
}
