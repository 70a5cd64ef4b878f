/*
 * Decides which Revit elements count as openings for framing, and builds default names for opening
 * frame configurations. The shared category list drives both IsValidOpeningCategory and
 * IsNonDoorWindowOpening. Walls in that list pass the first check only when they are curtain
 * walls. IsGenericModelInsertWithHeightAndWidth also requires certain categories to report a
 * non-zero width and height. GetDefaultOpeningConfiguration joins a prefix with one of six names,
 * chosen by bearing type and opening type.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using LanmeNo.Repository;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Settings
{
	public static class GlobalOpeningSettings
	{
		/// <summary>
		/// A new list is built on every read, so a caller can change the returned list without
		/// affecting later reads.
		/// </summary>
		public static List<BuiltInCategory> FramingOpeningCategories { 
			get 
			{ 
				return new List <BuiltInCategory>()
				{
				  BuiltInCategory.OST_Doors,
				  BuiltInCategory.OST_Windows,
				  BuiltInCategory.OST_GenericModel,
				  BuiltInCategory.OST_SWallRectOpening,
				  BuiltInCategory.OST_RoofOpening,
				  BuiltInCategory.OST_ShaftOpening,
				  BuiltInCategory.OST_FloorOpening,
				  BuiltInCategory.OST_Walls,
				  BuiltInCategory.OST_ElectricalEquipment,
				  BuiltInCategory.OST_SpecialityEquipment,
				  BuiltInCategory.OST_MechanicalEquipment,
				};
			} 
		}

		/// <summary>
		/// Returns false for a null element, a null category or any exception.
		/// </summary>
		public static bool IsValidOpeningCategory(Element el)
		{
			try 
			{
				if (el?.Category!=null)
				{
					var bic = el.Category.Id.IntOrLong();
					// The category id is cast to BuiltInCategory so it can be compared against the
					// list entries.
					switch ((BuiltInCategory)bic)
					{
						// Walls are in the list, but here they only count when they are curtain
						// walls.
						case BuiltInCategory.OST_Walls:
							return HostObjectUtilities.IsCurtainWall(el as HostObject);

						default:
						{
							return FramingOpeningCategories.Any(x => x == (BuiltInCategory) bic);
						}
                            
                    }
                }
				else
				{
					return false;
                }
            }
			catch { }

			return false;
        
        }

		/// <summary>
		/// Excludes doors and windows, so this is true for the other nine listed categories, walls
		/// included, whether or not they are curtain walls.
		/// </summary>
		public static bool IsNonDoorWindowOpening(BuiltInCategory bic)
		{
			return (bic != BuiltInCategory.OST_Doors && bic != BuiltInCategory.OST_Windows)
					&& FramingOpeningCategories.Any(x => x==bic);
        
        }

		/// <summary>
		/// Unlike IsValidOpeningCategory, there is no null check on el, so a null element throws
		/// and the catch returns false.
		/// </summary>
		public static bool IsGenericModelInsertWithHeightAndWidth(Element el)
		{
			try 
			{
				if (el.Category!=null)
				{
					if (el.IsElementOfCategory(BuiltInCategory.OST_GenericModel) ||
						el.IsElementOfCategory(BuiltInCategory.OST_ElectricalEquipment) ||
						el.IsElementOfCategory(BuiltInCategory.OST_SpecialityEquipment) ||
						el.IsElementOfCategory(BuiltInCategory.OST_MechanicalEquipment))
					{
						double width = 0;
						double height = 0;
						OpeningUtilities.GetWidthAndHeight(el as FamilyInstance, ref width, ref height);

						// Both dimensions must differ from zero under the IsDoublesEqual
						// tolerance; a dimension that GetWidthAndHeight leaves at its initial 0
						// makes the result false.
						return (!width.IsDoublesEqual(0) && !height.IsDoublesEqual(0));
                    }
                }
			}
			catch { }

			return false;
        
        }


		public static string BearingWindowFrame = "Window Bearing Framing";
		public static string BearingDoorFrame = "Door Bearing Framing";
		public static string BearingOpeningFrame = "Opening Bearing Framing";
		public static string NonBearingWindowFrame = "Window Non-bearing Framing";

		public static string NonBearingDoorFrame = "Door Non-bearing Framing";
		public static string NonBearingOpeningFrame = "Opening Non-bearing Framing";

		/// <summary>
		/// Example: a bearing door with prefix "X " gives "X Door Bearing Framing". Any opening
		/// type other than window or door gets the Opening name, and every BearingType other than
		/// Bearing takes the non-bearing branch.
		/// </summary>
		public static string GetDefaultOpeningConfiguration(FrameConfigurationData confData, string Preffix)
		{
			if (confData.BearingTypeOf==BearingType.Bearing)
			{
				if (confData.OpeningType == WallOpeningType.Window)
				{
					return Preffix+BearingWindowFrame;
				}
				else if (confData.OpeningType == WallOpeningType.Door)
				{
					return Preffix+BearingDoorFrame;
				}
				else
				{
					return Preffix+BearingOpeningFrame;
				}

            }
			else
			{
              if (confData.OpeningType == WallOpeningType.Window)
				{
					return Preffix+NonBearingWindowFrame;
				}
				else if (confData.OpeningType == WallOpeningType.Door)
				{
					return Preffix+NonBearingDoorFrame;
				}
				else
				{
					return Preffix+NonBearingOpeningFrame;
				}

            }
        }
	}
}
