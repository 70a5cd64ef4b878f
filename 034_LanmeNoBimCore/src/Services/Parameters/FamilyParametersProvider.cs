/*
 * Provides the parameters of the family a family instance is made from that hold a value; none for
 * other elements.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.BimCore.Services.Parameters
{
    public class FamilyParametersProvider : IElementParametersProvider
    {
        public IEnumerable<Parameter> Provide(Element item)
        {
            var family = (item as FamilyInstance)?.Symbol?.Family;
            return family?.GetOrderedParameters().Where(p => p.StorageType != StorageType.None) ?? Enumerable.Empty<Parameter>();
        }
    }
}
