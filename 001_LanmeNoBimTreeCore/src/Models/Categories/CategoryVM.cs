/*
 * A Revit category as the category picker lists it: shown by the category's name and id, checked
 * when picked, with the provider that collects the category's elements.
 */
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Services.ElementProviders;
using LanmeNo.Common.Model;

namespace LanmeNo.BimTreeCore.Models.Categories
{
    public class CategoryVM : DisplayModel
    {
        private Category _cat;

        /// <summary>Setting the category also sets the Id and Name the list shows.</summary>
        public Category Cat
        {
            get => _cat;
            set
            {
                _cat = value;
                Id = value?.Id?.Value.ToString();
                Name = value?.Name;
            }
        }

        public IIBimElementsByCategoriesProvider ElementsByCategoriesProvider { get; set; }
    }
}
