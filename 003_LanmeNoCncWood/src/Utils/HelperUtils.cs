/*
 * Helpers for CNC timber export that turn Revit framing data into export terms: an output folder
 * path, component and CNC element types, names, and rounded millimetre and degree values.
 * Component typing runs in two passes. DefineComponentType or DefineTypesByFrameConfigType gives
 * an initial type, then DefineFinalComponentType refines it from the member's direction and the
 * frame vectors. ComposeName picks a naming rule from the member's first host layer and passes it
 * to GetNameByElementIdNameType. The methods keep no state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;

using Ac.Mui;

using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.ExtensionMethods;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.CncWood.Utils
{
	/// <summary>
	/// Stateless; every member takes what it needs as arguments.
	/// </summary>
	internal static class HelperUtils
	{
		#region Internal methods

		/// <summary>
		/// Only builds the path; nothing here creates the folder on disk.
		/// </summary>
		internal static string CreateDirectoryForExporting(HostObject exportedObject)
		{
			string directoryName = exportedObject.Document.PathName.GetFileNameWithoutExtension();
			string hostObjectName = Localization.GetString("globalConstantWalls");

			if (exportedObject is RoofBase)
			{
				hostObjectName = Localization.GetString("globalConstantRoofs");
			}
			else if (exportedObject is Wall)
			{
				hostObjectName = Localization.GetString("globalConstantWalls");
			}
			else if (exportedObject is Floor)
			{
				hostObjectName = Localization.GetString("globalConstantFloors");
			}

			// For a document "Project.rvt" that is a roof, the name becomes "Project_" plus the
			// localized roofs label, an underscore and a minute-precision time stamp.
			directoryName = directoryName + "_" + hostObjectName;
			directoryName = directoryName + "_" + StringUtils.GetTimeStampWithMinutes();
			// The folder sits next to the project file, so a document with no saved path gives no
			// useful directory.
			return (Path.Combine(exportedObject.Document.PathName.GetFileDirectoryPath(), directoryName));
		}

		internal static bool IsNailer(ComponentType typeOfComponent)
		{
			// Only the two oriented nailer values count here; the plain Nailer value returns
			// false.
			return (typeOfComponent == ComponentType.HorizontalNailer || typeOfComponent == ComponentType.VerticalNailer);
		}

		internal static bool IsSiding(ComponentType typeOfComponent)
		{
			return (typeOfComponent == ComponentType.HorizontalSiding || typeOfComponent == ComponentType.VerticalSiding);
		}

		/// <summary>
		/// Returns the first match among three sources. The layer's configuration type gives a
		/// fixed nailer or siding type. Otherwise the first total frame that knows the element's
		/// stud type decides. Failing that, a "Framing Member" parameter is read on View, family or
		/// assembly hosts.
		/// </summary>
		public static ComponentType DefineTypesByFrameConfigType(CncWood.Service.Frame.LayeredFrame.FrameLayerM layer,
			Element e,
			List<TotalFrame> layerTotalFrames,
			bool rotated90Clockwise)
		{
			if (layer.FramesConfigType == ConfigurationType.Siding)
			{
				// Rotation swaps the orientation. A Siding layer turned 90° clockwise gives
				// VerticalNailer; unrotated it gives HorizontalNailer.
				if (rotated90Clockwise)
				{
					return ComponentType.VerticalNailer;
				}

				return ComponentType.HorizontalNailer;
			}
			else if (layer.FramesConfigType == ConfigurationType.HorizontalNailer)
			{
				if (rotated90Clockwise)
				{
					return ComponentType.HorizontalNailer;
				}

				return ComponentType.VerticalNailer;
			}
			else if (layer.FramesConfigType == ConfigurationType.VerticalSiding)
			{
				if (rotated90Clockwise)
				{
					return ComponentType.VerticalSiding;
				}

				return ComponentType.HorizontalSiding;
			}
			else if (layer.FramesConfigType == ConfigurationType.WoodNailer)
			{
				if (rotated90Clockwise)
				{
					return ComponentType.HorizontalSiding;
				}

				return ComponentType.VerticalSiding;
			}
			else if (layer.FramesConfigType == ConfigurationType.WoodNailer)
			{
				return ComponentType.Nailer;
			}

			StudType foundBeamStudType = StudType.INVALID;

			// The search stops at the first frame that returns a valid stud type, so the order of
			// frames decides when several claim the element.
			if (layerTotalFrames.IsNotEmpty())
			{
				foreach (var totalFrame in layerTotalFrames)
				{
					// The cast yields null when the element is not a FamilyInstance, so
					// DefineBeamStudType receives null in that case.
					foundBeamStudType = totalFrame.DefineBeamStudType(e as FamilyInstance, rotated90Clockwise);
					if (foundBeamStudType != StudType.INVALID)
					{
						break;
					}
				}
			}

			if (foundBeamStudType == StudType.INVALID)
			{
				if (layer.ParentFrame.GetHostElement() is View
					|| layer.ParentFrame.GetHostElement() is FamilyInstance
					|| layer.ParentFrame.GetHostElement() is AssemblyInstance)
				{
					var value = e.GetParameterValueString("Framing Member");

					// A blank or missing parameter leaves the stud type INVALID, and the method
					// then returns ComponentType.Invalid.
					if (!String.IsNullOrWhiteSpace(value))
					{
						// The match ignores case, so "Top Plate" becomes TopStud and then
						// TopPlate. Any other non-blank text, such as "king stud", becomes
						// SillStud and maps to HorizontalStud.
						switch (value.ToLower())
						{
							case "top plate":
								{
									foundBeamStudType = StudType.TopStud;
									break;
								}
							case "bottom plate":
								{
									foundBeamStudType = StudType.BottomStud;
									break;
								}
							default:
								{
									foundBeamStudType = StudType.SillStud;
									break;
								}
						}
					}
				}
			}

			if (foundBeamStudType != StudType.INVALID)
			{
				return GetComponentType(foundBeamStudType);
			}

			return ComponentType.Invalid;
		}

		/// <summary>
		/// Second pass over the initial type. A generic Nailer on a WoodNailer layer and a generic
		/// Stud are resolved by the member's location-line direction. Configured siding and nailer
		/// layers get fixed types from the rotation flag.
		/// </summary>
		internal static ComponentType DefineFinalComponentType(this IParsedElement beamModel,
			ComponentType initial,
			ConfigurationType configType,
			FrameVectors frameVectors,
			bool rotated90Clocwise)
		{
			if (configType == ConfigurationType.WoodNailer
				&& initial == ComponentType.Nailer)
			{
				// The result is vertical when the location line matches the frame's bottom-to-top
				// vector, as tested by AreEqualInAnyDirection. Any other direction falls to
				// horizontal.
				if (beamModel.LoctionLineDirection().AreEqualInAnyDirection(frameVectors.BottomToTop))
				{
					return ComponentType.VerticalNailer;
				}
				else
				{
					return ComponentType.HorizontalNailer;
				}
			}
			else if (configType == ConfigurationType.Siding)
			{
				if (rotated90Clocwise)
				{
					return ComponentType.VerticalNailer;
				}
				return ComponentType.HorizontalNailer;
			}
			else if (configType == ConfigurationType.HorizontalNailer)
			{
				if (rotated90Clocwise)
				{
					return ComponentType.HorizontalNailer;
				}
				return ComponentType.VerticalNailer;
			}
			else if (configType == ConfigurationType.VerticalSiding)
			{
				if (rotated90Clocwise)
				{
					return ComponentType.VerticalSiding;
				}
				return ComponentType.HorizontalSiding;
			}
			else if (configType == ConfigurationType.WoodNailer)
			{
				if (rotated90Clocwise)
				{
					return ComponentType.HorizontalSiding;
				}
				return ComponentType.VerticalSiding;
			}

			// Plates, panels and other non-stud types pass through unchanged once no configuration
			// branch has applied.
			if (initial != ComponentType.Stud)
			{
				return initial;
			}

			// A stud lying along neither the bottom-to-top nor the left-to-right frame vector,
			// such as a diagonal brace, ends as Invalid.
			if (beamModel.LoctionLineDirection().AreEqualInAnyDirection(frameVectors.BottomToTop))
			{
				return ComponentType.VerticalStud;
			}
			else if (beamModel.LoctionLineDirection().AreEqualInAnyDirection(frameVectors.LeftToRight))
			{
				return ComponentType.HorizontalStud;
			}

			return ComponentType.Invalid;
		}

		/// <summary>
		/// Maps the stud kind found on the frame to the export component type. Stud kinds with no
		/// case here, including INVALID, give Invalid.
		/// </summary>
		internal static ComponentType GetComponentType(StudType studType)
		{
			switch (studType)
			{
				case StudType.BottomStud:
					{
						return ComponentType.BottomPlate;
					}
				case StudType.TopStud:
					{
						return ComponentType.TopPlate;
					}
				case StudType.RegularStud:
					{
						return ComponentType.VerticalStud;
					}
				case StudType.SillStud:
					{
						return ComponentType.HorizontalStud;
					}
			}

			return ComponentType.Invalid;
		}

		/// <summary>
		/// Gives only the coarse type. Stud and Nailer results are meant to be refined later by
		/// DefineFinalComponentType. Designations with no case give Invalid.
		/// </summary>
		internal static ComponentType DefineComponentType(LayerDesignationType layerDesignation)
		{
			try
			{
				switch (layerDesignation)
				{
					case LayerDesignationType.MainFrame:
					case LayerDesignationType.SecondaryFrame:
						return ComponentType.Stud;
					case LayerDesignationType.NailersMarking:
						return ComponentType.Panel;
					case LayerDesignationType.VerticalNailer:
					case LayerDesignationType.HorizontalNailer:
						return ComponentType.Nailer;
					case LayerDesignationType.VerticalSiding:
					case LayerDesignationType.HorizontalSiding:
						return ComponentType.Siding;
					case LayerDesignationType.Membrane:
						return ComponentType.Membrane;
					case LayerDesignationType.Insulation:
						return ComponentType.Insulation;
					case LayerDesignationType.Sheathing:
					case LayerDesignationType.Panel:
						return ComponentType.Sheathing;
				}
			}
			catch
			{
			}

			return ComponentType.Invalid;
		}

		/// <summary>
		/// The first layer's designation selects one naming config item. If Find returns no item,
		/// reading NameType throws, the catch takes it, and the method returns null. Designations
		/// without a case also return null.
		/// </summary>
		internal static string ComposeName(ExportConfiguration mainConfig,
			ElementIdNameConfig elementIdNameSettings,
			MemberM frameMember)
		{
			try
			{
				ElementIdNameConfigItem itemConfig = null;
				switch (frameMember.ParentLayer.ParsedHostLayer.FirstLayer().LayerDesignation)
				{
					case LayerDesignationType.MainFrame:
						itemConfig = elementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == HostNamingLayerType.MainFrame);
						return GetNameByElementIdNameType(mainConfig, itemConfig.NameType, frameMember);

					case LayerDesignationType.SecondaryFrame:
						itemConfig = elementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == HostNamingLayerType.SecondaryFrame);
						return GetNameByElementIdNameType(mainConfig, itemConfig.NameType, frameMember);

					case LayerDesignationType.VerticalNailer:
						itemConfig = elementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == HostNamingLayerType.VerticalNailer);
						return GetNameByElementIdNameType(mainConfig, itemConfig.NameType, frameMember);

					case LayerDesignationType.HorizontalNailer:
						itemConfig = elementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == HostNamingLayerType.HorizontalNailer);
						return GetNameByElementIdNameType(mainConfig, itemConfig.NameType, frameMember);

					case LayerDesignationType.Sheathing:
					case LayerDesignationType.Panel:
						// Sheathing and Panel layers share the NailersMarking naming entry.
						itemConfig = elementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == HostNamingLayerType.NailersMarking);
						return GetNameByElementIdNameType(mainConfig, itemConfig.NameType, frameMember);

					case LayerDesignationType.VerticalSiding:
					case LayerDesignationType.HorizontalSiding:
						itemConfig = elementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == HostNamingLayerType.Siding);
						return GetNameByElementIdNameType(mainConfig, itemConfig.NameType, frameMember);

					case LayerDesignationType.Membrane:
						itemConfig = elementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == HostNamingLayerType.Membrane);
						return GetNameByElementIdNameType(mainConfig, itemConfig.NameType, frameMember);
				}
			}
			catch
			{
			}

			return null;
		}

		internal static string GetNameByElementIdNameType(ExportConfiguration config,
			ElementIdNameType nameType,
			MemberM frameMember)
		{
			// A layer-material name takes its element from the host layer's material. Every other
			// name type uses the parsed beam's element first, then the member's part element.
			Element e = null;

			if (nameType == ElementIdNameType.LayerMaterialName)
			{
				e = frameMember.ParentLayer.ParsedHostLayer.GetLayerMaterial();
			}
			else
			{
				if (frameMember.ParsedBeam != null)
				{
					e = frameMember.ParsedBeam.ParsedBeam.E;
				}
				else if (frameMember.PartE != null)
				{
					e = frameMember.PartE;
				}
			}

			if (e != null)
			{
				switch (nameType)
				{
					case ElementIdNameType.CNCPartNumber:
						{
							// The result holds the part name first, then the suffix and part
							// number. With name "W1", suffix "-" and number "5" it is "W1-5". With
							// both flags off it is an empty string, not null.
							StringBuilder builder = new();

							if (config.IncludeCNCPartName)
							{
								builder.Append(e.GetCNCPartNameOrId());
							}

							if (config.IncludeCNCPartNumber)
							{
								builder.Append(config.MarkingSufix);
								builder.Append(e.GetCNCPartNumberOrId());
							}

							return builder.ToString();
						}
					case ElementIdNameType.LayerMaterialName:
						{
							return (e.Name);
						}
					case ElementIdNameType.FMSortMark:
						{
							return (e.GetFM_SortMark(true));
						}
					case ElementIdNameType.MarkOrId:
						{
							return (e.GetMarkOrId());
						}
				}
			}

			// Reached when the name type has no case; returns the element's name, or null when no
			// element was found.
			return e?.Name;
		}

		/// <summary>
		/// Checks run in priority order and the first hit wins: parts, then plates and logs, then
		/// studs that are not details, then details. When none match, the category decides.
		/// </summary>
		internal static CNCElementType DefineCncElementType(this Element e, CncWood.Service.Frame.LayeredFrame.Parsed.IParsedLayer layer = null)
		{
			CNCElementType cncElementType = CNCElementType.none;

			if (e is Part)
			{
				if (layer != null
					&& layer.GetLayers().All(x => x.LayerDesignation == LayerDesignationType.Sheathing))
				{
					cncElementType = CNCElementType.sheathing;
				}
				else
				{
					cncElementType = CNCElementType.Part;
				}
			}
			else
			if (e.IsPlateByContains() ||
			   e.IsLog())
			{
				cncElementType = CNCElementType.plate;
			}
			else if (e.IsStudByContainsOrEmptyUsage() &&
				!e.IsDetail())
			{
				cncElementType = CNCElementType.stud;
			}
			else if (e.IsDetail())
			{ 
				cncElementType = CNCElementType.detail;
			}

			if (cncElementType == CNCElementType.none)
			{
				// Structural framing and column elements that matched no earlier test are still
				// exported as studs.
				if (e.Category?.Id != null)
				{
					if (e.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_StructuralFraming ||
						e.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_StructuralColumns)
					{
						cncElementType = CNCElementType.stud;
					}
				}
			}

			return cncElementType;
		}

		/// <summary>
		/// Revit stores lengths internally in feet. An input of 1.0 converts to 304.8 mm, and with
		/// roundTo 0 it becomes 305.
		/// </summary>
		internal static double ConvertToMillimetersWithRounding(this double apiVal, int roundTo)
		{
			return Math.Round(apiVal.ConvertFromInternalUnitsToMillimeters(), roundTo);
		}

		/// <summary>
		/// Converts the API's internal angle value to decimal degrees before rounding; an input of
		/// π/2 gives 90.
		/// </summary>
		internal static double ConvertToDecimalDegreesWithRounding(this double apiVal, int roundTo)
		{
			return Math.Round(MyUnit.CovertFromAPI(UnitTypeId.Degrees, apiVal), roundTo);
		}

		#endregion
	}
}
