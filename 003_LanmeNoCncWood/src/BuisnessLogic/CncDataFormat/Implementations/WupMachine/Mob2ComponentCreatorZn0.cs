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
				int num = wup.FrameLayers.FindIndex((Service.CncDataFormat.HostLayer x) => x.LayerType == LayerDesignationType.MainFrame);
				if (num < 0)
				{
					return;
				}
				Service.CncDataFormat.HostLayer hostLayer = wup.FrameLayers[num];
				if (!(hostLayer.ParsedLayer is ParsedLayerCombined parsedLayerCombined) || parsedLayerCombined.Panels == null || parsedLayerCombined.Panels.Sheets.IsEmpty())
				{
					return;
				}
				IParsedPanelingLayer panels = parsedLayerCombined.Panels;
				Service.CncDataFormat.HostLayer hostLayer2 = Service.CncDataFormat.HostLayer.CreateByInternalPlane(hostLayer.ParsedLayer.PI);
				hostLayer2.Components = new System.Collections.Generic.List<Service.CncDataFormat.Component>();
				hostLayer2.RecalculatedLayerIndex = 0;
				hostLayer2.IsExteriorFromCore = false;
				hostLayer2.LayerType = LayerDesignationType.Mob2Optimization;
				foreach (IParsedSheat sheat in panels.Sheets)
				{
					Service.CncDataFormat.Component component = _componentCreator.CreateSheathing(panels, sheat);
					component.Name = "ZN";
					component.TypeOfComponent = ComponentType.ZN;
					component.ParentLayer = hostLayer2;
					hostLayer2.Components.Add(component);
					Service.CncDataFormat.Component component2 = _componentCreator.CreateSheathing(panels, sheat);
					component2.TypeOfComponent = ComponentType.CorePanel;
					component2.ParentLayer = hostLayer2;
					if (sheat.Cuts.IsNotEmpty())
					{
						var list = _operationsAnalyzer.Analyze(component2, sheat, sheat.Cuts, wup.ParsedHost, panels, dimmensionsWereSwaped: false, frameAnalyzerConfig);
						if (list.IsNotEmpty())
						{
							component2.Operations = list;
						}
					}
					hostLayer2.Components.Add(component2);
				}
				int num2 = -1;
				int num3 = num + num2;
				if (num3 < 0)
				{
					wup.FrameLayers.Insert(0, hostLayer2);
				}
				else
				{
					wup.FrameLayers.Insert(num3, hostLayer2);
				}
			}
			catch
			{
				throw;
			}
		}
	}
}
