using System.Collections.Generic;
using System.Data;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Common.Interfaces
{
    /// <summary>
    /// Supplies built-in configurations to a configuration list, for the categories the browser shows.
    /// </summary>
    public interface IDefaultConfigurationControler
    {
        /// <summary>Tells the configurations which categories are being browsed.</summary>
        void SetCategoryData(HashSet<ElementId> categoryIds);

        /// <summary>Tells the configurations the single category being browsed.</summary>
        void SetCategoryData(long categoryId);

        /// <summary>Adds a row for each built-in configuration to the configuration list table.</summary>
        void AddDefaultConfigurations(ref DataTable dataTable);
    }
}
