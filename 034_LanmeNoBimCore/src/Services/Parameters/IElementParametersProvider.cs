/*
 * Provides the parameters of an element that are offered to the user.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.Parameters;

public interface IElementParametersProvider : IValueProvider<Element, IEnumerable<Parameter>>
{
}
