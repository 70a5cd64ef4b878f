/*
 * Returns the Revit element classes that may host framing for the global frame host type: walls,
 * floors and ceilings, or roofs, with any other host type falling back to wall types. The lists
 * are shared static instances, so a caller that modifies a returned list changes it for every
 * later call.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Settings
{
	public static class ValidFrameHostTypes
	{
		private static readonly List<Type> ValidRoofFrameHostTypes = new List<Type>() { typeof(RoofBase), typeof(FootPrintRoof), typeof(ExtrusionRoof) };
        private static readonly List<Type> ValidWallFrameHostTypes = new List<Type>() { typeof(Wall) };
        private static readonly List<Type> ValidFloorFrameHostTypes = new List<Type>() { typeof(Floor), typeof(Ceiling) };


        public static List<Type> GetValidFrameHostTypes()
		{
			switch (GLOBAL_STATE.FRAME_HOST_TYPE)
			{
				case FrameHostType.WallFrame: return ValidWallFrameHostTypes;
                case FrameHostType.FloorFrame: return ValidFloorFrameHostTypes;
                case FrameHostType.RoofFrame: return ValidRoofFrameHostTypes;
                default: return ValidWallFrameHostTypes;

            }
        }
	}
}
