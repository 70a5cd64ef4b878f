using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry.Models;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
	public class Mob2ComponentCreator
	{
		private DocumentContainer _docH;

		private ComponentOperationsAnalyzer _operationsAnalyzer;

		private ComponentCreator _componentCreator;

		private Mob2ComponentCreator(DocumentContainer docH)
		{
			_docH = docH;
		}

		public static Mob2ComponentCreator New(DocumentContainer docH)
		{
			return new Mob2ComponentCreator(docH);
		}

		public Mob2ComponentCreator SetOperationsAnalyzer(ComponentOperationsAnalyzer analyzer)
		{
			_operationsAnalyzer = analyzer;
			return this;
		}

		public Mob2ComponentCreator SetComponentCreator(ComponentCreator componentCreator)
		{
			_componentCreator = componentCreator;
			return this;
		}

		public void Generate(Service.CncDataFormat.Wup wup, FrameAnalyzerConfiguration frameAnalyzerConfig)
		{
			try
			{
				int num = wup.FrameLayers.FindIndex((Service.CncDataFormat.HostLayer x) => x.LayerType == LayerDesignationType.MainFrame);
				Service.CncDataFormat.HostLayer hostLayer = wup.FrameLayers[num];
				if (!(hostLayer.ParsedLayer is ParsedLayerCombined parsedLayerCombined) || parsedLayerCombined.Panels == null || parsedLayerCombined.Panels.Sheets.IsEmpty())
				{
					return;
				}
				IParsedPanelingLayer panels = parsedLayerCombined.Panels;
				Service.CncDataFormat.HostLayer hostLayer2 = Service.CncDataFormat.HostLayer.CreateByInternalPlane(hostLayer.ParsedLayer.PI);
				hostLayer2.Components = new List<Service.CncDataFormat.Component>();
				hostLayer2.RecalculatedLayerIndex = 1;
				hostLayer2.IsExteriorFromCore = false;
				hostLayer2.LayerType = LayerDesignationType.Mob2Optimization;
				foreach (IParsedSheat sheat in panels.Sheets)
				{
					Service.CncDataFormat.Component component = _componentCreator.CreateSheathing(panels, sheat);
					component.Height = 0.0;
					component.CornerPoints = component.CornerPoints.TranslatePoints(Transform.CreateTranslation(((BoundingPlanesBase)wup.BP).Top.Normal * hostLayer.ParsedLayer.GetThickness()));
					component.ParentLayer = hostLayer2;
					if (sheat.Cuts.IsNotEmpty())
					{
						CollectValidCutsAndChangePositionIfPossible(wup, panels, sheat);
						List<ComponentOperation> list = _operationsAnalyzer.Analyze(component, sheat, sheat.Cuts, wup.ParsedHost, panels, dimmensionsWereSwaped: false, frameAnalyzerConfig);
						if (list.IsNotEmpty())
						{
							component.Operations = list;
						}
					}
					hostLayer2.Components.Add(component);
					Service.CncDataFormat.Component component2 = _componentCreator.CreateSheathing(panels, sheat);
					component2.Name = "EBT";
					component2.TypeOfComponent = ComponentType.EBT;
					component2.ParentLayer = hostLayer2;
					hostLayer2.Components.Add(component2);
				}
				int num2 = 1;
				int num3 = -1;
				int num4 = num + num3;
				if (num4 < 0)
				{
					hostLayer2.RecalculatedLayerIndex = num2;
					wup.FrameLayers.Insert(0, hostLayer2);
					return;
				}
				if (num4 < wup.FrameLayers.Count)
				{
					hostLayer2.RecalculatedLayerIndex = wup.FrameLayers[num4].RecalculatedLayerIndex;
				}
				for (int i = num - 1; i >= 0; i--)
				{
					wup.FrameLayers[i].RecalculatedLayerIndex++;
				}
				wup.FrameLayers.Insert(num4, hostLayer2);
			}
			catch
			{
			}
		}

		private List<ICut> CollectValidCutsAndChangePositionIfPossible(Service.CncDataFormat.Wup wup, IParsedPanelingLayer panelsLayer, IParsedSheat sheathing)
		{
			List<ICut> list = new List<ICut>();
			foreach (ICut cut in sheathing.Cuts)
			{
				switch (cut.Type)
				{
				case CutType.Window:
					if (cut.Position == CutPosition.UpCenter)
					{
						cut.Position = CutPosition.DownCenter;
					}
					if (cut.Position == CutPosition.DownCenter)
					{
						list.Add(cut);
					}
					break;
				case CutType.Door:
					if (!wup.ParsedHost.ExportFlipped && cut.Position == CutPosition.UpCenter)
					{
						cut.Position = CutPosition.DownCenter;
					}
					if (cut.Position == CutPosition.DownCenter)
					{
						list.Add(cut);
					}
					break;
				case CutType.Corner2:
					if (cut.Position == CutPosition.UpCenter)
					{
						cut.Position = CutPosition.DownCenter;
					}
					if (cut.Position == CutPosition.DownCenter)
					{
						list.Add(cut);
					}
					break;
				case CutType.Corner3:
					if (!wup.ParsedHost.ExportFlipped && cut.Position == CutPosition.UpCenter)
					{
						cut.Position = CutPosition.DownCenter;
					}
					if (cut.Position == CutPosition.DownCenter)
					{
						list.Add(cut);
					}
					break;
				case CutType.Ventilation:
					if (!wup.ParsedHost.ExportFlipped && cut.Position == CutPosition.UpCenter)
					{
						cut.Position = CutPosition.DownCenter;
					}
					if (cut.Position == CutPosition.DownCenter)
					{
						list.Add(cut);
					}
					break;
				case CutType.Ink:
					if (!wup.ParsedHost.ExportFlipped && cut.Position == CutPosition.UpCenter)
					{
						cut.Position = CutPosition.DownCenter;
					}
					if (cut.Position == CutPosition.DownCenter)
					{
						list.Add(cut);
					}
					break;
				case CutType.RemovableInk:
					break;
				}
			}
			return list;
		}
	}
}
