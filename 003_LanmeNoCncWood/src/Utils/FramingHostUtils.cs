/*
 * Collects the Part elements of a single compound-structure layer of a host and can drop parts
 * whose excluded flag is set.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Utilities;
using LanmeNo.ElementUtils;

namespace LanmeNo.CncWood.Utils
{
	public static class FramingHostUtils
	{
		internal static List<Part> GetLayerParts(HostObject host, CompoundStructureLayerInfo compoundStructureLayerInfo, bool includeExcluded)
		{
			FramingHost framingHost = new FramingHost(host);
			// Without Fv there is no BottomToTop value to pass, so control falls through to the
			// empty result.
			if (framingHost != null && framingHost.Fv != null)
			{
				List<Part> hostParts = AssemblyPartsByConfigUtilities.GetAllParts(host);
				var layerParts = AssemblyPartsByConfigUtilities.GetLayerParts(framingHost,
					new List<CompoundStructureLayerInfo>() { compoundStructureLayerInfo }, hostParts, framingHost.Fv.BottomToTop);
				if (!CollectionUtils.IsNullOrEmptyIList(layerParts))
				{
					if (!includeExcluded)
					{
						// Removes entries in place from the list the layer lookup returned; a part
						// is dropped when its excluded parameter reads true.
						layerParts.RemoveAll((x) => { return ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(x, BuiltInParameter.DPART_EXCLUDED); });
					}
					return layerParts;
				}
			}
			// Returns an empty list instead of null when Fv is missing or the layer has no parts.
			return new List<Part>();
		}
	}
}
