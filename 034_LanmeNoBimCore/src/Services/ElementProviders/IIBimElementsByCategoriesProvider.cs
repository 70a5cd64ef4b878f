/*
 * Provides the wrapped elements of the given categories.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.ElementProviders
{
    public interface IIBimElementsByCategoriesProvider : IValueProvider<List<BuiltInCategory>, IEnumerable<IBimElement>>
    {
    }
}
