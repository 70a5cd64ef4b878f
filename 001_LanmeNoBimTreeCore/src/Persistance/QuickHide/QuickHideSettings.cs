/*
 * A saved quick-hide tree: the categories it shows and the Uids of the parameters it groups by, in
 * order.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Repository.Configuration.Interfaces;

namespace LanmeNo.BimTreeCore.Persistance.QuickHide
{
    public class QuickHideSettings : IConfiguration
    {
        public string ConfigurationName { get; set; }
        public string GUID { get; set; }
        public List<BuiltInCategory> BuiltInCategories { get; set; } = new List<BuiltInCategory>();
        public List<string> GroupingParameterGuids { get; set; } = new List<string>();
    }
}
