using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Utilities.InterferenceCheckUtilitiesSelectionMethods
{
    /// <summary>
    /// Sorts the elements to check into their spaces, by category, and records which space each
    /// element lies in; searchOnlyForElementsWithSameType narrows the search to elements of the
    /// selected elements' types.
    /// </summary>
    public interface IInterferenceElementFillManager
    {
        void FillSpatialElementCategoriesList(Dictionary<long, Dictionary<long, List<Element>>> spatialCategoryElements, Dictionary<long, SpatialElement> spatialElementsDictionary,
            ref List<Element> selectedElements, ref Dictionary<long, long> elementSpaceDictionary, Document doc = null, bool searchOnlyForElementsWithSameType = false);
    }
}
