/*
 * Holds a list of selectable configuration types, all selected in the default instance, and uses
 * it to pick a frame configuration type and to decide which frame layers are shown. Apply keeps a
 * requested type when its entry is selected and otherwise substitutes the first selected type;
 * IsVisible maps a layer type to a configuration type and hides the layer only when that type's
 * entry exists and is deselected.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters
{
    public class FrameConfigurationsFilter
    {
        public List<SelectItemModel<ConfigurationType>> Filter { get; set; }

        public FrameConfigurationsFilter()
        {
            
        }
        public static FrameConfigurationsFilter GetDefault()
        {
            return new FrameConfigurationsFilter()
            {
                Filter = new List<SelectItemModel<ConfigurationType>>()
                {
                    new SelectItemModel<ConfigurationType>(ConfigurationType.Wood , true), // drevo je dost dulezity vzdy chci config resit
                    new SelectItemModel<ConfigurationType>(ConfigurationType.SecondaryFrame , true),
                    new SelectItemModel<ConfigurationType>(ConfigurationType.Batting , true),
                    new SelectItemModel<ConfigurationType>(ConfigurationType.Siding , true),
                    new SelectItemModel<ConfigurationType>(ConfigurationType.VerticalSiding , true),
                    new SelectItemModel<ConfigurationType>(ConfigurationType.WoodLog , true),
                    new SelectItemModel<ConfigurationType>(ConfigurationType.WoodNailer , true),
                }
            };
            
        }

        /// <summary>
        /// When ct has no entry or is deselected, returns the first selected entry in list order;
        /// e.g. with Wood deselected and SecondaryFrame selected, Apply(x, Wood) returns
        /// SecondaryFrame. If nothing is selected or Filter is null, ct comes back unchanged.
        /// </summary>
        public ConfigurationType Apply(string defaultConfig, ConfigurationType ct)
        {
            try
            {
                if(Filter.FirstOrDefault(x=>x.Item == ct)?.IsSelected != true)
                {
                    var config = Filter.FirstOrDefault(x => x.IsSelected);

                    if (config != null)
                        return config.Item;
                }
            }
            catch { }
            return ct;
        }

        public bool IsVisible(FrameLayerType layerConfigFramingLayerType)
        {
            try
            {
                // Paneling layers are shown regardless of the filter; a layer whose mapped type
                // has no entry, or any exception such as a null Filter, also yields visible.
                if (layerConfigFramingLayerType == FrameLayerType.Paneling)
                    return true;

                var f = Filter.Find(x => x.Item == ConfigurationTypeToFrameLayerTypeMapper.MapTo(layerConfigFramingLayerType));

                if (f != null && f.IsSelected == false)
                    return false;
            }
            catch { }
            return true;
        }
    }
}
