/*
 * The additional-details settings of a frame details configuration: one DetailOnVerticalConfig for
 * each additional-details tab, in tab order.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public class AdditionalDetailsSettings
    {
        public List<DetailOnVerticalConfig> AdditionalTabs { get; set; } = new List<DetailOnVerticalConfig>();
    }
}
