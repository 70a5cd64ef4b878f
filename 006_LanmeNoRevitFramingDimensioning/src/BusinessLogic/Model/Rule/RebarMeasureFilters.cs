/*
 * Decides which rebar-related elements pass according to the user's flag choices, and Apply
 * streams out only the allowed ones. A type flag or All must match, and for most types the style
 * filter must also pass.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper;
using LanmeNo.ElementUtils;
using LanmeNo.WorkshopDrawings.Dimensioning.Rebar;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
	public class RebarMeasureFilters
	{
		public bool All { get; set; }
		public bool AreaReinforcement { get; set; }
		public bool PathReinforcement { get; set; }
		public bool SingleBars { get; set; }
		public bool RebarSets { get; set; }
		public bool FabricSheet { get; set; }
		public bool StyleStandard { get; set; }
		public bool StyleStirrupTie { get; set; }

		public RebarMeasureFilters()
		{
			
		}
		
		public IEnumerable<Element> Apply(IEnumerable<Element> elements)
		{
			foreach (Element element in elements)
			{
				if(Allowed(element))
					yield return element;
			}
		}

		public bool Allowed(Element element)
		{
			var passStyle = StyleFilterAllows(element);
			// All skips the type flags but still applies the style filter.
			if (All)
				return passStyle;
			// Rebar in a system is judged only by the area and path flags; any other system type
			// is rejected, even when SingleBars or RebarSets is set.
			if (element is RebarInSystem)
            {
				RebarSystemType type = RebarPredimensionInfo.GetRebarSystemType((RebarInSystem)element);
				if(type == RebarSystemType.RebarInSystemArea &&  AreaReinforcement)
                {
					return passStyle;
				}
				else if (type == RebarSystemType.RebarInSystemPath && PathReinforcement)
				{
					return passStyle;
				}
				return false;
				
			}
			// Fabric sheets pass without the style check.
			if (FabricSheet && element is Autodesk.Revit.DB.Structure.FabricSheet)
			{
				return true;
			}
			if(SingleBars && element.IsSingleBar())
			{
				return passStyle;
			}
			if(RebarSets && element.IsRebarSet())
			{
				return passStyle;
			}


			return false;
		}

        /// <summary>
        /// With neither style flag set, every element passes. Otherwise the shape's style must
        /// match a flag that is set; an element with no shape has a null style and fails.
        /// </summary>
        public bool StyleFilterAllows(Element element)
        {
			if (!StyleStandard && !StyleStirrupTie)
				return true;
			RebarStyle? style = element.GetShape()?.RebarStyle;
			return (StyleStandard && style == RebarStyle.Standard) || (StyleStirrupTie && style == RebarStyle.StirrupTie);
        }
    }
}
