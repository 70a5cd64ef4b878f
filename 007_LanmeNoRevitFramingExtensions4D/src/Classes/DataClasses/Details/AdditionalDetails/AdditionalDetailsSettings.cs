/*
 * The additional-details settings of a frame details configuration: one DetailOnVerticalConfig for
 * each additional-details tab, in tab order.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public class AdditionalDetailsSettings
    {
        public List<DetailOnVerticalConfig> AdditionalTabs { get; set; } = new List<DetailOnVerticalConfig>();

        /// <summary>
        /// Readies the tabs of settings read from a file: each tab is brought up to date, and settings
        /// without a tab get one (the form and the creator start from the first tab), whose detail type is,
        /// to begin with, the type of the details on studs.
        /// </summary>
        public void InitAdditionalTabs(VerticalHolesInfo detailsOnStud)
        {
            AdditionalTabs ??= new List<DetailOnVerticalConfig>();
            AdditionalTabs.ForEach(DetailOnVerticalConfig.OnDeserializedMigrateSettings);
            if (AdditionalTabs.Count == 0)
            {
                AdditionalTabs.Add(new DetailOnVerticalConfig
                {
                    TypeInfo = detailsOnStud == null ? null : new CommonTypeInfoBase(detailsOnStud)
                });
            }
        }
    }
}
