/*
 * Adds one extra layer of type Mob2Optimization to a wup, built from the sheathing panels of its
 * main frame layer. Generate finds the main frame layer and builds two components for each sheet.
 * The first is a sheathing component moved out by the layer thickness, carrying machining
 * operations for a filtered set of cuts. The second is a plain EBT copy with no operations. The
 * new layer is then inserted ahead of the main frame, and the RecalculatedLayerIndex values of the
 * layers in front of it are shifted up. Both collaborators must be set through the fluent setters
 * before Generate runs.
 */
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

		/// <summary>
		/// Set by SetOperationsAnalyzer; Generate calls it whenever a sheet has cuts, so leaving it
		/// unset throws NullReferenceException there.
		/// </summary>
		private ComponentOperationsAnalyzer _operationsAnalyzer;

		/// <summary>
		/// Set by SetComponentCreator; Generate calls it twice per sheet, so it must be set before
		/// Generate.
		/// </summary>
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

		/// <summary>
		/// Changes wup.FrameLayers in place and returns nothing, so callers see the result only
		/// through that list.
		/// </summary>
		public void Generate(Service.CncDataFormat.Wup wup, FrameAnalyzerConfiguration frameAnalyzerConfig)
		{
			int mainFrameIndex = wup.FrameLayers.FindIndex((Service.CncDataFormat.HostLayer x) => x.LayerType == LayerDesignationType.MainFrame);
			if (mainFrameIndex < 0)
			{
				return;
			}
			Service.CncDataFormat.HostLayer hostLayer = wup.FrameLayers[mainFrameIndex];
			// Returns with the wup unchanged when the main frame has no combined parsed layer, no
			// panels, or no sheets, so no empty layer is ever added.
			if (!(hostLayer.ParsedLayer is ParsedLayerCombined parsedLayerCombined) || parsedLayerCombined.Panels == null || parsedLayerCombined.Panels.Sheets.IsEmpty())
			{
				return;
			}
			IParsedPanelingLayer panels = parsedLayerCombined.Panels;
			Service.CncDataFormat.HostLayer mob2Layer = Service.CncDataFormat.HostLayer.CreateByInternalPlane(hostLayer.ParsedLayer.PI);
			mob2Layer.Components = new List<Service.CncDataFormat.Component>();
			// This is only a starting value; the insertion code at the end always overwrites it.
			mob2Layer.RecalculatedLayerIndex = 1;
			mob2Layer.IsExteriorFromCore = false;
			mob2Layer.LayerType = LayerDesignationType.Mob2Optimization;
			foreach (IParsedSheat sheat in panels.Sheets)
			{
				Service.CncDataFormat.Component component = _componentCreator.CreateSheathing(panels, sheat);
				component.Height = 0.0;
				// Moves the corners along the top face normal by the full main frame thickness.
				// For example, a thickness of 0.2 moves each corner 0.2 along that normal, placing
				// the panel on the far face of the frame.
				component.CornerPoints = component.CornerPoints.TranslatePoints(Transform.CreateTranslation(wup.BP.Top.Normal * hostLayer.ParsedLayer.GetThickness()));
				component.ParentLayer = mob2Layer;
				if (sheat.Cuts.IsNotEmpty())
				{
					// Only cuts that survive the position filter reach the analyzer, and the
					// filter may rewrite their Position first.
					List<ICut> validCuts = CollectValidCutsAndChangePositionIfPossible(wup, panels, sheat);
					List<ComponentOperation> operations = _operationsAnalyzer.Analyze(component, sheat, validCuts, wup.ParsedHost, panels, dimmensionsWereSwaped: false, frameAnalyzerConfig);
					if (operations.IsNotEmpty())
					{
						component.Operations = operations;
					}
				}
				mob2Layer.Components.Add(component);
				// Builds a second component from the same sheet, left unmoved and without
				// operations, so every sheet adds exactly two components.
				Service.CncDataFormat.Component ebtComponent = _componentCreator.CreateSheathing(panels, sheat);
				ebtComponent.Name = "EBT";
				ebtComponent.TypeOfComponent = ComponentType.EBT;
				ebtComponent.ParentLayer = mob2Layer;
				mob2Layer.Components.Add(ebtComponent);
			}
			int firstLayerIndex = 1;
			int insertOffset = -1;
			int insertIndex = mainFrameIndex + insertOffset;
			// This branch is taken only when the main frame sits at index 0; the layer then goes
			// first and keeps index 1.
			if (insertIndex < 0)
			{
				mob2Layer.RecalculatedLayerIndex = firstLayerIndex;
				wup.FrameLayers.Insert(0, mob2Layer);
				return;
			}
			// Here insertIndex is always below mainFrameIndex, so this test always passes. For
			// example, with the main frame at 1 and layer 0 holding index 1, the new layer takes
			// 1, layer 0 becomes 2, and the new layer is inserted at position 0.
			if (insertIndex < wup.FrameLayers.Count)
			{
				mob2Layer.RecalculatedLayerIndex = wup.FrameLayers[insertIndex].RecalculatedLayerIndex;
			}
			// Increments every layer before the main frame, including the one whose old index was
			// just copied, before the new layer is added to the list.
			for (int i = mainFrameIndex - 1; i >= 0; i--)
			{
				wup.FrameLayers[i].RecalculatedLayerIndex++;
			}
			wup.FrameLayers.Insert(insertIndex, mob2Layer);
		}

		/// <summary>
		/// Keeps only DownCenter cuts and may change Position on a cut before testing it. Window
		/// and Corner2 cuts at UpCenter always become DownCenter. Door, Corner3, Ventilation and
		/// Ink cuts become DownCenter only when the host is not exported flipped. All other
		/// positions are dropped.
		/// </summary>
		private List<ICut> CollectValidCutsAndChangePositionIfPossible(Service.CncDataFormat.Wup wup, IParsedPanelingLayer panelsLayer, IParsedSheat sheathing)
		{
			List<ICut> validCuts = new List<ICut>();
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
						validCuts.Add(cut);
					}
					break;
				case CutType.Door:
					// With ExportFlipped set, an UpCenter door keeps its position and is therefore
					// left out.
					if (!wup.ParsedHost.ExportFlipped && cut.Position == CutPosition.UpCenter)
					{
						cut.Position = CutPosition.DownCenter;
					}
					if (cut.Position == CutPosition.DownCenter)
					{
						validCuts.Add(cut);
					}
					break;
				case CutType.Corner2:
					if (cut.Position == CutPosition.UpCenter)
					{
						cut.Position = CutPosition.DownCenter;
					}
					if (cut.Position == CutPosition.DownCenter)
					{
						validCuts.Add(cut);
					}
					break;
				case CutType.Corner3:
					if (!wup.ParsedHost.ExportFlipped && cut.Position == CutPosition.UpCenter)
					{
						cut.Position = CutPosition.DownCenter;
					}
					if (cut.Position == CutPosition.DownCenter)
					{
						validCuts.Add(cut);
					}
					break;
				case CutType.Ventilation:
					if (!wup.ParsedHost.ExportFlipped && cut.Position == CutPosition.UpCenter)
					{
						cut.Position = CutPosition.DownCenter;
					}
					if (cut.Position == CutPosition.DownCenter)
					{
						validCuts.Add(cut);
					}
					break;
				case CutType.Ink:
					if (!wup.ParsedHost.ExportFlipped && cut.Position == CutPosition.UpCenter)
					{
						cut.Position = CutPosition.DownCenter;
					}
					if (cut.Position == CutPosition.DownCenter)
					{
						validCuts.Add(cut);
					}
					break;
				// RemovableInk cuts, and any type not listed, are never returned.
				case CutType.RemovableInk:
					break;
				}
			}
			return validCuts;
		}
	}
}
