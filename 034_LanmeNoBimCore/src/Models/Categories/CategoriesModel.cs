/*
 * Holds the available and selected Revit categories as two sequences that start empty. The setters
 * store the given sequence and return the model for chaining, and the getters return exactly what
 * was stored, unfiltered.
 */
using Autodesk.Revit.DB;

using System.Collections.Generic;
using System.Linq;


namespace LanmeNo.BimCore.Models.Categories;

public class CategoriesModel
{
    private IEnumerable<Category> _available = Enumerable.Empty<Category>();
    private IEnumerable<Category> _selected = Enumerable.Empty<Category>();

    public CategoriesModel SetAvailable(IEnumerable<Category> categories)
    {
        _available = categories;
        return this;
    }

    public CategoriesModel SetSelected(IEnumerable<Category> categories)
    {
        _selected = categories;
        return this;
    }

    public IEnumerable<Category> GetAvailable() => _available;
    public IEnumerable<Category> GetSelected() => _selected;
}
