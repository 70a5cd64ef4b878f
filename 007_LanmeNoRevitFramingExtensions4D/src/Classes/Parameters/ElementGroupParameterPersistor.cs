/*
 * Caches parameter values for Revit elements, keyed by each element's UniqueId, so they can be
 * written back onto an element later. SetParameterValue records a value only when the global cache
 * setting is on, creating the element's map on first use. WritePersistedParameterValues replays a
 * stored map onto the element, and GetParametersMap hands the map out for reading.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parameters;

public class ElementGroupParameterPersistor
{
	private Dictionary<string, ElementsParametersMap> _elements = new Dictionary<string, ElementsParametersMap>();

	public ElementGroupParameterPersistor()
	{
	}

	public void AddElement(Element element)
	{
		// When the UniqueId is already present, the existing map is kept and nothing is added.
		if (element != null && !_elements.ContainsKey(element.UniqueId))
		{
			_elements.Add(element.UniqueId, new ElementsParametersMap(element));
		}
	}

	public void SetParameterValue(Element element, string name, object value, bool parameterExistsOnElement)
	{
		// With the cache setting off, values are dropped rather than recorded.
		if (!GLOBAL_SETTINGS.ENABLE_PARAMETER_CACHE)
		{
			return;
		}
		try
		{
			if (element != null)
			{
				if (!_elements.ContainsKey(element.UniqueId))
				{
					_elements.Add(element.UniqueId, new ElementsParametersMap(element));
				}
				_elements[element.UniqueId].AddInstanceParameter(name, value, parameterExistsOnElement);
			}
		}
		catch
		{
		}
	}

	internal void WritePersistedParameterValues(Element element)
	{
		try
		{
			if (element != null && _elements.TryGetValue(element.UniqueId, out var value))
			{
				value.WritePersistedParameterValues(element);
			}
		}
		catch
		{
		}
	}

	public ElementsParametersMap GetParametersMap(Element element)
	{
		// A null or unknown element yields a new empty map, so callers get an empty map rather
		// than null.
		ElementsParametersMap result = new ElementsParametersMap();
		try
		{
			if (element != null && _elements.ContainsKey(element.UniqueId))
			{
				result = _elements[element.UniqueId];
			}
		}
		catch
		{
		}
		return result;
	}
}
