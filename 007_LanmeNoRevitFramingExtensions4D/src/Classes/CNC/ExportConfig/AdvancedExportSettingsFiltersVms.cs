/*
 * The filters the advanced export configuration window offers, built once from the document when
 * the window is opened: the structural framing properties to filter on, the filters of the exterior
 * and interior sheathing and of their nailers, of the rotated plates and of the studs they are nailed
 * to, and the parameters the sheathing nesting can group parts by.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Filtering.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class AdvancedExportSettingsFiltersVms
    {
        public List<IParamInfo> SheathingNestingByMaterialParameters { get; set; }

        public List<IFilterBy<Element, Parameter, object>> AvailableStructuralFramingFilters { get; set; }

        public FilteringBy3ViewModel<Element, Parameter, object> ExteriorSheatingNailersFilteringVm { get; set; }

        public FilteringBy3ViewModel<Element, Parameter, object> InteriorSheatingNailersFilteringVm { get; set; }

        public FilteringBy3ViewModel<Element, Parameter, object> ExteriorSheatingFilteringVm { get; set; }

        public FilteringBy3ViewModel<Element, Parameter, object> InteriorSheatingFilteringVm { get; set; }

        public FilteringBy3ViewModel<Element, Parameter, object> RotatedPlatesStudsNailingFilteringVm { get; set; }

        public FilteringBy3ViewModel<Element, Parameter, object> RotatedPlatesNailingFilteringVm { get; set; }
    }
}
