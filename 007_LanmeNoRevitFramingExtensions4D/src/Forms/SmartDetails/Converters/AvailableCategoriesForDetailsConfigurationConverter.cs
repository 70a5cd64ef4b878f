/*
 * The host categories smart details configurations are kept for: those the running tool supports.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    public static class AvailableCategoriesForDetailsConfigurationConverter
    {
        public static List<BuiltInCategory> GetSmartDetailsAvailableHostCategoriesBic()
        {
            return SmartDetailSupportedCategories.GetSmartDetailBasedToolSupportedHostCategories().ToList();
        }
    }
}
